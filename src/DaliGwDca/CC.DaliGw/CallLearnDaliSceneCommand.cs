using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Command to call 'learn dali scene' at gateway module
    /// </summary>
    public class CallLearnDaliSceneCommand : CallGatewayFunctionCommandBase
    {
        #region Member

        private IDaliScene m_daliScene;

        #endregion

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_gatewayFunctions">Gateway functions interface</param>
        /// <param name="_eDaliSystem">DALI system like 'DALI-GW 1, 2a, 2b' or 'DALI-DCA 1, 2a, 2b'</param>
        /// <param name="_daliScene">Dali scene</param>
        public CallLearnDaliSceneCommand(IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliScene _daliScene)
            : base(_gatewayFunctions, _eDaliSystem)
        {
            if (_daliScene == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliScene)));
            }

            m_daliScene = _daliScene;
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Determines if it is possible to execute command
        /// </summary>
        /// <param name="_parameter">Object parameter</param>
        /// <returns>
        /// Returns <see langword="true"/>, if no function call is active, otherwise returns <see langword="false"/>.
        /// </returns>
        public override bool CanExecute(object _parameter)
        {
            return (!GatewayFunctionsDaliSystem.FunctionCallIsActive);
        }

        /// <summary>
        /// Executes command to learn dali scene
        /// </summary>
        /// <param name="_parameter">Object parameter</param>
        public override void Execute(object _parameter)
        {
            GatewayFunctionsDaliSystem.LearnDaliScene(m_daliScene);
        }

        #endregion
    }
}
