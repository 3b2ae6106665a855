/*
 * Keeps an in-memory dictionary of scenes keyed by each scene's ID and raises ScenesCacheChanged
 * after each change. Single adds and removes fire Add or Remove events carrying the scene, and
 * Clear fires Reset. The bulk add inserts every scene silently and then fires one Add event
 * carrying the whole list. Refilling calls Clear and then the bulk add, so subscribers see a Reset
 * followed by one Add. The logger and database manager are only stored as given.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

using Dratalix.CS.Base;
using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca
{
    public interface IDaliScenesCache : IDisposable, IDisposableObject, ICanFireScenesCacheChanged, ICanFireDebugMsgEvent
    {
        Dictionary<Guid, IDaliScene> DaliScenes { get; }

        IDatabaseManager DBManager { get; }

        void Clear();

        void AddDaliScene(IDaliScene _daliScene);
        bool RemoveDaliScene(IDaliScene _daliScene);
        IDaliScene GetDaliScene(Guid _gId);
        Dictionary<Guid, IDaliScene>.ValueCollection GetDaliScenes();
        List<IDaliScene> GetListOfDaliScenes();
        bool HasDaliScene();

        void AddDaliScenesFromListToCache(List<IDaliScene> _liDaliScenes);
        void FillDaliScenesCacheWithDaliScenesFromList(List<IDaliScene> _liDaliScenes);
    }

    public class DaliScenesCache : DisposableBase, IDaliScenesCache
    {
        #region constants

        private const string sFORMAT_ENUM_VALUES = "{0} ({1})";

        #endregion constants

        private ILogger                                m_log;
        private IDatabaseManager                       m_databaseManager;
        private Dictionary<Guid, IDaliScene>           m_dicDaliScenesCache;

        #region properties

        /// <summary>
        /// Returns the live dictionary itself, so changes made through it skip the cache's events.
        /// </summary>
        public Dictionary<Guid, IDaliScene> DaliScenes { get { return m_dicDaliScenesCache; } }
        public IDatabaseManager DBManager { get { return m_databaseManager; } }

        #endregion properties

        #region c'tors & d'tors

        public DaliScenesCache(ILogger _log, IDatabaseManager _databaseManager)
            : base()
        {
            m_log = _log;
            m_databaseManager = _databaseManager;
            m_dicDaliScenesCache = new Dictionary<Guid, IDaliScene>();
        }

        #endregion c'tors & d'tors

        #region event handling

        public event EventHandler<NotifyCollectionChangedEventArgs> ScenesCacheChanged;

        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        #endregion event handling

        public void Clear()
        {
            m_dicDaliScenesCache.Clear();

            var e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
            FireScenesCacheChangedEvent(e);
        }

        public void AddDaliScene(IDaliScene _daliScene)
        {
            if (_daliScene == null) {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliScene"));
            }
            // The scene's own ID is the key. Dictionary.Add throws ArgumentException if that ID is
            // already cached, so a duplicate is rejected before any event fires.
            AddDaliScene(_daliScene.ID, _daliScene);
        }

        /// <summary>
        /// Passing false for _fFireEvent lets the bulk path insert without raising one event per
        /// scene.
        /// </summary>
        private void AddDaliScene(Guid _gId, IDaliScene _daliScene, bool _fFireEvent = true)
        {
            m_dicDaliScenesCache.Add(_gId, _daliScene);

            if (_fFireEvent) {
                var e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, _daliScene);
                FireScenesCacheChangedEvent(e);
            }
        }

        public bool RemoveDaliScene(IDaliScene _daliScene)
        {
            if (_daliScene == null) {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliScene"));
            }
            return RemoveDaliScene(_daliScene.ID);
        }

        private bool RemoveDaliScene(Guid _gId)
        {
            var bRemoved = false;

            // The lookup happens first so the Remove event can carry the removed scene object. An
            // unknown ID returns false and raises no event.
            var daliScene = GetDaliScene(_gId);
            if (daliScene != null) {
                bRemoved = m_dicDaliScenesCache.Remove(_gId);
            }

            if (bRemoved) {
                var e = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, daliScene);
                FireScenesCacheChangedEvent(e);
            }
            return bRemoved;
        }

        /// <summary>
        /// Returns null for an ID that is not cached instead of throwing. The catch also turns any
        /// lookup exception into null.
        /// </summary>
        public IDaliScene GetDaliScene(Guid _gId)
        {
            IDaliScene daliScene = null;

            var bError = false;

            try {
                bError = !m_dicDaliScenesCache.TryGetValue(_gId, out daliScene);
            }
            catch {
                bError = true;
            }

            if (bError)
            {
                daliScene = null;
            }

            return daliScene;
        }

        public Dictionary<Guid, IDaliScene>.ValueCollection GetDaliScenes()
        {
            // This is a live view of the cache. It reflects later changes, and enumerating it
            // while the cache changes throws InvalidOperationException.
            return m_dicDaliScenesCache.Values;
        }

        public List<IDaliScene> GetListOfDaliScenes()
        {
            // A snapshot copy, so callers can iterate it while the cache changes.
            return new List<IDaliScene>(m_dicDaliScenesCache.Values);
        }

        public bool HasDaliScene()
        {
            return (m_dicDaliScenesCache.Count > 0);
        }

        /// <summary>
        /// The list and its items are not null-checked, so a null element throws
        /// NullReferenceException at its ID. If a duplicate ID throws partway through, the scenes
        /// added before it stay in the cache and no event fires. An empty list still raises an Add
        /// event with no items.
        /// </summary>
        public void AddDaliScenesFromListToCache(List<IDaliScene> _liDaliScenes)
        {
            var bFireEvent = false;

            foreach (var daliScene in _liDaliScenes) {
                AddDaliScene(daliScene.ID, daliScene, bFireEvent);
            }

            var args = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, _liDaliScenes);
            FireScenesCacheChangedEvent(args);
        }

        public void FillDaliScenesCacheWithDaliScenesFromList(List<IDaliScene> _liDaliScenes)
        {
            // Clearing first keeps scenes already in the cache from colliding with IDs in the new
            // list.
            Clear();
            AddDaliScenesFromListToCache(_liDaliScenes);
        }

        #region event support

        /// <summary>
        /// Handlers run synchronously on the caller's thread, after the dictionary has already
        /// changed.
        /// </summary>
        protected void FireScenesCacheChangedEvent(NotifyCollectionChangedEventArgs e)
        {
            if (ScenesCacheChanged != null) {
                ScenesCacheChanged(this, e);
            }
        }

        #region event handling ('ICanFireDebugMsgEvent')

        protected void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            if (DebugMessageEvent != null) {
                DebugMessageEvent(this, e);
            }
        }

        /// <summary>
        /// Has the EventHandler signature, so it can be subscribed to another object's
        /// DebugMessageEvent and pass those messages on to this cache's own subscribers.
        /// </summary>
        protected void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            FireDebugMessageEvent(e);
        }
        #endregion event handling ('ICanFireDebugMsgEvent')
        #endregion event support
        #region static methods

        #region debug output

        private void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        private void ShowDebugMsgDaliScenesCacheState(string _sFormat, EnumDaliSceneManagerState _eDaliScenesCacheState)
        {
            ShowDebugMsg(_sFormat, GetDaliScenesCacheStateString(_eDaliScenesCacheState));
        }

        #endregion debug output

        #region helper methods

        /// <summary>
        /// Formats the state as its name followed by its numeric value in brackets. For example, a
        /// member named Idle with value 2 gives "Idle (2)".
        /// </summary>
        private static string GetDaliScenesCacheStateString(EnumDaliSceneManagerState _eDaliScenesCacheState)
        {
            return string.Format(sFORMAT_ENUM_VALUES, _eDaliScenesCacheState.ToString(), (int)_eDaliScenesCacheState);
        }

        #endregion helper methods
        #endregion static methods
    }
}
