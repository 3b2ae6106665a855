/*
 * Loads the DALI scenes of one DALI system and keeps them in a scenes cache. A load request resets
 * State and passes the database manager and system number to a background worker. The worker's
 * progress and completion callbacks move State through Loading to Loaded and, on success, fill the
 * cache. The lookup methods read the cache. Change and debug notifications from the cache and from
 * the worker are raised again with this manager as sender. The constructor creates and subscribes
 * the cache and the worker. Dispose unsubscribes and disposes the worker, then the cache, then the
 * database manager.
 */
namespace Dratalix.CS.DaliGwDca
{
    using Dratalix.CS.Base.Pattern;
    using Dratalix.CS.DaliGwDca.Events;
    using Dratalix.Knx.Ets.Sdk.Project;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;

    ////////////////////////////////////////////////////////////////////////////////
    public class DaliSceneManager : DisposableBase, IDaliSceneManager, IHasBackgroundWorker, ICanFireDebugMsgEvent
    {
        /// <exclude />
        protected ILogger m_log = null;
        /// <exclude />
        protected readonly IProject m_project;
        /// <exclude />
        protected IDevice m_device;
        /// <exclude />
        protected EnumDaliSystem m_eDaliSystem;
        /// <exclude />
        protected IDatabaseManager m_databaseManager;
        /// <exclude />
        protected EnumDaliSceneManagerState m_eDaliSceneManagerState;
        /// <exclude />
        protected IDaliScenesCache m_daliScenesCache = null;

        /// <summary>
        /// Runs the load off the calling thread; its events are subscribed in
        /// InitLoadDaliScenesFromEtsProjectWorker and unsubscribed in DisposeWorker before
        /// disposal.
        /// </summary>
        private ILoadDaliScenesFromEtsProjectWorker m_loadDaliScenesFromEtsProjectWorker = null;

        #region Properties

        ////////////////////////////////////////////////////////////////////////////////
        public IDaliScenesCache DaliScenesCache
        {
            get { return m_daliScenesCache; }
        }

        ////////////////////////////////////////////////////////////////////////////////
        public EnumDaliSystem DaliSystem
        {
            get { return m_eDaliSystem; }
        }

        ////////////////////////////////////////////////////////////////////////////////
        public bool IsWorkerBusy
        {
            get
            {
                return GetIsWorkerBusy();
            }
        }

        ////////////////////////////////////////////////////////////////////////////////
        public EnumDaliSceneManagerState State
        {
            get
            {
                // Reflects the latest step of the load flow, so a caller polling it during a
                // reload sees Unknown until the first progress report arrives.
                return m_eDaliSceneManagerState;
            }
        }
        #endregion Properties

        #region Events

        ////////////////////////////////////////////////////////////////////////////////
        public event EventHandler<NotifyCollectionChangedEventArgs> DaliScenesChanged;

        ////////////////////////////////////////////////////////////////////////////////
        public event EventHandler<RunWorkerCompletedEventArgs> LoadDaliScenesCompleteEvent;
        ////////////////////////////////////////////////////////////////////////////////
        public event EventHandler<ProgressChangedEventArgs> LoadDaliScenesProgressChangedEvent;

        ////////////////////////////////////////////////////////////////////////////////
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;
        #endregion Events

