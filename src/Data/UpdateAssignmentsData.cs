using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// RawData of function response GSCC_FunctionUpdateAssignments.
    /// </summary>
    public class UpdateAssignmentsData : FunctionStateData
    {
        public const byte bINVALID_EVG_NUMBER = 0xFF;

        private byte m_bEvgNumber;

        /// <summary>
        /// Gets the EVG number.
        /// </summary>
        /// <returns>Returns the EVG number.<returns>
        public byte EvgNumber { get => m_bEvgNumber; }

        /// <summary>
        /// Initializes a new instance of the UpdateAssignmentsData class.
        /// </summary>
        /// <param name="_baRawData">The received payload of the function response GSCC_FunctionUpdateAssignments.</param>
        /// <param name="_bExpectedFunction">the expected function that should be handled in the subclass.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <i>_baRawData</i> is null.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <i>_baRawData</i> doesn't have the required length of 4 bytes.
        /// </exception>
        public UpdateAssignmentsData(byte[] _baRawData, byte _bExpectedFunction) 
            : base(_baRawData, _bExpectedFunction)
        {
            m_bEvgNumber = bINVALID_EVG_NUMBER;
            if (IsValid)
            {
                m_bEvgNumber = RawData[1];
            }          
        }
    }
}
