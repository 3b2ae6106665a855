using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Cache of Dali devices from loaded ETS project.
    /// </summary>
    public class DaliDevicesCache : DisposableBase, IDaliDevicesCache
    {
        private const string sFORMAT_ENUM_VALUES = "{0} ({1})";

        private ILogger m_log;                  // Logging object to log infos, debug infos and warnings
        private IDatabaseManager m_databaseManager;         // For auto persistence handling of Dali devices
        private Dictionary<Guid, IDaliBaseDevice> m_dicDaliDevicesCache;        // List, that contains all Dali device of actual ETS project

        // notifies about added or removed dali devices
        public event EventHandler<NotifyCollectionChangedEventArgs> DevicesCacheChanged;
        // notifies about debug messages
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        #region Properties
        /// <summary>
        /// Get Dali devices from cache
        /// </summary>
        public Dictionary<Guid, IDaliBaseDevice> DaliDevices
        {
            get
            {
                return (m_dicDaliDevicesCache);
            }
        }

        /// <summary>
        /// DatabaseManager for persistence handling
        /// </summary>
        public IDatabaseManager DBManager
        {
            get
            {
                return (m_databaseManager);
            }
        }
        #endregion

        #region constructor, destructor
        /// <summary>
        /// DaliDevicesCache constructor
        /// </summary>
        /// <param name="_log"></param>
        /// <param name="_databaseManager"></param>
        public DaliDevicesCache(ILogger _log, IDatabaseManager _databaseManager)
        {
            m_log = _log;
            m_databaseManager = _databaseManager;

            m_dicDaliDevicesCache = new Dictionary<Guid, IDaliBaseDevice>();    // Create dictionary for Dali devices
        }
        #endregion

        #region DaliDevicesCache management
        /// <summary>
        /// Clear cache
        /// </summary>
        public void Clear()
        {
            m_dicDaliDevicesCache.Clear();

            // A Reset carries no items, so subscribers have to read the whole cache again.
            NotifyCollectionChangedEventArgs args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);        // Notify reset
            FireDevicesCacheChangedEvent(args);
        }

        /// <summary>
        /// Add Dali device to cache
        /// </summary>
        /// <param name="_baseDevice"></param>
        public void AddDaliDevice(IDaliBaseDevice _baseDevice)
        {
            if (null == _baseDevice)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_baseDevice)}' must not be 'null']");
            }

            // Devices are keyed by their own ID, so GetDaliBaseDevice(device.ID) finds them later.
            AddDaliDevice(_baseDevice.ID, _baseDevice, true);
        }

        /// <summary>
        /// Add Dali device to cache
        /// </summary>
        /// <param name="_gId"></param>
        /// <param name="_baseDevice"></param>
        /// <param name="_fFireEvent"></param>
        private void AddDaliDevice(Guid _gId, IDaliBaseDevice _baseDevice, bool _fFireEvent=true)
        {
            // Dictionary.Add throws ArgumentException for an ID that is already cached, and no
            // event fires then. In the bulk fill methods, devices added before the duplicate stay
            // in the cache.
            m_dicDaliDevicesCache.Add(_gId, _baseDevice);

            if (_fFireEvent)
            {
                NotifyCollectionChangedEventArgs args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, _baseDevice);    // Notify added device
                FireDevicesCacheChangedEvent(args);
            }
        }

        /// <summary>
        /// Remove Dali device from cache
        /// </summary>
        /// <param name="_baseDevice"></param>
        /// <returns></returns>
        public bool RemoveDaliDevice(IDaliBaseDevice _baseDevice)
        {
            if (null == _baseDevice)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_baseDevice)}' must not be 'null']");
            }

            return (RemoveDaliDevice(_baseDevice.ID));
        }

        /// <summary>
        /// Remove Dali device from cache
        /// </summary>
        /// <param name="_gId"></param>
        /// <returns></returns>
        private bool RemoveDaliDevice(Guid _gId)
        {
            bool fRemoved = false;
            // The device is fetched before removal so the removed instance can be reported in the
            // Remove event args.
            IDaliBaseDevice baseDevice = GetDaliBaseDevice(_gId);     // Get dali device to notify event

            if (null != baseDevice)
            {
                fRemoved = m_dicDaliDevicesCache.Remove(_gId);
            }

            // The event fires only when an entry was actually removed; an unknown ID returns false
            // and no event fires.
            if (fRemoved)       // Check, if Dali device removed
            {
                NotifyCollectionChangedEventArgs args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, baseDevice);    // Notify removed device
                FireDevicesCacheChangedEvent(args);
            }

            return (fRemoved);
        }

        /// <summary>
        /// Get Dali base device from cache
        /// </summary>
        /// <param name="_gId"></param>
        /// <returns></returns>
        public IDaliBaseDevice GetDaliBaseDevice(Guid _gId)
        {
            IDaliBaseDevice baseDevice = null;
            bool fNotFound = false;

            try
            {
                // The explicit null below also covers the catch path, where TryGetValue may not
                // have completed.
                fNotFound = (false == m_dicDaliDevicesCache.TryGetValue(_gId, out baseDevice));       // Try to get device from cache
            }
            catch
            {
                fNotFound = true;
            }

            if (fNotFound)               // Device not found
            {
                baseDevice = null;
            }

            return (baseDevice);
        }

        /// <summary>
        /// Get Dali real device from cache
        /// </summary>
        /// <param name="_gId"></param>
        /// <returns></returns>
        public IDaliRealDevice GetDaliRealDevice(Guid _gId)
        {
            return (GetDaliBaseDevice(_gId) as IDaliRealDevice);
        }

        /// <summary>
        /// Get Dali virtual device from cache
        /// </summary>
        /// <param name="_gId"></param>
        /// <returns></returns>
        public IDaliVirtualDevice GetDaliVirtualDevice(Guid _gId)
        {
            return (GetDaliBaseDevice(_gId) as IDaliVirtualDevice);
        }

        /// <summary>
        /// Get Dali base devices
        /// </summary>
        /// <returns></returns>
        public Dictionary<Guid, IDaliBaseDevice>.ValueCollection GetDaliBaseDevices()
        {
            return (m_dicDaliDevicesCache.Values);
        }

        /// <summary>
        /// Get list of Dali base devices
        /// </summary>
        /// <returns></returns>
        public List<IDaliBaseDevice> GetListOfDaliBaseDevices()
        {
            // This copy is a snapshot; later cache changes do not affect it, and enumerating it
            // cannot clash with changes to the cache.
            return (new List<IDaliBaseDevice>(m_dicDaliDevicesCache.Values));
        }

        /// <summary>
        /// Get list of Dali real devices
        /// </summary>
        /// <returns></returns>
        public List<IDaliRealDevice> GetDaliRealDevices()
        {
            List<IDaliRealDevice> liRealDevices = new List<IDaliRealDevice>();

            foreach (IDaliBaseDevice baseDevice in m_dicDaliDevicesCache.Values)
            {
                // The as-casts filter by interface: a device implementing neither interface is
                // left out, and one implementing both appears in both lists.
                IDaliRealDevice daliDevice = baseDevice as IDaliRealDevice;

                if (null != daliDevice)
                {
                    liRealDevices.Add(daliDevice);
                }
            }

            return (liRealDevices);
        }

        /// <summary>
        /// Get list of Dali virtual devices
        /// </summary>
        /// <returns></returns>
        public List<IDaliVirtualDevice> GetDaliVirtualDevices()
        {
            List<IDaliVirtualDevice> liVirtualDevices = new List<IDaliVirtualDevice>();

            foreach (IDaliBaseDevice baseDevice in m_dicDaliDevicesCache.Values)
            {
                IDaliVirtualDevice daliDevice = baseDevice as IDaliVirtualDevice;

                if (null != daliDevice)
                {
                    liVirtualDevices.Add(daliDevice);
                }
            }

            return (liVirtualDevices);
        }

        /// <summary>
        /// Check, if at least one Dali device is registered in cache.
        /// </summary>
        /// <returns>true=At least one Dali device was found, false=No Dali device was found.</returns>
        public bool HasDaliDevice()
        {
            return (m_dicDaliDevicesCache.Count > 0);
        }

        /// <summary>
        /// Add Dali devices from list to cache
        /// </summary>
        /// <param name="_liDaliRealDevices"></param>
        public void AddDaliDevicesFromListToCache(List<IDaliRealDevice> _liDaliRealDevices)
        {
            // Per-device events are suppressed, so one Add notification covers the whole batch.
            bool fFireEvent = false;        // No event output

            foreach (IDaliRealDevice realDevice in _liDaliRealDevices)      // Run load list
            {
                AddDaliDevice(realDevice.ID, realDevice, fFireEvent);             // Add Dali device to cache
            }

            // A List<T> binds to the IList overload, so subscribers receive every device as a
            // separate changed item, not the list as one item. The event fires even when the list
            // is empty.
            NotifyCollectionChangedEventArgs args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, _liDaliRealDevices);    // Notify added list of devices
            FireDevicesCacheChangedEvent(args);
        }

        /// <summary>
        /// Reload all Dali devices form given list
        /// </summary>
        /// <param name="_liDaliBaseDevices"></param>
        public void FillDaliDevicesCacheWithDaliDevicesFromList(List<IDaliBaseDevice> _liDaliBaseDevices)
        {
            // Clear fires a Reset first, so every fill produces two notifications: Reset, then Add
            // with the full list.
            Clear();
            bool fFireEvent = false;        // No event output

            foreach (IDaliBaseDevice baseDevice in _liDaliBaseDevices)      // Run load list
            {
                AddDaliDevice(baseDevice.ID, baseDevice, fFireEvent);             // Add Dali device to cache
            }

            NotifyCollectionChangedEventArgs args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, _liDaliBaseDevices);    // Notify added list of devices
            FireDevicesCacheChangedEvent(args);
        }

        /// <summary>
        /// Reload all Dali devices form given list
        /// </summary>
        /// <param name="_liDaliRealDevices"></param>
        public void FillDaliDevicesCacheWithDaliDevicesFromList(List<IDaliRealDevice> _liDaliRealDevices)
        {
            Clear();
            // This gives the same Reset followed by a single Add sequence through
            // AddDaliDevicesFromListToCache.
            AddDaliDevicesFromListToCache(_liDaliRealDevices);          // Reload all Dali devices
        }

        /// <summary>
        /// Reload all Dali devices form given list
        /// </summary>
        /// <param name="_liDaliVirtualDevices"></param>
        public void FillDaliDevicesCacheWithDaliDevicesFromList(List<IDaliVirtualDevice> _liDaliVirtualDevices)
        {
            // The order is the same as in the other fill methods: one Reset, the silent adds, then
            // one Add event for the whole list.
            Clear();
            bool fFireEvent = false;        // No event output

            foreach (IDaliVirtualDevice virtualDevice in _liDaliVirtualDevices)      // Run load list
            {
                AddDaliDevice(virtualDevice.ID, virtualDevice, fFireEvent);             // Add Dali device to cache
            }

            NotifyCollectionChangedEventArgs args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, _liDaliVirtualDevices);    // Notify added list of devices
            FireDevicesCacheChangedEvent(args);
        }
        #endregion

        #region event triggering methods 
        /// <summary>
        /// Fire event to notify about changes in cache of Dali devices
        /// </summary>
        /// <param name="e"></param>
        protected void FireDevicesCacheChangedEvent(NotifyCollectionChangedEventArgs e)
        {
            DevicesCacheChanged?.Invoke(this, e);       // Notify call changes in cache
        }

        /// <summary>
        /// Notify debug messages
        /// </summary>
        /// <param name="e"></param>
        protected void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Forward DebugMessageEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            FireDebugMessageEvent(e);
        }
        #endregion

        #region Debug
        /// <summary>
        /// Add debug info to show
        /// </summary>
        /// <param name="_sFormat"></param>
        /// <param name="_obj"></param>
        private void ShowDebugMsg(string _sFormat, params object [] _obj)
        {
        }

        /// <summary>
        /// Show DaliDevicesCache state as debug info
        /// </summary>
        /// <param name="_sFormat"></param>
        /// <param name="_eDaliDevicesCacheState"></param>
        private void ShowDebugMsgDaliDevicesCacheState(string _sFormat, EnumDaliDeviceManagerState _eDaliDevicesCacheState)
        {
            ShowDebugMsg(_sFormat, GetDaliDevicesCacheStateString(_eDaliDevicesCacheState));
        }

        /// <summary>
        /// Get enum value as string
        /// </summary>
        /// <param name="_eDaliDevicesCacheState"></param>
        /// <returns></returns>
        private static string GetDaliDevicesCacheStateString(EnumDaliDeviceManagerState _eDaliDevicesCacheState)
        {
            string sEnumName = _eDaliDevicesCacheState.ToString();

            // A state with numeric value 3 gives its enum name followed by " (3)".
            return (string.Format(sFORMAT_ENUM_VALUES, sEnumName, (int)_eDaliDevicesCacheState));
        }
        #endregion
    }
}
