/*
 * Event data raised when loading DALI devices from the ETS project finishes, carrying the
 * exception handed to it, if any.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class LoadDaliDevicesFromEtsProjectCompleteEventArgs : EventArgs
    {
        #region Member variables.
        private Exception m_exError;
        #endregion

        #region Properties.
        public Exception Error
        {
            get
            {
                return this.m_exError;
            }
        }
        #endregion

        #region Constructors / destructor.
        /// <summary>
        /// Error is null when the constructor is called without an argument; the field is only set
        /// here.
        /// </summary>
        public LoadDaliDevicesFromEtsProjectCompleteEventArgs(Exception _exError = null)
        {
            this.m_exError = _exError;
        }
        #endregion
    }
}
