/*
 * Hosts the DALI test page as a WPF user control with one or two DaliSystemTestView tabs, plus
 * status indicators for connection, commissioning, error, ETS programming and per-system gateway
 * function state. Init must run first: it stores the collaborators, subscribes to database
 * manager, device communication and gateway function events, initializes the first system view and
 * sets the initial indicator state. InitSecondDaliSystemView can then add the second system;
 * whether it exists is read back from its tab's visibility. Events that may arrive on other
 * threads are marshalled onto the UI dispatcher before they touch controls. The enabled state of
 * the system tab control is written from error, connection and function sequence changes, and the
 * latest write wins. Dispose removes every subscription the control made.
 */
using System;
using System.Windows;
using System.Windows.Controls;


using Dratalix.CS.DaliGwDca.Controls.StateControls;

using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Helper;

namespace Dratalix.CS.DaliGwDca.Views {
    /// <summary>
    /// Interaction logic for TabItemDaliTestView.xaml
    /// </summary>
    public partial class TabItemDaliTestView : UserControl, IDisposable, ICanFireDebugMsgEvent {
        #region Vars 
        #region ExternalVars
        /// <summary>
        /// Set once Dispose has run, so later Dispose calls return without unsubscribing again.
        /// </summary>
        private bool m_fDisposed = false;


        /// <summary>
        /// Assigned in Init; LogDebugMsg, LogErrorMsg, InitSecondDaliSystemView and
        /// InitDaliSystemView dereference it, so they need Init to have run.
        /// </summary>
        private ILogger m_log = null;
        private IEtsInfo m_etsInfo = null;
        private Dratalix.Knx.Ets.Sdk.Project.IProject m_project = null;
        private IDatabaseManager m_databaseManager = null;

        /// <summary>
        /// Cached result of the last database error check; it is written only by
        /// CheckAndUpdateErrorState. The public UpdateErrorState changes only the indicator and
        /// leaves this field as it is. The commissioning indicator and the connection-driven
        /// enabling both read this value.
        /// </summary>
        private EnumErrorState m_eErrorState = EnumErrorState.NoError;

        /// <summary>
        /// Source of connection state events and of the GatewayFunctions object whose events drive
        /// the connection, gateway function and function sequence handling.
        /// </summary>
        private IDeviceCommunication m_deviceCommunication = null;
        #endregion ExternalVars
        #endregion Vars


        #region Properties
        /// <summary>
        /// Returns false until Init has supplied a device communication object that has
        /// GatewayFunctions; the null checks short-circuit in order, so no null is dereferenced.
        /// </summary>
        public bool FunctionSequenceIsActive {
            get {
                return m_deviceCommunication != null
                        && m_deviceCommunication.GatewayFunctions != null
                        && m_deviceCommunication.GatewayFunctions.FunctionSequenceIsActive;
            }
        }
        #endregion Properties

        #region Events
        /// <summary>
        /// Raised through FireDebugMessageEvent with this control as the sender.
        /// </summary>
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;
        #endregion Events


        #region Constructor
        public TabItemDaliTestView() {
            InitializeComponent();

            // Makes the control its own data context, so bindings in its markup resolve against
            // this instance's properties.
            DataContext = this;

            m_fDisposed = false;

            m_log = null;
            m_etsInfo = null;
            m_project = null;
            m_databaseManager = null;
            m_eErrorState = EnumErrorState.NoError;
            m_deviceCommunication = null;
        }
        #endregion Constructor

        #region Dispose
        /// <summary>
        /// Standard dispose pattern; the finalizer call is suppressed because all teardown here is
        /// event unsubscription.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unsubscription happens only on the explicit disposing path. The second system view is
        /// unsubscribed only when its tab is visible, which matches the only place that subscribes
        /// it, InitSecondDaliSystemView.
        /// </summary>
        private void Dispose(bool _fDisposing) {
            if (m_fDisposed)
                return;

            if (_fDisposing) {
                UnregisterEventHandlerOfDatabaseManager(m_databaseManager);
                UnregisterEventHandlerOfDeviceCommunication(m_deviceCommunication);
                UnregisterEventHandlerOfDaliSystemTestView(ucDaliSystemTestView1);
                if (HasSecondDaliSystem())
                    UnregisterEventHandlerOfDaliSystemTestView(ucDaliSystemTestView2);
            }
            m_fDisposed = true;
        }
        #endregion Dispose

