/*
 * Event data telling handlers whether a data import is active.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class ImportDataActiveChangedEventArgs : EventArgs
    {
        #region Member variables.
        private readonly Boolean m_fIsActive;
        #endregion

        #region Properties.
        public Boolean IsActive
        {
            get
            {
                return this.m_fIsActive;
            }
        }
        #endregion

        #region Constructors / destructor.
        /// <summary>
        /// Chains to the other constructor with false, so IsActive is false unless a value is
        /// passed.
        /// </summary>
        public ImportDataActiveChangedEventArgs()
            : this(false)
        {
        }
        public ImportDataActiveChangedEventArgs(Boolean _fIsActive)
        {
            this.m_fIsActive = _fIsActive;
        }
        #endregion
    }
}
