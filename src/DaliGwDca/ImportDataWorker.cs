/*
 * Imports saved parameter values into a device on a background worker. DoImportDataAsync starts
 * the worker. Its DoWork handler, registered at construction and removed on dispose, checks the
 * file's data version, loads the file, checks that manufacturer and application match the device,
 * builds the parameter entry cache, and then writes values to the device's global parameters and
 * then to each module instance's parameters. A thrown exception ends the run and is logged with
 * its nested messages. The outcome is returned as an ImportDataWorkerResult in the DoWork result,
 * and progress is reported as percentages with ImportDataWorkerProgress objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Dratalix.CS.DaliGwDca.Events;
using System.Diagnostics;
using Dratalix.CS.DaliGwDca.Exceptions;
using System.Drawing;
using Dratalix.Knx.Ets.Sdk.Project;
using Dratalix.Knx.Ets.Sdk.Product;

namespace Dratalix.CS.DaliGwDca
{
    public class ImportDataWorker : BackgroundWorkerBase, IImportDataWorker
    {
        /// <summary>
        /// Every log helper writes through this logger; the constructor stores it without a null
        /// check.
        /// </summary>
        private ILogger m_log = null;

        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        public ImportDataWorker(ILogger _log) : base()
        {
            m_log = _log;

            InitWorker();
        }

        /// <summary>
        /// Returns early on a second call. OnDoWork is removed only when disposing from code, and
        /// before the base releases the worker.
        /// </summary>
        protected override void Dispose(Boolean _fDisposing)
        {
            if (Disposed)
            {
                return;
            }

            if (_fDisposing)
            {
                UnregisterEventHandlerDoWork(OnDoWork);
            }

            base.Dispose(_fDisposing);
        }

        /// <summary>
        /// Way to do our general initializations.
        /// </summary>
        private void InitWorker()
        {
            RegisterEventHandlerDoWork(OnDoWork);
        }

        /// <summary>
        /// Passes the arguments to the base class method that starts the worker; the OnDoWork
        /// handler registered in InitWorker receives them as e.Argument.
        /// </summary>
        public void DoImportDataAsync(ImportDataWorkerArgs _args)
        {
            RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(_args);
        }

        /// <summary>
        /// Expects sender to be a BackgroundWorker and e.Argument an ImportDataWorkerArgs. Both are
        /// read before the try block, so any other argument fails outside the error handling below.
        /// </summary>
        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

            bool fErrorOccured = false;
            BackgroundWorker worker = sender as BackgroundWorker;
            ImportDataWorkerArgs args = e.Argument as ImportDataWorkerArgs;

            IDevice device = args.Device;
            string sFileNameWithPath = args.FileNameWithPath;

            string sHint = "Import from file - ";

            LogInfoMsg(sHint + "Started");
            LogDebugMsg(sHint + "Do work");

            bool fSuccess = false;
            string sLastError = string.Empty;
            List<string> liDgbMsgs = new List<string>();

            //
            // Calling the methods, wrapped on error handling code - START.
            //
            try
            {
                // Reports -1 before any real percentage; SaveDataToDatabase then reports values
                // from 0 upward.
                worker.ReportProgress(-1); 

                // The version check reads only the file's data version and runs before the full
                // load, so an unsupported file is rejected without parsing it.
                CheckDataVersionOfFile(sFileNameWithPath);

                LogDebugMsg("Load data from file");
                DataContainer dataContainer = LoadDataFromFile(sFileNameWithPath);

                // Check if Device matches the loaded data.
                CheckManufacturerAndApplicationData(device, dataContainer);

                // Init Cache
                InitParameterBlockCache(dataContainer);
                LogInfoMsg(sHint + "Cache initialized");

                // Save export data to device.
                if (!SaveDataToDatabase(worker, dataContainer, device))
                {
                    fErrorOccured = true;

                    LogErrorMsg("Error while importing data");
                }
            }
            catch (Exception exc)
            {
                fErrorOccured = true;

                LogErrorMsg("Error while importing data");

                // Logs the message of the exception and those of its nested exceptions, one line
                // each.
                List<string> liMsgs = CSHelper.GetListOfAllMessagesOfException(exc);

                foreach (string sMsg in liMsgs)
                {
                    LogErrorMsg(sMsg);
                }
            }
            //
            // Calling the methods, wrapped on error handling code - END.
            //

            if (fErrorOccured == false)
            {
                fSuccess = true;

                LogInfoMsg("Import complete");
            }
            else
            {
                fSuccess = false;

                if (liDgbMsgs.Count > 0)
                {
                    sLastError = liDgbMsgs.ElementAt(liDgbMsgs.Count - 1);
                }
            }

            LogDebugMsg(sHint + "Work done");

            e.Result = new ImportDataWorkerResult(fSuccess, sLastError);

            LogInfoMsg(sHint + "Finished");
            ShowDebugMsgNewLine();

            m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Only data version 0 passes. The expected version is 0, and any larger file version is
        /// logged and thrown as InvalidImportDataException, which OnDoWork catches and reports as a
        /// failed import.
        /// </summary>
        private void CheckDataVersionOfFile(string _sFileNameWithPath)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

            LogDebugMsg("Get data version from import file");
            uint nFileDataVersion = DataContainer.GetDataVersionFromFile(_sFileNameWithPath);

            uint nExpectedDataVersion = 0;

            LogDebugMsg("Check data version");
            if (nFileDataVersion > nExpectedDataVersion)
            {
                LogErrorMsg("Loaded data has different data version! [Expected: {0}; Actual: {1}]", nExpectedDataVersion, nFileDataVersion);

                throw new InvalidImportDataException(nFileDataVersion);
            }

            m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// A null container returns without checking. Manufacturer id, application number and
        /// application version are compared in that order, and the first mismatch decides the
        /// error. A fingerprint mismatch alone is logged as info and still accepted. A version
        /// mismatch is accepted when the program's ReplacesVersions lists the file's version: with
        /// device version 0x12 and ReplacesVersions {0x10, 0x11}, file version 0x11 passes and 0x0F
        /// fails. Every failure throws InvalidImportDataException carrying the file's values.
        /// </summary>
        private void CheckManufacturerAndApplicationData(IDevice _device, DataContainer _data)
        {
            if (_data == null)
            {
                return;
            }

            m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

            bool fOk = false;

            // Device data.
            IApplicationProgram ap = _device.Hardware2Program.ApplicationProgram;

            ushort wDeviceManufacturerId = ap.Manufacturer.KnxManufacturerId;
            ushort wDeviceApplcationNumber = ap.ApplicationNumber;
            byte bDeviceApplicationVersion = ap.ApplicationVersion;
            string sDeviveApplicationFingerprint = ap.Fingerprint;

            IEnumerable<byte> eReplaceVersions = ap.ReplacesVersions;

            // Data.
            DataBlock dataBlock = _data.DataBlock;

            ushort wManufacturerId = dataBlock.ManufacturerId;
            ushort wApplcationNumber = dataBlock.ApplicationNo;
            byte bApplicationVersion = dataBlock.ApplicationVersion;
            string sApplicationFingerprint = dataBlock.ApplicationFingerprint;

            LogDebugMsg("Check loaded data");

            if (wManufacturerId == wDeviceManufacturerId)
            {
                if (wApplcationNumber == wDeviceApplcationNumber)
                {
                    if (bApplicationVersion == bDeviceApplicationVersion)
                    {
                        fOk = true;

                        if (sApplicationFingerprint != sDeviveApplicationFingerprint)
                        {
                            LogInfoMsg("Loaded data has different application fingerprint! [Expected: 0x{0}; Actual: 0x{1}]", sDeviveApplicationFingerprint, sApplicationFingerprint);
                        }
                    }
                    else
                    {
                        LogInfoMsg("Loaded data has different application version! [Expected: 0x{0:X2}; Actual: 0x{1:X2}]", bDeviceApplicationVersion, bApplicationVersion);

                        if (eReplaceVersions.Count() > 0)
                        {
                            // Builds a text such as "0x10 0x11" for the messages below.
                            string sCompatibleAppVersions = CSHelper.ConvertByteArrayToString(eReplaceVersions.ToArray(), -1, "0x{0:X2}", " ");

                            if (eReplaceVersions.Contains(bApplicationVersion))
                            {
                                fOk = true;

                                LogInfoMsg("Loaded data has a compatible application version! [Expected: {0}; Actual: 0x{1:X2}]", sCompatibleAppVersions, bApplicationVersion);
                            }
                            else
                            {
                                LogErrorMsg("Loaded data has not a compatible application version! [Expected: {0}; Actual: 0x{1:X2}]", sCompatibleAppVersions, bApplicationVersion);
                            }
                        }
                        else
                        {
                            LogErrorMsg("No compatible application version found!");
                        }
                    }
                }
                else
                {
                    LogErrorMsg("Loaded data has different application number! [Expected: 0x{0:X4}; Actual: 0x{1:X4}]", wDeviceApplcationNumber, wApplcationNumber);
                }
            }
            else
            {
                LogErrorMsg("Loaded data has different manufacture id! [Expected: 0x{0:X4}; Actual: 0x{1:X4}]", wDeviceManufacturerId, wManufacturerId);
            }

            if (fOk == false)
            {
                throw new InvalidImportDataException(wManufacturerId, wApplcationNumber, bApplicationVersion, sApplicationFingerprint);
            }

            m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// All parsing happens in the DataContainer constructor, and any error it throws reaches
        /// the catch in OnDoWork.
        /// </summary>
        private DataContainer LoadDataFromFile(string _sFileNameWithPath)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

            DataContainer dataContainer = new DataContainer(_sFileNameWithPath);

            m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
            return dataContainer;
        }

        /// <summary>
        /// Copies one parameter's value from the export cache into the device parameter, choosing
        /// the cache lookup by parameter type. Returns true when the value was found, when the data
        /// has no entry for the parameter (logged only as debug), and for picture and none types.
        /// Returns false when the entry is incompatible, when the type is none of those handled, or
        /// when an exception reaches the outer catch.
        /// </summary>
        private bool ProcessParameterForImport(IParameterInstanceRef _pir, ParameterBlock _parameterBlock, bool _fIsModuleParameter, ref List<string> _liDebugMessages)
        {
            bool fOk = true;
            bool fIncompatible = false;
            bool fLost = false;
            bool fFound = false;

            string sIncompatibilityDetails = string.Empty;

            try
            {
                if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeNumber)
                {
                    ParameterEntryNumber pe = _parameterBlock.ParameterEntrysCache.TryGetParameterNumber(_pir.ParameterRef.Id);
                    if (pe != null)
                    {
                        try
                        {
                            // The cast unboxes, so it succeeds only when the stored value is a
                            // boxed long; any other type throws here and the parameter is marked
                            // incompatible. The check compares against Value, but the write uses
                            // DatabaseValue.
                            if ((long)_pir.Value != pe.Value)
                            {
                                _pir.Value = pe.DatabaseValue;
                            }

                            fFound = true;
                        }
                        catch (Exception exc)
                        {
                            fIncompatible = true;
                            sIncompatibilityDetails = string.Format("'{0}'; pir.Value={1}; paraEntry.DatabaseValue={2}", exc.Message, _pir.Value, pe.DatabaseValue);
                        }
                    }
                    else
                    {
                        fLost = true;
                    }
                }
                else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeRestriction)
                {
                    ParameterEntryRestriction pe = _parameterBlock.ParameterEntrysCache.TryGetParameterRestriction(_pir.ParameterRef.Id);
                    if (pe != null)
                    {
                        try
                        {
                            // Convert.ToInt64 accepts any convertible type, unlike the unboxing
                            // cast in the number branch; a value that cannot be converted is
                            // marked incompatible.
                            if (Convert.ToInt64(_pir.Value) != pe.Value)
                            {
                                _pir.Value = pe.DatabaseValue;
                            }

                            fFound = true;
                        }
                        catch (Exception exc)
                        {
                            fIncompatible = true;
                            sIncompatibilityDetails = string.Format("'{0}'; ExportValue={1}", exc.Message, pe.DatabaseValue);
                        }
                    }
                    else
                    {
                        fLost = true;
                    }
                }
                else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeColor)
                {
                    ParameterEntryColor pe = _parameterBlock.ParameterEntrysCache.TryGetParameterColor(_pir.ParameterRef.Id);
                    if (pe != null)
                    {
                        // This cast has no inner try, so a value that is not a Color throws into
                        // the outer catch. With fFound and fLost both still false, the parameter
                        // is then reported as not handled.
                        Color paraColor = (Color)_pir.Value;

                        if (paraColor.ToArgb() != pe.Value)
                        {
                            _pir.Value = pe.DatabaseValue;
                        }

                        fFound = true;
                    }
                    else
                    {
                        fLost = true;
                    }
                }
                else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeText)
                {
                    ParameterEntryText pe = _parameterBlock.ParameterEntrysCache.TryGetParameterText(_pir.ParameterRef.Id);
                    if (pe != null)
                    {
                        // The as operator gives null for a value that is not a string; that null
                        // differs from any non-null text entry, so the entry is written.
                        string str = _pir.Value as string;

                        if (str != pe.Value)
                        {
                            _pir.Value = pe.DatabaseValue;
                        }

                        fFound = true;
                    }
                    else
                    {
                        fLost = true;
                    }
                }
                else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeRaw)
                {
                    ParameterEntryRaw pe = _parameterBlock.ParameterEntrysCache.TryGetParameterRaw(_pir.ParameterRef.Id);
                    if (pe != null)
                    {
                        byte[] ba = _pir.Value as byte[];

                        if (!CSHelper.ArraysEqual(ba, pe.Value))
                        {
                            _pir.Value = pe.DatabaseValue;
                        }

                        fFound = true;
                    }
                    else
                    {
                        fLost = true;
                    }
                }
                else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeDate)
                {
                    ParameterEntryDate pe = _parameterBlock.ParameterEntrysCache.TryGetParameterDate(_pir.ParameterRef.Id);
                    if (pe != null)
                    {
                        // Date, float, IP address and time values are written without comparing
                        // first.
                        _pir.Value = pe.DatabaseValue;

                        fFound = true;
                    }
                    else
                    {
                        fLost = true;
                    }
                }
                else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeFloat)
                {
                    ParameterEntryFloat pe = _parameterBlock.ParameterEntrysCache.TryGetParameterFloat(_pir.ParameterRef.Id);
                    if (pe != null)
                    {
                        _pir.Value = pe.DatabaseValue;

                        fFound = true;
                    }
                    else
                    {
                        fLost = true;
                    }
                }
                else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeIPAddress)
                {
                    ParameterEntryIPAddress pe = _parameterBlock.ParameterEntrysCache.TryGetParameterIPAddress(_pir.ParameterRef.Id);
                    if (pe != null)
                    {
                        _pir.Value = pe.DatabaseValue;

                        fFound = true;
                    }
                    else
                    {
                        fLost = true;
                    }
                }
                else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeTime)
                {
                    ParameterEntryTime pe = _parameterBlock.ParameterEntrysCache.TryGetParameterTime(_pir.ParameterRef.Id);
                    if (pe != null)
                    {
                        _pir.Value = pe.DatabaseValue;

                        fFound = true;
                    }
                    else
                    {
                        fLost = true;
                    }
                }
                else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypePicture)
                {
                    // Picture and none parameters carry no imported value and count as found.
                    fFound = true;
                }
                else if (_pir.ParameterRef.Parameter.ParameterType is IParameterTypeNone)
                {
                    fFound = true;
                }

            }
            catch
            {
                // Logs which parameter was being processed; the flags keep their state, so the
                // check below still reports the parameter.
                LogDebugMsg_Processing_Parameter(_pir, _parameterBlock.ParameterBlockId);
            }

            if (fFound == false)
            {
                string sTypeName = _pir.ParameterRef.Parameter.ParameterType.GetType().Name;
                // Global parameters are read from the top-level block, whose id may be empty; the
                // message then shows '---'.
                string sPBI = !string.IsNullOrEmpty(_parameterBlock.ParameterBlockId) ? _parameterBlock.ParameterBlockId : "---";

                if (fLost)
                {
                    string sMsg = string.Format("Parameter not found in export data. [Type: '{0}'; Id: '{1}'; ModuleInstanceId: '{2}']", sTypeName, _pir.ParameterRef.Id, sPBI);
                    LogDebugMsg(sMsg);
                }
                else
                {
                    fOk = false;

                    string sMsg = string.Format("Parameter from export data not handled. [Type: '{0}'; Id: '{1}'; ModuleInstanceId: '{2}']", sTypeName, _pir.ParameterRef.Id, sPBI);

                    if (fIncompatible)
                    {
                        sMsg = string.Format("Parameter from export data is incompatible. [Type: '{0}'; Id: '{1}'; ModuleInstanceId: '{2}'; Details: {3}]", sTypeName, _pir.ParameterRef.Id, sPBI, sIncompatibilityDetails);
                    }

                    LogErrorMsg(sMsg);
                }
            }

            return fOk;
        }

        private bool CheckParameterBlock(IModuleInstance _mi, ParameterBlock _parameterBlock)
        {
            bool fFound = false;

            // The id comparison is left to ExportImportManager.Match_ModuleInstanceIDs.
            if (ExportImportManager.Match_ModuleInstanceIDs(_mi.Id, _parameterBlock.ParameterBlockId))
            {
                fFound = true;
            }

            return fFound;
        }

        private ParameterBlock GetParameterBlockOfModulInstance(IModuleInstance _mi, DataContainer _data)
        {
            ParameterBlock parameterBlock = null;

            // Scans the sub-blocks in order and returns the first one whose id matches the module
            // instance, or null when none does.
            foreach (ParameterBlock pb in _data.DataBlock.ParameterBlock.ParameterBlocks)
            {
                if (CheckParameterBlock(_mi, pb))
                {
                    parameterBlock = pb;
                    break;
                }
            }

            return parameterBlock;
        }

        private void InitParameterBlockCache(DataContainer _data)
        {
            _data.DataBlock.ParameterBlock.InitParameterEntrysCache();
        }

        /// <summary>
        /// Writes the global parameters from the top-level ParameterBlock, then each module
        /// instance's parameters from its matching sub-block. Failures do not stop the loops: a
        /// failing parameter, or a module without a matching block, sets the result to false and
        /// the work continues. The return value is true only when every parameter and every module
        /// was handled.
        /// </summary>
        private bool SaveDataToDatabase(BackgroundWorker _worker, DataContainer _data, IDevice _device)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

            bool fResult = true;

            DateTime dtStart = DateTime.MinValue;
            DateTime dtEndGlobal = DateTime.MinValue;
            DateTime dtEnd = DateTime.MinValue;

            dtStart = DateTime.Now;

            //
            // Global parameters - START 
            //
            uint wGlobalParameterCountAll = 0;
            // Indexes start at 1, so the call for the last parameter passes an index equal to the
            // count.
            uint wGlobalParameterIndex = 1;
            uint wGgfsReportProgressOldProcess = 0;

            wGlobalParameterCountAll = (uint)_device.ParameterInstanceRefs.Count();
            LogDebugMsg("Global parameters: {0}", wGlobalParameterCountAll);
            _worker.ReportProgress((int)wGgfsReportProgressOldProcess);

            ShowDbgMsgModules(_device, "Before Import of global parameters:");

            List<string> liDbgMsgsLocal = new List<string>();

            ParameterBlock parameterBlock = _data.DataBlock.ParameterBlock;

            ShowDebugMsg("Processing global parameters");

            foreach (IParameterInstanceRef pir in _device.ParameterInstanceRefs)
            {
                if (!ProcessParameterForImport(pir, parameterBlock, false, ref liDbgMsgsLocal))
                {
                    fResult = false;
                }

                // Global progress omits the module arguments, so these reports carry
                // ImportDataWorkerProgress(0, 0).
                wGgfsReportProgressOldProcess = GgfsReportProgress(_worker, wGlobalParameterIndex++, wGlobalParameterCountAll, wGgfsReportProgressOldProcess);
            }
            //
            // Global parameters - END 
            //

            ShowDbgMsgModules(_device, "After import of global parameters:");

            dtEndGlobal = DateTime.Now;

            //
            // Modules parameters - START
            //
            int nCountModules = 0;
            uint wModuleParameterCountAll = 0;
            uint wModuleParameterIndex = 1;
            uint nGgfsReportProgressOldProcess = 0;
            int nModulParameterCurrent = 0;

            nCountModules = _device.ModuleInstances.Count();

            foreach (IModuleInstance mi in _device.ModuleInstances)
            {
                ParameterBlock pb = GetParameterBlockOfModulInstance(mi, _data);

                ShowDebugMsg("Processing module parameters {0}", mi.Id);

                wModuleParameterCountAll = (uint)mi.ParameterInstanceRefs.Count();
                // Index and last reported percentage restart for each module, so the percentage
                // shows progress within the current module, while ImportDataWorkerProgress carries
                // the module number and count.
                wModuleParameterIndex = 1;
                nGgfsReportProgressOldProcess = 0;

                // The module number advances before the block check, so a module without a block
                // still counts toward the number shown.
                nModulParameterCurrent++;

                if (pb != null)
                {
                    _worker.ReportProgress((int)nGgfsReportProgressOldProcess, new ImportDataWorkerProgress(nCountModules, nModulParameterCurrent));

                    foreach (IParameterInstanceRef pir in mi.ParameterInstanceRefs)
                    {
                        if (!ProcessParameterForImport(pir, pb, true, ref liDbgMsgsLocal))
                        {
                            fResult = false;
                        }

                        nGgfsReportProgressOldProcess = GgfsReportProgress(_worker, wModuleParameterIndex++, wModuleParameterCountAll, nGgfsReportProgressOldProcess, nModulParameterCurrent, nCountModules);
                    }
                }
                else
                {
                    fResult = false;

                    m_log.Error("No ParameterBlock for ModuleInstance '{0}' found", mi.Id);
                    ShowDebugMsg("Error: No ParameterBlock for ModuleInstance '{0}' found", mi.Id);
                }
            }
            //
            // Modules parameters - END
            //
            dtEnd = DateTime.Now;

            CalculateAndShowPerformanceInfoImport(dtStart, dtEndGlobal, dtEnd);

            m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);

            return fResult;
        }

        /// <summary>
        /// Reports only when the new percentage is at least 1 above the last one reported, and
        /// returns whichever value is now the last reported. With an old value of 4, a new value of
        /// 4 returns 4 without a report, and a new value of 5 reports 5 and returns 5. A lower
        /// value is never reported.
        /// </summary>
        private uint GgfsReportProgress(BackgroundWorker _worker, uint _nCount, uint _nCountAll, uint _nOldProgress, int _nActModule = 0, int _nCountModules = 0)
        {
            uint wReportProgSensibilityPercent = 1;
            uint wNewProgress = CSHelper.CalculatePercentValue(_nCount, _nCountAll);

            if (wNewProgress >= _nOldProgress + wReportProgSensibilityPercent)
            {
                _worker.ReportProgress((int)wNewProgress, new ImportDataWorkerProgress(_nCountModules, _nActModule));

                return wNewProgress;
            }

            return _nOldProgress;
        }

        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            // The event is raised only when a handler is attached; the null-conditional call reads
            // the delegate once.
            DebugMessageEvent?.Invoke(this, e);
        }

        #region LogXXX(...) syntactic sugar

        /// <summary>
        /// Each Log helper writes to the logger at its own level and passes the same format and
        /// arguments to ShowDebugMsg.
        /// </summary>
        protected void LogDebugMsg(string _sFormat, params Object[] _obj)
        {
            m_log.Debug(_sFormat, _obj);
            ShowDebugMsg(_sFormat, _obj);
        }

        private void LogErrorMsg(string _sFormat, params Object[] _obj)
        {
            m_log.Error(_sFormat, _obj);
            ShowDebugMsg(_sFormat, _obj);
        }

        private void LogInfoMsg(string _sFormat, params Object[] _obj)
        {
            m_log.Info(_sFormat, _obj);
            ShowDebugMsg(_sFormat, _obj);
        }
        #endregion LogXXX(...) syntactic sugar

        #region ShowDebugMsg(...)
        private void ShowDebugMsg(string _sFormat, params Object[] _obj)
        {
        }

        private void ShowDbgMsgModules(IDevice _device, string _sHint)
        {
        }

        /// <summary>
        /// calls 'LogDebugMsg(sMsg)'.
        /// </summary>
        private void LogDebugMsg_Processing_Parameter(IParameterInstanceRef _pir, string _sModuleInstanceID = null)
        {
            string sTypeName = _pir.ParameterRef.Parameter.ParameterType.GetType().Name;
            // Uses '---' when no module instance id is given.
            string sModuleInstanceID = !string.IsNullOrEmpty(_sModuleInstanceID) ? _sModuleInstanceID : "---";

            string sMsg = string.Format("Processing parameter: [Type: '{0}'; Parameter id: '{1}'; ModuleInstanceId: '{2}']", sTypeName, _pir.ParameterRef.Id, sModuleInstanceID);
            LogDebugMsg(sMsg);
        }

        /// <summary>
        /// calls 'ShowDebugMsg(_sFormat, _obj)'.
        /// </summary>
        private void ShowDebugMsg_Processing_Parameter(IParameterInstanceRef _pir, string _sModuleInstanceID = null)
        {
            string sTypeName = _pir.ParameterRef.Parameter.ParameterType.GetType().Name;
            string sModuleInstanceID = !string.IsNullOrEmpty(_sModuleInstanceID) ? _sModuleInstanceID : "---";

            string sMsg = string.Format("Processing parameter: [Type: '{0}'; Parameter id: '{1}'; ModuleInstanceId: '{2}']", sTypeName, _pir.ParameterRef.Id, sModuleInstanceID);
            ShowDebugMsg(sMsg);
        }

        private void CalculateAndShowPerformanceInfoImport(DateTime _dtImportBegin, DateTime _dtImportBeginModules, DateTime _dtImportEnd)
        {
        }

        private void ShowDebugMsgNewLine()
        {
            ShowDebugMsg(string.Empty);
        }

        #endregion ShowDebugMsg(...)
    }
}
