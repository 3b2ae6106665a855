using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// RawData of function response GSCC_BlinkSelectedEvgs.
    ///
    /// Status information is not supported by all devices. If not supported, available bytes in 'RawData' will be '0x0'.
    /// </summary>
    public class BlinkSelectedEvgsData : RawDataBase
    {
        private const int nSIZEOF_RAW_DATA = 9;

        private BitArrayExtended m_bitArraySelectedEvgs;
        private EnumFunctionStateBlinkSelectedEvgs m_eFunctionState;

        /// <summary>
        /// The selected EVGs.
        /// </summary>
        /// <returns>The selected EVGs BitArrayExtended.</returns>
        public BitArrayExtended SelectedEvgs { get => m_bitArraySelectedEvgs; }

        /// <summary>
        /// The function state of the <i>BlinkSelectedEvgs</i> function.
        /// </summary>
        /// <returns>The function result of the <i>BlinkSelectedEvgs</i> function.</returns>
        public EnumFunctionStateBlinkSelectedEvgs FunctionState { get => m_eFunctionState; }

        /// <summary>
        /// Initializes a new instance of the BlinkSelectedEvgsData class.
        /// </summary>
        /// <param name="_baRawData">The received payload of the function response GSCC_BlinkSelectedEvgs.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <i>_baRawData</i> is null.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <i>_baRawData</i> doesn't have the required length of 9 bytes.
        /// </exception>
        public BlinkSelectedEvgsData(byte[] _baRawData) : base (_baRawData, nSIZEOF_RAW_DATA)
        {
            m_bitArraySelectedEvgs = CreateBitArraySelectedEvgs();
            m_eFunctionState = (EnumFunctionStateBlinkSelectedEvgs)RawData[nSIZEOF_RAW_DATA - 1];
        }

        /// <summary>
        /// Determines validity of received payload data
        /// </summary>
        /// <returns>true for valid response; otherwise false</returns>
        public static bool IsValidData(byte[] _baRawData)
        {
            return (_baRawData != null) && (_baRawData.Length == BlinkSelectedEvgsData.nSIZEOF_RAW_DATA);
        }

        private BitArrayExtended CreateBitArraySelectedEvgs()
        {
            byte[] baData = new byte[8];
            Array.Copy(RawData, 0, baData, 0, baData.Length);
            return new BitArrayExtended(baData);
        }
    }
}
