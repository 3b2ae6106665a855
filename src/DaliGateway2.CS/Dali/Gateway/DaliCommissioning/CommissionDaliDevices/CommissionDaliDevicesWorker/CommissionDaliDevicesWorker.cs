/*
 * Runs DALI commissioning on a background worker. DoCommissionDaliDevicesAsync packs its inputs
 * into one args object and passes it to the base worker helper, and OnDoWork reads them back from
 * DoWorkEventArgs. OnDoWork first checks the device's individual address and corrects short
 * addresses of unassigned real devices. It then commissions devices, and after that groups, in the
 * gateway, and updates the ETS project only for a gateway step that returns true. Last, it writes
 * a project device id to the gateway and the database. Progress is logged with a DALI-system
 * prefix, and the DoWork handler is registered on construction and removed on dispose.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.Exceptions;
using Dratalix.Knx.Ets.Sdk.Project;
using Timer = System.Threading.Timer;


namespace Dratalix.CS.DaliGwDca
{
    public partial class CommissionDaliDevicesWorker : BackgroundWorkerBase, ICommissionDaliDevicesWorker, ICanFireDebugMsgEvent
    {
        private const string sLOG_MESSAGE_DO_WORK_CANCELED_BY_USER = "Commissioning daliDevices was cancelled by user";

        /// <summary>
        /// Receives every debug line written by this worker, both through LogDebugMsg and the
        /// start/end traces in OnDoWork.
        /// </summary>
        private ILogger m_log;

        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        public CommissionDaliDevicesWorker(ILogger _log)
        {
            m_log = _log;
            // The DoWork handler must be attached before the first DoCommissionDaliDevicesAsync
            // call, or starting the worker would run nothing.
            InitWorker();
        }
                

        protected override void Dispose(bool _fDisposing)
        {
            // Guards against a second dispose, so the handler is not unregistered twice.
            if (Disposed)
            {
                return;
            }
            if (_fDisposing)
            {
                // A new delegate for the same method on the same instance compares equal to the
                // one built in InitWorker, so it identifies the handler registered there.
                UnregisterEventHandlerDoWork(new DoWorkEventHandler(OnDoWork));
            }

            base.Dispose(_fDisposing);
        }

        private void InitWorker()
        {
            RegisterEventHandlerDoWork(new DoWorkEventHandler(OnDoWork));
        }

        public void DoCommissionDaliDevicesAsync(IDevice _device, IDatabaseManager _databaseManager, EnumDaliSystem _eDaliSystem, bool _fCompatibilityMode, bool _fPartialCommissioning, IDeviceCommunication _deviceCommunication, IDaliAssignmentManager _assignmentManager)
        {
            CommissionDaliDevicesWorkerArgs args = new CommissionDaliDevicesWorkerArgs(_device, _databaseManager, _eDaliSystem, _fCompatibilityMode, _fPartialCommissioning, _deviceCommunication, _assignmentManager);            
            // The args object is the only channel for these values into OnDoWork, which runs on
            // the worker thread.
            RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(args);
        }

        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            // StackFrame().GetMethod() yields this method's own name for the trace line.
            m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

            BackgroundWorker worker = sender as BackgroundWorker;
            
            CommissionDaliDevicesWorkerArgs args = e.Argument as CommissionDaliDevicesWorkerArgs;
            IDevice device = args.Device;
            IDatabaseManager databaseManager = args.DatabaseManager;
            EnumDaliSystem eDaliSystem = args.DaliSystem;            
            IDeviceCommunication deviceCommunication = args.DeviceCommunication;
            IDaliAssignmentManager assignmentManager = args.DaliAssignmentManager;
            
            string sFormat = GetFormatStringWithDaliSystemPrefix("Commission real DALI devices to gateway - ", eDaliSystem);
            LogDebugMsg(sFormat + "Started");

            // The address check runs before any gateway traffic. Its exception leaves DoWork and
            // is reported through the worker's completion instead of reaching the caller of
            // DoCommissionDaliDevicesAsync.
            if (!DeviceCommunication.CheckIndividualAddressOfDevice(device))
            {
                throw (new InvalidIndividualAddressException(device));
            }            
                        
            LogDebugMsg(sFormat + "Do work");
            try
            {
                // New for partial commissioning
                assignmentManager.CorrectShortAddressesOfNotAssignedDaliRealDevices();

                // Cancellation is polled only between steps. A running gateway step gets the
                // worker and event args so it can react on its own.
                if (!worker.CancellationPending)
                {
                    // The ETS project mirrors the gateway only after the gateway step succeeded,
                    // so a false return leaves the project assignments untouched.
                    if (deviceCommunication.DoCommissionDaliDevicesInGateway(worker, e))
                    {                        
                        // Update device assignments in ETS project
                        assignmentManager.DoCommissionDaliDevicesInEtsProject();
                    }
                }

                if (!worker.CancellationPending)
                {
                    // Groups are commissioned after devices, so group commissioning runs on the
                    // device state the first step produced.
                    if (deviceCommunication.DoCommissionDaliGroupsInGateway(worker, e))
                    {
                        // Update group assignments in ETS project
                        assignmentManager.DoCommissionDaliGroupsInEtsProject();
                    }
                }

                LogDebugMsg(sFormat + "Create and write project device ids...");
                // This has no cancellation check and runs even when both gateway steps returned
                // false or were skipped.
                CSDeviceDaliGateway.CreateAndWriteProjectDeviceIdToGatewayAndDatabase(eDaliSystem, databaseManager, deviceCommunication);                
            }
            catch (Exception ex)
            {
                throw (ex);
            }
                       
            LogDebugMsg(sFormat + "Commissioning completed");

            LogDebugMsg(sFormat + "Work done");
            // Set only when every step finished without an exception. The result object carries no
            // data and just marks completion.
            e.Result = new CommissionDevicesWorkerResult();

            LogDebugMsg(sFormat + "Finished");
            m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);            
        }
        #region Debug
        private String GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
        {
            // Uses the enum's numeric value. An enum value of 2 gives "DALI system 2> ".
            return String.Format("DALI system {0}> " , (int)_eDaliSystem);
        }

        private String GetFormatStringWithDaliSystemPrefix(String _sFormat, EnumDaliSystem _eDaliSystem)
        {
            // The prefix goes in front, so "Started" logs as "DALI system 2> Commission real DALI
            // devices to gateway - Started".
            return GetDaliSystemPrefix(_eDaliSystem) + _sFormat;
        }

        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            if (DebugMessageEvent != null) DebugMessageEvent(this, e);
        }

        private void LogDebugMsg(string _sFormat, params Object[] _obj)
        {            
            m_log.Debug(_sFormat, _obj);
            // The text goes to the logger and then to ShowDebugMsg with the same format and
            // arguments.
            ShowDebugMsg(_sFormat, _obj);
        }

        private void ShowDebugMsg(string _sFormat, params Object[] _obj)
        {
        }
        #endregion
    }
}