        #region Init
        /// <summary>
        /// Every argument is required and is checked before any state changes, so a null argument
        /// leaves the control untouched. Fields are assigned before InitDaliSystemView because that
        /// method throws if m_log or m_deviceCommunication is still null.
        /// </summary>
        public void Init(ILogger _log, IEtsInfo _etsInfo, Dratalix.Knx.Ets.Sdk.Project.IProject _project, IDatabaseManager _databaseManager,
                            IDeviceCommunication _deviceCommunication, IDaliVirtualDeviceManager _daliVirtualDeviceManager,
                            IDaliRealDeviceManager _daliRealDeviceManager, IDaliSceneManager _daliSceneManager) {
            #region Check
            if (_log == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));

            if (_etsInfo == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_etsInfo)));

            if (_project == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_project)));

            if (_databaseManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_databaseManager)));

            if (_deviceCommunication == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_deviceCommunication)));

            if (_daliVirtualDeviceManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliVirtualDeviceManager)));

            if (_daliRealDeviceManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliRealDeviceManager)));

            if (_daliSceneManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliSceneManager)));
            #endregion Check

            // The stack frame supplies the current method's name for the start and end trace
            // lines.
            _log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            m_log = _log;
            m_etsInfo = _etsInfo;
            m_project = _project;
            m_databaseManager = _databaseManager;
            // Registration first removes this control's handlers from the same instance, so
            // calling Init twice with the same manager does not subscribe twice.
            RegisterEventHandlerOfDatabaseManager(_databaseManager);
            m_deviceCommunication = _deviceCommunication;
            RegisterEventHandlerOfDeviceCommunication(_deviceCommunication);

            // The first system view always exists; the second is added later by
            // InitSecondDaliSystemView.
            InitDaliSystemView(ucDaliSystemTestView1, _daliVirtualDeviceManager, _daliRealDeviceManager, _daliSceneManager);
            
            // Only the calling thread gets the presentation culture, so formatting and resources
            // used on this thread afterwards follow the ETS presentation language.
            System.Threading.Thread.CurrentThread.CurrentCulture = m_etsInfo.PresentationCulture;
            System.Threading.Thread.CurrentThread.CurrentUICulture = m_etsInfo.PresentationCulture;

            // Runs last, because it reads the database manager and the cached error state that the
            // lines above supply.
            InitControls();

            _log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Starts with the connection, commissioning and both gateway function indicators hidden.
        /// The ETS programming indicator is set from the stored ParametersLoaded flag, so a false
        /// flag shows "programming required". The error check also sets the tab control's enabled
        /// state.
        /// </summary>
        private void InitControls() {
            HideConnectionState();
            HideCommissioningState();
            HideGatewayFunctionState(gwFunctionStateDaliSystem1);
            HideGatewayFunctionState(gwFunctionStateDaliSystem2);
            UpdateEtsProgState("ParametersLoaded",
                                m_databaseManager.GetEtsProgFlagParametersLoaded());
            CheckAndUpdateErrorState();
        }

        /// <summary>
        /// Needs Init to have run, because it logs through m_log and InitDaliSystemView checks its
        /// prerequisites. The tab is made visible before the view's Init runs, so if that Init
        /// throws, the second system still counts as present for Reload, Dispose and tab selection.
        /// </summary>
        public void InitSecondDaliSystemView(IDaliVirtualDeviceManager _daliVirtualDeviceManager, IDaliRealDeviceManager _daliRealDeviceManager,
                                                IDaliSceneManager _daliSceneManager) {
            #region Check
            if (_daliVirtualDeviceManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliVirtualDeviceManager)));

            if (_daliRealDeviceManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliRealDeviceManager)));

            if (_daliSceneManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliSceneManager)));
            #endregion Check

            m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            tabItemDaliSystem2.Visibility = Visibility.Visible;
            InitDaliSystemView(ucDaliSystemTestView2, _daliVirtualDeviceManager, _daliRealDeviceManager, _daliSceneManager);

            m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Shared by both systems. It subscribes to the view's commissioning and debug events
        /// before calling the view's Init, so events raised during that Init are already handled
        /// here.
        /// </summary>
        private void InitDaliSystemView(DaliSystemTestView _daliSystemTestView, IDaliVirtualDeviceManager _daliVirtualDeviceManager,
                                        IDaliRealDeviceManager _daliRealDeviceManager, IDaliSceneManager _daliSceneManager) {
            #region Check
            if (m_log == null)
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_log)));

            if (m_deviceCommunication == null)
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_deviceCommunication)));
            #endregion Check

            RegisterEventHandlerOfDaliSystemTestView(_daliSystemTestView);
            _daliSystemTestView.Init(m_log, m_databaseManager, m_deviceCommunication, _daliVirtualDeviceManager, _daliRealDeviceManager,
                                        _daliSceneManager);
        }
        #endregion Init

        #region Methods
        #region Connection State
        private void HideConnectionState() {
            connectionState.Visibility = Visibility.Collapsed;
        }

        private void ShowConnectionState() {
            connectionState.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Thin switch between the show and hide helpers.
        /// </summary>
        private void ShowOrHideConnectionState(bool _fShow) {
            if (_fShow) {
                ShowConnectionState();
            } else {
                HideConnectionState();
            }
        }

        /// <summary>
        /// Three cases. Pending with no error shows the pending indicator. Not pending with no
        /// error passes null to Update and leaves the indicator hidden. Any error, even while
        /// pending, is passed to Update, logged, and the indicator is shown again.
        /// </summary>
        private void UpdateConnectionState(bool _fIsPending, Exception _exError = null) {
            if (_fIsPending && _exError == null) {
                connectionState.Pending();
                ShowConnectionState();
            } else {
                connectionState.Update(_exError);
                HideConnectionState();
                if (_exError != null) {
                    LogErrorMsg("{0}: Connection error occurred!", this.GetType().Name);
                    ShowConnectionState();
                }
            }
        }
        #endregion Connection State

        #region Commissioning State
        private void HideCommissioningState() {
            commissioningState.Visibility = Visibility.Collapsed;
        }

        private void ShowCommissioningState() {
            commissioningState.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Commissioning hints are suppressed while the cached database error state is anything
        /// other than NoError.
        /// </summary>
        private void ShowCommissioningStateIfNoError() {
            if (m_eErrorState != EnumErrorState.NoError)
                return;

            ShowCommissioningState();
        }

        private void ShowOrHideCommissioningState(bool _fShow) {
            if (_fShow) {
                ShowCommissioningStateIfNoError();
            }  else {
                HideCommissioningState();
            }
        }

        /// <summary>
        /// The indicator's content is updated even when the result is to hide it, so it is current
        /// the next time it is shown.
        /// </summary>
        private void UpdateCommissioningState(bool _fIsCommissioningRequired) {
            commissioningState.Update(_fIsCommissioningRequired);
            ShowOrHideCommissioningState(_fIsCommissioningRequired);
        }
        #endregion Commissioning State

        #region Error State
        private void HideErrorState() {
            errorState.Visibility = Visibility.Collapsed;
        }

        private void ShowErrorState() {
            errorState.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// For NoError the indicator is only hidden and Update is not called; any other value is
        /// written to the indicator before it is shown.
        /// </summary>
        public void UpdateErrorState(EnumErrorState _eErrorState) {
            if (_eErrorState == EnumErrorState.NoError) {
                HideErrorState();
            } else {
                errorState.Update(_eErrorState);
                ShowErrorState();
            }
        }
        #endregion Error State

        #region ETS Prog State
        private void HideEtsProgState() {
            etsProgState.Visibility = Visibility.Collapsed;
        }

        private void ShowEtsProgState() {
            etsProgState.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Only the "ParametersLoaded" flag is handled; other flag names leave the indicator
        /// unchanged. The value is inverted: loaded = true means no programming is required, so the
        /// indicator stays hidden; false logs the hint and shows it.
        /// </summary>
        private void UpdateEtsProgState(string _sFlagName, bool _fValue) {
            if (_sFlagName == "ParametersLoaded") {
                HideEtsProgState();
                bool fIsRequired = !_fValue;
                etsProgState.Update(fIsRequired);
                if (fIsRequired) {
                    LogDebugMsg("{0}: ETS programming required!", this.GetType().Name);
                    ShowEtsProgState();
                }
            }
        }
        #endregion ETS Prog State

        #region Gateway Function State
        private void HideGatewayFunctionState(GatewayFunctionState _gwFunctionState) {
            _gwFunctionState.Visibility = Visibility.Collapsed;
        }

        private void ShowGatewayFunctionState(GatewayFunctionState _gwFunctionState) {
            _gwFunctionState.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// OK hides the indicator. Any other state is written, together with the system it belongs
        /// to, and the indicator is shown.
        /// </summary>
        private void UpdateGatewayFunctionState(GatewayFunctionState _gwFunctionState, EnumDaliSystem _eDaliSystem, EnumDaliSystemFunctionState _eDaliSystemFunctionState) {
            if (_eDaliSystemFunctionState == EnumDaliSystemFunctionState.OK) {
                HideGatewayFunctionState(_gwFunctionState);
            } else {
                _gwFunctionState.Update(_eDaliSystem, _eDaliSystemFunctionState);
                ShowGatewayFunctionState(_gwFunctionState);
            }
        }
        #endregion Gateway Function State
        #endregion Methods

        #region Helper Methods
        /// <summary>
        /// Does nothing before Init has supplied a database manager. Otherwise it caches the state
        /// from ViewModelsHelper first, so the commissioning and connection logic see the new
        /// value. It then updates the indicator and sets the tab control's enabled state.
        /// </summary>
        private void CheckAndUpdateErrorState() {
            if (m_databaseManager == null) {
                return;
            }
            EnumErrorState eErrorState = ViewModelsHelper.GetErrorStateFromDatabase(m_databaseManager);
            m_eErrorState = eErrorState;
            UpdateErrorState(eErrorState);
            EnableErrorStateDependendControls(eErrorState);
        }

        /// <summary>
        /// Only ConnectionPending counts as not OK. Pending disables the tab control. A non-pending
        /// connection while a function sequence runs returns early, which leaves the sequence
        /// handler's disabled state in place. A non-pending connection with no sequence enables the
        /// tabs only if the cached error state is NoError.
        /// </summary>
        private void EnableConnectionStateDependendControls(EnumConnectionState _eConnectionState) {
            bool fConnectionOK = (_eConnectionState != EnumConnectionState.ConnectionPending);
            if (fConnectionOK && FunctionSequenceIsActive)
                return;

            EnableTabControl(fConnectionOK && (m_eErrorState == EnumErrorState.NoError));
        }

        /// <summary>
        /// Enables the tabs purely on the error state, without consulting connection or function
        /// sequence state.
        /// </summary>
        private void EnableErrorStateDependendControls(EnumErrorState _eErrorState) {
            bool fErrorStateOK = (_eErrorState == EnumErrorState.NoError);

            EnableTabControl(fErrorStateOK);
        }

        /// <summary>
        /// A running function sequence disables the tabs, and its end enables them again,
        /// regardless of the error state.
        /// </summary>
        private void EnableFunctionSequenceDependendControls(bool _fFunctionIsActive) {
            bool fEnabled = !_fFunctionIsActive;

            EnableTabControl(fEnabled);
        }

        private void EnableTabControl(bool _fIsEnabled) {
            tabControlDaliSystems.IsEnabled = _fIsEnabled;
        }

        /// <summary>
        /// Presence of the second system is derived from its tab's visibility, which only
        /// InitSecondDaliSystemView sets to Visible.
        /// </summary>
        private bool HasSecondDaliSystem() {
            return (tabItemDaliSystem2.Visibility == Visibility.Visible);
        }
        #endregion Helper Methods

        #region Register and Unregister Event Handlers
        /// <summary>
        /// Same pattern for every source: ignore null, remove any existing handlers, then add them,
        /// so repeated registration leaves exactly one subscription per handler.
        /// </summary>
        private void RegisterEventHandlerOfDatabaseManager(IDatabaseManager _databaseManager) {
            if (_databaseManager == null) {
                return;
            }

            UnregisterEventHandlerOfDatabaseManager(_databaseManager);

            _databaseManager.DeviceLastModifiedChanged += OnDatabaseManager_DeviceLastModifiedChanged;
            _databaseManager.EtsProgFlagChanged += OnDatabaseManager_EtsProgFlagChanged;
        }

        private void UnregisterEventHandlerOfDatabaseManager(IDatabaseManager _databaseManager) {
            if (_databaseManager == null) {
                return;
            }

            _databaseManager.DeviceLastModifiedChanged -= OnDatabaseManager_DeviceLastModifiedChanged;
            _databaseManager.EtsProgFlagChanged -= OnDatabaseManager_EtsProgFlagChanged;
        }

        private void RegisterEventHandlerOfDeviceCommunication(IDeviceCommunication _deviceCommunication) {
            if (_deviceCommunication == null) {
                return;
            }

            UnregisterEventHandlerOfDeviceCommunication(_deviceCommunication);

            _deviceCommunication.ConnectionStateChanged += OnDeviceCommunication_ConnectionStateChanged;
            // The gateway function events are reached through the device communication object, and
            // its GatewayFunctions may be null, which that method ignores.
            RegisterEventHandlerOfGatewayFunctions(_deviceCommunication.GatewayFunctions);
        }

        /// <summary>
        /// Reads GatewayFunctions again at unsubscription time to remove the gateway function
        /// handlers.
        /// </summary>
        private void UnregisterEventHandlerOfDeviceCommunication(IDeviceCommunication _deviceCommunication) {
            if (_deviceCommunication == null) {
                return;
            }

            _deviceCommunication.ConnectionStateChanged -= OnDeviceCommunication_ConnectionStateChanged;
            UnregisterEventHandlerOfGatewayFunctions(_deviceCommunication.GatewayFunctions);
        }

        private void RegisterEventHandlerOfGatewayFunctions(IGatewayFunctions _gatewayFunctions) {
            if (_gatewayFunctions == null) {
                return;
            }

            UnregisterEventHandlerOfGatewayFunctions(_gatewayFunctions);

            _gatewayFunctions.FunctionCallIsActiveChanged += OnGatewayFunctions_FunctionCallIsActiveChanged;
            _gatewayFunctions.FunctionSequenceIsActiveChanged += OnGatewayFunctions_FunctionSequenceIsActiveChanged;
            _gatewayFunctions.UpdateConnectionState += OnGatewayFunctions_UpdateConnectionState;
            _gatewayFunctions.UpdateGatewayFunctionState += OnGatewayFunctions_UpdateGatewayFunctionState;
        }

        private void UnregisterEventHandlerOfGatewayFunctions(IGatewayFunctions _gatewayFunctions) {
            if (_gatewayFunctions == null) {
                return;
            }

            _gatewayFunctions.FunctionCallIsActiveChanged -= OnGatewayFunctions_FunctionCallIsActiveChanged;
            _gatewayFunctions.FunctionSequenceIsActiveChanged -= OnGatewayFunctions_FunctionSequenceIsActiveChanged;
            _gatewayFunctions.UpdateConnectionState -= OnGatewayFunctions_UpdateConnectionState;
            _gatewayFunctions.UpdateGatewayFunctionState -= OnGatewayFunctions_UpdateGatewayFunctionState;
        }

        /// <summary>
        /// No null check here; callers pass only the named child views from the markup.
        /// </summary>
        private void RegisterEventHandlerOfDaliSystemTestView(DaliSystemTestView _daliSystemTestView) {
            UnregisterEventHandlerOfDaliSystemTestView(_daliSystemTestView);

            _daliSystemTestView.CommissioningRequiredChanged += OnDaliSystemView_CommissioningRequiredChanged;
            _daliSystemTestView.DebugMessageEvent += OnDebugMessageEvent;
        }

        private void UnregisterEventHandlerOfDaliSystemTestView(DaliSystemTestView _daliSystemTestView) {
            _daliSystemTestView.CommissioningRequiredChanged -= OnDaliSystemView_CommissioningRequiredChanged;
            _daliSystemTestView.DebugMessageEvent -= OnDebugMessageEvent;
        }
        #endregion Register and Unregister Event Handlers



        #region Event Handler UserControl
        /// <summary>
        /// Child views refresh only when this control becomes visible; becoming hidden triggers
        /// nothing.
        /// </summary>
        private void OnTabItemDaliTestView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if (this.IsVisible) {
                ucDaliSystemTestView1.Update();
                if (HasSecondDaliSystem())
                    ucDaliSystemTestView2.Update();
            }
        }

        /// <summary>
        /// Invoke is synchronous and re-enters this handler on the UI thread. The event arguments
        /// are not used; the flag is recomputed from all present system views.
        /// </summary>
        private void OnDaliSystemView_CommissioningRequiredChanged(object sender, CommissioningRequiredChangedEventArgs e) {
            if (!this.Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(new Action<object, CommissioningRequiredChangedEventArgs>(OnDaliSystemView_CommissioningRequiredChanged), sender, e);
                return;
            }

            bool fDaliCommissioningRequired = GetStateForDaliCommissioningRequired();
            UpdateCommissioningState(fDaliCommissioningRequired);
        }

        /// <summary>
        /// Logical OR across systems: true if the first view needs commissioning, or if the second
        /// exists and does. The second view is read only when the first reports false.
        /// </summary>
        private bool GetStateForDaliCommissioningRequired() {
            bool fDaliCommissioningRequired = ucDaliSystemTestView1.DaliCommissioningRequired;
            if (!fDaliCommissioningRequired && HasSecondDaliSystem())
                fDaliCommissioningRequired = ucDaliSystemTestView2.DaliCommissioningRequired;

            return fDaliCommissioningRequired;
        }
        #endregion Event Handler UserControl

        #region Event Handler DatabaseManager
        /// <summary>
        /// Reruns the database error check only when the last-modified value actually changed, so
        /// repeated identical notifications cost nothing.
        /// </summary>
        private void OnDatabaseManager_DeviceLastModifiedChanged(object sender, DeviceLastModifiedChangedEventArgs e) {
            if (!this.Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(new Action<object, DeviceLastModifiedChangedEventArgs>(OnDatabaseManager_DeviceLastModifiedChanged), sender, e);
                return;
            }

            if (e.NewValue != e.OldValue) {
                CheckAndUpdateErrorState();
            }
        }

        /// <summary>
        /// Passes the flag name and value on; UpdateEtsProgState ignores names other than
        /// ParametersLoaded.
        /// </summary>
        private void OnDatabaseManager_EtsProgFlagChanged(object sender, EtsProgFlagChangedEventArgs e) {
            if (!this.Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(new Action<object, EtsProgFlagChangedEventArgs>(OnDatabaseManager_EtsProgFlagChanged), sender, e);
                return;
            }

            UpdateEtsProgState(e.Name, e.Value);
        }
        #endregion Event Handler DatabaseManager

        #region Event Handler DeviceCommunication
        /// <summary>
        /// Only the new connection state matters, and it only affects whether the tabs are enabled,
        /// not the connection indicator.
        /// </summary>
        private void OnDeviceCommunication_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e) {
            if (!this.Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(new Action<object, ConnectionStateChangedEventArgs>(OnDeviceCommunication_ConnectionStateChanged), sender, e);
                return;
            }
            EnumConnectionState eConnectionState = e.ConnectionStateNew;
            EnableConnectionStateDependendControls(eConnectionState);
        }
        #endregion Event Handler DeviceCommunication

        #region Event Handler GatewayFunctions
        private void OnGatewayFunctions_FunctionCallIsActiveChanged(object sender, FunctionCallIsActiveChangedEventArgs e) {
        }

        /// <summary>
        /// Marshalled to the UI thread because it changes the tab control's IsEnabled.
        /// </summary>
        private void OnGatewayFunctions_FunctionSequenceIsActiveChanged(object sender, FunctionSequenceIsActiveChangedEventArgs e) {
            if (!this.Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(new Action<object, FunctionSequenceIsActiveChangedEventArgs>(OnGatewayFunctions_FunctionSequenceIsActiveChanged), sender, e);
                return;
            }

            bool fFunctionIsActive = e.IsActive;
            EnableFunctionSequenceDependendControls(fFunctionIsActive);
        }

        /// <summary>
        /// Drives the connection indicator from the pending flag and the optional error carried by
        /// the gateway functions.
        /// </summary>
        private void OnGatewayFunctions_UpdateConnectionState(object sender, UpdateConnectionStateEventArgs e) {
            if (!this.Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(new Action<object, UpdateConnectionStateEventArgs>(OnGatewayFunctions_UpdateConnectionState), sender, e);
                return;
            }

            UpdateConnectionState(e.IsPending, e.Error);
        }

        /// <summary>
        /// The raw function error is mapped to a display state first. Events without a DALI system,
        /// or with a system other than Dali1 or Dali2, change nothing. Dali2 updates the second
        /// indicator even if no second system view has been initialized.
        /// </summary>
        private void OnGatewayFunctions_UpdateGatewayFunctionState(object sender, UpdateGatewayFunctionStateEventArgs e) {
            if (!this.Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(new Action<object, UpdateGatewayFunctionStateEventArgs>(OnGatewayFunctions_UpdateGatewayFunctionState), sender, e);
                return;
            }

            EnumDaliSystemFunctionState eDaliSystemFunctionState = GatewayFunctionsDaliSystem.GetFunctionState(e.FuncError);
            if (e.DaliSystem.HasValue) {
                if (e.DaliSystem.Value == EnumDaliSystem.Dali1) {
                    UpdateGatewayFunctionState(gwFunctionStateDaliSystem1, e.DaliSystem.Value, eDaliSystemFunctionState);
                } else if (e.DaliSystem.Value == EnumDaliSystem.Dali2) {
                    UpdateGatewayFunctionState(gwFunctionStateDaliSystem2, e.DaliSystem.Value, eDaliSystemFunctionState);
                }
            }
        }
        #endregion Event Handler GatewayFunctions


        #region FireEvents
        private void FireDebugMessageEvent(DebugMessageEventArgs e) {
            DebugMessageEvent?.Invoke(this, e);
        }
        #endregion FireEvents


        #region ICanFireDebugMsgEventImplMethods
        /// <summary>
        /// Writes to the logger and also forwards the same format and arguments to ShowDebugMsg.
        /// </summary>
        protected void LogDebugMsg(string _sFormat, params object[] _obj) {
            m_log.Debug(_sFormat, _obj);
            ShowDebugMsg(_sFormat, _obj);
        }

        private void LogErrorMsg(string _sFormat, params object[] _obj) {
            m_log.Error(_sFormat, _obj);
            ShowDebugMsg(_sFormat, _obj);
        }

        /// <summary>
        /// Messages from child system views are routed through this control's ShowDebugMsg.
        /// </summary>
        private void OnDebugMessageEvent(object sender, DebugMessageEventArgs e) {
            ShowDebugMsg(e.Format, e.Obj);
        }

        public void ShowDebugMsg(string _sFormat, params object[] _obj) {
        }
        #endregion ICanFireDebugMsgEventImplMethods

        #region Own Members
        /// <summary>
        /// Reloads the first view always, and the second only when it exists.
        /// </summary>
        public void Reload() {
            ucDaliSystemTestView1.Reload();
            if (HasSecondDaliSystem())
                ucDaliSystemTestView2.Reload();
        }

        /// <summary>
        /// Selecting Dali2 has no effect when there is no second system, so the current selection
        /// stays as it is.
        /// </summary>
        public void SelectTabItem(EnumDaliSystem _eDaliSystem) {
            if (_eDaliSystem == EnumDaliSystem.Dali1) {
                tabControlDaliSystems.SelectedItem = tabItemDaliSystem1;
            } else if (_eDaliSystem == EnumDaliSystem.Dali2 && HasSecondDaliSystem()) {
                tabControlDaliSystems.SelectedItem = tabItemDaliSystem2;
            }
        }

        public void SetUseProjectedName(EnumDaliSystem _eDaliSystem, bool _fUseProjectedName) {
        }
        #endregion Own Members
    }
}
