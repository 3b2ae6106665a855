/*
 * Reports progress while unloading a series of devices: the total, the count done, the current
 * device, and whether the unload is full and whether ETS commissioning applies. Every value is
 * read-only after construction.
 */
using System;
using System.CodeDom;

namespace Dratalix.CS.DaliGwDca.Events
{
    /// <summary>
    /// EventArgs for the event UnLoadDevicesProgress.
    /// </summary>
    public class UnloadDevicesProgressEventArgs : EventArgs
    {
        #region Members

        private readonly int m_nOverallDevices;
        private readonly int m_nCompletedDevices;
        private readonly ICSDevice m_csDevice;
        private readonly Boolean m_fFullUnload;
        private readonly Boolean m_fEtsCommissioning;

        #endregion

        #region Properties
        public int OverallDevices
        {
            get { return m_nOverallDevices; }
        }

        public int CompletedDevices
        {
            get { return m_nCompletedDevices; }
        }

        public ICSDevice Device
        {
            get { return m_csDevice; }
        }

        public Boolean FullUnload
        {
            get { return m_fFullUnload; }
        }

        public Boolean EtsCommissioning
        {
            get { return m_fEtsCommissioning; }
        }

        #endregion

        #region Constructors + Destructor
        /// <summary>
        /// Both flags are optional and default to false, so a call with only the counts and the
        /// device reports a partial unload without ETS commissioning. The counts are stored
        /// unchecked; for example 4 and 1 mean one of four devices done, so a progress bar would
        /// show 25%.
        /// </summary>
        public UnloadDevicesProgressEventArgs(int _nOverallDevices, int _nCompletedDevices, ICSDevice _csDevice, Boolean _fFullUnload = false, 
            Boolean _fEtsCommissioning = false)
        {
            m_nOverallDevices = _nOverallDevices;
            m_nCompletedDevices = _nCompletedDevices;
            m_csDevice = _csDevice;
            m_fFullUnload = _fFullUnload;
            m_fEtsCommissioning = _fEtsCommissioning;
        }
        #endregion
    }
}
