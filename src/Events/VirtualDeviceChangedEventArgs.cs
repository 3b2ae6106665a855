/*
 * Forwards a property change of a virtual DALI device and pairs the device with the
 * PropertyChangedEventArgs it raised. Handlers read the changed property's name from that inner
 * args object.
 */
using System;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class VirtualDeviceChangedEventArgs : EventArgs
    {
        #region Members

        private readonly IDaliVirtualDevice m_daliVirtualDevice;
        private readonly PropertyChangedEventArgs m_propertyChangedEventArgs;

        #endregion

        #region Properties

        public IDaliVirtualDevice Device
        {
            get { return m_daliVirtualDevice; }
        }

        /// <summary>
        /// This property's name matches the EventArgs base type, so inside this class a bare
        /// EventArgs means this property and not the type.
        /// </summary>
        public PropertyChangedEventArgs EventArgs
        {
            get { return m_propertyChangedEventArgs; }
        }

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Both values stay null here, so handlers must check Device and EventArgs for null before
        /// use.
        /// </summary>
        public VirtualDeviceChangedEventArgs()
            : this(null, null)
        { }

        public VirtualDeviceChangedEventArgs(IDaliVirtualDevice _daliVirtualDevice, PropertyChangedEventArgs _propertyChangedEventArgs)
        {
            m_daliVirtualDevice = _daliVirtualDevice;
            m_propertyChangedEventArgs = _propertyChangedEventArgs;
        }

        #endregion
    }
}
