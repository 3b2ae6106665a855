/*
 * Sends a brightness level from the command parameter to one single DALI device through the
 * gateway. The command is disabled while a gateway function call is active.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class CallSetDaliSingleDeviceBrightnessCommand : CallGatewayFunctionCommandBase
    {
        private IDaliSingleDevice m_daliSingleDevice;

        public CallSetDaliSingleDeviceBrightnessCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliSingleDevice _daliSingleDevice)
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

        public override void Execute(object _parameter)
        {
            // The cast throws if the parameter is null or is not a boxed byte, for example the
            // boxed int 128.
            byte bBrightness = (byte)_parameter;
            GatewayFunctionsDaliSystem.SetDaliSingleDeviceBrightness(m_daliSingleDevice, bBrightness);
        }
    }
}
