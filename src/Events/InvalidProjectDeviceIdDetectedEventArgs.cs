/*
 * Reports a project device ID from the database that differs from the one read from the gateway,
 * tagged with the DALI system. The class derives from EventArgs directly and keeps its own
 * non-nullable system field.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class InvalidProjectDeviceIdDetectedEventArgs : EventArgs
    {
        #region Member Fields

        private readonly EnumDaliSystem m_eDaliSystem;
        private readonly ulong m_lProjectDeviceIdDatabase;
        private readonly ulong m_lProjectDeviceIdGateway;

        #endregion

        #region Properties

        public EnumDaliSystem DaliSystem
        {
            get { return m_eDaliSystem; }
        }

        public ulong ProjectDeviceIdDatabase
        {
            get { return m_lProjectDeviceIdDatabase; }
        }

        public ulong ProjectDeviceIdGateway
        {
            get { return m_lProjectDeviceIdGateway; }
        }

        #endregion

        #region Constructor + Destructor

        /// <summary>
        /// Both IDs are kept side by side without comparing them, so handlers decide what to do
        /// with the mismatch. The database ID comes before the gateway ID, and mixing them up would
        /// not cause a compile error.
        /// </summary>
        public InvalidProjectDeviceIdDetectedEventArgs(EnumDaliSystem _eDaliSystem, ulong _lProjectDeviceIdDatabase, ulong _lProjectDeviceIdGateway)
        {
            m_eDaliSystem = _eDaliSystem;
            m_lProjectDeviceIdDatabase = _lProjectDeviceIdDatabase;
            m_lProjectDeviceIdGateway = _lProjectDeviceIdGateway;
        }

        #endregion
    }
}
