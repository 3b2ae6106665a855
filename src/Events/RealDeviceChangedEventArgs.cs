/*
 * Tells handlers that a real device changed by pairing the device with the
 * PropertyChangedEventArgs that names the changed property.
 */
using System;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class RealDeviceChangedEventArgs : EventArgs
    {
        #region Members

        private readonly IDaliRealDevice m_daliRealDevice;
        private readonly PropertyChangedEventArgs m_propertyChangedEventArgs;

        #endregion

        #region Properties

        public IDaliRealDevice Device
        {
            get { return m_daliRealDevice; }
        }

        /// <summary>
        /// PropertyName on this value may be null or empty, which by the PropertyChanged convention
        /// means that all properties changed.
        /// </summary>
        public PropertyChangedEventArgs EventArgs
        {
            get { return m_propertyChangedEventArgs; }
        }

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Leaves both the device and the property arguments null, so handlers must check them
        /// before using either.
        /// </summary>
        public RealDeviceChangedEventArgs()
            : this(null, null)
        { }

        public RealDeviceChangedEventArgs(IDaliRealDevice _daliRealDevice, PropertyChangedEventArgs _propertyChangedEventArgs)
        {
            m_daliRealDevice = _daliRealDevice;
            m_propertyChangedEventArgs = _propertyChangedEventArgs;
        }

        #endregion
    }
}
