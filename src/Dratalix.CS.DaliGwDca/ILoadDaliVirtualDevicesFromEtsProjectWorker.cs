/*
 * Starts loading virtual DALI devices from the ETS project, taking a single args object.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;

    public interface ILoadDaliVirtualDevicesFromEtsProjectWorker : IBackgroundWorker, IDisposable, ICanFireDebugMsgEvent
    {
        void DoLoadDaliVirtualDevicesFromEtsProjectAsync(
            LoadDaliVirtualDevicesFromEtsProjectWorkerArgs _args);
    }
}
