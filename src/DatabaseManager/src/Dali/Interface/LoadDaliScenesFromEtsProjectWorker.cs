/*
 * Loads the DALI scenes configured for one DALI system from the database manager's device
 * parameters on a background worker and returns them in a result object. A caller passes the
 * database manager and the system in an args object to DoLoadDaliScenesFromEtsProjectAsync.
 * OnDoWork then runs on the worker thread and holds the manager's access mutex while the static
 * CreateDaliScenesFromDatabase reads each scene parameter into a DaliScene. It stores the success
 * flag, the scenes and the last error in e.Result. Reading errors are collected as messages rather
 * than thrown, and each step is logged with a prefix naming the DALI system.
 */
using Mvvm.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

using Dratalix.CS.Base;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    public class LoadDaliScenesFromEtsProjectWorkerArgs
    {
        private IDatabaseManager            m_databaseManager;
        private EnumDaliSystem              m_eDaliSystem;

        public IDatabaseManager DatabaseManager { get { return m_databaseManager; } }
        public EnumDaliSystem DaliSystem { get { return m_eDaliSystem; } }

        public LoadDaliScenesFromEtsProjectWorkerArgs(IDatabaseManager _databaseManager, 
                                                      EnumDaliSystem _eDaliSystem)
        {
            m_databaseManager = _databaseManager;
            m_eDaliSystem = _eDaliSystem;
        }
    }

    /// <summary>
    /// Scenes are handed over even when Success is false, so the list may hold the scenes read
    /// before a failure. LastError is empty on success.
    /// </summary>
    public class LoadDaliScenesFromEtsProjectWorkerResult
    {
        private EnumDaliSystem              m_eDaliSystem;

        private bool                        m_fSuccess;

        private List<IDaliScene>            m_liDaliScenes;
        private string                      m_sLastError;

        public EnumDaliSystem DaliSystem { get { return m_eDaliSystem; } }

        public bool Success { get { return m_fSuccess; } }

        public List<IDaliScene> DaliScenes { get { return m_liDaliScenes; } }
        public string LastError { get { return m_sLastError; } }

        public LoadDaliScenesFromEtsProjectWorkerResult(EnumDaliSystem _eDaliSystem, bool _fSuccess, List<IDaliScene> _liDaliScenes, string _sLastError)
        {
            m_eDaliSystem = _eDaliSystem;
            m_fSuccess = _fSuccess;
            m_liDaliScenes = _liDaliScenes;
            m_sLastError = _sLastError;
        }
    }

    public interface ILoadDaliScenesFromEtsProjectWorker : IBackgroundWorker, ICanFireDebugMsgEvent
    {
        void DoLoadDaliScenesFromEtsProjectAsync(LoadDaliScenesFromEtsProjectWorkerArgs args);
    }

    /// <summary>
    /// The DoWork handler is registered in the constructor and removed on dispose, so each instance
    /// is wired to OnDoWork for its whole life.
    /// </summary>
    public class LoadDaliScenesFromEtsProjectWorker : BackgroundWorkerBase, ILoadDaliScenesFromEtsProjectWorker
    {
        private ILogger                             m_log;

        #region c'tors & d'tors

        public LoadDaliScenesFromEtsProjectWorker(ILogger _log)
            : base()
        {
            m_log = _log;

            InitWorker();
        }

        /// <summary>
        /// The handler is unregistered only on explicit disposal, and an already disposed worker is
        /// skipped, so the handler is not removed twice.
        /// </summary>
        protected override void Dispose(bool _fDisposing)
        {
            if (this.Disposed) {
                return;
            }

            if (_fDisposing) {
                UnregisterEventHandlerDoWork(OnDoWork);
            }
            base.Dispose(_fDisposing);
        }

        #endregion c'tors & d'tors

        private void InitWorker()
        {
            RegisterEventHandlerDoWork(OnDoWork);
        }

        #region implements interface 'ILoadDaliScenesFromEtsProjectWorker'

        /// <summary>
        /// The args object reaches OnDoWork as e.Argument.
        /// </summary>
        public void DoLoadDaliScenesFromEtsProjectAsync(LoadDaliScenesFromEtsProjectWorkerArgs _args)
        {
            this.RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(_args);
        }

        #endregion implements interface 'ILoadDaliScenesFromEtsProjectWorker'

        /// <summary>
        /// Runs on the worker thread. e.Argument must be a LoadDaliScenesFromEtsProjectWorkerArgs,
        /// because args is used without a null check. Result is set only when no cancellation was
        /// pending once the mutex was obtained, so an early cancel yields no result.
        /// </summary>
        private void OnDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", 
                        GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;

            LoadDaliScenesFromEtsProjectWorkerArgs args = e.Argument as LoadDaliScenesFromEtsProjectWorkerArgs;

            IDatabaseManager databaseManager = args.DatabaseManager;
            EnumDaliSystem eDaliSystem = args.DaliSystem;

            string sPref = GetFormatStringWithDaliSystemPrefix("Reading DALI scenes from database - ", eDaliSystem);

            LogInfoMsg(sPref + "Started");

            // A null AccessMutex means database access is not serialized. Otherwise the wait
            // blocks until other users of the manager release it, and the finally below releases
            // it even if reading throws.
            if (databaseManager.AccessMutex != null) {
                databaseManager.AccessMutex.WaitOne();
            }

            try {

            if (!this.CancellationPending) {
                LogDebugMsg(sPref + "Do work");

                bool fSuccess = false;
                string sLastError = string.Empty;

                List<IDaliScene> liDaliScenes = new List<IDaliScene>();
                List<string> liErrors = new List<string>();

                // CreateDaliScenesFromDatabase returns true when errors were collected, so the
                // negation marks the success branch. An inactive scene parameter block or a count
                // of 0 also lands here, with an empty list.
                if (!CreateDaliScenesFromDatabase(databaseManager, eDaliSystem, worker, ref liDaliScenes, ref liErrors)) {
                    fSuccess = true;

                    string sMsg = string.Empty;

                    if (liDaliScenes.Count > 0) {
                        sMsg = sPref + string.Format("{0} DALI scenes found in database", liDaliScenes.Count);
                        LogInfoMsg(sMsg);
                    }
                    else {
                        sMsg = sPref + DaliGwConst.sLOG_INFO_NO_DALI_SCENES_FOUND;
                        LogInfoMsg(sMsg);
                    }

                    sMsg = sPref + "Reading DALI scenes from database successful";
                    LogInfoMsg(sMsg);
                }
                else {
                    int iNumErrors = liErrors.Count;
                    if (iNumErrors > 0) {
                        string sMsg = sPref + string.Format("{0} errors occurred while reading DALI scenes from database", iNumErrors);
                        LogErrorMsg(sMsg);

                        foreach (string sError in liErrors) {
                            sMsg = sPref + string.Format("Error occurred while reading DALI scenes from database: {0}", sError);
                            LogErrorMsg(sMsg);
                        }

                        // With errors ["a","b"], LastError becomes "b", the most recently recorded
                        // message.
                        sLastError = liErrors.ElementAt(liErrors.Count - 1);
                    }
                }

                LogDebugMsg(sPref + "Work done");

                e.Result = new LoadDaliScenesFromEtsProjectWorkerResult(eDaliSystem, fSuccess, liDaliScenes, sLastError);
            }
            }
            finally {
            if (databaseManager.AccessMutex != null) {
                databaseManager.AccessMutex.ReleaseMutex();
            }
            }

            // Cancellation is checked again after the mutex is released. A cancel that stopped the
            // scene loop midway therefore sets e.Cancel even though e.Result already holds the
            // partial list. Per BackgroundWorker, reading Result in the completed handler then
            // throws, so consumers must check Cancelled first.
            if (this.CancellationPending == true) {
                e.Cancel = true;
                LogInfoMsg(sPref + "Candled");
            }
            else {
                LogInfoMsg(sPref + "Finished");

                ShowDebugMsgNewLine();
            }

            m_log.Debug("Function '{0}.{1}(...)' End", 
                        GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);
        }

        #region event handling ('ICanFireDebugMsgEvent')

        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        #endregion event handling ('ICanFireDebugMsgEvent')

        #region static methods

        #region main functions

        /// <summary>
        /// Returns true when any error was recorded and false otherwise. Both lists are passed by
        /// ref and reset through CSHelper.CreateOrClearList before use, so earlier contents do not
        /// carry over. A null manager or device throws. Any exception raised while looking up or
        /// reading the scene parameters is caught and kept as its message in the errors list.
        /// </summary>
        public static bool CreateDaliScenesFromDatabase(IDatabaseManager _databaseManager, EnumDaliSystem _eDaliSystem, System.ComponentModel.BackgroundWorker _worker, ref List<IDaliScene> _liDaliScenes, ref List<string> _liErrors)
        {
            if (_databaseManager == null) {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_databaseManager"));
            }
            if (_databaseManager.Device == null) {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "Device"));
            }

            CSHelper.CreateOrClearList<IDaliScene>(ref _liDaliScenes);
            CSHelper.CreateOrClearList<string>(ref _liErrors);

            bool fHasErrors = false;

            try {
                IDeviceParameterDaliScenes parameterDaliScenes = _databaseManager.DeviceParameters.GetDaliSystem(_eDaliSystem).DaliScenes;

                // Scenes are read only when the scene parameter block is active. Otherwise the
                // lists stay empty and the call reports no errors.
                if (parameterDaliScenes.IsActive) {
                    ReadParametersFromEtsAndCreateDaliScenes(_worker, parameterDaliScenes, ref _liDaliScenes, ref _liErrors);
                }
            }
            catch (Exception e) {
                _liErrors.Add(e.Message);
            }
            finally {
                if (_liErrors.Count > 0) {
                    fHasErrors = true;
                }
            }

            return fHasErrors;
        }

        /// <summary>
        /// Scene numbers run from 1 to Count inclusive: with Count 3 it reads scenes 1, 2 and 3,
        /// and with 0 it reads none. A cancellation request stops the loop and keeps the scenes
        /// read so far. An exception also stops it, leaving earlier scenes in the list and its
        /// message in the errors.
        /// </summary>
        private static void ReadParametersFromEtsAndCreateDaliScenes(System.ComponentModel.BackgroundWorker _worker, IDeviceParameterDaliScenes _parameterDaliScenes, ref List<IDaliScene> _liDaliScenes, ref List<string> _liErrors)
        {
            try {
                IDeviceParameterDaliScenes parameterDaliScenes = _parameterDaliScenes;

                uint iNumDaliScenes = parameterDaliScenes.Count;

                for (uint nDaliSceneNumber = 1; nDaliSceneNumber <= iNumDaliScenes; nDaliSceneNumber++) {
                    if (_worker.CancellationPending) {
                        break;
                    }

                    IDeviceParameterDaliScene parameterDaliScene = parameterDaliScenes.GetDaliScene(nDaliSceneNumber);
                    IDaliScene daliScene = ReadParametersFromEtsAndCreateDaliScene(parameterDaliScene);

                    _liDaliScenes.Add(daliScene);
                }

            }
            catch (Exception e) {
                _liErrors.Add(e.Message);
            }
        }

        /// <summary>
        /// The parameter number is a uint cast to byte, so in an unchecked context a value above
        /// 255 wraps; for example, 300 becomes 44.
        /// </summary>
        private static IDaliScene ReadParametersFromEtsAndCreateDaliScene(IDeviceParameterDaliScene _parameterDaliScene)
        {
            IDeviceParameterDaliScene parameterDaliScene = _parameterDaliScene;

            string sName = parameterDaliScene.Name;
            uint nNumber = parameterDaliScene.Number;
            byte bKnxSceneNumber = parameterDaliScene.KnxSceneNumber;

            return new DaliScene(sName, (byte)nNumber, bKnxSceneNumber);
        }
        #endregion main functions

        #region helper functions

        /// <summary>
        /// For a system whose enum value is 2, the prefix reads "DALI system 2&gt; ", and
        /// GetFormatStringWithDaliSystemPrefix appends the given text after it.
        /// </summary>
        private string GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
        {
            return string.Format("DALI system {0}> ", (int)_eDaliSystem);
        }

        private string GetFormatStringWithDaliSystemPrefix(string _sFormat, EnumDaliSystem _eDaliSystem)
        {
            return (GetDaliSystemPrefix(_eDaliSystem) + _sFormat);
        }

        #endregion helper functions

        #region logging / debugging

        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            if (DebugMessageEvent != null) {
                DebugMessageEvent(this, e);
            }
        }

        /// <summary>
        /// Each log helper writes to the logger at its own level and then passes the same text to
        /// ShowDebugMsg.
        /// </summary>
        protected void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            m_log.Debug(_sFormat, _obj);

            ShowDebugMsg(_sFormat, _obj);
        }

        private void LogErrorMsg(string _sFormat, params object[] _obj)
        {
            m_log.Error(_sFormat, _obj);

            ShowDebugMsg(_sFormat, _obj);
        }

        private void LogInfoMsg(string _sFormat, params object[] _obj)
        {
            m_log.Info(_sFormat, _obj);

            ShowDebugMsg(_sFormat, _obj);
        }

        private void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        private void ShowDebugMsgNewLine()
        {
            ShowDebugMsg(string.Empty);
        }

        #endregion logging / debugging
        #endregion static methods
    }
}
