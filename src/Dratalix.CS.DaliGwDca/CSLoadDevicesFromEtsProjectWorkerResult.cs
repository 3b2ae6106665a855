/*
 * Result that OnDoWork stores in the DoWorkEventArgs: a success flag, the matched devices and an
 * error text, all fixed at construction.
 */
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    public class CSLoadDevicesFromEtsProjectWorkerResult
    {
        #region Fields
        private bool                  m_fSuccess;
        private List<ICSDevice>       m_liDevices;
        private string                m_sLastError;
        #endregion Fields

        #region Properties

        public bool Success
        {
            get { return m_fSuccess; }
        }
  
        public List<ICSDevice> Devices
        {
            get { return m_liDevices; }
        }

        public string LastError
        {
            get { return m_sLastError; }
        }
        #endregion Properties

        #region Constructor / Destructor
        /// <summary>
        /// Defaults to failure with an empty device list and empty error text, so Devices is not
        /// null for an instance built this way.
        /// </summary>
        public CSLoadDevicesFromEtsProjectWorkerResult()
            : this(false, new List<ICSDevice>(), string.Empty)
        {
        }

        public CSLoadDevicesFromEtsProjectWorkerResult(bool _fSuccess, List<ICSDevice> _liDevices, string _sLastError)
        {
            this.m_fSuccess  = _fSuccess;
            this.m_liDevices = _liDevices;
            this.m_sLastError= _sLastError;
        }
        #endregion Constructor / Destructor
    }
}
