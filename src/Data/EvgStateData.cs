using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// EvgState.
    /// 
    /// (State of different EVG flags in one byte.)
    /// </summary>
    public class EvgStateData : RawDataBase
    {
        private const int nSIZEOF_RAW_DATA = 3;

        private byte m_bEvgNumber;

        private byte m_bState;
        private EnumEvgStateFlags m_eStateFlags;

        private EnumFunctionState m_eFunctionState;

        /// <summary>
        /// The EVG number.
        /// </summary>
        /// <returns>EVG number.</returns>
        public byte EvgNumber { get => m_bEvgNumber; }

        /// <summary>
        /// The current EVG state 
        /// </summary>
        /// <returns>current state</returns>
        public byte State { get => m_bState; }

        /// <summary>
        ///  structure of the EVG State value 
        /// </summary>
        /// <returns>state info structure</returns>
        public EnumEvgStateFlags StateFlags { get => m_eStateFlags; }

        /// <inheritdoc />
        public EnumFunctionState FunctionState { get => m_eFunctionState; }

        /// <summary>
        /// Initializes a new instance of the EvgState class.
        /// </summary>
        /// <param name="_baRawData">EVG state.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <i>_baRawData</i> is null.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <i>_baRawData</i> doesn't have the required length of 3 bytes.
        /// </exception>
        public EvgStateData(byte[] _baRawData) : base(_baRawData, nSIZEOF_RAW_DATA)
        {
            m_bEvgNumber = RawData[0];

            m_bState = RawData[1];
            m_eStateFlags = (EnumEvgStateFlags)m_bState;

            m_eFunctionState = (EnumFunctionState)RawData[2];
        }
    }
}
