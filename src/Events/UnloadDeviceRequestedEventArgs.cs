/*
 * Requests unloading of one device, with a flag choosing a full unload.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    /// <summary>
    /// EventArgs for the event UnLoadDevice.
    /// </summary>
    public class UnloadDeviceRequestedEventArgs : EventArgs
    {

        #region Member Fields

        private readonly ICSDevice m_csDevice;
        private readonly Boolean m_fFullUnload;

        #endregion

        #region Properties

        public ICSDevice Device
        {
            get { return m_csDevice; }
        }

        public Boolean FullUnload
        {
            get { return m_fFullUnload; }
        }
        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// The defaults are no device and a partial unload, because the flag is false.
        /// </summary>
        public UnloadDeviceRequestedEventArgs() : this(null, false) { }

        /// <summary>
        /// The device and flag are only stored here; nothing checks the device for null.
        /// </summary>
        public UnloadDeviceRequestedEventArgs(ICSDevice _csDevice, Boolean _fFullUnload)
        {
            m_csDevice = _csDevice;
            m_fFullUnload = _fFullUnload;
        }

        #endregion
    }
}
