/*
 * Describes a change of connection state as the new and the old value. Both are fixed in the
 * constructor.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class ConnectionStateChangedEventArgs : EventArgs
    {
        #region Member Fields

        private readonly EnumConnectionState m_eConnectionStateNew;
        private readonly EnumConnectionState m_eConnectionStateOld;

        #endregion

        #region Properties

        public EnumConnectionState ConnectionStateNew
        {
            get { return m_eConnectionStateNew; }
        }

        public EnumConnectionState ConnectionStateOld
        {
            get { return m_eConnectionStateOld; }
        }

        #endregion

        #region Constructor + Destructor

        /// <summary>
        /// The new state comes first and the old second, so swapping the arguments at a call site
        /// would invert the change that handlers see without any compile error, since both have the
        /// same type.
        /// </summary>
        public ConnectionStateChangedEventArgs(EnumConnectionState _eConnectionStateNew, EnumConnectionState _eConnectionStateOld)
        {
            m_eConnectionStateNew = _eConnectionStateNew;
            m_eConnectionStateOld = _eConnectionStateOld;
        }

        #endregion

        #region Methods

        #endregion
    }
}
