/*
 * Declares a cache of DALI scenes held in a Guid-keyed dictionary, with single add, remove and
 * lookup, a key-free value view, a list copy and two bulk fill methods; change and debug events
 * come from its base interfaces.
 */
using Dratalix.CS.DaliGwDca.Events;
using System;
using System.Collections.Generic;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// interface of cache of IDaliScene.
    /// </summary>
    public interface IDaliScenesCache
        : IDisposable, ICanFireScenesCacheChanged, ICanFireDebugMsgEvent
    {
        Dictionary<Guid, IDaliScene> DaliScenes { get; }

        void Clear();
        void AddDaliScene(IDaliScene _daliScene);
        bool RemoveDaliScene(IDaliScene _daliScene);
        /// <summary>
        /// Takes the same Guid key used by DaliScenes.
        /// </summary>
        IDaliScene GetDaliScene(Guid _gId);
        Dictionary<Guid, IDaliScene>.ValueCollection GetDaliScenes();
        List<IDaliScene> GetListOfDaliScenes();
        bool HasDaliScene();
        void AddDaliScenesFromListToCache(List<IDaliScene> _liDaliScenes);
        void FillDaliScenesCacheWithDaliScenesFromList(List<IDaliScene> _liDaliScene);
    }
}
