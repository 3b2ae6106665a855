/*
 * Event data that carries a GatewayFunctionException as the error state of a gateway function, for
 * an optional DALI system.
 */
using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class UpdateGatewayFunctionStateEventArgs : DaliSystemEventArgsBase
    {
        private readonly GatewayFunctionException m_exFuncError;

        public GatewayFunctionException FuncError
        {
            get
            {
                return this.m_exFuncError;
            }
        }

        /// <summary>
        /// Neither argument is checked: a null DALI system goes on to the base class, and a null
        /// error is stored as is.
        /// </summary>
        public UpdateGatewayFunctionStateEventArgs(EnumDaliSystem? _enDaliSystem, GatewayFunctionException _exFuncError)
            : base(_enDaliSystem)
        {
            this.m_exFuncError = _exFuncError;
        }
    }
}
