/*
 * Reports progress of a check that runs over many devices: the total count, how many are done, the
 * current device, and the dictionary of devices that failed. The dictionary is the caller's own
 * instance and is shared with every handler.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca.Events
{
    /// <summary>
    /// EventArgs for the event CheckDevicesProgress.
    /// </summary>
    public class CheckDevicesProgressEventArgs : EventArgs
    {
        #region Members

        private readonly int m_nNumberOfOverallDevices;
        private readonly int m_nNumberOfCompletedDevices;
        private readonly ICSDevice m_Device;
        /// <summary>
        /// This field keeps a reference to the caller's dictionary, not a copy, so entries a
        /// handler adds or removes also change the caller's collection.
        /// </summary>
        private Dictionary<string, ICSDevice> m_dicFailedDevices;

        #endregion

        #region Constructors + Destructor

        /// <summary>
        /// Counts are stored unchecked; for example 3 of 10 gives NumberOfOverallDevices 10 and
        /// NumberOfCompletedDevices 3. The ref parameter is only read here, so it needs an assigned
        /// dictionary variable but is never reassigned.
        /// </summary>
        public CheckDevicesProgressEventArgs(int _nNumberOfOverallDevices, int _nNumberOfCompletedDevices, ICSDevice _device,
            ref Dictionary<string, ICSDevice> _dicFailedDevices)
        {
            m_nNumberOfOverallDevices = _nNumberOfOverallDevices;
            m_nNumberOfCompletedDevices = _nNumberOfCompletedDevices;
            m_Device = _device;
            m_dicFailedDevices = _dicFailedDevices;
        }

        #endregion

        #region Properties
        public int NumberOfOverallDevices
        {
            get { return m_nNumberOfOverallDevices; }
        }

        public int NumberOfCompletedDevices
        {
            get { return m_nNumberOfCompletedDevices; }
        }

        public ICSDevice Device
        {
            get { return m_Device; }
        }

        public Dictionary<string, ICSDevice> FailedDevices
        {
            get { return m_dicFailedDevices; }
        }

        #endregion
    }
}
