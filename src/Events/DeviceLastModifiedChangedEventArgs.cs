/*
 * Event data holding the new and the old last-modified time stamps of a device when that value
 * changes.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class DeviceLastModifiedChangedEventArgs : EventArgs
    {
        #region Member variables.
        private readonly DateTime m_dtNewValue;
        private readonly DateTime m_dtOldValue;
        #endregion

        #region Properties.
        public DateTime NewValue
        {
            get
            {
                return this.m_dtNewValue;
            }
        }
        public DateTime OldValue
        {
            get
            {
                return this.m_dtOldValue;
            }
        }
        #endregion

        #region Constructors / destructor.
        /// <summary>
        /// The new value comes first and the old value second. Both are DateTime, so swapped
        /// arguments would still compile and silently reverse the meaning.
        /// </summary>
        public DeviceLastModifiedChangedEventArgs(DateTime _dtNewValue, DateTime _dtOldValue)
        {
            this.m_dtNewValue = _dtNewValue;
            this.m_dtOldValue = _dtOldValue;
        }
        #endregion
    }
}
