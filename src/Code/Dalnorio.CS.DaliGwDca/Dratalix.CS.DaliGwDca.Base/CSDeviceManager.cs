using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Common.Types.Enumerations;
using Dratalix.Knx.Ets.Sdk.Network;
using Dratalix.Knx.Ets.Sdk.Product;
using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary> The 'Device manager' class for the project started from scratch. </summary>
    public class CSDeviceManager : DisposableBase, IDeviceManager, ICanFireDebugMsgEvent, IHasBackgroundWorker
    {
        #region State public constants

        /// <summary>
        /// Combined flag masks used as state filters. Each one leaves out only the states named
        /// after EXCEPT, so a new EnumDeviceState value has to be added to every set that should
        /// include it.
        /// </summary>
        public const EnumDeviceState eSTATES_EXCEPT_UNKNOWN = EnumDeviceState.dsNoUpdate |
                                                              EnumDeviceState.dsOpenUpdate |
                                                              EnumDeviceState.dsUpdate |
                                                              EnumDeviceState.dsUpdateSecure |
                                                              EnumDeviceState.dsUpgrade |
                                                              EnumDeviceState.dsError |
                                                              EnumDeviceState.dsNewerFirmware;
        public const EnumDeviceState eSTATES_EXCEPT_UNKNOWN_AND_ERROR = EnumDeviceState.dsNoUpdate |
                                                                        EnumDeviceState.dsOpenUpdate |
                                                                        EnumDeviceState.dsUpdate |
                                                                        EnumDeviceState.dsUpdateSecure |
                                                                        EnumDeviceState.dsUpgrade |
                                                                        EnumDeviceState.dsNewerFirmware;
        public const EnumDeviceState eSTATES_EXCEPT_UNKNOWN_ERROR_AND_NEWER_FIRMWARE = EnumDeviceState.dsNoUpdate |
                                                                                       EnumDeviceState.dsOpenUpdate |
                                                                                       EnumDeviceState.dsUpdate |
                                                                                       EnumDeviceState.dsUpdateSecure |
                                                                                       EnumDeviceState.dsUpgrade;
        public const EnumDeviceState eSTATES_EXCEPT_UNKNOWN_AND_ERROR_AND_NO_UPDATE = EnumDeviceState.dsOpenUpdate |
                                                                                      EnumDeviceState.dsUpdate |
                                                                                      EnumDeviceState.dsUpdateSecure |
                                                                                      EnumDeviceState.dsUpgrade |
                                                                                      EnumDeviceState.dsNewerFirmware;
        public const EnumDeviceState eSTATES_EXCEPT_NEWER_FIRMWARE = EnumDeviceState.dsUnknown |
                                                                     EnumDeviceState.dsNoUpdate |
                                                                     EnumDeviceState.dsOpenUpdate |
                                                                     EnumDeviceState.dsUpdate |
                                                                     EnumDeviceState.dsUpdateSecure |
                                                                     EnumDeviceState.dsUpgrade |
                                                                     EnumDeviceState.dsError;
        #endregion

        #region Variables

        /// <summary> ILog implementation. </summary>
        private ILogger m_log = null;

        /// <summary> Current eTS-Project. </summary>
        private readonly IProject m_project = null;

        /// <summary> Set of KNX-Devices. </summary>
        private IEnumerable<IDevice> m_liDevices = null;

        /// <summary> Instance of the devices cache. </summary>
        private IDevicesCache m_devicesCache = null;

        #endregion

        #region Properties

        /// <summary> Get the instance of the devices cache. </summary>
        public IDevicesCache DevicesCache
        {
            get { return m_devicesCache; }
        }

        /// <summary> Set the list of eTS device objects. </summary>
        public IEnumerable<IDevice> Devices
        {
            set { this.m_liDevices = value; }
        }

        /// <summary> Get whether the backgroundworker for loading the devices is busy. </summary>
        public bool IsWorkerBusy
        {
            get { return DevicesCache.IsLoadDevicesFromEtsProjectBusy(); }
        }
        #endregion

        #region Events

        /// <summary> Occurs when the device collection changed. </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> DeviceCollectionChanged = null;

        /// <summary> Occurs when the devices cache changed. </summary>
        public event EventHandler<NotifyCollectionChangedEventArgs> DevicesCacheChanged = null;



        /// <summary> Occurs when the backgroundworker for the load device job completes/cancels/error. </summary>
        public event EventHandler<RunWorkerCompletedEventArgs> DeviceCacheLoadDevicesCompleteEvent = null;

        /// <summary> Occurs when the backgroundworker for the load device job has an progress update. </summary>
        public event EventHandler<ProgressChangedEventArgs> DeviceCacheLoadDevicesProgressChangedEvent = null;

        /// <summary> Occurs when the debug message. </summary>
        public new event EventHandler<DebugMessageEventArgs> DebugMessageEvent = null;
        #endregion

        #region Contructors
        /// <summary> The constructor where an empty or loaded projekt must be given and an optional devices-list. </summary>
        public CSDeviceManager(ILogger _log, IProject _project, IEnumerable<IDevice> _liDevices = null)
        {
            m_log = _log;
            m_project = _project;
            m_liDevices = _liDevices;
            // The cache is created in the constructor, so DevicesCache is non-null until Dispose.
            this.InitDevicesCache(_log);
        }
        #endregion

        #region IDispose Implementation

        /// <summary> Releases allocated resources. </summary>
        /// <param name="_fDisposing"> true to release both managed and unmanaged resources;
        ///                            false to release only unmanaged resources. </param>
        protected override void Dispose(bool _fDisposing)
        {
            // Repeated Dispose calls do nothing.
            if (Disposed)
            {
                return;
            }

            // Handlers are removed before the cache is disposed, so the cache cannot call back
            // into this manager during or after its own teardown. Afterwards the field is null,
            // and members that use the cache throw NullReferenceException.
            if (_fDisposing && m_devicesCache != null)
            {
                this.UnregisterEventHandlerOfDevicesCache(m_devicesCache);
                m_devicesCache.Dispose();
                m_devicesCache = null;
            }

            base.Dispose(_fDisposing);
        }

        #endregion

        #region Initialize and cancel

        /// <summary> Init this method to fill the cache with all devices. </summary>
        /// <param name="_hsSupportedManufacturerIds"> Define a set of manufacturer ids to collect and match the loaded devices. </param>
        /// <param name="_dicSupportedHWTypesForManufacturer"> Define a set of hardware types for the manufacturer ids to collect and match the loaded devices. </param>
        public void Init(HashSet<ushort> _hsSupportedManufacturerIds = null,
                         Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer = null)
        {
            // The cache is always initialized with the individual-address check on. Null sets
            // leave the manufacturer and hardware-type filters to the cache.
            m_devicesCache.Init(_fnCheckIndividualAddress: true,
                                _hsSupportedManufacturerIds: _hsSupportedManufacturerIds,
                                _dicSupportedHWTypesForManufacturer: _dicSupportedHWTypesForManufacturer);
        }

        /// <summary> Do cancel the backgroundworker job. </summary>
        public void DoCancelWorker()
        {
            DevicesCache.DoCancelLoadDevicesFromEtsProject();
        }

        /// <summary> Cancels the backgroundworker job, if it is busy. </summary>
        public void DoCancelWorkerIfIsBusy()
        {
            // Canceling is only requested while the cache's load worker is running.
            if (this.IsWorkerBusy)
            {
                this.DoCancelWorker();
            }
        }

        /// <summary> Initialize the instance of the DevicesCache. </summary>
        /// <param name="_log"> A _log. </param>
        public void InitDevicesCache(ILogger _log)
        {
            if (m_devicesCache != null)
            {
                return;
            }

            // Created only once. Later calls keep the existing cache and ignore _log.
            m_devicesCache = new CSDevicesCache(_log);

            this.RegisterEventHandlerOfDevicesCache(m_devicesCache);
        }
        #endregion

        #region Register and unregister event handler

        /// <summary> Register the event handler of the cache. </summary>
        /// <param name="_devicesCache"> The device cache instance to register the event handler. </param>
        private void RegisterEventHandlerOfDevicesCache(IDevicesCache _devicesCache)
        {
            // Removing first keeps repeated registration from subscribing a handler twice.
            // Removing a handler that was never added is a no-op for C# events.
            UnregisterEventHandlerOfDevicesCache(_devicesCache);
            _devicesCache.LoadDevicesCompleteEvent += OnDeviceCacheLoadDevicesCompleteEvent;
            _devicesCache.LoadDevicesProgressChangedEvent += OnDeviceCacheLoadDevicesProgressChangedEvent;
            _devicesCache.DebugMessageEvent += this.OnDebugMessageEvent;
        }

        /// <summary> Unregister the event handler of the cache. </summary>
        /// <param name="_devicesCache"> The device cache instance to unregister the event handler. </param>
        private void UnregisterEventHandlerOfDevicesCache(IDevicesCache _devicesCache)
        {
            _devicesCache.LoadDevicesCompleteEvent -= OnDeviceCacheLoadDevicesCompleteEvent;
            _devicesCache.LoadDevicesProgressChangedEvent -= OnDeviceCacheLoadDevicesProgressChangedEvent;
            _devicesCache.DebugMessageEvent -= this.OnDebugMessageEvent;
        }


        /// <summary> event function for the DeviceCache.LoadDevicesCompleteEvent. </summary>
        public void OnDeviceCacheLoadDevicesCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            this.FireDeviceCacheLoadDevicesCompleteEvent(e);
            // Reset is raised after the completion event, and also when the load was canceled or
            // failed, because the whole cache content may have changed.
            this.FireDevicesCacheChangedEvent(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary> event function for the DeviceCache.LoadDevicesProgressChangedEvent. </summary>
        public void OnDeviceCacheLoadDevicesProgressChangedEvent(object sender, ProgressChangedEventArgs e)
        {
            this.FireDeviceCacheLoadDevicesProgressChangedEvent(e);
        }

        /// <summary> event function for the DeviceCache.DebugMessageEvent. </summary>
        public void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            this.FireDebugMessageEvent(e);
        }
        #endregion

        #region Fire events

        /// <summary> Base function for the event: "DeviceCacheLoadDevicesCompleteEvent". </summary>
        protected void FireDeviceCacheLoadDevicesCompleteEvent(RunWorkerCompletedEventArgs e)
        {
            this.DeviceCacheLoadDevicesCompleteEvent?.Invoke(this, e);
        }

        /// <summary> Base function for the event: "DeviceCacheLoadDevicesProgressChangedEvent". </summary>
        protected void FireDeviceCacheLoadDevicesProgressChangedEvent(ProgressChangedEventArgs e)
        {
            this.DeviceCacheLoadDevicesProgressChangedEvent?.Invoke(this, e);
        }

        /// <summary> Base function for the event: "DebugMessageEvent". </summary>
        protected void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            this.DebugMessageEvent?.Invoke(this, e);
        }

        /// <summary> Base function for the event: "DevicesCacheChanged". </summary>
        protected void FireDevicesCacheChangedEvent(NotifyCollectionChangedEventArgs e)
        {
            this.DevicesCacheChanged?.Invoke(this, e);
        }

        /// <summary> Base function for the event: "DeviceCollectionChanged". </summary>
        protected void FireDeviceCollectionChangedEvent(NotifyCollectionChangedEventArgs e)
        {
            this.DeviceCollectionChanged?.Invoke(this, e);
        }

        /// <summary> Fires event: "DeviceCollectionChanged". </summary>
        private void OnDeviceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.FireDeviceCollectionChangedEvent(e);
        }

        #endregion

        #region Functions

        /// <summary> Get a list of all devices. </summary>
        /// <returns> List of all devices from eTS. </returns>
        public IEnumerable<IDevice> GetAllDevicesFromEts()
        {
            // A device list given to the constructor or through Devices takes precedence over the
            // project. Setting Devices to null falls back to the project's default installation.
            IEnumerable<IDevice> liDevices = null;
            if (m_liDevices != null)
            {
                liDevices = m_liDevices;
            }
            else
            {
                liDevices = GetAllDevicesFromEtsProject(m_project);
            }

            return liDevices;
        }

        /// <summary> Get a list of all devices from the cache. </summary>
        /// <returns> List of all devices from the cache. </returns>
        public List<ICSDevice> GetListOfCachedDevices()
        {
            return m_devicesCache.GetListOfDevices();
        }

        /// <summary> Query for all devices, matching the filter in the project. </summary>
        /// <returns> List of devices. </returns>
        public static IDeviceCollection GetAllDevicesFromEtsProject(IProject _project)
        {
            // Returns null rather than an empty collection when the project has no default
            // installation, so callers must check for null. A null _project throws.
            if (_project.DefaultInstallation == null)
            {
                return null;
            }

            return _project.DefaultInstallation.AllDevices;
        }

        /// <summary> Read list of all devices. </summary>
        public void DoLoadDevicesFromEtsProject(Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer)
        {
            // The device list can be null when the project has no default installation. It is
            // passed on to the cache unchanged.
            IEnumerable<IDevice> liDevices = this.GetAllDevicesFromEts();
            m_devicesCache.DoLoadDevicesFromDevicesList(liDevices,
                                                        _dicSupportedHWTypesForManufacturer);
        }

        /// <summary> Read list of all devices. </summary>
        public bool DoLoadDevicesFromEtsProjectSync(Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer,
                                                    Func<int,Object,bool> _fncReportProgress)
        {
            IEnumerable<IDevice> liDevices = this.GetAllDevicesFromEts();
            return m_devicesCache.DoLoadDevicesFromDevicesListSync(liDevices,
                                                                   _dicSupportedHWTypesForManufacturer,
                                                                   _fncReportProgress);
        }

        /// <summary> Read Device by KNX-Device.SerialNumber from Dictionary. </summary>
        public ICSDevice GetDeviceFromCache(string _sId)
        {
            return m_devicesCache.GetDevice(_sId);
        }

        /// <summary> Get all Devices from Dictionary. </summary>
        public Dictionary<string, ICSDevice>.ValueCollection GetDevicesFromCache()
        {
            return m_devicesCache.GetDevices();
        }

        /// <summary> Get all selected Devices from the cache. </summary>
        public int GetSelectedDevicesFromCache(ref List<ICSDevice> _liSelectedDevices)
        {
            List<IDevice> liSelectedDevices = new List<IDevice>();
            // The list for the other device type is a throwaway local, so only the caller's list
            // is filled.
            return this.GetSelectedDevicesFromCache(ref liSelectedDevices,
                                                    ref _liSelectedDevices,
                                                    _fCheckIndividualAddress: true,
                                                    _enStates: null);
        }

        /// <summary> Get all selected Devices with specified states from the cache. </summary>
        public int GetSelectedDevicesFromCache(ref List<ICSDevice> _liSelectedDevices, EnumDeviceState? _enStates)
        {
            List<IDevice> liSelectedDevices = new List<IDevice>();
            return this.GetSelectedDevicesFromCache(ref liSelectedDevices,
                                                    ref _liSelectedDevices,
                                                    _fCheckIndividualAddress: true,
                                                    _enStates: _enStates);
        }

        /// <summary> Get all selected Devices from the cache. </summary>
        /// <param name="_liSelectedDevices"> List of eTS Iknx devices. </param>
        public int GetSelectedDevicesFromCache(ref List<IDevice> _liSelectedDevices)
        {
            List<ICSDevice> liSelectedCSDevices = new List<ICSDevice>();
            return this.GetSelectedDevicesFromCache(ref _liSelectedDevices,
                                                    ref liSelectedCSDevices,
                                                    _fCheckIndividualAddress: true,
                                                    _enStates: null);
        }

        /// <summary> Get all selected Devices with states from the cache. </summary>
        /// <param name="_liSelectedDevices"> List of eTS Iknx devices. </param>
        public int GetSelectedDevicesFromCache(ref List<IDevice> _liSelectedDevices, EnumDeviceState? _enStates)
        {
            List<ICSDevice> liSelectedCSDevices = new List<ICSDevice>();
            return this.GetSelectedDevicesFromCache(ref _liSelectedDevices,
                                                    ref liSelectedCSDevices,
                                                    _fCheckIndividualAddress: true,
                                                    _enStates: _enStates);
        }

        /// <summary> Get all selected Devices from the cache. </summary>
        /// <param name="_liSelectedDevices"> List of KNX devices. </param>
        /// <param name="_liSelectedCSDevices"> List of KNX devices. </param>
        /// <param name="_fCheckIndividualAddress"> Check Individual Address. </param>
        /// <param name="_enStates"> The state of the device. </param>
        public int GetSelectedDevicesFromCache(ref List<IDevice> _liSelectedDevices,
                                               ref List<ICSDevice> _liSelectedCSDevices,
                                               bool _fCheckIndividualAddress,
                                               EnumDeviceState? _enStates)
        {
            return GetDevicesFromCache(ref _liSelectedDevices,
                                       ref _liSelectedCSDevices,
                                       _fCheckIndividualAddress,
                                       _fnIsSelected: true,
                                       _enStates: _enStates);
        }

        /// <summary> Get all selected devices with state from the cache. </summary>
        /// <param name="_liSelectedDevicesWithState"> List of KNX device with state. </param>
        public int GetSelectedDevicesWithStateFromCache(ref List<ICSDevice> _liSelectedDevicesWithState)
        {
            List<IDevice> liSelectedDevices = new List<IDevice>();
            return this.GetDevicesFromCache(ref liSelectedDevices,
                                            ref _liSelectedDevicesWithState,
                                            _fCheckIndividualAddress: true,
                                            _fnIsSelected: true,
                                            _enStates: CSDeviceManager.eSTATES_EXCEPT_UNKNOWN);
        }

        /// <summary> Get all devices with state from the cache. </summary>
        /// <param name="_liDevicesWithState"> List of KNX device with state. </param>
        public int GetDevicesWithStateFromCache(ref List<ICSDevice> _liDevicesWithState)
        {
            List<IDevice> liSelectedDevices = new List<IDevice>();
            return this.GetDevicesFromCache(ref liSelectedDevices,
                                            ref _liDevicesWithState,
                                            _fCheckIndividualAddress: true,
                                            _fnIsSelected: null,
                                            _enStates: CSDeviceManager.eSTATES_EXCEPT_UNKNOWN);
        }

        /// <summary> Get all selected Devices from the cache. </summary>
        /// <param name="_liDevices"> List of KNX devices. </param>
        /// <param name="_liCSDevices"> List of KNX devices. </param>
        /// <param name="_fCheckIndividualAddress"> Check Individual Address. </param>
        /// <param name="_fnIsSelected"> Check is selected. </param>
        /// <param name="_enStates"> The state of the device. </param>
        public int GetDevicesFromCache(ref List<IDevice> _liDevices,
                                       ref List<ICSDevice> _liCSDevices,
                                       bool _fCheckIndividualAddress,
                                       bool? _fnIsSelected,
                                       EnumDeviceState? _enStates)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start",
                        GetType().Name,
                        new StackFrame().GetMethod().Name);

            int iCount = 0;

            // Both output lists are replaced if null and cleared otherwise, then filled in step,
            // so index i in _liDevices is the Device of entry i in _liCSDevices.
            if (_liDevices == null)
            {
                _liDevices = new List<IDevice>();
            }

            _liDevices.Clear();

            if (_liCSDevices == null)
            {
                _liCSDevices = new List<ICSDevice>();
            }

            _liCSDevices.Clear();

            foreach (ICSDevice csDevice in this.GetDevicesFromCache())
            {

                if (csDevice.IsMatchDevice(_fnIsSelected, _enStates))
                {
                    _liDevices.Add(csDevice.Device);
                    _liCSDevices.Add(csDevice);
                    iCount++;
                }
            }

            m_log.Debug("Function '{0}.{1}(...)' End",
                        GetType().Name,
                        new StackFrame().GetMethod().Name);

            return iCount;
        }

        /// <summary> Get all devices which match the criteria. </summary>
        /// <param name="_liDevices"> List of KNX devices. </param>
        /// <param name="_fnIsSelected"> Check is selected. </param>
        /// <param name="_enStates"> The state of the device. </param>
        /// <param name="_fDifferentDevicesOnly"> Different devices only to be returned. </param>
        public static int GetDevicesFromList(List<ICSDevice> _liDevicesToCheck,
                                             ref List<ICSDevice> _liFoundDevices,
                                             bool? _fnIsSelected = null,
                                             EnumDeviceState? _enStates = null,
                                             bool _fDifferentDevicesOnly = false)
        {
            int iCount = 0;

            // A null output list is replaced and an existing one is cleared, so earlier contents
            // are always discarded. A null input list returns 0 with an empty result.
            if (_liFoundDevices == null)
            {
                _liFoundDevices = new List<ICSDevice>();
            }

            _liFoundDevices.Clear();

            if (_liDevicesToCheck != null)
            {
                List<ulong> liCollectedDeviceTypesToCheck = null;
                if (_fDifferentDevicesOnly)
                {
                    liCollectedDeviceTypesToCheck = new List<ulong>();
                }

                // With _fDifferentDevicesOnly, the first device of each hardware type in list
                // order is kept and later ones are dropped.
                foreach (ICSDevice csDevice in _liDevicesToCheck)
                {
                    if (csDevice.IsMatchDevice(_fnIsSelected, _enStates))
                    {
                        bool fTakeDevice = true;
                        if (_fDifferentDevicesOnly && liCollectedDeviceTypesToCheck != null)
                        {
                            ulong lHardwareType = csDevice.Info.HardwareTypeAsLong;
                            if (!liCollectedDeviceTypesToCheck.Contains(lHardwareType))
                            {
                                liCollectedDeviceTypesToCheck.Add(lHardwareType);
                            }
                            else
                            {
                                fTakeDevice = false;
                            }
                        }
                        if (fTakeDevice)
                        {
                            _liFoundDevices.Add(csDevice);
                        }

                        // The count includes matching devices dropped as duplicate hardware types,
                        // so it can be larger than the number of entries added to _liFoundDevices.
                        iCount++;
                    }
                }
            }

            return iCount;
        }

        /// <summary> Get all devices which match the criteria and have different HW types. </summary>
        /// <param name="_liDevices"> List of KNX devices. </param>
        /// <param name="_fnIsSelected"> Check is selected. </param>
        /// <param name="_enStates"> The state of the device. </param>
        public static int GetDifferentDevicesFromList(List<ICSDevice> _liDevicesToCheck,
                                                      ref List<ICSDevice> _liFoundDevices,
                                                      bool? _fnIsSelected = null,
                                                      EnumDeviceState? _enStates = null)
        {
            return CSDeviceManager.GetDevicesFromList(_liDevicesToCheck,
                                                      ref _liFoundDevices,
                                                      _fnIsSelected,
                                                      _enStates,
                                                      _fDifferentDevicesOnly: true);
        }

        /// <summary> Check if the device is supported. </summary>
        public static bool IsSupportedDevice(IDevice _device,
                                             bool? _fnCheckIndividualAddress = null,
                                             HashSet<ushort> _hsManufacturerIds = null,
                                             HashSet<ulong> _hsHWTypes = null)
        {
            if (_device == null)
            {
                return false;
            }

            bool fIsSupported = true;

            // A parked device, with no individual address but assigned to a line, counts as
            // addressed here.
            bool fHasIndividualAddress = _device.IndividualAddress != null
                                          || CSDeviceManager.IsIndividualAddressParked(_device);

            // Any non-null value enables the address check, false as well as true.
            if (_fnCheckIndividualAddress != null && !fHasIndividualAddress)
            {
                fIsSupported = false;
            }


            if (_hsManufacturerIds != null)
            {
                ushort? nullWManufacturerId = CSDevice.GetManufacturerIdFromProductDataBaseOfDevice(_device);
                // If no manufacturer id can be read from the product database, the device is not
                // excluded by the manufacturer filter.
                if (nullWManufacturerId != null && !_hsManufacturerIds.Contains(nullWManufacturerId.Value))
                {
                    fIsSupported = false;
                }
            }

            // The hardware type of a device without the parameter is built from six zero bytes, so
            // a zero entry in _hsHWTypes decides whether such devices pass.
            if (_hsHWTypes != null)
            {
                ulong lHardwareType = CSDeviceManager.GetHardwareType(_device);
                if (!_hsHWTypes.Contains(lHardwareType))
                {
                    fIsSupported = false;
                }
            }

            return fIsSupported;
        }

        /// <summary> Determines whether individual address is parked. </summary>
        public static bool IsIndividualAddressParked(IDevice _device)
        {
            if (_device == null)
            {
                return false;
            }

            bool fIsParked = false;
            if (_device.IndividualAddress == null && _device.Line != null)
            {
                fIsParked = true;
            }

            return fIsParked;
        }

        /// <summary> Count selected devices from the cache. </summary>
        public int CountSelectedDevicesInCache()
        {
            m_log.Debug("Function '{0}.{1}(...)' Start",
                        GetType().Name,
                        new StackFrame().GetMethod().Name);

            int iCount = 0;
            foreach (ICSDevice csDevice in this.GetDevicesFromCache())
            {
                if (csDevice.IsMatchDevice(_fnIsSelected: true,
                                            _enStates: null))
                {
                    iCount++;
                }
            }

            m_log.Debug("Function '{0}.{1}(...)' End",
                        GetType().Name,
                        new StackFrame().GetMethod().Name);
            return iCount;
        }

        /// <summary> Query if there is a selected device. </summary>
        public bool HasSelectedDevice()
        {
            return this.HasDevice(_fnIsSelected: true, _enStates: null);
        }

        /// <summary> Query if there is a selected device with state. </summary>
        public bool HasSelectedDeviceWithStateExceptUnknown()
        {
            return this.HasSelectedDeviceWithState(CSDeviceManager.eSTATES_EXCEPT_UNKNOWN);
        }

        /// <summary> Query if there is a selected device with state. </summary>
        public bool HasSelectedDeviceWithStateExceptUnknownAndError()
        {
            return this.HasSelectedDeviceWithState(CSDeviceManager.eSTATES_EXCEPT_UNKNOWN_AND_ERROR);
        }

        /// <summary> Query if there is a selected device with state update. </summary>
        public bool HasSelectedDeviceWithStateUpdate()
        {
            // dsOpenUpdate is left out here. HasSelectedDeviceWithStateUpdateOrOpenUpdate includes
            // it.
            return this.HasSelectedDeviceWithState(EnumDeviceState.dsUpdate |
                                                   EnumDeviceState.dsUpdateSecure |
                                                   EnumDeviceState.dsUpgrade);
        }

        /// <summary> Query if there is a selected device with state update or open update. </summary>
        public bool HasSelectedDeviceWithStateUpdateOrOpenUpdate()
        {
            return this.HasSelectedDeviceWithState(EnumDeviceState.dsOpenUpdate |
                                                   EnumDeviceState.dsUpdate |
                                                   EnumDeviceState.dsUpdateSecure |
                                                   EnumDeviceState.dsUpgrade);
        }

        /// <summary> Query if there is a selected device. </summary>
        public bool HasSelectedDeviceWithState(EnumDeviceState? _enStates)
        {
            return this.HasDevice(_fnIsSelected: true, _enStates: _enStates);
        }

        /// <summary> Query if there is a device. </summary>
        public bool HasDevice()
        {
            m_log.Debug("Function '{0}.{1}(...)' called",
                        GetType().Name,
                        new StackFrame().GetMethod().Name);

            // This asks the cache directly, so any cached device counts, whatever its selection or
            // state.
            return HasCachedDevice();
        }

        /// <summary> Query if there is a device with state exept unknown. </summary>
        public bool HasDeviceWithStateExceptUnknown()
        {
            return this.HasDevice(_fnIsSelected: null, _enStates: CSDeviceManager.eSTATES_EXCEPT_UNKNOWN);
        }

        /// <summary> Query if there is a device in cache. </summary>
        private bool HasCachedDevice()
        {
            return m_devicesCache.HasDevice();
        }

        /// <summary> Query if there is a specified device. </summary>
        private bool HasDevice(bool? _fnIsSelected, EnumDeviceState? _enStates)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start",
                        GetType().Name,
                        new StackFrame().GetMethod().Name);

            // Stops at the first match, so the cost is at most one pass over the cache.
            bool fHasDevice = false;
            foreach (ICSDevice csDevice in this.GetDevicesFromCache())
            {
                if (csDevice.IsMatchDevice(_fnIsSelected, _enStates))
                {
                    fHasDevice = true;
                    break;
                }
            }

            m_log.Debug("Function '{0}.{1}(...)' End",
                        GetType().Name,
                        new StackFrame().GetMethod().Name);

            return fHasDevice;
        }

        /// <summary> Query if there is a selected device with specified states in the list. </summary>
        /// <param name="_liDevices"> The devices to be checked. </param>
        /// <param name="_enStates"> The state of the device. </param>
        public static bool HasDevice(List<ICSDevice> _liDevices,
                                     bool? _fnIsSelected,
                                     EnumDeviceState? _enStates)
        {
            bool hasDevice = false;
            if (_liDevices != null)
            {
                foreach (ICSDevice csDevice in _liDevices)
                {
                    if (csDevice.IsMatchDevice(_fnIsSelected, _enStates))
                    {
                        hasDevice = true;
                        break;
                    }
                }
            }
            return hasDevice;
        }
        #endregion

        #region "Optional help functions"

        /// <summary> Get the hardware type of the device. </summary>
        public static ulong GetHardwareType(IDevice _device)
        {
            return CSHelper.GetLongFromSmallerByteArray(GetHardwareTypeArray(_device));
        }

        /// <summary> Gets the hardware type array. </summary>
        public static byte[] GetHardwareTypeArray(IDevice _device)
        {
            // If no matching parameter is found, six zero bytes are returned, not null.
            byte[] baHardwareType = new byte[6];

            bool fHasFoundParam = false;
            // Only a property parameter on object index 0 with the hardware-type property id is
            // taken, and only when its instance is active and its type is a binary-value
            // restriction. An inactive or differently typed match lets the search go on to later
            // parameter refs.
            foreach (IParameterInstanceRef parameterInstanceRef in _device.ParameterInstanceRefs)
            {
                if (parameterInstanceRef.ParameterRef.Parameter is IPropertyParameter)
                {
                    IPropertyParameter propertyParameter = parameterInstanceRef.ParameterRef.Parameter as IPropertyParameter;
                    if (propertyParameter.ObjectIndex == 0 && propertyParameter.PropertyId == CSPropertyAccessDevice.bPID_HARDWARE_TYPE)
                    {
                        if (parameterInstanceRef.IsActive && parameterInstanceRef.ParameterRef.Parameter.ParameterType is IParameterTypeRestriction)
                        {
                            IParameterTypeRestriction typeRestriction = parameterInstanceRef.ParameterRef.Parameter.ParameterType as IParameterTypeRestriction;
                            if (typeRestriction.BaseType == BaseTypes.BinaryValue)
                            {
                                foreach (ITypeRestrictionEnumeration restrictionEnumeration in typeRestriction.Enumerations)
                                {
                                    // The instance value picks the enumeration entry whose
                                    // BinaryValue becomes the hardware type. The inner break ends
                                    // the enumeration scan, and the check below ends the parameter
                                    // scan, so the first hit wins.
                                    if (restrictionEnumeration.Value == (uint)parameterInstanceRef.Value)
                                    {
                                        baHardwareType = restrictionEnumeration.BinaryValue;
                                        fHasFoundParam = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (fHasFoundParam)
                        {
                            break;
                        }
                    }
                }
            }
            return baHardwareType;
        }

        /// <summary> Check and update device state. </summary>
        public void CheckAndUpdateDeviceState(ICSDevice _csDevice,
                                              bool _fOpenUpdateOverridesUpdate,
                                              Func<bool> _fncDoCancel)
        {
            if (_csDevice == null)
            {
                return;
            }
            if (_csDevice.Info == null)
            {
                return;
            }
            // A device already in dsError keeps that state. This method never clears it, so the
            // error has to be reset elsewhere before the device can be evaluated again.
            if (_csDevice.GetDeviceState() == EnumDeviceState.dsError)
            {
                return;
            }

            // The state is reset to dsUnknown before the device is probed. If the interface object
            // cannot be obtained, for example because _fncDoCancel asked to stop, the device is
            // left at dsUnknown instead of keeping a stale result.
            EnumDeviceState enState = EnumDeviceState.dsUnknown;
            _csDevice.SetDeviceState(enState);

            IInterfaceObjectDevice ioDevice = _csDevice.GetInterfaceObjectDevice(_fncDoCancel);
            if (ioDevice == null)
            {
                return;
            }

            ushort? nullWVersion = 0;
            if (nullWVersion != null && CSInterfaceObject.IsValidVersion(nullWVersion.Value))
            {
                EnumDeviceState enTempState = CSDevice.GetDeviceStateFromInterfaceObjectDevice(ioDevice,
                                                                                               nullWVersion.Value);

                if (enTempState == EnumDeviceState.dsUpdate)
                {
                    EnumDeviceState? nullEnTranslationState = EnumDeviceState.dsNoUpdate;
                    if (nullEnTranslationState != EnumDeviceState.dsNoUpdate)
                    {
                        enTempState = nullEnTranslationState.Value;
                    }
                }

                enState = enTempState;
            }
            else
            {
                enState = EnumDeviceState.dsNewerFirmware;
            }

            _csDevice.SetDeviceState(enState);
        }
        #endregion "Optional help functions"

        #region KNX-Telegramm helper functions

        /// <summary> Gets the area address from the individual address. </summary>
        public static ushort GetAreaAddress(ushort _wIndividualAddress)
        {
            // The value is only masked, not shifted, so it keeps its bit position. Compare it only
            // with results of the same helper or with 0.
            return (ushort)(_wIndividualAddress & DaliGwConst.wMASK_AREA_ADDRESS);
        }

        /// <summary> Gets the line address from the individual address. </summary>
        public static ushort GetLineAddress(ushort _wIndividualAddress)
        {
            return (ushort)(_wIndividualAddress & DaliGwConst.wMASK_LINE_ADDRESS);
        }

        /// <summary> Gets the device address from the individual address. </summary>
        public static ushort GetDeviceAddress(ushort _wIndividualAddress)
        {
            return (ushort)(_wIndividualAddress & DaliGwConst.wMASK_DEVICE_ADDRESS);
        }

        /// <summary> Determine max usable apdu length to target device. </summary>
        public int DetermineMaxUsableApduLengthToDevice(IDevice _device)
        {
            // Uses the project given to the constructor, even when the device list came from
            // Devices.
            return CSDeviceManager.DetermineMaxUsableApduLengthToDevice(m_project, _device);
        }

        /// <summary> Determine max usable apdu length to target device. </summary>
        private static int DetermineMaxUsableApduLengthToDevice(IProject _project, IDevice _device)
        {
            ushort wLineAddressSrc = 0;
            ushort wAreaAddressSrc = 0;
            // Every limit starts at int.MaxValue, so a coupler class missing from the project
            // imposes no limit when the minimum is taken at the end.
            int iApduLengthController = int.MaxValue;
            int iApduLengthA_AddressZero = int.MaxValue;
            int iApduLengthA_AddressZero_KL_AddressUnequal_Zero = int.MaxValue;
            int iApduLengthL_AddressZero = int.MaxValue;
            int iApduLengthL_AddressZero_A_KL_AddressUnequal_Zero = int.MaxValue;
            int iApduLengthA_AddressZero_L_AddressZero_A_KL_AddressUnequal_Zero = int.MaxValue;
            int iApduLengthA_AddressUnequal_Zero_L_AddressZero = int.MaxValue;


            ushort wLineAddressDest = 0;
            ushort wAreaAddressDest = 0;
            int iApduLengthL = int.MaxValue;
            int iApduLengthA_AddressZero_KL = int.MaxValue;

            // The network management object is disposed once the gateway's individual address and
            // APDU length have been read. Both values are copied into locals first.
            using (INetworkManagement networkManagement = _project.Root.CreateNetworkManagement())
            {
                ILocalGatewayConfiguration localGatewayConfiguration = networkManagement.LocalGatewayConfiguration;
                ushort wIndividualAddressController = localGatewayConfiguration.IndividualAddress;

                wLineAddressSrc = CSDeviceManager.GetLineAddress(wIndividualAddressController);
                wAreaAddressSrc = CSDeviceManager.GetAreaAddress(wIndividualAddressController);

                iApduLengthController = localGatewayConfiguration.ApduLength;
            }


            if (_device.IndividualAddress != null)
            {
                ushort wIndividualAddress = _device.IndividualAddress.Value;
                wLineAddressDest = CSDeviceManager.GetLineAddress(wIndividualAddress);
                wAreaAddressDest = CSDeviceManager.GetAreaAddress(wIndividualAddress);
            }


            IDeviceCollection filteredDeviceCollection = CSDeviceManager.GetAllDevicesFromEtsProject(_project);
            // Without a default installation no couplers are scanned, and only the gateway's own
            // APDU length and the minimum floor decide the result.
            if (filteredDeviceCollection != null)
            foreach (IDevice device in filteredDeviceCollection)
            {
                // Only couplers route telegrams, so only their MaxRoutingApduLength can shorten
                // the usable APDU.
                if (!device.IsCoupler)
                {
                    continue;
                }

                if (device.IndividualAddress != null)
                {
                    if (CSDeviceManager.GetAreaAddress(device.IndividualAddress.Value) == wAreaAddressSrc &&
                        CSDeviceManager.GetLineAddress(device.IndividualAddress.Value) == wLineAddressSrc)
                    {
                        // A coupler at device address 0 on the matching line is assigned directly,
                        // so when several match, the last one enumerated wins. Couplers with other
                        // device addresses are folded in with Math.Min.
                        if (CSDeviceManager.GetDeviceAddress(device.IndividualAddress.Value) == 0)
                        {
                            iApduLengthA_AddressZero = device.MaxRoutingApduLength;
                        }
                        else
                        {
                            iApduLengthA_AddressZero_KL_AddressUnequal_Zero = Math.Min(iApduLengthA_AddressZero_KL_AddressUnequal_Zero, device.MaxRoutingApduLength);
                        }
                    }


                    if (CSDeviceManager.GetAreaAddress(device.IndividualAddress.Value) == wAreaAddressSrc)
                    {
                        if (CSDeviceManager.GetLineAddress(device.IndividualAddress.Value) == 0 &&
                            CSDeviceManager.GetDeviceAddress(device.IndividualAddress.Value) == 0)
                        {
                            iApduLengthL_AddressZero = device.MaxRoutingApduLength;
                        }
                        else if (CSDeviceManager.GetLineAddress(device.IndividualAddress.Value) == 0)
                        {
                            iApduLengthL_AddressZero_A_KL_AddressUnequal_Zero = Math.Min(iApduLengthL_AddressZero_A_KL_AddressUnequal_Zero, device.MaxRoutingApduLength);
                        }
                    }


                    if (CSDeviceManager.GetAreaAddress(device.IndividualAddress.Value) == wAreaAddressDest)
                    {
                        if (CSDeviceManager.GetLineAddress(device.IndividualAddress.Value) == 0 &&
                            CSDeviceManager.GetDeviceAddress(device.IndividualAddress.Value) == 0)
                        {
                            iApduLengthA_AddressZero_L_AddressZero_A_KL_AddressUnequal_Zero = device.MaxRoutingApduLength;
                        }
                        else if (CSDeviceManager.GetLineAddress(device.IndividualAddress.Value) == 0)
                        {
                            iApduLengthA_AddressUnequal_Zero_L_AddressZero = Math.Min(iApduLengthA_AddressUnequal_Zero_L_AddressZero, device.MaxRoutingApduLength);
                        }
                    }

                    if (CSDeviceManager.GetAreaAddress(device.IndividualAddress.Value) == wAreaAddressDest &&
                        CSDeviceManager.GetLineAddress(device.IndividualAddress.Value) == wLineAddressDest)
                    {
                        if (CSDeviceManager.GetDeviceAddress(device.IndividualAddress.Value) == 0)
                        {
                            iApduLengthL = device.MaxRoutingApduLength;
                        }
                        else
                        {
                            iApduLengthA_AddressZero_KL = Math.Min(iApduLengthA_AddressZero_KL, device.MaxRoutingApduLength);
                        }
                    }
                }
            }

            List<int> lstMinimumResult = new List<int>();

            // This entry starts at int.MaxValue and is never assigned, so it never lowers the
            // minimum.
            int iCaseAreaSrcEqualiAreaDestAndLineSrcAndLineDest = int.MaxValue;

            int[] arrResultCaseAreaSrcEuqalAreaDestAndLineSrcEqualLineDest = new int[] { iApduLengthController, iApduLengthA_AddressZero_KL_AddressUnequal_Zero, iApduLengthA_AddressZero_KL, iCaseAreaSrcEqualiAreaDestAndLineSrcAndLineDest };
            int[] arrResultCaseAreaSrcEuqalAreaDestAndLineSrcUnequalLineDest = new int[] { iApduLengthA_AddressZero, iApduLengthL_AddressZero_A_KL_AddressUnequal_Zero, iApduLengthA_AddressUnequal_Zero_L_AddressZero, iApduLengthL };
            int[] arrResultCaseAreaSrcUnequalAreaDestAndAreaDestEqualZero = new int[] { iApduLengthL_AddressZero, iApduLengthA_AddressZero_L_AddressZero_A_KL_AddressUnequal_Zero };

            // The first group always counts: the gateway's own APDU length plus the couplers with
            // a non-zero device address on the source and destination lines. The other groups are
            // added only when the route leaves the source line or the source area.
            lstMinimumResult.AddRange(arrResultCaseAreaSrcEuqalAreaDestAndLineSrcEqualLineDest);
            if (wAreaAddressSrc == wAreaAddressDest && wLineAddressSrc != wLineAddressDest)
            {
                lstMinimumResult.AddRange(arrResultCaseAreaSrcEuqalAreaDestAndLineSrcUnequalLineDest);
            }

            if (wAreaAddressSrc != wAreaAddressDest)
            {
                lstMinimumResult.AddRange(arrResultCaseAreaSrcEuqalAreaDestAndLineSrcUnequalLineDest);
                lstMinimumResult.AddRange(arrResultCaseAreaSrcUnequalAreaDestAndAreaDestEqualZero);
            }

            // The result is the smallest limit collected for the route, raised to at least
            // DaliGwConst.nMIN_APDU_LENGTH. For example, a gateway with ApduLength 254 and a
            // coupler at device address 0 on the gateway's own line that reports 55: a target on
            // the gateway's line gives 254, because that coupler sits only in the second group,
            // while a target on another line of the same area gives 55.
            int iMaxApduLength = Math.Max(CSHelper.Min(lstMinimumResult), DaliGwConst.nMIN_APDU_LENGTH);
            return iMaxApduLength;
        }
        #endregion KNX-Telegramm helper functions

        #region ETS-Sdk-Flags helper functions

        /// <summary> Set all eTS properties to the defined state. </summary>
        public static void SetAllEtsProgFlags(IDevice _device, bool? _fNewState)
        {
            SetProgFlagApplicationProgramLoaded(_device, _fNewState);
            SetProgFlagCommunicationPartLoaded(_device, _fNewState);
            SetProgFlagIndividualAddressLoaded(_device, _fNewState);
            SetProgFlagMediumConfigLoaded(_device, _fNewState);
            SetProgFlagParametersLoaded(_device, _fNewState);
        }

        /// <summary> Set the new Prog, Par and Grp property to the defined state. </summary>
        public static void SetEtsProgFlagsPrgParGrp(IDevice _device, bool? _fNewState)
        {
            // The individual address and medium config flags are left unchanged.
            SetProgFlagApplicationProgramLoaded(_device, _fNewState);
            SetProgFlagCommunicationPartLoaded(_device, _fNewState);
            SetProgFlagParametersLoaded(_device, _fNewState);
        }

        /// <summary> Set or toggle the Prog loaded flag. </summary>
        public static void SetProgFlagApplicationProgramLoaded(IDevice _device, bool? _fNewState)
        {
            // A null state toggles the current flag instead of setting it.
            if (_fNewState != null)
            {
                bool fNewState = (bool)_fNewState;
                _device.ApplicationProgramLoaded = fNewState;
            }
            else
            {
                _device.ApplicationProgramLoaded = !_device.ApplicationProgramLoaded;
            }
        }

        /// <summary> Set or toggle the group addresses loaded flag. </summary>
        public static void SetProgFlagCommunicationPartLoaded(IDevice _device, bool? _fNewState)
        {
            if (_fNewState != null)
            {
                bool fNewState = (bool)_fNewState;
                _device.CommunicationPartLoaded = fNewState;
            }
            else
            {
                _device.CommunicationPartLoaded = !_device.CommunicationPartLoaded;
            }
        }

        /// <summary> Set or toggle the individual address loaded flag. </summary>
        public static void SetProgFlagIndividualAddressLoaded(IDevice _device, bool? _fNewState)
        {
            if (_fNewState != null)
            {
                bool fNewState = (bool)_fNewState;
                _device.IndividualAddressLoaded = fNewState;
            }
            else
            {
                _device.IndividualAddressLoaded = !_device.IndividualAddressLoaded;
            }
        }

        /// <summary> Set or toggle the medium config loaded flag. </summary>
        public static void SetProgFlagMediumConfigLoaded(IDevice _device, bool? _fNewState)
        {
            if (_fNewState != null)
            {
                bool fNewState = (bool)_fNewState;
                _device.MediumConfigLoaded = fNewState;
            }
            else
            {
                _device.MediumConfigLoaded = !_device.MediumConfigLoaded;
            }
        }

        /// <summary> Set or toggle the parameter loaded flag. </summary>
        public static void SetProgFlagParametersLoaded(IDevice _device, bool? _fNewState)
        {
            if (_fNewState != null)
            {
                bool fNewState = (bool)_fNewState;
                _device.ParametersLoaded = fNewState;
            }
            else
            {
                _device.ParametersLoaded = !_device.ParametersLoaded;
            }
        }

        /// <summary> Executes the cancel predicate. </summary>
        /// <param name="_fncDoCancel"> Predicate execution for cancel </param>
        private bool IsCanceled(Func<bool> _fncDoCancel)
        {
            // A null predicate means the operation is never canceled.
            return _fncDoCancel != null && _fncDoCancel();
        }
        #endregion
    }
}
