/*
 * Manages the cached real DALI devices of one DALI system. Devices are loaded in the background,
 * either from the gateway or from the project. Each cached device gets a PropertyChanged handler,
 * so that name edits are written back to the database. The class also tracks whether any device
 * still needs commissioning. Both workers are created and subscribed in the constructor, and their
 * progress and completion events are re-raised here; a project load also refills the cache before
 * its completion is passed on. Init must supply the device communication object before a gateway
 * load, because the constructor leaves it null and the gateway worker receives it as it is.
 */
namespace Dratalix.CS.DaliGwDca
{
    using global::Dratalix.CS.DaliGwDca.Events;
    using global::Dratalix.Knx.Ets.Sdk.Project;
    using Dratalix.CS.DaliGwDca.Properties;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;

    /// <summary>
    /// Builds on the inherited device cache, database manager, device and DALI system. Every device
    /// this class hands out is read from that cache through GetDaliBaseDevices and cast to
    /// IDaliRealDevice.
    /// </summary>
    public class DaliRealDeviceManager : DaliDeviceManager,
                                         IDaliRealDeviceManager
    {
        #region Fields

        //
        // Fields (protected)
        //
        protected IDeviceCommunication m_deviceCommunication;

        //
        // Fields (private)
        private bool m_fIsCommissioningRequired;
        /// <summary>
        /// Chooses which name RenameDaliRealDevice writes: true targets AssignedName, false targets
        /// Name. The constructor starts it as false, and only the UseProjectedName setter changes
        /// it.
        /// </summary>
        private bool m_fUseProjectedName;

        /// <summary>
        /// Created once in the constructor and set to null by DisposeWorker. The busy checks read
        /// this field directly, while the cancel methods use a null-conditional call.
        /// </summary>
        private ILoadDaliRealDevicesFromGatewayWorker m_loadDaliDevicesFromGatewayWorker;
        /// <summary>
        /// Has the same lifecycle as the gateway worker. Its completion handler replaces the cache
        /// content with the loaded list and moves the manager state to Loaded.
        /// </summary>
        private ILoadDaliRealDevicesFromEtsProjectWorker m_loadDaliRealDevicesFromEtsProjectWorker;

        #endregion Fields

        #region Properties

        //
        // Properties (public)
        //
        public bool MultiAssignedDaliRealDeviceExists
        {
            // Computed on every read by scanning the whole cache. It is true as soon as one device
            // has more than one assigned virtual device.
            get => GetMultiAssignedDaliRealDeviceExists();
        }

        public bool IsCommissioningRequired
        {
            // Only SetIsCommissioningRequired changes this flag, and it raises
            // CommissioningRequiredChanged on each real change.
            get => m_fIsCommissioningRequired;
        }

        public bool IsWorkerBusy
        {
            // True while either worker is running, as reported by the two busy checks below.
            get => GetIsWorkerBusy();
        }

        public bool UseProjectedName
        {
            get => m_fUseProjectedName;
            set => m_fUseProjectedName = value;
        }

        #endregion Properties

        #region Events

        //
        // Events (public)
        //
        public event EventHandler<CommissioningRequiredChangedEventArgs> CommissioningRequiredChanged;
        /// <summary>
        /// Raised with the gateway worker's completion arguments unchanged. The gateway path does
        /// not touch the cache in this class.
        /// </summary>
        public event EventHandler<RunWorkerCompletedEventArgs> LoadDaliDevicesFromGatewayCompleteEvent;
        /// <summary>
        /// Carries the gateway worker's progress arguments exactly as the worker reported them.
        /// </summary>
        public event EventHandler<ProgressChangedEventArgs> LoadDaliDevicesFromGatewayProgressChangedEvent;
        /// <summary>
        /// Raised for every property change of a cached device whose handler is registered. It
        /// comes after any save or commissioning update that the property triggers.
        /// </summary>
        public event EventHandler<RealDeviceChangedEventArgs> RealDeviceChanged;

        #endregion Events

        #region Constructors

        public DaliRealDeviceManager(
            ILogger _log,
            IProject _project,
            IDevice _device,
            EnumDaliSystem _eDaliSystem,
            IDatabaseManager _databaseManager
            ) : base(
                _log,
                _project,
                _device,
                _eDaliSystem,
                _databaseManager)
        {
            // Stays null until Init runs. Dispose, and the gateway load, use whatever value is
            // held at that moment.
            m_deviceCommunication = null;

            // Starts false. It becomes true through a device's CommissioningState change, through
            // an invalid project device id event, or through a full recompute.
            m_fIsCommissioningRequired = false;
            m_fUseProjectedName = false;

            // Both workers are created and subscribed here, so their events are routed through
            // this instance from the start. The null guards in the two Init methods make any later
            // call a no-op.
            InitLoadDaliDevicesFromGatewayWorker();
            InitLoadDaliDevicesFromEtsProjectWorker();
        }

        #endregion Constructors

        #region Destructors

        /// <summary>
        /// Runs its teardown only once, guarded by the inherited Disposed flag. Only the explicit
        /// Dispose path (_fDisposing true) detaches handlers and disposes the workers; the
        /// finalizer path goes straight to the base class.
        /// </summary>
        protected override void Dispose(bool _fDisposing)
        {
            // Only proceed when not disposed yet
            if (Disposed)
            {
                return;
            }

            // Dispose all managed resources here, if called from Dispose()
            // as opposed to being called from the finalizer.
            if (_fDisposing)
            {
                // Workers are unsubscribed before they are disposed, so that a late progress or
                // completion event no longer reaches this manager.
                DisposeWorker();

                if (m_deviceCommunication != null)
                {
                    // Detaches the invalid project device id handler from the same DALI system
                    // object it was attached to in Init.
                    UnregisterEventHandlerOfDeviceCommunication(m_deviceCommunication);
                }
            }

            // The base class is called last, after this class has released everything it
            // subscribed to.
            base.Dispose(_fDisposing);
        }

        #endregion Destructors

        #region Methods

        //
        // Methods (private)
        //
        private void DisposeWorker()
        {
            // Each worker is unsubscribed, disposed and set to null. A repeated call then skips
            // it, and the null-conditional cancel methods do nothing for it.
            if (m_loadDaliDevicesFromGatewayWorker != null)
            {
                UnregisterEventHandlerOfLoadDaliDevicesFromGatewayWorker(m_loadDaliDevicesFromGatewayWorker);
                m_loadDaliDevicesFromGatewayWorker.Dispose();
                m_loadDaliDevicesFromGatewayWorker = null;
            }

            if (m_loadDaliRealDevicesFromEtsProjectWorker != null)
            {
                UnregisterEventHandlerOfLoadDaliRealDevicesFromEtsProjectWorker(m_loadDaliRealDevicesFromEtsProjectWorker);
                m_loadDaliRealDevicesFromEtsProjectWorker.Dispose();
                m_loadDaliRealDevicesFromEtsProjectWorker = null;
            }
        }

        //
        // Methods (public)
        //
        public void Init(
            IDeviceCommunication _deviceCommunication
            )
        {
            // A null communication object is rejected, so Init cannot be used to clear the stored
            // one. On success, the handler is attached to the DALI system object matching
            // m_eDaliSystem.
            if (_deviceCommunication == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_deviceCommunication)}' must not be 'null']");
            }

            m_deviceCommunication = _deviceCommunication;

