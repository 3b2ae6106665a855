/*
 * Wraps the request to activate one DALI scene as a command, using the gateway functions and DALI
 * system given to the base class. CanExecute is false while a gateway function call is active, and
 * Execute ignores its parameter.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class CallActivateDaliSceneCommand : CallGatewayFunctionCommandBase
    {
        private IDaliScene m_daliScene;

        public CallActivateDaliSceneCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliScene _daliScene)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            // The scene is checked only here, so Execute can pass it on without a null check.
            if (_daliScene == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliScene)));
            }

            m_daliScene = _daliScene;
        }

        public override bool CanExecute(object _parameter)
        {
            return (!GatewayFunctionsDaliSystem.FunctionCallIsActive);
        }

        public override void Execute(object _parameter)
        {
            GatewayFunctionsDaliSystem.ActivateDaliScene(m_daliScene);
        }
    }
}
