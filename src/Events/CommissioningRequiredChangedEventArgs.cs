/*
 * Tells handlers that the commissioning-required flag of one DALI system changed, and the system
 * goes to the base class.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class CommissioningRequiredChangedEventArgs : DaliSystemEventArgsBase
    {
        #region Member Fields

        private readonly bool m_fIsCommissioningRequired;

        #endregion

        #region Properties

        public Boolean IsCommissioningRequired
        {
            get { return m_fIsCommissioningRequired; }
        }

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// The system argument is not nullable here, so these args always name a system when the
        /// base is given it.
        /// </summary>
        public CommissioningRequiredChangedEventArgs(EnumDaliSystem _eDaliSystem, Boolean _fIsCommissioningRequired)
            : base(_eDaliSystem)
        {
            m_fIsCommissioningRequired = _fIsCommissioningRequired;
        }

        #endregion
    }
}
