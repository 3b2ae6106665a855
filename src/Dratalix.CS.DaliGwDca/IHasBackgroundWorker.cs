/*
 * Reports whether a background worker is busy and cancels it either unconditionally or only when
 * it is busy; must be disposed.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;

    public interface IHasBackgroundWorker : IDisposable
    {
        #region Properties

        bool IsWorkerBusy { get; }
        #endregion

        #region Methods

        void DoCancelWorker();
        void DoCancelWorkerIfIsBusy();
        #endregion
    }
}
