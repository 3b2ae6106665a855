/*
 * Reads the brightness of one DALI single device through the gateway functions and reports it by
 * raising DaliSingleDeviceBrightnessReceived. The result is delivered by the event and not by the
 * call, because Execute is async void and returns to its caller at the first await. The event is
 * raised only when the response is ChannelBrightnessData. Any other response raises nothing.
 */
using System;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    public class CallReadDaliSingleDeviceBrightnessCommand : CallGatewayFunctionCommandBase, ICanFireDaliSingleDeviceBrightnessReceived
    {
        private IDaliSingleDevice m_daliSingleDevice;

        public event EventHandler<DaliSingleDeviceBrightnessReceivedEventArgs> DaliSingleDeviceBrightnessReceived;

        public CallReadDaliSingleDeviceBrightnessCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliSingleDevice _daliSingleDevice)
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

        public override async void Execute(object _parameter)
        {
            // Control goes back to the caller here. The rest of the method runs after the read
            // completes, and an exception raised then does not reach the caller of Execute.
            CallGatewayFunctionResult apiCallResult = await GatewayFunctionsDaliSystem.ReadDaliSingleDeviceBrightness(m_daliSingleDevice);
            if ((apiCallResult.Response != null) && (apiCallResult.Response is ChannelBrightnessData))
            {
                byte bBrightness = ((ChannelBrightnessData)apiCallResult.Response).Brightness;
                FireEventDaliSingleDeviceBrightnessReceived(bBrightness);
            }
        }

        private void FireEventDaliSingleDeviceBrightnessReceived(byte _bBrightness)
        {
            // The instance number must lie within 0 to 255, or Convert.ToByte throws
            // OverflowException before the event is raised.
            byte bInstance = Convert.ToByte(m_daliSingleDevice.InstanceNumber);
            DaliSingleDeviceBrightnessReceivedEventArgs eventArgs = new DaliSingleDeviceBrightnessReceivedEventArgs(DaliSystem.Value, bInstance, _bBrightness);
            // With no subscribers the null-conditional call does nothing, so a reading can be lost
            // without any error.
            DaliSingleDeviceBrightnessReceived?.Invoke(this, eventArgs);
        }
    }
}
