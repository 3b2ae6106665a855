/*
 * Reads the current brightness of one real DALI device from the gateway and republishes it as an
 * EvgBrightnessReceived event. The event carries the DALI system, the device's short address and
 * the level. Execute awaits the gateway read and checks that the response is brightness data
 * before handing the byte to FireEventEvgBrightnessReceived. No event is raised for any other
 * response.
 */
using System;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    public class CallReadDaliDeviceBrightnessCommand : CallGatewayFunctionCommandBase, ICanFireEvgBrightnessReceived
    {
        private IDaliRealDevice m_daliRealDevice;
        
        public event EventHandler<EvgBrightnessReceivedEventArgs> EvgBrightnessReceived;

        public CallReadDaliDeviceBrightnessCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliRealDevice _daliRealDevice)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliRealDevice == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliRealDevice)));
            }

            m_daliRealDevice = _daliRealDevice;
        }

        public override bool CanExecute(object _parameter)
        {
            return (!GatewayFunctionsDaliSystem.FunctionCallIsActive);
        }

        /// <summary>
        /// Async void: the caller gets control back at the await and cannot observe completion, so
        /// the result reaches subscribers only through the event.
        /// </summary>
        public override async void Execute(object _parameter)
        {
            CallGatewayFunctionResult apiCallResult = await GatewayFunctionsDaliSystem.ReadDaliRealDeviceBrightness(m_daliRealDevice);
            if ((apiCallResult.Response != null) && (apiCallResult.Response is EvgBrightnessData))
            {
                byte bBrightness = ((EvgBrightnessData)apiCallResult.Response).Brightness;
                FireEventEvgBrightnessReceived(bBrightness);
            }
        }

        private void FireEventEvgBrightnessReceived(byte _bBrightness)
        {
            byte bAddress = m_daliRealDevice.ShortAddress;
            EvgBrightnessReceivedEventArgs eventArgs = new EvgBrightnessReceivedEventArgs(DaliSystem.Value, bAddress, _bBrightness);
            // The null-conditional invoke skips the call when no handler is attached.
            EvgBrightnessReceived?.Invoke(this, eventArgs);
        }
    }
}
