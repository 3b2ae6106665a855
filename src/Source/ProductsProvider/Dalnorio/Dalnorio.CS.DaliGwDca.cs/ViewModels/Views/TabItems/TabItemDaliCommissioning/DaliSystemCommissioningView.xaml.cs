using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca.Views
{
    //! Commissioning of one DALI system (the view of TabItemDaliCommissioningView, as DaliSystemTestView is of the test tab):
    //! the found real devices beside the projected virtual devices, the device search and the commissioning with their progress.
    public partial class DaliSystemCommissioningView : UserControl, IDisposable, ICanFireDebugMsgEvent
    {
        #region Members

        private bool m_fDisposed;
        private ILogger m_log;

        private IDeviceCommunication m_deviceCommunication;
        private IDaliVirtualDeviceManager m_daliVirtualDeviceManager;
        private IDaliRealDeviceManager m_daliRealDeviceManager;
        private IDaliAssignmentManager m_assignmentManager;
        private IDeviceParameterSettings m_settings;

        #endregion

        public bool DaliCommissioningRequired { get { return (m_daliRealDeviceManager != null) && m_daliRealDeviceManager.IsCommissioningRequired; } }

        public event EventHandler<CommissioningRequiredChangedEventArgs> CommissioningRequiredChanged;
        public event EventHandler<NavigateToViewCalledEventArgs> NavigateToViewCalled;
        public event EventHandler<UseProjectedNameChangedEventArgs> UseProjectedNameChanged;
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        public DaliSystemCommissioningView()
        {
            InitializeComponent();

            m_fDisposed = false;
            m_log = null;
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool _fDisposing)
        {
            if (m_fDisposed)
            {
                return;
            }

            if (_fDisposing)
            {
                UnregisterEventHandler();
                ucRealDevicesView.Dispose();
            }

            m_fDisposed = true;
        }

        #endregion

        #region Initializations

        public void Init(ILogger _log, IDatabaseManager _databaseManager, IDeviceCommunication _deviceCommunication, IDaliVirtualDeviceManager _daliVirtualDeviceManager, IDaliRealDeviceManager _daliRealDeviceManager, IDaliAssignmentManager _assignmentManager)
        {
            if (_log == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log))); }
            if (_databaseManager == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_databaseManager))); }
            if (_deviceCommunication == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_deviceCommunication))); }
            if (_daliVirtualDeviceManager == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliVirtualDeviceManager))); }
            if (_daliRealDeviceManager == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliRealDeviceManager))); }
            if (_assignmentManager == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_assignmentManager))); }

            _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            m_log = _log;
            m_deviceCommunication = _deviceCommunication;
            m_daliVirtualDeviceManager = _daliVirtualDeviceManager;
            m_daliRealDeviceManager = _daliRealDeviceManager;
            m_assignmentManager = _assignmentManager;
            m_settings = _databaseManager.DeviceParameters.GetDaliSystem(_daliRealDeviceManager.DaliSystem).Settings;

            ucRealDevicesView.Init(_log, _deviceCommunication, _daliRealDeviceManager);
            ucVirtualDevicesView.Init(_log, _daliVirtualDeviceManager, _assignmentManager, new DeAssignRealFromVirtualCommand(_assignmentManager));
            ucRealDevicesSearchProgressView.Init(_log, null);
            ucCommissionDaliDevicesProgressView.Init(_log, null);

            InitOptions();
            RegisterEventHandler();

            _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        //! The options are the settings of the DALI system in the ETS project.
        private void InitOptions()
        {
            cbCompatibilityMode.IsChecked = m_settings.FlagCompatibilityMode;
            cbPartialCommissioning.IsChecked = m_settings.FlagPartialCommissioning;
            cbBrightnessDeviceSearch.IsChecked = m_settings.FlagBrightnessDeviceSearch;
            cbAllowMultiAssign.IsChecked = m_settings.FlagAllowMultiAssign;
            cbUseProjectedName.IsChecked = m_settings.FlagUseProjectedName;

            ApplyAllowMultiAssign();
            ApplyUseProjectedName();
        }

        private void RegisterEventHandler()
        {
            UnregisterEventHandler();

            btnSearchDevices.Click += OnBtnSearchDevices_Click;
            btnFinishCommissioning.Click += OnBtnFinishCommissioning_Click;
            cbBlinkSelectedDevices.Click += OnCbBlinkSelectedDevices_Click;
            cbCompatibilityMode.Click += OnCbOption_Click;
            cbPartialCommissioning.Click += OnCbOption_Click;
            cbBrightnessDeviceSearch.Click += OnCbOption_Click;
            cbAllowMultiAssign.Click += OnCbOption_Click;
            cbUseProjectedName.Click += OnCbOption_Click;

            ucRealDevicesSearchProgressView.BtnCancelClick += OnRealDevicesSearchProgressView_BtnCancelClick;
            ucRealDevicesSearchProgressView.BtnCloseClick += OnProgressView_BtnCloseClick;
            ucCommissionDaliDevicesProgressView.BtnCancelClick += OnCommissionDaliDevicesProgressView_BtnCancelClick;
            ucCommissionDaliDevicesProgressView.BtnCloseClick += OnProgressView_BtnCloseClick;

            ucRealDevicesView.DebugMessageEvent += OnDebugMessageEvent;
            ucVirtualDevicesView.DebugMessageEvent += OnDebugMessageEvent;

            m_daliRealDeviceManager.CommissioningRequiredChanged += OnDaliRealDeviceManager_CommissioningRequiredChanged;
            m_assignmentManager.LoadDaliDevicesCompleteEvent += OnAssignmentManager_LoadDaliDevicesCompleteEvent;
            m_assignmentManager.LoadDaliDevicesFromGatewayProgressChangedEvent += OnAssignmentManager_LoadDaliDevicesFromGatewayProgressChangedEvent;
            m_assignmentManager.LoadDaliDevicesFromGatewayCompleteEvent += OnAssignmentManager_LoadDaliDevicesFromGatewayCompleteEvent;
            m_assignmentManager.CommissionDaliDevicesProgressChangedEvent += OnAssignmentManager_CommissionDaliDevicesProgressChangedEvent;
            m_assignmentManager.CommissionDaliDevicesCompleteEvent += OnAssignmentManager_CommissionDaliDevicesCompleteEvent;

            if (m_assignmentManager is ICanFireAssignmentChanged assignmentChanged)
            {
                assignmentChanged.AssignmentChanged += OnAssignmentManager_AssignmentChanged;
            }
        }

        private void UnregisterEventHandler()
        {
            if (m_assignmentManager == null)
            {
                return;
            }

            btnSearchDevices.Click -= OnBtnSearchDevices_Click;
            btnFinishCommissioning.Click -= OnBtnFinishCommissioning_Click;
            cbBlinkSelectedDevices.Click -= OnCbBlinkSelectedDevices_Click;
            cbCompatibilityMode.Click -= OnCbOption_Click;
            cbPartialCommissioning.Click -= OnCbOption_Click;
            cbBrightnessDeviceSearch.Click -= OnCbOption_Click;
            cbAllowMultiAssign.Click -= OnCbOption_Click;
            cbUseProjectedName.Click -= OnCbOption_Click;

            ucRealDevicesSearchProgressView.BtnCancelClick -= OnRealDevicesSearchProgressView_BtnCancelClick;
            ucRealDevicesSearchProgressView.BtnCloseClick -= OnProgressView_BtnCloseClick;
            ucCommissionDaliDevicesProgressView.BtnCancelClick -= OnCommissionDaliDevicesProgressView_BtnCancelClick;
            ucCommissionDaliDevicesProgressView.BtnCloseClick -= OnProgressView_BtnCloseClick;

            ucRealDevicesView.DebugMessageEvent -= OnDebugMessageEvent;
            ucVirtualDevicesView.DebugMessageEvent -= OnDebugMessageEvent;

            m_daliRealDeviceManager.CommissioningRequiredChanged -= OnDaliRealDeviceManager_CommissioningRequiredChanged;
            m_assignmentManager.LoadDaliDevicesCompleteEvent -= OnAssignmentManager_LoadDaliDevicesCompleteEvent;
            m_assignmentManager.LoadDaliDevicesFromGatewayProgressChangedEvent -= OnAssignmentManager_LoadDaliDevicesFromGatewayProgressChangedEvent;
            m_assignmentManager.LoadDaliDevicesFromGatewayCompleteEvent -= OnAssignmentManager_LoadDaliDevicesFromGatewayCompleteEvent;
            m_assignmentManager.CommissionDaliDevicesProgressChangedEvent -= OnAssignmentManager_CommissionDaliDevicesProgressChangedEvent;
            m_assignmentManager.CommissionDaliDevicesCompleteEvent -= OnAssignmentManager_CommissionDaliDevicesCompleteEvent;

            if (m_assignmentManager is ICanFireAssignmentChanged assignmentChanged)
            {
                assignmentChanged.AssignmentChanged -= OnAssignmentManager_AssignmentChanged;
            }
        }

        #endregion

        #region Methods

        //! Loads the virtual and real devices of the DALI system from the ETS project; the views follow when the assignment manager has joined them.
        public void Reload()
        {
            EnableUiControls(false);

            m_daliVirtualDeviceManager.DoLoadVirtualDaliDevicesFromEtsProject();
            m_daliRealDeviceManager.DoLoadRealDaliDevicesFromEtsProject();
        }

        public async Task DeactivateBlinkingOfSelectedDaliRealDevices()
        {
            cbBlinkSelectedDevices.IsChecked = false;

            await ucRealDevicesView.SetBlinkSelectedAsync(false);
        }

        private void EnableUiControls(bool _fIsEnabled)
        {
            wpCommandsAndOptions.IsEnabled = _fIsEnabled;
            ucRealDevicesView.Enabled(_fIsEnabled);
            ucVirtualDevicesView.Enabled(_fIsEnabled);
        }

        private void ReloadDevicesViews()
        {
            ucRealDevicesView.ReloadDevicesView();
            ucVirtualDevicesView.ReloadDevicesView();
        }

        private void ApplyAllowMultiAssign()
        {
            ucRealDevicesView.AllowMultiAssign = (cbAllowMultiAssign.IsChecked == true);
        }

        private void ApplyUseProjectedName()
        {
            bool fUseProjectedName = (cbUseProjectedName.IsChecked == true);

            m_daliRealDeviceManager.UseProjectedName = fUseProjectedName;
            m_daliVirtualDeviceManager.UseProjectedName = fUseProjectedName;
            ucRealDevicesView.UseProjectedName = fUseProjectedName;
            ucVirtualDevicesView.UseProjectedName = fUseProjectedName;
        }

        //! Shows a progress view over the devices while the gateway works.
        private void ShowProgressView(UIElement _progressView)
        {
            EnableUiControls(false);
            gridDevices.Visibility = Visibility.Hidden;
            _progressView.Visibility = Visibility.Visible;
        }

        //! The hint of how the work of the gateway ended.
        private string GetResultHint(RunWorkerCompletedEventArgs _e, string _sHintOk, string _sHintError, string _sHintCanceled)
        {
            if (_e.Error != null)
            {
                LogErrorMsg("{0} [{1}]", _sHintError, _e.Error.Message);
                return _sHintError;
            }

            return _e.Cancelled ? _sHintCanceled : _sHintOk;
        }

        #endregion

        #region EventHandler

        private void OnBtnSearchDevices_Click(object sender, RoutedEventArgs e)
        {
            RealDevicesSearchProgressView view = ucRealDevicesSearchProgressView;
            view.ClearProgressLabels();
            view.SetImageProgressToProgress();
            view.RotateImageProgress();
            view.ShowInfoBlockDontClose();
            view.ShowNumberOfDevicesControls();
            view.EnableBtnCancel();
            view.DisableBtnClose();
            ShowProgressView(view);

            m_assignmentManager.DoLoadDaliDevicesFromGateway(m_settings.FlagCompatibilityMode, m_settings.FlagPartialCommissioning, m_settings.FlagBrightnessDeviceSearch);
        }

        private void OnBtnFinishCommissioning_Click(object sender, RoutedEventArgs e)
        {
            CommissionDaliDevicesProgressView view = ucCommissionDaliDevicesProgressView;
            view.ClearProgressLabels();
            view.SetImageProgressToProgress();
            view.RotateImageProgress();
            view.ShowInfoBlockDontClose();
            view.EnableBtnCancel();
            view.DisableBtnClose();
            ShowProgressView(view);

            m_assignmentManager.DoCommissioning(m_deviceCommunication, m_settings.FlagCompatibilityMode, m_settings.FlagPartialCommissioning);
        }

        private async void OnCbBlinkSelectedDevices_Click(object sender, RoutedEventArgs e)
        {
            await ucRealDevicesView.SetBlinkSelectedAsync(cbBlinkSelectedDevices.IsChecked == true);
        }

        private void OnCbOption_Click(object sender, RoutedEventArgs e)
        {
            m_settings.FlagCompatibilityMode = (cbCompatibilityMode.IsChecked == true);
            m_settings.FlagPartialCommissioning = (cbPartialCommissioning.IsChecked == true);
            m_settings.FlagBrightnessDeviceSearch = (cbBrightnessDeviceSearch.IsChecked == true);
            m_settings.FlagAllowMultiAssign = (cbAllowMultiAssign.IsChecked == true);

            ApplyAllowMultiAssign();

            if (sender == cbUseProjectedName)
            {
                m_settings.FlagUseProjectedName = (cbUseProjectedName.IsChecked == true);
                ApplyUseProjectedName();
                ReloadDevicesViews();
                UseProjectedNameChanged?.Invoke(this, new UseProjectedNameChangedEventArgs(m_daliRealDeviceManager.DaliSystem, m_settings.FlagUseProjectedName));
            }
        }

        private void OnRealDevicesSearchProgressView_BtnCancelClick(object sender, RoutedEventArgs e)
        {
            m_assignmentManager.DoCancelLoadDaliDevicesFromGateway();
        }

        private void OnCommissionDaliDevicesProgressView_BtnCancelClick(object sender, RoutedEventArgs e)
        {
            m_assignmentManager.DoCancelCommissionDaliDevices();
        }

        private void OnProgressView_BtnCloseClick(object sender, RoutedEventArgs e)
        {
            (sender as UIElement).Visibility = Visibility.Hidden;
            gridDevices.Visibility = Visibility.Visible;
            EnableUiControls(true);
        }

        private void OnAssignmentManager_LoadDaliDevicesCompleteEvent(object sender, LoadDaliDevicesFromEtsProjectCompleteEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, LoadDaliDevicesFromEtsProjectCompleteEventArgs>(OnAssignmentManager_LoadDaliDevicesCompleteEvent), sender, e);
                return;
            }

            ReloadDevicesViews();
            EnableUiControls(true);
            CommissioningRequiredChanged?.Invoke(this, new CommissioningRequiredChangedEventArgs(m_daliRealDeviceManager.DaliSystem, DaliCommissioningRequired));
        }

        private void OnAssignmentManager_AssignmentChanged(object sender, AssignmentChangedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, AssignmentChangedEventArgs>(OnAssignmentManager_AssignmentChanged), sender, e);
                return;
            }

            ReloadDevicesViews();
        }

        private void OnAssignmentManager_LoadDaliDevicesFromGatewayProgressChangedEvent(object sender, ProgressChangedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, ProgressChangedEventArgs>(OnAssignmentManager_LoadDaliDevicesFromGatewayProgressChangedEvent), sender, e);
                return;
            }

            if (e.UserState is LoadDaliDevicesFromGatewayProgressEventArgs progress)
            {
                ucRealDevicesSearchProgressView.UpdateProgressLabels(progress.State, (progress.NumberOfAllDevices - progress.NumberOfNewDevices).ToString(), progress.NumberOfNewDevices.ToString());
            }
        }

        private void OnAssignmentManager_LoadDaliDevicesFromGatewayCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, RunWorkerCompletedEventArgs>(OnAssignmentManager_LoadDaliDevicesFromGatewayCompleteEvent), sender, e);
                return;
            }

            RealDevicesSearchProgressView view = ucRealDevicesSearchProgressView;
            view.FreezeImageProgress();
            view.HideInfoBlockDontClose();
            view.DisableBtnCancel();
            view.EnableBtnClose();
            view.SetHintText(GetResultHint(e, Properties.Resources.sHintSearchDevicesFinishedOk, Properties.Resources.sHintSearchDevicesFinishedError, Properties.Resources.sHintSearchDevicesCanceled));

            if (e.Error != null) { view.SetImageProgressToError(); }
            else if (e.Cancelled) { view.SetImageProgressToWarning(); }
            else { view.SetImageProgressToReady(); }

            ReloadDevicesViews();
        }

        private void OnAssignmentManager_CommissionDaliDevicesProgressChangedEvent(object sender, ProgressChangedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, ProgressChangedEventArgs>(OnAssignmentManager_CommissionDaliDevicesProgressChangedEvent), sender, e);
                return;
            }

            if (e.UserState is CommissionDaliDevicesProgressEventArgs progress)
            {
                ucCommissionDaliDevicesProgressView.UpdateProgressLabels(progress.State, progress.EvgNumber.ToString());
            }
        }

        private void OnAssignmentManager_CommissionDaliDevicesCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, RunWorkerCompletedEventArgs>(OnAssignmentManager_CommissionDaliDevicesCompleteEvent), sender, e);
                return;
            }

            CommissionDaliDevicesProgressView view = ucCommissionDaliDevicesProgressView;
            view.FreezeImageProgress();
            view.HideInfoBlockDontClose();
            view.DisableBtnCancel();
            view.EnableBtnClose();
            view.SetHintText(GetResultHint(e, Properties.Resources.sHintCommissionDaliDevicesOk, Properties.Resources.sHintCommissionDaliDevicesFinishedError, Properties.Resources.sHintCommissionDaliDevicesCanceled));

            if (e.Error != null) { view.SetImageProgressToError(); }
            else if (e.Cancelled) { view.SetImageProgressToWarning(); }
            else { view.SetImageProgressToReady(); }

            ReloadDevicesViews();
        }

        private void OnDaliRealDeviceManager_CommissioningRequiredChanged(object sender, CommissioningRequiredChangedEventArgs e)
        {
            CommissioningRequiredChanged?.Invoke(this, e);
        }

        #endregion

        #region DebugMessageHandling

        private void LogErrorMsg(string _sFormat, params object[] _obj)
        {
            m_log.Error(_sFormat, _obj);
            DebugMessageEvent?.Invoke(this, new DebugMessageEventArgs(_sFormat, _obj));
        }

        private void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(sender, e);
        }

        #endregion
    }
}
