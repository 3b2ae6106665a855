/*
 * Carries the device whose state check was requested, and the parameterless constructor leaves
 * that device null.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    /// <summary>
    /// EventArgs for the event CheckedDeviceState.
    /// </summary>
    public class CheckDeviceStateRequestedEventArgs : EventArgs
    {
        #region Member Fields

        private readonly ICSDevice m_csDevice;

        #endregion

        #region Properties

        public ICSDevice Device
        {
            get { return m_csDevice; }
        }

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// This chains to the main constructor with null, so handlers must allow a missing Device.
        /// </summary>
        public CheckDeviceStateRequestedEventArgs() : this(null) { }

        public CheckDeviceStateRequestedEventArgs(ICSDevice _csDevice)
        {
            m_csDevice = _csDevice;
        }

        #endregion
    }
}