            RegisterEventHandlerOfDeviceCommunication(m_deviceCommunication);
        }

        //
        // Methods (private)
        //
        private void InitLoadDaliDevicesFromGatewayWorker()
        {
            // The guard keeps a second call from replacing a worker that already has handlers
            // attached.
            if (m_loadDaliDevicesFromGatewayWorker != null)
            {
                return;
            }

            // The worker receives the shared log, so its own messages go to the same logger as
            // this manager's.
            m_loadDaliDevicesFromGatewayWorker = new LoadDaliRealDevicesFromGatewayWorker(m_log);
            RegisterEventHandlerOfLoadDaliDevicesFromGatewayWorker(m_loadDaliDevicesFromGatewayWorker);
        }

        private void InitLoadDaliDevicesFromEtsProjectWorker()
        {
            if (m_loadDaliRealDevicesFromEtsProjectWorker != null)
            {
                return;
            }

            m_loadDaliRealDevicesFromEtsProjectWorker = new LoadDaliRealDevicesFromEtsProjectWorker(m_log);
            RegisterEventHandlerOfLoadDaliRealDevicesFromEtsProjectWorker(m_loadDaliRealDevicesFromEtsProjectWorker);
        }

        private void RegisterEventHandlerOfDeviceCommunication(
            IDeviceCommunication _deviceCommunication
            )
        {
            if (_deviceCommunication == null)
            {
                return;
            }

            // Removing first means that repeated registration on the same object leaves exactly
            // one subscription. Removing a handler that was never added has no effect in C#.
            UnregisterEventHandlerOfDeviceCommunication(_deviceCommunication);

            // Only the gateway function object for this manager's DALI system is observed.
            // Detections for other systems do not reach this manager.
            _deviceCommunication.GatewayFunctions.GetDaliSystem(m_eDaliSystem).InvalidProjectDeviceIdDetected += OnGatewayFunctionsDaliSystem_InvalidProjectDeviceIdDetected;
        }

        private void UnregisterEventHandlerOfDeviceCommunication(
            IDeviceCommunication _deviceCommunication
            )
        {
            if (_deviceCommunication == null)
            {
                return;
            }

            _deviceCommunication.GatewayFunctions.GetDaliSystem(m_eDaliSystem).InvalidProjectDeviceIdDetected -= OnGatewayFunctionsDaliSystem_InvalidProjectDeviceIdDetected;
        }

        private void RegisterEventHandlerOfLoadDaliDevicesFromGatewayWorker(
            ILoadDaliRealDevicesFromGatewayWorker _loadDaliDevicesFromGatewayWorker
            )
        {
            if (_loadDaliDevicesFromGatewayWorker == null)
            {
                return;
            }

            // The same remove-then-add pattern keeps each worker handler subscribed at most once.
            UnregisterEventHandlerOfLoadDaliDevicesFromGatewayWorker(_loadDaliDevicesFromGatewayWorker);

            _loadDaliDevicesFromGatewayWorker.CompleteEvent += OnLoadDaliDevicesFromGatewayWorker_CompleteEvent;
            _loadDaliDevicesFromGatewayWorker.ProgressChangedEvent += OnLoadDaliDevicesFromGatewayWorker_ProgressChangedEvent;
            // Both workers send their debug messages to the shared OnDebugMessageEvent handler.
            _loadDaliDevicesFromGatewayWorker.DebugMessageEvent += OnDebugMessageEvent;
        }

        private void UnregisterEventHandlerOfLoadDaliDevicesFromGatewayWorker(
            ILoadDaliRealDevicesFromGatewayWorker _loadDaliDevicesFromGatewayWorker
            )
        {
            if (_loadDaliDevicesFromGatewayWorker == null)
            {
                return;
            }

            _loadDaliDevicesFromGatewayWorker.CompleteEvent -= OnLoadDaliDevicesFromGatewayWorker_CompleteEvent;
            _loadDaliDevicesFromGatewayWorker.ProgressChangedEvent -= OnLoadDaliDevicesFromGatewayWorker_ProgressChangedEvent;
            _loadDaliDevicesFromGatewayWorker.DebugMessageEvent -= OnDebugMessageEvent;
        }

        private void RegisterEventHandlerOfLoadDaliRealDevicesFromEtsProjectWorker(
            ILoadDaliRealDevicesFromEtsProjectWorker _loadDaliRealDevicesFromEtsProjectWorker
            )
        {
            if (_loadDaliRealDevicesFromEtsProjectWorker == null)
            {
                return;
            }

            // Same pattern as for the gateway worker: unsubscribe first, so that a repeated call
            // does not double every event.
            UnregisterEventHandlerOfLoadDaliRealDevicesFromEtsProjectWorker(_loadDaliRealDevicesFromEtsProjectWorker);

            _loadDaliRealDevicesFromEtsProjectWorker.CompleteEvent += OnLoadDaliRealDevicesFromEtsProjectCompleteEvent;
            _loadDaliRealDevicesFromEtsProjectWorker.ProgressChangedEvent += OnLoadDaliRealDevicesFromEtsProjectProgressChangedEvent;
            _loadDaliRealDevicesFromEtsProjectWorker.DebugMessageEvent += OnDebugMessageEvent;
        }

        private void UnregisterEventHandlerOfLoadDaliRealDevicesFromEtsProjectWorker(
            ILoadDaliRealDevicesFromEtsProjectWorker _loadDaliRealDevicesFromEtsProjectWorker
            )
        {
            if (_loadDaliRealDevicesFromEtsProjectWorker == null)
            {
                return;
            }

            _loadDaliRealDevicesFromEtsProjectWorker.CompleteEvent -= OnLoadDaliRealDevicesFromEtsProjectCompleteEvent;
            _loadDaliRealDevicesFromEtsProjectWorker.ProgressChangedEvent -= OnLoadDaliRealDevicesFromEtsProjectProgressChangedEvent;
            _loadDaliRealDevicesFromEtsProjectWorker.DebugMessageEvent -= OnDebugMessageEvent;
        }

        public void DoCancelLoadDaliDevicesFromGateway()
        {
            // The null-conditional call makes a cancel after DisposeWorker do nothing.
            m_loadDaliDevicesFromGatewayWorker?.DoCancel();
        }

        public void DoCancelLoadDaliDevicesFromEtsProject()
        {
            m_loadDaliRealDevicesFromEtsProjectWorker?.DoCancel();
        }

        /// <summary>
        /// Requests cancellation from both workers regardless of their state.
        /// DoCancelWorkerIfIsBusy only asks a worker that reports IsBusy.
        /// </summary>
        public void DoCancelWorker()
        {
            DoCancelLoadDaliDevicesFromGateway();
            DoCancelLoadDaliDevicesFromEtsProject();
        }

        public void DoCancelWorkerIfIsBusy()
        {
            if (IsLoadDaliDevicesFromGatewayWorkerBusy() == true)
            {
                DoCancelLoadDaliDevicesFromGateway();
            }

            if (IsLoadDaliDevicesFromEtsProjectWorkerBusy() == true)
            {
                DoCancelLoadDaliDevicesFromEtsProject();
            }
        }

        /// <summary>
        /// Public, and also the backing method for the IsWorkerBusy property.
        /// </summary>
        public bool GetIsWorkerBusy()
        {
            return (IsLoadDaliDevicesFromGatewayWorkerBusy() || IsLoadDaliDevicesFromEtsProjectWorkerBusy());
        }

        public bool IsLoadDaliDevicesFromGatewayWorkerBusy()
        {
            return m_loadDaliDevicesFromGatewayWorker.IsBusy;
        }

        public bool IsLoadDaliDevicesFromEtsProjectWorkerBusy()
        {
            return m_loadDaliRealDevicesFromEtsProjectWorker.IsBusy;
        }

        public void AddDaliRealDevices(
            List<IDaliRealDevice> _liDaliRealDevices
            )
        {
            // A null list throws ArgumentNullException and an empty list throws ArgumentException.
            // Neither case changes the cache or saves anything.
            if (_liDaliRealDevices == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_liDaliRealDevices)}' must not be 'null']");
            }

            if (_liDaliRealDevices.Count == 0)
            {
                throw new ArgumentException($"Argument is not valid. ['{nameof(_liDaliRealDevices)}' must not be empty]");
            }

            // Add found DALI Real Devices to database
            AddDaliDevicesFromListToCacheAndRegisterPropertyChangedEventForDaliRealDevices(_liDaliRealDevices);

            // Timing uses the difference of two DateTime.Now readings. The debug line right-aligns
            // the milliseconds in 10 characters with the N format: for example, 1234.5 ms prints
            // as "  1,234.50" under a culture that groups digits with commas.
            DateTime dtNow = DateTime.Now;
            m_databaseManager.SaveDaliRealDevicesToDatabase(m_eDaliSystem, _liDaliRealDevices);
            TimeSpan tsRuntime = DateTime.Now - dtNow;
            ShowDebugMsg("Performance Info:");
            ShowDebugMsg("'SaveRealDevicesToDatabase()'   | {0,10:N} [ms]", tsRuntime.TotalMilliseconds);
            ShowDebugMsg(string.Empty);
        }

        /// <summary>
        /// Returns the first cached device, in cache enumeration order, whose AssignedShortAddress
        /// equals the argument, or null if none matches.
        /// </summary>
        public IDaliRealDevice GetDaliRealDeviceFromAssignedShortAddress(
            byte _bShortAddress
            )
        {
            IDaliRealDevice realDeviceToFind = null;

            foreach (IDaliRealDevice realDevice in GetEnumerableOfDaliRealDevices())
            {
                if (realDevice.AssignedShortAddress == _bShortAddress)
                {
                    realDeviceToFind = realDevice;
                    break;
                }
            }

            return realDeviceToFind;
        }

        /// <summary>
        /// Same scan as above but on ShortAddress. The replacement check and the found-device
        /// classification both rely on it returning null when no cached device holds that address.
        /// </summary>
        public IDaliRealDevice GetDaliRealDeviceFromShortAddress(
            byte _bShortAddress
            )
        {
            IDaliRealDevice realDeviceToFind = null;

            foreach (IDaliRealDevice realDevice in GetEnumerableOfDaliRealDevices())
            {
                if (realDevice.ShortAddress == _bShortAddress)
                {
                    realDeviceToFind = realDevice;
                    break;
                }
            }

            return realDeviceToFind;
        }

        /// <summary>
        /// This instance overload checks against the current cache content.
        /// </summary>
        private bool HasRealDeviceWithLongAddress(
            uint _nLongAddress
            )
        {
            return HasRealDeviceWithLongAddress(_nLongAddress, GetEnumerableOfDaliRealDevices());
        }

        /// <summary>
        /// Throws on a null sequence and returns true at the first device with a matching
        /// LongAddress. An empty sequence gives false.
        /// </summary>
        public static bool HasRealDeviceWithLongAddress(
            uint _nLongAddress,
            IEnumerable<IDaliRealDevice> _liDaliRealDevices
            )
        {
            if (_liDaliRealDevices == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_liDaliRealDevices)}' must not be 'null']");
            }

            bool fHasRealDeviceWithLongAddress = false;

            foreach (IDaliRealDevice realDevice in _liDaliRealDevices)
            {
                if (realDevice.LongAddress == _nLongAddress)
                {
                    fHasRealDeviceWithLongAddress = true;
                    break;
                }
            }

            return fHasRealDeviceWithLongAddress;
        }

        /// <summary>
        /// Rebuilds three caller-owned dictionaries in place, each keyed by the device's
        /// GetShortAddressForAssignment value. The ref parameters are never reassigned, so the
        /// caller must pass existing instances; null throws.
        /// </summary>
        public void FillFoundRealDevicesLists(
            ref Dictionary<int, List<EnumDaliDeviceType>> _dicDaliDeviceTypesWithEvgNumber,
            ref Dictionary<int, List<SubInformationOfDaliDeviceType>> _dicSubInfosOfDaliDeviceTypesWithEvgNumber,
            ref Dictionary<int, uint> _dicLongAddressesWithEvgNumber
            )
        {
            m_log.Debug($"Function '{GetType().Name}.{new StackFrame().GetMethod().Name}(...)' Start");

            if (_dicDaliDeviceTypesWithEvgNumber == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_dicDaliDeviceTypesWithEvgNumber)}' must not be 'null']");
            }

            if (_dicSubInfosOfDaliDeviceTypesWithEvgNumber == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_dicSubInfosOfDaliDeviceTypesWithEvgNumber)}' must not be 'null']");
            }

            if (_dicLongAddressesWithEvgNumber == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_dicLongAddressesWithEvgNumber)}' must not be 'null']");
            }

            // All three dictionaries are cleared before filling, so entries from an earlier call
            // do not survive.
            _dicDaliDeviceTypesWithEvgNumber.Clear();
            _dicSubInfosOfDaliDeviceTypesWithEvgNumber.Clear();
            _dicLongAddressesWithEvgNumber.Clear();

            // Ordering by ShortAddress fixes the order in which entries are added. Dictionary.Add
            // throws ArgumentException if two cached devices yield the same key, which leaves the
            // dictionaries partly filled.
            IEnumerable<IDaliRealDevice> enumerableOfDaliRealDevices = GetEnumerableOfDaliRealDevicesOrderByShortAddress();

            foreach (IDaliRealDevice realDevice in enumerableOfDaliRealDevices)
            {
                int nEvgNumber = realDevice.GetShortAddressForAssignment();

                _dicDaliDeviceTypesWithEvgNumber.Add(nEvgNumber, DaliRealDevice.CreateListDaliDeviceTypes(realDevice.DaliDeviceTypeAndSubInfos));
                _dicSubInfosOfDaliDeviceTypesWithEvgNumber.Add(nEvgNumber, DaliRealDevice.CreateListSubInformationOfDaliDeviceTypes(realDevice.DaliDeviceTypeAndSubInfos));
                _dicLongAddressesWithEvgNumber.Add(nEvgNumber, realDevice.LongAddress);
            }

            m_log.Debug($"Function '{GetType().Name}.{new StackFrame().GetMethod().Name}(...)' End");
        }

        /// <summary>
        /// Convenience overload that passes null for all three filters to the filtered overload
        /// below.
        /// </summary>
        public int GetDaliRealDevices(ref List<IDaliRealDevice> _liDaliRealDevices)
        {
            m_log.Debug($"Function '{GetType().Name}.{new StackFrame().GetMethod().Name}(...)' Start");

            CSHelper.CreateOrClearList(ref _liDaliRealDevices);
            int nNumberOfFoundDaliDevices = GetDaliRealDevices(ref _liDaliRealDevices, null, null, null);

            m_log.Debug($"Function '{GetType().Name}.{new StackFrame().GetMethod().Name}(...)' End");

            return nNumberOfFoundDaliDevices;
        }

        public int GetDaliRealDevices(
            ref List<IDaliRealDevice> _liDaliRealDevices,
            bool? _fnIsSelected,
            EnumDaliDeviceState? _enState,
            EnumDaliDeviceCommissioningState? _enCommissioningState
            )
        {
            m_log.Debug($"Function '{GetType().Name}.{new StackFrame().GetMethod().Name}(...)' Start");

            CSHelper.CreateOrClearList(ref _liDaliRealDevices);
            // The returned count is the number of devices appended by the cache scan, which clears
            // the list again itself before filling it.
            int nNumberOfFoundDaliDevices = GetDaliRealDevicesFromCache(ref _liDaliRealDevices, _fnIsSelected, _enState, _enCommissioningState);

            m_log.Debug($"Function '{GetType().Name}.{new StackFrame().GetMethod().Name}(...)' End");

            return nNumberOfFoundDaliDevices;
        }

        /// <summary>
        /// Cast is deferred: each enumeration re-reads the cache at that moment. It throws
        /// InvalidCastException when it reaches an entry that is not an IDaliRealDevice.
        /// </summary>
        public IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevices()
        {
            return GetDaliBaseDevices().Cast<IDaliRealDevice>();
        }

        /// <summary>
        /// Matches through the device's own IsMatchDaliDevice, while GetDaliRealDevicesFromCache
        /// uses the inherited overload that takes the device as an argument. The query is deferred
        /// like the source sequence.
        /// </summary>
        public IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevicesMatch(
            bool? _fnIsSelected,
            EnumDaliDeviceState? _enState,
            EnumDaliDeviceCommissioningState? _enCommissioningState
            )
        {
            IEnumerable<IDaliRealDevice> enumerableOfDaliDevices
                = from realDevice
                  in GetEnumerableOfDaliRealDevices()
                  where realDevice.IsMatchDaliDevice(_fnIsSelected, _enState, _enCommissioningState)
                  select realDevice;
            return enumerableOfDaliDevices;
        }

        /// <summary>
        /// OrderBy is stable, so devices with equal instance numbers keep their cache order.
        /// GetSortedUsedInstanceNumbers builds its list from this ordering.
        /// </summary>
        public IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevicesOrderByInstanceNumber()
        {
            IEnumerable<IDaliRealDevice> enumerableOfDaliDevices
                = from device
                  in GetEnumerableOfDaliRealDevices()
                  orderby device.InstanceNumber
                  select device;
            return enumerableOfDaliDevices;
        }

        public IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevicesOrderByName()
        {
            IEnumerable<IDaliRealDevice> enumerableOfDaliDevices
                = from device
                  in GetEnumerableOfDaliRealDevices()
                  orderby device.Name
                  select device;
            return enumerableOfDaliDevices;
        }

        /// <summary>
        /// Ascending short address order. FillFoundRealDevicesLists relies on it for the order in
        /// which its dictionaries are filled.
        /// </summary>
        public IEnumerable<IDaliRealDevice> GetEnumerableOfDaliRealDevicesOrderByShortAddress()
        {
            IEnumerable<IDaliRealDevice> enumerableOfDaliDevices
                = from device
                  in GetEnumerableOfDaliRealDevices()
                  orderby device.ShortAddress
                  select device;
            return enumerableOfDaliDevices;
        }

        private int GetDaliRealDevicesFromCache(
            ref List<IDaliRealDevice> _liDaliRealDevices,
            bool? _fnIsSelected,
            EnumDaliDeviceState? _enState,
            EnumDaliDeviceCommissioningState? _enCommissioningState
            )
        {
            m_log.Debug($"Function '{GetType().Name}.{new StackFrame().GetMethod().Name}(...)' Start");

            int nNumberOfFoundDaliDevices = 0;

            CSHelper.CreateOrClearList(ref _liDaliRealDevices);

            // Each cached device passing the inherited IsMatchDaliDevice check is appended and
            // counted, so the count equals the list length after the scan.
            foreach (IDaliRealDevice realDevice in GetEnumerableOfDaliRealDevices())
            {
                if (IsMatchDaliDevice(realDevice, _fnIsSelected, _enState, _enCommissioningState) == true)
                {
                    _liDaliRealDevices.Add(realDevice);
                    nNumberOfFoundDaliDevices++;
                }
            }

            m_log.Debug($"Function '{GetType().Name}.{new StackFrame().GetMethod().Name}(...)' End");

            return nNumberOfFoundDaliDevices;
        }

        public int GetSelectedDaliRealDevices(ref List<IDaliRealDevice> _liSelectedDaliRealDevices)
        {
            m_log.Debug($"Function '{GetType().Name}.{new StackFrame().GetMethod().Name}(...)' Start");

            CSHelper.CreateOrClearList(ref _liSelectedDaliRealDevices);
            // Only the selection filter is set (true); state and commissioning state are passed as
            // null.
            int nNumberOfFoundDaliRealDevices = GetDaliRealDevices(ref _liSelectedDaliRealDevices, true, null, null);

            m_log.Debug($"Function '{GetType().Name}.{new StackFrame().GetMethod().Name}(...)' End");

            return nNumberOfFoundDaliRealDevices;
        }

        public void DoLoadDaliDevicesFromGateway(
            IDatabaseManager _databaseManager,
            EnumDaliSystem _eDaliSystem,
            IDaliAssignmentManager _daliAssignmentManager,
            IDaliRealDeviceManager _daliRealDeviceManager,
            bool _fCompatibilityMode,
            bool _fPartialCommissioning,
            bool _fAdaptionBrightness)
        {
            m_log.Debug($"Function '{GetType().Name}.{new StackFrame().GetMethod().Name}(...)' Start");

            // Passes the caller's database manager and DALI system rather than this instance's
            // fields, together with the stored device and communication object. The result comes
            // back through OnLoadDaliDevicesFromGatewayWorker_CompleteEvent.
            m_loadDaliDevicesFromGatewayWorker.DoLoadDaliRealDevicesFromGateway(
                m_device,
                _databaseManager,
                m_deviceCommunication,
                _eDaliSystem,
                _daliAssignmentManager,
                _daliRealDeviceManager,
                _fCompatibilityMode,
                _fPartialCommissioning,
                _fAdaptionBrightness);

            m_log.Debug($"Function '{GetType().Name}.{new StackFrame().GetMethod().Name}(...)' End");
        }

        public void DoLoadRealDaliDevicesFromEtsProject()
        {
            // Resetting to Unknown means the completion handler forwards the completion only after
            // a successful cache fill has set the state back to Loaded.
            m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Unknown;

            DoLoadDaliRealDevicesFromEtsProject(m_eDaliSystem);
        }

        private void DoLoadDaliRealDevicesFromEtsProject(
            EnumDaliSystem _eDaliSystem
            )
        {
            m_log.Debug($"Function '{GetType().Name}.{new StackFrame().GetMethod().Name}(...)' Start");

            // The worker arguments carry this manager's database manager and the given system. The
            // call returns after handing them to the asynchronous load.
            LoadDaliRealDevicesFromEtsProjectWorkerArgs workerArgs = new LoadDaliRealDevicesFromEtsProjectWorkerArgs(m_databaseManager, _eDaliSystem);
            m_loadDaliRealDevicesFromEtsProjectWorker.DoLoadDaliRealDevicesFromEtsProjectAsync(workerArgs);

            m_log.Debug($"Function '{GetType().Name}.{new StackFrame().GetMethod().Name}(...)' End");
        }

        //
        // Methods (protected)
        //
        protected void OnLoadDaliDevicesFromGatewayWorker_CompleteEvent(
            object sender,
            RunWorkerCompletedEventArgs e)
        {
            // Forwarded unchanged; the gateway completion does not update the cache or the manager
            // state here.
            FireLoadDaliDevicesFromGatewayCompleteEvent(e);
        }

        protected void OnLoadDaliDevicesFromGatewayWorker_ProgressChangedEvent(
            object sender,
            ProgressChangedEventArgs e)
        {
            FireLoadDaliDevicesFromGatewayProgressChangedEvent(e);
        }

        //
        // Methods (private)
        //
        private void OnLoadDaliRealDevicesFromEtsProjectCompleteEvent(
            object sender,
            RunWorkerCompletedEventArgs e
            )
        {
            // Error is checked before Cancelled, and either one leaves the state Unknown. The
            // Loaded check at the end then suppresses the completion event, so subscribers receive
            // none for a failed or cancelled load.
            if (e.Error != null)
            {
                m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Unknown;
            }
            else if (e.Cancelled == true)
            {
                m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Unknown;
            }
            else
            {
                // On success, the worker's Result is read as
                // LoadDaliRealDevicesFromEtsProjectWorkerResult, and its device list drives both
                // the logging and the cache fill.
                LoadDaliRealDevicesFromEtsProjectWorkerResult workerResult = e.Result as LoadDaliRealDevicesFromEtsProjectWorkerResult;

                string s = String.Format("Real DALI devices loaded [{0}]:", workerResult.DaliRealDevices.Count);
                LogInfoMsg(s);

                if (m_log.IsDebugEnabled)
                {
                    foreach (IDaliRealDevice realDevice in workerResult.DaliRealDevices)
                    {
                        // The hex formats pad the values: for example, short address 5 prints as
                        // "0x05" and long address 0x1A2B prints as "0x001A2B".
                        LogDebugMsg("  No.: {0,2}, Name: {1}, SA: 0x{2:X2}, LA: 0x{3:X6}, Comm.State: {4}", realDevice.InstanceNumber, realDevice.Name, realDevice.ShortAddress, realDevice.LongAddress, realDevice.CommissioningState.ToString());
                    }

                    ShowDebugMsgNewLine();
                }

                // Replaces the whole cache content with the loaded list. It ends with the state
                // set to Loaded, which lets the check below pass.
                FillDaliDevicesCacheWithDaliDevicesFromListAndRegisterPropertyChangedEventForDaliRealDevices(workerResult.DaliRealDevices);
            }

            // Check if state is loaded
            if (m_eDaliDeviceManagerState == EnumDaliDeviceManagerState.Loaded)
            {
                // The original completion arguments are forwarded, so subscribers can read the
                // same Result as this handler.
                FireLoadDaliDevicesFromEtsProjectCompleteEvent(e);
            }
        }

        private void OnLoadDaliRealDevicesFromEtsProjectProgressChangedEvent(
            object sender,
            ProgressChangedEventArgs e
            )
        {
            // Each progress report marks the manager as loading before it is passed on.
            m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Loading;

            FireLoadDaliDevicesFromEtsProjectProgressChangedEvent(e);
        }

        private void AddDaliDevicesFromListToCacheAndRegisterPropertyChangedEventForDaliRealDevices(
            List<IDaliRealDevice> _liDaliRealDevices
            )
        {
            // The state is Loading only while the cache is updated and the handlers are
            // registered. It is always set to Loaded afterwards, even if the cache was Unknown
            // before.
            m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Loading;

            m_daliDevicesCache.AddDaliDevicesFromListToCache(_liDaliRealDevices);
            RegisterPropertyChangedEventForDaliRealDevices(_liDaliRealDevices);

            m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Loaded;
        }

        private void FillDaliDevicesCacheWithDaliDevicesFromListAndRegisterPropertyChangedEventForDaliRealDevices(
            List<IDaliRealDevice> _liDaliRealDevices
            )
        {
            m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Loading;

            // Handlers are removed from the old cache content first, so that devices dropped by
            // the fill no longer trigger saves. Registration afterwards uses what the cache now
            // holds rather than the input list.
            UnregisterPropertyChangedEventForDaliRealDevices(m_daliDevicesCache.GetDaliRealDevices());
            m_daliDevicesCache.FillDaliDevicesCacheWithDaliDevicesFromList(_liDaliRealDevices);
            RegisterPropertyChangedEventForDaliRealDevices(m_daliDevicesCache.GetDaliRealDevices());

            m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Loaded;
        }

        private bool RemoveDaliRealDeviceFromCacheAndUnregisterPropertyChangedEvent(IDaliRealDevice _realDevice)
        {
            // Only a device that the cache actually removed is detached, zeroed and saved. For any
            // other device the method returns false and changes nothing.
            bool fRealDeviceRemoved = m_daliDevicesCache.RemoveDaliDevice(_realDevice);

            if (fRealDeviceRemoved == true)
            {
                // The handler is detached before ShortAddress is set to 0, so that change does not
                // raise RealDeviceChanged. The explicit save that follows then writes the zero
                // short address.
                UnregisterPropertyChangedEventForDaliRealDevice(_realDevice);

                // Remove ShortAddress to ensure that DALI EVG ins't part of DALI system anymore
                _realDevice.ShortAddress = 0;
                SaveDaliRealDevice(_realDevice);
            }

            return fRealDeviceRemoved;
        }

        private void RegisterPropertyChangedEventForDaliRealDevices(
            IEnumerable<IDaliRealDevice> _liDaliRealDevices
            )
        {
            foreach (IDaliRealDevice realDevice in _liDaliRealDevices)
            {
                RegisterPropertyChangedEventForDaliRealDevice(realDevice);
            }
        }

        private void RegisterPropertyChangedEventForDaliRealDevice(
            IDaliRealDevice _realDevice
            )
        {
            // Clean before (if for example the fitting of the DALI real device device is changed repeatedly)
            UnregisterPropertyChangedEventForDaliRealDevice(_realDevice);

            // Together with the removal just before it, this keeps at most one subscription of the
            // handler per device.
            _realDevice.PropertyChanged += OnDaliRealDevice_PropertyChanged;
        }

        private void UnregisterPropertyChangedEventForDaliRealDevices(
            IEnumerable<IDaliRealDevice> _liDaliRealDevices
            )
        {
            foreach (IDaliRealDevice realDevice in _liDaliRealDevices)
            {
                UnregisterPropertyChangedEventForDaliRealDevice(realDevice);
            }
        }

        private void UnregisterPropertyChangedEventForDaliRealDevice(
            IDaliRealDevice _realDevice
            )
        {
            // Removing a handler that is not attached has no effect, so this is called freely
            // before every registration.
            _realDevice.PropertyChanged -= OnDaliRealDevice_PropertyChanged;
        }

        // used in 'FilterExistingAndNewDaliRealDevices()' only.
        private void FilterExistingAndNewDaliRealDevice(
            IDaliRealDevice _foundDaliRealDevice,
            ref List<IDaliRealDevice> _liChangedDaliRealDevices,
            ref List<IDaliRealDevice> _liExistingDaliRealDevices,
            ref List<IDaliRealDevice> _liNewDaliRealDevices
            )
        {
            // Classification order: a cached device with the same LongAddress means existing;
            // otherwise a cached device with the same ShortAddress means changed; otherwise the
            // device is new. Example: found SA 4 / LA 0x000123, no cached LA match, cached device
            // at SA 4 → changed.
            uint nLongAddress = _foundDaliRealDevice.LongAddress;
            bool fDaliRealDeviceRecognized = HasRealDeviceWithLongAddress(nLongAddress);

            // Check for same knx device (via LongAddress)
            // If LongAddress found it is an existing knx device, otherwise possible other checks are necessary to determine if its a new device or an existing device
            if (fDaliRealDeviceRecognized == true)
            {
                _liExistingDaliRealDevices.Add(_foundDaliRealDevice);
            }
            else
            {
                // Check for same knx device (via ShortAddress)
                byte bShortAdresse = _foundDaliRealDevice.ShortAddress;
                IDaliRealDevice realDevice = GetDaliRealDeviceFromShortAddress(bShortAdresse);

                // If ShortAddress for device found it is an changed knx device, otherwise it is a new device
                if (realDevice != null)
                {
                    _liChangedDaliRealDevices.Add(_foundDaliRealDevice);
                }
                else
                {
                    _liNewDaliRealDevices.Add(_foundDaliRealDevice);
                }
            }
        }

        public void FilterExistingAndNewDaliRealDevices(
            List<IDaliRealDevice> _liAllFoundDaliRealDevices,
            int _nNumberOfNewFoundDaliRealDevices,
            ref List<IDaliRealDevice> _liChangedDaliRealDevices,
            ref List<IDaliRealDevice> _liExistingDaliRealDevices,
            ref List<IDaliRealDevice> _liNewDaliRealDevices)
        {
            // The three output lists are reset first. They then receive the found device objects
            // themselves, never the cached ones they were matched against.
            CSHelper.CreateOrClearList(ref _liChangedDaliRealDevices);
            CSHelper.CreateOrClearList(ref _liExistingDaliRealDevices);
            CSHelper.CreateOrClearList(ref _liNewDaliRealDevices);

            foreach (IDaliRealDevice foundDaliRealDevice in _liAllFoundDaliRealDevices)
            {
                FilterExistingAndNewDaliRealDevice(foundDaliRealDevice,
                                                   ref _liChangedDaliRealDevices,
                                                   ref _liExistingDaliRealDevices,
                                                   ref _liNewDaliRealDevices);
            }

            // Devices classified as new beyond the count the caller expected are reported.
            // Example: 5 classified as new, 3 expected → warning for 2; zero or a negative
            // difference logs nothing.
            int nNumberOfUnclearDeviceInformations = _liNewDaliRealDevices.Count - _nNumberOfNewFoundDaliRealDevices;
            if (nNumberOfUnclearDeviceInformations > 0)
            {
                string s = string.Format("Undetermined real DALI devices added as new device [{0}]", nNumberOfUnclearDeviceInformations);
                LogWarningMsg(s);
            }
        }

        public void InitNewDaliRealDevices(
            List<IDaliRealDevice> _liDaliRealDevices
            )
        {
            // All numbers are obtained before any device is touched, so an overflow exception
            // leaves every device in the list unchanged.
            List<uint> liNextFreeInstanceNumbers = GetNextFreeInstanceNumbers(_liDaliRealDevices.Count);

            int nIndex = 0;

            foreach (IDaliRealDevice newRealDevice in _liDaliRealDevices)
            {
                // First available/unused number 
                uint nInstanceNumber = liNextFreeInstanceNumbers.ElementAt(nIndex);

                // Devices receive the free numbers in ascending order, in list order. Name and
                // AssignedName are set to the same generated text.
                newRealDevice.InstanceNumber = nInstanceNumber;

                string sName = CreateNameForDaliRealDevice(nInstanceNumber);
                newRealDevice.Name = sName;
                newRealDevice.AssignedName = sName;

                nIndex++;
            }
        }

        /// <summary>
        /// Joins the resource base name, a space and the number; for example, instance 7 gives the
        /// base name followed by " 7".
        /// </summary>
        public static string CreateNameForDaliRealDevice(
            uint _nInstanceNumber
            )
        {
            return $"{Resources.sEvgBaseName} {_nInstanceNumber}";
        }

        private bool GetMultiAssignedDaliRealDeviceExists()
        {
            bool fMultiAssignedNummerExists = false;

            foreach (IDaliRealDevice realDevice in GetEnumerableOfDaliRealDevices())
            {
                // A count above 1 means a device is assigned to several virtual devices. The scan
                // stops at the first one found.
                if (realDevice.CountAssignedVirtualDevices > 1)
                {
                    fMultiAssignedNummerExists = true;
                    break;
                }
            }

            return fMultiAssignedNummerExists;
        }

        /// <summary>
        /// First checks capacity: used numbers plus requested numbers must not exceed
        /// nDALI_EVGS_MAX. Then it scans from nINSTANCE_NUMBER_MIN to nINSTANCE_NUMBER_MAX,
        /// collecting unused numbers until enough are found. Example: used {1,2,4}, count 2 →
        /// [3,5].
        /// </summary>
        private List<uint> GetNextFreeInstanceNumbers(
            int _nCount
            )
        {
            List<uint> liUnusedInstanceNumbers = new List<uint>();

            List<uint> sortedInstanceNumbers = GetSortedUsedInstanceNumbers();

            // Check: Is there an overflow of DALI EVGs?
            if (sortedInstanceNumbers.Count + _nCount <= DaliConst.nDALI_EVGS_MAX)
            {
                // Search for free instance numbers
                // ETS starts with 1
                for (uint nInstanceNumber = DaliConst.nINSTANCE_NUMBER_MIN; nInstanceNumber <= DaliConst.nINSTANCE_NUMBER_MAX; nInstanceNumber++)
                {
                    // Contains is a linear search, so the sort order of the list is not used by
                    // the lookup.
                    bool fInstanceNumberFound = sortedInstanceNumbers.Contains(nInstanceNumber);

                    if (fInstanceNumberFound == false)
                    {
                        liUnusedInstanceNumbers.Add(nInstanceNumber);

                        if (liUnusedInstanceNumbers.Count == _nCount)
                        {
                            break;
                        }
                    }
                }
            }

            // Covers both a failed capacity check, where the list stays empty, and a scan that ran
            // out of free numbers. Both are logged before the OverflowException is thrown.
            if (liUnusedInstanceNumbers.Count < _nCount)
            {
                // No instance number free
                string s = $"Overflow. [To many instance numbers]";
                LogErrorMsg(s);

                throw new OverflowException(s);
            }

            return liUnusedInstanceNumbers;
        }

        private List<uint> GetSortedUsedInstanceNumbers()
        {
            List<uint> lUsedInstanceNumbers = new List<uint>();

            IEnumerable<IDaliRealDevice> enumerableOfDaliRealDevicesOrderByInstanceNumber = GetEnumerableOfDaliRealDevicesOrderByInstanceNumber();

            foreach (IDaliRealDevice realDevice in enumerableOfDaliRealDevicesOrderByInstanceNumber)
            {
                // Duplicate instance numbers in the cache are kept, so they count twice in the
                // capacity check.
                lUsedInstanceNumbers.Add(realDevice.InstanceNumber);
            }

            return lUsedInstanceNumbers;
        }

        private void OnDaliRealDevice_PropertyChanged(
            object sender,
            PropertyChangedEventArgs e)
        {
            // Senders that are not real DALI devices are ignored, and no RealDeviceChanged is
            // raised for them.
            IDaliRealDevice realDevice = sender as IDaliRealDevice;

            if (realDevice == null)
            {
                return;
            }

            // Which property throws the event?
            if (e.PropertyName == nameof(IDaliRealDevice.Name))
            {
                // A Name or AssignedName change is written to the database at once for this one
                // device.
                SaveDaliRealDevice(realDevice);
            }
            else if (e.PropertyName == nameof(IDaliRealDevice.AssignedName))
            {
                SaveDaliRealDevice(realDevice);
            }
            else if (e.PropertyName == nameof(IDaliRealDevice.CommissioningState))
            {
                // The sender's own state wins without a scan. Otherwise the whole cache is
                // checked: for example, a device leaving the required state while another still
                // requires commissioning keeps the flag true.
                bool fIsCommissioningRequired = realDevice.CommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioningRequired || CheckAllDaliRealDevicesForRequiredCommissioning();
                SetIsCommissioningRequired(fIsCommissioningRequired);
            }

            // Raised for every property change, including properties that have no branch above.
            FireEventRealDeviceChanged(realDevice, e);
        }

        private void OnGatewayFunctionsDaliSystem_InvalidProjectDeviceIdDetected(
            object sender,
            InvalidProjectDeviceIdDetectedEventArgs e)
        {
            // Real DALI devices has Invalid ProjectDeviceId (->Error) or Default ProjectDeviceId (Ets program mode) and must be re-commissioned than
            const bool fIsCommissioningRequired = true;
            // Any detection sets the flag to true. Only a later recompute, such as
            // CheckAllDaliRealDevicesForRequiredCommissioningAndSetFlag or a CommissioningState
            // change, can clear it again.
            SetIsCommissioningRequired(fIsCommissioningRequired);
        }

        public void CheckAllDaliRealDevicesForRequiredCommissioningAndSetFlag()
        {
            // Output: m_fIsCommissioningRequired
            bool fIsCommissioningRequired = CheckAllDaliRealDevicesForRequiredCommissioning();
            SetIsCommissioningRequired(fIsCommissioningRequired);
        }

        private bool CheckAllDaliRealDevicesForRequiredCommissioning()
        {
            var liDaliRealDevices = new List<IDaliRealDevice>();
            // Uses the unfiltered overload to get a fresh list of every cached device.
            GetDaliRealDevices(ref liDaliRealDevices);

            bool fIsCommissioningRequired = IsCommissioningRequiredForAnyDaliRealDevice(liDaliRealDevices);

            return fIsCommissioningRequired;
        }

        /// <summary>
        /// Returns true only when the long addresses differ and DaliHelper reports equal device
        /// type lists, meaning a different device of the same kind. Either argument being null
        /// throws, and every call logs an info line.
        /// </summary>
        private bool CheckDaliRealDevicesForSameDate(
            IDaliRealDevice _daliRealDevice1,
            IDaliRealDevice _daliRealDevice2)
        {
            if (_daliRealDevice1 == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliRealDevice1)}' must not be 'null']");
            }

            if (_daliRealDevice2 == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliRealDevice2)}' must not be 'null']");
            }

            var s = string.Format("Check real DALI device for same short address and device type");
            LogInfoMsg(s);

            bool fSameDaliRealDevice = false;

            uint nLongAdress = _daliRealDevice2.LongAddress;
            List<IDaliDeviceTypeAndSubInfo> liDaliDeviceTypeAndSubInfos = _daliRealDevice2.DaliDeviceTypeAndSubInfos;

            if ((nLongAdress != _daliRealDevice1.LongAddress) &&
                (DaliHelper.ListsOfDaliDeviceTypeAndSubInfosAreEqual(liDaliDeviceTypeAndSubInfos, _daliRealDevice1.DaliDeviceTypeAndSubInfos) == true))
            {
                fSameDaliRealDevice = true;
            }

            return fSameDaliRealDevice;
        }

        /// <summary>
        /// Looks up the cached device with the same short address. If it counts as the same kind
        /// with a new long address, the cached LongAddress is overwritten, logged and saved.
        /// Example: cached SA 0x03 / LA 0x00AB12, found LA 0x00CD34 with equal types → cached LA
        /// becomes 0x00CD34, returns true.
        /// </summary>
        public bool CheckAndCorrectReplacedDaliRealDevice(
            IDaliRealDevice _daliRealDeviceToCheck)
        {
            if (_daliRealDeviceToCheck == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliRealDeviceToCheck)}' must not be 'null']");
            }

            var s = string.Format("Check and correct replaced real DALI device");
            LogInfoMsg(s);

            bool fDaliRealDeviceReplaced = false;

            byte bShortAddress = _daliRealDeviceToCheck.ShortAddress;

            // Get real DALI device with same short address
            IDaliRealDevice realDeviceBase = GetDaliRealDeviceFromShortAddress(bShortAddress);

            // Replacement of device (with same short address), dependent on device type?
            // (Note: ShortAddress can't be used alone, because its possible, that a device with same short address length was replaced (gw import))
            if (realDeviceBase != null)
            {
                bool fSameDaliRealDevice = CheckDaliRealDevicesForSameDate(realDeviceBase, _daliRealDeviceToCheck);

                if (fSameDaliRealDevice == true)
                {
                    uint nLongAdress = _daliRealDeviceToCheck.LongAddress;
                    uint nOldLongAdress = realDeviceBase.LongAddress;

                    // Overwrite new device
                    realDeviceBase.LongAddress = nLongAdress;

                    s = string.Format("Correct replaced real DALI device (SA: 0x{0:X2}, LA: 0x{1:X6} replaced by 0x{2:X6})", bShortAddress, nOldLongAdress, nLongAdress);
                    LogInfoMsg(s);

                    // Saves the cached device object, not the checked one, because the cached
                    // object now carries the corrected long address.
                    SaveDaliRealDevice(realDeviceBase);
                    fDaliRealDeviceReplaced = true;
                }
            }

            return fDaliRealDeviceReplaced;
        }

        private bool IsCommissioningRequiredForAnyDaliRealDevice(
            List<IDaliRealDevice> _liDaliRealDevices
            )
        {
            // An empty list gives false. The scan stops at the first device in the
            // dcsCommissioningRequired state.
            bool fIsCommissioningRequired = false;

            foreach (IDaliRealDevice realDevice in _liDaliRealDevices)
            {
                if (realDevice.CommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioningRequired)
                {
                    fIsCommissioningRequired = true;
                    break;
                }
            }

            return fIsCommissioningRequired;
        }

        private void SetIsCommissioningRequired(
            bool _fIsCommissioningRequired
            )
        {
            // The event is raised only on a real change, so repeated detections with the same
            // value notify subscribers once.
            if (m_fIsCommissioningRequired != _fIsCommissioningRequired)
            {
                m_fIsCommissioningRequired = _fIsCommissioningRequired;

                FireCommissioningRequiredChangedEvent(_fIsCommissioningRequired);
            }
        }

        /// <summary>
        /// Public: calling it directly raises the event without changing the stored flag.
        /// </summary>
        public void FireCommissioningRequiredChangedEvent(bool _fIsCommissioningRequired)
        {
            CommissioningRequiredChangedEventArgs args = new CommissioningRequiredChangedEventArgs(m_eDaliSystem, _fIsCommissioningRequired);
            CommissioningRequiredChanged?.Invoke(this, args);
        }

        private void FireEventRealDeviceChanged(
            IDaliRealDevice _daliRealDevice,
            PropertyChangedEventArgs _propertyChangedEventArgs = null
            )
        {
            RealDeviceChangedEventArgs args = new RealDeviceChangedEventArgs(_daliRealDevice, _propertyChangedEventArgs);
            RealDeviceChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Fires the event 'LoadDaliDevicesFromGatewayComplete'.
        /// </summary>
        /// <param name="e"></param>
        protected void FireLoadDaliDevicesFromGatewayCompleteEvent(
            RunWorkerCompletedEventArgs e)
        {
            LoadDaliDevicesFromGatewayCompleteEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Fires the event 'LoadDaliDevicesFromGatewayProgressChanged'.
        /// </summary>
        /// <param name="e"></param>
        protected void FireLoadDaliDevicesFromGatewayProgressChangedEvent(
            ProgressChangedEventArgs e)
        {
            LoadDaliDevicesFromGatewayProgressChangedEvent?.Invoke(this, e);
        }

        public bool CanRemoveAllSelectedDaliRealDevices()
        {
            // No selection gives false. Otherwise the result is true only if every selected device
            // is also not assigned, judged by comparing the two counts.
            bool fCanRemoveAllRealDevices = false;

            int nNumberOfSelectedDaliRealDevices = CountSelectedDaliDevices();

            if (nNumberOfSelectedDaliRealDevices > 0)
            {
                List<IDaliRealDevice> liSelectedRealDevices = new List<IDaliRealDevice>();
                int nNumberOfDaliRealDevices = GetSelectedNotAssignedDaliRealDevices(ref liSelectedRealDevices);

                if (nNumberOfSelectedDaliRealDevices == nNumberOfDaliRealDevices)
                {
                    fCanRemoveAllRealDevices = true;
                }
            }

            return fCanRemoveAllRealDevices;
        }

        /// <summary>
        /// Real DALI devices (DaliDeviceBase) with not existing InstanceNumbers must not removed (e.g.: 0 or > 64), because otherwise the application enters an indefinite loop.
        /// </summary>
        public void RemoveAllDaliRealDevices()
        {
            List<IDaliRealDevice> liRealDevices = new List<IDaliRealDevice>();
            GetDaliRealDevices(ref liRealDevices);
            // The count is taken before removal. Assigned devices are skipped rather than removed,
            // so any assigned device makes the counts differ.
            int nNumberOfDaliRealDevicesBefore = liRealDevices.Count;

            // Real DALI devices (DaliDeviceBase) with not existing InstanceNumbers must not removed (e.g.: 0 or > 64), because otherwise the application enters an indefinite loop.
            int nNumberOfDaliRealDevicesRemoved = RemoveNotAssignedDaliRealDevices(liRealDevices);
            if (nNumberOfDaliRealDevicesBefore != nNumberOfDaliRealDevicesRemoved)
            {
                // The devices that could be removed are already gone from the cache and saved when
                // this exception is thrown.
                throw new Exception("Error: Couldn't remove all DALI EVGs (Check assignments!)");
            }
        }

        /// <summary>
        /// Real DALI devices (DaliDeviceBase) with not existing InstanceNumbers must not removed (e.g.: 0 or > 64), because otherwise the application enters an indefinite loop.
        /// </summary>
        public int RemoveAllSelectedNotAssignedDaliRealDevices()
        {
            List<IDaliRealDevice> liRealDevices = new List<IDaliRealDevice>();
            // Only devices that are both selected and in the dsNotAssigned state are collected.
            // The count of actual removals is returned.
            GetSelectedNotAssignedDaliRealDevices(ref liRealDevices);

            // Real DALI devices (DaliDeviceBase) with not existing InstanceNumbers must not removed (e.g.: 0 or > 64), because otherwise the application enters an indefinite loop.
            return RemoveNotAssignedDaliRealDevices(liRealDevices);
        }

        public bool RemoveNotAssignedDaliRealDevice(IDaliRealDevice _daliRealDevice)
        {
            // Can't delete if already assigned.
            if (_daliRealDevice.IsAssigned == true)
            {
                // An assigned device is left in the cache unchanged and reported as not removed.
                return false;
            }

            // True is returned for any device that is not assigned, whether or not the cache held
            // it, because the removal result is not checked here.
            RemoveDaliRealDeviceFromCacheAndUnregisterPropertyChangedEvent(_daliRealDevice);

            return true;
        }

        public int RemoveNotAssignedDaliRealDevices(List<IDaliRealDevice> _liDaliRealDevices)
        {
            int nNumberOfRemovedDaliRealDevices = 0;

            foreach (IDaliRealDevice daliRealDevice in _liDaliRealDevices)
            {
                // Only successful removals are counted, so the result can be lower than the list
                // size.
                if (RemoveNotAssignedDaliRealDevice(daliRealDevice) == true)
                {
                    nNumberOfRemovedDaliRealDevices++;
                }
            }

            return nNumberOfRemovedDaliRealDevices;
        }

        public string RenameDaliRealDevice(IDaliRealDevice _daliRealDevice, string _sName)
        {
            if (_daliRealDevice == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliRealDevice)}' must not be 'null']");
            }

            string sTextRenamed;

            // UseProjectedName selects the target property. Both paths shorten the text to a byte
            // limit read from the device parameters and return the text actually stored.
            if (UseProjectedName == true)
            {
                sTextRenamed = RenameDaliRealDeviceAssignedName(_daliRealDevice, _sName);
            }
            else
            {
                sTextRenamed = RenameDaliRealDeviceName(_daliRealDevice, _sName);
            }

            return sTextRenamed;
        }

        private string RenameDaliRealDeviceAssignedName(IDaliRealDevice _daliRealDevice, string _sName)
        {
            string sTextRenamed = _sName;

            // The limit is looked up on every call from the database device parameters, using the
            // device's instance number.
            long nLastAssignedNameMaxSizeInByte = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliRealDevices.GetRealDevice(_daliRealDevice.InstanceNumber).GetAssignedNameMaxSizeInByte();
            // Length is measured in UTF-8 bytes, not characters. For example, "Küchenlicht" has 11
            // characters but 12 bytes, because ü takes 2, so a 10-byte limit shortens it.
            if (CSHelper.GetUtf8ByteLengthFromString(_sName) > nLastAssignedNameMaxSizeInByte)
            {
                sTextRenamed = CSHelper.ShortenTextToUtf8ByteLength(_sName, (int)nLastAssignedNameMaxSizeInByte);
            }

            // Setting AssignedName triggers OnDaliRealDevice_PropertyChanged, and with it a save,
            // if this manager's handler is attached to the device.
            _daliRealDevice.AssignedName = sTextRenamed;

            return sTextRenamed;
        }

        private string RenameDaliRealDeviceName(IDaliRealDevice _daliRealDevice, string _sName)
        {
            string sTextRenamed = _sName;

            long nLastNameMaxSizeInByte = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliRealDevices.GetRealDevice(_daliRealDevice.InstanceNumber).GetNameMaxSizeInByte();
            if (CSHelper.GetUtf8ByteLengthFromString(_sName) > nLastNameMaxSizeInByte)
            {
                sTextRenamed = CSHelper.ShortenTextToUtf8ByteLength(_sName, (int)nLastNameMaxSizeInByte);
            }

            // As with AssignedName, a registered handler turns this assignment into a database
            // save and a RealDeviceChanged event.
            _daliRealDevice.Name = sTextRenamed;

            return sTextRenamed;
        }

        private int GetSelectedNotAssignedDaliRealDevices(ref List<IDaliRealDevice> _liSelectedNotAssignedDevices)
        {
            // Selected (true) and dsNotAssigned; the commissioning state is passed as null.
            return GetDaliRealDevices(ref _liSelectedNotAssignedDevices, true, EnumDaliDeviceState.dsNotAssigned, null);
        }

        public void SaveDaliRealDevice(
            IDaliRealDevice _realDevice
            )
        {
            // The device name is quoted in the debug line, so that an empty or padded name stays
            // visible.
            string s = $"\"{_realDevice.Name}\"";
            LogDebugMsg($"Function '{GetType().Name}.{new StackFrame().GetMethod().Name}({s})' called");

            // Writes one device for this manager's DALI system. It is called from the property
            // handler, from cache removal and from the replacement correction.
            m_databaseManager.SaveDaliRealDeviceToDatabase(m_eDaliSystem, _realDevice);
        }
        #endregion Methods
    }
}
