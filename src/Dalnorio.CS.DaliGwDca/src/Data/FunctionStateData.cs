using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// <i>FunctionStateData</i> returns the <i>FUNCTION_STATE</i> as defined in the communication interface specification.
    /// </summary>
    public class FunctionStateData : FunctionDataBase
    {
        protected EnumFunctionState m_eFunctionState;

        /// <summary>
        /// Returns the <i>FunctionState</i> of the RawData.
        /// </summary>
        /// <returns>The <i>FunctionState</i> of the RawData.</returns>
        public EnumFunctionState FunctionState { get => m_eFunctionState; }

        /// <summary>
        /// Initializes a new instance of the FunctionStateData class.
        /// </summary>
        /// <param name="_baRawData">the raw data relevant for the function.</param>
        /// <param name="_bExpectedFunction">the expected function.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <i>_baRawData</i> is null.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <i>_baRawData</i> doesn't have the required length of 4 bytes.
        /// </exception>
        public FunctionStateData(byte[] _baRawData, byte _bExpectedFunction) : 
            base(_baRawData, _bExpectedFunction)
        {
            m_eFunctionState = EnumFunctionState.Unknown;
            if (IsValid)
            {
                m_eFunctionState = (EnumFunctionState)RawData[3];
            }
        }
    }
}
