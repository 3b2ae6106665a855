/*
 * Joins the real and virtual devices views and the two progress views of one DALI system to that
 * system's managers, and passes their state changes on as its own events. Init must run first: it
 * stores the managers, initialises both devices views and subscribes the handlers, and Dispose
 * removes those handlers again. The search and the commissioning follow one path: a click stops
 * blinking, hides the devices views, prepares a progress view and starts the work on the
 * assignment manager. Manager events then update that view, and its close button brings the
 * devices views back.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca.Views
{
    //! The commissioning view of one DALI system: joins the real and virtual devices views and the progress views
    //! of the device search and of the commissioning to the managers of that DALI system.
    public partial class DaliSystemCommissioningView : UserControl, IDisposable, ICanFireDebugMsgEvent
    {
        #region Members

        /// <summary>
        /// Set once Dispose(bool) has run, so later calls do nothing.
        /// </summary>
        private bool m_fDisposed;
        private ILogger m_log;

        /// <summary>
        /// The managers stay null until Init; UnregisterEventHandler tests m_assignmentManager to
        /// tell whether Init has run.
        /// </summary>
        private IDatabaseManager m_databaseManager;
        private IDeviceCommunication m_deviceCommunication;
        private IDaliVirtualDeviceManager m_daliVirtualDeviceManager;
        private IDaliRealDeviceManager m_daliRealDeviceManager;
        private IDaliAssignmentManager m_assignmentManager;
        /// <summary>
        /// Created in Init around the assignment manager and shared with the virtual devices view;
        /// its CommandExecuted event reloads both devices views.
        /// </summary>
        private DeAssignRealFromVirtualAction m_actionDeAssignRealFromVirtual;
        /// <summary>
        /// Dali1 until Init copies the real device manager's system. It selects the settings in
        /// GetSettings and is sent with UseProjectedNameChanged.
        /// </summary>
        private EnumDaliSystem m_eDaliSystem;

        /// <summary>
        /// Copied from the real device manager in Init and then kept current by that manager's
        /// CommissioningRequiredChanged event.
        /// </summary>
        private bool m_fDaliCommissioningRequired;
        /// <summary>
        /// The last value announced by UseProjectedNameChanged, starting at false, so the event
        /// fires only when a new value differs.
        /// </summary>
        private bool m_fUseProjectedName;

        #endregion

        public bool DaliCommissioningRequired { get { return m_fDaliCommissioningRequired; } }

        /// <summary>
        /// Raised on the UI thread with the real device manager's own event arguments, after
        /// DaliCommissioningRequired has been updated.
        /// </summary>
        public event EventHandler<CommissioningRequiredChangedEventArgs> CommissioningRequiredChanged;
        public event EventHandler<NavigateToViewCalledEventArgs> NavigateToViewCalled;
        public event EventHandler<UseProjectedNameChangedEventArgs> UseProjectedNameChanged;
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        public DaliSystemCommissioningView()
        {
            InitializeComponent();

            m_fDisposed = false;
            m_log = null;
            m_eDaliSystem = EnumDaliSystem.Dali1;
            m_fDaliCommissioningRequired = false;
            m_fUseProjectedName = false;
        }

        #region IDisposable

        /// <summary>
        /// Standard dispose pattern; of the child controls, only the real devices view is disposed.
        /// </summary>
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
                // Removing the handlers first keeps manager events from reaching this view after
                // disposal; before Init this step does nothing.
                UnregisterEventHandler();

                ucRealDevicesView.Dispose();
            }

            m_fDisposed = true;
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Every argument must be non-null, otherwise ArgumentNullException is thrown before any
        /// field changes. The order matters: the fields and the de-assign action must exist before
        /// the child views are initialised with them and before RegisterEventHandler subscribes to
        /// them.
        /// </summary>
        public void Init(
            ILogger _log,
            IDatabaseManager _databaseManager,
            IDeviceCommunication _deviceCommunication,
            IDaliVirtualDeviceManager _daliVirtualDeviceManager,
            IDaliRealDeviceManager _daliRealDeviceManager,
            IDaliAssignmentManager _assignmentManager)
        {
            if (_log == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log))); }
            if (_databaseManager == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_databaseManager))); }
            if (_deviceCommunication == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_deviceCommunication))); }
            if (_daliVirtualDeviceManager == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliVirtualDeviceManager))); }
            if (_daliRealDeviceManager == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliRealDeviceManager))); }
            if (_assignmentManager == null) { throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_assignmentManager))); }

            // The StackFrame supplies the name of this method for the log line.
            _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            m_log = _log;

            m_databaseManager = _databaseManager;
            m_deviceCommunication = _deviceCommunication;
            m_daliVirtualDeviceManager = _daliVirtualDeviceManager;
            m_daliRealDeviceManager = _daliRealDeviceManager;
            m_assignmentManager = _assignmentManager;
            m_eDaliSystem = m_daliRealDeviceManager.DaliSystem;

            m_fDaliCommissioningRequired = m_daliRealDeviceManager.IsCommissioningRequired;

            m_actionDeAssignRealFromVirtual = new DeAssignRealFromVirtualAction(m_assignmentManager);

            ucRealDevicesView.Init(m_log, m_deviceCommunication, m_daliRealDeviceManager);
            ucVirtualDevicesView.Init(m_log, m_daliVirtualDeviceManager, m_assignmentManager, m_actionDeAssignRealFromVirtual);

            RegisterEventHandler();

            _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        #endregion

        #region Event handling

        private void RegisterEventHandler()
        {
            // Removing first keeps a repeat call from adding each handler twice to the same
            // sources, since removing a handler that is not attached does nothing.
            UnregisterEventHandler();

            btnSearchDevices.Click += OnBtnSearchDevices_Click;
            btnFinishCommissioning.Click += OnBtnFinishCommissioning_Click;
            cbBlinkSelectedDevices.Click += OnCbBlinkSelectedDevices_Click;

            ucRealDevicesSearchProgressView.BtnCancelClick += OnRealDevicesSearchProgressView_BtnCancelClick;
            ucRealDevicesSearchProgressView.BtnCloseClick += OnProgressView_BtnCloseClick;
            ucCommissionDaliDevicesProgressView.BtnCancelClick += OnCommissionDaliDevicesProgressView_BtnCancelClick;
            ucCommissionDaliDevicesProgressView.BtnCloseClick += OnProgressView_BtnCloseClick;

            m_actionDeAssignRealFromVirtual.CommandExecuted += OnActionDeAssignRealFromVirtual_CommandExecuted;

            m_daliRealDeviceManager.CommissioningRequiredChanged += OnDaliRealDeviceManager_CommissioningRequiredChanged;

            m_assignmentManager.LoadDaliDevicesCompleteEvent += OnAssignmentManager_LoadDaliDevicesCompleteEvent;
            m_assignmentManager.AssignmentChanged += OnAssignmentManager_AssignmentChanged;
            m_assignmentManager.LoadDaliDevicesFromGatewayProgressChangedEvent += OnAssignmentManager_LoadDaliDevicesFromGatewayProgressChangedEvent;
            m_assignmentManager.LoadDaliDevicesFromGatewayCompleteEvent += OnAssignmentManager_LoadDaliDevicesFromGatewayCompleteEvent;
            m_assignmentManager.CommissionDaliDevicesProgressChangedEvent += OnAssignmentManager_CommissionDaliDevicesProgressChangedEvent;
            m_assignmentManager.CommissionDaliDevicesCompleteEvent += OnAssignmentManager_CommissionDaliDevicesCompleteEvent;
        }

        private void UnregisterEventHandler()
        {
            // Before Init the managers and the action are null, so there is nothing to remove, and
            // dereferencing them would throw.
            if (m_assignmentManager == null)
            {
                return;
            }

            btnSearchDevices.Click -= OnBtnSearchDevices_Click;
            btnFinishCommissioning.Click -= OnBtnFinishCommissioning_Click;
            cbBlinkSelectedDevices.Click -= OnCbBlinkSelectedDevices_Click;

            ucRealDevicesSearchProgressView.BtnCancelClick -= OnRealDevicesSearchProgressView_BtnCancelClick;
            ucRealDevicesSearchProgressView.BtnCloseClick -= OnProgressView_BtnCloseClick;
            ucCommissionDaliDevicesProgressView.BtnCancelClick -= OnCommissionDaliDevicesProgressView_BtnCancelClick;
            ucCommissionDaliDevicesProgressView.BtnCloseClick -= OnProgressView_BtnCloseClick;

            m_actionDeAssignRealFromVirtual.CommandExecuted -= OnActionDeAssignRealFromVirtual_CommandExecuted;

            m_daliRealDeviceManager.CommissioningRequiredChanged -= OnDaliRealDeviceManager_CommissioningRequiredChanged;

            m_assignmentManager.LoadDaliDevicesCompleteEvent -= OnAssignmentManager_LoadDaliDevicesCompleteEvent;
            m_assignmentManager.AssignmentChanged -= OnAssignmentManager_AssignmentChanged;
            m_assignmentManager.LoadDaliDevicesFromGatewayProgressChangedEvent -= OnAssignmentManager_LoadDaliDevicesFromGatewayProgressChangedEvent;
            m_assignmentManager.LoadDaliDevicesFromGatewayCompleteEvent -= OnAssignmentManager_LoadDaliDevicesFromGatewayCompleteEvent;
            m_assignmentManager.CommissionDaliDevicesProgressChangedEvent -= OnAssignmentManager_CommissionDaliDevicesProgressChangedEvent;
            m_assignmentManager.CommissionDaliDevicesCompleteEvent -= OnAssignmentManager_CommissionDaliDevicesCompleteEvent;
        }

        #endregion

        #region Loading from the ETS project

        /// <summary>
        /// Requires Init. The virtual devices are loaded before the real ones, and this method does
        /// not refresh the views itself.
        /// </summary>
        public void Reload()
        {
            //! the managers take the names as the ETS parameter 'use projected name' says, before they load
            UpdateUseProjectedName(GetSettings().FlagUseProjectedName);

            m_daliVirtualDeviceManager.DoLoadVirtualDaliDevicesFromEtsProject();
            m_daliRealDeviceManager.DoLoadRealDaliDevicesFromEtsProject();
        }

        /// <summary>
        /// Manager events may arrive off the UI thread. Dispatcher.Invoke runs this handler again
        /// on the UI thread with the same arguments and waits for it, then the first call returns,
        /// so controls are touched only from the UI thread. The other manager handlers use the same
        /// pattern.
        /// </summary>
        private void OnAssignmentManager_LoadDaliDevicesCompleteEvent(object sender, LoadDaliDevicesFromEtsProjectCompleteEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, LoadDaliDevicesFromEtsProjectCompleteEventArgs>(OnAssignmentManager_LoadDaliDevicesCompleteEvent), sender, e);
                return;
            }

            //! setting 'AllowMultiAssign' reloads the real devices view
            ucRealDevicesView.AllowMultiAssign = GetSettings().FlagAllowMultiAssign;
            ucVirtualDevicesView.ReloadDevicesView();
        }

        /// <summary>
        /// Reads this DALI system's settings afresh on each call, so the search and the
        /// commissioning use the parameter values present at the click.
        /// </summary>
        private IDeviceParameterSettings GetSettings()
        {
            return m_databaseManager.DeviceParameters.GetDaliSystem(m_eDaliSystem).Settings;
        }

        /// <summary>
        /// Both views always receive the flag, but the event fires only on a change. Starting from
        /// false, Reload with true sets both views and raises the event with (system, true); a
        /// second Reload with true sets the views again without an event.
        /// </summary>
        private void UpdateUseProjectedName(bool _fUseProjectedName)
        {
            ucRealDevicesView.UseProjectedName = _fUseProjectedName;
            ucVirtualDevicesView.UseProjectedName = _fUseProjectedName;

            if (_fUseProjectedName == m_fUseProjectedName)
            {
                return;
            }

            m_fUseProjectedName = _fUseProjectedName;
            UseProjectedNameChanged?.Invoke(this, new UseProjectedNameChangedEventArgs(m_eDaliSystem, _fUseProjectedName));
        }

        #endregion

        #region Assignments

        /// <summary>
        /// Any assignment change reloads both devices views on the UI thread.
        /// </summary>
        private void OnAssignmentManager_AssignmentChanged(object sender, AssignmentChangedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, AssignmentChangedEventArgs>(OnAssignmentManager_AssignmentChanged), sender, e);
                return;
            }

            ReloadDevicesViews();
        }

        /// <summary>
        /// Raised by the de-assign action shared with the virtual view; it is handled directly,
        /// with no dispatcher check.
        /// </summary>
        private void OnActionDeAssignRealFromVirtual_CommandExecuted(object sender, EventArgs e)
        {
            ReloadDevicesViews();
        }

        private void ReloadDevicesViews()
        {
            ucRealDevicesView.ReloadDevicesView();
            ucVirtualDevicesView.ReloadDevicesView();
        }

        #endregion

        #region Commissioning required

        private void OnDaliRealDeviceManager_CommissioningRequiredChanged(object sender, CommissioningRequiredChangedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, CommissioningRequiredChangedEventArgs>(OnDaliRealDeviceManager_CommissioningRequiredChanged), sender, e);
                return;
            }

            // The flag is stored before the event is raised again, so handlers that read
            // DaliCommissioningRequired see the new value. The manager's arguments are passed on
            // unchanged, with this view as sender.
            m_fDaliCommissioningRequired = e.IsCommissioningRequired;

            CommissioningRequiredChanged?.Invoke(this, e);
        }

        #endregion

        #region Blinking

        private void OnCbBlinkSelectedDevices_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable; only true turns blinking on, and both false and null turn it
            // off.
            ucRealDevicesView.BlinkSelected = (cbBlinkSelectedDevices.IsChecked == true);
        }

        /// <summary>
        /// Unchecking the box from code raises no Click, so OnCbBlinkSelectedDevices_Click does not
        /// run. Blinking is turned off directly instead, and the returned task completes when the
        /// real devices view has finished.
        /// </summary>
        public async Task DeactivateBlinkingOfSelectedDaliRealDevices()
        {
            cbBlinkSelectedDevices.IsChecked = false;

            await ucRealDevicesView.SetBlinkSelectedAsync(false);
        }

        #endregion

        #region Progress views

        //! while a progress view is shown, the devices views are hidden and the buttons disabled
        private void EnableDevicesViews(bool _fIsEnabled)
        {
            // Hidden, unlike Collapsed, keeps the grid's space in the layout.
            spCommissioningButtons.IsEnabled = _fIsEnabled;
            gridDevicesViews.Visibility = _fIsEnabled ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Shared by both progress views, so a close on either one hides both before the devices
        /// views and buttons come back.
        /// </summary>
        private void OnProgressView_BtnCloseClick(object sender, RoutedEventArgs e)
        {
            ucRealDevicesSearchProgressView.Hide();
            ucCommissionDaliDevicesProgressView.Hide();

            EnableDevicesViews(true);
        }

        #endregion

        #region Searching the DALI devices

        /// <summary>
        /// async void, as a Click handler. Blinking is awaited off before the search starts, so no
        /// device blinks during it. The close button stays disabled and the devices views stay
        /// hidden until the complete handler runs, and the number-of-devices controls stay hidden
        /// until the first progress report.
        /// </summary>
        private async void OnBtnSearchDevices_Click(object sender, RoutedEventArgs e)
        {
            await DeactivateBlinkingOfSelectedDaliRealDevices();

            IDeviceParameterSettings settings = GetSettings();

            EnableDevicesViews(false);

            ucRealDevicesSearchProgressView.ClearProgressLabels();
            ucRealDevicesSearchProgressView.HideNumberOfDevicesControls();
            ucRealDevicesSearchProgressView.SetImageProgressToProgress();
            ucRealDevicesSearchProgressView.RotateImageProgress();
            ucRealDevicesSearchProgressView.ShowInfoBlockDontClose();
            ucRealDevicesSearchProgressView.EnableBtnCancel();
            ucRealDevicesSearchProgressView.DisableBtnClose();
            ucRealDevicesSearchProgressView.Show();

            // Starts the gateway search with the compatibility, partial commissioning and
            // brightness search flags read at the click.
            m_assignmentManager.DoLoadDaliDevicesFromGateway(settings.FlagCompatibilityMode, settings.FlagPartialCommissioning, settings.FlagBrightnessDeviceSearch);
        }

        private void OnRealDevicesSearchProgressView_BtnCancelClick(object sender, RoutedEventArgs e)
        {
            // Only requests the cancel; the progress view stays open until the complete handler
            // enables its close button.
            m_assignmentManager.DoCancelLoadDaliDevicesFromGateway();
        }

        private void OnAssignmentManager_LoadDaliDevicesFromGatewayProgressChangedEvent(object sender, ProgressChangedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, ProgressChangedEventArgs>(OnAssignmentManager_LoadDaliDevicesFromGatewayProgressChangedEvent), sender, e);
                return;
            }

            // Reports without this UserState type are ignored.
            LoadDaliDevicesFromGatewayProgressEventArgs progress = e.UserState as LoadDaliDevicesFromGatewayProgressEventArgs;
            if (progress == null)
            {
                return;
            }

            // The existing count is derived as all minus new. With 12 devices found, of which 5
            // are new, the labels show the found-existing text with 7 and the found-new text with
            // 5.
            string sNumberOfOldDevices = string.Format("{0} {1}", Properties.Resources.sFoundExistingDaliDevices, progress.NumberOfAllDevices - progress.NumberOfNewDevices);
            string sNumberOfNewDevices = string.Format("{0} {1}", Properties.Resources.sFoundNewDaliDevices, progress.NumberOfNewDevices);

            ucRealDevicesSearchProgressView.UpdateProgressLabels(progress.State, sNumberOfOldDevices, sNumberOfNewDevices);
            ucRealDevicesSearchProgressView.ShowNumberOfDevicesControls();
        }

        private void OnAssignmentManager_LoadDaliDevicesFromGatewayCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, RunWorkerCompletedEventArgs>(OnAssignmentManager_LoadDaliDevicesFromGatewayCompleteEvent), sender, e);
                return;
            }

            // The view is put in its final state before the outcome is judged: rotation stopped,
            // cancel disabled, close enabled.
            ucRealDevicesSearchProgressView.FreezeImageProgress();
            ucRealDevicesSearchProgressView.HideInfoBlockDontClose();
            ucRealDevicesSearchProgressView.DisableBtnCancel();
            ucRealDevicesSearchProgressView.EnableBtnClose();

            // Error is tested before Cancelled, so a failed run is shown as an error whatever its
            // cancel flag. GetBaseException looks at the innermost exception, so an
            // InvalidProjectDeviceIdException wrapped in other exceptions still gets its own hint.
            if (e.Error != null)
            {
                ucRealDevicesSearchProgressView.SetImageProgressToError();
                ucRealDevicesSearchProgressView.SetHintText((e.Error.GetBaseException() is InvalidProjectDeviceIdException)
                    ? Properties.Resources.sHintSearchDevicesFinishedErrorInvalidProjectDeviceId
                    : Properties.Resources.sHintSearchDevicesFinishedError);
            }
            else if (e.Cancelled)
            {
                ucRealDevicesSearchProgressView.SetImageProgressToWarning();
                ucRealDevicesSearchProgressView.SetHintText(Properties.Resources.sHintSearchDevicesCanceled);
            }
            else
            {
                ucRealDevicesSearchProgressView.SetImageProgressToReady();
                ucRealDevicesSearchProgressView.SetHintText(Properties.Resources.sHintSearchDevicesFinishedOk);
            }

            // Both devices views are reloaded in every outcome, including after an error or a
            // cancel.
            ReloadDevicesViews();
        }

        #endregion

        #region Commissioning the DALI devices

        /// <summary>
        /// Follows the same path as the search. The difference is that there are no device-count
        /// controls to hide, and DoCommissioning also receives the device communication from Init
        /// but no brightness-search flag.
        /// </summary>
        private async void OnBtnFinishCommissioning_Click(object sender, RoutedEventArgs e)
        {
            await DeactivateBlinkingOfSelectedDaliRealDevices();

            IDeviceParameterSettings settings = GetSettings();

            EnableDevicesViews(false);

            ucCommissionDaliDevicesProgressView.ClearProgressLabels();
            ucCommissionDaliDevicesProgressView.SetImageProgressToProgress();
            ucCommissionDaliDevicesProgressView.RotateImageProgress();
            ucCommissionDaliDevicesProgressView.ShowInfoBlockDontClose();
            ucCommissionDaliDevicesProgressView.EnableBtnCancel();
            ucCommissionDaliDevicesProgressView.DisableBtnClose();
            ucCommissionDaliDevicesProgressView.Show();

            m_assignmentManager.DoCommissioning(m_deviceCommunication, settings.FlagCompatibilityMode, settings.FlagPartialCommissioning);
        }

        private void OnCommissionDaliDevicesProgressView_BtnCancelClick(object sender, RoutedEventArgs e)
        {
            // Only requests the cancel; the outcome is shown by the complete handler.
            m_assignmentManager.DoCancelCommissionDaliDevices();
        }

        private void OnAssignmentManager_CommissionDaliDevicesProgressChangedEvent(object sender, ProgressChangedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, ProgressChangedEventArgs>(OnAssignmentManager_CommissionDaliDevicesProgressChangedEvent), sender, e);
                return;
            }

            // Reports of another UserState type are ignored; EvgNumber is shown as text through
            // Convert.ToString.
            CommissionDaliDevicesProgressEventArgs progress = e.UserState as CommissionDaliDevicesProgressEventArgs;
            if (progress != null)
            {
                ucCommissionDaliDevicesProgressView.UpdateProgressLabels(progress.State, Convert.ToString(progress.EvgNumber));
            }
        }

        private void OnAssignmentManager_CommissionDaliDevicesCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<object, RunWorkerCompletedEventArgs>(OnAssignmentManager_CommissionDaliDevicesCompleteEvent), sender, e);
                return;
            }

            ucCommissionDaliDevicesProgressView.FreezeImageProgress();
            ucCommissionDaliDevicesProgressView.HideInfoBlockDontClose();
            ucCommissionDaliDevicesProgressView.DisableBtnCancel();
            ucCommissionDaliDevicesProgressView.EnableBtnClose();

            // The outcome order matches the search: error, then cancel, then success. Here every
            // error gets the one general hint.
            if (e.Error != null)
            {
                ucCommissionDaliDevicesProgressView.SetImageProgressToError();
                ucCommissionDaliDevicesProgressView.SetHintText(Properties.Resources.sHintCommissionDaliDevicesFinishedError);
            }
            else if (e.Cancelled)
            {
                ucCommissionDaliDevicesProgressView.SetImageProgressToWarning();
                ucCommissionDaliDevicesProgressView.SetHintText(Properties.Resources.sHintCommissionDaliDevicesCanceled);
            }
            else
            {
                ucCommissionDaliDevicesProgressView.SetImageProgressToReady();
                ucCommissionDaliDevicesProgressView.SetHintText(Properties.Resources.sHintCommissionDaliDevicesOk);
            }

            // Both views are reloaded whatever the outcome.
            ReloadDevicesViews();
        }

        #endregion
    }
}
