using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// This class represents a DALI virtual device manager
    /// </summary>
    public class DaliVirtualDeviceManager : DaliDeviceManager, IDaliVirtualDeviceManager, ICanFireVirtualDeviceChanged
    {
        #region Private Fields
        /// <summary>
        /// The UseProjectedName property
        /// </summary>
        private bool m_fUseProjectedName;

        /// <summary>
        /// The 'ILoadDaliVirtualDevicesFromEtsProjectWorker' object
        /// </summary>
        private ILoadDaliVirtualDevicesFromEtsProjectWorker m_loadDaliVirtualDevicesFromEtsProjectWorker;
        #endregion

        #region Public Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="DaliVirtualDeviceManager"/> class
        /// </summary>
        /// <param name="_log">A reference to a Log object</param>
        /// <param name="_project">A reference to the project</param>
        /// <param name="_device">A reference to the device</param>
        /// <param name="_eDaliSystem">A DALI system mode</param>
        /// <param name="_databaseManager">A reference to a DatabaseManager object</param>
        public DaliVirtualDeviceManager(ILogger _log, IProject _project, IDevice _device, EnumDaliSystem _eDaliSystem, IDatabaseManager _databaseManager)
            : base(_log, _project, _device, _eDaliSystem, _databaseManager)
        {
            // Set some private member fields
            m_fUseProjectedName = false;

            // Get everything ready before we really start
            InitLoadDaliDevicesFromEtsProjectWorker();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets a value that indicates whether this worker is busy or not
        /// </summary>
        public bool IsWorkerBusy => GetIsWorkerBusy();

        /// <summary>
        /// Gets or sets a value that indicates whether we use
        /// the projected name of a DALI device or not
        /// </summary>
        public bool UseProjectedName
        {
            // Read by RenameDaliRealDeviceContainer to decide whether a container's AssignedName
            // or Name is changed.
            get
            {
                return m_fUseProjectedName;
            }
            set
            {
                m_fUseProjectedName = value;
            }
        }
        #endregion

        #region Public Event
        /// <summary>
        /// This event will occur when the Virtual DALI device has changed
        /// </summary>
        public event EventHandler<VirtualDeviceChangedEventArgs> VirtualDeviceChanged;
        #endregion

        #region Protected Methods
        /// <summary>
        /// Dispose all resources held by this object
        /// </summary>
        /// <param name="_fDisposing">
        /// True if user is calling Dispose() or False if Close()
        /// </param>
        protected override void Dispose(bool _fDisposing)
        {
            // Makes repeated Dispose calls a no-op.
            if (Disposed)
            {
                return;
            }

            // Dispose of managed objects
            if (_fDisposing)
            {
                // During dispose, it is safe to call other objects that
                // themselves inherit from IDisposable to clean them up.
                DisposeWorker();
            }

            // Finally, call the parent's protected method
            base.Dispose(_fDisposing);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// (Destructs) disposes the worker that loads the DALI virtual devices from the ETS-Project
        /// </summary>
        private void DisposeWorker()
        {
            // Handlers are detached before the worker is disposed, so no later worker event
            // reaches this manager.
            if (m_loadDaliVirtualDevicesFromEtsProjectWorker != null)
            {
                UnregisterEventHandlerOfLoadDaliVirtualDevicesFromEtsProjectWorker(m_loadDaliVirtualDevicesFromEtsProjectWorker);
                m_loadDaliVirtualDevicesFromEtsProjectWorker.Dispose();
                // After this the field is null. IsLoadDaliDevicesFromEtsProjectWorkerBusy and
                // DoLoadDaliVirtualDevicesFromEtsProject dereference it unchecked, so they must
                // not be called after disposal.
                m_loadDaliVirtualDevicesFromEtsProjectWorker = null;
            }
        }
        /// <summary>
        /// Initializes the worker that loads the DALI devices from the ETS project
        /// </summary>
        private void InitLoadDaliDevicesFromEtsProjectWorker()
        {
            // A second call keeps the existing worker instead of replacing it and leaving the old
            // one subscribed.
            if (m_loadDaliVirtualDevicesFromEtsProjectWorker != null)
            {
                return;
            }
            m_loadDaliVirtualDevicesFromEtsProjectWorker = new LoadDaliVirtualDevicesFromEtsProjectWorker(m_log);
            RegisterEventHandlerOfLoadDaliVirtualDevicesFromEtsProjectWorker(m_loadDaliVirtualDevicesFromEtsProjectWorker);
        }
        /// <summary>
        /// Registers the event handler of the worker that loads the DALI devices from the ETS project
        /// </summary>
        /// <param name="_loadDaliVirtualDevicesFromEtsProjectWorker">The LoadDaliVirtualDevicesFromEtsProjectWorker object</param>
        private void RegisterEventHandlerOfLoadDaliVirtualDevicesFromEtsProjectWorker(ILoadDaliVirtualDevicesFromEtsProjectWorker _loadDaliVirtualDevicesFromEtsProjectWorker)
        {
            if (_loadDaliVirtualDevicesFromEtsProjectWorker == null)
            {
                return;
            }
            // Detaching first keeps the handlers from being attached twice, which would run each
            // handler twice per event. Removing a handler that is not attached does nothing.
            UnregisterEventHandlerOfLoadDaliVirtualDevicesFromEtsProjectWorker(_loadDaliVirtualDevicesFromEtsProjectWorker);
            _loadDaliVirtualDevicesFromEtsProjectWorker.CompleteEvent += OnLoadDaliVirtualDevicesFromEtsProjectCompleteEvent;
            _loadDaliVirtualDevicesFromEtsProjectWorker.ProgressChangedEvent += OnLoadDaliVirtualDevicesFromEtsProjectProgressChangedEvent;
            _loadDaliVirtualDevicesFromEtsProjectWorker.DebugMessageEvent += OnDebugMessageEvent;
        }
        /// <summary>
        /// Unregisters the event handler of the worker that loads the DALI devices from the ETS project
        /// </summary>
        /// <param name="_loadDaliVirtualDevicesFromEtsProjectWorker">The LoadDaliVirtualDevicesFromEtsProjectWorker object</param>
        private void UnregisterEventHandlerOfLoadDaliVirtualDevicesFromEtsProjectWorker(ILoadDaliVirtualDevicesFromEtsProjectWorker _loadDaliVirtualDevicesFromEtsProjectWorker)
        {
            if (_loadDaliVirtualDevicesFromEtsProjectWorker == null)
            {
                return;
            }
            _loadDaliVirtualDevicesFromEtsProjectWorker.CompleteEvent -= OnLoadDaliVirtualDevicesFromEtsProjectCompleteEvent;
            _loadDaliVirtualDevicesFromEtsProjectWorker.ProgressChangedEvent -= OnLoadDaliVirtualDevicesFromEtsProjectProgressChangedEvent;
            _loadDaliVirtualDevicesFromEtsProjectWorker.DebugMessageEvent -= OnDebugMessageEvent;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Cancels, if it is busy, the worker that loads the DALI devices from the ETS project
        /// </summary>
        public void DoCancelLoadDaliDevicesFromEtsProject()
        {
            // Null-conditional, so cancelling after disposal does nothing.
            m_loadDaliVirtualDevicesFromEtsProjectWorker?.DoCancel();
        }
        /// <summary>
        /// Cancels, if it is busy, the current worker
        /// </summary>
        public void DoCancelWorker()
        {
            // Cancels without checking whether the worker is busy; DoCancelWorkerIfIsBusy checks
            // first.
            DoCancelLoadDaliDevicesFromEtsProject();
        }
        /// <summary>
        /// Cancels, if it is busy, the current worker
        /// </summary>
        public void DoCancelWorkerIfIsBusy()
        {
            if (IsLoadDaliDevicesFromEtsProjectWorkerBusy())
            {
                DoCancelLoadDaliDevicesFromEtsProject();
            }
        }
        /// <summary>
        /// Commission the virtual DALI devices in the ETS project
        /// </summary>
        /// 
        /// <remarks>
        /// This will be called when a DALI Commissioning File is imported
        /// </remarks>
        public void DoCommissionVirtualDaliDevicesInEtsProjectSync()
        {
            // Each element is cast to IDaliVirtualDevice by the foreach, so a list entry of
            // another type throws InvalidCastException.
            var liSelectedDaliDevices = GetListOfDaliDevices();
            foreach (IDaliVirtualDevice d in liSelectedDaliDevices)
            {
                // Only devices in state dsAssigned become commissioned; all others keep their
                // commissioning state.
                if (d.State == EnumDaliDeviceState.dsAssigned)
                {
                    d.CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioned;
                }
            }
        }
        /// <summary>
        /// Loads the virtual DALI devices from the current ETS project
        /// asynchronously
        /// </summary>
        public void DoLoadVirtualDaliDevicesFromEtsProject()
        {
            // The state reads Unknown until the first progress event sets Loading, rather than
            // showing the result of a previous load.
            m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Unknown;
            DoLoadDaliVirtualDevicesFromEtsProject(m_eDaliSystem);
        }
        /// <summary>
        /// Loads the virtual DALI devices from the current ETS project
        /// asynchronously
        /// </summary>
        /// <param name="_eDaliSystem">A DALI system mode</param>
        private void DoLoadDaliVirtualDevicesFromEtsProject(EnumDaliSystem _eDaliSystem)
        {
            // Logging...
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            // Create args for the worker
            var args = new LoadDaliVirtualDevicesFromEtsProjectWorkerArgs(m_databaseManager, _eDaliSystem);

            // Start the worker
            m_loadDaliVirtualDevicesFromEtsProjectWorker.DoLoadDaliVirtualDevicesFromEtsProjectAsync(args);

            // Logging...
            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);
        }
        /// <summary>
        /// Gets a value that indicates whether this worker is busy or not
        /// </summary>
        /// <returns>The value whether this worker is busy or not</returns>
        public bool GetIsWorkerBusy()
        {
            // Only one worker exists, so busy means the ETS load is running.
            return IsLoadDaliDevicesFromEtsProjectWorkerBusy();
        }
        /// <summary>
        /// Gets a value that indicates whether the worker that loads the DALI devices from the ETS project is busy or not
        /// </summary>
        /// <returns>True if the worker is still loading the DALI devices from the ETS project, otherwise False</returns>
        public bool IsLoadDaliDevicesFromEtsProjectWorkerBusy()
        {
            // No null check: throws NullReferenceException once DisposeWorker has run.
            return m_loadDaliVirtualDevicesFromEtsProjectWorker.IsBusy;
        }

        /// <summary>
        /// Creates a DALI device container without link to a real DALI device and
        /// connects it with the DALI group
        /// </summary>
        /// <param name="_sName">The name for the DALI device container</param>
        /// <param name="_bShortAddress">The DALI short address</param>
        /// <param name="_daliGroup">The DALI group the device is assigned to</param>
        /// <returns>
        /// The DALI device container object
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// If a required argument is null.
        /// </exception>
        public IDaliRealDeviceContainer CreateEmptyDaliRealDeviceContainer(string _sName, byte _bShortAddress, IDaliGroup _daliGroup)
        {
            // The name is not checked here; only the group is required.
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliGroup)));
            }

            var daliRealDeviceContainer = new DaliRealDeviceContainer(_sName, _bShortAddress, _daliGroup);
            if (daliRealDeviceContainer != null)
            {
                // Caching and hooking PropertyChanged happen together, so changes to the new
                // container reach VirtualDeviceChanged.
                AddDaliRealDeviceContainerToCacheAndRegisterEvents(daliRealDeviceContainer);
            }
            return daliRealDeviceContainer;
        }
        /// <summary>
        /// Creates a DALI device container & link a real DALI device to the container and
        /// connects it with the DALI group
        /// </summary>
        /// <param name="_daliGroup">The DALI group</param>
        /// <param name="_realDevice">The real DALI device</param>
        /// <param name="_bShortAddress">The DALI short address</param>
        /// <returns>
        /// The DALI device container object
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// If a required argument is null.
        /// </exception>
        public IDaliRealDeviceContainer CreateDaliRealDeviceContainer(IDaliGroup _daliGroup, IDaliRealDevice _realDevice, byte _bShortAddress)
        {
            // Both the group and the real device are required. The short address is passed through
            // unchecked.
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliGroup)));
            }
            if (_realDevice == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_realDevice)));
            }

            var daliRealDeviceContainer = new DaliRealDeviceContainer(_daliGroup, _realDevice, _bShortAddress);
            if (daliRealDeviceContainer != null)
            {
                // Caching and hooking PropertyChanged happen together, so changes to the new
                // container reach VirtualDeviceChanged.
                AddDaliRealDeviceContainerToCacheAndRegisterEvents(daliRealDeviceContainer);
            }
            return daliRealDeviceContainer;
        }
        /// <summary>
        /// Adds a DALI device container to the cache and register events
        /// </summary>
        /// <param name="_realDeviceContainer">The DALI device container</param>
        private void AddDaliRealDeviceContainerToCacheAndRegisterEvents(IDaliRealDeviceContainer _realDeviceContainer)
        {
            // The container goes to the cache; linking it to its group is left to the container's
            // constructor.
            m_daliDevicesCache.AddDaliDevice(_realDeviceContainer);
            // Safe to call for an already hooked device, because registration detaches first.
            RegisterPropertyChangedEventForDaliVirtualDevice(_realDeviceContainer);
        }

        /// <summary>
        /// Removes DALI device containers that are not assigned to a real DALI device
        /// from all DALI groups
        /// </summary>
        /// <returns>
        /// The number of DALI device containers removed
        /// </returns>
        public int RemoveAllNotAssignedDaliRealDeviceContainers()
        {
            // GetEnumerableOfDaliGroups is a lazy query over the cache. Groups are collected
            // first, so containers are removed from the cache only after that enumeration has
            // finished.
            var liDaliGroup = new List<IDaliGroup>();
            foreach (IDaliGroup d in GetEnumerableOfDaliGroups())
            {
                if (d.HasNotAssignedRealDeviceContainer)
                {
                    liDaliGroup.Add(d);
                }
            }
            // Returns the total over all groups, 0 if no group has an unassigned container.
            return RemoveNotAssignedDaliRealDeviceContainersFromDaliGroups(liDaliGroup);
        }
        /// <summary>
        /// Removes a DALI device container from the cache
        /// </summary>
        /// <param name="_realDeviceContainer">The DALI device container to remove</param>
        /// <returns>
        /// True if removed, otherwise False
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// If a required argument is null.
        /// </exception>
        public bool RemoveDaliRealDeviceContainer(IDaliRealDeviceContainer _realDeviceContainer)
        {
            // Throws for null, unlike the bulk removal methods, which return 0.
            if (_realDeviceContainer == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_realDeviceContainer)));
            }

            // The group is read first, because it is needed after the container is de-assigned.
            var daliGroup = _realDeviceContainer.DaliGroup;
            bool fIsAssigned = _realDeviceContainer.IsAssigned;
            if (fIsAssigned)
            {
                // The link is cleared on both sides and saved before the container leaves its
                // group.
                DeAssignRealDeviceFromContainer(_realDeviceContainer);
                SaveGroupAssignmentsToDatabase();

                // From here on fIsAssigned is false on every path, so the check below holds
                // whenever the group removal succeeds.
                fIsAssigned = false;
            }

            // The handler is detached only if the group really held the container.
            if (daliGroup.RemoveRealDeviceContainer(_realDeviceContainer))
            {
                UnregisterPropertyChangedEventForDaliVirtualDevice(_realDeviceContainer);

                if (!fIsAssigned)
                {
                    // Empty containers are saved again, since the group now holds one container
                    // fewer.
                    SaveEmptyContainersToDatabase();
                }
            }

            // The return value comes only from the cache removal, which runs even if the group did
            // not hold the container.
            return m_daliDevicesCache.RemoveDaliDevice(_realDeviceContainer);
        }
        /// <summary>
        /// Removes DALI device containers that are not assigned to a real DALI device
        /// from a DALI group
        /// </summary>
        /// <param name="_daliGroup">A DALI group</param>
        /// <returns>
        /// The number of DALI device containers removed
        /// </returns>
        public int RemoveNotAssignedDaliRealDeviceContainersFromDaliGroup(IDaliGroup _daliGroup)
        {
            // A null group counts as nothing removed instead of throwing.
            if (_daliGroup == null)
            {
                return 0;
            }

            int numberOfRemovedDevices = 0;

            // Copied first, because RemoveDaliRealDeviceContainer changes the group's container
            // collection during the loop.
            var liDevicesToRemove = new List<IDaliRealDeviceContainer>(_daliGroup.AssignedRealDeviceContainers);
            foreach (IDaliRealDeviceContainer d in liDevicesToRemove)
            {
                // Only unassigned containers are removed. Each removal saves empty containers to
                // the database, so n removals mean n writes.
                if (!d.IsAssigned)
                {
                    if (RemoveDaliRealDeviceContainer(d))
                    {
                        // Counts only containers the cache actually removed.
                        numberOfRemovedDevices++;
                    }
                }
            }
            return numberOfRemovedDevices;
        }
        /// <summary>
        /// Removes DALI device containers that are not assigned to a real DALI device
        /// from DALI group list
        /// </summary>
        /// <param name="_liDaliGroups">A list of DALI groups</param>
        /// <returns>
        /// The number of DALI device containers removed
        /// </returns>
        public int RemoveNotAssignedDaliRealDeviceContainersFromDaliGroups(List<IDaliGroup> _liDaliGroups)
        {
            // A null list counts as nothing removed.
            if (_liDaliGroups == null)
            {
                return 0;
            }

            int numberOfRemovedDevices = 0;

            foreach (IDaliGroup d in _liDaliGroups)
            {
                // Sums the per-group counts; e.g. groups removing 2, 0 and 1 containers give 3.
                numberOfRemovedDevices += RemoveNotAssignedDaliRealDeviceContainersFromDaliGroup(d);
            }
            return numberOfRemovedDevices;
        }
        /// <summary>
        /// Try to de-assign a real DALI device from the DALI device container
        /// </summary>
        /// <param name="_realDeviceContainer">A DALI device container</param>
        private void DeAssignRealDeviceFromContainer(IDaliRealDeviceContainer _realDeviceContainer)
        {
            // Throws for null.
            if (_realDeviceContainer == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_realDeviceContainer)));
            }

            // The real device is read before the container is de-assigned. It is then de-assigned
            // from the group on its own side.
            var daliRealDevice = _realDeviceContainer.DaliRealDevice;
            _realDeviceContainer.DeAssignRealDevice();
            var daliGroup = _realDeviceContainer.DaliGroup;
            daliRealDevice.DeAssignVirtualDevice(daliGroup);

            // Saves both group tables, then the real device. RemoveDaliRealDeviceContainer saves
            // group assignments once more right after.
            SaveDaliGroupsGroupAssignmentsAndEmptyContainers();
            SaveDaliRealDevice(daliRealDevice);
        }

        /// <summary>
        /// This event will occur when the worker [LoadDaliVirtualDevicesFromEtsProjectWorker] has finished
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnLoadDaliVirtualDevicesFromEtsProjectCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            // An error and a cancellation both leave the state Unknown and the cache unchanged, so
            // no complete event follows.
            if (e.Error != null)
            {
                m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Unknown;
            }
            else if (e.Cancelled)
            {
                m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Unknown;
            }
            else
            {
                // The worker's result must be a LoadDaliVirtualDevicesFromEtsProjectWorkerResult;
                // any other type gives null and the next line throws.
                var result = e.Result as LoadDaliVirtualDevicesFromEtsProjectWorkerResult;

                // This call also sets the state to Loaded, which the check at the end of this
                // handler depends on.
                FillDaliDevicesCacheWithDaliDevicesFromListAndRegisterPropertyChangedEventForDaliVirtualDevices(result.DaliVirtualDevices);

                string sDisplayMsg;
                sDisplayMsg = string.Format("Virtual DALI devices loaded [{0}]:", result.DaliVirtualDevices.Count);
                LogInfoMsg(sDisplayMsg);

                // Write a list of loaded devices to the logfile
                if (m_log.IsDebugEnabled)
                {
                    // The device lists are walked only when debug logging is on; otherwise the
                    // cache is not enumerated here.
                    LogDebugMsg("DALI groups:");
                    foreach (var daliGroup in GetEnumerableOfDaliGroups())
                    {
                        LogDebugMsg("  No.: {0,2}, Name: {1}, GroupType: {2}", daliGroup.InstanceNumber, daliGroup.Name, daliGroup.GroupType.ToString());
                    }
                    ShowDebugMsgNewLine();

                    LogDebugMsg("Single DALI devices:");
                    foreach (var daliDevice in GetEnumerableOfDaliSingleDevices())
                    {
                        // The short address prints as two hex digits, e.g. 10 prints as 0x0A.
                        LogDebugMsg("  No.: {0,2}, Name: {1}, SA: 0x{2:X2}, DeviceType: {3}, State: {4}, Comm.State: {5}",
                            daliDevice.InstanceNumber, daliDevice.Name, daliDevice.ShortAddress, daliDevice.DaliDeviceType.ToString(), daliDevice.State.ToString(), daliDevice.CommissioningState.ToString());
                    }
                    ShowDebugMsgNewLine();
                }
            }

            // Fire the event when the devices are loaded
            if (m_eDaliDeviceManagerState == EnumDaliDeviceManagerState.Loaded)
            {
                // Only a successful load reaches Loaded, so subscribers hear of completion only on
                // success.
                FireLoadDaliDevicesFromEtsProjectCompleteEvent(e);
            }
        }
        /// <summary>
        /// This event will occur when the worker [LoadDaliVirtualDevicesFromEtsProjectWorker] has changed its progress
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void OnLoadDaliVirtualDevicesFromEtsProjectProgressChangedEvent(object sender, ProgressChangedEventArgs e)
        {
            // Every progress report sets Loading; only the completion handler moves the state on.
            m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Loading;

            // Progress is passed on unchanged.
            FireLoadDaliDevicesFromEtsProjectProgressChangedEvent(e);
        }

        /// <summary>
        /// Fills the DALI devices cache with all DALI devices from the list and
        /// register the property changed event for all virtual DALI devices within the list
        /// </summary>
        /// <param name="_daliVirtualDevices">A list of DALI virtual devices</param>
        private void FillDaliDevicesCacheWithDaliDevicesFromListAndRegisterPropertyChangedEventForDaliVirtualDevices(List<IDaliVirtualDevice> _daliVirtualDevices)
        {
            // Unregister the event of the DALI virtual devices that are already in the cache
            var liCachedDaliVirtualDevices = m_daliDevicesCache.GetDaliVirtualDevices();
            // Devices from the old cache are detached before the refill, so a device dropped from
            // the cache no longer feeds VirtualDeviceChanged.
            UnregisterPropertyChangedEventForDaliVirtualDevices(liCachedDaliVirtualDevices);

            // Fill the cache with the new list
            m_daliDevicesCache.FillDaliDevicesCacheWithDaliDevicesFromList(_daliVirtualDevices);

            // Register the event of the DALI virtual devices that are in the cache
            liCachedDaliVirtualDevices = m_daliDevicesCache.GetDaliVirtualDevices();
            // Devices present both before and after the refill end up with exactly one
            // subscription.
            RegisterPropertyChangedEventForDaliVirtualDevices(liCachedDaliVirtualDevices);

            // Set the device manager state
            m_eDaliDeviceManagerState = EnumDaliDeviceManagerState.Loaded;
        }
        /// <summary>
        /// Registers the property changed event for all virtual DALI devices within the list
        /// </summary>
        /// <param name="_daliVirtualDevices">A list of DALI virtual devices</param>
        private void RegisterPropertyChangedEventForDaliVirtualDevices(List<IDaliVirtualDevice> _daliVirtualDevices)
        {
            // Each device is detached before it is attached, so calling this twice for the same
            // list attaches only once.
            foreach (IDaliVirtualDevice d in _daliVirtualDevices)
            {
                RegisterPropertyChangedEventForDaliVirtualDevice(d);
            }
        }
        /// <summary>
        /// Registers the property changed event for a virtual DALI device
        /// </summary>
        /// <param name="_daliVirtualDevice">The DALI virtual device</param>
        private void RegisterPropertyChangedEventForDaliVirtualDevice(IDaliVirtualDevice _daliVirtualDevice)
        {
            // Unregister the event first
            _daliVirtualDevice.PropertyChanged -= OnDaliVirtualDevice_PropertyChanged;

            // Register the event
            _daliVirtualDevice.PropertyChanged += OnDaliVirtualDevice_PropertyChanged;
        }
        /// <summary>
        /// Unregister the property changed event for all virtual DALI devices within the list
        /// </summary>
        /// <param name="_daliVirtualDevices">A list of DALI virtual devices</param>
        private void UnregisterPropertyChangedEventForDaliVirtualDevices(List<IDaliVirtualDevice> _daliVirtualDevices)
        {
            // Detaching a handler that is not attached does nothing.
            foreach (IDaliVirtualDevice d in _daliVirtualDevices)
            {
                UnregisterPropertyChangedEventForDaliVirtualDevice(d);
            }
        }
        /// <summary>
        /// Unregister the property changed event for a virtual DALI device
        /// </summary>
        /// <param name="_daliVirtualDevice">The DALI virtual device</param>
        private void UnregisterPropertyChangedEventForDaliVirtualDevice(IDaliVirtualDevice _daliVirtualDevice)
        {
            // Removes the handler that OnDaliVirtualDevice_PropertyChanged needs to fire
            // VirtualDeviceChanged for this device.
            _daliVirtualDevice.PropertyChanged -= OnDaliVirtualDevice_PropertyChanged;
        }

        /// <summary>
        /// Fills the group assigmengt list with the data from the database
        /// </summary>
        /// <param name="_liGroupAssigments">A list of group assignments</param>
        public void FillGroupAssigmentsList(ref List<GroupAssignmentTable> _liGroupAssigments)
        {
            // The caller's list is not filled. The ref argument is replaced by a new list with one
            // GroupAssignmentTable per group.
            var liDaliGroups = new List<IDaliGroup>();
            GetDaliGroups(ref liDaliGroups);

            _liGroupAssigments = CreateListOfGroupAssignmentsFromDaliGroups(liDaliGroups);
        }

        /// <summary>
        /// Occurs the event [VirtualDeviceChanged]
        /// </summary>
        /// <param name="_daliVirtualDevice">The DALI virtual device that has changed</param>
        /// <param name="_propertyChangedEventArgs">The PropertyChangedEventArgs object</param>
        private void FireEventVirtualDeviceChanged(IDaliVirtualDevice _daliVirtualDevice, PropertyChangedEventArgs _propertyChangedEventArgs = null)
        {
            // The property details may be null, since the parameter is optional.
            VirtualDeviceChangedEventArgs arg = new VirtualDeviceChangedEventArgs(_daliVirtualDevice, _propertyChangedEventArgs);
            VirtualDeviceChanged?.Invoke(this, arg);
        }

        /// <summary>
        /// Gets the selected DALI virtual device
        /// </summary>
        /// <returns>
        /// The selected DALI virtual device or null)
        /// </returns>
        public IDaliVirtualDevice GetSelectedVirtualDevice()
        {
            IDaliVirtualDevice daliDevice = null;

            var liDaliDevices = new List<IDaliBaseDevice>();
            // Only the first selected device counts. The result is null if nothing is selected or
            // if that device is not a virtual device.
            if (GetSelectedDaliDevices(ref liDaliDevices) > 0)
            {
                daliDevice = liDaliDevices.ElementAt(0) as IDaliVirtualDevice;
            }

            return daliDevice;
        }
        /// <summary>
        /// Gets a DALI group from an instance number from the cache
        /// </summary>
        /// <param name="_nInstanceNumber">The instance number of the DALI group</param>
        /// <returns>
        /// A DALI group or null
        /// </returns>
        public IDaliGroup GetDaliGroupFromInstanceNumber(uint _nInstanceNumber)
        {
            IDaliGroup daliGroup = null;
            // Returns the first group with that instance number, or null if none matches.
            foreach(IDaliGroup d in GetEnumerableOfDaliGroups())
            {
                if (d.InstanceNumber == _nInstanceNumber)
                {
                    daliGroup = d;
                    break;
                }
            }
            return daliGroup;
        }
        /// <summary>
        /// Gets a list of DALI groups
        /// </summary>
        /// <param name="_liDaliGroups">The returned list of DALI groups</param>
        /// <returns>
        /// The number of DALI groups
        /// </returns>
        public int GetDaliGroups(ref List<IDaliGroup> _liDaliGroups)
        {
            // Logging...
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            // Create or clear the list
            CSHelper.CreateOrClearList(ref _liDaliGroups);

            // Get all DALI groups
            int nNumberDaliGroups = GetDaliGroups(ref _liDaliGroups, null, null, null);

            // Logging...
            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            // Returns the group count, which equals the list length because no filter is applied.
            return nNumberDaliGroups;
        }
        /// <summary>
        /// Gets a list of DALI groups with a filter
        /// </summary>
        /// <param name="_liDaliGroups">The returned list of DALI groups</param>
        /// <param name="_fnIsSelected">If not NULL, the property IsSelected is compared</param>
        /// <param name="_enState">If not NULL, the property State is compared</param>
        /// <param name="_enCommissioningState">If not NULL, the property CommissioningState is compared</param>
        /// <returns>
        /// The number of DALI groups
        /// </returns>
        public int GetDaliGroups(ref List<IDaliGroup> _liDaliGroups, bool? _fnIsSelected,
           EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            // Logging...
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            // The number of groups
            int nNumberOfGroups = 0;

            // Create or clear the list
            CSHelper.CreateOrClearList(ref _liDaliGroups);

            // Get all DALI groups
            foreach (IDaliGroup iDaliGroup in GetEnumerableOfDaliGroups())
            {
                // Each group that matches is both added and counted, so the count always equals
                // the list length.
                if (IsMatchDaliDevice(iDaliGroup, _fnIsSelected, _enState, _enCommissioningState))
                {
                    _liDaliGroups.Add(iDaliGroup);
                    nNumberOfGroups++;
                }
            }

            // Logging...
            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            return nNumberOfGroups;
        }
        /// <summary>
        /// Gets a DALI single device from a short address from the cache
        /// </summary>
        /// <param name="_bShortAddress">The DALI short address</param>
        /// <returns>
        /// A DALI single device or null
        /// </returns>
        public IDaliSingleDevice GetDaliSingleDeviceFromShortAddress(byte _bShortAddress)
        {
            IDaliSingleDevice daliSingleDevice = null;
            // Returns the first single device with that short address, or null. Later duplicates
            // are never returned.
            foreach (IDaliSingleDevice d in GetEnumerableOfDaliSingleDevices())
            {
                if (d.ShortAddress == _bShortAddress)
                {
                    daliSingleDevice = d;
                    break;
                }
            }
            return daliSingleDevice;
        }
        /// <summary>
        /// Gets a list of DALI single devices
        /// </summary>
        /// <param name="_liDaliSingleDevices">The returned list of DALI single devices</param>
        /// <returns>
        /// The number of DALI single devices
        /// </returns>
        public int GetDaliSingleDevices(ref List<IDaliSingleDevice> _liDaliSingleDevices)
        {
            // Logging...
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            // Create or clear the list
            CSHelper.CreateOrClearList(ref _liDaliSingleDevices);

            // Get all DALI single devices
            int nNumberDaliSingleDevices = GetDaliSingleDevices(ref _liDaliSingleDevices, null, null, null);

            // Logging...
            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            // Returns the single device count, which equals the list length because no filter is
            // applied.
            return nNumberDaliSingleDevices;
        }
        /// <summary>
        /// Gets a list of DALI single devices with filter
        /// </summary>
        /// <param name="_liDaliSingleDevices">The returned list of DALI single devices</param>
        /// <param name="_fnIsSelected">If not NULL, the property IsSelected is compared</param>
        /// <param name="_enState">If not NULL, the property State is compared</param>
        /// <param name="_enCommissioningState">If not NULL, the property CommissioningState is compared</param>
        /// <returns>
        /// The number of DALI single devices
        /// </returns>
        public int GetDaliSingleDevices(ref List<IDaliSingleDevice> _liDaliSingleDevices, bool? _fnIsSelected,
           EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            // Logging...
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            // The number of single devices
            int nNumberOfSingleDevices = 0;

            // Create or clear the list
            CSHelper.CreateOrClearList(ref _liDaliSingleDevices);

            // Get all DALI single devices
            foreach (IDaliSingleDevice iDaliSingleDevice in GetEnumerableOfDaliSingleDevices())
            {
                // Each single device that matches is both added and counted, so the count equals
                // the list length.
                if (IsMatchDaliDevice(iDaliSingleDevice, _fnIsSelected, _enState, _enCommissioningState))
                {
                    _liDaliSingleDevices.Add(iDaliSingleDevice);
                    nNumberOfSingleDevices++;
                }
            }

            // Logging...
            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            return nNumberOfSingleDevices;
        }
        /// <summary>
        /// Gets a list of DALI virtual devices
        /// </summary>
        /// <param name="_liDaliVirtualDevices">The returned list of DALI virtual devices</param>
        /// <param name="_fnIsSelected">If not NULL, the property IsSelected is compared</param>
        /// <param name="_enState">If not NULL, the property State is compared</param>
        /// <param name="_enCommissioningState">If not NULL, the property CommissioningState is compared</param>
        /// <returns>
        /// The number of DALI virtual devices
        /// </returns>
        public int GetDaliVirtualDevices(ref List<IDaliVirtualDevice> _liDaliVirtualDevices, bool? _fnIsSelected,
           EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            // Logging...
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);


            // Create or clear the list
            CSHelper.CreateOrClearList(ref _liDaliVirtualDevices);

            // Get all DALI virtual devices
            int nNumberDaliVirtualDevices = GetDaliVirtualDevicesFromCache(ref _liDaliVirtualDevices, _fnIsSelected, _enState, _enCommissioningState);

            // Logging...
            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            // The list is already cleared inside GetDaliVirtualDevicesFromCache, so clearing it
            // here as well does no harm.
            return nNumberDaliVirtualDevices;
        }
        /// <summary>
        /// Gets a list of DALI virtual devices from cache
        /// </summary>
        /// <param name="_liDaliVirtualDevices">The returned list of DALI virtual devices</param>
        /// <param name="_fnIsSelected">If not NULL, the property IsSelected is compared</param>
        /// <param name="_enState">If not NULL, the property State is compared</param>
        /// <param name="_enCommissioningState">If not NULL, the property CommissioningState is compared</param>
        /// <returns>
        /// The number of DALI virtual devices
        /// </returns>
        private int GetDaliVirtualDevicesFromCache(ref List<IDaliVirtualDevice> _liDaliVirtualDevices, bool? _fnIsSelected,
           EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            // Logging...
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            // The number of DALI virtual devices
            int nNumberOfDaliVirtualDevices = 0;

            // Create or clear the list
            CSHelper.CreateOrClearList(ref _liDaliVirtualDevices);

            // Add every DALI virtual device
            foreach (IDaliVirtualDevice iDaliVirtualDevice in GetEnumerableOfDaliVirtualDevices())
            {
                // Each virtual device that matches is both added and counted, so the count equals
                // the list length.
                if (IsMatchDaliDevice(iDaliVirtualDevice, _fnIsSelected, _enState, _enCommissioningState))
                {
                    _liDaliVirtualDevices.Add(iDaliVirtualDevice);
                    nNumberOfDaliVirtualDevices++;
                }
            }

            // Logging...
            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            return nNumberOfDaliVirtualDevices;
        }
        /// <summary>
        /// Gets a enumerator of the DALI groups contained in the cache
        /// </summary>
        /// <returns>
        /// A collection of DALI groups
        /// </returns>
        public IEnumerable<IDaliGroup> GetEnumerableOfDaliGroups()
        {
            // Lazy. Each enumeration reads the cache as it is then, so the result can change
            // between two uses.
            return GetDaliBaseDevices().Where(baseDevice => baseDevice is IDaliGroup).Cast<IDaliGroup>();
        }
        /// <summary>
        /// Gets a enumerator of the DALI real devices containers contained in the cache
        /// </summary>
        /// <returns>
        /// A collection of real DALI devices containers
        /// </returns>
        public IEnumerable<IDaliRealDeviceContainer> GetEnumerableOfDaliRealDeviceContainers()
        {
            // Lazy filter by type over the current cache.
            return GetDaliBaseDevices().Where(baseDevice => baseDevice is IDaliRealDeviceContainer).Cast<IDaliRealDeviceContainer>();
        }
        /// <summary>
        /// Gets a enumerator of the DALI single devices contained in the cache
        /// </summary>
        /// <returns>
        /// A collection of DALI single devices
        /// </returns>
        public IEnumerable<IDaliSingleDevice> GetEnumerableOfDaliSingleDevices()
        {
            // Lazy filter by type over the current cache.
            return GetDaliBaseDevices().Where(baseDevice => baseDevice is IDaliSingleDevice).Cast<IDaliSingleDevice>();
        }
        /// <summary>
        /// Gets a enumerator of the DALI single devices contained in the cache that
        /// matches the given parameters
        /// </summary>
        /// <param name="_fnIsSelected">If not NULL, the property IsSelected is compared</param>
        /// <param name="_enState">If not NULL, the property State is compared</param>
        /// <param name="_enCommissioningState">If not NULL, the property CommissioningState is compared</param>
        /// <returns>
        /// A collection of DALI single devices
        /// </returns>
        public IEnumerable<IDaliSingleDevice> GetEnumerableOfDaliSingleDevicesMatch(bool? _fnIsSelected,
            EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            // The filter uses the device's own IsMatchDaliDevice. The list-based getters use the
            // manager's overload instead.
            return GetEnumerableOfDaliSingleDevices().Where(singleDevice => singleDevice.IsMatchDaliDevice(_fnIsSelected, _enState, _enCommissioningState));
        }
        /// <summary>
        /// Gets a enumerator of the DALI virtual devices contained in the cache
        /// </summary>
        /// <returns>
        /// A collection of DALI virtual devices
        /// </returns>
        public IEnumerable<IDaliVirtualDevice> GetEnumerableOfDaliVirtualDevices()
        {
            // No type filter here. Every cached base device must implement IDaliVirtualDevice, or
            // enumeration throws InvalidCastException.
            return GetDaliBaseDevices().Cast<IDaliVirtualDevice>();
        }
        /// <summary>
        /// Gets a enumerator of the DALI virtual devices contained in the cache that
        /// matches the given parameters
        /// </summary>
        /// <param name="_fnIsSelected">If not NULL, the property IsSelected is compared</param>
        /// <param name="_enState">If not NULL, the property State is compared</param>
        /// <param name="_enCommissioningState">If not NULL, the property CommissioningState is compared</param>
        /// <returns>
        /// A collection of DALI virtual devices
        /// </returns>
        public IEnumerable<IDaliVirtualDevice> GetEnumerableOfDaliVirtualDevicesMatch(bool? _fnIsSelected,
            EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            // Filtered lazily with the device's own IsMatchDaliDevice.
            return GetEnumerableOfDaliVirtualDevices().Where(virtualDevice => virtualDevice.IsMatchDaliDevice(_fnIsSelected, _enState, _enCommissioningState));
        }
        /// <summary>
        /// Gets the number of DALI single devices contained in the cache
        /// </summary>
        /// <returns>
        /// The number of DALI single devices
        /// </returns>
        public int GetNumberOfDaliSingleDevices()
        {
            // Builds a full list just to count it.
            var liSingleDevices = new List<IDaliSingleDevice>();
            return GetDaliSingleDevices(ref liSingleDevices);
        }
        /// <summary>
        /// Indicates whether assigned DALI groups are available or not
        /// </summary>
        /// <returns>True if an assigned DALI group is available, otherwise False</returns>
        public bool HasAssignedDaliGroup()
        {
            bool fResult = false;

            var liDaliGroups = new List<IDaliGroup>();
            GetDaliGroups(ref liDaliGroups);
            // Stops at the first assigned group; false if there are no groups.
            foreach(IDaliGroup d in liDaliGroups)
            {
                if (d.IsAssigned)
                {
                    fResult = true;
                    break;
                }
            }
            return fResult;
        }
        /// <summary>
        /// Indicates whether assigned DALI single devices are available or not
        /// </summary>
        /// <returns>True if an assigned DALI device is available, otherwise False</returns>
        public bool HasAssignedDaliSingleDevice()
        {
            bool fResult = false;

            var liSingleDevices = new List<IDaliSingleDevice>();
            GetDaliSingleDevices(ref liSingleDevices);
            // Stops at the first assigned single device; false if there are none.
            foreach (IDaliSingleDevice d in liSingleDevices)
            {
                if (d.IsAssigned)
                {
                    fResult = true;
                    break;
                }
            }
            return fResult;
        }
        /// <summary>
        /// Indicates whether DALI groups are available or not
        /// </summary>
        /// <returns>True if a DALI group is available, otherwise False</returns>
        public bool HasDaliGroup()
        {
            var liDaliGroups = new List<IDaliGroup>();
            // True as soon as at least one group is cached.
            return GetDaliGroups(ref liDaliGroups) > 0;
        }
        /// <summary>
        /// Indicates whether DALI device container are available or not
        /// </summary>
        /// <returns>True if a DALI device container is available, otherwise False</returns>
        public bool HasDaliRealDeviceContainer()
        {
            bool fResult = false;

            // The loop stops on the first container, so no list is built; false if there is none.
            foreach (IDaliRealDeviceContainer d in GetEnumerableOfDaliRealDeviceContainers())
            {
                fResult = true;
                break;
            }
            return fResult;
        }
        /// <summary>
        /// Indicates whether DALI single devices are available or not
        /// </summary>
        /// <returns>True if a DALI device is available, otherwise False</returns>
        public bool HasDaliSingleDevice()
        {
            // Counts all single devices to answer a yes/no question.
            return GetNumberOfDaliSingleDevices() > 0;
        }

        /// <summary>
        /// When the DALI virtual device is changed
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">PropertyChangedEventArgs</param>
        private void OnDaliVirtualDevice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Get the DALI virtual device that sends the event
            var daliVirtualDevice = sender as IDaliVirtualDevice;
            // A sender that is not a virtual device is ignored, including for
            // VirtualDeviceChanged.
            if (daliVirtualDevice == null)
            {
                return;
            }

            // Occuring the specific event for the DALI virtual device
            if (sender is IDaliGroup)
            {
                // Checked in order group, container, single device; a sender matching several
                // types is handled only as the first. The save runs before VirtualDeviceChanged
                // subscribers are called.
                OnDaliGroup_PropertyChanged(sender, e);
            }
            else if (sender is IDaliRealDeviceContainer)
            {
                OnDaliRealDeviceContainer_PropertyChanged(sender, e);
            }
            else if (sender is IDaliSingleDevice)
            {
                OnDaliSingleDevice_PropertyChanged(sender, e);
            }

            // Occuring our global changed event
            FireEventVirtualDeviceChanged(daliVirtualDevice, e);
        }
        /// <summary>
        /// Raises the event when the DALI group has been changed
        /// </summary>
        /// <param name="sender">The DALI group</param>
        /// <param name="e">The property changed event arguments</param>
        private void OnDaliGroup_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var daliGroup = sender as IDaliGroup;
            // Only a Name change is saved. Other property changes still raise VirtualDeviceChanged
            // but write nothing.
            if (e.PropertyName == "Name")
            {
                SaveDaliGroup(daliGroup);
            }
        }
        /// <summary>
        /// Creates a list of EmptyContainerTable objects using the given collection
        /// </summary>
        /// <param name="_liDaliGroups">A list of DALI groups</param>
        /// <returns>
        /// A list of EmptyContainerTable objects
        /// </returns>
        public static List<EmptyContainerTable> CreateListOfEmptyContainersFromDaliGroups(List<IDaliGroup> _liDaliGroups)
        {
            var liEmptyContainers = new List<EmptyContainerTable>();
            // One entry per group, in the given order. A null list throws NullReferenceException.
            foreach (IDaliGroup group in _liDaliGroups)
            {
                var emptyContainerTable = group.EmptyContainerTable;
                liEmptyContainers.Add(emptyContainerTable);
            }
            return liEmptyContainers;
        }
        /// <summary>
        /// Creates a list of GroupAssignmentTable objects using the given collection
        /// </summary>
        /// <param name="_liDaliGroups">A list of DALI groups</param>
        /// <returns>
        /// A list of GroupAssignmentTable objects
        /// </returns>
        public static List<GroupAssignmentTable> CreateListOfGroupAssignmentsFromDaliGroups(List<IDaliGroup> _liDaliGroups)
        {
            var liGroupAssignments = new List<GroupAssignmentTable>();
            // One entry per group, in the given order. A null list throws NullReferenceException.
            foreach (IDaliGroup group in _liDaliGroups)
            {
                liGroupAssignments.Add(group.GroupAssignmentTable);
            }
            return liGroupAssignments;
        }

        /// <summary>
        /// Raises the event when the DALI container has been changed
        /// </summary>
        /// <param name="sender">The DALI container</param>
        /// <param name="e">The property changed event arguments</param>
        private void OnDaliRealDeviceContainer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// Raises the event when the DALI single device has been changed
        /// </summary>
        /// <param name="sender">The DALI single device</param>
        /// <param name="e">The property changed event arguments</param>
        private void OnDaliSingleDevice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var daliSingleDevice = sender as IDaliSingleDevice;
            if (e.PropertyName == "Name")
            {
                // An assigned real device takes the same name, so the virtual and real names stay
                // equal.
                if (daliSingleDevice.IsAssigned)
                {
                    daliSingleDevice.AssignedRealDevice.AssignedName = daliSingleDevice.Name;
                }
                // The single device is saved even when it is not assigned.
                SaveDaliSingleDevice(daliSingleDevice);
            }
        }

        /// <summary>
        /// Renames a DALI virtual device and stores the change in the database
        /// </summary>
        /// <param name="_daliVirtualDevice">The DALI virtual device</param>
        /// <param name="_sName">The new name</param>
        /// <exception cref="System.ArgumentNullException">
        /// If a required argument is null.
        /// </exception>
        /// <returns>
        /// The new name of the DALI virtual device
        /// </returns>
        public string RenameDaliVirtualDevice(IDaliVirtualDevice _daliVirtualDevice, string _sName)
        {
            // Throws for null. A null name is passed on to the rename helpers.
            if (_daliVirtualDevice == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliVirtualDevice)));
            }

            string sName = _sName;
            // A virtual device of any other kind is not renamed, and the given name is returned
            // unchanged.
            if (_daliVirtualDevice is IDaliGroup)
            {
                var daliGroup = _daliVirtualDevice as IDaliGroup;
                sName = RenameDaliGroup(daliGroup, _sName);
            }
            else if (_daliVirtualDevice is IDaliRealDeviceContainer)
            {
                var daliRealDeviceContainer = _daliVirtualDevice as IDaliRealDeviceContainer;
                sName = RenameDaliRealDeviceContainer(daliRealDeviceContainer, _sName);
            }
            else if (_daliVirtualDevice is IDaliSingleDevice)
            {
                IDaliSingleDevice daliSingleDevice = _daliVirtualDevice as IDaliSingleDevice;
                sName = RenameDaliSingleDevice(daliSingleDevice, _sName);
            }
            return sName;
        }
        /// <summary>
        /// Renames a DALI group and stores the change in the database
        /// </summary>
        /// <param name="_daliGroup">The DALI group</param>
        /// <param name="_sName">The new name</param>
        /// <returns>
        /// The new name of the DALI group
        /// </returns>
        private string RenameDaliGroup(IDaliGroup _daliGroup, string _sName)
        {
            string result = _sName;

            // Get the max length of the DALI group name
            long lMaxLength = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliGroups.GetDaliGroup(_daliGroup.InstanceNumber).GetNameMaxSizeInByte();
            // The limit counts UTF-8 bytes, not characters. With a limit of 40, a name of 25 'ä'
            // (2 bytes each, 50 bytes) is shortened, while 40 ASCII characters fit exactly.
            if (CSHelper.GetUtf8ByteLengthFromString(_sName) > lMaxLength)
            {
                result = CSHelper.ShortenTextToUtf8ByteLength(_sName, (int)lMaxLength);
            }

            // Set the new name
            _daliGroup.Name = result;

            // The caller gets the name actually set, which may be shorter than the one requested.
            return result;
        }
        /// <summary>
        /// Renames a DALI device container and stores the change in the database
        /// </summary>
        /// <param name="_daliRealDeviceContainer">The DALI device container</param>
        /// <param name="_sName">The new name</param>
        /// <returns>
        /// The new name of the DALI device container
        /// </returns>
        private string RenameDaliRealDeviceContainer(IDaliRealDeviceContainer _daliRealDeviceContainer, string _sName)
        {
            string result = _sName;

            long lMaxLength = DbConst.nMAX_TEXT_BYTES_LENGTH; /* Maximum allowed name length 40 Byte */
            // Containers use a fixed byte limit instead of a per-instance value from the database.
            // Names longer than that are cut to fit in UTF-8.
            if (CSHelper.GetUtf8ByteLengthFromString(_sName) > lMaxLength)
            {
                result = CSHelper.ShortenTextToUtf8ByteLength(_sName, (int)lMaxLength);
            }

            // Set the new name
            if (UseProjectedName)
            {
                // With UseProjectedName the assigned name changes and Name stays as it is.
                _daliRealDeviceContainer.AssignedName = result;
            }
            else
            {
                _daliRealDeviceContainer.Name = result;
            }
            return result;
        }
        /// <summary>
        /// Renames a DALI single device and stores the change in the database
        /// </summary>
        /// <param name="_daliSingleDevice">The DALI single device</param>
        /// <param name="_sName">The new name</param>
        /// <returns>
        /// The new name of the DALI single device
        /// </returns>
        private string RenameDaliSingleDevice(IDaliSingleDevice _daliSingleDevice, string _sName)
        {
            string result = _sName;

            // Get the max length of the DALI single device name
            long lMaxLength = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliSingleDevices.GetSingleDevice(_daliSingleDevice.InstanceNumber).GetNameMaxSizeInByte();
            // The limit counts UTF-8 bytes, so multi-byte characters shorten the allowed length in
            // characters.
            if (CSHelper.GetUtf8ByteLengthFromString(_sName) > lMaxLength)
            {
                result = CSHelper.ShortenTextToUtf8ByteLength(_sName, (int)lMaxLength);
            }

            // Set the new name
            _daliSingleDevice.Name = result;
            
            return result;
        }

        /// <summary>
        /// Saves a DALI group in the database
        /// </summary>
        /// <param name="_daliGroup">The DALI group</param>
        public void SaveDaliGroup(IDaliGroup _daliGroup)
        {
            // The name is quoted in the log so that leading or trailing spaces and empty names
            // stay visible.
            string sMsg = string.Format("\"{0}\"", _daliGroup.Name);
            LogDebugMsg("Function '{0}.{1}({2})' called", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name, sMsg);

            // Save the DALI group in the database
            m_databaseManager.SaveDaliGroupToDatabase(m_eDaliSystem, _daliGroup);

            // Save the group assignments and empty containers in the database
            SaveDaliGroupsGroupAssignmentsAndEmptyContainers();
        }
        /// <summary>
        /// Saves the group assignments of a DALI group in the database
        /// </summary>
        /// <param name="_daliGroup">The DALI group</param>
        /// <param name="_groupAssignmentTable">The group assignment</param>
        public void SaveDaliGroupGroupAssignments(IDaliGroup _daliGroup, GroupAssignmentTable _groupAssignmentTable)
        {
            // Replaces only this group's entry; other groups' assignments are left as stored.
            SaveGroupAssignmentsToDatabase(_daliGroup, _groupAssignmentTable);
        }
        /// <summary>
        /// Saves the empty containers of DALI groups in the database
        /// </summary>
        public void SaveDaliGroupsEmptyContainers()
        {
            // Rewrites the empty-container table for all groups.
            SaveEmptyContainersToDatabase();
        }
        /// <summary>
        /// Saves the group assignments of DALI groups in the database
        /// </summary>
        public void SaveDaliGroupsGroupAssignments()
        {
            // Rewrites the group-assignment table for all groups.
            SaveGroupAssignmentsToDatabase();
        }
        /// <summary>
        /// Saves the group assignments and the empty containers of DALI groups in the database
        /// </summary>
        public void SaveDaliGroupsGroupAssignmentsAndEmptyContainers()
        {
            // Both tables are rebuilt in full from the current groups, empty containers first.
            SaveEmptyContainersToDatabase();
            SaveGroupAssignmentsToDatabase();
        }

        /// <summary>
        /// Saves the empty containers of all DALI groups in the database
        /// </summary>
        private void SaveEmptyContainersToDatabase()
        {
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            // Get a list of all DALI groups first
            var liDaliGroups = new List<IDaliGroup>();
            // All groups unfiltered, so the saved table has one entry per cached group.
            GetDaliGroups(ref liDaliGroups);

            // Create a list of EmptyContainerTable objects
            var liEmptyContainers = CreateListOfEmptyContainersFromDaliGroups(liDaliGroups);

            // And store the EmptyContainerTable in the database
            m_databaseManager.SaveDaliGroupsEmptyContainersToDatabase(m_eDaliSystem, liEmptyContainers);
        }
        /// <summary>
        /// Saves the group assignments of all DALI groups in the database
        /// </summary>
        private void SaveGroupAssignmentsToDatabase()
        {
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            // Get a list of all DALI groups first
            var liDaliGroups = new List<IDaliGroup>();
            // All groups unfiltered, so the saved table has one entry per cached group.
            GetDaliGroups(ref liDaliGroups);

            // Create a list of GroupAssignmentTable objects
            var liGroupAssignments = CreateListOfGroupAssignmentsFromDaliGroups(liDaliGroups);

            // And store the GroupAssignmentTable in the database
            m_databaseManager.SaveDaliGroupsGroupAssignmentsToDatabase(m_eDaliSystem, liGroupAssignments);
        }
        /// <summary>
        /// Saves the group assignments of the DALI group in the database
        /// </summary>
        /// <param name="_daliGroup">The DALI group</param>
        /// <param name="_groupAssignmentTable">The group assignment </param>
        private void SaveGroupAssignmentsToDatabase(IDaliGroup _daliGroup, GroupAssignmentTable _groupAssignmentTable)
        {
            LogDebugMsg("Function '{0}.{1}(...)' called", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            // Get the DALI group parameters first
            var deviceParameter = m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).DaliGroups;

            // Get the assignments and exchange the one DALI group
            var lsGroupAssigments = deviceParameter.GroupAssignments;
            // Instance numbers start at 1, so group 1 maps to index 0 and group 16 to index 15.
            int nDaliGroup = (int)_daliGroup.InstanceNumber - 1;
            // The list is written back through the setter on the next line, so the new entry is
            // stored even if the getter returned a copy.
            lsGroupAssigments[nDaliGroup] = _groupAssignmentTable;

            // And store the GroupAssignmentTable the database
            deviceParameter.GroupAssignments = lsGroupAssigments;
        }
        /// <summary>
        /// Saves a DALI single device in the database
        /// </summary>
        /// <param name="_singleDevice">The DALI single device</param>
        public void SaveDaliSingleDevice(IDaliSingleDevice _singleDevice)
        {
            // The name is quoted in the log so that leading or trailing spaces and empty names
            // stay visible.
            string sMsg = string.Format("\"{0}\"", _singleDevice.Name);
            LogDebugMsg("Function '{0}.{1}({2})' called", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name, sMsg);

            // Save the DALI single device in the database
            m_databaseManager.SaveDaliSingleDeviceToDatabase(m_eDaliSystem, _singleDevice);
        }
        /// <summary>
        /// Saves a DALI real device in the database
        /// </summary>
        /// <param name="_realDevice">The DALI real device</param>
        private void SaveDaliRealDevice(IDaliRealDevice _realDevice)
        {
            // The name is quoted in the log so that leading or trailing spaces and empty names
            // stay visible.
            string sMsg = string.Format("\"{0}\"", _realDevice.Name);
            LogDebugMsg("Function '{0}.{1}({2})' called", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name, sMsg);

            // Save the DALI real device in the database
            m_databaseManager.SaveDaliRealDeviceToDatabase(m_eDaliSystem, _realDevice);
        }
        #endregion
    }
}
