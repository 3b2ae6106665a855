/*
 * Reads one colour value of a single DALI device from the gateway and republishes it as a
 * DaliSingleDeviceColourReceived event. The colour type chosen at construction selects what is
 * read. The event carries the colour type and value from the response rather than that stored
 * choice, together with the DALI system and the device's instance number. Nothing is raised unless
 * the response is ChannelColourData.
 */
using System;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    public class CallReadDaliSingleDeviceColourCommand : CallGatewayFunctionCommandBase, ICanFireDaliSingleDeviceColourReceived
    {
        private IDaliSingleDevice m_daliSingleDevice;
        /// <summary>
        /// The colour type requested from the gateway, fixed for the lifetime of the command.
        /// </summary>
        private EnumColourType m_eColourType;
        
        public event EventHandler<DaliSingleDeviceColourReceivedEventArgs> DaliSingleDeviceColourReceived;

        public CallReadDaliSingleDeviceColourCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliSingleDevice _daliSingleDevice, EnumColourType _eColourType)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliSingleDevice == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliSingleDevice)));
            }

            m_daliSingleDevice = _daliSingleDevice;
            m_eColourType = _eColourType;
        }

        public override bool CanExecute(object _parameter)
        {
            return (!GatewayFunctionsDaliSystem.FunctionCallIsActive);
        }

        public override async void Execute(object _parameter)
        {
            CallGatewayFunctionResult apiCallResult = await GatewayFunctionsDaliSystem.ReadDaliSingleDeviceColour(m_daliSingleDevice, m_eColourType);
            if ((apiCallResult.Response != null) && (apiCallResult.Response is ChannelColourData))
            {
                ChannelColourData response = (ChannelColourData)apiCallResult.Response;
                FireEventDaliSingleDeviceColourReceived(response.ColourData.ColourType, response.ColourData.ColorValue);
            }
        }

        private void FireEventDaliSingleDeviceColourReceived(EnumColourType _eColourType, uint _nColour)
        {
            // Convert.ToByte throws OverflowException if the instance number lies outside 0 to
            // 255, so such a device never produces an event.
            byte bInstance = Convert.ToByte(m_daliSingleDevice.InstanceNumber);
            DaliSingleDeviceColourReceivedEventArgs eventArgs = new DaliSingleDeviceColourReceivedEventArgs(DaliSystem.Value, bInstance, _eColourType, _nColour);
            DaliSingleDeviceColourReceived?.Invoke(this, eventArgs);
        }
    }
}
