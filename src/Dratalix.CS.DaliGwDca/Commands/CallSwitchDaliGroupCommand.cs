/*
 * Switches a DALI group through the gateway. It uses the switch state given at construction unless
 * Execute receives a non-null parameter, which then overrides that state for that call only.
 * CanExecute is false while a gateway function call is active.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class CallSwitchDaliGroupCommand : CallGatewayFunctionCommandBase
    {
        private IDaliGroup m_daliGroup;
        private EnumSwitch m_eSwitch;

        public CallSwitchDaliGroupCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliGroup _daliGroup, EnumSwitch _eSwitch)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliGroup)));
            }

            m_daliGroup = _daliGroup;
            m_eSwitch = _eSwitch;
        }

        public override bool CanExecute(object _parameter)
        {
            return (!GatewayFunctionsDaliSystem.FunctionCallIsActive);
        }

        public override void Execute(object _parameter)
        {
            EnumSwitch eSwitch = m_eSwitch;
            // A null parameter keeps the default from construction. Any other value must be a
            // boxed EnumSwitch or its underlying integral type, otherwise the cast throws
            // InvalidCastException.
            if (_parameter != null)
            {
                eSwitch = (EnumSwitch)_parameter;
            }

            GatewayFunctionsDaliSystem.SwitchDaliGroup(m_daliGroup, eSwitch);
        }
    }
}
