/*
 * Starts loading DALI scenes from the ETS project, taking a single args object.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;

    public interface ILoadDaliScenesFromEtsProjectWorker : IBackgroundWorker, IDisposable, ICanFireDebugMsgEvent
    {
        void DoLoadDaliScenesFromEtsProjectAsync(
            LoadDaliScenesFromEtsProjectWorkerArgs _args);
    }
}
