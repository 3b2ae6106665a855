/*
 * Starts a data import with all its inputs bundled in one ImportDataWorkerArgs object.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;

    public interface IImportDataWorker : IBackgroundWorker, IDisposable, ICanFireDebugMsgEvent
    {
        void DoImportDataAsync(ImportDataWorkerArgs _args);
    }
}
