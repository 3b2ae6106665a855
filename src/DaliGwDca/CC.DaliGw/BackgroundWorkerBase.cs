using System;
using System.ComponentModel;
using Dratalix.CS.Base.Pattern;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Base class for background workers
    /// </summary>
    public abstract class BackgroundWorkerBase: DisposableBase, IBackgroundWorker
    {
        #region Events

        public event EventHandler<RunWorkerCompletedEventArgs>  CompleteEvent;
        public event EventHandler<ProgressChangedEventArgs>     ProgressChangedEvent;

        #endregion

        #region Member

        private readonly object         m_lockObject = new object();

        private BackgroundWorker        m_bwWorker;
        private bool                    m_fWorkerReportsProgress;
        private Action                  m_actionToRunAfterWorkCompleted;

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether this instance is performing a cancel operation
        /// </summary>
        public bool CancellationPending
        {
            get => m_bwWorker.CancellationPending;
        }

        /// <summary>
        /// Gets whether this instance is working or not
        /// </summary>
        public bool IsBusy
        {
            get => m_bwWorker.IsBusy;
        }

        /// <summary>
        /// Sets whether this instance is able to report progress
        /// </summary>
        public bool WorkerReportsProgress
        {
            set
            {
                SetWorkerReportsProgress(m_bwWorker, value);
            }
        }

        #endregion

        #region Construction

        public BackgroundWorkerBase()
            : base()
        {
            m_actionToRunAfterWorkCompleted = null;

            InitWorker();
        }

        #endregion

        #region Destruction
                
        /// <summary>
        /// Destructs this instance
        /// </summary>
        /// <param name="_fDisposing">Indicates whether the garbage collector is in process of disposal</param>
        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed)
            {
                // nothing to do
                return;
            }

            if (_fDisposing)
            {
                // make sure no pending action is run after closing
                m_actionToRunAfterWorkCompleted = null;

                if (m_bwWorker != null)
                {
                    UnregisterEventHandler(m_bwWorker);

                    m_bwWorker.Dispose();
                    m_bwWorker = null;
                }
            }

            // must be performed at last
            base.Dispose(_fDisposing);
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Encapsulated method for initializing worker
        /// </summary>
        private void InitWorker()
        {
            if (m_bwWorker != null)
            {
                return;
            }

            m_bwWorker = new BackgroundWorker();
            m_bwWorker.WorkerSupportsCancellation = true;
            SetWorkerReportsProgress(m_bwWorker, true);

            RegisterEventHandler(m_bwWorker);
        }

        /// <summary>
        /// Encapsulated method for registering event handler
        /// </summary>
        /// <param name="_bwWorker">Background worker for handling the whole process step by step</param>
        private void RegisterEventHandler(BackgroundWorker _bwWorker)
        {
            // make sure to add event handler only once
            UnregisterEventHandler(_bwWorker);

            _bwWorker.ProgressChanged += OnProgressChanged;
            _bwWorker.RunWorkerCompleted += OnRunWorkerCompleted;
        }

        /// <summary>
        /// Encapsulated method for registering event handler of type 'DoWork'
        /// </summary>
        /// <param name="_onDoWork">Method to handle the whole process step by step</param>
        protected void RegisterEventHandlerDoWork(DoWorkEventHandler _onDoWork)
        {
            UnregisterEventHandlerDoWork(_onDoWork);

            m_bwWorker.DoWork += _onDoWork;
        }

        /// <summary>
        /// Encapsulated method for unregistering event handler
        /// </summary>
        /// <param name="_bwWorker">Background worker for handling the whole process step by step</param>
        private void UnregisterEventHandler(BackgroundWorker _bwWorker)
        {
            _bwWorker.ProgressChanged -= OnProgressChanged;
            _bwWorker.RunWorkerCompleted -= OnRunWorkerCompleted;
        }

        /// <summary>
        /// Encapsulated method for unregistering event handler of type 'DoWork'
        /// </summary>
        /// <param name="_onDoWork">Method to handle the whole process step by step</param>
        protected void UnregisterEventHandlerDoWork(DoWorkEventHandler _onDoWork)
        {
            m_bwWorker.DoWork -= _onDoWork;
        }

        /// <summary>
        /// Encapsulated method for setting 'WorkerReportsProgress' feature to worker
        /// </summary>
        /// <param name="_bwWorker">Background worker for handling the whole process step by step</param>
        private void SetWorkerReportsProgress(BackgroundWorker _bwWorker, bool _fWorkerReportsProgress)
        {
            m_fWorkerReportsProgress = _fWorkerReportsProgress;

            m_bwWorker.WorkerReportsProgress = _fWorkerReportsProgress;
        }

        #endregion

        #region IBackgroundWorker

        /// <summary>
        /// Cancels the working process
        /// </summary>
        public void DoCancel()
        {
            m_bwWorker.CancelAsync();
        }

        /// <summary>
        /// Cancels the working process and runs it again after the cancellation has completed.
        /// </summary>
        /// <param name="_oArgument">Data to pass to working process</param>
        public void DoCancelAndRunWorkerAsync(object _oArgument)
        {
            Action action = () =>
            {
                RunWorkerAsync(_oArgument);
            };

            DoCancelAndSetActionToRunAfterWorkCompleted(action);
        }

        /// <summary>
        /// Cancels the working process and set action to run after work is completed
        /// </summary>
        /// <param name="_action">Action to run after completed</param>
        private void DoCancelAndSetActionToRunAfterWorkCompleted(Action _action)
        {
            // run cancellation process
            DoCancel();

            // plan to set a specific value after termination has done
            lock (m_lockObject)
            {
                m_actionToRunAfterWorkCompleted = _action;
            }
        }

        /// <summary>
        /// Cancels the working process, if worker is busy.
        /// </summary>
        public void DoCancelIfIsBusy()
        {
            if (IsBusy)
            {
                DoCancel();
            }
        }

        /// <summary>
        /// Reports progress of the working process
        /// </summary>
        /// <param name="_nPercentProgress">Progress from 0% up to 100%</param>
        /// <param name="_oUserState">Additional data to pass to working process</param>
        public void ReportProgress(int _nPercentProgress, object _oUserState)
        {
            m_bwWorker.ReportProgress(_nPercentProgress, _oUserState);
        }

        /// <summary>
        /// Runs the working process
        /// </summary>
        /// <param name="_oArgument">Data to pass to working process</param>
        public void RunWorkerAsync(object _oArgument)
        {
            m_bwWorker.RunWorkerAsync(_oArgument);
        }

        /// <summary>
        /// Runs the working process or cancels the working process if worker is busy
        /// </summary>
        /// <param name="_oArgument">Data to pass to working process or after cancellation process has stopped </param>
        public void RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(object _oArgument)
        {
            if (IsBusy)
            {
                DoCancelAndRunWorkerAsync(_oArgument);
                return;
            }

            RunWorkerAsync(_oArgument);
        }
                
        /// <summary>
        /// Background worker event handler to report progress
        /// </summary>
        /// <param name="sender">Current sender</param>
        /// <param name="e">Progress event arguments</param>
        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            FireProgressChangedEvent(e);
        }

        /// <summary>
        /// Background worker event handler to report work has completed
        /// </summary>
        /// <param name="sender">Current sender</param>
        /// <param name="e">Run worker completed event arguments</param>
        private void OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            FireCompleteEvent(e);

            CheckAndRunAction();
        }

        /// <summary>
        /// Check and run action
        /// </summary>
        private void CheckAndRunAction()
        {
            // is something in the queue to start another working process?
            lock (m_lockObject)
            {
                if (m_actionToRunAfterWorkCompleted != null)
                {
                    // start new process after progress was cancelled and complete event was called
                    m_actionToRunAfterWorkCompleted();

                    // remove action, which was run
                    m_actionToRunAfterWorkCompleted = null;
                }
            }
        }

        /// <summary>
        /// Encapsulated method for firing 'CompleteEvent'
        /// </summary>
        /// <param name="e">Complete event arguments</param>
        protected void FireCompleteEvent(RunWorkerCompletedEventArgs e)
        {
            CompleteEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Encapsulated method for firing 'ProgressChangedEvent'
        /// </summary>
        /// <param name="e">Progress event arguments</param>
        protected void FireProgressChangedEvent(ProgressChangedEventArgs e)
        {
            ProgressChangedEvent?.Invoke(this, e);
        }

        #endregion
    }
}
