/*
 * Reports progress of a search for DALI devices on the gateway as a state value, the count of all
 * devices found and the count of new ones. All values are set once in the constructor and cannot
 * be changed afterwards.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class LoadDaliDevicesFromGatewayProgressEventArgs : System.EventArgs
    {
        #region Member Fields

        private EnumSearchDaliEvgsState m_eState;
        private int m_nNumberOfAllDevices;
        private int m_nNumberOfNewDevices;

        #endregion

        #region Properties

        public EnumSearchDaliEvgsState State
        {
            get { return m_eState; }
        }

        public int NumberOfAllDevices
        {
            get { return m_nNumberOfAllDevices; }
        }

        public int NumberOfNewDevices
        {
            get { return m_nNumberOfNewDevices; }
        }

        #endregion

        #region Constructor + Destructor

        /// <summary>
        /// The counts are stored exactly as passed; for example 12 and 3 mean 12 devices in all, 3
        /// of them new, and nothing here checks that the new count fits within the total.
        /// </summary>
        public LoadDaliDevicesFromGatewayProgressEventArgs(EnumSearchDaliEvgsState _eState, int _nNumberOfAllDevices, int _nNumberOfNewDevices)
        {
            m_eState = _eState;
            m_nNumberOfAllDevices = _nNumberOfAllDevices;
            m_nNumberOfNewDevices = _nNumberOfNewDevices;
        }

        #endregion
    }
}
