/*
 * Exception for a gateway function call that the caller judged invalid. It holds the function
 * type, the result byte, the first data byte and the bytes the gateway returned, and writes part
 * of them into its message.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Exceptions
{
    public class InvalidGatewayFunctionCallException : Exception
    {
        #region Definitions.
        public const string sFORMAT_INVALID_GATEWAY_FUNCTION_CALL = "Call of gateway function '{0}' is not valid. [Result: '{1}'; Returned bytes: [{2}]]";
        #endregion

        #region Member variables.
        private EnumGatewayFunctionType m_eGatewayFunctionType;
        private byte m_bResult;
        private byte m_bFirstDataByte;
        private byte[] m_baReturnedBytes;
        #endregion

        #region Properties.
        public EnumGatewayFunctionType FunctionType
        {
            get
            {
                return this.m_eGatewayFunctionType;
            }
        }
        public byte Result
        {
            get
            {
                return this.m_bResult;
            }
        }
        public byte FirstDataByte
        {
            get
            {
                return this.m_bFirstDataByte;
            }
        }
        public byte[] ReturnedBytes
        {
            get
            {
                return this.m_baReturnedBytes;
            }
        }
        #endregion

        #region Constructors / destructor.
        /// <summary>
        /// The format's first slot gets _bFirstDataByte, the second _bResult, and the third the
        /// returned bytes as a hex string from CSHelper. _eGatewayFunctionType does not appear in
        /// the text and is available only through FunctionType.
        /// </summary>
        public InvalidGatewayFunctionCallException(EnumGatewayFunctionType _eGatewayFunctionType, byte _bResult, byte _bFirstDataByte,
                                                   byte[] _baReturnedBytes)
            : base(String.Format(
                       sFORMAT_INVALID_GATEWAY_FUNCTION_CALL,
                       _bFirstDataByte, _bResult, CSHelper.ConvertByteArrayToHexString(_baReturnedBytes)))
        {
            this.m_eGatewayFunctionType = _eGatewayFunctionType;
            this.m_bResult = _bResult;
            this.m_bFirstDataByte = _bFirstDataByte;
            // The array reference is stored as passed, so any later change to that array by the
            // caller shows through ReturnedBytes.
            this.m_baReturnedBytes = _baReturnedBytes;
        }
        #endregion
    }
}
