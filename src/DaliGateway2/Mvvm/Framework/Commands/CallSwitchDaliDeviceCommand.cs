/*
 * Switches one real DALI device through the per-system gateway functions. The switch state comes
 * from the constructor unless Execute receives a parameter.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public partial class CallSwitchDaliDeviceCommand : CallGatewayFunctionCommandBase
    {
        private IDaliRealDevice m_daliRealDevice;
        private EnumSwitch m_eSwitch;

        /// <summary>
        /// Passing a non-nullable system means the base always resolves a per-system object.
        /// </summary>
        public CallSwitchDaliDeviceCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliRealDevice _daliRealDevice, EnumSwitch _eSwitch)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliRealDevice == null)
            {
                // The device is checked after the base constructor has already run.
                throw (new ArgumentNullException(String.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliRealDevice")));
            }
            m_daliRealDevice = _daliRealDevice;
            m_eSwitch = _eSwitch;
        }

        public override bool CanExecute(object _parameter)
        {
            // Disables the command while the DALI system reports a running function call, so calls
            // do not overlap.
            return !GatewayFunctionsDaliSystem.FunctionCallIsActive;
        }

        public override void Execute(object _parameter)
        {
            EnumSwitch eSwitch = m_eSwitch;

            // A non-null parameter replaces the stored state for this call only and must be an
            // EnumSwitch value.
            if (_parameter != null)
            {
                eSwitch = (EnumSwitch)_parameter;
            }
            GatewayFunctionsDaliSystem.SwitchDaliRealDevice(m_daliRealDevice, eSwitch);
        }
    }
}
