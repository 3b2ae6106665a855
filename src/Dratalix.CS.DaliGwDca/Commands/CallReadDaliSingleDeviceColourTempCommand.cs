/*
 * Reads the colour temperature of one single DALI device from the gateway and republishes it as a
 * DaliSingleDeviceColourTempReceived event. The event carries the DALI system, the device's
 * instance number and the 16-bit temperature. Execute awaits the read and raises the event only
 * when the response is ChannelColourTempData.
 */
using System;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    public class CallReadDaliSingleDeviceColourTempCommand : CallGatewayFunctionCommandBase, ICanFireDaliSingleDeviceColourTempReceived
    {
        private IDaliSingleDevice m_daliSingleDevice;
        
        public event EventHandler<DaliSingleDeviceColourTempReceivedEventArgs> DaliSingleDeviceColourTempReceived;

        public CallReadDaliSingleDeviceColourTempCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliSingleDevice _daliSingleDevice)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliSingleDevice == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliSingleDevice)));
            }

            m_daliSingleDevice = _daliSingleDevice;
        }

        public override bool CanExecute(object _parameter)
        {
            return (!GatewayFunctionsDaliSystem.FunctionCallIsActive);
        }

        /// <summary>
        /// Returns to the caller at the await. A null or differently typed response ends the method
        /// silently.
        /// </summary>
        public override async void Execute(object _parameter)
        {
            CallGatewayFunctionResult apiCallResult = await GatewayFunctionsDaliSystem.ReadDaliSingleDeviceColourTemp(m_daliSingleDevice);
            if ((apiCallResult.Response != null) && (apiCallResult.Response is ChannelColourTempData))
            {
                ushort wColourTemp = ((ChannelColourTempData)apiCallResult.Response).ColourTemp;
                FireEventDaliSingleDeviceColourTempReceived(wColourTemp);
            }
        }

        private void FireEventDaliSingleDeviceColourTempReceived(ushort _wColourTemp)
        {
            // An instance number above 255 makes Convert.ToByte throw OverflowException before any
            // handler is called. Inside this async void method, that exception is not returned to
            // the caller of Execute.
            byte bInstance = Convert.ToByte(m_daliSingleDevice.InstanceNumber);
            DaliSingleDeviceColourTempReceivedEventArgs eventArgs = new DaliSingleDeviceColourTempReceivedEventArgs(DaliSystem.Value, bInstance, _wColourTemp);
            DaliSingleDeviceColourTempReceived?.Invoke(this, eventArgs);
        }
    }
}
