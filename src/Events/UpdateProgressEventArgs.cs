/*
 * Reports update progress across devices as the total, the count done, the current device and an
 * ETS commissioning flag. It has the same shape as the unload progress args without the
 * full-unload flag.
 */
using System;
using System.CodeDom;

namespace Dratalix.CS.DaliGwDca.Events
{
    /// <summary>
    /// EventArgs for the event UpdateProgress.
    /// </summary>
    public class UpdateProgressEventArgs : EventArgs
    {
        #region Member Fields

        private readonly int m_nOverallDevices;
        private readonly int m_nCompletedDevices;
        private readonly ICSDevice m_csDevice;
        private readonly Boolean m_fEtsCommissioning;

        #endregion

        #region Constructor / Destructor
        /// <summary>
        /// The ETS flag defaults to false when left out, and a null device is accepted without a
        /// check.
        /// </summary>
        public UpdateProgressEventArgs(int _nOverallDevices, int _nCompletedDevices, ICSDevice _csDevice
            , bool _fEtsCommissioning = false)
        {
            m_nOverallDevices = _nOverallDevices;
            m_nCompletedDevices = _nCompletedDevices;
            m_csDevice = _csDevice;
            m_fEtsCommissioning = _fEtsCommissioning;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Total device count as given; for example with 8 here and 6 in CompletedDevices, 75% of
        /// the devices are done.
        /// </summary>
        public int OverallDevices
        {
            get { return m_nOverallDevices; }
        }

        public int CompletedDevices
        {
            get { return m_nCompletedDevices; }
        }

        public Boolean EtsCommissioning
        {
            get { return m_fEtsCommissioning; }
        }

        public ICSDevice Device
        {
            get { return m_csDevice; }
        }

        #endregion
    }
}
