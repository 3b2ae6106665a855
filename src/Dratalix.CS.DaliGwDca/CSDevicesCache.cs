/*
 * Holds devices from a device list in a dictionary keyed by device Id, and tells listeners about
 * each change through DevicesCacheChanged. A load runs either on the caller's thread through
 * DoLoadDevicesFromDevicesListSync, or on the worker created in the constructor, which calls back
 * into GetAllMatchingDevicesFromDevicesList and FillDevicesCacheWithDevicesFromList from its own
 * thread. Both paths first clear the cache and set the state to Unknown. The state becomes Loaded
 * only when FillDevicesCacheWithDevicesFromList runs, and the load paths call it only if at least
 * one device matched. Filters set through Init are kept in fields and reused by later loads, and
 * the worker's completion, progress and debug events are passed on as this class's own events.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;

using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Devices hands out the live dictionary, so changes made through it bypass the change events
    /// raised by the methods below.
    /// </summary>
    public class CSDevicesCache : DisposableBase, IDevicesCache
    {
        #region Constants

        /// <summary>
        /// Info message written when the filter loop finds a cancel request before it processes the
        /// next device.
        /// </summary>
        private const string sLOG_MESSAGE_DO_WORK_CANCELED_BY_USER = "Loading devices from ETS project was cancelled by user";

        /// <summary>
        /// Format used by GetDevicesCacheStateString: the enum name, then its integer value in
        /// parentheses.
        /// </summary>
        private const string sFORMAT_ENUM_VALUES = "{0} ({1})";

        #endregion Constants


        #region Fields
        private ILogger                             m_log;
        /// <summary>
        /// Passed unchanged to CSDeviceManager.IsSupportedDevice for each device; null until Init
        /// sets it.
        /// </summary>
        private System.Nullable<bool>               m_fnCheckIndividualAddress;
        /// <summary>
        /// Manufacturer filter, likewise passed through to CSDeviceManager.IsSupportedDevice; null
        /// until Init sets it.
        /// </summary>
        private HashSet<ushort>                     m_hsSupportedManufacturerIds;
        /// <summary>
        /// Maps a manufacturer id to its allowed hardware types. Null turns off the hardware-type
        /// check, an empty dictionary makes every load return no devices, and a manufacturer
        /// missing from a non-empty dictionary has all its devices skipped.
        /// </summary>
        private Dictionary<ushort, HashSet<ulong>>  m_dicSupportedHWTypesForManufacturer;
        /// <summary>
        /// Keyed by the Id of each device's Device object; Dictionary.Add throws on a second entry
        /// with the same Id.
        /// </summary>
        private Dictionary<string, ICSDevice>       m_dicDevicesCache;
        /// <summary>
        /// Unknown from construction and at the start of every load; only
        /// FillDevicesCacheWithDevicesFromList sets it to Loaded.
        /// </summary>
        private EnumDevicesCacheState               m_eDevicesCacheState;
        /// <summary>
        /// Created once in the constructor and set to null on dispose; its events are subscribed
        /// here and passed on.
        /// </summary>
        private ILoadDevicesFromEtsProjectWorker    m_loadDevicesFromEtsProjectWorker;
        #endregion Fields


        #region Events
        /// <summary>
        /// Raised with Reset on Clear, with Add or Remove and one device for single changes, and
        /// with Add and the whole list after a bulk fill. A bulk fill started by the worker raises
        /// it on the worker's thread.
        /// </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> DevicesCacheChanged;
        /// <summary>
        /// Passed on from the worker's CompleteEvent, so only async loads raise it; the synchronous
        /// load does not.
        /// </summary>
        public event EventHandler<RunWorkerCompletedEventArgs>      LoadDevicesCompleteEvent;
        /// <summary>
        /// Passed on unchanged from the worker's ProgressChangedEvent.
        /// </summary>
        public event EventHandler<ProgressChangedEventArgs>         LoadDevicesProgressChangedEvent;

        public event EventHandler<DebugMessageEventArgs>            DebugMessageEvent;
        #endregion Events


        #region Properties

        /// <summary>
        /// Returns the live dictionary, not a copy; changes made through it raise no
        /// DevicesCacheChanged event.
        /// </summary>
        public Dictionary<string, ICSDevice> Devices
        {
            get { return m_dicDevicesCache;  }
        }

        public bool IsWorkerBusy
        {
            get { return IsLoadDevicesFromEtsProjectBusy(); }
        }

        public EnumDevicesCacheState State
        {
            get { return m_eDevicesCacheState; }
        }
        #endregion Properties


        #region Constructor / Destructor

        /// <summary>
        /// The logger is later used without a null check. The worker is created and wired up here,
        /// so async loads can start right after construction.
        /// </summary>
        public CSDevicesCache(ILogger _log)
        {
            m_log                                 = _log;
            m_fnCheckIndividualAddress             = null;
            m_hsSupportedManufacturerIds          = null;
            m_dicSupportedHWTypesForManufacturer  = null;
            m_eDevicesCacheState                  = EnumDevicesCacheState.Unknown;
            m_dicDevicesCache                     = new Dictionary<string, ICSDevice>();

            InitLoadDevicesFromEtsProjectWorker();
        }
        #endregion Constructor / Destructor


        #region Implementation of 'DisposableBase'

        /// <summary>
        /// A finalizer call (false) skips the worker, because it is a managed object.
        /// </summary>
        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed)
            {
                return;
            }

            if (_fDisposing)
            {
                DisposeWorker();
            }

            base.Dispose(_fDisposing);
        }

        private void DisposeWorker()
        {
            if (m_loadDevicesFromEtsProjectWorker != null)
            {
                // The handlers are removed before disposal, so the worker can no longer raise
                // events into this cache.
                UnregisterEventHandlerOfLoadDevicesFromEtsProjectWorker(m_loadDevicesFromEtsProjectWorker);

                m_loadDevicesFromEtsProjectWorker.Dispose();
                m_loadDevicesFromEtsProjectWorker = null;
            }
        }
        #endregion Implementation of 'DisposableBase'

        #region IWorker implementation

        /// <summary>
        /// Cancels any load in progress by passing the request on to
        /// DoCancelLoadDevicesFromEtsProject.
        /// </summary>
        public void DoCancelWorker()
        {
            DoCancelLoadDevicesFromEtsProject();
        }

        public void DoCancelWorkerIfIsBusy()
        {
            if (IsWorkerBusy)
            {
                DoCancelWorker();
            }
        }
        #endregion IWorker implementation


        #region Public functions
        /// <summary>
        /// Stores the filters for later DoLoadDevicesFromDevicesList and
        /// DoLoadDevicesFromDevicesListSync calls. It does not reload, so it must come before a
        /// load for the filters to apply. Each omitted argument sets its field to null.
        /// </summary>
        public void Init(System.Nullable<bool> _fnCheckIndividualAddress = null, HashSet<ushort> _hsSupportedManufacturerIds = null, Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer = null)
        {
            m_fnCheckIndividualAddress            = _fnCheckIndividualAddress;
            m_hsSupportedManufacturerIds          = _hsSupportedManufacturerIds;
            m_dicSupportedHWTypesForManufacturer  = _dicSupportedHWTypesForManufacturer;
        }

        public bool IsLoadDevicesFromEtsProjectBusy()
        {
            return m_loadDevicesFromEtsProjectWorker.IsBusy;
        }

        /// <summary>
        /// Does nothing once dispose has set the worker to null.
        /// </summary>
        public void DoCancelLoadDevicesFromEtsProject()
        {
            if (m_loadDevicesFromEtsProjectWorker != null)
            {
                m_loadDevicesFromEtsProjectWorker.DoCancel();
            }
        }

        /// <summary>
        /// Raises a Reset event even when the cache was already empty.
        /// </summary>
        public void Clear()
        {
            m_dicDevicesCache.Clear();
            NotifyCollectionChangedEventArgs args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            FireDevicesCacheChangedEvent(args);
        }

        /// <summary>
        /// Throws when the device or its Device is null. If the Id is already cached,
        /// Dictionary.Add throws and no event is raised.
        /// </summary>
        public void AddDevice(ICSDevice _csDevice)
        {
            if (_csDevice == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_csDevice"));
            }

            if (_csDevice.Device == null)
            {
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", "_csDevice.Device"));
            }

            AddDevice(_csDevice.Device.Id, _csDevice, true);
        }

        /// <summary>
        /// With _fFireEvent false, the caller raises a single event for the whole batch itself, as
        /// FillDevicesCacheWithDevicesFromList does.
        /// </summary>
        private void AddDevice(string _sId, ICSDevice _csDevice, bool _fFireEvent)
        {
            m_dicDevicesCache.Add(_sId, _csDevice);

            if (_fFireEvent)
            {
                NotifyCollectionChangedEventArgs args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, _csDevice);
                FireDevicesCacheChangedEvent(args);
            }
        }

        public void RemoveDevice(ICSDevice _csDevice)
        {
            if (_csDevice == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_csDevice"));
            }

            if (_csDevice.Device == null)
            {
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", "_csDevice.Device"));
            }

            // An Id that is not in the cache is ignored, and no event is raised.
            RemoveDevice(_csDevice.Device.Id);
        }

        /// <summary>
        /// GetDevice supplies the removed device for the event args and validates the Id, so a null
        /// or empty Id throws here. The event is raised only when Remove actually removed an entry.
        /// </summary>
        private bool RemoveDevice(string _sId)
        {
            bool     fRes     = false;
            ICSDevice  csDevice = GetDevice(_sId);
            if (csDevice != null)
            {
                fRes = m_dicDevicesCache.Remove(_sId);
            }

            if (fRes)
            {
                NotifyCollectionChangedEventArgs args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, csDevice);
                FireDevicesCacheChangedEvent(args);
            }

            return fRes;
        }

        /// <summary>
        /// Returns null for an unknown Id instead of throwing; only a null or empty Id throws.
        /// </summary>
        public ICSDevice GetDevice(string _sId)
        {
            if (_sId == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_sId"));
            }

            if(_sId.Length == 0)
            {
                throw new ArgumentException(string.Format("Argument is not valid. ['{0}' must not be empty]", "_sId"));
            }

            ICSDevice  csDevice = null;
            bool     fError     = false;
            try
            {
                // On a miss, TryGetValue leaves csDevice null, and fError forces null in any case.
                fError = !m_dicDevicesCache.TryGetValue(_sId, out csDevice);
            }
            catch
            {
                fError = true;
            }
            if (fError)
            {
                csDevice = null;
            }
            return csDevice;
        }

        /// <summary>
        /// Live view of the values: it reflects later changes, and enumerating it while the cache
        /// changes makes the enumerator throw.
        /// </summary>
        public Dictionary<string, ICSDevice>.ValueCollection GetDevices()
        {
            return m_dicDevicesCache.Values;
        }

        /// <summary>
        /// Copy of the values at call time, unaffected by later changes.
        /// </summary>
        public List<ICSDevice> GetListOfDevices()
        {
            return new List<ICSDevice>(m_dicDevicesCache.Values);
        }

        /// <summary>
        /// True when at least one device is cached.
        /// </summary>
        public bool HasDevice()
        {
            return m_dicDevicesCache.Count > 0;
        }

        /// <summary>
        /// Starts an async load with the filters stored by Init. It returns before loading
        /// finishes, and the outcome arrives through LoadDevicesCompleteEvent.
        /// </summary>
        public void DoLoadDevicesFromDevicesList(IEnumerable<IDevice> _liDevices)
        {
            ReloadCachedDevicesFromDevicesList(_liDevices, m_fnCheckIndividualAddress, m_hsSupportedManufacturerIds,
                    m_dicSupportedHWTypesForManufacturer);
        }

        /// <summary>
        /// Replaces the stored hardware-type map, so later loads that pass no map also use this
        /// one, then starts the async load.
        /// </summary>
        public void DoLoadDevicesFromDevicesList(IEnumerable<IDevice> _liDevices, Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer)
        {
            m_dicSupportedHWTypesForManufacturer = _dicSupportedHWTypesForManufacturer;

            ReloadCachedDevicesFromDevicesList(_liDevices, m_fnCheckIndividualAddress, m_hsSupportedManufacturerIds,
                    _dicSupportedHWTypesForManufacturer);
        }

        /// <summary>
        /// Runs the whole filter on the calling thread. It uses the stored address and manufacturer
        /// filters but the given hardware-type map, which it does not store. The callback receives
        /// a percentage and a progress-args object and returns true to stop. Returns true only when
        /// at least one device matched, and the state then becomes Loaded; a cancelled run still
        /// fills the cache with the devices matched before the stop.
        /// </summary>
        public bool DoLoadDevicesFromDevicesListSync(IEnumerable<IDevice> _liDevices, Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer, Func<int, object, bool> _fncReportProgress)
        {
            if (_liDevices == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_liDevices"));
            }

            bool  fResult = false;

            // Clear raises a Reset event before filtering starts.
            Clear();

            this.m_eDevicesCacheState = EnumDevicesCacheState.Unknown;

            List<ICSDevice>    liDevices     = GetAllMatchingDevicesFromDevicesList(
                    _liDevices,
                    m_fnCheckIndividualAddress, m_hsSupportedManufacturerIds,
                    _dicSupportedHWTypesForManufacturer,
                    _fncReportProgress);

            if( liDevices.Count > 0)
            {
                FillDevicesCacheWithDevicesFromList(liDevices);

                fResult = true;
            }

            return fResult;
        }
        #endregion Public functions


        #region Protected and Private functions

        /// <summary>
        /// The null check means a second call keeps the existing worker.
        /// </summary>
        private void InitLoadDevicesFromEtsProjectWorker()
        {
            if (m_loadDevicesFromEtsProjectWorker == null)
            {
                m_loadDevicesFromEtsProjectWorker = new CSLoadDevicesFromEtsProjectWorker(m_log);

                RegisterEventHandlerOfLoadDevicesFromEtsProjectWorker(m_loadDevicesFromEtsProjectWorker);
            }
        }

        private void RegisterEventHandlerOfLoadDevicesFromEtsProjectWorker(ILoadDevicesFromEtsProjectWorker _loadDevicesFromEtsProjectWorker)
        {
            if (_loadDevicesFromEtsProjectWorker == null)
            {
                return;
            }

            // Removing the handlers first keeps them from being attached twice if this runs again;
            // removing a handler that is not attached does nothing.
            UnregisterEventHandlerOfLoadDevicesFromEtsProjectWorker(_loadDevicesFromEtsProjectWorker);

            _loadDevicesFromEtsProjectWorker.CompleteEvent         += OnLoadDevicesFromEtsProjectCompleteEvent;
            _loadDevicesFromEtsProjectWorker.ProgressChangedEvent  += OnLoadDevicesFromEtsProjectProgressChangedEvent;

            _loadDevicesFromEtsProjectWorker.DebugMessageEvent     += OnDebugMessageEvent;
        }

        private void UnregisterEventHandlerOfLoadDevicesFromEtsProjectWorker(ILoadDevicesFromEtsProjectWorker _loadDevicesFromEtsProjectWorker)
        {
            if (_loadDevicesFromEtsProjectWorker == null)
            {
                return;
            }

            _loadDevicesFromEtsProjectWorker.CompleteEvent         -= OnLoadDevicesFromEtsProjectCompleteEvent;
            _loadDevicesFromEtsProjectWorker.ProgressChangedEvent  -= OnLoadDevicesFromEtsProjectProgressChangedEvent;

            _loadDevicesFromEtsProjectWorker.DebugMessageEvent     -= OnDebugMessageEvent;
        }

        protected void OnLoadDevicesFromEtsProjectCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            FireLoadDevicesCompleteEvent(e);
        }

        protected void OnLoadDevicesFromEtsProjectProgressChangedEvent(object sender, ProgressChangedEventArgs e)
        {
            FireLoadDevicesProgressChangedEvent(e);
        }

        /// <summary>
        /// Both load paths call this once filtering is done, possibly from the worker thread. Clear
        /// raises Reset, devices are added without per-item events and those whose Device is null
        /// are left out, then one Add event carries the whole list as given. A duplicate Id throws
        /// from Dictionary.Add, leaving the cache partly filled and the state unchanged.
        /// </summary>
        public void FillDevicesCacheWithDevicesFromList(List<ICSDevice> _liDevices)
        {
            Clear();

            bool  fFireEvent  = false;
            foreach(ICSDevice csDevice in _liDevices)
            {
                if (csDevice.Device != null)
                {
                    AddDevice(csDevice.Device.Id, csDevice, fFireEvent);
                }
            }

            // Set after adding, so an empty list passed in directly still yields Loaded.
            m_eDevicesCacheState = EnumDevicesCacheState.Loaded;

            NotifyCollectionChangedEventArgs args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, _liDevices);
            FireDevicesCacheChangedEvent(args);
        }

        protected void FireDevicesCacheChangedEvent(NotifyCollectionChangedEventArgs e)
        {
            DevicesCacheChanged?.Invoke(this, e);
        }

        protected void FireLoadDevicesCompleteEvent(RunWorkerCompletedEventArgs e)
        {
            LoadDevicesCompleteEvent?.Invoke(this, e);
        }

        protected void FireLoadDevicesProgressChangedEvent(ProgressChangedEventArgs e)
        {
            LoadDevicesProgressChangedEvent?.Invoke(this, e);
        }
        #endregion Protected and Private functions

        #region Functions of background thread for filling device cache from device list

        /// <summary>
        /// Filters the list and returns the matches as new ICSDevice objects without touching the
        /// cache. A non-null, empty hardware-type map returns an empty list at once and reports no
        /// progress. Progress goes once before the loop and once after each device. Example: with 4
        /// devices, one rejected by hardware type and one by IsSupportedDevice, the final report
        /// shows 4 total, 4 processed, 2 skipped and 2 devices.
        /// </summary>
        public List<ICSDevice> GetAllMatchingDevicesFromDevicesList(IEnumerable<IDevice> _liDevices, System.Nullable<bool> _fnCheckIndividualAddress, HashSet<ushort> _hsManufacturerIds,
                Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer,
                Func<int, object, bool> _fncReportProgress, BackgroundWorker _worker = null, DoWorkEventArgs _eventArgs = null)
        {
            if (_liDevices == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_liDevices"));
            }

            List<ICSDevice>    liDevices  = new List<ICSDevice>();

            if (_dicSupportedHWTypesForManufacturer != null  &&
                _dicSupportedHWTypesForManufacturer.Count == 0)
            {
                return liDevices;
            }

            int nTotalDevices    = CSHelper.GetNumberOfElementsFromEnumerable(_liDevices);
            int nProcessedDevices= 0;
            int nSkippedDevices  = 0;
            int nDevices         = 0;

            // Reports zero progress first, so a cancel that is already pending stops the loop
            // before any device is examined.
            bool fCancel = ReportProgress(_fncReportProgress, _worker, nTotalDevices, nProcessedDevices, nSkippedDevices, nDevices);

            foreach(IDevice device in _liDevices)
            {
                if (!fCancel)
                {
                    nProcessedDevices++;

                    // Stays null when no hardware-type map is given, and is then passed as null to
                    // IsSupportedDevice.
                    HashSet<ulong> hsHardwareTypes = null;
                    if (_dicSupportedHWTypesForManufacturer != null)
                    {
                        hsHardwareTypes = GetSupportedHardwareTypesForDevice(device, _dicSupportedHWTypesForManufacturer);

                        // A device whose manufacturer cannot be read or is missing from the map
                        // counts as skipped. It reports progress here because continue bypasses
                        // the report at the end of the loop.
                        if(hsHardwareTypes == null)
                        {
                            // Skip device
                            nSkippedDevices++;

                            fCancel = ReportProgress(_fncReportProgress, _worker, nTotalDevices, nProcessedDevices, nSkippedDevices, nDevices);
                            
                            continue;
                        }
                    }

                    if (CSDeviceManager.IsSupportedDevice(device, _fnCheckIndividualAddress, _hsManufacturerIds, hsHardwareTypes))
                    {
                        ICSDevice    csDevice    = CSDevice.CreateCSDeviceFromDevice(device);

                        liDevices.Add(csDevice);

                        nDevices++;
                    }
                    else
                    {
                        // Skip device
                        nSkippedDevices++;
                    }
                }
                else
                {
                    // A cancel is acted on only here, one iteration after the report that returned
                    // it, so a cancel returned by the report after the last device is not acted
                    // on. Setting e.Cancel lets the BackgroundWorker mark the run as cancelled,
                    // and the devices matched so far are still returned.
                    string    sLogMessage    = sLOG_MESSAGE_DO_WORK_CANCELED_BY_USER;
                    LogInfoMsg(sLogMessage);

                    if (_eventArgs != null)
                    {
                        _eventArgs.Cancel = true;
                    }
                    break;
                }

                fCancel = ReportProgress(_fncReportProgress, _worker, nTotalDevices, nProcessedDevices, nSkippedDevices, nDevices);
            }

            return liDevices;
        }
        /// <summary>
        /// Returns the hardware-type set for the device's manufacturer, or null when the
        /// manufacturer id cannot be read or is not a key of the map.
        /// </summary>
        private HashSet<ulong> GetSupportedHardwareTypesForDevice(IDevice _device, Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer)
        {
            HashSet<ulong>  hsHardwareTypes  = null;

            ushort?  nManufacturerId    = CSDevice.GetManufacturerIdFromProductDataBaseOfDevice(_device);

            if (nManufacturerId.HasValue)
            {
                if (_dicSupportedHWTypesForManufacturer.ContainsKey(nManufacturerId.Value))
                {
                    (_dicSupportedHWTypesForManufacturer).TryGetValue(nManufacturerId.Value, out hsHardwareTypes);
                }
            }
            return hsHardwareTypes;
        }

        /// <summary>
        /// Clears the cache and resets the state, then hands this cache, the list and the filters
        /// to the worker, which filters and fills on its own thread.
        /// </summary>
        private void ReloadCachedDevicesFromDevicesList(IEnumerable<IDevice> _liDevices, System.Nullable<bool> _fnCheckIndividualAddress, HashSet<ushort> _hsManufacturerIds = null, Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer = null)
        {
            Clear();

            this.m_eDevicesCacheState = EnumDevicesCacheState.Unknown;

            m_loadDevicesFromEtsProjectWorker.DoLoadDevicesFromEtsProjectAsync(this, _liDevices, _fnCheckIndividualAddress, _hsManufacturerIds, _dicSupportedHWTypesForManufacturer);
        }

        /// <summary>
        /// Reports to each target that is not null. When both are given, the worker's cancel flag
        /// is returned and the callback's result is discarded.
        /// </summary>
        private static bool ReportProgress(Func<int,object,bool> _fncReportProgress, BackgroundWorker _worker, int _nNumberOfTotalDevices, int _nNumberOfProcessedDevices, int _nNumberOfSkippedDevices, int _nNumberOfDevices)
        {
            bool fCancel = false;
            if (_fncReportProgress != null)
            {
                fCancel = ReportProgress(_fncReportProgress, _nNumberOfTotalDevices, _nNumberOfProcessedDevices, _nNumberOfSkippedDevices, _nNumberOfDevices);
            }

            if (_worker != null)
            {
                fCancel = ReportProgress(_worker, _nNumberOfTotalDevices, _nNumberOfProcessedDevices, _nNumberOfSkippedDevices, _nNumberOfDevices);
            }
            return fCancel;
        }

        /// <summary>
        /// CancellationPending is read before reporting, so a cancel requested during this call is
        /// seen at the next report.
        /// </summary>
        private static bool ReportProgress(BackgroundWorker _worker, int _nNumberOfTotalDevices, int _nNumberOfProcessedDevices, int _nNumberOfSkippedDevices, int _nNumberOfDevices)
        {
            bool fCancel = false;
            if (_worker != null)
            {
                fCancel = _worker.CancellationPending;

                int    nPercentComplete    = CSHelper.CalculateProgressPercentage(_nNumberOfTotalDevices, _nNumberOfProcessedDevices);
                _worker.ReportProgress(nPercentComplete, new LoadDevicesFromEtsProjectProgressEventArgs(
                                               _nNumberOfTotalDevices, _nNumberOfProcessedDevices, _nNumberOfSkippedDevices, _nNumberOfDevices));
            }
            return fCancel;
        }

        /// <summary>
        /// The callback's return value is taken as the cancel request.
        /// </summary>
        private static bool ReportProgress(Func<int,object,bool> _fncReportProgress, int _nNumberOfTotalDevices, int _nNumberOfProcessedDevices, int _nNumberOfSkippedDevices, int _nNumberOfDevices)
        {
            bool fCancel = false;
            if (_fncReportProgress != null)
            {
                int    nPercentComplete    = CSHelper.CalculateProgressPercentage(_nNumberOfTotalDevices, _nNumberOfProcessedDevices);
                fCancel = _fncReportProgress(nPercentComplete, new LoadDevicesFromEtsProjectProgressEventArgs(
                                               _nNumberOfTotalDevices, _nNumberOfProcessedDevices, _nNumberOfSkippedDevices, _nNumberOfDevices));
            }
            return fCancel;
        }

        #endregion Functions of background thread for filling device cache from device list

        #region ICanFireDebugMsgEvent implementation

        protected void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }
        #endregion ICanFireDebugMsgEvent implementation

        #region Logging
        /// <summary>
        /// Writes an Info entry with the constructor's logger, then passes the same format and
        /// arguments to ShowDebugMsg.
        /// </summary>
        private void LogInfoMsg(string _sFormat, params object[] _obj)
        {
            m_log.Info(_sFormat, _obj);

            ShowDebugMsg(_sFormat, _obj);
        }

        #endregion Logging

        #region Debug Functions

        protected void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            FireDebugMessageEvent(e);
        }

        private void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        private void ShowDebugMsgDevicesCacheState(string _sFormat, EnumDevicesCacheState _eDevicesCacheState)
        {
            ShowDebugMsg(_sFormat,
                    GetDevicesCacheStateString(_eDevicesCacheState));
        }

        private static string GetDevicesCacheStateString(EnumDevicesCacheState _eDevicesCacheState)
        {
            return string.Format(sFORMAT_ENUM_VALUES, _eDevicesCacheState.ToString(), (int)_eDevicesCacheState);
        }

        #endregion Debug Functions
    }
}
