/*
 * Exception for an error that a DALI gateway function reports. It keeps the numeric function type
 * and function id as properties and writes both, with the given message, into the exception text.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    public class GatewayFunctionReportsErrorException : Exception
    {
        #region Definitions.
        public const string sFORMAT_GATEWAY_FUNCTION_REPORTS_ERROR_EXCEPTION = "DALI gateway function reports error. [Function type: {0}; Function id: {1}; Message: {2}]";
        #endregion

        #region Member variables.
        private Int32 m_nFunctionType;
        private Int32 m_nFunctionId;
        #endregion

        #region Properties.
        public int FunctionId
        {
            get
            {
                return this.m_nFunctionId;
            }
        }
        public int FunctionType
        {
            get
            {
                return this.m_nFunctionType;
            }
        }
        #endregion

        #region Constructors / destructor.
        /// <summary>
        /// Example: type 3, id 7 and message 'Timeout' give 'DALI gateway function reports error.
        /// [Function type: 3; Function id: 7; Message: Timeout]'. A null message leaves that slot
        /// empty.
        /// </summary>
        public GatewayFunctionReportsErrorException(Int32 _nFunctionType, Int32 _nFunctionId, string _sMessage)
            : base(String.Format(sFORMAT_GATEWAY_FUNCTION_REPORTS_ERROR_EXCEPTION, _nFunctionType, _nFunctionId, _sMessage))
        {
            this.m_nFunctionType = _nFunctionType;
            this.m_nFunctionId = _nFunctionId;
        }
        #endregion
    }
}
