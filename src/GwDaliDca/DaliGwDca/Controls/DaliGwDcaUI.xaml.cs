/*
 * Hosts a tabbed user interface that connects a set of injected managers to its tab controls and
 * keeps those tabs in step with loading state. The constructor checks and stores the first DALI
 * system's managers, subscribes to their events, collapses the debug area and initialises each tab
 * control. InitSecondDaliSystem can later add a second set of managers. Loaded, reloading and busy
 * state is not stored; it is recomputed on every query from the first system's managers, plus the
 * second system's when present. When the control becomes visible, or an import finishes
 * successfully, it asks the database for a commissioning error and either passes that error to the
 * commissioning and test tabs or disables itself and reloads them; it re-enables once every loader
 * reports Loaded and none is busy.
 */
using Dratalix.CS.DaliGwDca.Controls.StateControls;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Helper;
using Dratalix.CS.DaliGwDca.Views;
using Dratalix.Knx.Ets.Sdk.AddIns.AddInViews;
using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dratalix.CS.DaliGwDca
{
    public partial class DaliGwDcaUI : UserControl, IHasBackgroundWorker, IDisposable
    {
        #region Member variables

        /// <summary>
        /// Subfolder name that is appended to the user's personal folder to build
        /// sINITIAL_DIRECTORY.
        /// </summary>
        private const string sUSERDATA_DL_APP_SUBFOLDER = "DaliGwDca";

        private static GridLength glDEFAULT_ROW_HEIGHT_SPLITTER = new GridLength(3d);
        /// <summary>
        /// Starting value for m_glLastRowHeightDebugControl, so a height of 120 device-independent
        /// units is remembered even before the debug row has been measured.
        /// </summary>
        private static GridLength glDEFAULT_ROW_HEIGHT_DEBUG_CONTROL = new GridLength(120d);

        /// <summary>
        /// Makes Dispose(bool) run its cleanup at most once; any later call returns at once.
        /// </summary>
        private bool m_fDisposed;
        private ILogger m_log;
        private IEtsInfo m_etsInfo;
        private IProject m_project;
        private IDatabaseManager m_databaseManager;
        private IExportImportManager m_exportImportManager;
        private IDocumentManager m_documentManager;
        private IDeviceCommunication m_deviceCommunication;
        /// <summary>
        /// The first system's managers are checked for null in the constructor and are never
        /// reassigned, so code reads them without null checks.
        /// </summary>
        private IDaliVirtualDeviceManager m_daliVirtualDeviceManager1;
        private IDaliRealDeviceManager m_daliRealDeviceManager1;
        private IDaliAssignmentManager m_assignmentManager1;
        private IDaliSceneManager m_daliSceneManager1;
        /// <summary>
        /// The second system's managers stay null until InitSecondDaliSystem runs.
        /// HasSecondDaliSystem tests only m_assignmentManager2, while the busy and cancel helpers
        /// each test their own field.
        /// </summary>
        private IDaliVirtualDeviceManager m_daliVirtualDeviceManager2;
        private IDaliRealDeviceManager m_daliRealDeviceManager2;
        private IDaliAssignmentManager m_assignmentManager2;
        private IDaliSceneManager m_daliSceneManager2;
        /// <summary>
        /// Set by OnDatabaseManager_DeviceLastModifiedChanged. Cleared when the control is hidden
        /// and after Reload. Read when the control becomes visible to decide whether to reload.
        /// </summary>
        private bool m_fIsDeviceModified;

        /// <summary>
        /// Built per instance by combining the Environment.SpecialFolder.Personal path with the
        /// DaliGwDca subfolder name.
        /// </summary>
        private readonly string sINITIAL_DIRECTORY = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), sUSERDATA_DL_APP_SUBFOLDER);
        /// <summary>
        /// Holds the debug row height that ShowDebugControls saves just before it switches the row
        /// to Auto.
        /// </summary>
        private GridLength m_glLastRowHeightDebugControl = glDEFAULT_ROW_HEIGHT_DEBUG_CONTROL;

        #endregion Member variables

        #region Constructor/Destructor

        /// <summary>
        /// The order of the steps matters. The logger is stored before the first Debug call.
        /// InitializeComponent creates the named XAML elements before RegisterEventHandler touches
        /// tabControl. The managers are stored before RegisterEventHandler and InitControls read
        /// the fields.
        /// </summary>
        public DaliGwDcaUI(ILogger _log, IEtsInfo _etsInfo, IProject _project, IDatabaseManager _databaseManager, IExportImportManager _exportImportManager, IDocumentManager _documentManager, IDeviceCommunication _deviceCommunication, IDaliVirtualDeviceManager _daliVirtualDeviceManager, IDaliRealDeviceManager _daliRealDeviceManager, IDaliAssignmentManager _assignmentManager, IDaliSceneManager _daliSceneManager)
        {
            // Every required dependency is checked before any field is set, so a null argument
            // throws ArgumentNullException and no control is left half-built.
            if (_log == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_log"));
            if (_etsInfo == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_etsInfo"));
            if (_project == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_project"));
            if (_databaseManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_databaseManager"));
            if (_exportImportManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_exportImportManager"));
            if (_documentManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_documentManager"));
            if (_deviceCommunication == null)
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_deviceCommunication"));
            if (_daliVirtualDeviceManager == null)
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliVirtualDeviceManager"));
            if (_daliRealDeviceManager == null)
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealDeviceManager"));
            if (_assignmentManager == null)
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_assignmentManager"));
            if (_daliSceneManager == null)
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliSceneManager"));

            #region Init member variables

            m_fDisposed = false;

            m_log = _log;
            // new StackFrame().GetMethod().Name gives the name of the running method, which for a
            // constructor is ".ctor", so the log line names this class and its constructor.
            m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

            m_log.Info("App loaded");

            // Creates the XAML-declared elements: tabControl, the tic* tab controls, the debug
            // rows, gsDbgSplitter and ucDebug. Each later step in the constructor uses at least
            // one of them.
            InitializeComponent();

            m_etsInfo = _etsInfo;
            m_project = _project;
            m_databaseManager = _databaseManager;
            m_exportImportManager = _exportImportManager;
            m_documentManager = _documentManager;
            m_deviceCommunication = _deviceCommunication;
            m_daliVirtualDeviceManager1 = _daliVirtualDeviceManager;
            m_daliRealDeviceManager1 = _daliRealDeviceManager;
            m_assignmentManager1 = _assignmentManager;
            m_daliSceneManager1 = _daliSceneManager;

            // Setting these to null makes HasSecondDaliSystem return false and makes the busy and
            // cancel helpers skip the second system until InitSecondDaliSystem assigns them.
            m_daliVirtualDeviceManager2 = null;
            m_daliRealDeviceManager2 = null;
            m_assignmentManager2 = null;
            m_daliSceneManager2 = null;

            m_fIsDeviceModified = false;

            #endregion

            // Subscribes to the first system's managers and to the control's own events. It must
            // follow the assignments above because it passes the stored fields to the register
            // helpers.
            RegisterEventHandler();
            // Collapses the debug splitter and row at startup and saves the row's current height
            // first.
            ShowDebugControls(false);

            LogInfoMsg("App start initialization");

            // Registers each tab's handlers and then passes the relevant managers to each tab
            // control.
            InitControls();

            m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Public entry of the dispose pattern. It runs the managed cleanup, then tells the runtime
        /// that no finalizer call is needed for this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The m_fDisposed guard turns repeated calls into no-ops. Handlers are detached and child
        /// controls are disposed only when _fDisposing is true, but the flag is set in both cases.
        /// </summary>
        protected virtual void Dispose(bool _fDisposing)
        {
            if (m_fDisposed)
                return;

            if (_fDisposing)
            {
                UnregisterEventHandler();

                // The unregister helpers for the assignment, real-device and virtual-device
                // managers use their argument without a null check. This guard keeps them from
                // being called with the second system's fields while those are still null.
                if (HasSecondDaliSystem())
                    UnregisterEventHandlerSecondDaliSystem();

                UnregisterEventHandlerOfConfigDocumentationTab();
                UnregisterEventHandlerOfConfigExportImportTab();
                UnregisterEventHandlerOfDaliCommissioningTab();
                UnregisterEventHandlerOfDaliTestTab();
                UnregisterEventHandlerOfWelcomeTab();

                // Only these three tab controls are disposed here, once their handlers have been
                // detached above.
                ticDaliCommissioning.Dispose();
                ticDaliTest.Dispose();
                ticWelcome.Dispose();
            }

            // Set even when _fDisposing is false, so a later call with true does nothing.
            m_fDisposed = true;
        }

        #endregion Constructor/Destructor

        #region Init

        /// <summary>
        /// Handlers are attached before Init, so navigation events the welcome tab raises during or
        /// after Init reach this control.
        /// </summary>
        private void InitControlsWelcomeTab()
        {
            RegisterEventHandlerOfWelcomeTab();
            ticWelcome.Init(m_log, m_etsInfo);
        }

        /// <summary>
        /// The commissioning tab receives only the first system's managers here. The second system
        /// is passed to it later through InitSecondDaliSystemView.
        /// </summary>
        private void InitControlsDaliCommissioningTab()
        {
            RegisterEventHandlerOfDaliCommissioningTab();
            ticDaliCommissioning.Init(m_log, m_etsInfo, m_project, m_databaseManager, m_deviceCommunication
                                    , m_daliVirtualDeviceManager1, m_daliRealDeviceManager1, m_assignmentManager1);
        }

        /// <summary>
        /// The test tab receives the scene manager instead of the assignment manager. The
        /// commissioning tab receives the reverse.
        /// </summary>
        private void InitControlsDaliTestTab()
        {
            RegisterEventHandlerOfDaliTestTab();
            ticDaliTest.Init(m_log, m_etsInfo, m_project, m_databaseManager, m_deviceCommunication
                           , m_daliVirtualDeviceManager1, m_daliRealDeviceManager1, m_daliSceneManager1);
        }

        private void InitControlsDocumentationTab()
        {
            RegisterEventHandlerOfConfigDocumentationTab();
            ticConfigDocumentation.Init(m_log, m_documentManager);
        }

        private void InitControlsExportImportTab()
        {
            RegisterEventHandlerOfConfigExportImportTab();
            ticConfigExportImport.Init(m_log, m_exportImportManager);
        }

        private void InitControlsHelpTab()
        {
            ticHelp.Init(m_log, m_etsInfo);
        }

        /// <summary>
        /// Runs each tab's initialiser once, in a fixed order. Welcome and help receive only the
        /// logger and m_etsInfo; the others also receive managers.
        /// </summary>
        private void InitControls()
        {
            InitControlsWelcomeTab();
            InitControlsDaliCommissioningTab();
            InitControlsDaliTestTab();
            InitControlsExportImportTab();
            InitControlsDocumentationTab();
            InitControlsHelpTab();
        }

        /// <summary>
        /// Adds a second DALI system. All four managers must be non-null, or ArgumentNullException
        /// is thrown before any field changes. After the call, HasSecondDaliSystem returns true,
        /// IsDataLoaded also requires the second system's devices and scenes to be Loaded, and the
        /// busy and cancel helpers include its workers.
        /// </summary>
        public void InitSecondDaliSystem(IDaliVirtualDeviceManager _daliVirtualDeviceManager, IDaliRealDeviceManager _daliRealDeviceManager, IDaliAssignmentManager _assignmentManager, IDaliSceneManager _daliSceneManager)
        {
            if (_daliVirtualDeviceManager == null)
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliVirtualDeviceManager"));
            if (_daliRealDeviceManager == null)
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealDeviceManager"));
            if (_assignmentManager == null)
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_assignmentManager"));
            if (_daliSceneManager == null)
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliSceneManager"));

            m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

            #region Init member variables

            m_daliVirtualDeviceManager2 = _daliVirtualDeviceManager;
            m_daliRealDeviceManager2 = _daliRealDeviceManager;
            m_assignmentManager2 = _assignmentManager;
            m_daliSceneManager2 = _daliSceneManager;

            #endregion

            // Runs after the fields are set because it reads the stored second-system fields
            // rather than the arguments. The two tab controls then receive the same managers for
            // their second-system views.
            RegisterEventHandlerSecondDaliSystem();
            ticDaliCommissioning.InitSecondDaliSystemView(_daliVirtualDeviceManager, _daliRealDeviceManager, _assignmentManager);
            ticDaliTest.InitSecondDaliSystemView(_daliVirtualDeviceManager, _daliRealDeviceManager, _daliSceneManager);

            m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
        }

        #endregion Init

        #region Register/Unregister event handlers

        /// <summary>
        /// Unsubscribes first, so calling this again does not attach each handler twice. With
        /// standard event accessors, removing a delegate that was never added does nothing.
        /// </summary>
        private void RegisterEventHandler()
        {
            this.UnregisterEventHandler();
            // Visibility changes drive the check-and-reload logic in OnIsVisibleChanged.
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(OnIsVisibleChanged);

            // Switching the top-level tab turns off blinking on the commissioning tab.
            this.tabControl.SelectionChanged += new SelectionChangedEventHandler(OnTabControl_SelectionChanged);

            // Each helper attaches OnDebugMessageEvent plus any manager-specific completion or
            // state events. The assignment, real, virtual and scene managers passed here are the
            // first system's.
            RegisterEventHandlerOfDatabaseManager(m_databaseManager);
            RegisterEventHandlerOfExportImportManager(m_exportImportManager);
            RegisterEventHandlerOfDocumentManager(m_documentManager);
            RegisterEventHandlerOfDeviceCommunication(m_deviceCommunication);
            RegisterEventHandlerOfDaliAssignmentManager(m_assignmentManager1);
            RegisterEventHandlerOfDaliRealDeviceManager(m_daliRealDeviceManager1);
            RegisterEventHandlerOfDaliVirtualDeviceManager(m_daliVirtualDeviceManager1);
            RegisterEventHandlerOfDaliSceneManager(m_daliSceneManager1);
        }

        /// <summary>
        /// Mirror of RegisterEventHandler. It detaches the same delegates from the same stored
        /// managers and is also the first step of registration.
        /// </summary>
        private void UnregisterEventHandler()
        {
            this.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(OnIsVisibleChanged);

            this.tabControl.SelectionChanged -= new SelectionChangedEventHandler(OnTabControl_SelectionChanged);

            UnregisterEventHandlerOfDatabaseManager(m_databaseManager);
            UnregisterEventHandlerOfExportImportManager(m_exportImportManager);
            UnregisterEventHandlerOfDocumentManager(m_documentManager);
            UnregisterEventHandlerOfDeviceCommunication(m_deviceCommunication);
            UnregisterEventHandlerOfDaliAssignmentManager(m_assignmentManager1);
            UnregisterEventHandlerOfDaliRealDeviceManager(m_daliRealDeviceManager1);
            UnregisterEventHandlerOfDaliVirtualDeviceManager(m_daliVirtualDeviceManager1);
            UnregisterEventHandlerOfDaliSceneManager(m_daliSceneManager1);
        }

        /// <summary>
        /// Unregisters first for the same no-duplicate reason as RegisterEventHandler, then
        /// attaches the shared handlers to the second system's managers.
        /// </summary>
        private void RegisterEventHandlerSecondDaliSystem()
        {
            UnregisterEventHandlerSecondDaliSystem();

            RegisterEventHandlerOfDaliAssignmentManager(m_assignmentManager2);
            RegisterEventHandlerOfDaliRealDeviceManager(m_daliRealDeviceManager2);
            RegisterEventHandlerOfDaliVirtualDeviceManager(m_daliVirtualDeviceManager2);
            RegisterEventHandlerOfDaliSceneManager(m_daliSceneManager2);
        }

        /// <summary>
        /// The assignment, real and virtual helpers use their argument without null checks, so
        /// callers invoke this only when the second system's fields are set.
        /// </summary>
        private void UnregisterEventHandlerSecondDaliSystem()
        {
            UnregisterEventHandlerOfDaliAssignmentManager(m_assignmentManager2);
            UnregisterEventHandlerOfDaliRealDeviceManager(m_daliRealDeviceManager2);
            UnregisterEventHandlerOfDaliVirtualDeviceManager(m_daliVirtualDeviceManager2);
            UnregisterEventHandlerOfDaliSceneManager(m_daliSceneManager2);
        }

        private void RegisterEventHandlerOfConfigDocumentationTab()
        {

        }

        private void UnregisterEventHandlerOfConfigDocumentationTab()
        {

        }

        private void RegisterEventHandlerOfConfigExportImportTab()
        {

        }

        private void UnregisterEventHandlerOfConfigExportImportTab()
        {

        }

        /// <summary>
        /// Returns early if the XAML element is missing. Otherwise it forwards navigation requests
        /// and projected-name changes from the commissioning tab.
        /// </summary>
        private void RegisterEventHandlerOfDaliCommissioningTab()
        {
            if (this.ticDaliCommissioning == null)
                return;

            UnregisterEventHandlerOfDaliCommissioningTab();

            this.ticDaliCommissioning.NavigateToViewCalled += new EventHandler<NavigateToViewCalledEventArgs>(OnTicDaliCommissioning_NavigateToViewCalled);
            // Lets a projected-name change on the commissioning tab reach the test tab through
            // OnTicDaliCommissioning_UseProjectedNameChanged.
            this.ticDaliCommissioning.UseProjectedNameChanged += new EventHandler<UseProjectedNameChangedEventArgs>(OnTicDaliCommissioning_UseProjectedNameChanged);
        }

        private void UnregisterEventHandlerOfDaliCommissioningTab()
        {
            if (this.ticDaliCommissioning == null)
                return;

            this.ticDaliCommissioning.NavigateToViewCalled -= new EventHandler<NavigateToViewCalledEventArgs>(OnTicDaliCommissioning_NavigateToViewCalled);
            this.ticDaliCommissioning.UseProjectedNameChanged -= new EventHandler<UseProjectedNameChangedEventArgs>(OnTicDaliCommissioning_UseProjectedNameChanged);
        }

        /// <summary>
        /// Returns early if the test tab is missing. Its only other step is the unregister call.
        /// </summary>
        private void RegisterEventHandlerOfDaliTestTab()
        {
            if (this.ticDaliTest == null)
                return;

            UnregisterEventHandlerOfDaliTestTab();
        }

        private void UnregisterEventHandlerOfDaliTestTab()
        {
            if (this.ticDaliTest == null)
                return;
        }

        /// <summary>
        /// A null manager is ignored. The DeviceLastModifiedChanged subscription is what keeps
        /// m_fIsDeviceModified current.
        /// </summary>
        private void RegisterEventHandlerOfDatabaseManager(IDatabaseManager _databaseManager)
        {
            if (_databaseManager == null)
                return;

            UnregisterEventHandlerOfDatabaseManager(_databaseManager);

            _databaseManager.DeviceLastModifiedChanged += new EventHandler<DeviceLastModifiedChangedEventArgs>(OnDatabaseManager_DeviceLastModifiedChanged);

            _databaseManager.DebugMessageEvent += new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfDatabaseManager(IDatabaseManager _databaseManager)
        {
            if (_databaseManager == null)
                return;

            _databaseManager.DeviceLastModifiedChanged -= new EventHandler<DeviceLastModifiedChangedEventArgs>(OnDatabaseManager_DeviceLastModifiedChanged);

            _databaseManager.DebugMessageEvent -= new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        /// <summary>
        /// A null manager is ignored. Import start and stop toggle the data-dependent tabs, and
        /// import completion can trigger a reload.
        /// </summary>
        private void RegisterEventHandlerOfExportImportManager(IExportImportManager _exportImportManager)
        {
            if (_exportImportManager == null)
                return;

            UnregisterEventHandlerOfExportImportManager(_exportImportManager);

            _exportImportManager.ImportDataActiveChanged += new EventHandler<ImportDataActiveChangedEventArgs>(OnExportImportManager_ImportDataActiveChanged);
            _exportImportManager.ImportDataCompleteEvent += new EventHandler<RunWorkerCompletedEventArgs>(OnExportImportManager_ImportDataComplete);

            _exportImportManager.DebugMessageEvent += new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfExportImportManager(IExportImportManager _exportImportManager)
        {
            if (_exportImportManager == null)
                return;

            _exportImportManager.ImportDataActiveChanged -= new EventHandler<ImportDataActiveChangedEventArgs>(OnExportImportManager_ImportDataActiveChanged);
            _exportImportManager.ImportDataCompleteEvent -= new EventHandler<RunWorkerCompletedEventArgs>(OnExportImportManager_ImportDataComplete);

            _exportImportManager.DebugMessageEvent -= new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        private void RegisterEventHandlerOfDocumentManager(IDocumentManager _documentManager)
        {
            if (_documentManager == null)
                return;

            UnregisterEventHandlerOfDocumentManager(_documentManager);

            _documentManager.DebugMessageEvent += new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfDocumentManager(IDocumentManager _documentManager)
        {
            if (_documentManager == null)
                return;

            _documentManager.DebugMessageEvent -= new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        /// <summary>
        /// Device communication feeds only the shared debug handler. Its argument is used without a
        /// null check, unlike the database, export/import, document and scene helpers.
        /// </summary>
        private void RegisterEventHandlerOfDeviceCommunication(IDeviceCommunication _deviceCommunication)
        {
            UnregisterEventHandlerOfDeviceCommunication(_deviceCommunication);
            _deviceCommunication.DebugMessageEvent += new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfDeviceCommunication(IDeviceCommunication _deviceCommunication)
        {
            _deviceCommunication.DebugMessageEvent -= new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        /// <summary>
        /// Load completion from either system's assignment manager goes to
        /// OnAssignmentManager_LoadDaliDevicesComplete, which may re-enable the UI.
        /// </summary>
        private void RegisterEventHandlerOfDaliAssignmentManager(IDaliAssignmentManager _assignmentManager)
        {
            UnregisterEventHandlerOfDaliAssignmentManager(_assignmentManager);

            _assignmentManager.LoadDaliDevicesCompleteEvent += new EventHandler<LoadDaliDevicesFromEtsProjectCompleteEventArgs>(OnAssignmentManager_LoadDaliDevicesComplete);

            _assignmentManager.DebugMessageEvent += new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfDaliAssignmentManager(IDaliAssignmentManager _assignmentManager)
        {
            _assignmentManager.LoadDaliDevicesCompleteEvent -= new EventHandler<LoadDaliDevicesFromEtsProjectCompleteEventArgs>(OnAssignmentManager_LoadDaliDevicesComplete);

            _assignmentManager.DebugMessageEvent -= new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        /// <summary>
        /// The real-device manager contributes only debug messages. Its loaded and busy state is
        /// read by polling instead.
        /// </summary>
        private void RegisterEventHandlerOfDaliRealDeviceManager(IDaliRealDeviceManager _realDeviceManager)
        {
            UnregisterEventHandlerOfDaliRealDeviceManager(_realDeviceManager);

            _realDeviceManager.DebugMessageEvent += new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfDaliRealDeviceManager(IDaliRealDeviceManager _realDeviceManager)
        {
            _realDeviceManager.DebugMessageEvent -= new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        /// <summary>
        /// A null scene manager is ignored. Scene load completion goes to the same re-enable check
        /// as device load completion.
        /// </summary>
        private void RegisterEventHandlerOfDaliSceneManager(IDaliSceneManager _daliSceneManager)
        {
            if (_daliSceneManager == null)
                return;

            UnregisterEventHandlerOfDaliSceneManager(_daliSceneManager);

            _daliSceneManager.LoadDaliScenesCompleteEvent += new EventHandler<RunWorkerCompletedEventArgs>(OnDaliSceneManager_LoadDaliScenesCompleteEvent);

            _daliSceneManager.DebugMessageEvent += new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfDaliSceneManager(IDaliSceneManager _daliSceneManager)
        {
            if (_daliSceneManager == null)
                return;

            _daliSceneManager.LoadDaliScenesCompleteEvent -= new EventHandler<RunWorkerCompletedEventArgs>(OnDaliSceneManager_LoadDaliScenesCompleteEvent);

            _daliSceneManager.DebugMessageEvent -= new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        /// <summary>
        /// Like the real-device manager, the virtual-device manager contributes only debug messages
        /// here.
        /// </summary>
        private void RegisterEventHandlerOfDaliVirtualDeviceManager(IDaliVirtualDeviceManager _virtualDeviceManager)
        {
            UnregisterEventHandlerOfDaliVirtualDeviceManager(_virtualDeviceManager);

            _virtualDeviceManager.DebugMessageEvent += new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        private void UnregisterEventHandlerOfDaliVirtualDeviceManager(IDaliVirtualDeviceManager _virtualDeviceManager)
        {
            _virtualDeviceManager.DebugMessageEvent -= new EventHandler<DebugMessageEventArgs>(OnDebugMessageEvent);
        }

        /// <summary>
        /// The welcome tab raises navigation requests that are routed through NavigateToView.
        /// </summary>
        private void RegisterEventHandlerOfWelcomeTab()
        {
            UnregisterEventHandlerOfWelcomeTab();
            this.ticWelcome.NavigateToViewCalled += new EventHandler<NavigateToViewCalledEventArgs>(OnTicWelcome_NavigateToViewCalled);
        }

        private void UnregisterEventHandlerOfWelcomeTab()
        {
            this.ticWelcome.NavigateToViewCalled -= new EventHandler<NavigateToViewCalledEventArgs>(OnTicWelcome_NavigateToViewCalled);
        }

        #endregion Register/Unregister event handlers

        #region IsData... related properties

        /// <summary>
        /// Gets a value indicating whether the device was modified.
        /// </summary>
        /// <value><c>True</c> if the device was modified; otherwise <c>False</c>.</value>
        public bool IsDeviceModified { get { return m_fIsDeviceModified; } }

        /// <summary>
        /// Gets a value indicating whether the project data are loaded.
        /// </summary>
        /// <value><c>True</c> if the the project data are loaded; otherwise <c>False</c>.</value>
        public bool IsDataLoaded { get { return GetIsDataLoaded(); } }

        /// <summary>
        /// Gets a value indicating whether the project data are reloading.
        /// </summary>
        /// <value><c>True</c> if the the project data are reloading; otherwise <c>False</c>.</value>
        public bool IsDataReloading { get { return GetIsDataReloading(); } }

        /// <summary>
        /// Gets a value indicating whether the background worker is busy.
        /// </summary>
        /// <value><c>True</c> if the background worker is busy else <c>False</c>.</value>
        public bool IsWorkerBusy { get { return GetIsWorkerBusy(); } }

        /// <summary>
        /// Gets a value indicating whether the project data are loaded.
        /// </summary>
        /// <value><c>True</c> if the the project data are loaded; otherwise <c>False</c>.</value>
        private bool GetIsDataLoaded()
        {
            // Data counts as loaded only when both devices and scenes are loaded, so one scene
            // manager that is not Loaded makes IsDataLoaded false.
            bool fIsDataLoaded = (GetIsLoadedDaliDevices() && GetIsLoadedDaliScenes());
            return fIsDataLoaded;
        }

        /// <summary>
        /// Gets a value indicating whether the DALI devices are loaded.
        /// </summary>
        /// <value><c>True</c> if the the DALI devices are loaded; otherwise <c>False</c>.</value>
        private bool GetIsLoadedDaliDevices()
        {
            // Both the real and virtual device managers must be in state Loaded. For example, with
            // a second system whose real manager is Loaded but whose virtual manager is still
            // loading, the first clause may be true but the result is false.
            bool fIsLoaded = ((m_daliRealDeviceManager1.State == EnumDaliDeviceManagerState.Loaded) && (m_daliVirtualDeviceManager1.State == EnumDaliDeviceManagerState.Loaded));
            // The second system counts only when m_assignmentManager2 is set, even though the
            // device manager fields are read here.
            if (HasSecondDaliSystem())
                fIsLoaded = fIsLoaded && ((m_daliRealDeviceManager2.State == EnumDaliDeviceManagerState.Loaded) && (m_daliVirtualDeviceManager2.State == EnumDaliDeviceManagerState.Loaded));
            return fIsLoaded;
        }

        /// <summary>
        /// Gets a value indicating whether the DALI scenes are loaded.
        /// </summary>
        /// <value><c>True</c> if the the DALI scenes are loaded; otherwise <c>False</c>.</value>
        private bool GetIsLoadedDaliScenes()
        {
            // Same rule as for devices: the first scene manager must be Loaded, and the second
            // must be too when a second system exists.
            bool fIsLoaded = (m_daliSceneManager1.State == EnumDaliSceneManagerState.Loaded);
            if (HasSecondDaliSystem())
                fIsLoaded = fIsLoaded && (m_daliSceneManager2.State == EnumDaliSceneManagerState.Loaded);
            return fIsLoaded;
        }

        /// <summary>
        /// Gets a value indicating whether the project data are reloading.
        /// </summary>
        /// <value><c>True</c> if the the project data are reloading; otherwise <c>False</c>.</value>
        private bool GetIsDataReloading()
        {
            // Reloading means at least one device or scene worker, in either system, reports busy.
            bool fIsDataReloading = (GetIsReloadingDaliDevices() || GetIsReloadingDaliScenes());
            return fIsDataReloading;
        }

        /// <summary>
        /// Gets a value indicating whether the DALI devices are reloading.
        /// </summary>
        /// <value><c>True</c> if the the DALI devices are reloading; otherwise <c>False</c>.</value>
        private bool GetIsReloadingDaliDevices()
        {
            bool fIsReloading = false;
            fIsReloading = (IsDaliRealDeviceManagerWorkerBusy() || IsDaliVirtualDeviceManagerWorkerBusy());
            return fIsReloading;
        }

        /// <summary>
        /// Gets a value indicating whether the DALI scenes are reloading.
        /// </summary>
        /// <value><c>True</c> if the the DALI scenes are reloading; otherwise <c>False</c>.</value>
        private bool GetIsReloadingDaliScenes()
        {
            bool fIsReloading = IsDaliSceneManagerWorkerBusy();
            return fIsReloading;
        }

        /// <summary>
        /// Gets a value indicating whether the background worker is busy.
        /// </summary>
        /// <value><c>True</c> if the background worker is busy else <c>False</c>.</value>
        private bool GetIsWorkerBusy()
        {
            // Evaluates the same three helpers as GetIsDataReloading, so IsWorkerBusy and
            // IsDataReloading always return the same value.
            bool fIsBusy = IsDaliRealDeviceManagerWorkerBusy() || IsDaliVirtualDeviceManagerWorkerBusy() || IsDaliSceneManagerWorkerBusy();
            return fIsBusy;
        }

        private bool IsDaliRealDeviceManagerWorkerBusy()
        {
            bool fIsBusy = false;
            fIsBusy = m_daliRealDeviceManager1.IsWorkerBusy;
            // The second manager is checked by its own null test, not by HasSecondDaliSystem.
            if (m_daliRealDeviceManager2 != null)
                fIsBusy = fIsBusy || m_daliRealDeviceManager2.IsWorkerBusy;
            return fIsBusy;
        }

        private bool IsDaliVirtualDeviceManagerWorkerBusy()
        {
            bool fIsBusy = false;
            fIsBusy = m_daliVirtualDeviceManager1.IsWorkerBusy;
            if (m_daliVirtualDeviceManager2 != null)
                fIsBusy = fIsBusy || m_daliVirtualDeviceManager2.IsWorkerBusy;
            return fIsBusy;
        }

        private bool IsDaliSceneManagerWorkerBusy()
        {
            bool fIsBusy = false;
            fIsBusy = m_daliSceneManager1.IsWorkerBusy;
            if (m_daliSceneManager2 != null)
                fIsBusy = fIsBusy || m_daliSceneManager2.IsWorkerBusy;
            return fIsBusy;
        }

        #endregion IsData... related properties

        #region DoCancel...

        /// <summary>
        /// Cancels the first system's worker and, if present, the second's. Presence is judged by
        /// each field on its own.
        /// </summary>
        private void DoCancelDaliRealDeviceManagerWorker()
        {
            m_daliRealDeviceManager1.DoCancelWorker();
            if (m_daliRealDeviceManager2 != null)
                m_daliRealDeviceManager2.DoCancelWorker();
        }

        private void DoCancelDaliVirtualDeviceManagerWorker()
        {
            m_daliVirtualDeviceManager1.DoCancelWorker();
            if (m_daliVirtualDeviceManager2 != null)
                m_daliVirtualDeviceManager2.DoCancelWorker();
        }

        /// <summary>
        /// Same pattern for the scene managers' workers.
        /// </summary>
        private void DoCancelDaliSceneManagerWorker()
        {
            m_daliSceneManager1.DoCancelWorker();
            if (m_daliSceneManager2 != null)
                m_daliSceneManager2.DoCancelWorker();
        }

        /// <summary>
        /// Awaits the commissioning tab switching off blinking on its selected real devices, so
        /// callers can wait for that to finish.
        /// </summary>
        public async Task DoCancelDaliGatewayFunctions()
        {
            await ticDaliCommissioning.DeactivateBlinkingOfSelectedDaliRealDevicesAsync();
        }

        /// <summary>
        /// Cancels every device and scene worker without checking whether any is busy.
        /// </summary>
        public void DoCancelWorker()
        {
            DoCancelDaliRealDeviceManagerWorker();
            DoCancelDaliVirtualDeviceManagerWorker();
            DoCancelDaliSceneManagerWorker();
        }

        /// <summary>
        /// Reads IsWorkerBusy first, so the cancel calls happen only when at least one worker is
        /// busy.
        /// </summary>
        public void DoCancelWorkerIfIsBusy()
        {
            if (IsWorkerBusy)
                DoCancelWorker();
        }
        #endregion DoCancel...

        #region Private functionality

        /// <summary>
        /// Enables or disables the import data dependent tab items.
        /// </summary>
        /// <param name="_fIsEnabled">Indicates whether to enable the import data dependent tab items.</param>
        private void EnableImportDataDependentTabItems(bool _fIsEnabled)
        {
            // Welcome, commissioning, test and documentation are toggled. The export/import and
            // help tabs are not changed, so they stay usable while an import is active.
            this.TabItemWelcomeView.IsEnabled = _fIsEnabled;
            this.TabItemDaliCommissioningView.IsEnabled = _fIsEnabled;
            this.TabItemDaliTestView.IsEnabled = _fIsEnabled;
            this.TabItemConfigDocumentationView.IsEnabled = _fIsEnabled;
        }

        private void EnableUiControls(Boolean _fIsEnabled)
        {
            // Setting IsEnabled on the UserControl also disables all of its child elements in WPF.
            // Reload uses this to block input while data loads.
            IsEnabled = _fIsEnabled;
        }

        /// <summary>
        /// Returns true when the database reports any state other than NoError, after passing that
        /// state to the commissioning and test tabs. With NoError it returns false and leaves both
        /// tabs' error state unchanged.
        /// </summary>
        private Boolean CheckForErrorInCommissioningAndUpdateState()
        {
            bool fResult = false;
            EnumErrorState eState = ViewModelsHelper.GetErrorStateFromDatabase(m_databaseManager);
            if (eState != EnumErrorState.NoError)
            {
                fResult = true;
                ticDaliCommissioning.UpdateErrorState(eState);
                ticDaliTest.UpdateErrorState(eState);
            }
            return fResult;
        }

        private Boolean HasSecondDaliSystem()
        {
            // The second system counts as present only once InitSecondDaliSystem has stored its
            // assignment manager.
            return (m_assignmentManager2 != null);
        }

        private void HideTabControlHeader()
        {
            // Collapses each item of tabControl. Each item is cast to TabItem, so an item of
            // another type throws InvalidCastException.
            foreach (var tabItem in this.tabControl.Items)
                ((TabItem)tabItem).Visibility = Visibility.Collapsed;
        }

        #endregion Private functionality

        #region Eventhandler Methods

        /// <summary>
        /// Re-enables the UI only when nothing is busy and everything is Loaded. For example, if
        /// device loading finishes while the scene worker is still busy, the UI stays disabled
        /// until OnDaliSceneManager_LoadDaliScenesCompleteEvent passes the same check.
        /// </summary>
        private void OnAssignmentManager_LoadDaliDevicesComplete(object sender, LoadDaliDevicesFromEtsProjectCompleteEventArgs e)
        {
            if (!IsDataReloading && IsDataLoaded)
                EnableUiControls(true);
        }

        /// <summary>
        /// Same test as the device completion handler, so the last of the loaders to finish is the
        /// one that re-enables the UI.
        /// </summary>
        private void OnDaliSceneManager_LoadDaliScenesCompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!IsDataReloading && IsDataLoaded)
                EnableUiControls(true);
        }

        private void OnDatabaseManager_DeviceLastModifiedChanged(object sender, DeviceLastModifiedChangedEventArgs e)
        {
            // Set to true only when the new and old timestamps differ. An event carrying equal
            // values clears the flag.
            m_fIsDeviceModified = (e.NewValue != e.OldValue);

            // Both timestamps are converted to local time and formatted as day.month.year followed
            // by 24-hour time with seconds, so the log line shows local clock values.
            DateTime dtNewValue = e.NewValue.ToLocalTime();
            DateTime dtOldValue = e.OldValue.ToLocalTime();
            string sDtNewValue = dtNewValue.ToString("dd'.'MM'.'yyyy' 'HH':'mm':'ss");
            string sDtOldValue = dtOldValue.ToString("dd'.'MM'.'yyyy' 'HH':'mm':'ss");
            string msg = String.Format("Device modified. [Actual time stamp: {0}; Previous time stamp: {1}]", sDtNewValue, sDtOldValue);
            LogInfoMsg(msg);
        }

        private void OnExportImportManager_ImportDataActiveChanged(object sender, ImportDataActiveChangedEventArgs e)
        {
            // While an import is active the dependent tabs are disabled. When it stops they are
            // enabled again.
            Boolean fIsActive = e.IsActive;
            EnableImportDataDependentTabItems(!fIsActive);
        }

        private void OnExportImportManager_ImportDataComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // Reloads only after a clean import: no error, not cancelled, a non-null result and a
            // result whose Success is true.
            if ((e.Error == null) && (e.Cancelled == false) && (e.Result != null) && (e.Result as ImportDataWorkerResult).Success)
                CheckForErrorInCommissioningAndReload();
        }

        /// <summary>
        /// Hiding clears the modified flag. Showing reloads only when the device was modified or
        /// data is not yet loaded, so switching back to an unchanged, loaded view does no work.
        /// </summary>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reaction to tab select / deselect
            Boolean fCurrentValue = (bool)e.NewValue;
            if (!fCurrentValue)
            {
                // Deselect tab
                ResetFlagIsDeviceMofified();
            }
            else if (fCurrentValue)
            {
                // Select tab
                if (IsDeviceModified || (!IsDataLoaded))
                {
                    // Project was modified or data has not yet been loaded
                    CheckForErrorInCommissioningAndReload();
                }
            }
        }

        private void OnTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a routed event that also bubbles up from nested selectors. These
            // checks keep inner list or combo selections from turning off blinking.
            if (!(e.Source is TabControl))
                return;

            if (!(sender is TabControl))
                return;

            // Any switch of the top-level tab turns off blinking on the commissioning tab's
            // selected real devices.
            this.ticDaliCommissioning.DeactivateBlinkingOfSelectedDaliRealDevicesAsync();

            // Marks the event as handled, so ancestor elements do not receive it.
            e.Handled = true;
        }

        private void OnTicDaliCommissioning_NavigateToViewCalled(object sender, NavigateToViewCalledEventArgs e)
        {
            NavigateToView(e.View, e.DaliSystem);
        }

        private void OnTicWelcome_NavigateToViewCalled(object sender, NavigateToViewCalledEventArgs e)
        {
            NavigateToView(e.View, e.DaliSystem);
        }

        private void OnTicDaliCommissioning_UseProjectedNameChanged(object sender, UseProjectedNameChangedEventArgs e)
        {
            // Passes the commissioning tab's projected-name choice for the given DALI system to
            // the test tab, so both tabs show the same names.
            this.ticDaliTest.SetUseProjectedName(e.DaliSystem, e.UseProjectedName);
        }

        #endregion Eventhandler Methods

        #region Public functionality

        /// <summary>
        /// Checks for errors in commissioning and reloads the data if there are none.
        /// </summary>
        public void CheckForErrorInCommissioningAndReload()
        {
            // A detected error blocks the reload and is shown on the tabs instead. With no error,
            // Reload disables the UI and reloads both tabs.
            if (!CheckForErrorInCommissioningAndUpdateState())
                Reload();
        }

        /// <summary>
        /// Maps each EnumView value to a tab selection. The DALI system matters only for the
        /// commissioning and test views. An undefined value throws InvalidEnumArgumentException.
        /// </summary>
        private void NavigateToView(EnumView _eView, EnumDaliSystem? _neDaliSystem = null)
        {
            switch (_eView)
            {
                case EnumView.ConfigDocumentation:
                    SelectTabItemConfigDocumentation();
                    break;

                case EnumView.ConfigExportImport:
                    SelectTabItemConfigExportImport();
                    break;

                case EnumView.DaliCommissioning:
                    SelectTabItemDaliCommissioning(_neDaliSystem);
                    break;

                case EnumView.DaliTest:
                    SelectTabItemDaliTest(_neDaliSystem);
                    break;

                case EnumView.Help:
                    SelectTabItemHelp();
                    break;

                case EnumView.Welcome:
                    SelectTabItemWelcome();
                    break;

                default:
                    throw new InvalidEnumArgumentException(nameof(_eView), (int)_eView, typeof(EnumView));
            }
        }

        /// <summary>
        /// Reload data.
        /// </summary>
        private void Reload()
        {
            // Disables the whole control first. It is re-enabled only by the load-complete
            // handlers, once IsDataLoaded is true and IsDataReloading is false.
            EnableUiControls(false);

            ticDaliCommissioning.Reload();
            ticDaliTest.Reload();

            // Cleared after the tab reloads are started, so a modification reported before this
            // point does not cause another reload on the next show.
            ResetFlagIsDeviceMofified();
        }

        /// <summary>
        /// Public so callers can clear the modified flag directly. OnIsVisibleChanged and Reload
        /// also clear it.
        /// </summary>
        public void ResetFlagIsDeviceMofified()
        {
            m_fIsDeviceModified = false;
        }

        /// <summary>
        /// Selects the 'ConfigDocumentation' tab item.
        /// </summary>
        private void SelectTabItemConfigDocumentation()
        {
            this.tabControl.SelectedItem = TabItemConfigDocumentationView;
        }

        /// <summary>
        /// Selects the 'ConfigExportImport' tab item.
        /// </summary>
        private void SelectTabItemConfigExportImport()
        {
            this.tabControl.SelectedItem = TabItemConfigExportImportView;
        }

        /// <summary>
        /// Selects the 'DaliCommissioning' tab item and sets the focus to the specified DALI system.
        /// </summary>
        /// <param name="_neDaliSystem">Set's the focus to this DALI system.</param>
        private void SelectTabItemDaliCommissioning(EnumDaliSystem? _neDaliSystem = null)
        {
            // The outer tab is always selected. The inner system tab changes only when a system is
            // given; null keeps the current inner selection.
            this.tabControl.SelectedItem = this.TabItemDaliCommissioningView;
            if (_neDaliSystem != null)
                ticDaliCommissioning.SelectTabItem(_neDaliSystem.Value);
        }

        /// <summary>
        /// Selects the 'DaliTest' tab item and sets the focus to the specified DALI system.
        /// </summary>
        /// <param name="_neDaliSystem">Set's the focus to this DALI system.</param>
        private void SelectTabItemDaliTest(EnumDaliSystem? _neDaliSystem = null)
        {
            // Same two-level selection as for commissioning, applied to the test tab.
            this.tabControl.SelectedItem = this.TabItemDaliTestView;
            if (_neDaliSystem != null)
                ticDaliTest.SelectTabItem(_neDaliSystem.Value);
        }

        /// <summary>
        /// Selects the 'Help' tab item.
        /// </summary>
        private void SelectTabItemHelp()
        {
            this.tabControl.SelectedItem = this.TabItemHelpView;
        }

        /// <summary>
        /// Selects the 'Welcome' tab item.
        /// </summary>
        private void SelectTabItemWelcome()
        {
            this.tabControl.SelectedItem = this.TabItemWelcomeView;
        }

        #endregion Public functionality

        #region Debug

        /// <summary>
        /// Every manager's DebugMessageEvent is routed to this one handler by the register helpers.
        /// </summary>
        public void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
        }

        /// <summary>
        /// Passes the format string and arguments unchanged to the logger's Info call.
        /// </summary>
        private void LogInfoMsg(string _sFormat, params object[] _obj)
        {
            m_log.Info(_sFormat, _obj);
        }

        /// <summary>
        /// When hiding, the current debug row height is saved first, so the last height is kept.
        /// Both rows are then set to Auto, the splitter is collapsed and the debug control is
        /// hidden.
        /// </summary>
        public void ShowDebugControls(bool _fIsVisible)
        {
            if (!_fIsVisible)
            {
                m_glLastRowHeightDebugControl = rowDbgControl.Height;
                rowDbgSplitter.Height = GridLength.Auto;
                rowDbgControl.Height = GridLength.Auto;
                gsDbgSplitter.Visibility = Visibility.Collapsed;
                ucDebug.Hide();
            }
        }

        /// <summary>
        /// The debug close button hides the debug area by the same path the constructor uses at
        /// startup.
        /// </summary>
        private void OnDebugControl_BtnClose_Click(object sender, RoutedEventArgs e)
        {
            ShowDebugControls(false);
        }

        #endregion Debug

        #region XmlClipboardHelper

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            base.OnPreviewKeyUp(e);
        }

        #endregion XmlClipboardHelper
    }
}
