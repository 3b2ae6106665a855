/*
 * Plugs a configuration user interface for a KNX DALI gateway into ETS through the System.AddIn
 * pipeline. ETS calls Initialize first, which creates the logger, checks the SDK version and takes
 * the project and ETS information from the initialization context. GetDcaUi then returns an info
 * view when several devices are selected, or builds and caches the managers and the main UI for a
 * single device. The cache is rebuilt when the selected device's Id changes. One database manager
 * and one device communication are shared by the managers of the first DALI system and, when
 * configured, the second. Lifecycle events cancel running work before ETS reads or writes devices,
 * and Dispose releases the shared objects.
 */
using System;
using System.AddIn;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using Dratalix.CS.Base.Pattern;
using Dratalix.CS.KnxEtsAppLibrary;
using Dratalix.CS.KnxEtsAppLibrary.MessageBoxes;
using Dratalix.Knx.Ets.Sdk.AddIns.AddInViews;
using Dratalix.Knx.Ets.Sdk.Project;
using Knx.Ets.Sdk;
using Knx.Ets.Sdk.AddIns.AddInViews;
using IProject = Dratalix.Knx.Ets.Sdk.Project.IProject;
using Project = Knx.Ets.Sdk.Project.Project;
using IInitializationContext = Dratalix.Knx.Ets.Sdk.AddIns.AddInViews.IInitializationContext;
using MessageBoxButton = Dratalix.CS.KnxEtsAppLibrary.MessageBoxes.MessageBoxButton;
using MessageBoxImage = Dratalix.CS.KnxEtsAppLibrary.MessageBoxes.MessageBoxImage;
using DcaInfoUI = Dratalix.CS.DaliGwDca.Views.InfoView;
#pragma warning disable VSTHRD100  // Avoid 'async void' methods.

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// The AddIn attribute gives the name, version and publisher under which the System.AddIn
    /// pipeline lists this add-in.
    /// </summary>
    [AddIn("DALNORIO KNX DALI-2 Gateway secure DCA", Version = "1.0.0.1349", Publisher = "Dalnorio GmbH")]
    public class DaliGwDca : DisposableBase, IDeviceConfigurationAddIn, IDeviceConfigurationLifeCycleEvent
    {
        #region Constants
        //! Name of KNX project configuration of plugin.
        private const string sNAME_PROJECT_CONFIGURATION = "ProjectConfiguration";

        //! Plugin name delimiter [plugin_name=description_appId].
        private static readonly string sDELIMETER_PLUGIN_NAME = cDELIMETER_PLUGIN_NAME.ToString();
        /// <summary>
        /// The constant is declared after the static string that reads it, but const values are
        /// fixed at compile time, so the initializer above always sees '_' whatever the declaration
        /// order.
        /// </summary>
        private const char cDELIMETER_PLUGIN_NAME = '_';
        #endregion

        #region Member
        /// <summary>
        /// Null until Initialize runs, so every method that logs, including CheckEtsSdkVersion and
        /// GetDcaUi, relies on Initialize being called first.
        /// </summary>
        private ILogger m_log = null;

        /// <summary>
        /// Built in Initialize from the adapted context and the AppId, then handed to the device
        /// communication and the UIs.
        /// </summary>
        private IEtsInfo m_etsInfo = null;

        //! KNX EST project.
        private IProject m_project = null;

        //! DCA plugin gui.
        private DcaInfoUI m_dcaInfoUI = null;
        /// <summary>
        /// Main UI, cached across GetDcaUi calls and replaced only when the first selection is made
        /// or the selected device changes.
        /// </summary>
        private DaliGwDcaUI m_daliGwDcaUI = null;

        //! Enumerable list of selected devices from ETS.
        private IEnumerable<IDevice> m_devices = null;

        /// <summary>
        /// Last single device shown; its Id is compared with the next selection to decide whether
        /// the cached managers must be rebuilt.
        /// </summary>
        private IDevice m_previousSelectedDevice = null;

        /// <summary>
        /// One instance is shared by both real device managers, both assignment managers and the
        /// UI, so all DALI traffic of a device goes through it.
        /// </summary>
        private IDeviceCommunication m_deviceCommunication = null;

        /// <summary>
        /// Holds the device parameters read by HasSecondDaliSystem and is passed to every
        /// per-system manager, so it must exist before CreateDcaUi runs.
        /// </summary>
        private IDatabaseManager m_databaseManager = null;

        private IDeviceManager m_deviceManager = null;

        private IExportImportManager m_exportImportManager = null;

        /// <summary>
        /// Fields ending in 1 serve EnumDaliSystem.Dali1 and are always set by CreateDcaUi.
        /// </summary>
        private IDaliVirtualDeviceManager m_virtualDaliDeviceManager1 = null;

        private IDaliRealDeviceManager m_realDaliDeviceManager1 = null;

        private IDaliAssignmentManager m_assignmentManager1 = null;

        private IDaliSceneManager m_daliSceneManager1 = null;

        /// <summary>
        /// Fields ending in 2 serve EnumDaliSystem.Dali2 and are set only when the device
        /// parameters select both DALI systems.
        /// </summary>
        private IDaliVirtualDeviceManager m_virtualDaliDeviceManager2 = null;

        private IDaliRealDeviceManager m_realDaliDeviceManager2 = null;

        private IDaliAssignmentManager m_assignmentManager2 = null;

        private IDaliSceneManager m_daliSceneManager2 = null;
        /// <summary>
        /// Gets the first system's managers in its constructor and the second system's through
        /// InitSecondDaliSystem.
        /// </summary>
        private IDocumentManager m_DocumentManager = null;
        #endregion

        #region Properties
        /// <summary>
        /// Folder containing this assembly, resolved from its code base URI.
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                // CodeBase is a file URI whose path is percent-escaped, so it is unescaped before
                // the directory name is taken; for example %20 becomes a space again.
                UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }

        /// <summary>
        /// Also appended to the plugin name used by the logger and passed to CSEtsInfo.
        /// </summary>
        public string AppId => "M008E-A01CF";

        //! Plugin configuration which is stored in project file.
        public XmlDocument Configuration => null;

        //! Plugin user specific configuration which is stored in the user directory.
        public XmlDocument UserConfiguration => null;
        #endregion

        #region Constructor
        /// <summary>
        /// No setup here; all state is created in Initialize and GetDcaUi.
        /// </summary>
        public DaliGwDca()
        {
        }
        #endregion

        #region Functions
        /// <summary>
        /// Same text as the AddIn attribute name, used in message box captions and messages.
        /// </summary>
        public static string GetAppName()
        {
            return "DALNORIO KNX DALI-2 Gateway secure DCA";
        }

        //! Checks version of ETS sdk: Version of ets sdk must have at least the required values.
        private void CheckEtsSdkVersion()
        {
            // On a mismatch the expected and actual versions are logged and shown to the user, but
            // Initialize carries on afterwards.
            if (!CSVersion.CheckEtsSdkVersion(out var vSdkNeedExpected, out var vSdkNeedActual))
            {
                m_log.Info("Version conflict. [Expected ETS version={0}; Actual ETS version={1}]", vSdkNeedExpected.ToString(), vSdkNeedActual.ToString());

                // Show user message.
                string sMessageExpected =
                    string.Format(Properties.Resources.sFormat_Version_ETS,
                    vSdkNeedExpected.Major, vSdkNeedExpected.Minor, vSdkNeedExpected.Build);

                // Only major, minor and build go into the message; the revision is not shown.
                string sMessageActual =
                    string.Format(Properties.Resources.sFormat_Version_ETS,
                    vSdkNeedActual.Major, vSdkNeedActual.Minor, vSdkNeedActual.Build);

                string sMessageTitle = string.Format(Properties.Resources.sCaptionInfo, GetAppName());

                // The product name from the assembly's file version info is passed as the third
                // message box argument.
                EtsMessageBox.Show(
                    string.Format(Properties.Resources.sHintEtsVersionConflict, GetAppName(), sMessageExpected, sMessageActual),
                    sMessageTitle,
                    FileVersionInfo.GetVersionInfo(GetType().Assembly.Location).ProductName,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Returning null means no sidebar properties are offered for any selection.
        /// </summary>
        public FrameworkElement GetSidebarProperties(IEnumerable<object> selectedObjects)
        {
            return null;
        }

        /// <summary>
        /// Returns at once on a second call; each disposed field is also set to null so it is never
        /// released twice.
        /// </summary>
        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed)
            {
                return;
            }
            // Managed objects are released only on an explicit Dispose, not from a finalizer path.
            if (_fDisposing)
            {
                // The UI is released before the communication and managers it uses.
                if (m_daliGwDcaUI != null)
                {
                    m_daliGwDcaUI.Dispose();
                    m_daliGwDcaUI = null;
                }
                if (m_deviceCommunication != null)
                {
                    m_deviceCommunication.Dispose();
                    m_deviceCommunication = null;
                }
                if (m_databaseManager != null)
                {
                    m_databaseManager.Dispose();
                    m_databaseManager = null;
                }
                if (m_deviceManager != null)
                {
                    m_deviceManager.Dispose();
                    m_deviceManager = null;
                }
                if (m_exportImportManager != null)
                {
                    m_exportImportManager.Dispose();
                    m_exportImportManager = null;
                }
                if (m_assignmentManager1 != null)
                {
                    m_assignmentManager1.Dispose();
                    m_assignmentManager1 = null;
                }
                if (m_assignmentManager2 != null)
                {
                    m_assignmentManager2.Dispose();
                    m_assignmentManager2 = null;
                }
                if (m_DocumentManager != null)
                {
                    m_DocumentManager.Dispose();
                    m_DocumentManager = null;
                }
            }
            base.Dispose(_fDisposing);
        }

        //! See IDeviceConfigurationAddIn.
        public void Ets4SelectionChanged(IEnumerable<DomObject> selectedObjects)
        {
        }

        //! See IDeviceConfigurationAddIn.
        public FrameworkElement GetAddInUI()
        {
            return null;
        }

        /// <summary>
        /// Wraps the ETS devices in the add-in's own IDevice view before counting them.
        /// </summary>
        public FrameworkElement GetDcaUi(IEnumerable<global::Knx.Ets.Sdk.Project.Device> _devices)
        {
            m_devices = new EnumerableDeviceAdapter(_devices);

            // With more than one device selected, only an info view is shown and the cached
            // single-device state is left unchanged.
            if (CSHelper.GetNumberOfElementsFromEnumerable(m_devices) > 1)
            {
                // The info view is built once and reused for every later multi-selection.
                if (m_dcaInfoUI == null)
                {
                    m_dcaInfoUI = new DcaInfoUI();
                    m_dcaInfoUI.Init(m_log, Properties.Resources.sDcaInfoMultipleDevicesSelected1 + Environment.NewLine + Properties.Resources.sDcaInfoMultipleDevicesSelected2, string.Empty);
                    m_dcaInfoUI.SetImageToInfo();
                    m_dcaInfoUI.HideBtnInfoAction();
                }
                return m_dcaInfoUI;
            }

            // An empty selection reaches this line, where ElementAt(0) throws
            // ArgumentOutOfRangeException.
            IDevice firstDevice = m_devices.ElementAt(0);

            // On the first call the previous device is null, so fDeviceChanged stays false, but
            // the null checks below still build everything. Selecting device A and then device B
            // with a different Id sets it to true and forces a rebuild.
            bool fDeviceChanged = false;
            if (m_previousSelectedDevice != null && m_previousSelectedDevice.Id != firstDevice.Id)
            {
                fDeviceChanged = true;
            }
            m_previousSelectedDevice = firstDevice;

            // The database manager must be replaced before CreateDcaUi, which reads the device
            // parameters from it.
            if (m_databaseManager == null || fDeviceChanged)
            {
                m_databaseManager = new DatabaseManager(m_log, m_project, firstDevice);
            }
            if (m_exportImportManager == null || fDeviceChanged)
            {
                m_exportImportManager = new ExportImportManager(m_log, m_project, firstDevice);
            }

            // Reselecting the same device returns the cached UI with its running state intact.
            if (m_daliGwDcaUI == null || fDeviceChanged)
            {
                m_daliGwDcaUI = CreateDcaUi(firstDevice);
            }
            return m_daliGwDcaUI;
        }

        //! Creates the DCA gui and the managers of the DALI systems for the given device.
        private DaliGwDcaUI CreateDcaUi(IDevice _device)
        {
            // Managers tied to the previous device are released before new ones are created over
            // the same fields.
            m_DocumentManager?.Dispose();
            m_assignmentManager1?.Dispose();
            m_assignmentManager2?.Dispose();
            // Reset here so a device with only one DALI system does not keep the previous device's
            // second-system manager, which Dispose would otherwise release again.
            m_assignmentManager2 = null;
            m_deviceCommunication?.Dispose();
            m_deviceManager?.Dispose();

            // This device manager gets the whole adapted selection, not only the device passed in.
            m_deviceManager = new CSDeviceManager(m_log, m_project, null);
            m_deviceManager.Devices = m_devices;

            // Throws ArgumentNullException if no database manager exists; GetDcaUi guarantees one.
            bool fHasSecondDaliSystem = HasSecondDaliSystem(m_databaseManager);

            // The communication is told up front whether a second DALI system exists.
            m_deviceCommunication = new DeviceCommunication(m_log, m_etsInfo, m_project, _device, fHasSecondDaliSystem);

            m_virtualDaliDeviceManager1 = new DaliVirtualDeviceManager(m_log, m_project, _device, EnumDaliSystem.Dali1, m_databaseManager);
            m_realDaliDeviceManager1 = new DaliRealDeviceManager(m_log, m_project, _device, EnumDaliSystem.Dali1, m_databaseManager);
            // The real device manager must get the communication before the assignment manager
            // that uses both is created.
            m_realDaliDeviceManager1.Init(m_deviceCommunication);
            m_assignmentManager1 = new DaliAssignmentManager(m_log, m_project, _device, EnumDaliSystem.Dali1, m_databaseManager,
                m_deviceCommunication, m_virtualDaliDeviceManager1, m_realDaliDeviceManager1);
            m_daliSceneManager1 = new DaliSceneManager(m_log, m_project, _device, EnumDaliSystem.Dali1, m_databaseManager);
            m_DocumentManager = new DocumentManager(m_log, m_project, _device, m_databaseManager, m_virtualDaliDeviceManager1, m_realDaliDeviceManager1);

            // The UI gets the first system's managers in its constructor; second-system managers
            // are attached later.
            DaliGwDcaUI daliGwDcaUI = new DaliGwDcaUI(m_log, m_etsInfo, m_project, m_databaseManager, m_exportImportManager, m_DocumentManager,
                m_deviceCommunication, m_virtualDaliDeviceManager1, m_realDaliDeviceManager1, m_assignmentManager1, m_daliSceneManager1);

            // The second set of managers mirrors the first, with EnumDaliSystem.Dali2 and the same
            // database manager and communication.
            if (fHasSecondDaliSystem)
            {
                m_virtualDaliDeviceManager2 = new DaliVirtualDeviceManager(m_log, m_project, _device, EnumDaliSystem.Dali2, m_databaseManager);
                m_realDaliDeviceManager2 = new DaliRealDeviceManager(m_log, m_project, _device, EnumDaliSystem.Dali2, m_databaseManager);
                m_realDaliDeviceManager2.Init(m_deviceCommunication);
                m_assignmentManager2 = new DaliAssignmentManager(m_log, m_project, _device, EnumDaliSystem.Dali2, m_databaseManager,
                    m_deviceCommunication, m_virtualDaliDeviceManager2, m_realDaliDeviceManager2);
                m_daliSceneManager2 = new DaliSceneManager(m_log, m_project, _device, EnumDaliSystem.Dali2, m_databaseManager);

                // The document manager and the UI both need the second system's managers, so each
                // gets its own InitSecondDaliSystem call.
                m_DocumentManager.InitSecondDaliSystem(m_virtualDaliDeviceManager2, m_realDaliDeviceManager2);
                daliGwDcaUI.InitSecondDaliSystem(m_virtualDaliDeviceManager2, m_realDaliDeviceManager2, m_assignmentManager2, m_daliSceneManager2);
            }

            return daliGwDcaUI;
        }

        //! Creates the debug gui.
        private DaliGwDcaUIDebug CreateDcaUiDebug()
        {
            // Builds a device manager over the current selection and a debug UI on the current
            // database manager.
            m_deviceManager = new CSDeviceManager(m_log, m_project, null);
            m_deviceManager.Devices = m_devices;

            return new DaliGwDcaUIDebug(m_log, m_etsInfo, m_project, m_databaseManager, m_deviceManager);
        }

        //! Checks whether the device is configured with a second DALI system.
        private bool HasSecondDaliSystem(IDatabaseManager _databaseManager)
        {
            // True only when the global DaliSystemConfiguration equals DaliSystem1And2; any other
            // value gives false.
            if (_databaseManager == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_databaseManager"));
            }

            bool fHasSecondDaliSystem = false;
            if (_databaseManager.DeviceParameters.Global.DaliSystemConfiguration == EnumDaliSystemConfiguration.DaliSystem1And2)
            {
                fHasSecondDaliSystem = true;
            }

            return fHasSecondDaliSystem;
        }
        #endregion

        #region Function IDeviceConfigurationAddIn
        /// <summary>
        /// The logger must be created first, because CheckEtsSdkVersion writes to it.
        /// </summary>
        public void Initialize(global::Knx.Ets.Sdk.AddIns.AddInViews.IInitializationContext initializationContext)
        {
            // Create logger.
            m_log = CreateLogger();

            CheckEtsSdkVersion();

            // The adapter turns the ETS context into the add-in's own interface, from which the
            // project and ETS info are read.
            IInitializationContext ets4InitializationContext = new InitializationContextAdapter(initializationContext);

            m_project = ets4InitializationContext.Project;
            m_etsInfo = new CSEtsInfo(m_log, ets4InitializationContext, AppId);
        }

        private ILogger CreateLogger()
        {
            return new CSLoggerEts(CreatePluginName(AppId));
        }

        private string CreatePluginName(string _sAppId)
        {
            // The name is the assembly's file description followed by '_' and the app id; a
            // description D gives D_M008E-A01CF.
            string sPluginName = FileVersionInfo.GetVersionInfo(GetType().Assembly.Location).FileDescription;

            // With a null or empty app id the file description alone is returned.
            if (!string.IsNullOrEmpty(_sAppId))
            {
                sPluginName = sPluginName + sDELIMETER_PLUGIN_NAME + _sAppId;
            }

            return sPluginName;
        }

        //! See IDeviceConfigurationAddIn.
        public void ToolbarItemClick(string itemIdentifier)
        {

        }

        //! See IDeviceConfigurationAddIn.
        public FrameworkElement GetSidebarControl(IEnumerable<object> selectedObjects)
        {
            return null;
        }
        #endregion

        #region Functions IDeviceConfigurationAddIn
        //! See interface IDeviceConfigurationAddIn
        private async Task DoCancelDaliGatewayFunctions()
        {
            // Assumes the UI exists; the lifecycle handler checks that before calling.
            await m_daliGwDcaUI.DoCancelDaliGatewayFunctions();
        }

        //! Cancel and show debug output from background worker thread.
        private void DoCancelWorkerIfIsBusy()
        {
            // Forwards to the UI, which stops its background worker if it is busy.
            m_daliGwDcaUI.DoCancelWorkerIfIsBusy();
        }

        //! Is any worker busy.
        private bool IsAnyWorkerBusy()
        {
            // Reports only the UI's worker state.
            bool fWorkerIsBusy =
                m_daliGwDcaUI.IsWorkerBusy;

            return fWorkerIsBusy;
        }
        #endregion

        #region IDeviceConfigurationAddIn
        /// <summary>
        /// Project open and close events need no handling here.
        /// </summary>
        public void OnProjectOpened(Project openedProject)
        {
        }

        public void OnProjectClosing(Project closingProject, bool changesSinceProjectOpened)
        {
        }

        //! @deprecated See IDeviceConfigurationAddIn
        public async void OnDeviceAffectingOperationIsStarting(DcaLifeCycleEventReasons _reason,
            IEnumerable<global::Knx.Ets.Sdk.Project.Device> _affectedDevices)
        {
            // Without a UI there is no running work to cancel.
            if (m_daliGwDcaUI != null)
            {
                // Background workers are cancelled for every reason. Gateway functions are also
                // cancelled unless ETS is starting a device read or download; for example, a read
                // leaves pending gateway requests waiting for their response.
                DoCancelWorkerIfIsBusy();

                // ReadCommenced should not cancel devices that are waiting for response.
                if (_reason != DcaLifeCycleEventReasons.DeviceReadCommenced && _reason != DcaLifeCycleEventReasons.DeviceDownloadCommenced)
                    await DoCancelDaliGatewayFunctions();
            }
        }

        //! No Configdialog.
        public bool ShowConfigurationDialog(XmlDocument _configuration, XmlDocument _userConfiguration)
        {
            // Returning false tells ETS that no configuration dialog is shown.
            return false;
        }
        #endregion
    }
}
