/*
 * Starts loading real DALI devices from the ETS project, with every input carried in one args
 * object.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;

    public interface ILoadDaliRealDevicesFromEtsProjectWorker : IBackgroundWorker, IDisposable, ICanFireDebugMsgEvent
    {
        void DoLoadDaliRealDevicesFromEtsProjectAsync(
            LoadDaliRealDevicesFromEtsProjectWorkerArgs _args);
    }
}
