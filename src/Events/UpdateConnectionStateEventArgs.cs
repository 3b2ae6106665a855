/*
 * Reports an update of a DALI system's connection state, with a flag showing whether the update is
 * still pending and an exception that holds any error.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class UpdateConnectionStateEventArgs : DaliSystemEventArgsBase
    {
        #region Member Fields

        private readonly bool m_fIsPending;
        /// <summary>
        /// This field holds whatever the caller passed and may be null, so handlers must check it
        /// before reading its message.
        /// </summary>
        private readonly Exception m_exError;

        #endregion

        #region Properties

        public bool IsPending
        {
            get { return m_fIsPending; }
        }

        public Exception Error
        {
            get { return m_exError; }
        }

        #endregion

        #region Constructor + Destructor

        /// <summary>
        /// The system is nullable and goes straight to the base class.
        /// </summary>
        public UpdateConnectionStateEventArgs(EnumDaliSystem? _enDaliSystem, bool _fIsPending, Exception _exError) : base(_enDaliSystem)
        {
            m_fIsPending = _fIsPending;
            m_exError = _exError;
        }

        #endregion
    }
}
