/*
 * Exports a KNX device's parameter values from an ETS project to a file and imports them back,
 * with static helpers to match module instance IDs, count parameters and reset them to defaults.
 * Export walks the device's own parameter instance refs, then each module instance's refs, sorting
 * values by type into nested ParameterBlocks of a DataContainer that is then saved. Import is
 * handed to an ImportDataWorker created in the constructor. Its progress and completion events are
 * forwarded, and ImportDataActiveChanged reports true at start and false at completion. Dispose
 * unsubscribes from the worker before disposing it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.KnxEtsAppLibrary;
using Dratalix.CS.KnxEtsAppLibrary.MessageBoxes;
using Dratalix.Knx.Ets.Sdk.Product;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    public class ExportImportManager : DisposableBase, IExportImportManager,
                                       ICanFireImportDataActiveChangedEvent, ICanFireDebugMsgEvent
    {
        
        /// <summary>
        /// Holds the pieces of a module instance ID as split by Parse_ModuleInstanceID. The three
        /// application fields come from splitting the fourth underscore section on '-'.
        /// </summary>
        private struct ModuleInstanceInfo
        {
            public string sProjectInfo;
            public string sDeviceInfo;
            public string sManufacturer;
            public string sApplicationNumber;
            public string sApplicationVersion;
            public string sApplicationFingerprint;
            public string sModuleDef;
            public string sModule;
            public string sModuleInstance;
        }
        #region Fields
        /// <summary>
        /// Used for the Start/End trace lines of most methods and by LogDebugMsg, so it must not be
        /// null once any of them runs.
        /// </summary>
        private ILogger             m_log   = null;
        private readonly IProject   m_project;
        /// <summary>
        /// Read at call time by export, import and the default file name, so assigning Device
        /// changes which device the next operation works on.
        /// </summary>
        private IDevice             m_device;
        /// <summary>
        /// Created once by InitImportDataWorker and set to null by DisposeWorker.
        /// </summary>
        private IImportDataWorker   m_importDataWorker;
        #endregion

        #region Properties
        public IDevice Device
        {
            get { return m_device; }
            set { m_device = value; }
        }
        public IProject Project
        {
            get { return m_project; }
        }
        /// <summary>
        /// Goes through GetIsWorkerBusy to IsImportDataworkerBusy, which reads the worker's IsBusy
        /// directly.
        /// </summary>
        public bool IsWorkerBusy
        {
            get { return GetIsWorkerBusy(); }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised with the worker's own completion args, after ImportDataActiveChanged(false) has
        /// already been raised.
        /// </summary>
        public event EventHandler<RunWorkerCompletedEventArgs> ImportDataCompleteEvent;
        public event EventHandler<ProgressChangedEventArgs> ImportDataProgressChangedEvent;
        /// <summary>
        /// Carries true right after an import is started and false when the worker reports
        /// completion, whatever the outcome.
        /// </summary>
        public event EventHandler<ImportDataActiveChangedEventArgs> ImportDataActiveChanged;
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;
        #endregion

        #region Constructors
        /// <summary>
        /// The worker is created and subscribed here, but RegisterEventHandlerOfMembers only runs
        /// when Init is called.
        /// </summary>
        public ExportImportManager(ILogger _log,IProject _project, IDevice _device)
        {
            m_log = _log;
            m_project = _project;
            m_device = _device;

            InitImportDataWorker();
        }
        #endregion

        #region Base overrides
        /// <summary>
        /// The Disposed guard makes repeated calls return early. Managed cleanup runs only when
        /// _fDisposing is true, and the base class is called last in both cases.
        /// </summary>
        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed)
            {
                return;
            }

            if (_fDisposing)
            {
                UnregisterEventHandlerOfMembers();
                DisposeWorker();
            }

            base.Dispose(_fDisposing);
        }
        #endregion

        #region Private methods
        public void Init()
        {
            RegisterEventHandlerOfMembers();
        }
        /// <summary>
        /// Unregisters first, so calling Init more than once cannot leave duplicate subscriptions.
        /// </summary>
        private void RegisterEventHandlerOfMembers()
        {
            UnregisterEventHandlerOfMembers();
        }
        private void UnregisterEventHandlerOfMembers()
        {
        }
        /// <summary>
        /// Handlers are removed before Dispose so the manager gets no further worker events.
        /// Setting the field to null makes a second call do nothing.
        /// </summary>
        private void DisposeWorker()
        {
            if (m_importDataWorker != null)
            {
                UnregisterEventHandlerOfImportDataWorker(m_importDataWorker);
                m_importDataWorker.Dispose();
                m_importDataWorker = null;
            }
        }
        /// <summary>
        /// Returns early when a worker already exists, so at most one worker is created per
        /// manager.
        /// </summary>
        private void InitImportDataWorker()
        {
            if (m_importDataWorker != null)
            {
                return;
            }

            m_importDataWorker = new ImportDataWorker(m_log);
            RegisterEventHandlerOfImportDataWorker(m_importDataWorker);
        }
        private void RegisterEventHandlerOfImportDataWorker(IImportDataWorker _importDataWorker)
        {
            if (_importDataWorker == null)
            {
                return;
            }

            // Ensure no double registration of the worker events.
            UnregisterEventHandlerOfImportDataWorker(_importDataWorker);

            // Completion and progress are forwarded to the manager's own events. Worker debug
            // messages go to OnDebugMessageEvent.
            _importDataWorker.CompleteEvent += OnImportDataWorker_CompleteEvent;
            _importDataWorker.ProgressChangedEvent += OnImportDataWorker_ProgressChangedEvent;
            _importDataWorker.DebugMessageEvent += OnDebugMessageEvent;
        }
        private void UnregisterEventHandlerOfImportDataWorker(IImportDataWorker _importDataWorker)
        {
            if (_importDataWorker == null)
            {
                return;
            }

            _importDataWorker.CompleteEvent -= OnImportDataWorker_CompleteEvent;
            _importDataWorker.ProgressChangedEvent -= OnImportDataWorker_ProgressChangedEvent;
            _importDataWorker.DebugMessageEvent -= OnDebugMessageEvent;
        }

        /// <summary>
        /// Does nothing when the worker has already been disposed and set to null.
        /// </summary>
        public void DoCancelImportData()
        {
            if (m_importDataWorker != null)
            {
                m_importDataWorker.DoCancel();
            }
        }
        public void DoCancelWorker()
        {
            DoCancelImportData();
        }
        /// <summary>
        /// Asks IsImportDataworkerBusy first, so a cancel is only requested while an import is
        /// running.
        /// </summary>
        public void DoCancelWorkerIfIsBusy()
        {
            if (IsImportDataworkerBusy() == true)
            {
                DoCancelImportData();
            }
        }
        public bool GetIsWorkerBusy()
        {
            return IsImportDataworkerBusy();
        }
        public bool IsImportDataworkerBusy()
        {
            return m_importDataWorker.IsBusy;
        }
        /// <summary>
        /// The null check skips raising when nothing is subscribed. Handlers run synchronously on
        /// the thread that calls this method.
        /// </summary>
        protected void FireImportDataCompleteEvent(RunWorkerCompletedEventArgs e)
        {
            if (ImportDataCompleteEvent != null)
            {
                ImportDataCompleteEvent(this, e);
            }
        }
        protected void FireImportDataProgressChangedEvent(ProgressChangedEventArgs e)
        {
            if (ImportDataProgressChangedEvent != null)
            {
                ImportDataProgressChangedEvent(this, e);
            }
        }
        private void OnImportDataWorker_ProgressChangedEvent(object sender, ProgressChangedEventArgs e)
        {
            FireImportDataProgressChangedEvent(e);
        }
        /// <summary>
        /// Checks the outcome in a fixed order: error first, then cancellation, and only then the
        /// result, because Result may only be read when the run neither failed nor was cancelled.
        /// </summary>
        private void OnImportDataWorker_CompleteEvent(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ShowDebugMsg("Import Error");
            }
            else if (e.Cancelled == true)
            {
                ShowDebugMsg("Import candled");
            }
            else
            {
                // Result is expected to be an ImportDataWorkerResult. Only an unsuccessful result
                // also shows the import failure message box.
                ImportDataWorkerResult result = e.Result as ImportDataWorkerResult;
                if (result.Success == true)
                {
                    ShowDebugMsg("Import successful");
                }
                else
                {
                    ShowDebugMsg("Import not successful");
                    ShowMessageBoxFailure(Properties.Resources.sMessageImportXmlFailure);
                }
            }
            
            // Raised before the completion event, so completion handlers already see the import as
            // inactive.
            FireImportDataActiveChangedEvent(false);
            FireImportDataCompleteEvent(e);
        }
        /// <summary>
        /// Bundles device, project and file path into the worker args and returns once the async
        /// import has been started. The result arrives later through
        /// OnImportDataWorker_CompleteEvent.
        /// </summary>
        private void DoImportData(string _sFileNameWithPath)
        {
            m_log.Debug(@"Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            ImportDataWorkerArgs args = new ImportDataWorkerArgs(m_device, m_project, _sFileNameWithPath);
            m_importDataWorker.DoImportDataAsync(args);

            // Raised after the start call, so a start that throws leaves listeners without a true
            // notification.
            FireImportDataActiveChangedEvent(true);

            m_log.Debug(@"Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }
        /// <summary>
        /// Adds one value entry to the list of _parameterBlock that matches the parameter's type.
        /// It checks the types in a fixed order and stops at the first match. None and Picture
        /// types count as handled but add no entry. Any other type throws NotSupportedException,
        /// which aborts LoadDataFromDatabase and is caught in ExportToXml.
        /// </summary>
        private void ProcessParameterForExport(IParameterInstanceRef _pir, ref ParameterBlock _parameterBlock, ref List<string> _liDebugMessages)
        {
            bool fParameterIsExported = false;

            // Parameters can be exported see ETS KNX_Extended_XML_Working_Draft_v06_2012-07-17 / 6.1.6 ApplicationProgramInstance
            // 1) ParameterInstance --> Exported as 'ParameterInstance'
            // 2) ParameterSetting --> Not exported, because its value is always '-1'
            // 3) UnloadedProperty --> Not exported, because it's not used

            // From all parameter instances we will export only the value, because the KnxId is already saved in the ModuleInstance.
            // The order of the parameter instance refs list can be changed after ordering the pir lists.

            // Add to corresponding list.
            // At import the entries has to be handled dependent on there type.
            if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeColor)
            {
                // Each entry keeps only the ParameterRef id and the current value.
                _parameterBlock.ParametersColor.Add(new ParameterEntryColor(_pir.ParameterRef.Id, _pir.Value));
                fParameterIsExported = true;
            }
            else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeDate)
            {
                _parameterBlock.ParametersDate.Add(new ParameterEntryDate(_pir.ParameterRef.Id, _pir.Value));
                fParameterIsExported = true;
            }
            else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeFloat)
            {
                _parameterBlock.ParametersFloat.Add(new ParameterEntryFloat(_pir.ParameterRef.Id, _pir.Value));
                fParameterIsExported = true;
            }
            else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeIPAddress)
            {
                _parameterBlock.ParametersIPAddress.Add(new ParameterEntryIPAddress(_pir.ParameterRef.Id, _pir.Value));
                fParameterIsExported = true;
            }
            else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeNone)
            {
                // Parameter is not exported, because it has no data/value.
                fParameterIsExported = true;
            }
            else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeNumber)
            {
                _parameterBlock.ParametersNumber.Add(new ParameterEntryNumber(_pir.ParameterRef.Id, _pir.Value));
                fParameterIsExported = true;
            }
            else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypePicture)
            {
                // Parameter is not exported.
                fParameterIsExported = true;
            }
            else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeRaw)
            {
                _parameterBlock.ParametersRaw.Add(new ParameterEntryRaw(_pir.ParameterRef.Id, _pir.Value));
                fParameterIsExported = true;
            }
            else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeRestriction)
            {
                _parameterBlock.ParametersRestriction.Add(new ParameterEntryRestriction(_pir.ParameterRef.Id, _pir.Value));
                fParameterIsExported = true;
            }
            else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeText)
            {
                _parameterBlock.ParametersText.Add(new ParameterEntryText(_pir.ParameterRef.Id, _pir.Value));
                fParameterIsExported = true;
            }
            else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeTime)
            {
                _parameterBlock.ParametersTime.Add(new ParameterEntryTime(_pir.ParameterRef.Id, _pir.Value));
                fParameterIsExported = true;
            }

            // All available parameter instances from the current ModuleInstance or ApplicationProgramInstance has to be handled,
            // otherwise import will fail, because of the missing paramters.

            if (fParameterIsExported == false)
            {
                // NOTE: All possible parameters types has to be checked and handled above, otherwise the following error will be thrown.

                string sParameterTypeName = _pir.ParameterRef.Parameter.ParameterType.GetType().Name;
                // The device-level block has an empty id, so its errors show "---". A module
                // block's errors show the module instance id.
                string sModuleInstanceId = string.IsNullOrEmpty(_parameterBlock.ParameterBlockId) ? "---" : _parameterBlock.ParameterBlockId;
                string sMsg = string.Format(@"ETS database parameter type not supported. [Type: '{0}'; Parameter id: '{1}'; ModuleInstanceId: '{2}']", sParameterTypeName, _pir.ParameterRef.Id, sModuleInstanceId);
                LogDebugMsg(sMsg);
                throw new NotSupportedException(sMsg);
            }
        }
        /// <summary>
        /// Builds the complete export tree in memory. DataBlock identifies the application program
        /// (manufacturer, number, version, fingerprint). Its ParameterBlock holds the device-level
        /// values, and one child ParameterBlock is added per module instance. Nothing is written to
        /// disk here.
        /// </summary>
        private DataContainer LoadDataFromDatabase()
        {
            m_log.Debug(@"Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            DataContainer data = new DataContainer();

            // Export DataBlock
            {
                DataBlock dataBlock = data.DataBlock;
                // The application program is reached through the device's Hardware2Program link.
                // Its identifying values are copied so the export records which program it came
                // from.
                var applicationProgram = m_device.Hardware2Program.ApplicationProgram;
                dataBlock.ManufacturerId = applicationProgram.Manufacturer.KnxManufacturerId;
                dataBlock.ApplicationNo = applicationProgram.ApplicationNumber;
                dataBlock.ApplicationVersion = applicationProgram.ApplicationVersion;
                dataBlock.ApplicationFingerprint = applicationProgram.Fingerprint;
            }

            // Export the parameters from the ParameterBlock (here "ApplicationProgramInstance")
            {
                ParameterBlock paraBlock = data.DataBlock.ParameterBlock;
                // The empty id marks this block as the device level, as opposed to the
                // module-instance children whose ids are set below.
                paraBlock.ParameterBlockId = string.Empty;
                // Replaces any existing child list, so each export starts with no module blocks.
                paraBlock.ParameterBlocks = new List<ParameterBlock>();

                ShowDbgMsgModules("When exporting parameters:");

                // List for unknown paramter instance ref types
                List<string> liDebugMessages = new List<string>();

                //
                // Handle all parameter instances of the device. The device is the "application program".
                //

                foreach (IParameterInstanceRef pir in m_device.ParameterInstanceRefs)
                {
                    // Device-level parameters are handled before any module instance, so they go
                    // into the top block.
                    ProcessParameterForExport(pir, ref paraBlock, ref liDebugMessages);
                }

                //
                // Handle all module instances of the device.
                //

                foreach (IModuleInstance modI in m_device.ModuleInstances)
                {
                    // Each module have to be handled separately.
                    ParameterBlock pb = new ParameterBlock();
                    // The module instance id keys the child block, so its values can be matched to
                    // the same module instance later.
                    pb.ParameterBlockId = modI.Id;
                    // The same block that paraBlock points to, so the child is attached below the
                    // device-level entries.
                    data.DataBlock.ParameterBlock.ParameterBlocks.Add(pb);

                    // Each module's parameters go into that module's own block, never into the
                    // device-level block.
                    foreach (IParameterInstanceRef pir in modI.ParameterInstanceRefs)
                    {
                        // ..entries in the device's ParameterBlock below this individual ParameterBlock.
                        ProcessParameterForExport(pir, ref pb, ref liDebugMessages);
                    }                    
                }
            }

            m_log.Debug(@"Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);

            return data;
        }
        private void SaveDataToFile(string _sFileNameWithPath, DataContainer _data)
        {
            m_log.Debug(@"Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            // Writing the file is left entirely to DataContainer.SaveTofile.
            _data.SaveTofile(_sFileNameWithPath);

            m_log.Debug(@"Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }
        #endregion

        #region Public methods
        public string GetDefaultFileName()
        {
            return CSHelper.GetDefaultFileName(m_project, m_device);
        }
        /// <summary>
        /// Builds a file-dialog filter in the form "description|pattern", so only files ending in
        /// .dgwd are offered.
        /// </summary>
        public string GetFileFilter()
        {
            return Properties.Resources.sFilterTextExportImport + @" (.dgwd)|*.dgwd";
        }
        /// <summary>
        /// Runs synchronously on the caller's thread, unlike import. Any exception from loading or
        /// saving is caught here and reported with a message box and debug messages instead of
        /// reaching the caller.
        /// </summary>
        public void ExportToXml(string _sFileNameWithPath)
        {
            m_log.Debug(@"Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            // Variables for performance calculation
            DateTime dtExportBegin          = DateTime.MinValue;
            // These stay at DateTime.MinValue when the step that would set them is not reached
            // because of an exception.
            DateTime dtExportBeginLoadFromDB= DateTime.MinValue;
            DateTime dtExportBeginSaveToFile= DateTime.MinValue;

            LogDebugMsg("Starting export");

            try
            {
                dtExportBegin = DateTime.Now;

                //
                // Copy all specific device parameters to special data structures
                //
                DataContainer dataContainer = LoadDataFromDatabase();

                // Taken after loading, so loading time is the difference from dtExportBegin.
                dtExportBeginLoadFromDB = DateTime.Now;

                //
                // Save all parameters to file.
                //
                SaveDataToFile(_sFileNameWithPath, dataContainer);

                dtExportBeginSaveToFile = DateTime.Now;
            }
            catch (Exception ex)
            {
                ShowMessageBoxFailure(Properties.Resources.sMessageExportXmlFailure);

                // Debug window only
                LogDebugMsg("Error while saving export data");
                LogDebugMsgList(CSHelper.GetListOfAllMessagesOfException(ex));
            }


            // Runs after a failed export too, and then gets the MinValue timestamps of the steps
            // that were skipped.
            CalculateAndShowPerformanceInfoExport(dtExportBegin, dtExportBeginLoadFromDB, dtExportBeginSaveToFile);
            LogDebugMsg("Export complete");

            m_log.Debug(@"Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }
        /// <summary>
        /// Only starts the import and returns. Outcome, progress and the active flag are reported
        /// later through events.
        /// </summary>
        public void ImportFromXml(string _sFileNameWithPath)
        {
            m_log.Debug(@"Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            LogDebugMsg("Starting import");

            DoImportData(_sFileNameWithPath);

            m_log.Debug(@"Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }
        private void FireImportDataActiveChangedEvent(bool _fIsActive)
        {
            ImportDataActiveChangedEventArgs args = new ImportDataActiveChangedEventArgs(_fIsActive);
            FireImportDataActiveChangedEvent(args);
        }
        private void FireImportDataActiveChangedEvent(ImportDataActiveChangedEventArgs e)
        {
            if (ImportDataActiveChanged != null)
            {
                ImportDataActiveChanged(this, e);
            }
        }
        /// <summary>
        /// The caption is the localized error caption formatted with the application name. The box
        /// has an OK button and an error icon.
        /// </summary>
        private MessageBoxResult ShowMessageBoxFailure(string _sMessage)
        {
            string sCaption = string.Format(Properties.Resources.sCaptionError, DaliGwDca.GetAppName());
            return EtsMessageBox.Show(_sMessage,
                                          sCaption,
                                          string.Empty,
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Error);
        }

        /// <summary>
        /// Splits on '_' and expects at least seven sections in a fixed order. The fourth is split
        /// again on '-', and its elements 1 to 3 become application number, version and
        /// fingerprint. For example "P1_D2_M3_A-10-20-30_MD4_M5_MI6" gives manufacturer "M3",
        /// application number "10" and module instance "MI6". Fewer sections make ElementAt throw
        /// ArgumentOutOfRangeException, and sections past the seventh are ignored.
        /// </summary>
        private static ModuleInstanceInfo Parse_ModuleInstanceID(string _sID)
        {
            ModuleInstanceInfo MII = new ModuleInstanceInfo();

            string sAppInfo     = string.Empty;
            string[] asSections  = _sID.Split('_');
            MII.sProjectInfo    = asSections.ElementAt(0);
            MII.sDeviceInfo     = asSections.ElementAt(1);
            MII.sManufacturer   = asSections.ElementAt(2);
            sAppInfo            = asSections.ElementAt(3);
            MII.sModuleDef      = asSections.ElementAt(4);
            MII.sModule         = asSections.ElementAt(5);
            MII.sModuleInstance = asSections.ElementAt(6);

            string[] asAppInfo = sAppInfo.Split('-');
            MII.sApplicationNumber = asAppInfo.ElementAt(1);
            MII.sApplicationVersion = asAppInfo.ElementAt(2);
            MII.sApplicationFingerprint = asAppInfo.ElementAt(3);

            return MII;
        }

        /// <summary>
        /// Both IDs are parsed, so either one being malformed throws. Two IDs that differ only in
        /// project, device or application part still match. For example
        /// "P1_D2_M3_A-10-20-30_MD4_M5_MI6" and "P9_D8_M3_A-11-21-31_MD4_M5_MI6" give true.
        /// </summary>
        public static bool Match_ModuleInstanceIDs(string _sId_A, string _sId_B)
        {
            bool fMatch = false;
            
            ModuleInstanceInfo infoA = Parse_ModuleInstanceID(_sId_A);
            ModuleInstanceInfo infoB = Parse_ModuleInstanceID(_sId_B);

            // NOTE: Instead of comparing the device an application version, this function compares just
            //       the last significant parts.
            if (infoA.sManufacturer         == infoB.sManufacturer &&
                infoA.sModuleDef            == infoB.sModuleDef &&
                infoA.sModule               == infoB.sModule &&
                infoA.sModuleInstance       == infoB.sModuleInstance)
            {
                fMatch = true;
            }

            return fMatch;
        }
        /// <summary>
        /// Counts every parameter instance ref of the device and of all its module instances,
        /// including types that export adds no entry for, such as None and Picture.
        /// </summary>
        public static int CountParametersInDatabase(IDevice _device)
        {
            int nParameters = _device.ParameterInstanceRefs.Count();
            foreach (IModuleInstance modI in _device.ModuleInstances)
            {
                nParameters += modI.ParameterInstanceRefs.Count();
            }
            return nParameters;
        }
        /// <summary>
        /// Adds the sizes of the nine typed lists, then recurses into child blocks when
        /// ParameterBlocks is not null. For example, a top block with 3 number entries and two
        /// children with 2 and 4 text entries gives 9.
        /// </summary>
        public static int CountParametersInParameterBlock(ParameterBlock _paraBlock)
        {
            int nEntries = 0;
            nEntries += _paraBlock.ParametersColor.Count;
            nEntries += _paraBlock.ParametersDate.Count;
            nEntries += _paraBlock.ParametersFloat.Count;
            nEntries += _paraBlock.ParametersIPAddress.Count;
            nEntries += _paraBlock.ParametersNumber.Count;
            nEntries += _paraBlock.ParametersRaw.Count;
            nEntries += _paraBlock.ParametersRestriction.Count;
            nEntries += _paraBlock.ParametersText.Count;
            nEntries += _paraBlock.ParametersTime.Count;


            if (_paraBlock.ParameterBlocks != null)
            {
                foreach (ParameterBlock pb in _paraBlock.ParameterBlocks)
                {
                    nEntries += CountParametersInParameterBlock(pb);
                }
            }

            return nEntries;
        }
        private static int CountParametersInExportData(DataContainer _data)
        {
            int nEntries = CountParametersInParameterBlock(_data.DataBlock.ParameterBlock);
            return nEntries;
        }

        /// <summary>
        /// Resets module instance parameters first, then the device's own parameters. The returned
        /// text holds the elapsed time and the number of parameters changed.
        /// </summary>
        public static string ResetToDefaultParameterValues(IDevice _device, bool _fForceReset)
        {
            DateTime dtResetParasBegin = DateTime.Now;

            int nCountResettedParameters = 0;

            // ModuleInstance
            foreach (IModuleInstance modI in _device.ModuleInstances)
            {
                foreach (IParameterInstanceRef pir in modI.ParameterInstanceRefs)
                {
                    // The counter is passed by value and handed back, so each call returns the
                    // running total.
                    nCountResettedParameters = ResetToDefaultParameterValue(pir, _fForceReset, nCountResettedParameters);
                }
            }

            // Device
            foreach (IParameterInstanceRef pir in _device.ParameterInstanceRefs)
            {
                nCountResettedParameters = ResetToDefaultParameterValue(pir, _fForceReset, nCountResettedParameters);
            }

            //
            // Performance
            //

            TimeSpan timeSpanResetParas = DateTime.Now - dtResetParasBegin;
            // The {0,10:N} format right-aligns the milliseconds in ten characters with two
            // decimals, for example "     12.50 [ms], 7 Paras reset" in an invariant-style
            // culture.
            string   sResetParas = @"Resetting parameters to Default" + string.Format(@": | {0,10:N} [ms], {1} Paras reset", timeSpanResetParas.TotalMilliseconds, nCountResettedParameters);

            return sResetParas;
        }
        /// <summary>
        /// Returns _nCountResettedParameters increased by one when the value was written and
        /// unchanged otherwise. With _fForceReset set, every parameter is written even if it
        /// already holds its default.
        /// </summary>
        private static int ResetToDefaultParameterValue(IParameterInstanceRef _pir, bool _fForceReset, int _nCountResettedParameters)
        {
            if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeColor)
            {
                ParameterEntryColor parameterEntryDatabaseValue = new ParameterEntryColor(_pir.ParameterRef.Id, _pir.Value);
                
                ColorConverter colconv = new ColorConverter();
                // Color defaults are taken from ParameterRef.Value as a color string. A string
                // that ColorConverter cannot parse throws here and ends the whole reset.
                Color color = (Color)colconv.ConvertFromString(_pir.ParameterRef.Value as string);
                ParameterEntryColor parameterEntryDefaultValue = new ParameterEntryColor(_pir.ParameterRef.Id, color);

                // Both sides are compared as ParameterEntryColor values, so the current database
                // value and the parsed default are in the same form.
                if (_fForceReset || (parameterEntryDatabaseValue.Value != parameterEntryDefaultValue.Value))
                {
                    _pir.Value = parameterEntryDefaultValue.DatabaseValue;
                    _nCountResettedParameters++;
                }
            }
            else
            {
                // Force reset and/or parameter is not the same as the default value
                if (_fForceReset || (_pir.Value != _pir.ParameterRef.DefaultValue))
                {
                    // Other types are compared and assigned directly with the ParameterRef's
                    // DefaultValue.
                    _pir.Value = _pir.ParameterRef.DefaultValue;
                    _nCountResettedParameters++;
                }
            }
            return _nCountResettedParameters;
        }
        #endregion


        #region Debug support

        //
        // ICanFireDebugMsgEvent
        //
        protected void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            if (DebugMessageEvent != null)
            {
                DebugMessageEvent(this, e);
            }
        }
        /// <summary>
        /// The arguments go unchanged to both the logger and ShowDebugMsg, so each target does its
        /// own formatting.
        /// </summary>
        private void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            // Must only be used to trace errors. Otherwise there may be too much entries in the logfile.
            m_log.Debug(_sFormat, _obj);

            // Show at the debug window.
            ShowDebugMsg(_sFormat, _obj);
        }
        private void LogDebugMsgList(List<string> _liMessages)
        {
            // Must only be used to trace errors. Otherwise there may be too much entries in the logfile.
            foreach (string sMessage in _liMessages)
            {
                LogDebugMsg(sMessage);
            }

            // NOTE: LogDebugMsg() and thus ShowDebugMsg() prints the debug msg to the output window
        }

        

        private void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }
        /// <summary>
        /// Formats the same kind of type, id and module line as the unsupported-type error, and
        /// uses "---" when no module instance id is given.
        /// </summary>
        private void ShowDebugMsg_Processing_Parameter(IParameterInstanceRef _pir, string _sModuleInstanceID = null)
        {
            string sParameterTypeName = _pir.ParameterRef.Parameter.ParameterType.GetType().Name;
            string sModuleInstanceId = string.IsNullOrEmpty(_sModuleInstanceID) ? "---" : _sModuleInstanceID;
            string sMsg = string.Format(@"Processing parameter: [Type: '{0}'; Parameter id: '{1}'; ModuleInstanceId: '{2}']", sParameterTypeName, _pir.ParameterRef.Id, sModuleInstanceId);
            ShowDebugMsg(sMsg);
        }
        private void ShowDbgMsgModules(string _sHint)
        {
        }
        private void CalculateAndShowPerformanceInfoExport(DateTime _dtExportBeginLoadFromDB, DateTime _dtExportBeginSaveToFile, DateTime _dtExportEnd)
        {
        }

        private void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
        }
        #endregion
    }
}
