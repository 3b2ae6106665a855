/*
 * Runs operations against a DALI gateway device over device-management connections and reports
 * their progress to listeners through events. A single call opens a connection, connects and
 * checks the device, runs the supplied delegate and disconnects in every case once the connection
 * object exists. A sequence keeps one connection open across several calls, in the order
 * BeginFunctionSequence, CreateGatewayFunctionSequenceAsync, any number of
 * CallGatewayFunctionSequence calls, then EndFunctionSequence. Exceptions from the delegate are
 * wrapped in GatewayFunctionException and other failures pass on unchanged. Each Async variant
 * runs on the thread pool and returns the failure split into function and connection errors
 * instead of throwing.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.Knx.Ets.Sdk.Network;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    public abstract class GatewayFunctionsBase : DisposableBase, IGatewayFunctionsBase
    {
        #region Const / Static

        /// <summary>
        /// These messages are formatted with the running call's or sequence's type and ID as
        /// two-digit hex, so type 10 and ID 255 read as '0A' and 'FF'.
        /// </summary>
        public const string sFORMAT_INVALID_OPERATION_FUNCTION_CALL_ACTIVE = "Incorrect function call. [Function call already active! Type: '{0:X2}'; ID: '{1:X2}']";
        public const string sFORMAT_INVALID_OPERATION_FUNCTION_SEQUENCE_ACTIVE = "Incorrect function call. [Function sequence already active! Type: '{0:X2}'; ID: '{1:X2}']";
        public const string sFORMAT_INVALID_OPERATION_EXPECTED_FUNCTION_SEQUENCE_NOT_ACTIVE = "Incorrect function call. [Function sequence is not active! Type: '{0:X2}'; ID: '{1:X2}']";

        /// <summary>
        /// These messages carry no type or ID because in these cases there may be no call or
        /// sequence object to read them from.
        /// </summary>
        public const string sINVALID_OPERATION_FUNCTION_CALL_NOT_ACTIVE = "Incorrect function call. [Function call is not active!]";
        public const string sINVALID_OPERATION_FUNCTION_SEQUENCE_NOT_ACTIVE = "Incorrect function call. [Function sequence is not active!]";
        public const string sINVALID_OPERATION_FUNCTION_SEQUENCE_PENDING = "Incorrect function call. [Function sequence is pending!]";

        #endregion
        #region Fields

        /// <summary>
        /// Protected so subclasses can use them directly; the constructor rejects null for both,
        /// and this class never reassigns them.
        /// </summary>
        protected ILogger                               m_log;
        protected IDeviceCommunication                  m_deviceCommunication;

        /// <summary>
        /// Copied into every event argument this class raises, so listeners can tell which DALI
        /// system an event belongs to.
        /// </summary>
        private EnumDaliSystem?                         m_eDaliSystem;
        /// <summary>
        /// Non-null exactly while a single function call runs, from BeginFunctionCall to
        /// EndFunctionCall.
        /// </summary>
        private IFunctionCall                           m_functionCall;
        /// <summary>
        /// Set by CreateGatewayFunctionSequenceAsync and cleared by DisposeFunctionSequence; it
        /// holds the open connection that sequence calls use.
        /// </summary>
        private IFunctionSequence                       m_functionSequence;

        /// <summary>
        /// Static, so this flag is shared by every instance of every subclass: a sequence begun on
        /// one instance makes BeginFunctionSequence throw on all of them.
        /// </summary>
        private static bool                             m_fFunctionSequenceIsActive;

        #endregion
        #region Properties

        public EnumDaliSystem? DaliSystem
        {
            get { return m_eDaliSystem; }
            set
            {
                // Only changes the stored value and raises no event; events raised later carry the
                // new value.
                if (m_eDaliSystem != value)
                {
                    m_eDaliSystem = value;
                }
            }
        }

        #region FunctionCall

        public IFunctionCall FunctionCall
        {
            get { return m_functionCall; }
        }

        public bool FunctionCallIsActive
        {
            get { return (m_functionCall != null); }
        }

        #endregion
        #region FunctionSequence

        public IFunctionSequence FunctionSequence
        {
            get { return m_functionSequence; }
        }

        /// <summary>
        /// Reads the shared static flag, so it reports a sequence begun by any instance, not just
        /// this one.
        /// </summary>
        public bool FunctionSequenceIsActive
        {
            get { return m_fFunctionSequenceIsActive; }
        }

        /// <summary>
        /// Pending is the gap after BeginFunctionSequence has set the flag and before a sequence
        /// with its connection has been stored; sequence calls are refused in this state.
        /// </summary>
        public bool FunctionSequenceIsPending
        {
            get { return (this.FunctionSequenceIsActive && m_functionSequence == null); }
        }

        #endregion

        #endregion
        #region Events

        #region FunctionCallIsActiveChanged

        /// <summary>
        /// Raised with true from BeginFunctionCall and with false from EndFunctionCall.
        /// </summary>
        public event EventHandler<FunctionCallIsActiveChangedEventArgs> FunctionCallIsActiveChanged;

        #endregion
        #region FunctionSequenceIsActiveChanged

        /// <summary>
        /// Raised with true from BeginFunctionSequence and with false when a sequence is ended.
        /// </summary>
        public event EventHandler<FunctionSequenceIsActiveChangedEventArgs> FunctionSequenceIsActiveChanged;

        #endregion
        #region  UpdateConnectionState

        /// <summary>
        /// Raised at the start of a call or sequence with the pending flag given to Begin and no
        /// error, and at the end with pending false and any connection error.
        /// </summary>
        public event EventHandler<UpdateConnectionStateEventArgs> UpdateConnectionState;

        #endregion
        #region UpdateGatewayFunctionState ...

        /// <summary>
        /// Raised only at the end of a call or sequence, carrying the function error, or null when
        /// none was reported.
        /// </summary>
        public event EventHandler<UpdateGatewayFunctionStateEventArgs> UpdateGatewayFunctionState;

        #endregion
        #region DebugMessageEvent

        /// <summary>
        /// Raised through FireDebugMessageEvent, which OnDebugMessageEvent also calls.
        /// </summary>
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        #endregion

        #endregion
        #region Constructors, Getter

        /// <summary>
        /// A null DALI system is allowed; a null logger or device communication throws
        /// ArgumentNullException.
        /// </summary>
        public GatewayFunctionsBase(ILogger _log, IDeviceCommunication _deviceCommunication, EnumDaliSystem? _eDaliSystem)
        {
            if (_log == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            }
            if (_deviceCommunication == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_deviceCommunication)));
            }
            // new StackFrame().GetMethod() returns the running method, so the log line names the
            // concrete subclass type and the constructor.
            _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);
            m_log = _log;
            m_deviceCommunication = _deviceCommunication;
            m_eDaliSystem = _eDaliSystem;
            m_functionCall = null;
            m_functionSequence = null;
            // Because the flag is static, this reset applies to every instance, including one
            // whose sequence is still running.
            m_fFunctionSequenceIsActive = false;
            _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        #endregion
        #region Funktions (+, -)
        #region DisposableBase implements ...

        /// <summary>
        /// Returns early once disposed, so repeated calls do nothing here; otherwise it only hands
        /// over to the base class and does not end an open call or sequence itself.
        /// </summary>
        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed)
            {
                return;
            }

            base.Dispose(_fDisposing);
        }

        #endregion

        /// <summary>
        /// Only drops the reference; a single function call holds no connection, so nothing else
        /// needs releasing.
        /// </summary>
        private void DisposeFunctionCall()
        {
            if (m_functionCall != null)
            {
                m_functionCall = null;
            }
        }

        /// <summary>
        /// Disconnects only if the sequence still holds its connection, then drops the sequence, so
        /// FunctionSequence reads null and later sequence calls cannot reach it.
        /// </summary>
        private void DisposeFunctionSequence()
        {
            if (m_functionSequence != null)
            {
                if (m_functionSequence.IsActive)
                {
                    m_functionSequence.Disconnect();
                    this.LogDebugMsg("Disconnect");
                }
                m_functionSequence = null;
            }
        }

        /// <summary>
        /// Marks a single call as running and announces it, passing _fIsPending unchanged to the
        /// connection-state event. Only one call can be active per instance, so a second Begin
        /// before EndFunctionCall throws, naming the running call's type and ID.
        /// </summary>
        protected void BeginFunctionCall(int _nFunctionType, int _nFunctionId, bool _fIsPending = true)
        {
            // already activ ?
            if (this.FunctionCallIsActive)
            {
                throw new InvalidOperationException(String.Format(GatewayFunctionsBase.sFORMAT_INVALID_OPERATION_FUNCTION_CALL_ACTIVE
                    , this.FunctionCall.FunctionType
                    , this.FunctionCall.FunctionId));
            }

            m_functionCall = new FunctionCall(_nFunctionType, _nFunctionId);
            // The events fire after the field is set, so handlers reading FunctionCallIsActive
            // already see true.
            this.FireEventFunctionCallIsActiveChanged(_nFunctionType, _nFunctionId, true);
            this.FireEventUpdateConnectionState(_fIsPending, null);
        }

        /// <summary>
        /// Throws when no call is active; otherwise it announces the end and passes the two errors,
        /// either of which may be null, to the connection-state and gateway-function-state events.
        /// </summary>
        protected void EndFunctionCall(GatewayFunctionException _exFuncError, Exception _exConnectionError)
        {
            // not activ ?
            if (!this.FunctionCallIsActive)
            {
                throw new InvalidOperationException(GatewayFunctionsBase.sINVALID_OPERATION_FUNCTION_CALL_NOT_ACTIVE);
            }

            // The events fire before DisposeFunctionCall because they read the type and ID from
            // FunctionCall, which is null afterwards.
            this.FireEventFunctionCallIsActiveChanged(this.FunctionCall.FunctionType, this.FunctionCall.FunctionId, false);
            this.FireEventUpdateConnectionState(false, _exConnectionError);
            this.FireEventUpdateGatewayFunctionState(_exFuncError);
            // dispose ...
            this.DisposeFunctionCall();
        }

        /// <summary>
        /// Sets only the shared flag; the sequence object and its connection come later from
        /// CreateGatewayFunctionSequenceAsync, and until then the sequence counts as pending.
        /// </summary>
        protected void BeginFunctionSequence(int _nFunctionType, int _nFunctionId, bool _fIsPending = true)
        {
            // already activ ?
            if (this.FunctionSequenceIsActive)
            {
                throw new InvalidOperationException(String.Format(GatewayFunctionsBase.sFORMAT_INVALID_OPERATION_FUNCTION_SEQUENCE_ACTIVE
                    , this.FunctionSequence.FunctionType
                    , this.FunctionSequence.FunctionId));
            }

            // The flag is set before the events fire, so handlers already see the sequence as
            // active.
            m_fFunctionSequenceIsActive = true;
            this.FireEventFunctionSequenceIsActiveChanged(_nFunctionType, _nFunctionId, true);
            this.FireEventUpdateConnectionState(_fIsPending, null);
        }

        /// <summary>
        /// Throws when no sequence is active; otherwise it raises the end events with the stored
        /// type and ID, then disconnects and drops the sequence. A null _errors reports no error.
        /// </summary>
        protected void EndFunctionSequence(CallGatewayFunctionErrors _errors = null)
        {
            // not activ ?
            if (!this.FunctionSequenceIsActive)
            {
                throw new InvalidOperationException(GatewayFunctionsBase.sINVALID_OPERATION_FUNCTION_SEQUENCE_NOT_ACTIVE);
            }

            // Must run before DisposeFunctionSequence, which sets FunctionSequence to null.
            this.EndFunctionSequence(this.FunctionSequence.FunctionType, this.FunctionSequence.FunctionId, _errors);
            // dispose ...
            this.DisposeFunctionSequence();
        }

        /// <summary>
        /// Ends a sequence under the given type and ID without checking or touching the sequence
        /// object, so any open connection is left as it is. Events go out in this order: active
        /// changed to false, gateway function state, then connection state with pending false.
        /// </summary>
        protected void EndFunctionSequence(int _nFunctionType, int _nFunctionId, CallGatewayFunctionErrors _errors)
        {
            m_fFunctionSequenceIsActive = false;
            this.FireEventFunctionSequenceIsActiveChanged(_nFunctionType, _nFunctionId, false);
            GatewayFunctionException exFuncError = null;
            Exception exConnectionError = null;
            if (_errors != null)
            {
                exFuncError = _errors.FuncError;
                exConnectionError = _errors.ConnectionError;
            }
            this.FireEventUpdateGatewayFunctionState(exFuncError);
            this.FireEventUpdateConnectionState(false, exConnectionError);
        }

        /// <summary>
        /// Builds the event argument with the current DALI system and raises the event; the public
        /// overloads let code outside the class raise the same events.
        /// </summary>
        public void FireEventFunctionCallIsActiveChanged(int _nFunctionType, int _nFunctionId, bool _fIsActive)
        {
            var eventArgs = new FunctionCallIsActiveChangedEventArgs(m_eDaliSystem, _nFunctionType, _nFunctionId, _fIsActive);
            FireEventFunctionCallIsActiveChanged(eventArgs);
        }
        protected void FireEventFunctionCallIsActiveChanged(FunctionCallIsActiveChangedEventArgs _eventArgs)
        {
            // Raise the FunctionCallIsActiveChanged event only if there are some listeners installed ...
            if (null != this.FunctionCallIsActiveChanged)
            {
                this.FunctionCallIsActiveChanged(this, _eventArgs);
            }
        }
        public void FireEventFunctionSequenceIsActiveChanged(int _nFunctionType, int _nFunctionId, bool _fIsActive)
        {
            var eventArgs = new FunctionSequenceIsActiveChangedEventArgs(m_eDaliSystem, _nFunctionType, _nFunctionId, _fIsActive);
            FireEventFunctionSequenceIsActiveChanged(eventArgs);
        }
        protected void FireEventFunctionSequenceIsActiveChanged(FunctionSequenceIsActiveChangedEventArgs _eventArgs)
        {
            // Raise the FunctionSequenceIsActiveChanged event only if there are some listeners installed ...
            if (null != this.FunctionSequenceIsActiveChanged)
            {
                this.FunctionSequenceIsActiveChanged(this, _eventArgs);
            }
        }
        /// <summary>
        /// Reports pending as given; the error defaults to none.
        /// </summary>
        public void FireEventUpdateConnectionState(bool _fIsPending, Exception _exError = null)
        {
            var eventArgs = new UpdateConnectionStateEventArgs(m_eDaliSystem, _fIsPending, _exError);
            FireEventUpdateConnectionState(eventArgs);
        }
        protected void FireEventUpdateConnectionState(UpdateConnectionStateEventArgs _eventArgs)
        {
            // Raise the UpdateConnectionState event only if there are some listeners installed ...
            if (null != this.UpdateConnectionState)
            {
                this.UpdateConnectionState(this, _eventArgs);
            }
        }
        /// <summary>
        /// A null error reports that the gateway function finished without error.
        /// </summary>
        public void FireEventUpdateGatewayFunctionState(GatewayFunctionException _exFuncError = null)
        {
            var eventArgs = new UpdateGatewayFunctionStateEventArgs(m_eDaliSystem, _exFuncError);
            FireEventUpdateGatewayFunctionState(eventArgs);
        }
        protected void FireEventUpdateGatewayFunctionState(UpdateGatewayFunctionStateEventArgs _eventArgs)
        {
            // Raise the UpdateGatewayFunctionState event only if there are some listeners installed ...
            if (null != this.UpdateGatewayFunctionState)
            {
                this.UpdateGatewayFunctionState(this, _eventArgs);
            }
        }

        /// <summary> Method encapsulating the execution of some part of device gateway functionality
        /// which doesn't need to be implemented as a part of asynchronous communication mechanism.
        ///
        /// The method handles:
        /// * Gateway Application Layer connection establishment
        /// * its verification against produce variables naming.
        ///
        /// After our execution we close the Gateway connection automatically ...
        /// </summary>
        /// <param name="_action"></param>
        public void CallGatewayFunction(Action<IDeviceManagement> _action)
        {
            // valid arguments ...
            if (_action == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_action)));
            }

            // Unlike the sequence calls, this opens a new connection for every call and closes it
            // again before returning; the device is read once for the error messages below.
            var device = m_deviceCommunication.Device;
            try
            {
                using (var devMgmnt = m_deviceCommunication.CreateDeviceManagement())
                {
                    try
                    {
                        try
                        {
                            // A failure to connect or check the device is not wrapped, so it
                            // reaches the general catch below and is logged as a connection
                            // failure; the Async variant then reports it as ConnectionError.
                            m_deviceCommunication.TryConnectAndCheckDevice(devMgmnt);
                            try
                            {
                                // Gateway function ...
                                this.LogDebugMsg(@"DALI gateway function...");
                                _action(devMgmnt);
                            }
                            catch (Exception exc)
                            {
                                // Any exception from the delegate becomes a
                                // GatewayFunctionException, which is how the Async variant tells
                                // function errors from connection errors.
                                throw new GatewayFunctionException(exc);
                            }
                        }
                        catch (GatewayFunctionException exc)
                        {
                            // Only wrapped delegate failures arrive here; the general catch below
                            // takes everything else from the connect step.
                            this.LogErrorMsg(@"Calling function of DALI gateway {0} failed: {1}", device.Name, exc.Message);
                            throw exc;
                        }
                        catch (Exception exc)
                        {
                            this.LogErrorMsg(@"Connecting DALI gateway {0} {1} failed: {2}", device.IndividualAddressString, device.Name, exc.Message);
                            throw exc;
                        }
                    }
                    finally
                    {
                        // Runs whether the connect, the check or the delegate failed, and before
                        // the using block disposes the connection object.
                        if (devMgmnt != null)
                        {
                            // Disconnecting ...
                            devMgmnt.Disconnect();
                            this.LogDebugMsg("Disconnect");
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Reached by every failure, including one from CreateDeviceManagement, so a
                // failure that passed an inner catch is logged twice; rethrowing the same object
                // keeps its type, which the Async variant relies on.
                this.LogErrorMsg(@"Exception occurred in {0}: {1}", nameof(IDeviceManagement), exc.Message);
                throw exc;
            }
        }
        /// <summary>
        /// Thread function to start synchronous function "CallGatewayFunction" ...
        /// </summary>
        /// <param name="_action"></param>
        /// <returns></returns>
        public Task<CallGatewayFunctionErrors> CallGatewayFunctionAsync(Action<IDeviceManagement> _action)
        {
            // Runs the blocking call on the thread pool and catches its exceptions, so the task
            // completes normally: a GatewayFunctionException becomes FuncError, anything else
            // becomes ConnectionError, and both stay null on success. An ArgumentNullException for
            // a null delegate is therefore reported as ConnectionError.
            return Task.Run(() =>
            {
                GatewayFunctionException exFuncError = null;
                Exception exConnectionError = null;
                try
                {
                    this.CallGatewayFunction(_action);
                }
                catch (GatewayFunctionException exc)
                {
                    exFuncError = exc;
                }
                catch (Exception exc)
                {
                    exConnectionError = exc;
                }
                return new CallGatewayFunctionErrors(exFuncError, exConnectionError);
            });
        }

        /// <summary> Method encapsulating the execution of some part of device gateway functionality
        /// which doesn't need to be implemented as a part of asynchronous communication mechanism.
        ///
        /// The method handles:
        /// * Gateway Application Layer connection establishment
        /// * its verification against produce variables naming.
        ///
        /// After our execution we close the Gateway connection automatically ...
        /// </summary>
        /// <param name="_function"></param>
        public object CallGatewayFunction(Func<IDeviceManagement, object> _function)
        {
            // valid arguments ...
            if (_function == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_function)));
            }

            // Stays null when the function fails, since the exception leaves before the return;
            // the function may also return null itself.
            object response = null;
            var device = m_deviceCommunication.Device;
            try
            {
                using (var devMgmnt = m_deviceCommunication.CreateDeviceManagement())
                {
                    try
                    {
                        try
                        {
                            m_deviceCommunication.TryConnectAndCheckDevice(devMgmnt);
                            try
                            {
                                // Gateway function ...
                                this.LogDebugMsg(@"DALI gateway function...");
                                response = _function(devMgmnt);
                            }
                            catch (Exception exc)
                            {
                                throw new GatewayFunctionException(exc);
                            }
                        }
                        catch (GatewayFunctionException exc)
                        {
                            this.LogErrorMsg(@"Calling function of DALI gateway {0} failed: {1}", device.Name, exc.Message);
                            throw exc;
                        }
                        catch (Exception exc)
                        {
                            this.LogErrorMsg(@"Connecting DALI gateway {0} {1} failed: {2}", device.IndividualAddressString, device.Name, exc.Message);
                            throw exc;
                        }
                    }
                    finally
                    {
                        if (devMgmnt != null)
                        {
                            // Disconnecting ...
                            devMgmnt.Disconnect();
                            this.LogDebugMsg("Disconnect");
                        }
                    }
                }
                // Logged only when the using block was left without an exception.
                this.LogDebugMsg("Stop communication" + Environment.NewLine);
            }
            catch (Exception exc)
            {
                this.LogErrorMsg(@"Exception occurred in {0}: {1}", nameof(IDeviceManagement), exc.Message);
                throw exc;
            }
            // Returns whatever the function returned, null included; failures never reach this
            // line.
            return response;
        }
        /// <summary>
        /// Thread function to start synchronous function "CallGatewayFunction" ...
        /// </summary>
        /// <param name="_function"></param>
        /// <returns></returns>
        public Task<CallGatewayFunctionResult> CallGatewayFunctionAsync(Func<IDeviceManagement, object> _function)
        {
            // Uses the same split as the Action variant; the response stays null on any failure,
            // so CallGatewayFunctionResult.Success is false then.
            return Task.Run(() =>
            {
                object response = null;
                GatewayFunctionException exFuncError = null;
                Exception exConnectionError = null;
                try
                {
                    response = this.CallGatewayFunction(_function);
                }
                catch (GatewayFunctionException exc)
                {
                    exFuncError = exc;
                }
                catch (Exception exc)
                {
                    exConnectionError = exc;
                }
                return new CallGatewayFunctionResult(response, exFuncError, exConnectionError);
            });
        }

        /// <summary>Method encapsulating the execution of some part of device gateway functionality
        /// which doesn't need to be implemented as a part of asynchronous communication mechanism
        /// using already existing connection communication channel.
        ///
        /// After our execution we don't close the Gateway connection automatically, because we expect that
        /// following execution of asynchron KNX gateway function will use the same communication channel ...
        /// </summary>
        /// <param name="_action"></param>
        public void CallGatewayFunctionSequence(Action<IDeviceManagement> _action)
        {
            // sequence not active ?
            if (!this.FunctionSequenceIsActive)
            {
                // Checks run in this order: no sequence at all, then a sequence begun but not yet
                // connected, then a null delegate.
                throw new InvalidOperationException(GatewayFunctionsBase.sINVALID_OPERATION_FUNCTION_SEQUENCE_NOT_ACTIVE);
            }

            if (this.FunctionSequenceIsPending)
            {
                throw new InvalidOperationException(GatewayFunctionsBase.sINVALID_OPERATION_FUNCTION_SEQUENCE_PENDING);
            }

            // valid arguments ...
            if (_action == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_action)));
            }

            var device = m_deviceCommunication.Device;
            try
            {
                // Reuses the sequence's open connection and does not disconnect it afterwards;
                // EndFunctionSequence is what closes it.
                var devMgmnt = this.FunctionSequence.ConnectedDevMgmnt;
                try
                {
                    // Gateway function ...
                    this.LogDebugMsg(@"DALI gateway sequence function...");
                    _action(devMgmnt);
                }
                catch (Exception exc)
                {
                    // Every exception from the delegate is wrapped, so the Async variant reports
                    // any delegate failure in a sequence as FuncError, whatever its cause.
                    throw new GatewayFunctionException(exc);
                }
            }
            catch (GatewayFunctionException exc)
            {
                this.LogErrorMsg(@"Calling sequence function of DALI gateway {0} failed: {1}", device.Name, exc.Message);
                throw exc;
            }
            catch (Exception exc)
            {
                // Only unwrapped exceptions land here, and they come from outside the delegate
                // call, such as reading the sequence's connection.
                this.LogErrorMsg(@"Exception occurred in {0}: {1}", nameof(IDeviceManagement), exc.Message);
                throw exc;
            }

        }
        /// <summary>
        /// Thread function to start synchronous function "CallGatewayFunctionSequence" ...
        /// </summary>
        /// <param name="_action"></param>
        /// <returns></returns>
        public Task<CallGatewayFunctionErrors> CallGatewayFunctionSequenceAsync(Action<IDeviceManagement> _action)
        {
            // A call made while no sequence is active, or while it is still pending, comes back as
            // a ConnectionError holding the InvalidOperationException rather than as a faulted
            // task.
            return Task.Run(() =>
            {
                GatewayFunctionException exFuncError = null;
                Exception exConnectionError = null;
                try
                {
                    this.CallGatewayFunctionSequence(_action);
                }
                catch (GatewayFunctionException exc)
                {
                    exFuncError = exc;
                }
                catch (Exception exc)
                {
                    exConnectionError = exc;
                }
                return new CallGatewayFunctionErrors(exFuncError, exConnectionError);
            });
        }

        /// <summary>Method encapsulating the execution of some part of device gateway functionality
        /// which doesn't need to be implemented as a part of asynchronous communication mechanism
        /// using already existing connection communication channel.
        ///
        /// After our execution we don't close the Gateway connection automatically, because we expect that
        /// following execution of asynchron KNX gateway function will use the same communication channel ...
        /// </summary>
        /// <param name="_function"></param>
        public object CallGatewayFunctionSequence(Func<IDeviceManagement, object> _function)
        {
            // sequence not active ?
            if (!this.FunctionSequenceIsActive)
            {
                throw new InvalidOperationException(GatewayFunctionsBase.sINVALID_OPERATION_FUNCTION_SEQUENCE_NOT_ACTIVE);
            }

            if (this.FunctionSequenceIsPending)
            {
                throw new InvalidOperationException(GatewayFunctionsBase.sINVALID_OPERATION_FUNCTION_SEQUENCE_PENDING);
            }

            // valid arguments ...
            if (_function == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_function)));
            }

            // Stays null when the function throws.
            object response = null;
            var device = m_deviceCommunication.Device;
            try
            {
                var devMgmnt = this.FunctionSequence.ConnectedDevMgmnt;
                try
                {
                    // Gateway function ...
                    this.LogDebugMsg(@"DALI gateway sequence function...");
                    response = _function(devMgmnt);
                }
                catch (Exception exc)
                {
                    throw new GatewayFunctionException(exc);
                }
            }
            catch (GatewayFunctionException exc)
            {
                this.LogErrorMsg(@"Calling sequence function of DALI gateway {0} failed: {1}", device.Name, exc.Message);
                throw exc;
            }
            catch (Exception exc)
            {
                this.LogErrorMsg(@"Exception occurred in {0}: {1}", nameof(IDeviceManagement), exc.Message);
                throw exc;
            }
            // The connection remains open after this return, so the next sequence call can use it.
            return response;
        }
        /// <summary>
        /// Thread function to start synchronous function "CallGatewayFunctionSequence" ...
        /// </summary>
        /// <param name="_function"></param>
        /// <returns></returns>
        public Task<CallGatewayFunctionResult> CallGatewayFunctionSequenceAsync(Func<IDeviceManagement, object> _function)
        {
            // Uses the same split as the other Async variants; a refused call because no sequence
            // is active or it is pending shows up as ConnectionError with a null response.
            return Task.Run(() =>
            {
                object response = null;
                GatewayFunctionException exFuncError = null;
                Exception exConnectionError = null;
                try
                {
                    response = this.CallGatewayFunctionSequence(_function);
                }
                catch (GatewayFunctionException exc)
                {
                    exFuncError = exc;
                }
                catch (Exception exc)
                {
                    exConnectionError = exc;
                }
                return new CallGatewayFunctionResult(response, exFuncError, exConnectionError);
            });
        }

        /// <summary>
        /// Opens and checks a new connection and gives it to a new FunctionSequence, which keeps it
        /// open; this method neither reads nor sets the sequence flags and does not store the
        /// result.
        /// </summary>
        public IFunctionSequence CreateGatewayFunctionSequence(int _nFunctionType, int _nFunctionId)
        {
            var device = m_deviceCommunication.Device;
            IFunctionSequence functionSequence = null;
            try
            {
                // Not in a using block, because on success the connection must outlive this method
                // inside the returned sequence.
                var devMgmnt = m_deviceCommunication.CreateDeviceManagement();
                try
                {
                    m_deviceCommunication.TryConnectAndCheckDevice(devMgmnt);
                    functionSequence = new FunctionSequence(devMgmnt, _nFunctionType, _nFunctionId);
                }
                catch (Exception exc)
                {
                    // On failure nothing else holds the connection, so it is disposed here before
                    // the exception is rethrown.
                    this.LogErrorMsg(@"Connecting DALI gateway {0} {1} failed: {2}", device.IndividualAddressString, device.Name
                        , exc.Message);
                    // Disposing ...
                    devMgmnt.Dispose();
                    throw exc;
                }
            }
            catch (Exception exc)
            {
                // Also catches a failure of CreateDeviceManagement itself, and logs connect
                // failures a second time.
                this.LogErrorMsg(@"Exception occurred in {0}: {1}", nameof(IDeviceManagement), exc.Message);
                throw exc;
            }
            // Non-null whenever this line is reached, since every failure leaves by an exception.
            return functionSequence;
        }
        /// <summary>
        /// Thread function to start synchronous function "CreateGatewayFunctionSequence" ...
        /// </summary>
        /// <param name="_nFunctionType"></param>
        /// <param name="_nFunctionId"></param>
        /// <returns></returns>
        public Task<CallGatewayFunctionErrors> CreateGatewayFunctionSequenceAsync(int _nFunctionType, int _nFunctionId)
        {
            // Stores the new sequence in m_functionSequence from the thread-pool thread, which
            // ends the pending state. Every failure is reported as ConnectionError and FuncError
            // is always null. Sequence calls also need the active flag, which only
            // BeginFunctionSequence sets.
            return Task.Run(() =>
            {
                Exception exConnectionError = null;
                try
                {
                    // On failure the field keeps its previous value, so a sequence that was begun
                    // but never connected stays pending.
                    m_functionSequence = this.CreateGatewayFunctionSequence(_nFunctionType, _nFunctionId);
                }
                catch (Exception exc)
                {
                    exConnectionError = exc;
                }
                return new CallGatewayFunctionErrors(null, exConnectionError);
            });
        }

        protected void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            // Raise the DebugMessageEvent event only if there are some listeners installed ...
            if (null != DebugMessageEvent)
            {
                DebugMessageEvent(this, e);
            }
        }

        #region ILogger implements ...

        /// <summary>
        /// Each log helper writes to the logger and then passes the same format and arguments to
        /// ShowDebugMsg, so a subclass overriding that one method sees debug, warning and error
        /// messages alike.
        /// </summary>
        protected virtual void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            // Log ...
            m_log.Debug(_sFormat, _obj);
            this.ShowDebugMsg(_sFormat, _obj);
        }
        protected virtual void LogErrorMsg(string _sFormat, params object[] _obj)
        {
            // Log ...
            m_log.Error(_sFormat, _obj);

            this.ShowDebugMsg(_sFormat, _obj);
        }
        protected virtual void LogWarningMsg(string _sFormat, params object[] _obj)
        {
            // Log ...
            m_log.Warning(_sFormat, _obj);

            this.ShowDebugMsg(_sFormat, _obj);
        }

        #endregion

        /// <summary>
        /// Has an event-handler signature, so it can be subscribed to another object's event and
        /// pass its debug messages on to this object's listeners.
        /// </summary>
        protected void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            this.FireDebugMessageEvent(e);
        }

        /// <summary>
        /// Subclasses override this to show messages; the log helpers call it after writing to the
        /// logger.
        /// </summary>
        protected virtual void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
            // dummy do nothing ...
        }
        /// <summary>
        /// Passes an empty format with no arguments to ShowDebugMsg.
        /// </summary>
        protected void ShowDebugMsgNewLine()
        {
            this.ShowDebugMsg(string.Empty);
        }

        #endregion
    }
}
