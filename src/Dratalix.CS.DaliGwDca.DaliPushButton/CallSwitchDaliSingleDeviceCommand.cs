/*
 * Switches one DALI single device through the chosen system's gateway functions. The device is
 * fixed when the command is built. The switch state is also fixed then, but it can be replaced for
 * one call by passing an EnumSwitch as the Execute parameter. The command is blocked while a
 * gateway function call is active.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class CallSwitchDaliSingleDeviceCommand : CallGatewayFunctionCommandBase
    {
        private IDaliSingleDevice m_daliSingleDevice;
        private EnumSwitch m_eSwitch;

        public CallSwitchDaliSingleDeviceCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliSingleDevice _daliSingleDevice, EnumSwitch _eSwitch)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliSingleDevice == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliSingleDevice)));
            }

            m_daliSingleDevice = _daliSingleDevice;
            m_eSwitch = _eSwitch;
        }

        public override bool CanExecute(object _parameter)
        {
            return (!GatewayFunctionsDaliSystem.FunctionCallIsActive);
        }

        public override void Execute(object _parameter)
        {
            // A null parameter keeps the state given to the constructor. Any other value must be a
            // boxed EnumSwitch, or the cast throws.
            EnumSwitch eSwitch = m_eSwitch;
            if (_parameter != null)
            {
                eSwitch = (EnumSwitch)_parameter;
            }

            GatewayFunctionsDaliSystem.SwitchDaliSingleDevice(m_daliSingleDevice, eSwitch);
        }
    }
}
