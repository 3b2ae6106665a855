using System;
using System.ComponentModel;
namespace Dratalix.CS.DaliGwDca
{
    public interface IBackgroundWorker : IDisposable
    {
        event EventHandler<RunWorkerCompletedEventArgs> CompleteEvent;
        event EventHandler<ProgressChangedEventArgs> ProgressChangedEvent;
        bool CancellationPending { get; }       // true: if call 'CancelAsync'      --> Implemenbt in 'Background Worker'
        bool IsBusy { get; }                    // true: if call 'RunWorkerAsync'   --> Implemenbt in 'Background Worker'
        void DoCancel();
        void DoCancelAndRunWorkerAsync(object _oArgument);

        void DoCancelIfIsBusy();
        void ReportProgress(int _nPercentProgress, object _oUserState = null);
        void RunWorkerAsync(object _oArgument);
        void RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(object _oArgument);
    }
}
