/*
 * Pairs the two ways a gateway call can fail, an error raised by the called function and an error
 * while connecting, so a caller can tell them apart after the call has finished.
 */
using System;

using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca
{
    public class CallGatewayFunctionErrors
    {
        private GatewayFunctionException    m_exFuncError;
        private Exception                   m_exConnectionError;
        #region Properties
        public GatewayFunctionException FuncError
        {
            get { return m_exFuncError; }
        }
        public Exception ConnectionError
        {
            get { return m_exConnectionError; }
        }
        /// <summary>
        /// True when at least one of the two exceptions is set; both null means the call raised
        /// nothing.
        /// </summary>
        public bool HasError
        {
            get { return (this.m_exFuncError != null || this.m_exConnectionError != null); }
        }
        #endregion
        #region Constructors
        public CallGatewayFunctionErrors(GatewayFunctionException _exFuncError, Exception _exConnectionError)
        {
            this.m_exFuncError = _exFuncError;
            this.m_exConnectionError = _exConnectionError;
        }
        #endregion
    }
}
