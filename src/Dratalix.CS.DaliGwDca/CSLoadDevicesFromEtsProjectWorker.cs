/*
 * Runs the device filtering of CSDevicesCache on a BackgroundWorker thread. The constructor
 * attaches OnDoWork, and DoLoadDevicesFromEtsProjectAsync packs the cache, the list and the
 * filters into a CSLoadDevicesFromEtsProjectWorkerArgs and starts the run. OnDoWork unpacks them
 * and calls back into the cache, passing itself and the event args so that progress reports and
 * cancel checks happen inside the cache's filter loop. The cache is filled from the worker thread,
 * and Dispose detaches OnDoWork before the base class cleans up.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;

using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Project;


namespace Dratalix.CS.DaliGwDca
{
    public class CSLoadDevicesFromEtsProjectWorker : BackgroundWorkerBase, ILoadDevicesFromEtsProjectWorker
    {
        #region Fields

        private ILogger  m_log;
        #endregion Fields

        #region Events
        public event EventHandler<DebugMessageEventArgs>  DebugMessageEvent;
        #endregion Events

        #region Constructor / Destructor

        /// <summary>
        /// OnDoWork is attached here, so the worker can be started as soon as it is constructed.
        /// </summary>
        public CSLoadDevicesFromEtsProjectWorker(ILogger _log)
        {
            m_log  = _log;

            InitWorker();
        }
        #endregion Constructor / Destructor


        #region Implementation of 'DisposableBase'

        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed)
            {
                return;
            }

            if (_fDisposing)
            {
                UnregisterEventHandlerDoWork(OnDoWork);
            }

            base.Dispose(_fDisposing);
        }
        #endregion Implementation of 'DisposableBase'


        #region Public functions
        private void InitWorker()
        {
            RegisterEventHandlerDoWork(OnDoWork);
        }

        /// <summary>
        /// Returns without waiting; OnDoWork later stores a CSLoadDevicesFromEtsProjectWorkerResult
        /// in the DoWorkEventArgs Result.
        /// </summary>
        public void DoLoadDevicesFromEtsProjectAsync(CSDevicesCache _devicesCache, IEnumerable<IDevice> _liDevices, System.Nullable<bool> _fnCheckIndividualAddress, HashSet<ushort> _hsSupportedManufacturerIds = null, Dictionary<ushort, HashSet<ulong>> _dicSupportedHWTypesForManufacturer = null)
        {
            CSLoadDevicesFromEtsProjectWorkerArgs    workerArgs   = new CSLoadDevicesFromEtsProjectWorkerArgs(
                  _devicesCache, _liDevices, _fnCheckIndividualAddress, _hsSupportedManufacturerIds, _dicSupportedHWTypesForManufacturer);

            RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(workerArgs);
        }

        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            // A StackFrame made with no arguments describes the current method, so the start and
            // end log lines carry OnDoWork's name.
            System.Diagnostics.StackFrame frame = new System.Diagnostics.StackFrame();
            m_log.Debug("Function '{0}.{1}(...)' Start", new Object[]
                        {
                            this.GetType().Name,
                            frame.GetMethod().Name,
                        });

            // If the sender is not a BackgroundWorker this is null, and the filter loop then sends
            // no progress to a worker and sees no cancel from it.
            BackgroundWorker                        worker      = sender as BackgroundWorker;

            // The argument is used without a null check, so it must be the object built in
            // DoLoadDevicesFromEtsProjectAsync.
            CSLoadDevicesFromEtsProjectWorkerArgs   workerArgs  = e.Argument as CSLoadDevicesFromEtsProjectWorkerArgs;
            CSDevicesCache                        devicesCache              = workerArgs.DevicesCache;
            IEnumerable<IDevice>                    liDevices                 = workerArgs.Devices;
            System.Nullable<bool>                            fnCheckIndividualAddress  = workerArgs.CheckIndividualAddress;
            HashSet<ushort>                         hsSupportedManufacturerIds = workerArgs.SupportedManufacturerIds;
            Dictionary<ushort, HashSet<ulong>>      dicSupportedHWTypesForManufacturer = workerArgs.SupportedHWTypesForManufacturer;

            bool   fSuccess   = true;
            string sLastError = string.Empty;

            // No progress callback is passed; the worker and the event args carry progress and
            // cancellation instead.
            List<ICSDevice>    liSupportedDevices     = devicesCache.GetAllMatchingDevicesFromDevicesList(
                    liDevices,
                    fnCheckIndividualAddress, hsSupportedManufacturerIds,
                    dicSupportedHWTypesForManufacturer, null,
                    worker, e);

            // With no matches the cache stays empty, and its state stays Unknown as set before the
            // run started.
            if (liSupportedDevices.Count > 0)
            {
                devicesCache.FillDevicesCacheWithDevicesFromList(liSupportedDevices);
            }

            // Every result built here has Success true and an empty error. Devices holds the
            // matched list, which after a cancel holds only the devices matched before the stop.
            e.Result = new CSLoadDevicesFromEtsProjectWorkerResult(fSuccess, liSupportedDevices, sLastError);

            m_log.Debug("Function '{0}.{1}(...)' End", new Object[]
                        {
                            this.GetType().Name,
                            frame.GetMethod().Name,
                        });
        }
        #endregion Public functions

        #region ICanFireDebugMsgEvent implementation

        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }
        #endregion ICanFireDebugMsgEvent implementation
    }

}
