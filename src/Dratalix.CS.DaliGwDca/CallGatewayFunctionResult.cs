/*
 * Bundles a gateway call's returned object with its errors. Both are set once in the constructor
 * and are read-only afterwards.
 */
using System;

using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca
{
    public class CallGatewayFunctionResult
    {
        private object                  m_response;
        private CallGatewayFunctionErrors m_exErrors;
        #region Properties
        public object Response
        {
            get { return m_response; }
        }
        public CallGatewayFunctionErrors Errors
        {
            get { return m_exErrors; }
        }
        public bool HasResponse
        {
            get { return (this.m_response != null); }
        }
        /// <summary>
        /// A call that returned null without any error is neither Success nor Failure, so a caller
        /// checking only one of these flags can miss that case.
        /// </summary>
        public bool Success
        {
            get { return (this.m_response != null && !this.m_exErrors.HasError); }
        }
        public bool Failure
        {
            get { return (this.m_exErrors.HasError); }
        }
        #endregion
        #region Constructors
        public CallGatewayFunctionResult(object _response, GatewayFunctionException _exFuncError, Exception _exConnectionError)
        {
            this.m_response = _response;
            // Errors is always created here, even when both exceptions are null, so Success and
            // Failure can read HasError without a null check.
            this.m_exErrors = new CallGatewayFunctionErrors(_exFuncError, _exConnectionError);
        }
        #endregion
    }
}
