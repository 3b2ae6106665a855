/*
 * Hosts the commissioning views for one or two DALI systems in a tab control and surrounds them
 * with status bars for connection, commissioning-required, database error, ETS programming and
 * per-system gateway function state. Init must run first: it stores the services, initializes the
 * database manager, wires the first system view, sets the thread culture and then sets up handlers
 * and initial bar visibility. InitSecondDaliSystemView optionally makes the second tab visible,
 * and that visibility is the shared marker that Dispose, Reload, blink deactivation, commissioning
 * state and tab selection check. Events from the database manager, device communication, gateway
 * functions and child views are moved to the UI thread through Dispatcher.Invoke before they touch
 * controls. The cached database error state decides whether the tab control is enabled and whether
 * the commissioning bar may appear.
 */
using Dratalix.CS.DaliGwDca.Controls.StateControls;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Helper;
using Dratalix.CS.DaliGwDca.Properties;
using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Dratalix.CS.DaliGwDca.Views
{
    public partial class TabItemDaliCommissioningView : UserControl, IDisposable, ICanFireNavigateToViewCalledEvent, ICanFireUseProjectedNameChangedEvent, ICanFireDebugMsgEvent
    {
        #region IDisposable

        /// <summary>
        /// Makes Dispose run its cleanup at most once; it is set at the end, so a second call
        /// returns at the top.
        /// </summary>
        private bool m_fDisposed;

        /// <summary>
        /// With _fDisposing true this detaches from every event source before disposing the child
        /// views. The second view is unregistered and disposed only when its tab is visible, which
        /// is the state InitSecondDaliSystemView leaves.
        /// </summary>
        protected virtual void Dispose(bool _fDisposing)
        {
            if (m_fDisposed)
                return;

            if (_fDisposing)
            {
                // Detaches tab, database and communication handlers first so no further events
                // reach this control while the child views are torn down.
                UnregisterEventHandler();

                // Unsubscribes before disposing, so the child view cannot raise events into this
                // instance during or after its own cleanup.
                UnregisterEventHandlerOfDaliSystemView(ucDaliSystemCommissioningView1);
                ucDaliSystemCommissioningView1.Dispose();

                // Tab visibility marks whether view 2 was initialized and therefore has handlers
                // attached that must be removed.
                if (HasSecondDaliSystem())
                {
                    UnregisterEventHandlerOfDaliSystemView(ucDaliSystemCommissioningView2);
                    ucDaliSystemCommissioningView2.Dispose();
                }
            }

            m_fDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to run a finalizer for this object, because cleanup has
            // already run through Dispose(true).
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Re-raised from either child view with the child's original event args; only the sender
        /// changes to this control.
        /// </summary>
        public event EventHandler<NavigateToViewCalledEventArgs> NavigateToViewCalled;
        public event EventHandler<UseProjectedNameChangedEventArgs> UseProjectedNameChanged;
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;


        #region Members

        /// <summary>
        /// The log, ETS info, project and database manager are all assigned by Init and stay null
        /// until then; InitDaliSystemView throws if the log or database manager is still null.
        /// </summary>
        private ILogger m_log;
        private IEtsInfo m_etsInfo;
        private IProject m_project;
        private IDatabaseManager m_databaseManager;

        /// <summary>
        /// Result of the last database error check. ShowCommissioningStateIfNoError and
        /// EnableConnectionStateDependendControls read this cache, so connection or commissioning
        /// updates cannot enable the tab control or show the commissioning bar while it is not
        /// NoError.
        /// </summary>
        private EnumErrorState m_eErrorState;

        /// <summary>
        /// Passed on to each child view and also the source of the connection and gateway function
        /// events handled below.
        /// </summary>
        private IDeviceCommunication m_deviceCommunication;

        #endregion

        /// <summary>
        /// Builds the XAML tree and clears the fields; the control needs Init before any
        /// service-dependent method is called.
        /// </summary>
        public TabItemDaliCommissioningView()
        {
            // Creates the named elements (tabs, status bars, child views) that every later method
            // accesses.
            InitializeComponent();

            // To enable WPF data binding
            DataContext = this;


            // Init members
            m_fDisposed = false;
            m_log = null;
            m_etsInfo = null;
            m_project = null;
            m_databaseManager = null;

            m_eErrorState = EnumErrorState.NoError;
            m_deviceCommunication = null;
        }

        /// <summary>
        /// Every argument is checked before any field changes, and a null throws
        /// ArgumentNullException. Order matters: the fields are assigned before InitDaliSystemView
        /// because it reads m_log, m_databaseManager and m_deviceCommunication. The database
        /// manager is initialized before the child view and the error check read from it.
        /// </summary>
        public void Init(ILogger _log, IEtsInfo _etsInfo, IProject _project, IDatabaseManager _databaseManager, IDeviceCommunication _deviceCommunication, IDaliVirtualDeviceManager _daliVirtualDeviceManager, IDaliRealDeviceManager _daliRealDeviceManager, IDaliAssignmentManager _assignmentManager)
        {
            if (_log == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));

            if (_etsInfo == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_etsInfo)));

            if (_databaseManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_databaseManager)));

            if (_deviceCommunication == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_deviceCommunication)));

            if (_daliVirtualDeviceManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliVirtualDeviceManager)));

            if (_daliRealDeviceManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliRealDeviceManager)));

            if (_assignmentManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_assignmentManager)));
            
            if (_project == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_project)));

            #region Log MethodHeader

            // The method name for the log entry is taken at run time from a stack frame.
            _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            #endregion
            
            m_log = _log;
            m_etsInfo = _etsInfo;
            m_project = _project;
            m_databaseManager = _databaseManager;
            m_deviceCommunication = _deviceCommunication;

            // Runs before anything reads the database, namely the first child view's Init and the
            // checks in InitControls.
            m_databaseManager.Init();

            // View 1 has no visibility toggle and is used unconditionally throughout, unlike view
            // 2.
            InitDaliSystemView(ucDaliSystemCommissioningView1, _daliVirtualDeviceManager, _daliRealDeviceManager, _assignmentManager);

            // Sets the formatting culture and the UI culture of the calling thread only, both to
            // the ETS presentation culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = m_etsInfo.PresentationCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = m_etsInfo.PresentationCulture;

            InitControls();

            #region Log MethodFooter

            _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);

            #endregion
        }

        /// <summary>
        /// Registers handlers first, then puts each status bar in its start state. The connection,
        /// commissioning and both gateway bars start hidden. The ETS bar follows the stored
        /// ParametersLoaded flag, and the error bar and tab enablement follow the database check.
        /// </summary>
        private void InitControls()
        {
            RegisterEventHandler();

            // Status bar for communication
            HideConnectionState();

            // Status bar for commissioning state
            HideCommissioningState();

            //Status bar for DALI System 1
            HideGatewayFunctionState(gwFunctionStateDaliSystem1);

            //Status bar for DALI System 2
            HideGatewayFunctionState(gwFunctionStateDaliSystem2);

            //Status bar for ETS programming required
            UpdateEtsProgState("ParametersLoaded", m_databaseManager.GetEtsProgFlagParametersLoaded());

            // Check for errors in database
            CheckAndUpdateErrorState();
        }

        /// <summary>
        /// Must follow Init, because it logs through m_log and InitDaliSystemView needs the stored
        /// services. Tab 2 is made visible before the view is wired, and from then on
        /// HasSecondDaliSystem reports true.
        /// </summary>
        public void InitSecondDaliSystemView(IDaliVirtualDeviceManager _daliVirtualDeviceManager, IDaliRealDeviceManager _daliRealDeviceManager, IDaliAssignmentManager _assignmentManager)
        {
            if (_daliVirtualDeviceManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliVirtualDeviceManager)));

            if (_daliRealDeviceManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliRealDeviceManager)));

            if (_assignmentManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_assignmentManager)));

            // Function Header
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            // This is the point at which the second system counts as present for Dispose, Reload,
            // blink deactivation, commissioning state and SelectTabItem.
            tabItemDaliSystem2.Visibility = System.Windows.Visibility.Visible;
            InitDaliSystemView(ucDaliSystemCommissioningView2, _daliVirtualDeviceManager, _daliRealDeviceManager, _assignmentManager);
            
            // Function Footer
            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Shared setup for both child views. It verifies that Init stored the services it hands
        /// on, subscribes to the view's events, then initializes the view with those services and
        /// the three managers passed in.
        /// </summary>
        private void InitDaliSystemView(DaliSystemCommissioningView _daliSystemCommissioningView, IDaliVirtualDeviceManager _daliVirtualDeviceManager, IDaliRealDeviceManager _daliRealDeviceManager, IDaliAssignmentManager _assignmentManager)
        {
            // Check members
            if (m_log == null)
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_log)));

            if (m_databaseManager == null)
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_databaseManager)));

            if (m_deviceCommunication == null)
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_deviceCommunication)));

            // Subscribing before the child's Init means events the child raises while initializing
            // already reach this control.
            RegisterEventHandlerOfDaliSystemView(_daliSystemCommissioningView);
            _daliSystemCommissioningView.Init(m_log, m_databaseManager, m_deviceCommunication, _daliVirtualDeviceManager, _daliRealDeviceManager, _assignmentManager);
        }

        /// <summary>
        /// Returns early while no database manager is set. Otherwise it derives the state from the
        /// database, caches it, then updates the error bar and enables the tab control only for
        /// NoError. It runs at startup and after a device's last-modified time changes.
        /// </summary>
        private void CheckAndUpdateErrorState()
        {
            if (m_databaseManager == null)
                return;

            // Check for errors in database
            EnumErrorState eErrorState;
            eErrorState = ViewModelsHelper.GetErrorStateFromDatabase(m_databaseManager);
            m_eErrorState = eErrorState;

            UpdateErrorState(eErrorState);
            EnableErrorStateDependendControls(eErrorState);
        }

        private void HideConnectionState()
        {
            connectionState.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void ShowConnectionState()
        {
            connectionState.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// The error check comes first, so an error wins over pending. For example, (true, null)
        /// shows the pending display, (false, null) updates with no error and hides the bar, and
        /// (true, ex) or (false, ex) updates with the error, logs it and shows the bar.
        /// </summary>
        private void UpdateConnectionState(bool _fIsPending, Exception _exError = null)
        {
            if (_fIsPending && _exError == null)
            {
                connectionState.Pending();
                ShowConnectionState();
            }
            else
            {
                connectionState.Update(_exError);
                // Hides first and shows again only on error, so the bar ends visible for a pending
                // connection or an error and hidden for a plain completion.
                HideConnectionState();

                if (_exError != null)
                {
                    LogErrorMsg("{0}: Connection error occurred!", GetType().Name);
                    ShowConnectionState();
                }
            }
        }

        private void HideCommissioningState()
        {
            commissioningState.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void ShowCommissioningState()
        {
            commissioningState.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Only ever shows the bar and never hides it. With a cached error state other than NoError
        /// it leaves the visibility as it is.
        /// </summary>
        private void ShowCommissioningStateIfNoError()
        {
            bool fIsInErrorState = m_eErrorState != EnumErrorState.NoError;
            if (fIsInErrorState)
                return;

            ShowCommissioningState();
        }

        private void ShowOrHideCommissioningState(bool _fShow)
        {
            if (_fShow)
                ShowCommissioningStateIfNoError();
            else
                HideCommissioningState();
        }

        /// <summary>
        /// The bar's content is updated even when it ends up hidden. It is shown only when
        /// commissioning is required and the cached error state is NoError.
        /// </summary>
        private void UpdateCommissioningState(bool _fIsCommissioningRequired)
        {
            // Update
            commissioningState.Update(_fIsCommissioningRequired);
            
            // Show or hide
            ShowOrHideCommissioningState(_fIsCommissioningRequired);
        }

        private void HideErrorState()
        {
            errorState.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void ShowErrorState()
        {
            errorState.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// NoError hides the bar without calling Update, so the control keeps its previous content
        /// while hidden. This method does not change m_eErrorState, so tab enablement and
        /// commissioning gating are unaffected.
        /// </summary>
        public void UpdateErrorState(EnumErrorState _eErrorState)
        {
            bool fErrorIsSet = (_eErrorState != EnumErrorState.NoError);
            if (!fErrorIsSet)
            {
                HideErrorState();
                return;
            }

            errorState.Update(_eErrorState);
            ShowErrorState();
        }

        private void HideEtsProgState()
        {
            etsProgState.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void ShowEtsProgState()
        {
            etsProgState.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Only the ParametersLoaded flag is acted on, and any other name leaves the bar untouched.
        /// The bar shows the inverse of the flag: value false means programming is required, so the
        /// bar is updated, a message is logged and the bar is shown. Value true updates the bar and
        /// leaves it hidden.
        /// </summary>
        private void UpdateEtsProgState(string _sFlagName, bool _fValue)
        {
            if (_sFlagName == "ParametersLoaded")
            {
                HideEtsProgState();
                bool fIsRequired = (!_fValue);
                etsProgState.Update(fIsRequired);

                if (fIsRequired)
                {
                    LogDebugMsg("{0}: ETS programming required!", GetType().Name);
                    ShowEtsProgState();
                }
            }
        }

        private void HideGatewayFunctionState(GatewayFunctionState _gwFunctionState)
        {
            _gwFunctionState.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void ShowGatewayFunctionState(GatewayFunctionState _gwFunctionState)
        {
            _gwFunctionState.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// OK hides the bar without updating its content. Any other state writes the system and
        /// state into the bar and shows it.
        /// </summary>
        private void UpdateGatewayFunctionState(GatewayFunctionState _gwFunctionState, EnumDaliSystem _eDaliSystem, EnumDaliSystemFunctionState _eDaliSystemFunctionState)
        {
            // Hide control?
            if (_eDaliSystemFunctionState == EnumDaliSystemFunctionState.OK)
            {
                HideGatewayFunctionState(_gwFunctionState);
                return;
            }

            _gwFunctionState.Update(_eDaliSystem, _eDaliSystemFunctionState);
            ShowGatewayFunctionState(_gwFunctionState);
        }

        #region EventHandling

        /// <summary>
        /// Unregisters first so a repeated call does not attach the same handler twice, which would
        /// make it run twice per event. Each Register helper below uses the same
        /// unregister-then-add pattern.
        /// </summary>
        private void RegisterEventHandler()
        {
            UnregisterEventHandler();

            tabControlDaliSystems.SelectionChanged += OnTabControlDaliSystems_SelectionChanged;
            RegisterEventHandlerOfDatabaseManager(m_databaseManager);
            RegisterEventHandlerOfDeviceCommunication(m_deviceCommunication);
        }

        /// <summary>
        /// The helpers return on a null source, so this also works before Init has assigned the
        /// services, for example from Dispose.
        /// </summary>
        private void UnregisterEventHandler()
        {
            tabControlDaliSystems.SelectionChanged -= OnTabControlDaliSystems_SelectionChanged;
            UnregisterEventHandlerOfDatabaseManager(m_databaseManager);
            UnregisterEventHandlerOfDeviceCommunication(m_deviceCommunication);
        }

        /// <summary>
        /// The gateway functions are reached through the communication object, and a null
        /// collection is skipped by the nested helper.
        /// </summary>
        private void RegisterEventHandlerOfDeviceCommunication(IDeviceCommunication _deviceCommunication)
        {
            if (_deviceCommunication == null)
                return;

            UnregisterEventHandlerOfDeviceCommunication(_deviceCommunication);

            // ConnectionStateChanged
            _deviceCommunication.ConnectionStateChanged += OnDeviceCommunication_ConnectionStateChanged;

            // GatewayFunctions
            RegisterEventHandlerOfGatewayFunctions(_deviceCommunication.GatewayFunctions);
        }

        private void UnregisterEventHandlerOfDeviceCommunication(IDeviceCommunication _deviceCommunication)
        {
            if (_deviceCommunication == null)
                return;

            // ConnectionStateChanged
            _deviceCommunication.ConnectionStateChanged -= OnDeviceCommunication_ConnectionStateChanged;

            // GatewayFunctions
            UnregisterEventHandlerOfGatewayFunctions(_deviceCommunication.GatewayFunctions);
        }

        private void RegisterEventHandlerOfGatewayFunctions(IGatewayFunctions _gatewayFunctions)
        {
            if (_gatewayFunctions == null)
                return;

            UnregisterEventHandlerOfGatewayFunctions(_gatewayFunctions);

            // FunctionCallIsActiveChanged
            _gatewayFunctions.FunctionCallIsActiveChanged += OnGatewayFunctions_FunctionCallIsActiveChanged;

            // FunctionSequenceIsActiveChanged
            _gatewayFunctions.FunctionSequenceIsActiveChanged += OnGatewayFunctions_FunctionSequenceIsActiveChanged;

            // UpdateConnectionState
            _gatewayFunctions.UpdateConnectionState += OnGatewayFunctions_UpdateConnectionState;

            // UpdateGatewayFunctionState
            _gatewayFunctions.UpdateGatewayFunctionState += OnGatewayFunctions_UpdateGatewayFunctionState;
        }

        private void UnregisterEventHandlerOfGatewayFunctions(IGatewayFunctions _gatewayFunctions)
        {
            if (_gatewayFunctions == null)
                return;

            // FunctionCallIsActiveChanged
            _gatewayFunctions.FunctionCallIsActiveChanged -= OnGatewayFunctions_FunctionCallIsActiveChanged;

            // FunctionSequenceIsActiveChanged
            _gatewayFunctions.FunctionSequenceIsActiveChanged -= OnGatewayFunctions_FunctionSequenceIsActiveChanged;

            // UpdateConnectionState
            _gatewayFunctions.UpdateConnectionState -= OnGatewayFunctions_UpdateConnectionState;

            // UpdateGatewayFunctionState
            _gatewayFunctions.UpdateGatewayFunctionState -= OnGatewayFunctions_UpdateGatewayFunctionState;
        }

        /// <summary>
        /// There is no null check because the view is always one of the two XAML-created fields.
        /// </summary>
        private void RegisterEventHandlerOfDaliSystemView(DaliSystemCommissioningView _daliSystemCommissioningView)
        {
            UnregisterEventHandlerOfDaliSystemView(_daliSystemCommissioningView);

            // CommissioningRequiredChanged
            _daliSystemCommissioningView.CommissioningRequiredChanged += OnDaliSystemView_CommissioningRequiredChanged;

            // NavigateToViewCalled
            _daliSystemCommissioningView.NavigateToViewCalled += OnDaliSystemView_NavigateToViewCalled;

            // UseProjectedNameChanged
            _daliSystemCommissioningView.UseProjectedNameChanged += OnDaliSystemView_UseProjectedNameChanged;

            // DebugMessageEvent
            _daliSystemCommissioningView.DebugMessageEvent += OnDebugMessageEvent;
        }

        /// <summary>
        /// Also called from Dispose, so it must remove exactly the handlers added by the register
        /// method.
        /// </summary>
        private void UnregisterEventHandlerOfDaliSystemView(DaliSystemCommissioningView _daliSystemCommissioningView)
        {
            // CommissioningRequiredChanged
            _daliSystemCommissioningView.CommissioningRequiredChanged -= OnDaliSystemView_CommissioningRequiredChanged;

            // NavigateToViewCalled
            _daliSystemCommissioningView.NavigateToViewCalled -= OnDaliSystemView_NavigateToViewCalled;

            // UseProjectedNameChanged
            _daliSystemCommissioningView.UseProjectedNameChanged -= OnDaliSystemView_UseProjectedNameChanged;

            // DebugMessageEvent
            _daliSystemCommissioningView.DebugMessageEvent -= OnDebugMessageEvent;
        }

        /// <summary>
        /// The last-modified event triggers the database error re-check, and the ETS flag event
        /// drives the ETS programming bar.
        /// </summary>
        private void RegisterEventHandlerOfDatabaseManager(IDatabaseManager _databaseManager)
        {
            if (_databaseManager == null)
                return;

            UnregisterEventHandlerOfDatabaseManager(_databaseManager);

            // DeviceLastModifiedChanged
            _databaseManager.DeviceLastModifiedChanged += OnDatabaseManager_DeviceLastModifiedChanged;

            // EtsProgFlagChanged
            _databaseManager.EtsProgFlagChanged += OnDatabaseManager_EtsProgFlagChanged;
        }

        private void UnregisterEventHandlerOfDatabaseManager(IDatabaseManager _databaseManager)
        {
            if (_databaseManager == null)
                return;

            // DeviceLastModifiedChanged
            _databaseManager.DeviceLastModifiedChanged -= OnDatabaseManager_DeviceLastModifiedChanged;

            // EtsProgFlagChanged
            _databaseManager.EtsProgFlagChanged -= OnDatabaseManager_EtsProgFlagChanged;
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// Off the UI thread, this re-invokes itself synchronously through the Dispatcher, blocking
        /// the raiser until done, and the second pass takes the normal path. The other marshalled
        /// handlers follow the same pattern.
        /// </summary>
        private void OnDatabaseManager_DeviceLastModifiedChanged(object sender, DeviceLastModifiedChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action<object, DeviceLastModifiedChangedEventArgs>(OnDatabaseManager_DeviceLastModifiedChanged), sender, e);
                return;
            }

            // Compare new value with old value
            bool fDateTimeHasChanged = (e.NewValue != e.OldValue);
            // Equal old and new timestamps mean nothing was modified, so the database check is
            // skipped.
            if (fDateTimeHasChanged == false)
                return;

            // The project was modified => ensure that the data is correct
            CheckAndUpdateErrorState();
        }

        private void OnDatabaseManager_EtsProgFlagChanged(object sender, EtsProgFlagChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action<object, EtsProgFlagChangedEventArgs>(OnDatabaseManager_EtsProgFlagChanged), sender, e);
                return;
            }

            // Passes the flag name through; only ParametersLoaded has an effect in
            // UpdateEtsProgState.
            UpdateEtsProgState(e.Name, e.Value);
        }

        /// <summary>
        /// Any tab switch starts stopping the blinking in all present views; the handler does not
        /// wait for it to finish.
        /// </summary>
        private void OnTabControlDaliSystems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DeactivateBlinkingOfSelectedDaliRealDevicesAsync();
        }

        /// <summary>
        /// Runs sequentially: view 2 is handled only after view 1's task completes, and only when
        /// the second tab is visible.
        /// </summary>
        public async Task DeactivateBlinkingOfSelectedDaliRealDevicesAsync()
        {
            await ucDaliSystemCommissioningView1.DeactivateBlinkingOfSelectedDaliRealDevices();

            if (HasSecondDaliSystem())
            {
                await ucDaliSystemCommissioningView2.DeactivateBlinkingOfSelectedDaliRealDevices();
            }
        }

        private void EnableConnectionStateDependendControls(EnumConnectionState _eConnectionState)
        {
            // For example, ConnectionPending disables the tabs even with no error, while any other
            // connection state enables them only if the cached error state is NoError.
            var fIsEnabled = (_eConnectionState != EnumConnectionState.ConnectionPending) && (m_eErrorState == EnumErrorState.NoError);
            EnableTabControl(fIsEnabled);
        }

        private void EnableErrorStateDependendControls(EnumErrorState _eErrorState)
        {
            // Uses the state passed in rather than the cache; CheckAndUpdateErrorState sets the
            // cache to the same value just before.
            var fIsEnabled = (_eErrorState == EnumErrorState.NoError);
            EnableTabControl(fIsEnabled);
        }

        private void EnableTabControl(bool _fIsEnabled)
        {
            tabControlDaliSystems.IsEnabled = _fIsEnabled;
        }

        private void FireEventNavigateToViewCalled(NavigateToViewCalledEventArgs _eventArgs)
        {
            NavigateToViewCalled?.Invoke(this, _eventArgs);
        }

        private void FireEventUseProjectedNameChanged(UseProjectedNameChangedEventArgs _eventArgs)
        {
            UseProjectedNameChanged?.Invoke(this, _eventArgs);
        }

        private bool HasSecondDaliSystem()
        {
            // Tab 2 becomes Visible in InitSecondDaliSystemView, and this visibility is the only
            // marker used for the second system.
            return (tabItemDaliSystem2.Visibility == System.Windows.Visibility.Visible);
        }

        private void OnDeviceCommunication_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action<object, ConnectionStateChangedEventArgs>(OnDeviceCommunication_ConnectionStateChanged), sender, e);
                return;
            }

            var eConnectionState = e.ConnectionStateNew;

            // Only the new connection state is used, and only for tab enablement; the connection
            // status bar is driven separately by the gateway UpdateConnectionState event.
            EnableConnectionStateDependendControls(eConnectionState);
        }

        private void OnGatewayFunctions_FunctionCallIsActiveChanged(object sender, FunctionCallIsActiveChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action<object, FunctionCallIsActiveChangedEventArgs>(OnGatewayFunctions_FunctionCallIsActiveChanged), sender, e);
                return;
            }

            bool fIsActive = e.IsActive;
        }

        private void OnGatewayFunctions_FunctionSequenceIsActiveChanged(object sender, FunctionSequenceIsActiveChangedEventArgs e)
        {
        }

        private void OnGatewayFunctions_UpdateConnectionState(object sender, UpdateConnectionStateEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action<object, UpdateConnectionStateEventArgs>(OnGatewayFunctions_UpdateConnectionState), sender, e);
                return;
            }

            // Forwards the pending flag and the error; see UpdateConnectionState for how the pair
            // chooses show or hide.
            UpdateConnectionState(e.IsPending, e.Error);
        }

        private void OnGatewayFunctions_UpdateGatewayFunctionState(object sender, UpdateGatewayFunctionStateEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action<object, UpdateGatewayFunctionStateEventArgs>(OnGatewayFunctions_UpdateGatewayFunctionState), sender, e);
                return;
            }

            // The function error is mapped to a state first. Dali1 goes to bar 1 and Dali2 to bar
            // 2, while a missing system or any other value changes nothing. Bar 2 is updated even
            // when the second tab is hidden.
            var eState = GatewayFunctionsDaliSystem.GetFunctionState(e.FuncError);
            if (e.DaliSystem.HasValue)
            {
                if (e.DaliSystem.Value == EnumDaliSystem.Dali1)
                {
                    UpdateGatewayFunctionState(gwFunctionStateDaliSystem1, e.DaliSystem.Value, eState);
                }
                else if (e.DaliSystem.Value == EnumDaliSystem.Dali2)
                {
                    UpdateGatewayFunctionState(gwFunctionStateDaliSystem2, e.DaliSystem.Value, eState);
                }
            }
        }

        private void OnDaliSystemView_NavigateToViewCalled(object sender, NavigateToViewCalledEventArgs e)
        {
            // Forwards the child's args unchanged to this control's subscribers.
            FireEventNavigateToViewCalled(e);
        }

        private void OnDaliSystemView_CommissioningRequiredChanged(object sender, CommissioningRequiredChangedEventArgs e)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action<object, CommissioningRequiredChangedEventArgs>(OnDaliSystemView_CommissioningRequiredChanged), sender, e);
                return;
            }

            // Ignores the event args and recomputes the combined flag across both views, so one
            // system clearing its flag cannot hide the bar while the other still needs
            // commissioning. For example, view 1 false and view 2 true keeps the bar shown.
            bool showCommissioningRequired = GetStateForDaliCommissioningRequired();
            UpdateCommissioningState(showCommissioningRequired);
        }

        /// <summary>
        /// Logical OR across the views. View 2 is read only when view 1 reports false and the
        /// second tab is visible.
        /// </summary>
        private bool GetStateForDaliCommissioningRequired()
        {
            bool state = ucDaliSystemCommissioningView1.DaliCommissioningRequired;
            if (!state && HasSecondDaliSystem())
            {
                state = ucDaliSystemCommissioningView2.DaliCommissioningRequired;
            }

            return state;
        }

        private void OnDaliSystemView_UseProjectedNameChanged(object sender, UseProjectedNameChangedEventArgs e)
        {
            FireEventUseProjectedNameChanged(e);
        }

        /// <summary>
        /// Reloads view 1 unconditionally and view 2 only when the second system is present.
        /// </summary>
        public void Reload()
        {
            ucDaliSystemCommissioningView1.Reload();

            if (HasSecondDaliSystem())
                ucDaliSystemCommissioningView2.Reload();
        }

        /// <summary>
        /// A Dali2 request is ignored while the second tab is hidden. A selection that actually
        /// changes raises SelectionChanged, which starts blink deactivation.
        /// </summary>
        public void SelectTabItem(EnumDaliSystem _eDaliSystem)
        {
            if (_eDaliSystem == EnumDaliSystem.Dali1)
            {
                tabControlDaliSystems.SelectedItem = tabItemDaliSystem1;
            }
            else if (_eDaliSystem == EnumDaliSystem.Dali2)
            {
                if (HasSecondDaliSystem())
                {
                    tabControlDaliSystems.SelectedItem = tabItemDaliSystem2;
                }
            }
        }

        #region DebugMessageHandling

        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            // Raises DebugMessageEvent with this control as sender and the given args.
            DebugMessageEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Logs at debug level, then hands the same format and arguments to ShowDebugMsg; being
        /// protected, derived classes can use the same path.
        /// </summary>
        protected void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            m_log.Debug(_sFormat, _obj);
            ShowDebugMsg(_sFormat, _obj);
        }

        private void LogErrorMsg(string _sFormat, params object[] _obj)
        {
            // Error-level counterpart of LogDebugMsg, used for connection errors.
            m_log.Error(_sFormat, _obj);
            ShowDebugMsg(_sFormat, _obj);
        }

        private void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            // Child debug messages are passed to ShowDebugMsg rather than re-raised through
            // DebugMessageEvent.
            ShowDebugMsg(e.Format, e.Obj);
        }

        public void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
            // We do not need to show the debug messages from ourselves.
            return;
        }

        #endregion

        #endregion
    }
}
