/*
 * Declares what a DALI scene manager offers: a scenes cache, the DALI system it serves and its
 * current state. It raises scene-change, load-progress and load-completion events through
 * BackgroundWorker event argument types, and offers load, cancel and query methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// interface of a dalischenemanager.
    /// </summary>
    public interface IDaliSceneManager
        : IHasBackgroundWorker, IDisposable, ICanFireDebugMsgEvent
    {
        #region manager properties
            IDaliScenesCache DaliScenesCache { get; }

            EnumDaliSystem DaliSystem { get; }

            /// <summary>
            /// gives state of manager
            /// </summary>
            EnumDaliSceneManagerState State { get; }
        #endregion

        #region events
            /// <summary>
            /// Uses the standard collection-change arguments, so handlers can read the action and
            /// the added or removed scenes.
            /// </summary>
            event EventHandler<System.Collections.Specialized.NotifyCollectionChangedEventArgs> DaliScenesChanged;

            /// <summary>
            /// RunWorkerCompleted
            /// </summary>
            event EventHandler<RunWorkerCompletedEventArgs> LoadDaliScenesCompleteEvent;

            /// <summary>
            /// ProgressChanged
            /// </summary>
            event EventHandler<ProgressChangedEventArgs> LoadDaliScenesProgressChangedEvent;
        #endregion

        #region manager methods
            /// <summary>
            /// do nothing
            /// </summary>
            void DoCancelLoadDaliScenesFromEtsProject();

            /// <summary>
            /// do nothing
            /// </summary>
            void DoLoadDaliScenesFromEtsProject();

            /// <summary>
            /// Callers who only iterate can use this instead of reaching into the cache's
            /// dictionary.
            /// </summary>
            IEnumerable<IDaliScene> GetEnumerableOfDaliScenes();

            bool HasDaliScene();
        #endregion
    }
}
