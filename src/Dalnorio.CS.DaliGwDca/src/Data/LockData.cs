using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// RawData of function response GSCC_LockState and GSCC_Lock.
    /// </summary>
    public class LockData : FunctionDataBase
    {
        private EnumLockState m_eLockState;

        /// <summary>
        /// Gets the state of the lock function.
        /// </summary>
        /// <returns>Returns the lock state <see cref="T:Dratalix.CS.DaliGwDca.EnumLockState">EnumLockState</see>.</returns>
        public EnumLockState LockState { get => m_eLockState; }

        /// <summary>
        /// Initializes a new instance of the LockData class.
        /// </summary>
        /// <param name="_baRawData">The received payload of the function response GSCC_LockState or GSCC_Lock.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <i>_baRawData</i> is null.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <i>_baRawData</i> doesn't have the required length of 4 bytes.
        /// </exception>
        public LockData(byte[] _baRawData) : base(_baRawData, 6)
        {
            m_eLockState = EnumLockState.Unknown;
            if (IsValid)
            {
                m_eLockState = (EnumLockState)RawData[3];
            }
        }
    }
}
