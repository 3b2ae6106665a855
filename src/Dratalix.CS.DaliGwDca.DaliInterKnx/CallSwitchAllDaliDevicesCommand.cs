
/*
 * Switches every real DALI device of one DALI system to the switch state fixed at construction.
 * The command is disabled while a gateway function call is active.
 */
namespace Dratalix.CS.DaliGwDca
{
    public class CallSwitchAllDaliDevicesCommand : CallGatewayFunctionCommandBase
    {
        private EnumSwitch m_eSwitch;

        public CallSwitchAllDaliDevicesCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, EnumSwitch _eSwitch)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            m_eSwitch = _eSwitch;
        }

        public override bool CanExecute(object _parameter)
        {
            return (!GatewayFunctionsDaliSystem.FunctionCallIsActive);
        }

        public override void Execute(object _parameter)
        {
            // The parameter is ignored, so the command always sends the state it was built with.
            GatewayFunctionsDaliSystem.SwitchAllDaliRealDevices(m_eSwitch);
        }
    }
}
