/*
 * Reports progress of an import that runs over channels, as the total channel count and the
 * current channel. The fields are declared after the constructor but set only there.
 */
using System;
using System.CodeDom;

namespace Dratalix.CS.DaliGwDca.Events
{
    /// <summary>
    /// EventArgs for the event ImportDataWorkerProgress.
    /// </summary>
    public class ImportDataWorkerProgress : System.EventArgs
    {
        #region Constructors + Destructor
        /// <summary>
        /// Both values pass through unchecked; for example 5 and 2 mean channel 2 of 5, and this
        /// class does not fix whether counting starts at 0 or 1.
        /// </summary>
        public ImportDataWorkerProgress(int _nNumberOfAllChannels, int _nNumberOfActualChannel)
        {
            m_nNumberOfAllChannels = _nNumberOfAllChannels;
            m_nNumberOfActualChannel = _nNumberOfActualChannel;
        }
        #endregion

        #region Properties
        public int NumberOfAllChannels
        {
            get { return m_nNumberOfAllChannels; }
        }

        public int NumberOfActualChannel
        {
            get { return m_nNumberOfActualChannel; }
        }
        #endregion

        #region members
        private int m_nNumberOfAllChannels;
        private int m_nNumberOfActualChannel;
        #endregion
    }
}
