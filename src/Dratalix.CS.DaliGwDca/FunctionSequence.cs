/*
 * Extends a function call with an open device-management connection that stays open across several
 * gateway calls until Disconnect releases it. The connection is required at construction, so a new
 * sequence is always active, and after Disconnect it stays inactive. The canceled and polling
 * flags are only stored here; other code sets them. MonitorUntilPollingIsInactive blocks the
 * calling thread until the polling flag is cleared.
 */
using System;
using System.Threading;

using Dratalix.Knx.Ets.Sdk.Network;

namespace Dratalix.CS.DaliGwDca
{
    public class FunctionSequence : FunctionCall, IFunctionSequence
    {
        /// <summary>
        /// Wait between checks of the polling flag, in milliseconds; with 200, a flag cleared just
        /// after a check is seen up to about 200 ms later.
        /// </summary>
        private int nMONITOR_IS_POLLING_ACTIVE_INTERVAL_IN_MS = 200;
        #region Properties
        private IDeviceManagement                           m_connectedDevMgmnt;
        public IDeviceManagement ConnectedDevMgmnt
        {
            get { return m_connectedDevMgmnt; }
        }
        /// <summary>
        /// Activity is tied to holding the connection; Disconnect sets it to null, which is what
        /// turns this false.
        /// </summary>
        public bool IsActive
        {
            get { return (this.ConnectedDevMgmnt != null); }
        }
        private bool                                        m_fIsCanceled;
        public bool IsCanceled
        {
            get { return m_fIsCanceled; }
            set
            {
                if (this.m_fIsCanceled != value)
                {
                    m_fIsCanceled = value;
                }
            }
        }
        private bool                                        m_fIsPollingActive;
        public bool IsPollingActive
        {
            get { return m_fIsPollingActive; }
            set
            {
                if (this.m_fIsPollingActive != value)
                {
                    m_fIsPollingActive = value;
                }
            }
        }
        #endregion
        #region Constructors, Getter
        public FunctionSequence(IDeviceManagement _connectedDevMgmnt, int _nFunctionType, int _nFunctionId)
            : base(_nFunctionType, _nFunctionId)
        {
            if (_connectedDevMgmnt == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_connectedDevMgmnt)));
            }

            m_connectedDevMgmnt = _connectedDevMgmnt;
            m_fIsCanceled = false;
            m_fIsPollingActive = false;
        }
        #endregion
        #region Funktions (+, -)
        public void Disconnect()
        {
            if (this.IsActive)
            {
                m_connectedDevMgmnt.Disconnect();
                // Dropping the reference makes a second Disconnect call do nothing instead of
                // disconnecting twice.
                m_connectedDevMgmnt = null;
            }
        }

        /// <summary>
        /// Returns at once if polling is not active; otherwise it sleeps in 200 ms steps, with no
        /// timeout, until another thread sets IsPollingActive to false.
        /// </summary>
        public void MonitorUntilPollingIsInactive()
        {
            // check whether polling is activ ...
            while (m_fIsPollingActive)
            {
                // ... and otherwise wait a moment before trying again:
                Thread.Sleep(nMONITOR_IS_POLLING_ACTIVE_INTERVAL_IN_MS);
            }
        }
        #endregion
    }
}
