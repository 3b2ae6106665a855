/*
 * Writes a brightness level to one real DALI device through the gateway. CanExecute refuses while
 * a gateway function call is active, and Execute takes the level from the command parameter.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class CallSetDaliDeviceBrightnessCommand : CallGatewayFunctionCommandBase
    {
        private IDaliRealDevice m_daliRealDevice;

        public CallSetDaliDeviceBrightnessCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliRealDevice _daliRealDevice)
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

        public override void Execute(object _parameter)
        {
            // Unboxing requires exactly a boxed byte: a boxed int from a binding throws
            // InvalidCastException, and null throws NullReferenceException.
            byte bBrightness = (byte)_parameter;
            GatewayFunctionsDaliSystem.SetDaliRealDeviceBrightness(m_daliRealDevice, bBrightness);
        }
    }
}