        #region Public Methods
        ////////////////////////////////////////////////////////////////////////////////
        public DaliSceneManager(ILogger _log, IProject _project, IDevice _device, EnumDaliSystem _eDaliSystem,
            IDatabaseManager _databaseManager)
        {
            if (null == _log)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']",
                    nameof(_log)));
            }

            if (null == _project)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']",
                    nameof(_project)));
            }

            if (null == _device)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']",
                    nameof(_device)));
            }

            if (null == _databaseManager)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']",
                    nameof(_databaseManager)));
            }

            // The fields are assigned before the two Init calls because the cache is built from
            // m_databaseManager and the worker from m_log; reversing the order would hand them
            // nulls.
            m_log = _log;
            m_project = _project;
            m_device = _device;
            m_eDaliSystem = _eDaliSystem;
            m_databaseManager = _databaseManager;

            InitDaliScenesCache(_log);
            InitLoadDaliScenesFromEtsProjectWorker();
        }

        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Performs actions according to given parameters.
        /// </summary>
        /// <param name="_fDisposing">The _f disposing.</param>
        protected override void Dispose(Boolean _fDisposing)
        {
            // Makes a second Dispose a no-op, so owned objects are never disposed twice.
            if (Disposed)
            {
                return;
            }

            // Managed objects are released only on an explicit Dispose; on the finalizer path only
            // the base class runs.
            if (_fDisposing)
            {
                // Dispose all owned disposable resources ... 

                DisposeWorker();

                // Handlers are removed before the cache is disposed, so a change raised while it
                // shuts down cannot reach this manager.
                if (null != m_daliScenesCache)
                {
                    UnregisterEventHandlerOfDaliScenesCache(m_daliScenesCache);
                    m_daliScenesCache.Dispose();
                    m_daliScenesCache = null;
                }

                if (null != m_databaseManager)
                {
                    m_databaseManager.Dispose();
                    m_databaseManager = null;
                }
            }

            // Call Dispose of base class
            base.Dispose(_fDisposing);
        }

        ////////////////////////////////////////////////////////////////////////////////
        private void DisposeWorker()
        {
            // Unsubscribing first stops a late completion or progress callback from touching this
            // manager after its fields have been cleared.
            if (null != m_loadDaliScenesFromEtsProjectWorker)
            {
                UnregisterEventHandlerOfLoadDaliScenesFromEtsProjectWorker(m_loadDaliScenesFromEtsProjectWorker);
                m_loadDaliScenesFromEtsProjectWorker.Dispose();
                m_loadDaliScenesFromEtsProjectWorker = null;
            }
        }

        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Function to initialize virtual DALI scenes cache if necessary.
        /// </summary>
        /// <param name="_log">Logger object.</param>
        public void InitDaliScenesCache(ILogger _log)
        {
            // Idempotent: a second call keeps the existing cache and its subscriptions. The logger
            // passed here is used rather than m_log.
            if (null != m_daliScenesCache) return;

            m_daliScenesCache = new DaliScenesCache(_log, m_databaseManager);
            RegisterEventHandlerOfDaliScenesCache(m_daliScenesCache);
        }

        ////////////////////////////////////////////////////////////////////////////////
        private void InitLoadDaliScenesFromEtsProjectWorker()
        {
            // Idempotent like InitDaliScenesCache, so the constructor can call it without creating
            // a second worker.
            if (null != m_loadDaliScenesFromEtsProjectWorker) return;

            m_loadDaliScenesFromEtsProjectWorker = new LoadDaliScenesFromEtsProjectWorker(m_log);
            RegisterEventHandlerOfLoadDaliScenesFromEtsProjectWorker(m_loadDaliScenesFromEtsProjectWorker);
        }

        ////////////////////////////////////////////////////////////////////////////////
        private void RegisterEventHandlerOfDaliScenesCache(IDaliScenesCache _daliScenesCache)
        {
            // Removing the handlers first means repeated registration leaves each handler attached
            // once, because removing a handler that was never added has no effect on a C# event.
            UnregisterEventHandlerOfDaliScenesCache(_daliScenesCache);
            _daliScenesCache.ScenesCacheChanged += OnDaliScenesCache_ScenesCacheChanged;
            _daliScenesCache.DebugMessageEvent += OnDebugMessageEvent;
        }

        ////////////////////////////////////////////////////////////////////////////////
        private void UnregisterEventHandlerOfDaliScenesCache(IDaliScenesCache _daliScenesCache)
        {
            _daliScenesCache.ScenesCacheChanged -= OnDaliScenesCache_ScenesCacheChanged;
            _daliScenesCache.DebugMessageEvent -= OnDebugMessageEvent;
        }

        ////////////////////////////////////////////////////////////////////////////////
        private void RegisterEventHandlerOfLoadDaliScenesFromEtsProjectWorker(ILoadDaliScenesFromEtsProjectWorker _loadDaliScenesFromEtsProjectWorker)
        {
            // Unlike the cache variant, a null worker is tolerated here and in the matching
            // unregister method.
            if (null == _loadDaliScenesFromEtsProjectWorker) return;

            UnregisterEventHandlerOfLoadDaliScenesFromEtsProjectWorker(_loadDaliScenesFromEtsProjectWorker);
            _loadDaliScenesFromEtsProjectWorker.CompleteEvent += OnLoadDaliScenesFromEtsProjectCompleteEvent;
            _loadDaliScenesFromEtsProjectWorker.ProgressChangedEvent += OnLoadDaliScenesFromEtsProjectProgressChangedEvent;
            _loadDaliScenesFromEtsProjectWorker.DebugMessageEvent += OnDebugMessageEvent;
        }

        ////////////////////////////////////////////////////////////////////////////////
        private void UnregisterEventHandlerOfLoadDaliScenesFromEtsProjectWorker(ILoadDaliScenesFromEtsProjectWorker _loadDaliScenesFromEtsProjectWorker)
        {
            if (null == _loadDaliScenesFromEtsProjectWorker) return;

            _loadDaliScenesFromEtsProjectWorker.CompleteEvent -= OnLoadDaliScenesFromEtsProjectCompleteEvent;
            _loadDaliScenesFromEtsProjectWorker.ProgressChangedEvent -= OnLoadDaliScenesFromEtsProjectProgressChangedEvent;
            _loadDaliScenesFromEtsProjectWorker.DebugMessageEvent -= OnDebugMessageEvent;
        }

        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Function to request a cancel for loading virtual DALI scenes.
        /// </summary>
        public void DoCancelLoadDaliScenesFromEtsProject()
        {
            // The null-conditional call turns this into a no-op once DisposeWorker has cleared the
            // field.
            m_loadDaliScenesFromEtsProjectWorker?.DoCancel();
        }

        ////////////////////////////////////////////////////////////////////////////////
        public void DoCancelWorker()
        {
            DoCancelLoadDaliScenesFromEtsProject();
        }

        ////////////////////////////////////////////////////////////////////////////////
        public void DoCancelWorkerIfIsBusy()
        {
            // Cancellation is requested only while a load is running, so an idle worker never
            // receives a cancel request.
            if (IsLoadDaliScenesFromEtsProjectWorkerBusy())
            {
                DoCancelLoadDaliScenesFromEtsProject();
            }
        }

        ////////////////////////////////////////////////////////////////////////////////
        public bool GetIsWorkerBusy()
        {
            return IsLoadDaliScenesFromEtsProjectWorkerBusy();
        }

        ////////////////////////////////////////////////////////////////////////////////
        public bool IsLoadDaliScenesFromEtsProjectWorkerBusy()
        {
            // Every busy query goes through this method, so IsWorkerBusy and GetIsWorkerBusy
            // report exactly the worker's own flag.
            return (m_loadDaliScenesFromEtsProjectWorker.IsBusy);
        }

        ////////////////////////////////////////////////////////////////////////////////
        protected void FireLoadDaliScenesCompleteEvent(RunWorkerCompletedEventArgs e)
        {
            // Like the other Fire methods, this passes the manager rather than the original source
            // as sender, so subscribers see one publisher whether the event came from the cache or
            // the worker.
            LoadDaliScenesCompleteEvent?.Invoke(this, e);
        }

        ////////////////////////////////////////////////////////////////////////////////
        protected void FireLoadDaliScenesProgressChangedEvent(ProgressChangedEventArgs e)
        {
            LoadDaliScenesProgressChangedEvent?.Invoke(this, e);
        }

        ////////////////////////////////////////////////////////////////////////////////
        protected void FireDaliScenesChangedEvent(NotifyCollectionChangedEventArgs e)
        {
            DaliScenesChanged?.Invoke(this, e);
        }

        ////////////////////////////////////////////////////////////////////////////////
        public List<IDaliScene> GetListOfDaliScenes()
        {
            return m_daliScenesCache.GetListOfDaliScenes();
        }

        ////////////////////////////////////////////////////////////////////////////////
        public IDaliScene GetDaliScene(Guid _gId)
        {
            if (null == m_daliScenesCache) return null;

            return m_daliScenesCache.GetDaliScene(_gId);
        }

        ////////////////////////////////////////////////////////////////////////////////
        public Dictionary<Guid, IDaliScene>.ValueCollection GetDaliScenes()
        {
            // Without a cache this returns the Values of a new empty dictionary, so callers can
            // enumerate the result without a null check.
            if (null == m_daliScenesCache) return new Dictionary<Guid, IDaliScene>().Values;

            return m_daliScenesCache.GetDaliScenes();
        }

        ////////////////////////////////////////////////////////////////////////////////
        public List<IDaliScene> GetDaliScenesFromIds(List<Guid> _liSceneIds)
        {
            // Result order follows the input list. An id with no scene is skipped silently. An id
            // given twice is looked up twice, so a list of three ids where one is unknown yields
            // two scenes.
            var liDaliScenes = new List<IDaliScene>();

            foreach (Guid guid in _liSceneIds)
            {
                var vDaliScene = GetDaliScene(guid);
                if (null != vDaliScene)
                {
                    liDaliScenes.Add(vDaliScene);
                }
            }

            return liDaliScenes;
        }

        ////////////////////////////////////////////////////////////////////////////////
        public IEnumerable<IDaliScene> GetEnumerableOfDaliScenes()
        {
            // Returns the same view as GetDaliScenes, so it is empty rather than null when no
            // cache exists.
            return GetDaliScenes();
        }

        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Function to request to load virtual DALI scenes from project.
        /// </summary>
        public void DoLoadDaliScenesFromEtsProject()
        {
            // Resetting to Unknown first keeps a Loaded value from an earlier load from being
            // reported while this load runs; progress callbacks then set Loading.
            m_eDaliSceneManagerState = EnumDaliSceneManagerState.Unknown;

            DoLoadDaliScenesFromEtsProject(m_eDaliSystem);
        }

        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Function to request to load virtual DALI scenes from project.
		/// </summary>
		/// <param name="_eDaliSystem">The _e dali system.</param>
        private void DoLoadDaliScenesFromEtsProject(EnumDaliSystem _eDaliSystem)
        {
            // GetType() gives the runtime type, so a subclass instance logs its own class name,
            // for example "Function 'DaliSceneManager.DoLoadDaliScenesFromEtsProject(...)'" for
            // this class.
            string sLogFuncName = $"Function '{GetType().Name}.{new System.Diagnostics.StackFrame().GetMethod().Name}(...)'";
            m_log.Debug($"{sLogFuncName} Start");

            var args = new LoadDaliScenesFromEtsProjectWorkerArgs(m_databaseManager, _eDaliSystem);
            // No result comes back here. The outcome arrives through the worker's CompleteEvent,
            // which OnLoadDaliScenesFromEtsProjectCompleteEvent handles, so the End line marks
            // only the end of the request.
            m_loadDaliScenesFromEtsProjectWorker.DoLoadDaliScenesFromEtsProjectAsync(args);

            m_log.Debug($"{sLogFuncName} End");

        }

        ////////////////////////////////////////////////////////////////////////////////
        public bool HasDaliScene()
        {
            return m_daliScenesCache.HasDaliScene();
        }

        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Called when [load virtual DALI scenes from ets project complete event].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        private void OnLoadDaliScenesFromEtsProjectCompleteEvent(Object sender, RunWorkerCompletedEventArgs e)
        {
            // Error is tested before Cancelled and Result is read only in the last branch, because
            // RunWorkerCompletedEventArgs.Result throws when the operation failed or was
            // cancelled.
            if (null != e.Error)
            {
                m_eDaliSceneManagerState = EnumDaliSceneManagerState.Unknown;
            }
            else if (e.Cancelled)
            {
                m_eDaliSceneManagerState = EnumDaliSceneManagerState.Unknown;
            }
            else
            {
                // The worker reports the loaded scenes in Result as a
                // LoadDaliScenesFromEtsProjectWorkerResult; the count and every entry below come
                // from its DaliScenes list.
                LoadDaliScenesFromEtsProjectWorkerResult workerResult = e.Result as LoadDaliScenesFromEtsProjectWorkerResult;

                var sMsg = $"DALI scenes loaded [{workerResult.DaliScenes.Count}]:";
                LogInfoMsg(sMsg);

                // Listing each scene is skipped unless debug logging is on, so large projects do
                // not pay for building per-scene lines.
                if (m_log.IsDebugEnabled)
                {
                    foreach (IDaliScene daliScene in workerResult.DaliScenes)
                    {
                        // {0,2} right-aligns the scene number in two characters and {2:X2} prints
                        // the KNX scene number as two hex digits: scene 5 with KNX number 10 gives
                        // "No.:  5, ..., KNX-SN: 0x0A".
                        LogDebugMsg("  No.: {0,2}, Name: {1}, KNX-SN: 0x{2:X2}", daliScene.Number, daliScene.Name,
                            daliScene.KnxSceneNumber);
                    }
                    ShowDebugMsgNewLine();
                }

                // The cache is filled only after the summary and listing have been logged; this
                // step is what sets State to Loaded.
                FillDaliScenesCacheWithDaliScenesFromList(workerResult.DaliScenes);
            }

            // The completion event is raised only when the fill reached Loaded. After an error or
            // cancel, State is Unknown and no LoadDaliScenesCompleteEvent is raised, so
            // subscribers must rely on State or progress for those outcomes.
            if ((EnumDaliSceneManagerState.Loaded == m_eDaliSceneManagerState))
            {
                FireLoadDaliScenesCompleteEvent(e);
            }
        }

        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Called when [load virtual DALI scenes from ets project progress changed event].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ProgressChangedEventArgs"/> instance containing the event data.</param>
        private void OnLoadDaliScenesFromEtsProjectProgressChangedEvent(object sender, ProgressChangedEventArgs e)
        {
            // Every progress report sets Loading, including the first report after
            // DoLoadDaliScenesFromEtsProject reset the state to Unknown.
            m_eDaliSceneManagerState = EnumDaliSceneManagerState.Loading;
            FireLoadDaliScenesProgressChangedEvent(e);
        }

        /// <summary>
        /// Called when [dali scenes cache changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnDaliScenesCache_ScenesCacheChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Cache changes are forwarded unchanged apart from the sender, so DaliScenesChanged
            // subscribers receive the cache's own collection-change arguments.
            FireDaliScenesChangedEvent(e);
        }

        ////////////////////////////////////////////////////////////////////////////////
        private void FillDaliScenesCacheWithDaliScenesFromList(List<IDaliScene> _liDaliScenes)
        {
            // State stays Loading while the cache is filled. If the fill throws, Loaded is never
            // set, so the completion handler does not raise its event.
            m_eDaliSceneManagerState = EnumDaliSceneManagerState.Loading;

            m_daliScenesCache.FillDaliScenesCacheWithDaliScenesFromList(_liDaliScenes);

            m_eDaliSceneManagerState = EnumDaliSceneManagerState.Loaded;
        }

        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Returns prefix [DALI system x> ] that should be used to prefix a dali debug message.
        /// </summary>
        /// <param name="_eDaliSystem">DALI system.</param>
        /// <returns>prefix [DALI system x> ]</returns>
        private string GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
        {
            // The enum is cast to int and given as the only argument of the shared format
            // constant, so the prefix carries the system's numeric value.
            return String.Format(DaliGwConst.sFORMAT_DALI_SYSTEM_WITH_SEPARATOR, (int)_eDaliSystem);
        }

        ////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Returns prefix [DALI system x> ] + format string.
        /// </summary>
        /// <param name="_sFormat">Format string that should be used to create a dali debug message.</param>
        /// <returns>prefix [DALI system x> ] + format</returns>
        private string GetFormatStringWithDaliSystemPrefix(string _sFormat)
        {
            // The prefix is formatted on its own before it is joined to the caller's format, so
            // the caller's placeholders such as {0} stay unconsumed for the later call to the
            // logger.
            return GetDaliSystemPrefix(DaliSystem) + _sFormat;
        }

        ////////////////////////////////////////////////////////////////////////////////
        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }

        ////////////////////////////////////////////////////////////////////////////////
        public void OnDebugMessageEvent(Object sender, DebugMessageEventArgs e)
        {
            // Shared handler for debug messages from both the cache and the worker, raised again
            // with this manager as sender.
            FireDebugMessageEvent(e);
        }

        ////////////////////////////////////////////////////////////////////////////////
        protected void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            // Each Log method prefixes the format with the DALI system, writes it to the logger at
            // its own level, and passes the same format and arguments to ShowDebugMsg.
            var sformatWithDaliSystemPrefix = GetFormatStringWithDaliSystemPrefix(_sFormat);
            m_log.Debug(sformatWithDaliSystemPrefix, _obj);
            ShowDebugMsg(sformatWithDaliSystemPrefix, _obj);
        }

        ////////////////////////////////////////////////////////////////////////////////
        protected void LogErrorMsg(string _sFormat, params object[] _obj)
        {
            // Same flow as LogDebugMsg at error level; the arguments stay separate from the format
            // until the logger formats them.
            var sformatWithDaliSystemPrefix = GetFormatStringWithDaliSystemPrefix(_sFormat);
            m_log.Error(sformatWithDaliSystemPrefix, _obj);
            ShowDebugMsg(sformatWithDaliSystemPrefix, _obj);
        }

        ////////////////////////////////////////////////////////////////////////////////
        protected void LogInfoMsg(string _sFormat, params object[] _obj)
        {
            // Used for the loaded-scenes summary. That summary is already an interpolated string,
            // so it goes in as the format with no arguments.
            var sformatWithDaliSystemPrefix = GetFormatStringWithDaliSystemPrefix(_sFormat);
            m_log.Info(sformatWithDaliSystemPrefix, _obj);
            ShowDebugMsg(sformatWithDaliSystemPrefix, _obj);
        }

        ////////////////////////////////////////////////////////////////////////////////
        protected void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        ////////////////////////////////////////////////////////////////////////////////
        protected void ShowDebugMsgNewLine()
        {
            ShowDebugMsg(string.Empty);
        }
        #endregion Private Methods
    }
}
