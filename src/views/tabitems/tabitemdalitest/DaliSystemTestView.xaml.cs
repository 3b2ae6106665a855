/*
 * Hosts the DALI system test tab: a combo box offers the test types that currently make sense, and
 * choosing one replaces the single test view shown in spTestViewsContainer. Init must run first;
 * it stores the managers, copies the DALI system and commissioning state from the real device
 * manager and subscribes to manager events, but it does not fill the combo box. The list is built
 * when scene loading completes, or on Update or Reload. Events about the ETS prog flag and
 * commissioning state rebuild the list while keeping the previous choice where possible. Gateway
 * call activity disables the selector, and child views' debug messages are routed back through
 * ShowDebugMsg.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

using Dratalix.CS.Controls;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Helper;
using Dratalix.CS.DaliGwDca.Properties;

namespace Dratalix.CS.DaliGwDca.Views
{
    public partial class DaliSystemTestView : UserControl, IDisposable, ICanFireDebugMsgEvent
    {
        //for each testtype must be a line in enum EnumTestType
        //important first testtype must be test all
        private enum EnumTestType
        {
            /// <summary>
            /// Each value is stored as the Id of its combo box item and cast back in the selection
            /// handler, so values must stay unique. All is the default selection and is the one
            /// item always added to the list.
            /// </summary>
            All = 0,
            DaliGroups,
            DaliSingleDevices,
            DaliRealDevices,
            DaliScenes,
            DaliEffects
        }

        /// <summary>
        /// Guards Dispose so that a second call does nothing.
        /// </summary>
        private bool m_fDisposed;
        private ILogger m_log;

        private IDatabaseManager m_databaseManager;
        private IGatewayFunctions m_gatewayFunctions;
        private IDaliVirtualDeviceManager m_daliVirtualDeviceManager;
        private IDaliRealDeviceManager m_daliRealDeviceManager;
        private IDaliSceneManager m_daliSceneManager;
        private EnumDaliSystem m_eDaliSystem;

        /// <summary>
        /// Snapshot of the real device manager's commissioning state, taken in Init and refreshed
        /// by its CommissioningRequiredChanged event; exposed by DaliCommissioningRequired.
        /// </summary>
        private bool m_fDaliCommissioningRequired;

        /// <summary>
        /// Replaced by a new collection on every rebuild; items are matched by Id, not by
        /// reference, when restoring a selection.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<IComboBoxImageItemObject> m_colTestTypeItems;
        private IComboBoxImageItemObject m_selectedTestTypeItem;

        public EnumDaliSystem DaliSystem { get { return m_eDaliSystem; } }

        public bool DaliCommissioningRequired { get { return m_fDaliCommissioningRequired; } }

        public event EventHandler<CommissioningRequiredChangedEventArgs> CommissioningRequiredChanged;
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        public DaliSystemTestView()
            : base()
        {
            InitializeComponent();

            m_fDisposed = false;
            m_log = null;

            m_databaseManager = null;
            m_gatewayFunctions = null;
            m_daliVirtualDeviceManager = null;
            m_daliRealDeviceManager = null;
            m_daliSceneManager = null;
            m_eDaliSystem = EnumDaliSystem.Dali1;

            m_fDaliCommissioningRequired = false;

            m_colTestTypeItems = null;
            m_selectedTestTypeItem = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit path releases anything: manager subscriptions are removed and every
        /// child test view is unsubscribed and disposed.
        /// </summary>
        protected virtual void Dispose(bool _fDisposing)
        {
            if (m_fDisposed)
            {
                return;
            }

            if (_fDisposing)
            {
                UnregisterEventHandler();

                DisposeCreatedViews();
            }

            m_fDisposed = true;
        }

        private void DisposeCreatedViews()
        {
            // Every child of the container is treated as an ITestViewBase, so only views created
            // by the Show methods may be added to it.
            foreach (ITestViewBase view in spTestViewsContainer.Children)
            {
                UnregisterEventHandlerOfTestView(view);

                view.Dispose();
            }
        }

        /// <summary>
        /// Only the test type selector is locked; a test view that is already shown stays usable.
        /// </summary>
        private void EnableUiControls(bool _fIsEnabled)
        {
            cbSelectTestType.IsEnabled = _fIsEnabled;
        }

        public void Init(
            ILogger _log,
            IDatabaseManager _databaseManager,
            IDeviceCommunication _deviceCommunication,
            IDaliVirtualDeviceManager _daliVirtualDeviceManager,
            IDaliRealDeviceManager _daliRealDeviceManager,
            IDaliSceneManager _daliSceneManager)
        {
            // All six dependencies are checked before any field is assigned, so a failed call
            // leaves the control as it was.
            if (_log == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_log")); }
            if (_databaseManager == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_databaseManager")); }
            if (_deviceCommunication == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_deviceCommunication")); }
            if (_daliVirtualDeviceManager == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliVirtualDeviceManager")); }
            if (_daliRealDeviceManager == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealDeviceManager")); }
            if (_daliSceneManager == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliSceneManager")); }

            _log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

            m_log = _log;

            m_databaseManager = _databaseManager;
            // Only the gateway functions are kept from the device communication object; they are
            // passed on to every test view.
            m_gatewayFunctions = _deviceCommunication.GatewayFunctions;
            m_daliVirtualDeviceManager = _daliVirtualDeviceManager;
            m_daliRealDeviceManager = _daliRealDeviceManager;
            m_daliSceneManager = _daliSceneManager;
            // The DALI system comes from the real device manager and is fixed from here on; it is
            // passed to each test view and to the list-building rules.
            m_eDaliSystem = m_daliRealDeviceManager.DaliSystem;

            m_fDaliCommissioningRequired = m_daliRealDeviceManager.IsCommissioningRequired;

            InitControls();

            _log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
        }

        private void InitControls()
        {
            RegisterEventHandler();
        }

        private void LoadDaliScenesFromProject()
        {
            m_daliSceneManager.DoLoadDaliScenesFromEtsProject();
        }

        private void RegisterEventHandler()
        {
            // Removing first means a repeated Init does not leave duplicate subscriptions; each
            // manager-specific register method also removes before adding.
            UnregisterEventHandler();

            RegisterEventHandlerOfDatabaseManager(m_databaseManager);
            RegisterEventHandlerOfGatewayFunctions(m_gatewayFunctions);
            RegisterEventHandlerOfDaliRealDeviceManager(m_daliRealDeviceManager);
            RegisterEventHandlerOfDaliSceneManager(m_daliSceneManager);
        }

        private void UnregisterEventHandler()
        {
            UnregisterEventHandlerOfDatabaseManager(m_databaseManager);
            UnregisterEventHandlerOfGatewayFunctions(m_gatewayFunctions);
            UnregisterEventHandlerOfDaliRealDeviceManager(m_daliRealDeviceManager);
            UnregisterEventHandlerOfDaliSceneManager(m_daliSceneManager);
        }

        private void RegisterEventHandlerOfDatabaseManager(IDatabaseManager _databaseManager)
        {
            // A null manager is skipped, which lets UnregisterEventHandler run safely from Dispose
            // before Init has set any field.
            if (_databaseManager == null) { return; }

            UnregisterEventHandlerOfDatabaseManager(_databaseManager);

            _databaseManager.EtsProgFlagChanged += new EventHandler<EtsProgFlagChangedEventArgs>(OnDatabaseManager_EtsProgFlagChanged);
        }

        private void UnregisterEventHandlerOfDatabaseManager(IDatabaseManager _databaseManager)
        {
            if (_databaseManager == null) { return; }

            // Removal works with a new delegate instance because delegates with the same target
            // and method compare equal.
            _databaseManager.EtsProgFlagChanged -= new EventHandler<EtsProgFlagChangedEventArgs>(OnDatabaseManager_EtsProgFlagChanged);
        }

        private void RegisterEventHandlerOfGatewayFunctions(IGatewayFunctions _gatewayFunctions)
        {
            if (_gatewayFunctions == null) { return; }

            UnregisterEventHandlerOfGatewayFunctions(_gatewayFunctions);

            _gatewayFunctions.FunctionCallIsActiveChanged += new EventHandler<FunctionCallIsActiveChangedEventArgs>(OnGatewayFunctions_FunctionCallIsActiveChanged);
            _gatewayFunctions.FunctionSequenceIsActiveChanged += new EventHandler<FunctionSequenceIsActiveChangedEventArgs>(OnGatewayFunctions_FunctionSequenceIsActiveChanged);
        }

        private void UnregisterEventHandlerOfGatewayFunctions(IGatewayFunctions _gatewayFunctions)
        {
            if (_gatewayFunctions == null) { return; }

            _gatewayFunctions.FunctionCallIsActiveChanged -= new EventHandler<FunctionCallIsActiveChangedEventArgs>(OnGatewayFunctions_FunctionCallIsActiveChanged);
            _gatewayFunctions.FunctionSequenceIsActiveChanged -= new EventHandler<FunctionSequenceIsActiveChangedEventArgs>(OnGatewayFunctions_FunctionSequenceIsActiveChanged);
        }

        private void RegisterEventHandlerOfDaliRealDeviceManager(IDaliRealDeviceManager _daliRealDeviceManager)
        {
            if (_daliRealDeviceManager == null) { return; }

            UnregisterEventHandlerOfDaliRealDeviceManager(_daliRealDeviceManager);

            _daliRealDeviceManager.CommissioningRequiredChanged += new EventHandler<CommissioningRequiredChangedEventArgs>(OnDaliRealDeviceManager_CommissioningRequiredChanged);
        }

        private void UnregisterEventHandlerOfDaliRealDeviceManager(IDaliRealDeviceManager _daliRealDeviceManager)
        {
            if (_daliRealDeviceManager == null) { return; }

            _daliRealDeviceManager.CommissioningRequiredChanged -= new EventHandler<CommissioningRequiredChangedEventArgs>(OnDaliRealDeviceManager_CommissioningRequiredChanged);
        }

        private void RegisterEventHandlerOfDaliSceneManager(IDaliSceneManager _daliSceneManager)
        {
            if (_daliSceneManager == null) { return; }

            UnregisterEventHandlerOfDaliSceneManager(_daliSceneManager);

            _daliSceneManager.LoadDaliScenesCompleteEvent += new EventHandler<RunWorkerCompletedEventArgs>(OnDaliSceneManager_LoadDaliScenesCompleteEvent);
        }

        private void UnregisterEventHandlerOfDaliSceneManager(IDaliSceneManager _daliSceneManager)
        {
            if (_daliSceneManager == null) { return; }

            _daliSceneManager.LoadDaliScenesCompleteEvent -= new EventHandler<RunWorkerCompletedEventArgs>(OnDaliSceneManager_LoadDaliScenesCompleteEvent);
        }

        private void RegisterEventHandlerOfTestView(ITestViewBase _view)
        {
            UnregisterEventHandlerOfTestView(_view);

            _view.DebugMessageEvent += new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfTestView(ITestViewBase _view)
        {
            // No null check here; callers pass views they have just created or that are children
            // of the container.
            _view.DebugMessageEvent -= new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        private void OnCbSelectTestType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

            // A null result (for example after the items source is swapped with nothing selected)
            // leaves the current test view in place.
            IComboBoxImageItemObject item = cbSelectTestType.SelectedItem as ComboBoxImageItemObject;
            if (item != null)
            {
                // Children are disposed and unsubscribed before the container is cleared, so at
                // most one test view is alive at a time.
                DisposeCreatedViews();
                spTestViewsContainer.Children.Clear();

                // Each selection creates a fresh view, so even re-selecting the same type after a
                // list rebuild discards the old view's state.
                switch ((EnumTestType)item.Id)
                {
                    case EnumTestType.DaliEffects: break;
                    case EnumTestType.All: ShowTestAllDevices(); break;
                    case EnumTestType.DaliGroups: ShowTestDaliGroups(); break;
                    case EnumTestType.DaliRealDevices: ShowTestDaliRealDevices(); break;
                    case EnumTestType.DaliSingleDevices: ShowTestDaliSingleDevices(); break;
                    case EnumTestType.DaliScenes: ShowTestDaliScenes(); break;
                    default: break;
                }
            }

            m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
        }

        private void OnDaliRealDeviceManager_CommissioningRequiredChanged(object sender, CommissioningRequiredChangedEventArgs e)
        {
            // The event may be raised off the UI thread; Dispatcher.Invoke re-enters this handler
            // synchronously on the UI thread before touching fields or controls.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, CommissioningRequiredChangedEventArgs>(OnDaliRealDeviceManager_CommissioningRequiredChanged), sender, e);
                return;
            }

            // The stored flag is updated and re-raised to this control's subscribers before the
            // list is rebuilt, because commissioning state decides which test types are offered.
            UpdateDaliCommissioningRequired(e.IsCommissioningRequired);

            UpdateComboBoxSelectTestType();
        }

        private void OnDaliSceneManager_LoadDaliScenesCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            // Rebuilds the list and always selects All, so a completed scene load drops any
            // earlier choice.
            InitComboBoxSelectTestTypeAndSelectDefault();
        }

        private void OnDatabaseManager_EtsProgFlagChanged(object sender, EtsProgFlagChangedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, EtsProgFlagChangedEventArgs>(OnDatabaseManager_EtsProgFlagChanged), sender, e);
                return;
            }

            UpdateComboBoxSelectTestType();
        }

        private void OnGatewayFunctions_FunctionCallIsActiveChanged(object sender, FunctionCallIsActiveChangedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, FunctionCallIsActiveChangedEventArgs>(OnGatewayFunctions_FunctionCallIsActiveChanged), sender, e);
                return;
            }

            bool fIsActive = e.IsActive;

            // While a gateway function call runs, the selector is disabled so the shown test view
            // cannot be swapped mid-call.
            EnableUiControls(!fIsActive);
        }

        private void OnGatewayFunctions_FunctionSequenceIsActiveChanged(object sender, FunctionSequenceIsActiveChangedEventArgs e)
        {
        }

        private void InitComboBoxSelectTestType(
            IDatabaseManager _databaseManager,
            IDaliVirtualDeviceManager _daliVirtualDeviceManager,
            IDaliRealDeviceManager _daliRealDeviceManager,
            IDaliSceneManager _daliSceneManager)
        {
            InitCollectionOfTestTypeItems(_databaseManager, _daliVirtualDeviceManager, _daliRealDeviceManager, _daliSceneManager, ref m_colTestTypeItems);

            // The handler is detached while ItemsSource is replaced, so selection changes caused
            // by the swap do not rebuild test views; callers then select an item with the handler
            // attached again.
            cbSelectTestType.SelectionChanged -= new SelectionChangedEventHandler(OnCbSelectTestType_SelectionChanged);

            cbSelectTestType.ItemsSource = m_colTestTypeItems;

            cbSelectTestType.SelectionChanged += new SelectionChangedEventHandler(OnCbSelectTestType_SelectionChanged);
        }

        private void InitComboBoxSelectTestTypeAndSelectDefault()
        {
            // The scene manager is not checked here, although the list builder calls it
            // unconditionally.
            if (m_databaseManager == null) { throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", "m_databaseManager")); }
            if (m_daliVirtualDeviceManager == null) { throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", "m_daliVirtualDeviceManager")); }
            if (m_daliRealDeviceManager == null) { throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", "m_daliRealDeviceManager")); }

            InitComboBoxSelectTestType(m_databaseManager, m_daliVirtualDeviceManager, m_daliRealDeviceManager, m_daliSceneManager);

            SelectItemTestTypeDefault();
        }

        private void InitCollectionOfTestTypeItems(
            IDatabaseManager _databaseManager,
            IDaliVirtualDeviceManager _daliVirtualDeviceManager,
            IDaliRealDeviceManager _daliRealDeviceManager,
            IDaliSceneManager _daliSceneManager,
            ref System.Collections.ObjectModel.ObservableCollection<IComboBoxImageItemObject> _colTestTypeItems)
        {
            // Builds into a new collection passed back by ref, leaving the previous collection
            // untouched for the combo box until ItemsSource is swapped.
            _colTestTypeItems = new System.Collections.ObjectModel.ObservableCollection<IComboBoxImageItemObject>();

            bool fEtsProgFlagParametersLoaded = _databaseManager.GetEtsProgFlagParametersLoaded();
            // Inverted so that true means no commissioning is pending, which gates the KNX-side
            // test types below.
            bool fDaliCommissioningHasNoWork = !_daliRealDeviceManager.IsCommissioningRequired;

            bool fHasDaliGroup = _daliVirtualDeviceManager.HasAssignedDaliGroup();
            bool fHasDaliSingleDevice = _daliVirtualDeviceManager.HasAssignedDaliSingleDevice();
            bool fHasDaliDevice = _daliRealDeviceManager.HasDaliDevice();
            bool fHasDaliScene = _daliSceneManager.HasDaliScene();
            bool fHasDaliEffect = false;

            System.Windows.Media.ImageSource imageItem = HelperViews.GetImageForSelectedElement();
            System.Windows.Media.ImageSource imageAllDaliDevices = HelperViews.GetImageForDaliDevicesAndGroups();

            // All is added first and unconditionally; it is the only item when addressing for
            // central control is configured for this DALI system.
            IComboBoxImageItemObject itemTestTypeAll = new ComboBoxImageItemObject((int)EnumTestType.All, imageItem, imageAllDaliDevices, Properties.Resources.sAllDaliRealDevicesDali);
            _colTestTypeItems.Add(itemTestTypeAll);

            if (!m_databaseManager.DeviceParameters.HasAddressingForCentralControl(m_eDaliSystem))
            {
                // Real devices depend only on devices being present, not on the ETS prog flag or
                // commissioning state.
                if (fHasDaliDevice)
                {
                    System.Windows.Media.ImageSource imageDali = HelperViews.GetImageForDaliSingleDevice();
                    IComboBoxImageItemObject itemTestTypeDaliRealDevices = new ComboBoxImageItemObject((int)EnumTestType.DaliRealDevices, imageItem, imageDali, Properties.Resources.sDaliRealDevicesDali);
                    _colTestTypeItems.Add(itemTestTypeDaliRealDevices);
                }

                // Groups, single devices and scenes need loaded ETS prog flag parameters and no
                // pending commissioning. Example: no central addressing, devices present,
                // commissioning required gives only All and DaliRealDevices.
                if (fEtsProgFlagParametersLoaded && fDaliCommissioningHasNoWork)
                {
                    if (fHasDaliGroup)
                    {
                        System.Windows.Media.ImageSource imageGroup = HelperViews.GetImageForDaliGroup();
                        IComboBoxImageItemObject itemTestTypeDaliGroups = new ComboBoxImageItemObject((int)EnumTestType.DaliGroups, imageItem, imageGroup, Properties.Resources.sDaliGroupsKnx);
                        _colTestTypeItems.Add(itemTestTypeDaliGroups);
                    }

                    if (fHasDaliSingleDevice)
                    {
                        System.Windows.Media.ImageSource imageSingle = HelperViews.GetImageForDaliSingleDevice();
                        IComboBoxImageItemObject itemTestTypeDaliSingleDevices = new ComboBoxImageItemObject((int)EnumTestType.DaliSingleDevices, imageItem, imageSingle, Properties.Resources.sDaliSingleDevicesKnx);
                        _colTestTypeItems.Add(itemTestTypeDaliSingleDevices);
                    }

                    if (fHasDaliScene)
                    {
                        System.Windows.Media.ImageSource imageScene = HelperViews.GetImageForScenes();
                        IComboBoxImageItemObject itemTestTypeDaliScenes = new ComboBoxImageItemObject((int)EnumTestType.DaliScenes, imageItem, imageScene, Properties.Resources.sScenesKnx);
                        _colTestTypeItems.Add(itemTestTypeDaliScenes);
                    }

                    if (fHasDaliEffect)
                    {
                        System.Windows.Media.ImageSource imageEffect = HelperViews.GetImageForEffects();
                        IComboBoxImageItemObject itemTestTypeDaliEffects = new ComboBoxImageItemObject((int)EnumTestType.DaliEffects, imageItem, imageEffect, Properties.Resources.sEffectsKnx);
                        _colTestTypeItems.Add(itemTestTypeDaliEffects);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds now with the current data, then starts loading scenes; when that completes, the
        /// completion handler rebuilds again and selects All.
        /// </summary>
        public void Reload()
        {
            UpdateComboBoxSelectTestType();

            LoadDaliScenesFromProject();
        }

        private IComboBoxImageItemObject GetTestTypeItemFromCollection(EnumTestType _eTestType)
        {
            IComboBoxImageItemObject itemTestType = null;

            // Linear search returning the first item with a matching Id, or null when that type is
            // not offered in the current list.
            foreach (IComboBoxImageItemObject item in m_colTestTypeItems)
            {
                if (item.Id == (int)_eTestType)
                {
                    itemTestType = item;
                    break;
                }
            }

            return itemTestType;
        }

        private void SelectItemTestType(IComboBoxImageItemObject _itemTestType)
        {
            // Setting SelectedItem raises SelectionChanged when the handler is attached, which
            // creates the matching test view.
            m_selectedTestTypeItem = _itemTestType;
            cbSelectTestType.SelectedItem = _itemTestType;
        }

        private void SelectItemTestTypeDefault()
        {
            // Relies on the list builder always adding the All item; otherwise this would select
            // null.
            SelectItemTestType(GetTestTypeItemFromCollection(EnumTestType.All));
        }

        private void ShowTestAllDevices()
        {
            TestAllDaliDevicesView view = CreateAndInitTestAllDaliDevicesView();

            spTestViewsContainer.Children.Add(view);
        }

        private void ShowTestDaliGroups()
        {
            TestDaliGroupsView view = CreateAndInitTestDaliGroupsView();

            spTestViewsContainer.Children.Add(view);
        }

        private void ShowTestDaliRealDevices()
        {
            TestDaliRealDevicesView view = CreateAndInitTestDaliRealDevicesView();

            spTestViewsContainer.Children.Add(view);
        }

        private void ShowTestDaliScenes()
        {
            TestDaliScenesView view = CreateAndInitTestDaliScenesView();

            spTestViewsContainer.Children.Add(view);
        }

        private void ShowTestDaliSingleDevices()
        {
            TestDaliSingleDevicesView view = CreateAndInitTestDaliSingleDevicesView();

            spTestViewsContainer.Children.Add(view);
        }

        private TestAllDaliDevicesView CreateAndInitTestAllDaliDevicesView()
        {
            // Each factory passes the log, gateway functions and DALI system, plus the manager
            // that view's test type needs, then subscribes to its debug messages so
            // DisposeCreatedViews can unsubscribe it later.
            TestAllDaliDevicesView view = new TestAllDaliDevicesView(m_log, m_gatewayFunctions, m_eDaliSystem);

            RegisterEventHandlerOfTestView(view);

            return view;
        }

        private TestDaliGroupsView CreateAndInitTestDaliGroupsView()
        {
            TestDaliGroupsView view = new TestDaliGroupsView(m_log, m_gatewayFunctions, m_eDaliSystem, m_daliVirtualDeviceManager);

            RegisterEventHandlerOfTestView(view);

            return view;
        }

        private TestDaliRealDevicesView CreateAndInitTestDaliRealDevicesView()
        {
            TestDaliRealDevicesView view = new TestDaliRealDevicesView(m_log, m_gatewayFunctions, m_eDaliSystem, m_daliRealDeviceManager);

            RegisterEventHandlerOfTestView(view);

            return view;
        }

        private TestDaliScenesView CreateAndInitTestDaliScenesView()
        {
            TestDaliScenesView view = new TestDaliScenesView(m_log, m_gatewayFunctions, m_eDaliSystem, m_daliSceneManager);

            RegisterEventHandlerOfTestView(view);

            return view;
        }

        private TestDaliSingleDevicesView CreateAndInitTestDaliSingleDevicesView()
        {
            TestDaliSingleDevicesView view = new TestDaliSingleDevicesView(m_log, m_gatewayFunctions, m_eDaliSystem, m_daliVirtualDeviceManager);

            RegisterEventHandlerOfTestView(view);

            return view;
        }

        public void Update()
        {
            UpdateComboBoxSelectTestType();
        }

        private void UpdateComboBoxSelectTestType()
        {
            UpdateComboBoxSelectTestTypeAndSelectLast();
        }

        private void UpdateComboBoxSelectTestTypeAndSelectLast()
        {
            // The previous selection is read before the rebuild because the new items source
            // replaces it.
            IComboBoxImageItemObject itemSelLast = cbSelectTestType.SelectedItem as IComboBoxImageItemObject;

            InitComboBoxSelectTestType(m_databaseManager, m_daliVirtualDeviceManager, m_daliRealDeviceManager, m_daliSceneManager);

            if (itemSelLast != null)
            {
                EnumTestType eTestTypeSelLast = (EnumTestType)itemSelLast.Id;

                // Restores by Id. Example: Scenes was selected and commissioning becomes required,
                // so Scenes is no longer built, the lookup returns null, and the check below falls
                // back to All.
                IComboBoxImageItemObject itemTestTypeSelLast = GetTestTypeItemFromCollection(eTestTypeSelLast);
                if (itemTestTypeSelLast != null)
                {
                    SelectItemTestType(itemTestTypeSelLast);
                }
            }

            // Also covers the case where nothing was selected before the rebuild.
            if (cbSelectTestType.SelectedItem == null)
            {
                SelectItemTestTypeDefault();
            }
        }

        private void UpdateDaliCommissioningRequired(bool _fDaliCommissioningRequired)
        {
            m_fDaliCommissioningRequired = _fDaliCommissioningRequired;

            FireEventCommissioningRequiredChanged(_fDaliCommissioningRequired);
        }

        protected void FireEventCommissioningRequiredChanged(bool _fIsCommissioningRequired)
        {
            // The event arguments carry this control's DALI system with the new state, and this
            // control is the sender rather than the real device manager.
            CommissioningRequiredChangedEventArgs e = new CommissioningRequiredChangedEventArgs(m_eDaliSystem, _fIsCommissioningRequired);

            CommissioningRequiredChanged?.Invoke(this, e);
        }

        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }

        private void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            // Messages from child test views are forwarded with their format string and arguments
            // unchanged.
            ShowDebugMsg(e.Format, e.Obj);
        }

        public void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }
    }
}
