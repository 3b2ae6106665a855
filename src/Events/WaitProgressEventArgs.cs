/*
 * Reports the number of seconds still left in a wait, for progress updates. The value is set once
 * and only read afterwards.
 */
using System;
using System.CodeDom;

namespace Dratalix.CS.DaliGwDca.Events
{
    /// <summary>
    /// EventArgs for the event NetWaitProgress.
    /// </summary>
    public class WaitProgressEventArgs : EventArgs
    {
        #region Member Fields

        private readonly int m_nRemainingTimeToWaitInSeconds;

        #endregion

        #region Properties
        public int RemainingTimeToWaitInSeconds
        {
            get { return m_nRemainingTimeToWaitInSeconds; }
        }

        #endregion

        #region Constructor / Destructor
        /// <summary>
        /// The value is stored without clamping, so zero or negative numbers reach handlers as
        /// given.
        /// </summary>
        public WaitProgressEventArgs(int _nRemainingTimeToWaitInSeconds)
        {
            m_nRemainingTimeToWaitInSeconds = _nRemainingTimeToWaitInSeconds;
        }
        #endregion
    }
}
