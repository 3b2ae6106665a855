using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Base class for Dali device management
    /// </summary>
    public abstract class DaliDeviceManager : DisposableBase, IDaliDeviceManager, ICanFireDebugMsgEvent
    {
        #region protected properties
        protected ILogger m_log = null;
        protected readonly IProject m_project;
        protected IDevice m_device;
        /// <summary>
        /// DALI system of DALI gateway
        /// </summary>
        protected EnumDaliSystem m_eDaliSystem;
        /// <summary>
        /// DB manager object, to manage database for Dali devices persistent storage
        /// </summary>
        protected IDatabaseManager m_databaseManager = null;
        /// <summary>
        /// State of Dali device manager
        /// </summary>
        protected EnumDaliDeviceManagerState m_eDaliDeviceManagerState;
        /// <summary>
        /// Cache of Dali devices of actual ETS project
        /// </summary>
        protected IDaliDevicesCache m_daliDevicesCache = null;
        #endregion

        #region public properties
        /// <summary>
        /// Dali devices cache
        /// </summary>
        public IDaliDevicesCache DaliDevicesCache
        {
            get
            {
                return m_daliDevicesCache;
            }
        }

        /// <summary>
        /// Get state of Dali device manager
        /// </summary>
        public EnumDaliDeviceManagerState State
        {
            get
            {
                return (m_eDaliDeviceManagerState);
            }
        }

        /// <summary>
        /// Get type of Dali system
        /// </summary>
        public EnumDaliSystem DaliSystem
        {
            get
            {
                return (m_eDaliSystem);
            }
        }
        #endregion

        #region events
        // notifies whether a dali device changed, knows freshly added, deleted or new updated ones
        public event EventHandler<NotifyCollectionChangedEventArgs> DaliDevicesChanged;
        // notifies that all Dali devices from Ets project were loaded
        public event EventHandler<RunWorkerCompletedEventArgs> LoadDaliDevicesFromEtsProjectCompleteEvent;
        // notifies about loading Dali devices
        public event EventHandler<ProgressChangedEventArgs> LoadDaliDevicesFromEtsProjectProgressChangedEvent;
        // notifies about debug messages
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;
        #endregion

        #region constructor, destructor
        /// <summary>
        /// Constructor of DaliDeviceManager
        /// </summary>
        /// <param name="_log"></param>
        /// <param name="_project"></param>
        /// <param name="_device"></param>
        /// <param name="_eDaliSystem"></param>
        /// <param name="_databaseManager"></param>
        public DaliDeviceManager(ILogger _log, IProject _project, IDevice _device, EnumDaliSystem _eDaliSystem, IDatabaseManager _databaseManager)
        {
            if (null == _log) { throw new ArgumentNullException($"Argument is not valid. ['{nameof(_log)}' must not be 'null']"); }             // Check param
            if (null == _project) { throw new ArgumentNullException($"Argument is not valid. ['{nameof(_project)}' must not be 'null']"); }    // Check param
            if (null == _device) { throw new ArgumentNullException($"Argument is not valid. ['{nameof(_device)}' must not be 'null']"); }    // Check param
            if (null == _databaseManager) { throw new ArgumentNullException($"Argument is not valid. ['{nameof(_databaseManager)}' must not be 'null']"); }    // Check param

            m_log = _log;
            m_project = _project;
            m_device = _device;
            // _eDaliSystem is a value type, so it has no null check; it only supplies the number
            // in the log prefix.
            m_eDaliSystem = _eDaliSystem;
            m_databaseManager = _databaseManager;

            // This must run after m_databaseManager is assigned, because the new cache takes that
            // object in its constructor.
            InitDaliDevicesCache(_log);
        }

        /// <summary>
        /// Dispose any used objects if any
        /// </summary>
        /// <param name="_fDisposing"></param>
        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed)               // Just return (avoid duplicate calls)
            {
                return;
            }

            if (_fDisposing)
            {
                if (null != m_daliDevicesCache)
                {
                    // The handlers are detached before the cache is disposed. This manager stops
                    // forwarding the cache's events, and the cache's delegates no longer reference
                    // this manager.
                    UnregisterEventHandlerOfDaliDevicesCache(m_daliDevicesCache);
                    m_daliDevicesCache.Dispose();
                    // After disposal the null field makes GetDaliDevice return null and
                    // GetDaliBaseDevices return an empty collection. A later InitDaliDevicesCache
                    // call would create a new cache.
                    m_daliDevicesCache = null;
                }

                if (null != m_databaseManager)
                {
                    m_databaseManager.Dispose();
                    // The database manager is disposed here even though the caller passed it in,
                    // so this manager owns it once constructed. The cache holds the same instance
                    // and is disposed just before it.
                    m_databaseManager = null;
                }
            }

            base.Dispose(_fDisposing);
        }
        #endregion

        #region DaliDevicesCache
        /// <summary>
        /// Init Dali devices cache
        /// </summary>
        /// <param name="_log"></param>
        public void InitDaliDevicesCache(ILogger _log)
        {
            // The constructor always calls this, so a later public call does nothing unless
            // Dispose has set the cache to null.
            if (null != m_daliDevicesCache)         // Just return, if dali devices cache is already set
            {
                return;
            }

            // Create cache object, that contains all Dali devices of actual loaded ETS project
            m_daliDevicesCache = new DaliDevicesCache(_log, m_databaseManager);

            RegisterEventHandlerOfDaliDevicesCache(m_daliDevicesCache);           // Register event handler
        }

        /// <summary>
        /// Register event handler for DaliDevicesCache
        /// </summary>
        /// <param name="_daliDevicesCache"></param>
        private void RegisterEventHandlerOfDaliDevicesCache(IDaliDevicesCache _daliDevicesCache)
        {
            // Removing the handlers first means registering twice on the same cache still leaves
            // one subscription per event. Each cache change is then forwarded once, not once per
            // registration. Removing a handler that was never added has no effect.
            UnregisterEventHandlerOfDaliDevicesCache(_daliDevicesCache);

            // register event handler for changes in Dali devices cache
            _daliDevicesCache.DevicesCacheChanged += OnDaliDevicesCache_DevicesCacheChanged;
            // register event handler for debug info messages
            _daliDevicesCache.DebugMessageEvent += OnDebugMessageEvent;
        }

        /// <summary>
        /// Unregister event handler for DaliDevicesCache
        /// </summary>
        /// <param name="_daliDevicesCache"></param>
        private void UnregisterEventHandlerOfDaliDevicesCache(IDaliDevicesCache _daliDevicesCache)
        {
            // unregister event handler for changes in Dali devices cache
            _daliDevicesCache.DevicesCacheChanged -= OnDaliDevicesCache_DevicesCacheChanged;
            // unregister event handler for debug info messages
            _daliDevicesCache.DebugMessageEvent -= OnDebugMessageEvent;
        }
        #endregion

        #region event triggering methods 
        /// <summary>
        /// Fire event to notify about complete loading of Dali devices from ETS project
        /// </summary>
        /// <param name="e"></param>
        protected void FireLoadDaliDevicesFromEtsProjectCompleteEvent(RunWorkerCompletedEventArgs e)
        {
            LoadDaliDevicesFromEtsProjectCompleteEvent?.Invoke(this, e);       // Notify call complete
        }

        /// <summary>
        /// Fire event to notify about loading (reading) Dali devices from ETS project
        /// </summary>
        /// <param name="e"></param>
        protected void FireLoadDaliDevicesFromEtsProjectProgressChangedEvent(ProgressChangedEventArgs e)
        {
            LoadDaliDevicesFromEtsProjectProgressChangedEvent?.Invoke(this, e);    // Notify call progress
        }

        /// <summary>
        /// Fire event to notify about changed of dali device, because cache of Dali devices was changed
        /// </summary>
        /// <param name="e"></param>
        protected void FireDaliDevicesChangedEvent(NotifyCollectionChangedEventArgs e)
        {
            DaliDevicesChanged?.Invoke(this, e);        // Notify call changes in cache
        }
        #endregion

        #region Dali device methods (called directly)
        /// <summary>
        /// Check, how many Dali devices are selected for commissioning, disconnection or replacement.
        /// </summary>
        /// <returns>Count of selected Dali devices.</returns>
        public int CountSelectedDaliDevices()
        {
            // The method name in the log line comes from a StackFrame built inside this method,
            // not from a constant.
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            int nCount = 0;

            foreach (IDaliBaseDevice baseDevice in GetDaliBaseDevices())    // Run all base devices stored in dali devices cache
            {
                // The selection flag is fixed to true and both state filters are null, the same
                // filter HasSelectedDaliDevice uses.
                if (IsMatchDaliDevice(baseDevice, true, null, null))        // Check device state?
                {
                    nCount++;
                }
            }

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);

            return (nCount);
        }

        /// <summary>
        /// Get list of Dali devices from Dali device manager conatined in cache
        /// </summary>
        /// <returns></returns>
        public List<IDaliBaseDevice> GetListOfDaliDevices()
        {
            // GetListOfDaliBaseDevices builds a new list on every call, so callers may change the
            // result without touching the cache.
            return (m_daliDevicesCache.GetListOfDaliBaseDevices());
        }

        /// <summary>
        /// Get Dali device from Dali device cache
        /// </summary>
        /// <param name="_gId">ID of Dali device to load</param>
        /// <returns>Dali base device</returns>
        public IDaliBaseDevice GetDaliDevice(Guid _gId)
        {
            if (null == m_daliDevicesCache)     // Check, if cache isn't set
            {
                return null;                    // Do not get device from empty cache
            }

            // The cache returns null for an unknown ID as well, so null means either no cache or
            // no such device.
            return m_daliDevicesCache.GetDaliBaseDevice(_gId);  // Load dali device from cache
        }

        /// <summary>
        /// Get list of Dali devices filterd by their IDs
        /// </summary>
        /// <param name="_liDeviceIds"></param>
        /// <returns></returns>
        public List<IDaliBaseDevice> GetDaliDevicesFromIds(List<Guid> _liDeviceIds)
        {
            List<IDaliBaseDevice> liDaliDevices = new List<IDaliBaseDevice>();

            // _liDeviceIds must not be null. Unknown IDs are skipped, so the result can be shorter
            // than the input. Order is kept, and a repeated ID adds the same device again.
            foreach (Guid gId in _liDeviceIds)                  // Run Ids to load Dali devices from cahce
            {
                IDaliBaseDevice daliDevice = GetDaliDevice(gId);

                if (null != daliDevice)
                {
                    liDaliDevices.Add(daliDevice);
                }
            }

            return (liDaliDevices);
        }

        /// <summary>
        /// Get list of Dali device IDs of list of Dali devices
        /// </summary>
        /// <param name="_liDevices"></param>
        /// <returns></returns>
        public List<Guid> GetDaliDeviceIdsFromDevices(List<IDaliBaseDevice> _liDevices)
        {
            List<Guid> liDeviceIds = new List<Guid>();

            // Entries must not be null. Order and duplicates carry over into the ID list.
            foreach (IDaliBaseDevice daliDevice in _liDevices)
            {
                liDeviceIds.Add(daliDevice.ID);
            }

            return (liDeviceIds);
        }

        /// <summary>
        /// Get all Dali base devices from Dali device manager cache
        /// </summary>
        /// <returns></returns>
        public Dictionary<Guid, IDaliBaseDevice>.ValueCollection GetDaliBaseDevices()
        {
            if (null == m_daliDevicesCache)                     // Check, if cache not filled
            {
                // An empty value collection lets callers enumerate without a null check; each call
                // allocates a new empty dictionary.
                return (new Dictionary<Guid, IDaliBaseDevice>().Values);     // Do not get all base devices from empty cache
            }

            // The returned ValueCollection is a live view of the cache dictionary, not a copy. If
            // devices are added or removed while a caller enumerates it, the enumeration throws
            // InvalidOperationException.
            return (m_daliDevicesCache.GetDaliBaseDevices());   // Load all base devices from cache
        }

        /// <summary>
        /// Count and return list of Dali devices filtered by flag isSelected and states state (DaliDeviceState) and
        /// commissioningstate (DaliDeviceCommissioningState)
        /// </summary>
        /// <param name="_liDaliDevices">return the Dali devices, that match the filter criteria</param>
        /// <param name="_fnIsSelected">Allow filtering only the selected Dali devices</param>
        /// <param name="_enState">Filter Dali devices by state: shadow or virtual</param>
        /// <param name="_enCommissioningState">Filter Dali devices by state: never commissioned or prgrammed with correct application</param>
        /// <returns>Count of Dali devices that match with filter criteria</returns>
        public int GetDaliDevicesFromCache(ref List<IDaliBaseDevice> _liDaliDevices, bool? _fnIsSelected, EnumDaliDeviceState? _enState,
                                                  EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            int nCount = 0;

            CSHelper.CreateOrClearList(ref _liDaliDevices);     // Language Extension

            foreach (IDaliBaseDevice baseDevice in GetDaliBaseDevices())    // Run all base devices stored in dali devices cache
            {
                if (IsMatchDaliDevice(baseDevice, _fnIsSelected, _enState, _enCommissioningState))      // Check device state?
                {
                    _liDaliDevices.Add(baseDevice);     // Add match device to device list
                    // The returned count always equals the number of entries added to
                    // _liDaliDevices in this call.
                    nCount++;
                }
            }

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);

            return (nCount);
        }

        /// <summary>
        /// Get list of found Dali devices from list, use filtering
        /// </summary>
        /// <param name="_liDaliDevicesToCheck">List of Dali devices to check</param>
        /// <param name="_liFoundDaliDevices">Return found list of Dali devices</param>
        /// <param name="_fnIsSelected"></param>
        /// <param name="_enState"></param>
        /// <param name="_enCommissioningState"></param>
        /// <returns>Count if Dali devices matched by filter</returns>
        public int GetDaliDevicesFromList(List<IDaliBaseDevice> _liDaliDevicesToCheck, ref List<IDaliBaseDevice> _liFoundDaliDevices,
                                                 bool? _fnIsSelected = null, EnumDaliDeviceState? _enState = null, EnumDaliDeviceCommissioningState? _enCommissioningState = null)
        {
            int nCount = 0;

            // A null output list is replaced by a new one and any existing entries are removed, so
            // results never build up across calls.
            if (null == _liFoundDaliDevices)
            {
                _liFoundDaliDevices = new List<IDaliBaseDevice>();
            }

            _liFoundDaliDevices.Clear();

            // A null input list gives a count of zero and an empty output list instead of an
            // exception.
            if (null != _liDaliDevicesToCheck)      // Check, if list of Dali devices is set
            {
                foreach (IDaliBaseDevice baseDevice in _liDaliDevicesToCheck)              // Get Dali device, to show latest state
                {
                    if (IsMatchDaliDevice(baseDevice, _fnIsSelected, _enState, _enCommissioningState)) // Check device match specified filters
                    {
                        _liFoundDaliDevices.Add(baseDevice);    // Matching device, add to list
                        nCount++;
                    }
                }
            }

            return (nCount);
        }

        /// <summary>
        /// Get list of Dali devices filtered by the flag (isSelected=true) and registered in cache
        /// </summary>
        /// <param name="_liSelectedDaliDevices"></param>
        /// <returns></returns>
        public int GetSelectedDaliDevices(ref List<IDaliBaseDevice> _liSelectedDaliDevices)
        {
            return (GetSelectedDaliDevices(ref _liSelectedDaliDevices, null, null));
        }

        /// <summary>
        /// Get list of Dali devices filtered by the flag (isSelected=true) and their state
        /// </summary>
        /// <param name="_liSelectedDaliDevices"></param>
        /// <param name="_enState"></param>
        /// <param name="_enCommissioningState"></param>
        /// <returns></returns>
        public int GetSelectedDaliDevices(ref List<IDaliBaseDevice> _liSelectedDaliDevices, EnumDaliDeviceState? _enState,
                                EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            // The selection flag is fixed to true; the list is refilled from the cache on every
            // call.
            return (GetDaliDevicesFromCache(ref _liSelectedDaliDevices, true, _enState, _enCommissioningState));
        }

        /// <summary>
        /// Check, if at least one Dali device is registered in cache.
        /// </summary>
        /// <returns>true=At least one Dali device was found, false=No Dali device was found.</returns>
        public bool HasDaliDevice()
        {
            return (m_daliDevicesCache.HasDaliDevice());
        }

        /// <summary>
        /// Check, if at least one Dali device is registered in cache for that flag and states.
        /// </summary>
        /// <param name="_fnIsSelected"></param>
        /// <param name="_enState"></param>
        /// <param name="_enCommissioningState"></param>
        /// <returns></returns>
        public bool HasDaliDevice(bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            bool fHasDaliDevice = false;

            // The loop stops at the first match, so it makes at most one pass over the cache.
            foreach (IDaliBaseDevice baseDevice in GetDaliBaseDevices())    // Run all base devices stored in dali devices cache
            {
                if (IsMatchDaliDevice(baseDevice, _fnIsSelected, _enState, _enCommissioningState))      // Check device state?
                {
                    fHasDaliDevice = true;
                    break;
                }
            }

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);

            return (fHasDaliDevice);
        }

        /// <summary>
        /// This applies the same test as the cache-based overload, but to a list supplied by the
        /// caller; a null list gives false.
        /// </summary>
        public bool HasDaliDevice(List<IDaliBaseDevice> _liDaliDevices, bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            bool fHasDaliDevice = false;

            if (null != _liDaliDevices)             // Check, if list is set
            {
                foreach (IDaliBaseDevice baseDevice in _liDaliDevices)    // Run all base devices of given list
                {
                    if (IsMatchDaliDevice(baseDevice, _fnIsSelected, _enState, _enCommissioningState))      // Check device state?
                    {
                        fHasDaliDevice = true;
                        break;
                    }
                }
            }

            return (fHasDaliDevice);
        }

        /// <summary>
        /// Check, if at least one Dali device is registered in cache as selected
        /// </summary>
        /// <returns>true=Detected at least one selected Dali device, false=No Dali device was selected.</returns>
        public bool HasSelectedDaliDevice()
        {
            return (HasDaliDevice(true, null, null));
        }

        /// <summary>
        /// Check, if at least one Dali device is registered in cache as selected and matches given states
        /// </summary>
        /// <returns>true=Detected at least one selected matching Dali device, false=No matching Dali device was selected.</returns>
        public bool HasSelectedDaliDeviceWithState(EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            return (HasDaliDevice(true, _enState, _enCommissioningState));
        }

        /// <summary>
        /// Check, if device matches given flag and states
        /// </summary>
        /// <param name="_baseDevice"></param>
        /// <param name="_fnIsSelected"></param>
        /// <param name="_enState"></param>
        /// <param name="_enCommissioningState"></param>
        /// <returns></returns>
        public bool IsMatchDaliDevice(IDaliBaseDevice _baseDevice, bool? _fnIsSelected, EnumDaliDeviceState? _enState, 
                                                           EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            if (null == _baseDevice)     // Check param
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_baseDevice)}' must not be 'null']");
            }

            // The match rules belong to the device. This wrapper only adds the null check, so a
            // null entry in any list given to the filter methods above throws
            // ArgumentNullException.
            return (_baseDevice.IsMatchDaliDevice(_fnIsSelected, _enState, _enCommissioningState));    // Delegate call
        }
        #endregion

        #region EventHandler
        /// <summary>
        /// Called, when event DevicesCacheChanged occurs. Forward notification, because Dali devices was added to or
        /// removed from cache.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDaliDevicesCache_DevicesCacheChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The cache's event args are passed on unchanged, but subscribers see this manager as
            // the sender, not the cache.
            FireDaliDevicesChangedEvent(e);     // Notify call, that Dali device was added to or removed from cache        
        }
        #endregion

        #region Debug output
        /// <summary>
        /// Get debug info prefix for given DaliSystem
        /// </summary>
        /// <param name="_eDaliSystem"></param>
        /// <returns></returns>
        private string GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
        {
            // The prefix uses the numeric enum value, so a system with value 2 gives "DALI system
            // 2> ".
            return ($"DALI system {(int)_eDaliSystem}> ");
        }

        /// <summary>
        /// Add prefix for DaliSystem to log format string
        /// </summary>
        /// <param name="_sFormat"></param>
        /// <returns></returns>
        private string GetFormatStringWithDaliSystemPrefix(string _sFormat)
        {
            // The prefix goes in front of the format string, not the formatted text, so
            // placeholders such as {0} in _sFormat still match the entries of _obj.
            return (GetDaliSystemPrefix(DaliSystem) + _sFormat);
        }

        /// <summary>
        /// Notify debug messages
        /// </summary>
        /// <param name="e"></param>
        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Forward DebugMessageEvent of DaliDevicesCache to DaliProject
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            // Debug messages raised by the cache reach this manager's subscribers with this
            // manager as the sender.
            FireDebugMessageEvent(e);
        }

        /// <summary>
        /// Log debug info text
        /// </summary>
        /// <param name="_sFormat"></param>
        /// <param name="_obj"></param>
        protected void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            string sFormatPrefix = GetFormatStringWithDaliSystemPrefix(_sFormat);
            m_log.Debug(sFormatPrefix, _obj);
            ShowDebugMsg(sFormatPrefix, _obj);
        }

        /// <summary>
        /// Log error info text
        /// </summary>
        /// <param name="_sFormat"></param>
        /// <param name="_obj"></param>
        protected void LogErrorMsg(string _sFormat, params object[] _obj)
        {
            string sFormatPrefix = GetFormatStringWithDaliSystemPrefix(_sFormat);
            m_log.Error(sFormatPrefix, _obj);
            ShowDebugMsg(sFormatPrefix, _obj);
        }

        /// <summary>
        /// Log info info text
        /// </summary>
        /// <param name="_sFormat"></param>
        /// <param name="_obj"></param>
        protected void LogInfoMsg(string _sFormat, params object[] _obj)
        {
            string sFormatPrefix = GetFormatStringWithDaliSystemPrefix(_sFormat);
            m_log.Info(sFormatPrefix, _obj);
            ShowDebugMsg(sFormatPrefix, _obj);
        }

        /// <summary>
        /// Log warning info text
        /// </summary>
        /// <param name="_sFormat"></param>
        /// <param name="_obj"></param>
        protected void LogWarningMsg(string _sFormat, params object[] _obj)
        {
            string sFormatPrefix = GetFormatStringWithDaliSystemPrefix(_sFormat);
            m_log.Warning(sFormatPrefix, _obj);
            ShowDebugMsg(sFormatPrefix, _obj);
        }

        /// <summary>
        /// Show debug info
        /// </summary>
        /// <param name="_sFormat"></param>
        /// <param name="_obj"></param>
        protected void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        protected void ShowDebugMsgNewLine()
        {
            ShowDebugMsg(string.Empty);
        }
        #endregion
    }
}
