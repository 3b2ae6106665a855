/*
 * Links the real DALI devices found on a gateway to the project's virtual devices (DALI groups,
 * single devices and the real-device containers inside groups), and keeps both sides and the
 * stored device parameters consistent. The constructor subscribes to the real-device and
 * virtual-device managers and to a commissioning worker, and mostly forwards their events. When
 * both managers report Loaded after a project load, one handler reconciles the stored group
 * tables, empty containers and single-device assignments against the loaded real devices, then
 * raises LoadDaliDevicesCompleteEvent. Assign and de-assign methods check compatibility and
 * short-address availability, update both sides of a link and persist them through the managers'
 * Save methods. The commissioning methods copy commissioning states and addresses into the device
 * parameters of the DALI system chosen at construction.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Helper;
using ComparableDaliRealDevice = Dratalix.CS.DaliGwDca.Helper.ComparableDaliRealDevice;

using Dratalix.Knx.Ets.Sdk.Project;

#endregion

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// DALI assignment manager
    /// </summary>
    public class DaliAssignmentManager : DisposableBase, IDaliAssignmentManager, IHasBackgroundWorker, Events.ICanFireAssignmentChanged, ICanFireDebugMsgEvent
    {
        #region Constants

        /// <summary>
        /// Message format used by CorrectShortAddressesOfNotAssignedDaliRealDevices when fewer free
        /// short addresses remain than conflicting ones need; {0} receives the number of short
        /// addresses that needed a new value.
        /// </summary>
        public const string sFORMAT_INVALID_OPERATION_ERROR_CORRECTING_SHORT_ADDRESSES = "Incorrect function call. [Can't correct short addresses. Not enough free short addresses found! (Number of needed short addresses: {0})]";

        private const string sINDENT = "  ";

        #endregion

        #region Variables

        /// <summary>
        /// Non-null once the constructor has run; every LogDebugMsg, LogErrorMsg and LogWarningMsg
        /// call writes through it, and its IsDebugEnabled flag decides whether the full device dump
        /// runs after a project load.
        /// </summary>
        private ILogger m_log;

        private readonly IProject m_project;

        /// <summary>
        /// Handed to the commissioning worker by DoCommissioning together with the database manager
        /// and the DALI system.
        /// </summary>
        private IDevice m_device;

        /// <summary>
        /// Picks which DALI system's parameters GetDaliSystem returns everywhere in this class; its
        /// numeric value also forms the prefix of every log line.
        /// </summary>
        protected EnumDaliSystem m_eDaliSystem;

        /// <summary>
        /// Its DeviceParameters is the store behind all reads and writes of group tables, empty
        /// containers, single devices, real devices and commissioning data.
        /// </summary>
        protected IDatabaseManager m_databaseManager;

        private IDeviceCommunication m_deviceCommunication;

        /// <summary>
        /// Replacing this manager through the VirtualDeviceManager setter does not move the event
        /// subscriptions made in the constructor, so the new instance's load-complete event reaches
        /// no handler here.
        /// </summary>
        private IDaliVirtualDeviceManager m_virtualDeviceManager;

        /// <summary>
        /// The RealDeviceManager setter can replace or null this field;
        /// IsLoadDaliDevicesFromGatewayWorkerBusy and DoCancelLoadDaliDevicesFromGateway check for
        /// null, while the other methods use it unchecked.
        /// </summary>
        private IDaliRealDeviceManager m_realDeviceManager;

        /// <summary>
        /// Created once by InitCommissionDaliDevicesWorker during construction; its events are
        /// relayed through CommissionDaliDevicesCompleteEvent,
        /// CommissionDaliDevicesProgressChangedEvent and DebugMessageEvent.
        /// </summary>
        private ICommissionDaliDevicesWorker m_commissionDaliDevicesWorker;

        #endregion

        #region Events

        /// <summary>
        /// Raised by AssignRealDevicesToDaliGroup, AssignRealToSingleDevice and
        /// AssignRealDeviceToContainer after saving; the de-assign methods and the load
        /// reconciliation do not raise it.
        /// </summary>
        public event EventHandler<AssignmentChangedEventArgs> AssignmentChanged;

        #region Commission DALI devices

        /// <summary>
        /// Both commissioning events pass the worker's own event arguments through unchanged;
        /// completion carries the worker's Error and Cancelled state.
        /// </summary>
        public event EventHandler<System.ComponentModel.RunWorkerCompletedEventArgs> CommissionDaliDevicesCompleteEvent;
        public event EventHandler<System.ComponentModel.ProgressChangedEventArgs> CommissionDaliDevicesProgressChangedEvent;

        #endregion

        #region Load DALI devices

        /// <summary>
        /// Raised at the end of the project-load reconciliation with the caught exception, or null
        /// on success; it is not raised while either device manager is still not in the Loaded
        /// state.
        /// </summary>
        public event EventHandler<LoadDaliDevicesFromEtsProjectCompleteEventArgs> LoadDaliDevicesCompleteEvent;

        /// <summary>
        /// Raised after the completion handler has logged whether the gateway search failed, was
        /// cancelled or succeeded; the arguments are the real-device manager's own.
        /// </summary>
        public event EventHandler<System.ComponentModel.RunWorkerCompletedEventArgs> LoadDaliDevicesFromGatewayCompleteEvent;
        public event EventHandler<System.ComponentModel.ProgressChangedEventArgs> LoadDaliDevicesFromGatewayProgressChangedEvent;

        #endregion

        /// <summary>
        /// Relays only the commissioning worker's DebugMessageEvent; this class's own log helpers
        /// write to the logger and do not raise it.
        /// </summary>
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        #endregion

        #region Properties

        public IDaliVirtualDeviceManager VirtualDeviceManager
        {
            get { return m_virtualDeviceManager; }
            set { m_virtualDeviceManager = value; }
        }

        public IDaliRealDeviceManager RealDeviceManager
        {
            get { return m_realDeviceManager; }
            set { m_realDeviceManager = value; }
        }

        /// <summary>
        /// True while either commissioning or gateway loading runs; commissioning is checked first,
        /// so the gateway check, which throws when the real-device manager is null, only runs when
        /// commissioning is idle.
        /// </summary>
        public bool IsWorkerBusy
        {
            get
            {
                return IsCommissionDaliDevicesBusy() || IsLoadDaliDevicesFromGatewayWorkerBusy();
            }
        }
        
        public EnumDaliSystem DaliSystem
        {
            get { return m_eDaliSystem; }
        }

        /// <summary>
        /// Read by OnDaliRealDevice_PropertyChanged to decide whether a changed AssignedName of a
        /// real device is copied to its assigned single device.
        /// </summary>
        public bool UseProjectedName
        {
            get { return m_realDeviceManager.UseProjectedName; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Validates every reference argument, stores them, then subscribes to both managers and
        /// creates the commissioning worker; the subscriptions come after the fields are set
        /// because the handlers read m_realDeviceManager and m_virtualDeviceManager.
        /// </summary>
        public DaliAssignmentManager(ILogger _log, IProject _project, IDevice _device, EnumDaliSystem _eDaliSystem, IDatabaseManager _databaseManager, IDeviceCommunication _deviceCommunication,
                                     IDaliVirtualDeviceManager _daliVirtualDeviceManager, IDaliRealDeviceManager _daliRealDeviceManager)
        {
            // check params
            if (_log == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_log"));
            }

            if (_project == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_project"));
            }

            if (_device == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_device"));
            }
            
            if (_databaseManager == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_databaseManager"));
            }

            if (_deviceCommunication == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_deviceCommunication"));
            }
            
            if (_daliVirtualDeviceManager == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliVirtualDeviceManager"));
            }
            
            if (_daliRealDeviceManager == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealDeviceManager"));
            }
            
            // init fields
            m_log = _log;
            
            m_project = _project;
            m_device = _device;
            m_eDaliSystem = _eDaliSystem;
            
            m_databaseManager = _databaseManager;
            
            m_deviceCommunication = _deviceCommunication;
            
            m_virtualDeviceManager = _daliVirtualDeviceManager;
            m_realDeviceManager = _daliRealDeviceManager;
            
            
            // register events of DALI managers
            RegisterEventHandlerOfDaliRealDeviceManager(m_realDeviceManager);
            // Both managers report project-load completion to the same handler, which waits until
            // both are Loaded before reconciling.
            RegisterEventHandlerOfDaliVirtualDeviceManager(m_virtualDeviceManager);
            
            // init commission worker
            InitCommissionDaliDevicesWorker();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Free the resources on disposing
        /// </summary>
        /// <param name="_fDisposing">Indicates whether we are disposing (when true) to deallocate managed or not disposing (when false) to deallocate unmanaged resources</param>
        protected override void Dispose(bool _fDisposing)
        {
            // A second Dispose call returns at once; nothing beyond the base class is released
            // here, so the manager subscriptions made in the constructor stay in place.
            if (Disposed)
            {
                return;
            }

            base.Dispose(_fDisposing);
        }

        #region Initialization

        /// <summary>
        /// All setup happens in the constructor; this method performs no work.
        /// </summary>
        public void Init()
        {
        }

        // commission worker
        private void InitCommissionDaliDevicesWorker()
        {
            // Creation is guarded so a repeated call keeps the existing worker and its
            // subscriptions.
            if (m_commissionDaliDevicesWorker != null)
            {
                return;
            }
            
            // init worker
            m_commissionDaliDevicesWorker = new CommissionDaliDevicesWorker(m_log);
            
            RegisterEventHandlerOfCommissionDaliDevicesWorker(m_commissionDaliDevicesWorker);
        }

        #endregion

        #region Canceling

        /// <summary>
        /// Only commissioning is cancelled here; a running gateway load has its own cancel method,
        /// DoCancelLoadDaliDevicesFromGateway.
        /// </summary>
        public void DoCancelWorker()
        {
            DoCancelCommissionDaliDevices();
        }

        public void DoCancelWorkerIfIsBusy()
        {
            // IsWorkerBusy also reports a busy gateway load, yet the cancel below reaches only the
            // commissioning worker.
            if (IsWorkerBusy)
            {
                DoCancelWorker();
            }
        }

        #endregion

        #region Commissioning DALI devices

        /// <summary>
        /// The worker is created in the constructor, so this read does not meet a null worker
        /// unless construction failed.
        /// </summary>
        public bool IsCommissionDaliDevicesBusy()
        {
            return m_commissionDaliDevicesWorker.IsBusy;
        }

        public void DoCancelCommissionDaliDevices()
        {
            // The null-conditional call makes cancelling a no-op when no worker exists.
            m_commissionDaliDevicesWorker?.DoCancel();
        }

        #endregion
        
        #region Handling events of members

        // event handler manager of other managers ---
        
        private void RegisterEventHandlerOfCommissionDaliDevicesWorker(ICommissionDaliDevicesWorker _commissionDaliDevicesWorker)
        {
            if (_commissionDaliDevicesWorker == null)
            {
                return;
            }

            // Removing first means a repeated registration leaves exactly one subscription per
            // handler; removing a handler that was never added is a no-op in C#.
            UnregisterEventHandlerOfCommissionDaliDevicesWorker(_commissionDaliDevicesWorker);
                        
            _commissionDaliDevicesWorker.CompleteEvent += OnCommissionDaliDevicesWorker_CompleteEvent;
            _commissionDaliDevicesWorker.ProgressChangedEvent += OnCommissionDaliDevicesWorker_ProgressChangedEvent;

            _commissionDaliDevicesWorker.DebugMessageEvent += OnDebugMessageEvent;
        }

        private void UnregisterEventHandlerOfCommissionDaliDevicesWorker(ICommissionDaliDevicesWorker _commissionDaliDevicesWorker)
        {
            if (_commissionDaliDevicesWorker == null)
            {
                return;
            }

            _commissionDaliDevicesWorker.CompleteEvent -= OnCommissionDaliDevicesWorker_CompleteEvent;
            _commissionDaliDevicesWorker.ProgressChangedEvent -= OnCommissionDaliDevicesWorker_ProgressChangedEvent;

            _commissionDaliDevicesWorker.DebugMessageEvent -= OnDebugMessageEvent;
        }
        
        private void RegisterEventHandlerOfDaliRealDeviceManager(IDaliRealDeviceManager _daliRealDeviceManager)
        {
            if (_daliRealDeviceManager == null)
            {
                return;
            }
            
            UnregisterEventHandlerOfDaliRealDeviceManager(_daliRealDeviceManager);
                        
            // Shares its handler with the virtual manager's event of the same name; that handler
            // checks both managers' states, so arrival order does not matter.
            _daliRealDeviceManager.LoadDaliDevicesFromEtsProjectCompleteEvent += OnDaliDeviceManager_LoadDaliDevicesFromEtsProjectCompleteEvent;
            
            _daliRealDeviceManager.LoadDaliDevicesFromGatewayCompleteEvent += OnDaliRealDeviceManager_LoadDaliDevicesFromGatewayCompleteEvent;
            _daliRealDeviceManager.LoadDaliDevicesFromGatewayProgressChangedEvent += OnDaliRealDeviceManager_LoadDaliDevicesFromGatewayProgressChangedEvent;

            // Real-device changes go on to the property-change logic that mirrors AssignedName
            // into an assigned single device.
            _daliRealDeviceManager.RealDeviceChanged += OnDaliRealDeviceManager_RealDeviceChanged;
        }

        private void UnregisterEventHandlerOfDaliRealDeviceManager(IDaliRealDeviceManager _daliRealDeviceManager)
        {
            if (_daliRealDeviceManager == null)
            {
                return;
            }
            
            _daliRealDeviceManager.LoadDaliDevicesFromEtsProjectCompleteEvent -= OnDaliDeviceManager_LoadDaliDevicesFromEtsProjectCompleteEvent;
            
            _daliRealDeviceManager.LoadDaliDevicesFromGatewayCompleteEvent -= OnDaliRealDeviceManager_LoadDaliDevicesFromGatewayCompleteEvent;
            _daliRealDeviceManager.LoadDaliDevicesFromGatewayProgressChangedEvent -= OnDaliRealDeviceManager_LoadDaliDevicesFromGatewayProgressChangedEvent;

            _daliRealDeviceManager.RealDeviceChanged -= OnDaliRealDeviceManager_RealDeviceChanged;
        }
        
        private void RegisterEventHandlerOfDaliVirtualDeviceManager(IDaliVirtualDeviceManager _daliVirtualDeviceManager)
        {
            if (_daliVirtualDeviceManager == null)
            {
                return;
            }
            
            UnregisterEventHandlerOfDaliVirtualDeviceManager(_daliVirtualDeviceManager);
            
            // Only the load-complete event of the virtual manager is used; no other
            // virtual-manager event is subscribed here.
            _daliVirtualDeviceManager.LoadDaliDevicesFromEtsProjectCompleteEvent += OnDaliDeviceManager_LoadDaliDevicesFromEtsProjectCompleteEvent;
        }

        private void UnregisterEventHandlerOfDaliVirtualDeviceManager(IDaliVirtualDeviceManager _daliVirtualDeviceManager)
        {
            if (_daliVirtualDeviceManager == null)
            {
                return;
            }
            
            _daliVirtualDeviceManager.LoadDaliDevicesFromEtsProjectCompleteEvent -= OnDaliDeviceManager_LoadDaliDevicesFromEtsProjectCompleteEvent;
        }
        #endregion

        #region Handling events of core

        /// <summary>
        /// Commissioning completion is forwarded as-is so that subscribers of this class need not
        /// know the worker.
        /// </summary>
        protected void OnCommissionDaliDevicesWorker_CompleteEvent(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            FireCommissionDaliDevicesCompleteEvent(e);
        }

        protected void OnCommissionDaliDevicesWorker_ProgressChangedEvent(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            FireCommissionDaliDevicesProgressChangedEvent(e);
        }

        /// <summary>
        /// Runs once per manager completion event and returns early until both managers are Loaded,
        /// so normally only the later of the two events does the reconciliation. Any exception from
        /// the steps is caught and passed to LoadDaliDevicesCompleteEvent rather than thrown into
        /// the raising manager.
        /// </summary>
        private void OnDaliDeviceManager_LoadDaliDevicesFromEtsProjectCompleteEvent(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // indicator flags
            bool bRealDevicesLoadedCorrect = (m_realDeviceManager.State == EnumDaliDeviceManagerState.Loaded);
            // The event arguments are not inspected; manager state alone decides whether
            // reconciliation proceeds.
            bool bVirtualDevicesLoadedCorrect = (m_virtualDeviceManager.State == EnumDaliDeviceManagerState.Loaded);
            
            Exception exError = null;
            
            // Leaving here skips the completion event entirely, so subscribers see no
            // load-complete while either manager is still loading or has failed.
            if ((bRealDevicesLoadedCorrect == false) || (bVirtualDevicesLoadedCorrect == false))
            {
                return;
            }
            
            try
            {
                // get flags for groups and single devices addressing
                bool bHasAddressingDaliGroups;
                bool bHasAddressingDaliSingleDevices;

                // The two flags come from the stored device parameters of this DALI system and
                // pick the branches below: with group addressing the stored group tables are
                // rebuilt into containers, without it all group data is cleared; likewise for
                // single devices.
                m_databaseManager.DeviceParameters.GetHasAddressingFlags(m_eDaliSystem, out bHasAddressingDaliGroups, out bHasAddressingDaliSingleDevices);

                // has addressing for groups?
                if (bHasAddressingDaliGroups)
                {
                    // create and assign real DALI device container to DALI groups?
                    CreateAndAssignDaliRealDeviceContainersToDaliGroupsAfterLoadingFromEtsProject();
                
                    // create empty real DALI device container and assign to DALI groups?
                    CreateEmptyDaliRealDeviceContainersForDaliGroups();
                    
                    // check and remove assignments from inactive groups and remove not assigned real DALI devices
                    CheckAndRemoveAssignmentsFromInactiveDaliGroups();
                    
                    // check and cleanup real DALI device container and real DALI device after loading from project
                    if (bHasAddressingDaliSingleDevices)
                    {
                        // Runs only when both kinds of addressing exist, because it moves
                        // containers whose short address collides with a single device's, which
                        // can only happen when groups and single devices share the address space.
                        CheckAndCleanUpDaliRealDeviceContainersAfterLoadingFromEtsProject();
                    }
                }
                else
                {
                    // no status won, so remove all empty container
                    RemoveAllEmptyContainersAfterLoadingFromEtsProject();
                    
                    // all group status was lost, so remove all DALI group assignments from DALI real devices
                    RemoveAllDaliGroupAssignmentsFromDaliRealDevicesAfterLoadingFromEtsProject();
                }
                
                // has addressing?
                if (bHasAddressingDaliSingleDevices)
                {
                    // assign DALI single devices to real
                    AssignDaliRealToSingleDevicesAfterLoadingFromEtsProject();
                    
                    // check and remove assignments from inactive DALI single devices
                    CheckAndRemoveAssignmentsFromInactiveDaliSingleDevices();
                }
                else
                {
                    // reset all DALI single device assigments to default
                    ResetAllDaliSingleDevicesToDefault();
                }

                // Must follow both assignment passes: they mark real devices as assigned, so any
                // device still unassigned but holding an assigned short address at this point has
                // lost its link and is reset.
                CheckAndCleanUpDaliRealDevicesAfterLoadingFromEtsProject();

                // check all DALI EVG for required commissioning
                m_realDeviceManager.CheckAllDaliRealDevicesForRequiredCommissioningAndSetFlag();

                // The full device dump is built only when debug logging is on, because it walks
                // every real device, group, container and single device.
                if (m_log.IsDebugEnabled)
                {
                    // write debug output
                    LogDebugOutputForLoadedDaliDevices(bHasAddressingDaliGroups, bHasAddressingDaliSingleDevices);
                }
            }
            catch (Exception ex)
            {
                // The exception is kept and delivered through the completion event below, so the
                // event fires on both success and failure.
                exError = ex;
            }

            // fire complete event
            FireLoadDaliDevicesCompleteEvent(exError);
        }
        
        /// <summary>
        /// Logs the outcome in order of precedence: Error first, then Cancelled, otherwise success;
        /// then forwards the unchanged arguments.
        /// </summary>
        private void OnDaliRealDeviceManager_LoadDaliDevicesFromGatewayCompleteEvent(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // interpret result
            string sName = GetType().Name;

            if (e.Error != null)
            {
                LogDebugMsg("{0}: Searching DALI EVGs failed", sName);
                LogDebugMsg("{0}: {1}", sName, e.Error.Message);
            }
            else if (e.Cancelled)
            {
                LogDebugMsg("{0}: Searching DALI EVGs cancelled", sName);
            }
            else
            {
                LogDebugMsg("{0}: Searching DALI EVGs successful", sName);
            }
            
            // forward event
            FireLoadDaliDevicesFromGatewayCompleteEvent(e);
        }

        private void OnDaliRealDeviceManager_LoadDaliDevicesFromGatewayProgressChangedEvent(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // forward event
            FireLoadDaliDevicesFromGatewayProgressChangedEvent(e);
        }

        /// <summary>
        /// A change event without a device is dropped silently.
        /// </summary>
        private void OnDaliRealDeviceManager_RealDeviceChanged(object sender, RealDeviceChangedEventArgs e)
        {
            IDaliRealDevice daliRealDevice = e.Device;

            // daliRealDevice == null can be accepted without further notification!
            if (daliRealDevice == null)
            {
                return;
            }
            
            // cross event with real DALI device
            OnDaliRealDevice_PropertyChanged(daliRealDevice, e.EventArgs);
        }
        
        /// <summary>
        /// Only the AssignedName property is handled; with UseProjectedName on and the real device
        /// assigned, the name is copied to the single device returned by GetAssignedSingleDevice,
        /// if there is one.
        /// </summary>
        private void OnDaliRealDevice_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            IDaliRealDevice realDevice = sender as IDaliRealDevice;

            if (e.PropertyName == "AssignedName")
            {
                if ((UseProjectedName) && realDevice.IsAssigned)
                {
                    IDaliSingleDevice singleDevice = realDevice.GetAssignedSingleDevice();
                    
                    if (singleDevice != null)
                    {
                        singleDevice.Name = realDevice.AssignedName;
                    }
                }
            }
        }
        #endregion

        #endregion
        
        #region Methods after loading from ETS project
        
        /// <summary>
        /// Used when the stored parameters have no group addressing: every short address found in
        /// any group table is collected, the real devices holding those assigned short addresses
        /// are reset, and the group tables are set to default.
        /// </summary>
        private void RemoveAllDaliGroupAssignmentsFromDaliRealDevicesAfterLoadingFromEtsProject()
        {
            // log debug
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new StackFrame().GetMethod().Name);
            
            // get DALI groups from device parameter of DALI system
            IDeviceParameterDaliGroups parameterDaliGroups = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliGroups;

            // get list of all assigned short addresses from group assigments of device parameter DALI groups
            List<byte> liAssignedShortAddresses = GetAssignedShortAddressesFromGroupAssignments(parameterDaliGroups);
                
            // With no short address in any table there is nothing to reset, and the tables are
            // left untouched.
            if (liAssignedShortAddresses.Count > 0)
            {
                // reset assignments of DALI real devices
                ResetAssignmentsOfDaliRealDevicesAfterLoadingFromEtsProject(liAssignedShortAddresses);
                
                // log debug
                LogDebugMsg("  Set group assignments to default!");
                    
                // set group assignments to default
                parameterDaliGroups.SetGroupAssignmentsToDefault();
            }
        }
        
        /// <summary>
        /// Builds the union of short addresses over all group tables, each address once, in
        /// first-seen order; example: tables {3,5} and {5,8} give [3,5,8].
        /// </summary>
        private List<byte> GetAssignedShortAddressesFromGroupAssignments(IDeviceParameterDaliGroups _parameterDaliGroups)
        {
            List<byte> liAssignedShortAddresses = new List<byte>();
            
            // for all group assignment tables of device parameter dali groups
            foreach (GroupAssignmentTable groupAssignmentTable in _parameterDaliGroups.GroupAssignments)
            {
                GetAssignedShortAddressesFromGroupAssignment(groupAssignmentTable, ref liAssignedShortAddresses);
            }
                
            return liAssignedShortAddresses;
        }
        
        /// <summary>
        /// A table whose Value is 0 is skipped; otherwise each of its short addresses is appended
        /// unless already in the list, so the caller's list keeps no duplicates.
        /// </summary>
        private void GetAssignedShortAddressesFromGroupAssignment(GroupAssignmentTable _groupAssignmentTable, ref List<byte> _liAssignedShortAddresses)
        {
            // not empty?
            if (_groupAssignmentTable.Value > 0)
            {
                // for every short address in list of assigned short addresses for group assignment table
                foreach (byte shortAddress in _groupAssignmentTable.ListOfAssignedShortAddresses)
                {
                    // if not yet in list => add
                    if (_liAssignedShortAddresses.Contains(shortAddress) == false)
                    {
                        _liAssignedShortAddresses.Add(shortAddress);
                    }
                }
            }
        }

        /// <summary>
        /// Without group addressing, stored empty containers have no use; if any empty container
        /// table has a non-zero Value, all tables are reset to default in one call.
        /// </summary>
        private void RemoveAllEmptyContainersAfterLoadingFromEtsProject()
        {
            // log debug
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new StackFrame().GetMethod().Name);
            
            // get DALI groups from device parameter of DALI system
            IDeviceParameterDaliGroups parameterDaliGroups = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliGroups;
            
            // get car (EBM container) for all DALI groups
            List<EmptyContainerTable> liEmptyContainerForAllDaliGroups = parameterDaliGroups.EmptyContainers;

            bool bHasEmptyContainer = false;

            // for every car
            foreach (EmptyContainerTable emptyContainerTable in liEmptyContainerForAllDaliGroups)
            {
                // not empty?
                if (emptyContainerTable.Value > 0)
                {
                    bHasEmptyContainer = true;
                }
            }
            
            // The reset and its log line happen once, however many tables were non-zero.
            if (bHasEmptyContainer)
            {
                // set to default
                parameterDaliGroups.SetEmptyContainerToDefault();
            
                // log debug
                LogDebugMsg("  Set empty container to default!");
            }
        }

        /// <summary>
        /// Each short address is handled independently; a missing device only logs an error and the
        /// rest continue.
        /// </summary>
        private void ResetAssignmentsOfDaliRealDevicesAfterLoadingFromEtsProject(List<byte> _liShortAddressesToBeDeAssigned)
        {
            // log debug
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new StackFrame().GetMethod().Name);
            
            // for every short address of list
            foreach (byte shortAddress in _liShortAddressesToBeDeAssigned)
            {
                // reset assignment of real DALI device
                ResetAssignmentOfDaliRealDeviceAfterLoadingFromEtsProject(shortAddress);
            }
        }

        /// <summary>
        /// Looks the real device up by its assigned short address, not its current one, because
        /// assignments in the tables refer to planned addresses.
        /// </summary>
        private void ResetAssignmentOfDaliRealDeviceAfterLoadingFromEtsProject(byte _bShortAddress)
        {
            // log debug
            string sDebugParameters =  String.Format("SA: {0}", _bShortAddress);
                
            LogDebugMsg("Function '{0}.{1}({2})' called", GetType().Name, new StackFrame().GetMethod().Name, sDebugParameters);
            
            // search real device with assigned short address
            IDaliRealDevice realDevice = m_realDeviceManager.GetDaliRealDeviceFromAssignedShortAddress(_bShortAddress);

            // A missing device is logged as an error and otherwise ignored, so stale table entries
            // do not abort the load.
            if (realDevice != null)
            {
                ResetAssignmentOfDaliRealDevice(realDevice);
            }
            else
            {
                string sWarningMessage = string.Format("Couldn't reset assignment of real DALI device. Real DALI device (SA: {0}) not found.", _bShortAddress);
            
                // logging
                LogErrorMsg(sWarningMessage);
            }
        }

        /// <summary>
        /// Clears the link-related state of a real device: AssignedShortAddress becomes 0,
        /// AssignedName returns to Name, and the commissioning state changes as traced below.
        /// </summary>
        private void ResetAssignmentOfDaliRealDevice(IDaliRealDevice _realDevice, bool _fIfCommissionedSetToCommissioningRequired = true)
        {
            // log debug
            string sDebugParameters =  String.Format("Name: \"{0}\"; SA: {1}", _realDevice.Name, _realDevice.ShortAddress);
                
            LogDebugMsg("Function '{0}.{1}({2})' called", GetType().Name, new StackFrame().GetMethod().Name, sDebugParameters);
            
            // save current properties commissioned and saved
            bool bChangedPropertyAssignedShortAddress = false;
            bool bChangedPropertyAssignedName = false;
            
            // set assigned short address to default if needed
            if (_realDevice.AssignedShortAddress != 0)
            {
                // Zero is the value this class treats as no assigned short address;
                // CheckAndCleanUpDaliRealDevicesAfterLoadingFromEtsProject tests for it.
                _realDevice.AssignedShortAddress = 0;

                // save changed 
                bChangedPropertyAssignedShortAddress = true;
            }
            
            // set commissioning state to default if needed
            if ((_fIfCommissionedSetToCommissioningRequired == true) && (_realDevice.CommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioned))
            {
                // Trace: with the flag true, a Commissioned device becomes CommissioningRequired;
                // with the flag false, a Commissioned device falls to the next branch and becomes
                // NotCommissioned, as does a CommissioningRequired device in either case.
                _realDevice.CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioningRequired;

                // save changed 
                bChangedPropertyAssignedShortAddress = true;
            }
            else if (_realDevice.CommissioningState != EnumDaliDeviceCommissioningState.dcsNotCommissioned)
            {
                // This branch also runs for a device already in CommissioningRequired when the
                // flag is true, moving it to NotCommissioned.
                _realDevice.CommissioningState = EnumDaliDeviceCommissioningState.dcsNotCommissioned;

                // save changed 
                bChangedPropertyAssignedShortAddress = true;
            }
            
            // set assigned name to name if needed
            if (_realDevice.AssignedName != _realDevice.Name)
            {
                // The assigned name is reset to the device's own name only when they differ.
                _realDevice.AssignedName = _realDevice.Name;

                // save changed 
                bChangedPropertyAssignedName = true;
            }

            if (bChangedPropertyAssignedShortAddress && !bChangedPropertyAssignedName)
            {
                // save changed 
                SaveDaliRealDevice(_realDevice);
            }
        }

        /// <summary>
        /// Returns a single device to not assigned and not commissioned, and saves it only when at
        /// least one of the two values actually changed.
        /// </summary>
        private void ResetAssignmentOfDaliSingleDevice(IDaliSingleDevice _singleDevice)
        {
            // log debug
            string sDebugParameters =  String.Format("Name: \"{0}\"; SA: {1}", _singleDevice.Name, _singleDevice.ShortAddress);
                
            LogDebugMsg("Function '{0}.{1}({2})' called", GetType().Name, new StackFrame().GetMethod().Name, sDebugParameters);
            
            // save current properties commissioned and saved
            bool bChangedPropertiesAssignment = false;
            
            // set assigned short address to default if needed
            if (_singleDevice.State == EnumDaliDeviceState.dsAssigned)
            {
                // Only the dsAssigned state is changed; any other state is left as it is.
                _singleDevice.State = EnumDaliDeviceState.dsNotAssigned;

                // save changed 
                bChangedPropertiesAssignment = true;
            }

            // set commissioning state to default if needed
            if (_singleDevice.CommissioningState != EnumDaliDeviceCommissioningState.dcsNotCommissioned)
            {
                _singleDevice.CommissioningState = EnumDaliDeviceCommissioningState.dcsNotCommissioned;

                // save changed 
                bChangedPropertiesAssignment = true;
            }
            
            if (bChangedPropertiesAssignment)
            {
                // save changed 
                SaveDaliSingleDevice(_singleDevice);
            }
        }

        /// <summary>
        /// Walks every possible single-device number from 1 through nDALI_SINGLE_DEVICES_MAX,
        /// inclusive, and resets each stored record, whether or not a matching single device is
        /// loaded.
        /// </summary>
        private void ResetAllDaliSingleDevicesToDefault()
        {
            // log debug
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new StackFrame().GetMethod().Name);
            
            // get DALI single devices from device parameter of DALI system
            IDeviceParameterDaliSingleDevices parameterDaliSingleDevices = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliSingleDevices;
            
            // for every index
            for (uint nNumber = 1; nNumber <= DaliConst.nDALI_SINGLE_DEVICES_MAX; nNumber++)
            {
                GetCheckAndResetDaliSingleDeviceToDefault(parameterDaliSingleDevices, nNumber);
            }
        }

        /// <summary>
        /// Numbers are 1-based here; the parameter collection is asked for the record with that
        /// number.
        /// </summary>
        private void GetCheckAndResetDaliSingleDeviceToDefault(IDeviceParameterDaliSingleDevices _parameterDaliSingleDevices, uint _nNumber)
        {
            // log debug
            LogDebugMsg("  Check DALI single device [{0}]", _nNumber);

            IDeviceParameterDaliSingleDevice singleDevice = _parameterDaliSingleDevices.GetSingleDevice(_nNumber);
                
            CheckAndResetDaliSingleDeviceToDefault(singleDevice);
        }

        /// <summary>
        /// Works on the stored parameter record, not on a loaded single device object, so it also
        /// clears records of devices that are no longer defined.
        /// </summary>
        private void CheckAndResetDaliSingleDeviceToDefault(IDeviceParameterDaliSingleDevice _parameterDaliSingleDevice)
        {
            // assigned?
            if (_parameterDaliSingleDevice.IsAssigned)
            {
                // set assignment state to default state 0 = not assigned
                _parameterDaliSingleDevice.SetAssignmentStateToDefault();
                
                // log debug
                LogDebugMsg("    Set assignment state to default.");
            }

            // processed?
            if (_parameterDaliSingleDevice.CommissioningState != EnumDaliDeviceCommissioningState.dcsNotCommissioned)
            {
                // set processed state to default state 0 = not processed
                _parameterDaliSingleDevice.SetCommissioningStateToDefault();

                // log debug
                LogDebugMsg("    Set commissioning state to default.");
            }
        }
        
        /// <summary>
        /// Unlike ResetAssignmentsOfDaliRealDevicesAfterLoadingFromEtsProject, this keeps the
        /// assigned short address and only changes the commissioning state of each device found.
        /// </summary>
        private void SetCommissioningStateOfDaliRealDevicesAfterLoadingFromEtsProject(List<byte> _liShortAddressesToSetToCommissioningRequired)
        {
            // log debug
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new StackFrame().GetMethod().Name);
            
            // for every short address of list
            foreach (byte shortAddress in _liShortAddressesToSetToCommissioningRequired)
            {
                // reset assignment of real DALI device
                SetCommissioningStateOfDaliRealDevice(shortAddress);
            }
        }

        /// <summary>
        /// Looks up by assigned short address and logs an error when no real device holds it.
        /// </summary>
        private void SetCommissioningStateOfDaliRealDevice(byte _bShortAddress)
        {
            // log debug
            string sDebugParameters =  String.Format("SA: {0}", _bShortAddress);
                
            LogDebugMsg("Function '{0}.{1}({2})' called", GetType().Name, new StackFrame().GetMethod().Name, sDebugParameters);
            
            // search real device with assigned short address
            IDaliRealDevice realDevice = m_realDeviceManager.GetDaliRealDeviceFromAssignedShortAddress(_bShortAddress);

            if (realDevice != null)
            {
                SetCommissioningStateOfDaliRealDevice(realDevice);
            }
            else
            {
                string sWarningMessage = string.Format("Couldn't set commissioning state of real DALI device. Real DALI device (SA: {0}) not found.", _bShortAddress);
            
                // logging
                LogErrorMsg(sWarningMessage);
            }
        }

        /// <summary>
        /// Trace: Commissioned becomes CommissioningRequired; CommissioningRequired and any other
        /// state besides NotCommissioned become NotCommissioned; NotCommissioned stays and nothing
        /// is saved.
        /// </summary>
        private void SetCommissioningStateOfDaliRealDevice(IDaliRealDevice _realDevice)
        {
            // log debug
            string sDebugParameters =  String.Format("Name: \"{0}\"; SA: {1}", _realDevice.Name, _realDevice.ShortAddress);
                
            LogDebugMsg("Function '{0}.{1}({2})' called", GetType().Name, new StackFrame().GetMethod().Name, sDebugParameters);

            // save current properties commissioned and saved
            bool bChangedPropertiesAssignment = false;

            // set commissioning state to default if needed
            if (_realDevice.CommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioned)
            {
                // A commissioned device keeps its group link but must be commissioned again, since
                // the group it shared with an inactive group changed.
                _realDevice.CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioningRequired;

                // save changed 
                bChangedPropertiesAssignment = true;
            }
            else if (_realDevice.CommissioningState != EnumDaliDeviceCommissioningState.dcsNotCommissioned)
            {
                // A device not yet commissioned is set back to NotCommissioned rather than kept
                // pending.
                _realDevice.CommissioningState = EnumDaliDeviceCommissioningState.dcsNotCommissioned;

                // save changed 
                bChangedPropertiesAssignment = true;
            }

            if (bChangedPropertiesAssignment)
            {
                // save changed 
                SaveDaliRealDevice(_realDevice);
            }
        }

        /// <summary>
        /// Finds real-device containers whose short address equals a single device's. Assigned ones
        /// get a new short address, and every assigned container at the old address, together with
        /// the real device, is marked CommissioningRequired; unassigned ones are queued and removed
        /// afterwards. CheckAndGetShortAdresseForRealDeviceContainer can throw OverflowException
        /// here, which the load handler catches.
        /// </summary>
        private void CheckAndCleanUpDaliRealDeviceContainersAfterLoadingFromEtsProject()
        {
            // log debug
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new StackFrame().GetMethod().Name);
            
            // Without single devices or without containers no collision is possible, so nothing is
            // scanned.
            if (m_virtualDeviceManager.HasDaliSingleDevice() == false)
            {
                return;
            }
                    
            if (m_virtualDeviceManager.HasDaliRealDeviceContainer() == false)
            {
                return;
            }
                    
            // for all single DALI devices of DALI virtual manager
            List<byte> liShortAddressesOfAllSingleDaliDevices = new List<byte>();

            // The single-device addresses are gathered first so each container needs only a list
            // lookup.
            foreach (IDaliSingleDevice singleDaliDevice in m_virtualDeviceManager.GetEnumerableOfDaliSingleDevices())
            {
                // get short adress
                byte bShortAddress = singleDaliDevice.ShortAddress;
                    
                // add it to list
                liShortAddressesOfAllSingleDaliDevices.Add(bShortAddress);
            }
                
            // prepare collection for real DALI device container to remove
            List<IDaliRealDeviceContainer> liRealDeviceContainerToRemove = new List<IDaliRealDeviceContainer>();

            // Set when a container moved to a new short address; the group assignment tables are
            // then saved once at the end.
            bool fChanged = false;


            // for all real DALI device container of DALI virtual manager
            foreach (IDaliRealDeviceContainer realDeviceContainer in m_virtualDeviceManager.GetEnumerableOfDaliRealDeviceContainers())
            {
                // get shortaddress from real DALI device container
                byte bShortAddressOfRealDeviceContainer = realDeviceContainer.ShortAddress;
                    
                // is short address of real DALI device container a short address of a single DALI device?
                if (liShortAddressesOfAllSingleDaliDevices.Contains(bShortAddressOfRealDeviceContainer))
                {
                    // assigned?
                    if (realDeviceContainer.IsAssigned)
                    {
                        // get assigned fixed DALI device
                        IDaliRealDevice realDevice = realDeviceContainer.DaliRealDevice;

                        // get short adress for fixed all DALI device
                        byte bShortAddress = CheckAndGetShortAdresseForRealDeviceContainer(realDevice);

                        // log debug
                        LogDebugMsg("  Replace short address of assigned real device container. [Old SA: {0}; New SA: {1}]", bShortAddressOfRealDeviceContainer, bShortAddress);

                        // search for real DALI device container with same short address
                        foreach (IDaliRealDeviceContainer realDeviceContainerInner in m_virtualDeviceManager.GetEnumerableOfDaliRealDeviceContainers())
                        {
                            // is assigned and has same short address?
                            if ((realDeviceContainerInner.IsAssigned) && (realDeviceContainerInner.ShortAddress == bShortAddressOfRealDeviceContainer))
                            {
                                // replace short address with new short address
                                realDeviceContainerInner.ShortAddress = bShortAddress;

                                // set commissioning state to required => when new group assignment is saved, then real DALI device will be commissioned
                                realDeviceContainerInner.CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioningRequired;
                            }
                        }

                        // replace short address with new short address
                        realDevice.AssignedShortAddress = bShortAddress;

                        // set commissioning state to required => when new group assignment is saved, then real DALI device will be commissioned
                        realDevice.CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioningRequired;

                        // save it to ETS project
                        SaveDaliRealDevice(realDevice);

                        // save groups to ETS project
                        fChanged = true;


                    }
                    else
                    {
                        // search for real DALI device container with same short address
                        foreach (IDaliRealDeviceContainer realDeviceContainerInner in m_virtualDeviceManager.GetEnumerableOfDaliRealDeviceContainers())
                        {
                            // is not assigned and has same short address?
                            if ((!realDeviceContainerInner.IsAssigned) && (realDeviceContainerInner.ShortAddress == bShortAddressOfRealDeviceContainer))
                            {
                                // add it to list of real DALI device containers to remove
                                liRealDeviceContainerToRemove.Add(realDeviceContainerInner);
                            }
                        }
                    }
                }
            }
                
            // remove all prepared real DALI device containers
            if (liRealDeviceContainerToRemove.Count > 0)
            {
                // Removal waits until enumeration over the manager's containers has finished, so
                // the collection being walked is not changed during the loop.
                foreach (IDaliRealDeviceContainer realDeviceContainer in liRealDeviceContainerToRemove)
                {
                    // log debug
                    LogDebugMsg("  Remove empty real device container. [SA: {0}]", realDeviceContainer.ShortAddress);

                    // remove empty container from virtual device manager
                    m_virtualDeviceManager.RemoveDaliRealDeviceContainer(realDeviceContainer);
                }
                    
                // save DALI groups and empty containers to ETS project
                SaveDaliGroupsEmptyContainers();
            }

            // Saved only when at least one assigned container received a new short address.
            if (fChanged)
            {
                // save DALI group assignments to ETS project
                SaveDaliGroupsGroupAssignments();
            }
        }

        /// <summary>
        /// After both assignment passes, a real device that is not assigned but still has a
        /// non-zero AssignedShortAddress is reset, with a commissioned device set to
        /// CommissioningRequired.
        /// </summary>
        private void CheckAndCleanUpDaliRealDevicesAfterLoadingFromEtsProject()
        {
            // log debug
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new StackFrame().GetMethod().Name);
            
            // for every loaded real DALI device
            foreach (IDaliRealDevice realDevice in m_realDeviceManager.GetEnumerableOfDaliRealDevices())
            {
                // is real DALI device assigned and has an assigned short address ?
                if ((realDevice.IsAssigned == false) && (realDevice.AssignedShortAddress != 0))
                {
                    // reset assignment of real DALI device
                    ResetAssignmentOfDaliRealDevice(realDevice, true);
                }
            }
        }
        
        /// <summary>
        /// Collects the addresses used by active groups before clearing inactive ones, so a device
        /// that is also in an active group is only marked for recommissioning rather than reset.
        /// </summary>
        private void CheckAndRemoveAssignmentsFromInactiveDaliGroups()
        {
            // log debug
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new StackFrame().GetMethod().Name);
            
            // get list of all assigned short addresses from active DALI groups
            List<byte> liAssignedShortAddresses = GetListOfAllAssignedShortAddressesFromActiveDaliGroups();

            // check and remove empty containers and group assignments from inactive DALI groups
            List<byte> liShortAddressesToBeDeAssigned = CheckAndRemoveEmptyContainersAndGroupAssignmentsFromInactiveDaliGroups();
            
            // short addresses found?
            if (liShortAddressesToBeDeAssigned.Count > 0)
            {
                // check and reset assignments or set commissioning state of real DALI devices
                CheckAndResetAssignmentsOrSetCommissioningStateOfDaliRealDevices(liAssignedShortAddresses, liShortAddressesToBeDeAssigned);
            }
        }

        /// <summary>
        /// Records numbered from parameterDaliSingleDevices.Count + 1 up to
        /// nDALI_SINGLE_DEVICES_MAX belong to no configured single device and are reset; example:
        /// Count 10 starts at record 11.
        /// </summary>
        private void CheckAndRemoveAssignmentsFromInactiveDaliSingleDevices()
        {
            // log debug
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new StackFrame().GetMethod().Name);
            
            // get DALI single devices from device parameter of DALI system
            IDeviceParameterDaliSingleDevices parameterDaliSingleDevices = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliSingleDevices;
            
            // for every index, starting after last
            for (uint nNumber = (parameterDaliSingleDevices.Count + 1u); nNumber <= DaliConst.nDALI_SINGLE_DEVICES_MAX; nNumber++)
            {
                GetCheckAndResetDaliSingleDeviceToDefault(parameterDaliSingleDevices, nNumber);
            }
        }

        /// <summary>
        /// Splits the addresses freed from inactive groups: one still used by an active group goes
        /// to the recommissioning path, any other to the reset path. Example: SA 5 in cleared group
        /// 20 and active group 2 is recommissioned; SA 7 only in group 20 is reset.
        /// </summary>
        private void CheckAndResetAssignmentsOrSetCommissioningStateOfDaliRealDevices(List<byte> _liAssignedShortAddresses, List<byte> _liShortAddressesToBeDeAssigned)
        {
            // for every short address
            List<byte> liShortAddressesToBeDeAssigned = _liShortAddressesToBeDeAssigned;

            if (liShortAddressesToBeDeAssigned.Count > 0)
            {
                // collections
                List<byte> liShortAddressesWithResetAssignment = new List<byte>();
                List<byte> liShortAddressesWithSetCommissioningState = new List<byte>();

                // Each address is taken once from the freed list; duplicates there cannot occur
                // because the list is built without them.
                foreach (byte shortAddress in liShortAddressesToBeDeAssigned)
                {
                    // short address must be removed
                    if (!_liAssignedShortAddresses.Contains(shortAddress))
                    {
                        // add short address to list of short addresses that we want to reset assignment
                        liShortAddressesWithResetAssignment.Add(shortAddress);
                    }
                    else
                    {
                        // add short address to list of short addresses that we want to set commissioning state to required
                        liShortAddressesWithSetCommissioningState.Add(shortAddress);
                    }
                }

                // short address found where we want to reset assignment?
                if (liShortAddressesWithResetAssignment.Count > 0)
                {
                    // reset assignments of real DALI devices
                    ResetAssignmentsOfDaliRealDevicesAfterLoadingFromEtsProject(liShortAddressesWithResetAssignment);
                }
                
                // short address found where we want to set commissioning state to required?
                if(liShortAddressesWithSetCommissioningState.Count > 0)
                {
                    // set commissioning state of real DALI devices
                    SetCommissioningStateOfDaliRealDevicesAfterLoadingFromEtsProject(liShortAddressesWithSetCommissioningState);
                }
            }
        }

        // get list of assigned short addresses from active DALI groups
        private List<byte> GetListOfAllAssignedShortAddressesFromActiveDaliGroups()
        {
            // get parameter for group assignments
            IDeviceParameterDaliGroups parameterDaliGroups = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliGroups;
            
            // prepare database values load: get group assignment and number of groups
            List<GroupAssignmentTable> liGroupAssignments = parameterDaliGroups.GroupAssignments;
            // Groups 1 to Count are the active ones; their tables sit at index group number minus
            // 1.
            int nCountOfDaliGroups = parameterDaliGroups.Count;

            List<byte> liAssignedShortAddresses = new List<byte>();
            
            // these are the group assignments of the group 1 to nCountOfDaliGroups
            for (int nDaliGroupNumber = 1; nDaliGroupNumber <= nCountOfDaliGroups; nDaliGroupNumber++)
            {
                // get index and read group assignment tabel
                int nIndex = nDaliGroupNumber - 1;
                
                // ElementAt throws when the stored table list is shorter than Count, and the load
                // handler turns that into the completion event's error.
                GroupAssignmentTable groupAssignmentTable = liGroupAssignments.ElementAt(nIndex);
                
                // add them to list of all assigned short addresses for later filtering
                GetAssignedShortAddressesFromGroupAssignment(groupAssignmentTable, ref liAssignedShortAddresses);
            }

            return liAssignedShortAddresses;
        }

        /// <summary>
        /// Groups numbered Count + 1 through bGROUP_NO_MAX are inactive: their empty container
        /// tables and group assignment tables are zeroed, the short addresses they held are
        /// returned, and each kind of table is saved at most once.
        /// </summary>
        private List<byte> CheckAndRemoveEmptyContainersAndGroupAssignmentsFromInactiveDaliGroups()
        {
            // log debug
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new StackFrame().GetMethod().Name);
            
            // get parameter for groups
            IDeviceParameterDaliGroups parameterDaliGroups = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliGroups;
            
            // prepare database values load: get group assignment and number of groups
            List<GroupAssignmentTable> liGroupAssignments = parameterDaliGroups.GroupAssignments;
            int nCountOfDaliGroups = parameterDaliGroups.Count;
            // Example: with Count 3, groups 4 and up are cleared, at indexes 3 and up.
            int nNextIndex = nCountOfDaliGroups + 1;

            bool fChangedPropertiesEmptyContainers = false;
            bool fChangedPropertiesGroupAssignment = false;
            
            List<byte> liShortAddressesToBeDeAssigned = new List<byte>();
            
            // get only the empty containers min the group 1 to nCountOfDaliGroups are empty
            List<EmptyContainerTable> liEmptyContainers = parameterDaliGroups.EmptyContainers;

            for (int nDaliGroupNumber = nNextIndex; nDaliGroupNumber <= DaliConst.bGROUP_NO_MAX; nDaliGroupNumber++)
            {
                // handle empty container for canceld groups                
                int nIndex = nDaliGroupNumber - 1;
                
                // Empty container and group assignment lists are read at the same index, so both
                // must hold an entry for every group up to bGROUP_NO_MAX.
                EmptyContainerTable emptyContainerTable = liEmptyContainers.ElementAt(nIndex);

                if (emptyContainerTable.Value > 0)
                {
                    // log debug
                    LogDebugMsg("  DALI group [{0}]: Clear empty containers", nDaliGroupNumber);
                    
                    // set value to 0
                    emptyContainerTable.Value = 0;
                    
                    // save changes 
                    fChangedPropertiesEmptyContainers = true;
                }
                
                // get group assignment and add short address to list of short addresses to be deassigned
                GroupAssignmentTable groupAssignmentTable = liGroupAssignments.ElementAt(nIndex);
                // The addresses are read from the table before its Value is zeroed, since
                // afterwards the table no longer lists them.
                if (groupAssignmentTable.Value > 0)
                {
                    GetAssignedShortAddressesFromGroupAssignment(groupAssignmentTable, ref liShortAddressesToBeDeAssigned);

                    // log debug
                    LogDebugMsg("  DALI group [{0}]: Clear group assignments", nDaliGroupNumber);
                    
                    // clear assigned value
                    groupAssignmentTable.Value = 0;
                    
                    // save changes
                    fChangedPropertiesGroupAssignment = true;
                }
            }
            
            // save changed properties
            if (fChangedPropertiesEmptyContainers)
            {
                // One save covers all changed empty container tables.
                SaveDaliGroupsEmptyContainers();
            }
            
            // save changed properties
            if (fChangedPropertiesGroupAssignment)
            {
                SaveDaliGroupsGroupAssignments();
            }
            
            return liShortAddressesToBeDeAssigned;
        }

        /// <summary>
        /// Removes every loaded real device whose long address is not among the devices just found,
        /// de-assigning assigned ones first so the manager's not-assigned removal can take them.
        /// Returns true when at least one was removed.
        /// </summary>
        public bool CheckAndRemoveUnknownDaliRealDevices(List<IDaliRealDevice> _liFoundExistingDaliRealDevices)
        {
            // log debug
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new StackFrame().GetMethod().Name);
            
            // flag
            bool bChanged = false;
            
            // unknown or no longer existing real DALI device
            List<IDaliRealDevice> liUnknownDaliRealDevices = new List<IDaliRealDevice>();
            
            // for every of loaded real DALI device
            foreach (IDaliRealDevice daliRealDevice in m_realDeviceManager.GetEnumerableOfDaliRealDevices())
            {
                // is real DALI device in list of found real DALI device ?
                if (!DaliRealDeviceManager.HasRealDeviceWithLongAddress(daliRealDevice.LongAddress, _liFoundExistingDaliRealDevices))
                {
                    // no, so is unknown => store it to list for removing
                    liUnknownDaliRealDevices.Add(daliRealDevice);
                }
            }
            
            // remove
            if (liUnknownDaliRealDevices.Count > 0)
            {
                // log debug
                LogDebugMsg("  Number of unknown EVG(s) to remove: {0}", liUnknownDaliRealDevices.Count);
                
                
                // for every unknown DALI real device
                foreach (IDaliRealDevice daliRealDevice in liUnknownDaliRealDevices)
                {
                    // is assigned?
                    if (daliRealDevice.IsAssigned)
                    {
                        // de-assign all assigned virtual devices from real DALI device
                        DeAssignRealDevice(daliRealDevice);
                    }
                }

                // remove unknown DALI real devices
                m_realDeviceManager.RemoveNotAssignedDaliRealDevices(liUnknownDaliRealDevices);
                
                // flag
                bChanged = true;
            }
            
            // Stays false when every loaded device was found again.
            return bChanged;
        }

        /// <summary>
        /// With no new devices found, the manager decides whether the changed device replaced a
        /// known one and, if so, it joins the existing list. Otherwise an existing device with the
        /// same current short address is de-assigned and removed, and the changed device joins the
        /// new list. A false result logs an error.
        /// </summary>
        private bool CheckChangedDaliRealDevice(IDaliRealDevice _changedDaliRealDevice,
                                                int _nNumberOfNewFoundDaliRealDevices, ref List<IDaliRealDevice> _liExistingDaliRealDevices, ref List<IDaliRealDevice> _liNewDaliRealDevices)
        {
            // log debug
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new StackFrame().GetMethod().Name);

            // flag
            bool bChangedCorrectInsert = false;
            
            // there are no new DALI real devices
            if (_nNumberOfNewFoundDaliRealDevices == 0)
            {
                // check replaced DALI real device
                bChangedCorrectInsert = m_realDeviceManager.CheckAndCorrectReplacedDaliRealDevice(_changedDaliRealDevice);
                    
                // Only a replacement the manager accepted is counted among existing devices.
                if (bChangedCorrectInsert)
                {
                    _liExistingDaliRealDevices.Add(_changedDaliRealDevice);
                }
            }
            else
            {
                // there are new DALI real devices, so search for an existing DALI real device with same short address 
                byte bShortAddress = _changedDaliRealDevice.ShortAddress;
                // The search uses the current short address, not the assigned one, because the
                // changed device reports where it answers now.
                IDaliRealDevice existingDaliRealDeviceSameShortAddress = m_realDeviceManager.GetDaliRealDeviceFromShortAddress(bShortAddress);
                    
                if (existingDaliRealDeviceSameShortAddress != null)
                {
                    // is existing DALI real device assigned ?
                    if (existingDaliRealDeviceSameShortAddress.IsAssigned)
                    {
                        DeAssignRealDevice(existingDaliRealDeviceSameShortAddress);
                    }
                        
                    // remove existing DALI real device with same short address
                    m_realDeviceManager.RemoveNotAssignedDaliRealDevice(existingDaliRealDeviceSameShortAddress);
                        
                    // flag
                    bChangedCorrectInsert = true;
                }
                
                // store changed DALI real device to list of new DALI real devices
                _liNewDaliRealDevices.Add(_changedDaliRealDevice);
            }
            
            // The changed device is still added to the new list in the else branch even when no
            // device with its short address existed; only the flag and this log line report that
            // case.
            if (bChangedCorrectInsert == false)
            {
                
                // log error message
                string sErrorMessage = string.Format("Unexpected changed DALI real device - No.: {0,2}, Name: {1}, SA: 0x{2:X2}, LA: 0x{3:X6}, DT: {4}; ).",
                                                      _changedDaliRealDevice.InstanceNumber,
                                                      _changedDaliRealDevice.Name,
                                                      _changedDaliRealDevice.ShortAddress,
                                                      _changedDaliRealDevice.LongAddress,
                                                      ComparableDaliRealDevice.CreateDisplayDeviceTypes(_changedDaliRealDevice));
                LogErrorMsg(sErrorMessage);
            }
            
            // return flag
            return bChangedCorrectInsert;
        }
        
        /// <summary>
        /// Checks each changed device in order; the result of each call overwrites the flag, and an
        /// empty list returns false.
        /// </summary>
        public bool CheckChangedDaliRealDevices(List<IDaliRealDevice> _liChangedDaliRealDevices,
                                                int _nNumberOfNewFoundDaliRealDevices, ref List<IDaliRealDevice> _liExistingDaliRealDevices, ref List<IDaliRealDevice> _liNewDaliRealDevices)
        {
            // log debug
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new StackFrame().GetMethod().Name);
            
            // flag
            bool bChangedCorrectInsert = false;
            
            // for every changed DALI real device
            foreach (IDaliRealDevice changedDaliRealDevice in _liChangedDaliRealDevices)
            {
                // check changed DALI real device
                bChangedCorrectInsert = CheckChangedDaliRealDevice(changedDaliRealDevice, _nNumberOfNewFoundDaliRealDevices, ref _liExistingDaliRealDevices, ref _liNewDaliRealDevices);
            }

            // return flag
            return bChangedCorrectInsert;
        }
        
        /// <summary>
        /// Builds real-device containers for each loaded group from its stored assignment table,
        /// found at index InstanceNumber minus 1; example: group 3 uses the table at index 2.
        /// </summary>
        private void CreateAndAssignDaliRealDeviceContainersToDaliGroupsAfterLoadingFromEtsProject()
        {
            // get DALI group on assignments
            List<GroupAssignmentTable> liDaliGroupAssignments = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliGroups.GroupAssignments;
            
            // for every loade DALI group 
            List<IDaliGroup> liDaliGroups = new List<IDaliGroup>();

            m_virtualDeviceManager.GetDaliGroups(ref liDaliGroups);
            
            foreach (IDaliGroup daliGroup in liDaliGroups)
            {
                int nIndex = (int)daliGroup.InstanceNumber - 1;
                GroupAssignmentTable groupAssignmentTable = liDaliGroupAssignments.ElementAt(nIndex);
                
                CreateAndAssignDaliRealDeviceContainersToDaliGroupAfterLoadingFromEtsProject(daliGroup, groupAssignmentTable);
            }
        }

        /// <summary>
        /// For each stored short address, a compatible real device holding that assigned address is
        /// placed in the group without touching commissioning; a missing or incompatible device
        /// clears that address's bit and saves the table.
        /// </summary>
        private void CreateAndAssignDaliRealDeviceContainersToDaliGroupAfterLoadingFromEtsProject(IDaliGroup _daliGroup, GroupAssignmentTable _groupAssignmentTable)
        {
            // for every short address of assignment list of current group
            foreach (byte nShortAddress in _groupAssignmentTable.ListOfAssignedShortAddresses)
            {
                // loaded real DALI device with short address
                bool bReset = false;
                // Assignments are matched by assigned short address, the value kept in the
                // project, not the address the device currently answers on.
                IDaliRealDevice realDevice = m_realDeviceManager.GetDaliRealDeviceFromAssignedShortAddress(nShortAddress);
                
                // found
                if (realDevice != null)
                {
                    // compatible?
                    if (CheckCompatibilityOfDaliRealDeviceToDaliGroup(realDevice, _daliGroup))
                    {
                        // assign it to current group
                        byte bShortAddressForRealDeviceContainer = realDevice.AssignedShortAddress;
                        // Passing false keeps the commissioning state loaded from the project,
                        // since restoring a link is no new assignment.
                        bool fUpdateCommissionigState = false;

                        AssignRealDeviceOrCreateContainerToDaliGroup(_daliGroup, realDevice, bShortAddressForRealDeviceContainer, fUpdateCommissionigState);
                    }
                    else
                    {
                        // log error message
                        string sErrorMessage = string.Format("Incompatible DALI device and group type detected (EVG [DT{0}]; DALI group: [{1}]).",
                                                             ComparableDaliRealDevice.CreateDisplayDeviceTypes(realDevice), _daliGroup.GroupType.ToString());
                        LogErrorMsg(sErrorMessage);
                        
                        // mark for reset
                        bReset = true;
                    }
                }
                else
                {
                    // mark for reset
                    bReset = true;
                    
                    // log error message
                    string sErrorMessage = string.Format("Couldn't assign real DALI device to DALI group (Name: '{0}', Instance no.: {1}). Real DALI device (SA: {2}) not found.",
                                                         _daliGroup.Name, _daliGroup.InstanceNumber, nShortAddress);
                    LogErrorMsg(sErrorMessage);
                }
                
                if (bReset)
                {
                    // reset assignment of signle device to zero, so it is not assigned
                    uint nIndexNumber = (uint)(nShortAddress - 1);
                    // Bits are 0-based while short addresses start at 1; example: SA 12 clears bit
                    // 11.
                    _groupAssignmentTable.ResetBit(nIndexNumber);

                    // save changed group assignment
                    SaveDaliGroupGroupAssignments(_daliGroup, _groupAssignmentTable);
                }
            }
        }

        /// <summary>
        /// Recreates the empty containers stored per group, reading the empty container table at
        /// index InstanceNumber minus 1 for each loaded group.
        /// </summary>
        private void CreateEmptyDaliRealDeviceContainersForDaliGroups()
        {
            // get DALI group on assignments
            List<EmptyContainerTable> liEmptyContainerTable = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliGroups.EmptyContainers;
            
            // for every DALI group
            List<IDaliGroup> liDaliGroups = new List<IDaliGroup>();

            m_virtualDeviceManager.GetDaliGroups(ref liDaliGroups);
            
            foreach (IDaliGroup daliGroup in liDaliGroups)
            {
                int nIndex = (int)(daliGroup.InstanceNumber - 1);
                EmptyContainerTable emptyContainerTable = liEmptyContainerTable.ElementAt(nIndex);
                
                CreateEmptyDaliRealDeviceContainersForDaliGroup(daliGroup, emptyContainerTable);
            }
        }
        
        /// <summary>
        /// Every empty container of the group gets the same base name and one of the stored short
        /// addresses.
        /// </summary>
        private void CreateEmptyDaliRealDeviceContainersForDaliGroup(IDaliGroup _daliGroup, EmptyContainerTable _emptyContainerTable)
        {
            // create name for empty container
            string sName = CreateNameForEmptyContainer();

            // create real container for current group
            foreach (byte nShortAddress in _emptyContainerTable.ListOfEmptyContainerShortAddresses)
            {
                // create empty real device container
                IDaliRealDeviceContainer realDeviceContainer = m_virtualDeviceManager.CreateEmptyDaliRealDeviceContainer(sName, nShortAddress, _daliGroup);
                
                // assign it to current group
                _daliGroup.AddRealDeviceContainer(realDeviceContainer);
            }
        }
        
        /// <summary>
        /// The name comes from the resource string sEvgBaseName; it is not numbered per container.
        /// </summary>
        private string CreateNameForEmptyContainer()
        {
            return String.Format(Dratalix.CS.DaliGwDca.Properties.Resources.sEvgBaseName);
        }

        /// <summary>
        /// The group creates the container through CreateDaliRealDeviceContainer when needed;
        /// afterwards the real device's assigned short address is made equal to the container's,
        /// and the group is added to the device's assignments.
        /// </summary>
        private void AssignRealDeviceOrCreateContainerToDaliGroup(IDaliGroup _daliGroup, IDaliRealDevice _realDevice, byte _bShortAddressForRealDeviceContainer, bool _fUpdateCommissionigState)
        {
            // create real device container
            _daliGroup.AssignRealDeviceOrCreateContainer(_realDevice, _bShortAddressForRealDeviceContainer, CreateDaliRealDeviceContainer);

            // set attribute assigned short address
            if (_realDevice.AssignedShortAddress != _bShortAddressForRealDeviceContainer)
            {
                // Assigned only on difference, to avoid an unneeded property change on the real
                // device.
                _realDevice.AssignedShortAddress = _bShortAddressForRealDeviceContainer;
            }
            
            // complete assignment
            
            _realDevice.AssignVirtualDevice(_daliGroup, _fUpdateCommissionigState);
        }

        /// <summary>
        /// Links each single device stored as assigned to the real device holding its short address
        /// as assigned short address. An incompatible pair resets both sides, and a missing device
        /// resets the single device; errors are logged but do not stop the loop.
        /// </summary>
        private void AssignDaliRealToSingleDevicesAfterLoadingFromEtsProject()
        {
            // for every single device in list of DALI virtual manager that is assigned
            foreach (IDaliSingleDevice singleDevice in m_virtualDeviceManager.GetEnumerableOfDaliSingleDevices())
            {
                // Single devices not stored as assigned need no link.
                if (singleDevice.State != EnumDaliDeviceState.dsAssigned)
                {
                    continue;
                }

                // get short address of single device
                byte bShortAddress = singleDevice.ShortAddress;
                    
                // search for real DALI device with assigned short address
                IDaliRealDevice realDevice = m_realDeviceManager.GetDaliRealDeviceFromAssignedShortAddress(bShortAddress);
                    
                // found
                if (realDevice != null)
                {
                    // compatible ?
                    if (CheckCompatibilityOfDaliRealDeviceToDaliSingleDevice(realDevice, singleDevice))
                    {
                        // assign them together 
                        singleDevice.AssignRealDevice(realDevice);

                        // False keeps the loaded commissioning state; a restored link does not
                        // demand recommissioning.
                        bool fUpdateCommissionigState = false;
                        realDevice.AssignVirtualDevice(singleDevice, fUpdateCommissionigState);
                    }
                    else
                    {
                        // log error message
                        string sErrorMessage = string.Format("Incompatible DALI device types detected (EVG [DT{0}]; DALI single device: [DT{1}]).",
                                                             ComparableDaliRealDevice.CreateDisplayDeviceTypes(realDevice), Convert.ToString((Byte)singleDevice.DaliDeviceType));
                        // After logging, both sides are reset; the real device is reset with
                        // false, so a Commissioned one becomes NotCommissioned rather than
                        // CommissioningRequired.
                        LogErrorMsg(sErrorMessage);

                        // reset assignment of single device to zero, so it is not assigned - real device will be processed later
                        ResetAssignmentOfDaliSingleDevice(singleDevice);
                        
                        // no commissioning is yet required
                        ResetAssignmentOfDaliRealDevice(realDevice, false);
                    }
                }
                else
                {
                    // reset assignment of single device to zero, so it is not assigned
                    ResetAssignmentOfDaliSingleDevice(singleDevice);
                    
                    string sErrorMessage = string.Format("Couldn't assign real DALI device to single DALI device (Name: '{0}', SA: {1}). Real DALI device (SA: {2}) not found.",
                                                         singleDevice.Name, singleDevice.ShortAddress, bShortAddress);
                    LogErrorMsg(sErrorMessage);
                }
            }
        }
        #endregion

        #region Protected methods fireing events

        /// <summary>
        /// Wraps the virtual device whose assignment changed; raised only when a subscriber exists.
        /// </summary>
        protected void FireAssignmentChangedEvent(IDaliVirtualDevice _daliVirtualDevice)
        {
            AssignmentChangedEventArgs e = new AssignmentChangedEventArgs(_daliVirtualDevice);
                
            AssignmentChanged?.Invoke(this, e);
        }

        #region Load DALI devices

        /// <summary>
        /// Null means success; a non-null exception reports that reconciliation stopped at that
        /// point.
        /// </summary>
        protected void FireLoadDaliDevicesCompleteEvent(Exception _exError)
        {
            LoadDaliDevicesFromEtsProjectCompleteEventArgs e = new LoadDaliDevicesFromEtsProjectCompleteEventArgs(_exError);
            
            FireLoadDaliDevicesCompleteEvent(e);
        }

        /// <summary>
        /// Raised with this manager as sender.
        /// </summary>
        protected void FireLoadDaliDevicesCompleteEvent(LoadDaliDevicesFromEtsProjectCompleteEventArgs e)
        {
            LoadDaliDevicesCompleteEvent?.Invoke(this, e);
        }

        #endregion

        // commission
        protected void FireCommissionDaliDevicesCompleteEvent(System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            CommissionDaliDevicesCompleteEvent?.Invoke(this, e);
        }

        protected void FireCommissionDaliDevicesProgressChangedEvent(System.ComponentModel.ProgressChangedEventArgs e)
        {
            CommissionDaliDevicesProgressChangedEvent?.Invoke(this, e);
        }
        

        // loading from gateway
        protected void FireLoadDaliDevicesFromGatewayCompleteEvent(System.ComponentModel.RunWorkerCompletedEventArgs _e)
        {
            LoadDaliDevicesFromGatewayCompleteEvent?.Invoke(this, _e);
        }

        protected void FireLoadDaliDevicesFromGatewayProgressChangedEvent(System.ComponentModel.ProgressChangedEventArgs _e)
        {
            LoadDaliDevicesFromGatewayProgressChangedEvent?.Invoke(this, _e);
        }
        
        #endregion

        #region Private methods for assigning/de-assigning

        /// <summary>
        /// Keeps only the entries that are real devices, in their order; virtual devices in a mixed
        /// selection are dropped.
        /// </summary>
        private List<IDaliRealDevice> GetListOfRealDevicesFromBaseDevices(List<IDaliBaseDevice> _liBaseDevices)
        {
            List<IDaliRealDevice> liRealDevices = new List<IDaliRealDevice>();
            
            foreach (IDaliBaseDevice baseDevice in _liBaseDevices)
            {
                if (baseDevice is IDaliRealDevice)
                {
                    // add IDaliBaseDevice to list
                    IDaliRealDevice realDevice = baseDevice as IDaliRealDevice;
                    liRealDevices.Add(realDevice);
                }
            }
            
            return liRealDevices;
        }

        /// <summary>
        /// An assigned container accepts nothing. Otherwise the device fits when it is unassigned
        /// and no real device claims the container's short address as assigned one, or when the
        /// container's short address equals the device's AssignedShortAddress.
        /// </summary>
        private bool CanAssignDaliRealDeviceToRealDeviceContainer(IDaliRealDevice _realDevice, IDaliRealDeviceContainer _realDeviceContainer)
        {
            // is assigned?
            if (_realDeviceContainer.IsAssigned)
            {
                return false;
            }
            
            bool fCanAssign = false;
            bool fContainerHasAssignedShortAddress = ContainerHasAssignedShortAddress(_realDeviceContainer);
            byte bShortAddress =_realDevice.AssignedShortAddress;
                
            // && binds tighter than ||; example: an assigned device with AssignedShortAddress 8
            // fits an empty container at SA 8, while an unassigned one does not fit there if
            // another device already holds assigned SA 8.
            if ((!_realDevice.IsAssigned) && !fContainerHasAssignedShortAddress || (_realDeviceContainer.ShortAddress == bShortAddress))
            {
                fCanAssign = true;
            }
            
            return fCanAssign;
        }
        
        #region Assigning

        /// <summary>
        /// Decides by the kind of virtual device whether the given real devices may be assigned,
        /// then requires every one of them to be type-compatible. A group accepts several devices,
        /// a single device or container exactly one; other kinds yield false. An empty list returns
        /// false; null arguments throw.
        /// </summary>
        public bool CanAssignDevices(IDaliVirtualDevice _virtualDevice, List<IDaliRealDevice> _liRealDevices)
        {
            // check params
            if (_virtualDevice == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_virtualDevice"));
            }

            if (_liRealDevices == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_liRealDevices"));
            }

            // An empty selection returns false before any check.
            if (_liRealDevices.Count == 0)
            {
                return false;
            }
            
            bool fCanAssign = false;

            int nSelectedRealDevices = _liRealDevices.Count;
            
            if (nSelectedRealDevices > 0 && _virtualDevice != null)
            {
                #region Assign DALI real devices to DALI group
                // Group rules, applied in turn while still allowed: none of the devices is already
                // in the group; none is linked to any single device; the group's capacity holds
                // the additions; and some selected device can still get a free short address.
                if (_virtualDevice is IDaliGroup)
                {
                    // get DALI group
                    IDaliGroup daliGroup = _virtualDevice as IDaliGroup;
                        
                    // Capacity example: a group with 10 containers and 3 selected devices needs a
                    // maximum of at least 13 from GetMaxNumberOfDaliDevicesPerDaliGroup.
                    fCanAssign = true;
                    
                    // is already assigned with selected real DALI devices?
                    if (daliGroup.AssignedRealDevices.Count > 0)
                    {
                        foreach (IDaliRealDevice realDevice in _liRealDevices)
                        {
                            // is already assigned?
                            if (daliGroup.AssignedRealDevices.Contains(realDevice))
                            {
                                fCanAssign = false;
                                break;
                            }
                        }
                    }

                    // is one of the selected real DALI devices assigned to a DALI single device?
                    if (fCanAssign)
                    {
                        // A real device linked to a single device cannot also join a group.
                        foreach (IDaliSingleDevice singleDevice in m_virtualDeviceManager.GetEnumerableOfDaliSingleDevices())
                        {
                            if ((singleDevice.AssignedRealDevice != null) && _liRealDevices.Contains(singleDevice.AssignedRealDevice))
                            {
                                fCanAssign = false;
                                break;
                            }
                        }
                    }
                    
                    // enough free DALI single devices in system?
                    if (fCanAssign)
                    {
                        // get maximum numbers of real DALI device container for group
                        uint nNumberOfDaliDevicesPerDaliGroupMax = GetMaxNumberOfDaliDevicesPerDaliGroup(daliGroup);
                            
                        // add new assignments added
                        if ((daliGroup.CountAssignedRealDeviceContainers + _liRealDevices.Count) > nNumberOfDaliDevicesPerDaliGroupMax)
                        {
                            fCanAssign = false;
                        }
                    }
                    
                    // a short address for the real DALI devices is free?
                    if (fCanAssign)
                    {
                        // The search stops at the first selected device for which fewer used
                        // addresses than bETS_SHORT_ADDRESS_MAX exist; one such device suffices
                        // for the whole selection to pass.
                        bool fFidFreeShortAddresses = false;

                        foreach (IDaliRealDevice realDevice in _liRealDevices)
                        {
                            byte bShortAddress = realDevice.GetShortAddressForAssignment();
                                
                            List<byte> liUsedShortAddresses = GetListOfUsedShortAddresses(bShortAddress, realDevice.ID);
                                
                            // The device's own container address is left out of the used list by
                            // GetListOfUsedShortAddresses, so its present address does not count
                            // against it.
                            if((DaliConst.bETS_SHORT_ADDRESS_MAX - liUsedShortAddresses.Count()) > 0)
                            {
                                fFidFreeShortAddresses = true;
                                break;
                            }
                        }

                        if (!fFidFreeShortAddresses)
                        {
                            fCanAssign = false;
                        }
                    }
                }
                #endregion

                #region Assigning DALI real device to DALI single device
                else if (_virtualDevice is IDaliSingleDevice)
                {
                    IDaliSingleDevice daliSingleDevice = _virtualDevice as IDaliSingleDevice;
                    
                    // Single devices take exactly one real device; a larger selection leaves the
                    // answer false.
                    if (nSelectedRealDevices == 1)
                    {
                        IDaliRealDevice realDevice = _liRealDevices.ElementAt(0);

                        fCanAssign = true;
                        
                        // is selected real DALI device already assigned ?
                        List<IDaliVirtualDevice> liAssignedVirtualDevices = new List<IDaliVirtualDevice>();
                        // Scans every group and single device to see whether the real device is
                        // already linked anywhere.
                        bool fAssigned = GetAssignedVirtualDevicesFromRealDevice(ref liAssignedVirtualDevices, realDevice) > 0;
                        
                        // is selected single DALI device already assigned?
                        if (daliSingleDevice.AssignedRealDevice != null)
                        {
                            fCanAssign = false;
                        }

                        // is selected real DALI device already assigned ?
                        else if (fAssigned)
                        {
                            fCanAssign = false;
                        }
                    }
                }
                #endregion

                #region Assigning DALI real device to DALI real device container
                else if (_virtualDevice is IDaliRealDeviceContainer)
                {
                    // Containers also take exactly one device;
                    // CanAssignDaliRealDeviceToRealDeviceContainer then applies the address rule.
                    if (nSelectedRealDevices == 1)
                    {
                        IDaliRealDevice realDevice = _liRealDevices.ElementAt(0);
                        IDaliRealDeviceContainer realDeviceContainer = _virtualDevice as IDaliRealDeviceContainer;

                        if (realDeviceContainer != null)
                        {
                            if (CanAssignDaliRealDeviceToRealDeviceContainer(realDevice, realDeviceContainer))
                            {
                                fCanAssign = true;
                            }
                        }
                    }
                }
                #endregion
            }
            
            // Type compatibility is tested last, only for selections that passed the structural
            // checks.
            if (fCanAssign)
            {
                fCanAssign = CheckCompatibilityOfDaliDevices(_virtualDevice, _liRealDevices);
            }

            return fCanAssign;
        }
        
        /// <summary>
        /// Reads the current selections from both managers; returns false when no virtual device is
        /// selected or no real device remains after filtering.
        /// </summary>
        public bool CanAssignSelectedDevices()
        {
            bool fCanAssign = false;

            // get selected DALI devices
            List<IDaliBaseDevice> liSelectedDaliDevices = new List<IDaliBaseDevice>();
            m_realDeviceManager.GetSelectedDaliDevices(ref liSelectedDaliDevices);
                
            // Non-real entries in the real-device manager's selection are dropped here.
            List<IDaliRealDevice> liSelectedRealDevices = GetListOfRealDevicesFromBaseDevices(liSelectedDaliDevices);
                
            IDaliVirtualDevice virtualDevice = m_virtualDeviceManager.GetSelectedVirtualDevice();
            
            if (virtualDevice != null)
            {
                if (liSelectedRealDevices != null)
                {
                    if (liSelectedRealDevices.Count > 0)
                    {
                        fCanAssign = CanAssignDevices(virtualDevice, liSelectedRealDevices);
                    }
                }

            }
            
            return fCanAssign;
        }

        /// <summary>
        /// All devices must pass; the first incompatible one ends the loop, and an empty list
        /// returns false.
        /// </summary>
        private bool CheckCompatibilityOfDaliDevices(IDaliVirtualDevice _virtualDevice, List<IDaliRealDevice> _liRealDevices)
        {
            if (_liRealDevices.Count == 0)
            {
                return false;
            }
            
            bool fCompatible = true;
            
            // for every real DALI device
            foreach (IDaliRealDevice realDevice in _liRealDevices)
            {
                // compatiblity check
                if (!CheckCompatibilityOfDaliRealDeviceToDaliVirtualDevice(realDevice, _virtualDevice))
                {
                    fCompatible = false;
                    break;
                }
            }
                        
            return fCompatible;
        }

        /// <summary>
        /// Dispatches by the virtual device's type; a type other than group, single device or
        /// container returns false.
        /// </summary>
        private bool CheckCompatibilityOfDaliRealDeviceToDaliVirtualDevice(IDaliRealDevice _realDevice, IDaliVirtualDevice _virtualDevice)
        {
            bool fCompatible = false;
            
            // group
            if (_virtualDevice is IDaliGroup)
            {
                IDaliGroup daliGroup = _virtualDevice as IDaliGroup;

                fCompatible = CheckCompatibilityOfDaliRealDeviceToDaliGroup(_realDevice, daliGroup);
            }
            // single device
            else if (_virtualDevice is IDaliSingleDevice)
            {
                IDaliSingleDevice singleDevice = _virtualDevice as IDaliSingleDevice;

                fCompatible = CheckCompatibilityOfDaliRealDeviceToDaliSingleDevice(_realDevice, singleDevice);
            }
            // container
            else if (_virtualDevice is IDaliRealDeviceContainer)
            {
                IDaliRealDeviceContainer daliRealDeviceContainer = _virtualDevice as IDaliRealDeviceContainer;

                fCompatible = CheckCompatibilityOfDaliRealDeviceToDaliRealDeviceContainer(_realDevice, daliRealDeviceContainer);
            }
            
            return fCompatible;
        }

        /// <summary>
        /// On/off groups take any device. Every other group type needs a DT8 entry on the device,
        /// whose sub-information decides; a device without DT8 is incompatible.
        /// </summary>
        private bool CheckCompatibilityOfDaliRealDeviceToDaliGroup(IDaliRealDevice _realDevice, IDaliGroup _daliGroup)
        {
            bool fCompatible = false;
            
            // group type?
            EnumDaliGroupType eDaliGroupType = _daliGroup.GroupType;
            
            if (eDaliGroupType == EnumDaliGroupType.OnOff)
            {
                fCompatible = true;
            }
            else
            {
                // device has sub device type information?
                int nIndexDt8 = _realDevice.GetIndexOfDaliDeviceType(EnumDaliDeviceType.DT8_ColourControlGear);
            
                // GetIndexOfDaliDeviceType returns -1 when the device lists no DT8 entry.
                if (nIndexDt8 > -1)
                {
                    // create sub info
                    SubInformationOfDaliDeviceType8 subInfoDevice = new SubInformationOfDaliDeviceType8(_realDevice.DaliDeviceTypeAndSubInfos.ElementAt(nIndexDt8).SubInfo.RawValue);

                    if (subInfoDevice != null)
                    {
                        fCompatible = CheckCompatibilityOfSubInfoDt8ToDaliGroupType(subInfoDevice, eDaliGroupType);
                    }
                }
            }
            
            return fCompatible;
        }
        
        /// <summary>
        /// A Universal single device takes any real device; a DT8 single device checks colour
        /// support from the DT8 sub-information; any other type only needs the device to list that
        /// type.
        /// </summary>
        private bool CheckCompatibilityOfDaliRealDeviceToDaliSingleDevice(IDaliRealDevice _realDevice, IDaliSingleDevice _singleDevice)
        {
            bool fCompatible = false;
            
            // single device type?
            EnumDaliDeviceType eDaliDeviceType = _singleDevice.DaliDeviceType;
            
            // DaliSubType is cast to EnumDaliColourType only in the DT8 branch; other types ignore
            // it.
            if (eDaliDeviceType == EnumDaliDeviceType.Universal)
            {
                fCompatible = true;
            }
            else if (eDaliDeviceType == EnumDaliDeviceType.DT8_ColourControlGear)
            {
                // single device has sub device type information enumerated?
                EnumDaliColourType eDaliColourType = (EnumDaliColourType)_singleDevice.DaliSubType;

                // device has sub device type information?
                int nIndexDt8 = _realDevice.GetIndexOfDaliDeviceType(EnumDaliDeviceType.DT8_ColourControlGear);
            
                if (nIndexDt8 > -1)
                {
                    // create sub info
                    SubInformationOfDaliDeviceType8 subInfoDevice = new SubInformationOfDaliDeviceType8(_realDevice.DaliDeviceTypeAndSubInfos.ElementAt(nIndexDt8).SubInfo.RawValue);

                    if (subInfoDevice != null)
                    {
                        fCompatible = CheckCompatibilityOfSubInfoDt8ToDaliColourType(subInfoDevice, eDaliColourType);
                    }
                }
            }
            else
            {
                // Non-colour types compare only presence of the type, not sub-information.
                fCompatible = _realDevice.HasDaliDeviceType(eDaliDeviceType);
            }
            
            return fCompatible;
        }
        
        /// <summary>
        /// A container is judged by its group's type; a container without group returns false.
        /// </summary>
        private bool CheckCompatibilityOfDaliRealDeviceToDaliRealDeviceContainer(IDaliRealDevice _realDevice, IDaliRealDeviceContainer _realDeviceContainer)
        {
            bool fCompatible = false;
            
            // group type?
            IDaliGroup daliGroup = _realDeviceContainer.DaliGroup;

            if (daliGroup != null)
            {
                fCompatible = CheckCompatibilityOfDaliRealDeviceToDaliGroup(_realDevice, daliGroup);
            }
            
            return fCompatible;
        }
        
        /// <summary>
        /// Maps a non-on/off group type to the DT8 capability it needs; OnOff is handled before
        /// this call and, like any unlisted type, would reach the throwing default.
        /// </summary>
        private bool CheckCompatibilityOfSubInfoDt8ToDaliGroupType(SubInformationOfDaliDeviceType8 _subInfoRealDevice, EnumDaliGroupType _eDaliGroupType)
        {
            bool fCompatible = false;
            
            switch (_eDaliGroupType)
            {
                // DALI group type = brightness and color temperature => real DALI device must support color temperature
                case EnumDaliGroupType.BrightnessAndColourTemperature:
                {
                    fCompatible = _subInfoRealDevice.Supports_ColourTemperature;
                        
                    break;
                }

                // DALI group type = brightness and RGB => real DALI devicesmust support RGB or RGBW
                case EnumDaliGroupType.BrightnessAndRgb:
                {
                    // Example: an RGB group accepts a device that supports only RGBW, while an
                    // RGBW group rejects an RGB-only device.
                    fCompatible = _subInfoRealDevice.Supports_RGB || _subInfoRealDevice.Supports_RGBW;
                    
                    break;
                }

                // DALI group type = brightness and RGBW => real DALI device must support RGBW
                case EnumDaliGroupType.BrightnessAndRgbw:
                {
                    fCompatible = _subInfoRealDevice.Supports_RGBW;
                    
                    break;
                }

                // DALI group type = brightness and XY coordinates => real DALI device must support XY coordinates
                case EnumDaliGroupType.BrightnessAndXyCoordinates:
                {
                    fCompatible = _subInfoRealDevice.Supports_XY_Coordinates;
                    
                    break;
                }
                
                // throw exception for unhandled case
                default:
                {
                    // The exception is not caught in this class, so an unlisted group type ends
                    // CanAssignDevices with an exception rather than false.
                    throw new System.ComponentModel.InvalidEnumArgumentException("_eDaliGroupType", (Byte)_eDaliGroupType, typeof(EnumDaliGroupType));
                }
            }
            
            return fCompatible;
        }

        /// <summary>
        /// Same mapping as for group types, but driven by a DT8 single device's colour subtype.
        /// </summary>
        private bool CheckCompatibilityOfSubInfoDt8ToDaliColourType(SubInformationOfDaliDeviceType8 _subInfoRealDevice, EnumDaliColourType _eDaliColourType)
        {
            bool fCompatible = false;
            
            switch (_eDaliColourType)
            {
                // DALI colour type = Colour temperature => real device must support colour temperature
                case EnumDaliColourType.ColourTemperature:
                {
                    fCompatible = _subInfoRealDevice.Supports_ColourTemperature;
                        
                    break;
                }

                // DALI colour type = RGB => real device must support RGB or RGBW
                case EnumDaliColourType.Rgb:
                {
                    fCompatible = _subInfoRealDevice.Supports_RGB || _subInfoRealDevice.Supports_RGBW;
                    
                    break;
                }

                // DALI colour type = RGBW => real device must support RGBW
                case EnumDaliColourType.Rgbw:
                {
                    fCompatible = _subInfoRealDevice.Supports_RGBW;
                    
                    break;
                }

                // DALI colour type = XY coordinates => real device must support XY coordinates
                case EnumDaliColourType.XyCoordinates:
                {
                    fCompatible = _subInfoRealDevice.Supports_XY_Coordinates;
                    
                    break;
                }
                
                // throw exception for unhandled case
                default:
                {
                    // An unlisted colour subtype, including one cast from an unexpected
                    // DaliSubType value, throws here.
                    throw new System.ComponentModel.InvalidEnumArgumentException("_eDaliColourType", (Byte)_eDaliColourType, typeof(EnumDaliColourType));
                }
            }
            
            return fCompatible;
        }
        
        /// <summary>
        /// A container's short address counts as taken when any real device has it as its assigned
        /// short address.
        /// </summary>
        private bool ContainerHasAssignedShortAddress(IDaliRealDeviceContainer _realDeviceContainer)
        {
            bool fHasAssignedShortAddress =false;
            
            if (m_realDeviceManager.GetDaliRealDeviceFromAssignedShortAddress(_realDeviceContainer.ShortAddress) != null)
            {
                fHasAssignedShortAddress = true;
            }

            
            return fHasAssignedShortAddress;
        }
        
        #region Correcting short addresses

        /// <summary>
        /// Gives a new short address to every unassigned real device whose current address equals
        /// some assigned device's AssignedShortAddress. Example: unassigned SAs [3,5], assigned
        /// [5,9]; conflicts [5]; used [3,5,9]; free [1,2,4,6,...]; the device at SA 5 moves to SA
        /// 1, is marked CommissioningRequired and saved. Throws InvalidOperationException when too
        /// few free addresses exist.
        /// </summary>
        public bool CorrectShortAddressesOfNotAssignedDaliRealDevices()
        {
            // flag
            bool bChanged = false;
                        
            // create collections
            List<byte> liShortAddressesOfNotAssignedRealDevices = new List<byte>();
            List<byte> liShortAddressesOfAssignedRealDevices = new List<byte>();
                        
            // fill list
            FillListsWithShortAddressesOfNotAssignedAndAssignedRealDevices(m_realDeviceManager, ref liShortAddressesOfNotAssignedRealDevices, ref liShortAddressesOfAssignedRealDevices);
                        
            // one list has no items ?
            if ((liShortAddressesOfNotAssignedRealDevices.Count > 0) && (liShortAddressesOfAssignedRealDevices.Count > 0))
            {
                // create new list to store short addresses we want to correct
                List<byte> liShortAddressesOfNotAssignedRealDevicesToCorrect = new List<byte>();
                
                // A conflicting address appears here once per unassigned device using it, so two
                // unassigned devices at SA 5 both get moved.
                foreach (byte shortAddress in liShortAddressesOfNotAssignedRealDevices)
                {
                    if (liShortAddressesOfAssignedRealDevices.Contains(shortAddress))
                    {
                        liShortAddressesOfNotAssignedRealDevicesToCorrect.Add(shortAddress);
                    }
                }
                
                // short addresses to correct ?
                if (liShortAddressesOfNotAssignedRealDevicesToCorrect.Count > 0)
                {
                    // create list of used shortaddress
                    List<byte> liUsedShortAddresses = GetListOfUsedShortAddresses(liShortAddressesOfNotAssignedRealDevices, liShortAddressesOfAssignedRealDevices);
                                               
                    // create list of free shortaddress
                    List<byte> liFreeShortAddresses = GetListOfFreeShortAddresses(liUsedShortAddresses);
                                          
                    // The check happens before any device is changed, so a shortage leaves all
                    // devices untouched.
                    if (liShortAddressesOfNotAssignedRealDevicesToCorrect.Count > liFreeShortAddresses.Count)
                    {
                        throw new InvalidOperationException(String.Format(sFORMAT_INVALID_OPERATION_ERROR_CORRECTING_SHORT_ADDRESSES, liShortAddressesOfNotAssignedRealDevicesToCorrect.Count));
                    }
                        
                    // for every real device with matching short address
                    foreach (IDaliRealDevice realDevice in m_realDeviceManager.GetEnumerableOfDaliRealDevices())
                    {
                        // not assigned ?
                        if (!realDevice.IsAssigned)
                        {
                            byte bShortAddress = realDevice.ShortAddress;
                                
                            // short address needs to be corrected
                            if (liShortAddressesOfNotAssignedRealDevicesToCorrect.Contains(bShortAddress))
                            {
                                // set new short address and set commissioning state to required
                                realDevice.ShortAddress = liFreeShortAddresses.ElementAt(0);
                                // The lowest remaining free address is taken, since the free list
                                // is in ascending order.
                                realDevice.CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioningRequired;
                                
                                // store changed datasets
                                SaveDaliRealDevice(realDevice);
                                
                                // Removing one occurrence per corrected device keeps the count of
                                // pending corrections exact.
                                liFreeShortAddresses.RemoveAt(0);
                                liShortAddressesOfNotAssignedRealDevicesToCorrect.Remove(bShortAddress);
                                
                                bChanged = true;
                            }
                        }
                            
                        // The loop ends early once every conflict has been resolved.
                        if (liShortAddressesOfNotAssignedRealDevicesToCorrect.Count == 0)
                        {
                            break;
                        }
                    }
                }
            }
            
            return bChanged;
        }
        
        /// <summary>
        /// The ref parameters are replaced with new lists, so lists passed in are not filled;
        /// unassigned devices contribute their current ShortAddress, assigned ones their
        /// AssignedShortAddress, and duplicates are kept.
        /// </summary>
        public void FillListsWithShortAddressesOfNotAssignedAndAssignedRealDevices(IDaliRealDeviceManager _daliRealDeviceManager,
                                                                                   ref List<byte> _liShortAddressesOfNotAssignedRealDevices,
                                                                                   ref List<byte> _liShortAddressesOfAssignedRealDevices)
        {
            _liShortAddressesOfNotAssignedRealDevices = new List<byte>();
            _liShortAddressesOfAssignedRealDevices = new List<byte>();
            
            foreach (IDaliRealDevice device in _daliRealDeviceManager.GetEnumerableOfDaliRealDevices())
            {
                // not assigned ?
                if (!device.IsAssigned)
                {
                    // real device shortaddress
                    _liShortAddressesOfNotAssignedRealDevices.Add(device.ShortAddress);
                }
                else
                {
                    // real device assigned shortaddress
                    _liShortAddressesOfAssignedRealDevices.Add(device.AssignedShortAddress);
                }
            }
        }

        /// <summary>
        /// Merges both lists into one without duplicates, unassigned addresses first.
        /// </summary>
        public List<byte> GetListOfUsedShortAddresses(List<byte> _liShortAddressesOfNotAssignedRealDevices, List<byte> _liShortAddressesOfAssignedRealDevices)
        {
            // create list of used shortaddress
            List<byte> liUsedShortAddresses = new List<byte>();
                        
            // add all unassigned real device short addresses
            foreach (byte shortAddress in _liShortAddressesOfNotAssignedRealDevices)
            {
                if (!liUsedShortAddresses.Contains(shortAddress))
                {
                    liUsedShortAddresses.Add(shortAddress);
                }
            }
                        
            // add all assigned real device short addresses
            foreach (byte assignedShortAddress in _liShortAddressesOfAssignedRealDevices)
            {
                if (!liUsedShortAddresses.Contains(assignedShortAddress))
                {
                    liUsedShortAddresses.Add(assignedShortAddress);
                }
            }
            
            return liUsedShortAddresses;
        }

        /// <summary>
        /// Returns every address from 1 through bETS_SHORT_ADDRESS_MAX that is not in the used
        /// list, in ascending order; 0 is never offered.
        /// </summary>
        public List<byte> GetListOfFreeShortAddresses(List<byte> _liUsedShortAddresses)
        {
            // create list of free shortaddress
            List<byte> liFreeShortAddresses = new List<byte>();
            
            for (byte bCounter = 1; bCounter <= DaliConst.bETS_SHORT_ADDRESS_MAX; bCounter++)
            {
                if (!_liUsedShortAddresses.Contains(bCounter))
                {
                    liFreeShortAddresses.Add(bCounter);
                }
            }
            
            return liFreeShortAddresses;
        }

        #endregion
        
        /// <summary>
        /// Creates or clears the given list, then adds each group whose AssignedRealDevices
        /// contains the device and each single device linked to it by reference; containers are not
        /// examined. Returns the number found.
        /// </summary>
        private int GetAssignedVirtualDevicesFromRealDevice(ref List<IDaliVirtualDevice> _liAssignedVirtualDevices, IDaliRealDevice _realDevice)
        {
            // clear collection
            CSHelper.CreateOrClearList(ref _liAssignedVirtualDevices);

            foreach (IDaliVirtualDevice virtualDevice in m_virtualDeviceManager.GetEnumerableOfDaliVirtualDevices())
            {
                if (virtualDevice is IDaliGroup)
                {
                    var daliGroup = virtualDevice as IDaliGroup;

                    if (daliGroup.AssignedRealDevices.Contains(_realDevice))
                    {
                        _liAssignedVirtualDevices.Add(daliGroup);
                    }
                }
                else if (virtualDevice is IDaliSingleDevice)
                {
                    var singleDevice = virtualDevice as IDaliSingleDevice;

                    if (singleDevice.AssignedRealDevice == _realDevice)
                    {
                        _liAssignedVirtualDevices.Add(singleDevice);
                    }
                }
            }
            
            return _liAssignedVirtualDevices.Count;
        }

        /// <summary>
        /// The per-group limit is nDALI_DEVICES_PER_DALI_GROUP_MAX minus the number of defined
        /// single devices, since those take addresses too; groups at or above the reduced-group
        /// instance offset use nDALI_DEVICES_PER_DALI_GROUP_MAX_REDUCED instead.
        /// </summary>
        private UInt32 GetMaxNumberOfDaliDevicesPerDaliGroup(IDaliGroup _daliGroup)
        {
            uint nNumberOfDaliSingleDevices;

            // get maximum number
            UInt32 nMaxNumberOfDaliDevicesPerDaliGroup = DaliConst.nDALI_DEVICES_PER_DALI_GROUP_MAX;

            // get number of used DALI single devices
            nNumberOfDaliSingleDevices = (uint)m_virtualDeviceManager.GetNumberOfDaliSingleDevices();

            // calculate maximum numbers per DALI group
            nMaxNumberOfDaliDevicesPerDaliGroup -= nNumberOfDaliSingleDevices;

            // For these groups the reduced maximum replaces the result outright, so the
            // single-device subtraction above does not apply to them.
            if (_daliGroup.InstanceNumber >= DaliConst.nINSTANCE_NUMBER_OFFSET_OF_DALI_GROUPS_WITH_REDUCED_DALI_DEVICES)
            {
                nMaxNumberOfDaliDevicesPerDaliGroup = DaliConst.nDALI_DEVICES_PER_DALI_GROUP_MAX_REDUCED;
            }

            return nMaxNumberOfDaliDevicesPerDaliGroup;
        }
        #endregion

        #region Private methods for de-assigning

        /// <summary>
        /// Requires a non-empty virtual selection and a selected virtual device before asking
        /// CanDeAssignDevices.
        /// </summary>
        public bool CanDeAssignSelectedDevices()
        {
            bool fCanDeAssign = false;

            if (HasSelectedVirtualDevice())
            {
                IDaliVirtualDevice virtualDevice = m_virtualDeviceManager.GetSelectedVirtualDevice();
                
                if (virtualDevice != null)
                {
                    fCanDeAssign = CanDeAssignDevices(virtualDevice);
                }
            }
            
            return fCanDeAssign;
        }

        /// <summary>
        /// A group can be de-assigned when it has real devices, a single device when it is linked,
        /// a container when it holds a device; any other type returns false, and null throws.
        /// </summary>
        public bool CanDeAssignDevices(IDaliVirtualDevice _virtualDevice)
        {
            // check params
            if (_virtualDevice == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_virtualDevice"));
            }

            bool fCanDeAssign = false;
            
            #region DALI virtual device is a DALI group
            if (_virtualDevice is IDaliGroup)
            {
                IDaliGroup daliGroup = _virtualDevice as IDaliGroup;
                fCanDeAssign = daliGroup.AssignedRealDevices.Count > 0;
            }
            #endregion

            #region DALI virtual device is a DALI single device
            else if (_virtualDevice is IDaliSingleDevice)
            {
                // single DALI device is assigned?
                IDaliSingleDevice daliSingleDevice = _virtualDevice as IDaliSingleDevice;

                fCanDeAssign = daliSingleDevice.AssignedRealDevice != null;
            }
            #endregion

            #region DALI virtual device is a real DALI device container
            else if (_virtualDevice is IDaliRealDeviceContainer)
            {
                IDaliRealDeviceContainer daliRealDeviceContainer = _virtualDevice as IDaliRealDeviceContainer;

                if ((daliRealDeviceContainer != null) && ( daliRealDeviceContainer.IsAssigned))
                {
                    fCanDeAssign = true;
                }
            }
            #endregion
            
            return fCanDeAssign;
        }
        
        #region Assigning

        /// <summary>
        /// Acts only when exactly one virtual device and at least one real device are selected. A
        /// group receives every selected real device, a single device or an empty container only
        /// the first. Returns true once an assignment was carried out; type compatibility and
        /// capacity are not checked again here.
        /// </summary>
        public bool AssignSelectedDevices()
        {
            bool bChecked = false;

            // one virtual and minimum one real DALI device selected from tree view
            List<IDaliBaseDevice> liVirtualSelectedDaliDevices = new List<IDaliBaseDevice>();
            int nVirtualSelectedDaliDevices = m_virtualDeviceManager.GetSelectedDaliDevices(ref liVirtualSelectedDaliDevices);

            List<IDaliBaseDevice> liRealSelectedDaliDevices = new List<IDaliBaseDevice>();
            m_realDeviceManager.GetSelectedDaliDevices(ref liRealSelectedDaliDevices);
            List<IDaliRealDevice> liRealSelectedDevices = GetListOfRealDevicesFromBaseDevices(liRealSelectedDaliDevices); 
            int nRealSelectedDaliDevices = liRealSelectedDevices.Count;

            // only one virtual device selected and minimum instance of one real device in list
            if ((nVirtualSelectedDaliDevices == 1) && (nRealSelectedDaliDevices >= 1))
            {
                // virtual device selected?
                if (nVirtualSelectedDaliDevices == 1)
                {
                    // get first selected virtual DALI device
                    IDaliVirtualDevice virtualDevice = liVirtualSelectedDaliDevices.ElementAt(0) as IDaliVirtualDevice;

                    if (virtualDevice != null)
                    {
                        // DALI group selected?
                        if (virtualDevice is IDaliGroup)
                        {
                            IDaliGroup daliGroup = virtualDevice as IDaliGroup;
                        
                            // OverflowException for a device lacking a free short address is
                            // logged inside and does not stop the others.
                            AssignRealDevicesToDaliGroup(daliGroup, liRealSelectedDevices);

                            bChecked = true;
                        }

                        // DALI single device selected?
                        else if (virtualDevice is IDaliSingleDevice)
                        {
                            IDaliSingleDevice daliSingleDevice = virtualDevice as IDaliSingleDevice;

                            // Only the first selected real device is used;
                            // AssignRealToSingleDevice throws ArgumentException if it is already
                            // assigned.
                            IDaliRealDevice realDevice = liRealSelectedDevices.ElementAt(0);
                                
                            // real DALI device selected?
                            if (realDevice != null)
                            {
                                // all OK
                                AssignRealToSingleDevice(daliSingleDevice, realDevice);

                                bChecked = true;
                            }
                        }

                        // DALI real device container selected?
                        else if (virtualDevice is IDaliRealDeviceContainer)
                        {
                            IDaliRealDeviceContainer realDeviceContainer = virtualDevice as IDaliRealDeviceContainer;

                            // is a fixed container
                            if (realDeviceContainer.IsAssigned == false)
                            {
                                // The container path rechecks the address rule and does nothing,
                                // returning false, when it fails.
                                IDaliRealDevice realDevice = liRealSelectedDevices.ElementAt(0);
                                
                                if (CanAssignDaliRealDeviceToRealDeviceContainer(realDevice, realDeviceContainer))
                                {
                                    AssignRealDeviceToContainer(realDeviceContainer, realDevice);

                                    bChecked = true;
                                }
                            }
                        }
                    }
                }
            }

            return bChecked;
        }
        
        #endregion

        #region De-assigning

        /// <summary>
        /// Uses the first selected virtual item; an empty selection or a selected item that is not
        /// a virtual device passes null, and nothing is de-assigned.
        /// </summary>
        public bool DeAssignSelectedDevices()
        {
            // selected DALI devices
            List<IDaliBaseDevice> liSelectedDaliDevices = new List<IDaliBaseDevice>();
            int nSelectedDaliDevices = m_virtualDeviceManager.GetSelectedDaliDevices(ref liSelectedDaliDevices);
            
            // virtual DALI device?
            IDaliVirtualDevice virtualDevice = null;

            if (nSelectedDaliDevices > 0)
            {
                // A selected item that is not a virtual device becomes null through the as cast.
                virtualDevice = liSelectedDaliDevices.ElementAt(0) as IDaliVirtualDevice;
            }
                
            // de-assign virtual DALI device
            return DeAssignVirtualDevice(virtualDevice);
        }

        /// <summary>
        /// A group loses all its devices; a container loses its device from the container's group.
        /// For these two kinds true is returned even when nothing was assigned, while a single
        /// device returns true only if it was linked.
        /// </summary>
        private bool DeAssignVirtualDevice(IDaliVirtualDevice _virtualDevice)
        {
            bool fCheckedOK = false;

            // group or real device container
            if (_virtualDevice is IDaliGroup || _virtualDevice is IDaliRealDeviceContainer)
            {
                IDaliGroup group = _virtualDevice as IDaliGroup;
                IDaliRealDeviceContainer realDeviceContainer = _virtualDevice as IDaliRealDeviceContainer;
            
                // all real devices from group
                if (group != null)
                {
                    DeAssignAllRealDevicesFromGroup(group);
                }

                // real DALI device from group
                else if ((realDeviceContainer != null) && (realDeviceContainer.DaliRealDevice != null) && (realDeviceContainer.DaliGroup != null))
                {
                    group = realDeviceContainer.DaliGroup;
                    
                    // de-assign real device from group
                    DeAssignRealDeviceFromGroup(group, realDeviceContainer.DaliRealDevice);
                }

                // Reached for any group or container, including a container with no device or
                // group, in which case nothing changed.
                fCheckedOK = true;
            }
            
            // single device
            else if (_virtualDevice is IDaliSingleDevice)
            {
                // single DALI device is assigned?
                IDaliSingleDevice daliSingleDevice = _virtualDevice  as IDaliSingleDevice;
                
                if (daliSingleDevice.AssignedRealDevice != null)
                {
                    DeAssignRealFromSingleDevice(daliSingleDevice);
                
                    fCheckedOK = true;
                }
            }
            
            return fCheckedOK;
        }

        /// <summary>
        /// Public entry for one device; the group is saved immediately, unlike the batch method,
        /// which saves once at the end.
        /// </summary>
        public void AssignRealDeviceToDaliGroup(IDaliGroup _daliGroup, IDaliRealDevice _realDevice)
        {
            // check params
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliGroup"));
            }

            if (_realDevice == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDevice"));
            }
            
            // assign single real device
            AssignRealDeviceToDaliGroup(_daliGroup, _realDevice, true);
        }

        /// <summary>
        /// The short address is found first, so OverflowException leaves the group and device
        /// unchanged. Assigning updates commissioning state, then the real device is saved and,
        /// when requested, the group.
        /// </summary>
        private void AssignRealDeviceToDaliGroup(IDaliGroup _daliGroup, IDaliRealDevice _realDevice, bool _fSaveDaliGroup)
        {
            // get short adress and create real DALI device container
            byte bShortAddress = CheckAndGetShortAdresseForRealDeviceContainer(_realDevice);
                
            // assign real device
            bool fUpdateCommissionigState = true;
            // True means this new link changes the commissioning state of the real device.
            AssignRealDeviceOrCreateContainerToDaliGroup(_daliGroup, _realDevice, bShortAddress, fUpdateCommissionigState);
                
            // save changed real DALI device to ETS project
            SaveDaliRealDevice(_realDevice);
                
            // save changes DALI group to ETS project
            if (_fSaveDaliGroup)
            {
                SaveDaliGroup(_daliGroup);
            }
        }

        /// <summary>
        /// Each device is assigned in turn without saving the group; a missing free short address
        /// is logged as a warning and the rest continue. The group is saved and AssignmentChanged
        /// raised afterwards, even when every device failed.
        /// </summary>
        public void AssignRealDevicesToDaliGroup(IDaliGroup _daliGroup, List<IDaliRealDevice> _liRealDevices)
        {
            // check params
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliGroup"));
            }

            if (_liRealDevices == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_liRealDevices"));
            }
            
            // for every real DALI device
            foreach (IDaliRealDevice realDevice in _liRealDevices)
            {
                // assign single real device
                try
                {
                    // Only OverflowException is caught; any other exception leaves the loop before
                    // the group is saved and before the event.
                    AssignRealDeviceToDaliGroup(_daliGroup, realDevice, false);
                }
                catch (OverflowException ex)
                {
                    LogWarningMsg("Failed to assign real DALI device to DALI group, because of missing free short address. [Real DALI device: Name '{0}'; SA {1} [{2}] / DALI group: Name '{3}'; No {4}] - Exception: {5}",
                                          realDevice.Name, realDevice.AssignedShortAddress, realDevice.ShortAddress,
                                          _daliGroup.Name, _daliGroup.InstanceNumber,
                                          ex.Message);
                }
            }
            
            // save changes DALI group to ETS project
            SaveDaliGroup(_daliGroup);

            // fire event assignment changed
            FireAssignmentChangedEvent(_daliGroup);
        }

        /// <summary>
        /// Refuses a real device already linked anywhere; otherwise links both sides, copies the
        /// single device's name and short address into the real device, saves both and raises
        /// AssignmentChanged.
        /// </summary>
        public void AssignRealToSingleDevice(IDaliSingleDevice _singleDevice, IDaliRealDevice _realDevice)
        {
            // check params
            if (_singleDevice == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_singleDevice"));
            }

            if (_realDevice == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDevice"));
            }

            if (_realDevice.IsAssigned)
            {
                throw new ArgumentException(String.Format("Argument is not valid. ['{0}' is already assigned]", "_realDevice"));
            }
            
            // assign real device
            _singleDevice.AssignRealDevice(_realDevice);
            // The single device is linked first, then the real device receives the
            // group-independent name and address values.
            RealDeviceAssignSingleDevice(_realDevice, _singleDevice);
            
            // save changes single device to ETS project
            SaveDaliSingleDevice(_singleDevice);

            // save changed real DALI device to ETS project
            SaveDaliRealDevice(_realDevice);

            // fire event assignment changed
            FireAssignmentChangedEvent(_singleDevice);
        }

        /// <summary>
        /// Fills an empty container in its group with the given device, marks the group on the
        /// device with commissioning update, saves all group tables and the device, and raises
        /// AssignmentChanged for the container.
        /// </summary>
        public void AssignRealDeviceToContainer(IDaliRealDeviceContainer _realDeviceContainer, IDaliRealDevice _realDevice)
        {
            // check params
            if (_realDeviceContainer == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDeviceContainer"));
            }

            if (_realDevice == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDevice"));
            }

            if (_realDeviceContainer.IsAssigned)
            {
                throw new ArgumentException(String.Format("Argument is not valid. ['{0}' is already assigned]", "_realDeviceContainer"));
            }
            
            // assign real device to container
            IDaliGroup daliGroup = _realDeviceContainer.DaliGroup;

            // The group places the device into this very container, so the container's short
            // address is kept as is.
            daliGroup.AssignRealDeviceToEmptyContainer(_realDeviceContainer, _realDevice);
            
            // Group-wide save follows because a filled container changes both the group assignment
            // table and the empty container table.
            _realDevice.AssignVirtualDevice(daliGroup, true);
            
            // save changes group to ETS project
            SaveDaliGroupsGroupAssignmentsAndEmptyContainers();
            
            // save changed real DALI device to ETS project
            SaveDaliRealDevice(_realDevice);

            // fire event
            FireAssignmentChangedEvent(_realDeviceContainer);
        }

        /// <summary>
        /// Returns the short address a container for this device should use: the device's preferred
        /// one if free, otherwise the lowest free one. A device with ShortAddress 0 is rejected
        /// with ArgumentException, and no free address gives OverflowException.
        /// </summary>
        public byte CheckAndGetShortAdresseForRealDeviceContainer(IDaliRealDevice _realDevice)
        {
            // check params
            if (_realDevice == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDevice"));
            }
            
            // A current short address of 0 is treated as invalid content.
            if (_realDevice.ShortAddress == 0)
            {
                throw new ArgumentException(String.Format("Argument is not valid. ['{0}' has invalid content!]", "_realDevice"));
            }
            
            // check or get next free shortaddress for real device container with real device id
            byte bShortAddress = CheckAndGetNextFreeShortAdresse(_realDevice);
            
            // CheckAndGetNextFreeShortAdresse signals an exhausted address range with 0.
            if (bShortAddress == 0)
            {
                // error
                string sOverflowMessage = "Overflow. [To many short addresses]";
                
                LogErrorMsg(sOverflowMessage);

                throw new OverflowException(sOverflowMessage);
            }
            
            return bShortAddress;
        }

        /// <summary>
        /// Handed to IDaliGroup.AssignRealDeviceOrCreateContainer as the factory the group calls
        /// when it needs a new container.
        /// </summary>
        private IDaliRealDeviceContainer CreateDaliRealDeviceContainer(IDaliGroup _daliGroup, IDaliRealDevice _realDevice, byte _bShortAddress)
        {
            // create container
            IDaliRealDeviceContainer realDeviceContainer = m_virtualDeviceManager.CreateDaliRealDeviceContainer(_daliGroup, _realDevice, _bShortAddress);
                        
            // return it
            return realDeviceContainer;
        }

        /// <summary>
        /// The link is made before the name and address are copied, with commissioning update
        /// requested.
        /// </summary>
        private void RealDeviceAssignSingleDevice(IDaliRealDevice _realDevice, IDaliSingleDevice _singleDevice)
        {
            bool fUpdateCommissioningState = true;

            _realDevice.AssignVirtualDevice(_singleDevice, fUpdateCommissioningState);

            // BeginUpdate and EndUpdate wrap both property writes, so the two changes are applied
            // as one update.
            _realDevice.BeginUpdate();
            _realDevice.AssignedName = _singleDevice.Name;
            _realDevice.AssignedShortAddress = _singleDevice.ShortAddress;
            _realDevice.EndUpdate();
        }

        #endregion

        #region Array stuff

        /// <summary>
        /// Walks every virtual device: groups lose all devices with saves, linked single devices
        /// are de-assigned with saves, and a container holding a device only clears its own link;
        /// for containers no save is made and the real device's own assignment list is not updated
        /// here.
        /// </summary>
        public void DeAssignAllDevices()
        {
            // for every DALI device
            foreach (IDaliVirtualDevice virtualDevice in m_virtualDeviceManager.GetListOfDaliDevices())
            {
                // is group
                if (virtualDevice is IDaliGroup)
                {
                    var group = virtualDevice as IDaliGroup;
                            
                    // de-assign all real devices from group
                    DeAssignAllRealDevicesFromGroup(group);
                }

                // is single device
                else if (virtualDevice is IDaliSingleDevice)
                {
                    // single DALI device
                    var daliSingleDevice = virtualDevice as IDaliSingleDevice;

                    if (daliSingleDevice.AssignedRealDevice != null)
                    {
                        // de-assign single real device
                        DeAssignRealFromSingleDevice(daliSingleDevice);
                    }
                }

                // is real device container
                else if ((virtualDevice is IDaliRealDeviceContainer) && ((virtualDevice as IDaliRealDeviceContainer).DaliRealDevice != null))
                {
                    (virtualDevice as IDaliRealDeviceContainer).DeAssignRealDevice();
                }
            }
        }

        /// <summary>
        /// Each real device drops the group and is saved while the group's list is still intact;
        /// only then is the group emptied and saved.
        /// </summary>
        public void DeAssignAllRealDevicesFromGroup(IDaliGroup _daliGroup)
        {
            // check params
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliGroup"));
            }

            // The loop walks the group's list but changes only the real devices, so the list is
            // not altered during enumeration.
            foreach (IDaliRealDevice realDevice in _daliGroup.AssignedRealDevices)
            {
                realDevice.DeAssignVirtualDevice(_daliGroup);
                
                // save changed real DALI device to ETS project
                SaveDaliRealDevice(realDevice);
            }
            
            // Clearing the group comes after the loop so that the loop can still read every
            // assigned device.
            _daliGroup.DeAssignAllRealDevices();
            
            // save changed DALI group to ETS project
            SaveDaliGroup(_daliGroup);
        }

        /// <summary>
        /// Breaks every link of the real device, to groups and to single devices, saving each
        /// affected side.
        /// </summary>
        public void DeAssignRealDevice(IDaliRealDevice _realDevice)
        {
            // check params
            if (_realDevice == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDevice"));
            }

            // The device's assignments are copied into a new list first, so changes made to them
            // by the de-assign calls below cannot disturb the loop.
            foreach (IDaliVirtualDevice virtualDevice in new List<IDaliVirtualDevice>(_realDevice.AssignedVirtualDevices))
            {
                if (virtualDevice is IDaliGroup)
                {
                    IDaliGroup daliGroup = virtualDevice as IDaliGroup;
                    
                    DeAssignRealDeviceFromGroup(daliGroup, _realDevice);
                }
                else if (virtualDevice is IDaliSingleDevice)
                {
                    IDaliSingleDevice daliSingleDevice = virtualDevice as IDaliSingleDevice;

                    DeAssignRealFromSingleDevice(daliSingleDevice);
                }
            }
        }
        
        /// <summary>
        /// The group side is cleared first, then the device side; both are saved afterwards.
        /// </summary>
        public void DeAssignRealDeviceFromGroup(IDaliGroup _daliGroup, IDaliRealDevice _realDevice)
        {
            // check params
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliGroup"));
            }

            if (_realDevice == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDevice"));
            }

            // de-assign single real device
            _daliGroup.DeAssignRealDevice(_realDevice);
            
            _realDevice.DeAssignVirtualDevice(_daliGroup);

            // save changed DALI group to ETS project
            SaveDaliGroup(_daliGroup);

            // save changed real DALI device to ETS project
            SaveDaliRealDevice(_realDevice);
        }

        /// <summary>
        /// Throws when the single device has no linked real device. The linked device is read
        /// before DeAssignRealDevice clears the link, so both sides can still be updated and saved.
        /// </summary>
        public void DeAssignRealFromSingleDevice(IDaliSingleDevice _singleDevice)
        {
            // check params
            if (_singleDevice == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_singleDevice"));
            }

            if (_singleDevice.AssignedRealDevice == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "AssignedRealDevice"));
            }
            
            // de-assign real device
            IDaliRealDevice assignedRealDevice = _singleDevice.AssignedRealDevice;
            
            // After this call the single device no longer refers to the real device; only the
            // local copy does.
            _singleDevice.DeAssignRealDevice();
            assignedRealDevice.DeAssignVirtualDevice(_singleDevice);
            
            // save changes single device to ETS project
            SaveDaliSingleDevice(_singleDevice);
            
            // save changed real DALI device to ETS project
            SaveDaliRealDevice(assignedRealDevice);
        }

        /// <summary>
        /// Throws when the container is null or empty; keeps the container's device, empties the
        /// container, removes the container's group from the device, and saves all group tables and
        /// the device.
        /// </summary>
        public void DeAssignRealDeviceFromContainer(IDaliRealDeviceContainer _realDeviceContainer)
        {
            // check params
            if (_realDeviceContainer == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDeviceContainer"));
            }
            if (_realDeviceContainer.DaliRealDevice == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "DaliRealDevice"));
            }
            
            // de-assign real device from container
            IDaliRealDevice realDevice = _realDeviceContainer.DaliRealDevice;
            // Emptying the container leaves it in its group as an empty container, which is why
            // the empty container tables are saved too.
            _realDeviceContainer.DeAssignRealDevice();
            
            IDaliGroup daliGroup = _realDeviceContainer.DaliGroup;
            realDevice.DeAssignVirtualDevice(daliGroup);
            
            // save changes group to ETS project
            SaveDaliGroupsGroupAssignmentsAndEmptyContainers();
            
            // save changed real DALI device to ETS project
            SaveDaliRealDevice(realDevice);
        }



        
        #endregion

        #endregion

        #region Find free short address per instance type
        
        /// <summary>
        /// Starts from the device's preferred short address and keeps it if free, otherwise takes
        /// the lowest free one.
        /// </summary>
        private byte CheckAndGetNextFreeShortAdresse(IDaliRealDevice _realDevice)
        {
            // get short adress of real DALI device
            byte bShortAddress = _realDevice.GetShortAddressForAssignment();

            return CheckAndGetNextFreeShortAddress(bShortAddress, _realDevice.ID);
        }

        /// <summary>
        /// Gathers the short addresses of all group containers and of all single devices, each
        /// once. A container at the requested address is skipped when it is empty or holds the
        /// device with the given ID, so a device can keep its own address across groups.
        /// </summary>
        private List<byte> GetListOfUsedShortAddresses(byte _bShortAddress, Guid? _gnDaliRealDeviceID)
        {
            // get list of real device container
            // collection for used short address
            List<byte> liUsedShortAddresses = new List<byte>();
            
            foreach (IDaliVirtualDevice virtualDevice in m_virtualDeviceManager.GetEnumerableOfDaliVirtualDevices())
            {
                // DALI group
                if (virtualDevice is IDaliGroup)
                {
                    // go tru all assigned real device container
                    IDaliGroup group = ((IDaliGroup)virtualDevice);

                    foreach (IDaliRealDeviceContainer daliRealDeviceContainer in group.AssignedRealDeviceContainers)
                    {
                        byte bCurrentShortAddress = daliRealDeviceContainer.ShortAddress;
                        
                        // Only containers at the requested address get the empty and same-device
                        // exceptions; containers at other addresses are counted, empty or not.
                        if (bCurrentShortAddress == _bShortAddress)
                        {
                            // no real DALI device in container => skip
                            if (daliRealDeviceContainer.DaliRealDevice == null)
                            {
                                continue;
                            }

                            // id check => we needs all short address except the one from the real DALI device we search for
                            if (daliRealDeviceContainer.DaliRealDevice.ID == _gnDaliRealDeviceID)
                            {
                                // Example: device A asks for SA 6; containers at SA 6 holding A in
                                // any group do not mark 6 as used, but one holding device B does.
                                continue;
                            }
                        }
                        
                        // store short address
                        if (liUsedShortAddresses.Contains(bCurrentShortAddress) == false)
                        {
                            liUsedShortAddresses.Add(bCurrentShortAddress);
                        }
                    }
                }
                
                // single device
                else if (virtualDevice is IDaliSingleDevice)
                {
                    // store short address
                    byte bCurrentShortAddress = ((IDaliSingleDevice)virtualDevice).ShortAddress;

                    // Single device addresses are counted unconditionally; a container never
                    // reuses one.
                    if (liUsedShortAddresses.Contains(bCurrentShortAddress) == false)
                    {
                        liUsedShortAddresses.Add(bCurrentShortAddress);
                    }
                }
            }
            
            // return list
            return liUsedShortAddresses;
        }

        /// <summary>
        /// Returns the requested address when it is not used, otherwise the lowest address from 1
        /// through bETS_SHORT_ADDRESS_MAX that is unused, or 0 when all are used. Example:
        /// requested 6 with used [1,2,6] gives 3.
        /// </summary>
        private byte CheckAndGetNextFreeShortAddress(byte _bShortAddress, Guid? _gnDaliRealDeviceID)
        {
            // get used short addresses
            byte bShortAddress = _bShortAddress;
            List<byte> liUsedShortAddress = GetListOfUsedShortAddresses(bShortAddress, _gnDaliRealDeviceID);
                
            // process?
            if (liUsedShortAddress.Contains(bShortAddress))
            {
                // 0 stays as the result if the search below finds nothing, and
                // CheckAndGetShortAdresseForRealDeviceContainer turns that into OverflowException.
                bShortAddress = 0;
                liUsedShortAddress.Sort();

                // check complete range of free short addresses
                for (byte bCandidate = 1; bCandidate <= DaliConst.bETS_SHORT_ADDRESS_MAX; bCandidate++)
                {
                    if (liUsedShortAddress.Contains(bCandidate) == false)
                    {
                        // store it
                        bShortAddress = bCandidate;
                            
                        // end loop
                        break;
                    }
                }
            }

            // return short adress
            return bShortAddress;
        }
        #endregion

        #region Private methods for commissioning list entries

        /// <summary>
        /// Starts commissioning asynchronously on the worker; completion and progress come back
        /// through the forwarded commissioning events.
        /// </summary>
        public void DoCommissioning(IDeviceCommunication _deviceCommunication, bool _fCompatibilityMode, bool _fPartialCommissioning)
        {
            // log debug
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new StackFrame().GetMethod().Name);
            
            // This manager is handed to the worker along with the device, database, DALI system,
            // flags and the given communication object.
            m_commissionDaliDevicesWorker.DoCommissionDaliDevicesAsync(m_device, m_databaseManager, m_eDaliSystem, _fCompatibilityMode, _fPartialCommissioning, _deviceCommunication, this);
        }
        
        /// <summary>
        /// Commissioning in the project runs in four steps: real devices linked to single devices,
        /// unlinked single devices, unlinked real devices, then the device search lists. The first
        /// step already moves unlinked real devices from CommissioningRequired to NotCommissioned.
        /// </summary>
        public void DoCommissionDaliDevicesInEtsProject()
        {
            // real DALI devices and assigned single DALI devices
            DoCommissionDaliRealDevicesAndAssignedSingleDevicesInEtsProject();

            // single devices that are not assigned
            DoCommissionDaliSingleDevicesNotAssignedInEtsProject();
                    
            // real DALI devices that are not assigned
            DoCommissionDaliRealDevicesNotAssignedInEtsProject();

            // commissioning device search
            DoCommissionDaliCommissioningDeviceSearchInEtsProject();
        }

        /// <summary>
        /// For each real device awaiting commissioning and linked to a group, the device is
        /// commissioned once and its container in each of its groups is commissioned.
        /// </summary>
        private void DoCommissionDaliRealDevicesAndAssignedContainersInEtsProject()
        {
            // for every real device with commissioning state required
            foreach (IDaliRealDevice realDevice in m_realDeviceManager.GetEnumerableOfDaliRealDevicesMatch(null, null, EnumDaliDeviceCommissioningState.dcsCommissioningRequired))
            {
                // is real device assigned?
                if (realDevice.IsAssigned)
                {
                    // get all assigned virtual devices and commission group or single device

                    // for every assigned virtual device
                    foreach (IDaliVirtualDevice virtualDevice in realDevice.AssignedVirtualDevices)
                    {
                        // DALI group?
                        if (virtualDevice is IDaliGroup)
                        {
                            // commission real device, if still required
                            if (realDevice.CommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioningRequired)
                            {
                                // The state check stops a device in several groups from being
                                // processed again after the first group set it to Commissioned.
                                SetAndSaveDaliRealDeviceCommissioningState(realDevice, EnumDaliDeviceCommissioningState.dcsCommissioned);
                                // The assigned short address becomes the device's actual short
                                // address in memory and in the stored record.
                                UpdateAndSaveDaliRealDeviceShortAddress(realDevice);
                            }

                            // commission real DALI device container
                            (virtualDevice as IDaliGroup).GetRealDeviceContainer(realDevice).Commission();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linked single devices and their real devices are commissioned together; a real device
        /// awaiting commissioning that is not linked to anything is set to NotCommissioned instead.
        /// </summary>
        private void DoCommissionDaliRealDevicesAndAssignedSingleDevicesInEtsProject()
        {
            // for every real device with commissioning state required
            foreach (IDaliRealDevice realDevice in m_realDeviceManager.GetEnumerableOfDaliRealDevicesMatch(null, null, EnumDaliDeviceCommissioningState.dcsCommissioningRequired))
            {
                // is real device assigned?
                if (realDevice.IsAssigned)
                {
                    // get all assigned virtual devices and commission group or single device

                    // for every assigned virtual device (Group / single)
                    foreach (IDaliVirtualDevice virtualDevice in realDevice.AssignedVirtualDevices)
                    {
                        // DALI single device?
                        if (virtualDevice is IDaliSingleDevice)
                        {
                            // commission real device
                            SetAndSaveDaliRealDeviceCommissioningState(realDevice, EnumDaliDeviceCommissioningState.dcsCommissioned);
                            UpdateAndSaveDaliRealDeviceShortAddress(realDevice);
                            
                            // commission single DALI device
                            IDaliSingleDevice daliSingleDevice = virtualDevice as IDaliSingleDevice;
                            UpdateAndSaveDaliSingleDeviceCommissioningState(daliSingleDevice);
                        }
                    }
                }
                
                // is not assigned
                else
                {
                    // Unlinked devices keep no pending commissioning after this pass.
                    SetAndSaveDaliRealDeviceCommissioningState(realDevice, EnumDaliDeviceCommissioningState.dcsNotCommissioned);
                }
            }
        }
        
        /// <summary>
        /// The real-device manager itself is passed again, together with this manager, to its own
        /// load call.
        /// </summary>
        public void DoLoadDaliDevicesFromGateway(bool _fCompatibilityMode, bool _fPartialCommissioning, bool _fAdaptionBrightness)
        {
            // load real DALI devices from gateway
            m_realDeviceManager.DoLoadDaliDevicesFromGateway(m_databaseManager, m_eDaliSystem, this, m_realDeviceManager, _fCompatibilityMode, _fPartialCommissioning, _fAdaptionBrightness);
        }
        
        /// <summary>
        /// Throws when the real-device manager has been set to null through the property.
        /// </summary>
        public bool IsLoadDaliDevicesFromGatewayWorkerBusy()
        {
            // check inner values
            if (m_realDeviceManager == null)
            {
                // Same guard as in DoCancelLoadDaliDevicesFromGateway.
                throw new InvalidOperationException(String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", "m_realDeviceManager"));
            }

            return m_realDeviceManager.IsLoadDaliDevicesFromGatewayWorkerBusy();
        }
        
        public void DoCancelLoadDaliDevicesFromGateway()
        {
            // check inner values
            if (m_realDeviceManager == null)
            {
                throw new InvalidOperationException(String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", "m_realDeviceManager"));
            }

            m_realDeviceManager.DoCancelLoadDaliDevicesFromGateway();
        }
        
        // data access helper to databaase

        // DaliRealDevice
        private void SetAndSaveDaliRealDeviceCommissioningState(IDaliRealDevice _daliRealDevice, EnumDaliDeviceCommissioningState _commissioningState)
        {
            // The stored record is found by the device's InstanceNumber, so object and parameter
            // record must share that number.
            _daliRealDevice.CommissioningState = _commissioningState;
            
            // save commissioning state
            m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliRealDevices.GetRealDevice(_daliRealDevice.InstanceNumber).CommissioningState = _daliRealDevice.CommissioningState;
        }
        
        /// <summary>
        /// Copies the planned short address into the device's actual short address and into its
        /// stored record.
        /// </summary>
        private void UpdateAndSaveDaliRealDeviceShortAddress(IDaliRealDevice _daliRealDevice)
        {
            _daliRealDevice.ShortAddress = _daliRealDevice.AssignedShortAddress;
            
            // save short address
            m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliRealDevices.GetRealDevice(_daliRealDevice.InstanceNumber).ShortAddress = _daliRealDevice.ShortAddress;
        }

        // DaliSingleDevice
        private void UpdateAndSaveDaliSingleDeviceCommissioningState(IDaliSingleDevice _daliSingleDevice)
        {
            // commission        
            _daliSingleDevice.Commission();
                    
            // The single device's Commission result is copied into its stored record, found by
            // InstanceNumber.
            m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliSingleDevices.GetSingleDevice(_daliSingleDevice.InstanceNumber).CommissioningState = _daliSingleDevice.CommissioningState;
        }

        /// <summary>
        /// Commissions every real device still awaiting commissioning that has no link, and stores
        /// its resulting state.
        /// </summary>
        private void DoCommissionDaliRealDevicesNotAssignedInEtsProject()
        {
            // for every real device with commissioning state required
            foreach (IDaliRealDevice realDevice in m_realDeviceManager.GetEnumerableOfDaliRealDevicesMatch(null, null, EnumDaliDeviceCommissioningState.dcsCommissioningRequired))
            {
                // is real device assigned?
                if (!realDevice.IsAssigned)
                {
                    // commissiong state 
                    realDevice.Commission();
                    
                    m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliRealDevices.GetRealDevice(realDevice.InstanceNumber).CommissioningState = realDevice.CommissioningState;
                }
            }
        }

        /// <summary>
        /// Commissions unlinked single devices awaiting commissioning and copies the resulting
        /// state into their stored records.
        /// </summary>
        private void DoCommissionDaliSingleDevicesNotAssignedInEtsProject()
        {
            // for every single DALI device with commissioning state required
            foreach (IDaliSingleDevice daliSingleDevice in m_virtualDeviceManager.GetEnumerableOfDaliSingleDevicesMatch(null, null, EnumDaliDeviceCommissioningState.dcsCommissioningRequired))
            {
                // is real device assigned?
                if (!daliSingleDevice.IsAssigned)
                {
                    // commissiong state 
                    daliSingleDevice.Commission();

                    m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliSingleDevices.GetSingleDevice(daliSingleDevice.InstanceNumber).CommissioningState = daliSingleDevice.CommissioningState;
                }
            }
        }

        /// <summary>
        /// The real-device manager fills three dictionaries keyed by the same integer, holding
        /// device types, sub-information and long addresses, which are then stored in the device
        /// search parameters.
        /// </summary>
        private void DoCommissionDaliCommissioningDeviceSearchInEtsProject()
        {
            // collections for lists
            Dictionary<int, List<EnumDaliDeviceType>> dicFoundRealDevicesDeviceTypes = new Dictionary<int, List<EnumDaliDeviceType>>();
            Dictionary<int, List<SubInformationOfDaliDeviceType>> dicFoundRealDevicesSubInfos = new Dictionary<int, List<SubInformationOfDaliDeviceType>>();
            Dictionary<int, uint> dicFoundRealDevicesLongAddresses = new Dictionary<int, uint>();
            
            // fill lists
            m_realDeviceManager.FillFoundRealDevicesLists(ref dicFoundRealDevicesDeviceTypes, ref dicFoundRealDevicesSubInfos, ref dicFoundRealDevicesLongAddresses);
            
            // commission device search
            IDeviceParameterDaliCommissioningDeviceSearch parameterDaliDeviceSearch = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliCommissioning.DeviceSearch;

            // store them in DALI device search
            parameterDaliDeviceSearch.SetFoundRealDevicesDeviceTypes(dicFoundRealDevicesDeviceTypes);
            parameterDaliDeviceSearch.SetFoundRealDevicesSubInfos(dicFoundRealDevicesSubInfos);
            parameterDaliDeviceSearch.SetFoundRealDevicesLongAddresses(dicFoundRealDevicesLongAddresses);
        }
        
        // Commission group assignments
        public void DoCommissionDaliGroupsInEtsProject()
        {
            // commission group and device search
            DoCommissionDaliRealDevicesAndAssignedContainersInEtsProject();

            // commission group assignments
            DoCommissionDaliGroupAssignmentsInEtsProject();
        }
        
        /// <summary>
        /// The stored commissioning group assignments are replaced wholesale with the tables built
        /// from the virtual manager's current groups, after containers were commissioned.
        /// </summary>
        private void DoCommissionDaliGroupAssignmentsInEtsProject()
        {
            // get all assigments
            List<GroupAssignmentTable> liGroupAssignmentTables = new List<GroupAssignmentTable>();
            m_virtualDeviceManager.FillGroupAssigmentsList(ref liGroupAssignmentTables);

            // store them
            m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliCommissioning.Groups.GroupAssignments = liGroupAssignmentTables;
        }
        #endregion
        
        #region Store DALI devices in ETS project
        
        // check flag
        private bool HasSelectedVirtualDevice()
        {
            // True when the virtual manager reports at least one selected device.
            return (m_virtualDeviceManager.CountSelectedDaliDevices() > 0);
        }
        
        // DALI group
        private void SaveDaliGroup(IDaliGroup _daligroup)
        {
            // All persistence in this class goes through the two managers' Save methods; these
            // wrappers add nothing else.
            m_virtualDeviceManager.SaveDaliGroup(_daligroup);
        }
        
        private void SaveDaliGroupsEmptyContainers()
        {
            m_virtualDeviceManager.SaveDaliGroupsEmptyContainers();
        }
        
        private void SaveDaliGroupsGroupAssignments()
        {
            m_virtualDeviceManager.SaveDaliGroupsGroupAssignments();
        }
        
        private void SaveDaliGroupGroupAssignments(IDaliGroup _daliGroup, GroupAssignmentTable _groupAssignmentTable)
        {
            
            m_virtualDeviceManager.SaveDaliGroupGroupAssignments(_daliGroup, _groupAssignmentTable);
        }
        
        private void SaveDaliGroupsGroupAssignmentsAndEmptyContainers()
        {
            m_virtualDeviceManager.SaveDaliGroupsGroupAssignmentsAndEmptyContainers();
        }

        // DALI real device
        private void SaveDaliRealDevice(IDaliRealDevice _realDevice)
        {
            // Used after every change to a real device's assignment, name, address or
            // commissioning state.
            m_realDeviceManager.SaveDaliRealDevice(_realDevice);
        }
        
        // DALI single device
        private void SaveDaliSingleDevice(IDaliSingleDevice _singleDevice)
        {
            m_virtualDeviceManager.SaveDaliSingleDevice(_singleDevice);
        }
        #endregion

        #endregion

        #region Debug

        /// <summary>
        /// Example: a system whose enum value is 1 gives the prefix "DALI system 1&gt; ".
        /// </summary>
        private string GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
        {
            return String.Format("DALI system {0}> ", (int)_eDaliSystem);
        }

        /// <summary>
        /// The prefix is joined to the format string before the arguments are applied, so
        /// placeholders in the format keep their numbering.
        /// </summary>
        private string GetFormatStringWithDaliSystemPrefix(string _sFormat)
        {
            return GetDaliSystemPrefix(DaliSystem) + _sFormat;
        }

        
        protected void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }
        
        /// <summary>
        /// Writes the prefixed message to the debug log and passes the same format and arguments to
        /// ShowDebugMsg.
        /// </summary>
        private void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            string sFormatWithDaliSystemPrefix = GetFormatStringWithDaliSystemPrefix(_sFormat);
            
            m_log.Debug(sFormatWithDaliSystemPrefix, _obj);
            
            ShowDebugMsg(sFormatWithDaliSystemPrefix, _obj);
        }

        /// <summary>
        /// Lists every real device, each group with its containers, and every single device, with
        /// separate lines for empty categories; the title mentions assignment when either kind of
        /// addressing is on.
        /// </summary>
        private void LogDebugOutputForLoadedDaliDevices(bool _fHasAddressingForDaliGroups, bool _fHasAddressingForDaliSingleDevices)
        {
            string sTitle = "DALI devices loaded";
            
            // Without any addressing nothing was assigned during loading, so the title leaves out
            // the word assigned.
            if ((_fHasAddressingForDaliGroups == false) && (_fHasAddressingForDaliSingleDevices == false))
            {
                LogDebugMsg(sTitle + ":");
            }
            else
            {
                LogDebugMsg(sTitle + " and assigned:");
            }
            
            ShowDebugMsgNewLine();


            // real DALI devices
            if (m_realDeviceManager.HasDaliDevice())
            {
                LogDebugMsg("Real DALI devices:");

                // for every real DALI devices
                foreach (IDaliRealDevice realDevice in m_realDeviceManager.GetEnumerableOfDaliRealDevices())
                {
                    LogDebugMsg("  No.: {0,2}, Name: {1}, SA: 0x{2:X2}, LA: 0x{3:X6}, State: {4}, Comm.State: {5}",
                                    realDevice.InstanceNumber, realDevice.Name, realDevice.ShortAddress, realDevice.LongAddress, realDevice.State.ToString(), realDevice.CommissioningState.ToString());
                }
            }
            else
            {
                LogDebugMsg("No real DALI device loaded!");
            }
            
            ShowDebugMsgNewLine();
            
            // DALI groups
            if (m_virtualDeviceManager.HasDaliGroup())
            {
                LogDebugMsg("DALI groups:");

                // for every real DALI devices
                foreach (IDaliGroup daliGroup in m_virtualDeviceManager.GetEnumerableOfDaliGroups())
                {
                    LogDebugMsg("  No.: {0,2}, Name: {1}, GroupType: {2}, State: {3}, Comm.State: {4}",
                                    daliGroup.InstanceNumber, daliGroup.Name, daliGroup.GroupType.ToString(), daliGroup.State.ToString(), daliGroup.CommissioningState.ToString());

                    // any real DALI device assignment in following hierarchy level?
                    if (daliGroup.AssignedRealDeviceContainers.Count > 0)
                    {
                        // real DALI device container
                        LogDebugMsg("    Real DALI device container:");
                        
                        // for every real DALI device container
                        foreach (IDaliRealDeviceContainer realDeviceContainer in daliGroup.AssignedRealDeviceContainers)
                        {
                            LogDebugMsg("      No.: {0,2}, Name: {1}, SA: 0x{2:X2}, State: {3}, Comm.State: {4}",
                                            realDeviceContainer.InstanceNumber, realDeviceContainer.Name, realDeviceContainer.ShortAddress, realDeviceContainer.State.ToString(), realDeviceContainer.CommissioningState.ToString());
                        }
                    }
                    else
                    {
                        // list of real DALI device container is not existing or empty
                        LogDebugMsg("    No real DALI device container assigned!");
                    }
                }
            }
            else
            {
                LogDebugMsg("No DALI group loaded!");
            }
            
            ShowDebugMsgNewLine();
            
            // DALI single device
            if (m_virtualDeviceManager.HasDaliSingleDevice())
            {
                LogDebugMsg("Single DALI devices:");

                // for every DALI single device
                foreach (IDaliSingleDevice daliSingleDevice in m_virtualDeviceManager.GetEnumerableOfDaliSingleDevices())
                {
                    LogDebugMsg("  No.: {0,2}, Name: {1}, SA: 0x{2:X2}, DeviceType: {3}, State: {4}, Comm.State: {5}",
                                daliSingleDevice.InstanceNumber, daliSingleDevice.Name, daliSingleDevice.ShortAddress, daliSingleDevice.DaliDeviceType.ToString(), daliSingleDevice.State.ToString(), daliSingleDevice.CommissioningState.ToString());
                }
            }
            else
            {
                LogDebugMsg("No single DALI device loaded!");
            }
            
            ShowDebugMsgNewLine();
        }

        /// <summary>
        /// Same prefixing as LogDebugMsg, written at error level.
        /// </summary>
        private void LogErrorMsg(string _sFormat, params object[] _obj)
        {
            string sFormatWithDaliSystemPrefix = GetFormatStringWithDaliSystemPrefix(_sFormat);
            
            m_log.Error(sFormatWithDaliSystemPrefix, _obj);
            
            ShowDebugMsg(sFormatWithDaliSystemPrefix, _obj);
        }

        /// <summary>
        /// Used for a missing free short address while assigning several devices to a group.
        /// </summary>
        private void LogWarningMsg(string _sFormat, params object[] _obj)
        {
            string sFormatWithDaliSystemPrefix = GetFormatStringWithDaliSystemPrefix(_sFormat);
            
            m_log.Warning(sFormatWithDaliSystemPrefix, _obj);
            
            ShowDebugMsg(sFormatWithDaliSystemPrefix, _obj);
        }

        /// <summary>
        /// Relays debug messages from the commissioning worker unchanged, with this manager as
        /// sender.
        /// </summary>
        protected void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            FireDebugMessageEvent(e);
        }

        private void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        /// <summary>
        /// Passes an empty format with no arguments to ShowDebugMsg, to separate sections of the
        /// dump.
        /// </summary>
        private void ShowDebugMsgNewLine()
        {
            ShowDebugMsg(String.Empty);
        }
        
        #endregion
    }
}
