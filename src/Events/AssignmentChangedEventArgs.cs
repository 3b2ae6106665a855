/*
 * Carries, to an event's handlers, the virtual DALI device whose assignment changed; the device is
 * fixed when the args are created.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class AssignmentChangedEventArgs : EventArgs
    {
        #region Member variables.
        private readonly IDaliVirtualDevice m_daliVirtualDevice;
        #endregion

        #region Properties.
        public IDaliVirtualDevice Device
        {
            get
            {
                return this.m_daliVirtualDevice;
            }
        }
        #endregion

        #region Constructors / destructor.
        /// <summary>
        /// Chains to the other constructor with null, so Device is null when this one is used.
        /// </summary>
        public AssignmentChangedEventArgs()
            : this(null)
        {
        }
        public AssignmentChangedEventArgs(IDaliVirtualDevice _daliVirtualDevice)
        {
            this.m_daliVirtualDevice = _daliVirtualDevice;
        }
        #endregion
    }
}
