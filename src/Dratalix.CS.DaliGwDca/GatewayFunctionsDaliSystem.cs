using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.Knx.Ets.Sdk.Network;
using EnumFunctionIdRxDim = Dratalix.CS.DaliGwDca.EnumDaliSystemFunctionIdDaliTest;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Implements IGatewayFunctionsDaliSystem on top of GatewayFunctionsBase for a single
    /// EnumDaliSystem fixed at construction. Every gateway access first turns that number into an
    /// interface object id through CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo, and
    /// then reads or writes through that object.
    /// </summary>
    public class GatewayFunctionsDaliSystem : GatewayFunctionsBase, IGatewayFunctionsDaliSystem
    {
        /// <summary>
        /// Number of polls on DaliSystem functions.
        /// </summary>
        private const int nPOLLING_LIMIT = 200;

        /// <summary>
        /// Time between polls on DaliSystem functions.
        /// </summary>
        private const int nPOLLING_INTERVAL_IN_MS = 500;

        /// <summary>
        /// Interval for the blink-state poll. That poll has no count limit and keeps reading once
        /// per second until the gateway stops reporting Active, the token is cancelled or the
        /// object is disposed.
        /// </summary>
        private const int nPOLLING_INTERVAL_BLINK_SELECTED_IN_MS = 1000;

        /// <summary>
        /// {0} receives the poll limit. The text is appended to the running debug message, and the
        /// result is used both for the warning log and for the OperationCanceledException message.
        /// </summary>
        private const string sFORMAT_OPERATION_CANCELED_TO_MANY_POLLS = " - Operation candled. To many polls [{0}].";

        /// <summary>
        /// These fragments are concatenated into log lines; for example, sDEBUG_MSG_READ followed
        /// by this constant gives "Read function property - ..." before the call-specific text.
        /// </summary>
        private const string sDEBUG_MSG_FUNCTION_PROPERTY = " function property - ";

        private const string sDEBUG_MSG_PROPERTY = " property - ";

        /// <summary>
        /// Prefix for the first log line of a read. The read lambdas then reassign their captured
        /// prefix to sDEBUG_MSG_INVOKE before starting the function and to sDEBUG_MSG_READ before
        /// polling.
        /// </summary>
        private const string sDEBUG_MSG_INVOKE_READ = "Invoke/read";

        private const string sDEBUG_MSG_INVOKE = "Invoke";

        private const string sDEBUG_MSG_READ = "Read";

        private const string sDEBUG_MSG_WRITE = "Write";

        #region Other fields

        /// <summary>
        /// Source for cancelling the blink-state poll. It stays null until
        /// ReadSequenceStateOfBlinkSelectedDaliRealDevices creates one, and each start of that poll
        /// replaces it, so CancelRunningTask only ever cancels the most recent poll.
        /// </summary>
        private CancellationTokenSource m_tokenSource;

        #endregion

        #region Properties

        /// <summary>
        /// Hides the base member and returns base.DaliSystem.Value, so the code here works with a
        /// plain EnumDaliSystem; the constructor hands the system number to the base, and this
        /// reads it back.
        /// </summary>
        public new EnumDaliSystem DaliSystem
        {
            get { return base.DaliSystem.Value; }
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Shortcut to the current token. It dereferences m_tokenSource, so it may only be read
        /// once a blink-state poll has been started; CancelRunningTask checks the field for null
        /// before touching it.
        /// </summary>
        private CancellationToken Token
        {
            get { return m_tokenSource.Token; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised by CheckProjectDeviceIds just before it throws InvalidProjectDeviceIdException,
        /// so subscribers learn of the mismatch even though the call itself fails.
        /// </summary>
        public event EventHandler<InvalidProjectDeviceIdDetectedEventArgs> InvalidProjectDeviceIdDetected;

        #endregion

        /// <summary>
        /// Passes logger, communication and system number to the base; the token source is left
        /// unset because no blink poll exists yet.
        /// </summary>
        public GatewayFunctionsDaliSystem(ILogger _log, IDeviceCommunication _deviceCommunication, EnumDaliSystem _eDaliSystem)
            : base(_log, _deviceCommunication, _eDaliSystem)
        {
            // new StackFrame().GetMethod() yields the running method, here the constructor, so the
            // Start and End lines name it without a hard-coded string.
            m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

            m_tokenSource = null;

            m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Stops any blink sequence before commands that must not run alongside it; ResetDaliSystem
        /// and the private SwitchDaliRealDevice await this first. Blinking is the only sequence
        /// handled here.
        /// </summary>
        private async Task CancelActiveFunctionSequence()
        {
            await Task.Run(async () =>
            {
                // Cancel blink selected DALI real devices.
                await CancelActiveFunctionSequenceBlinkSelectedDaliRealDevices();
            });
        }

        private async Task CancelActiveFunctionSequenceBlinkSelectedDaliRealDevices()
        {
            await Task.Run(async () =>
            {
                // Only a blink sequence whose state poll is still running is stopped; otherwise
                // nothing is sent to the gateway.
                if (IsActiveReadSequenceStateOfBlinkSelectedDaliRealDevices() == true)
                {
                    // A null list with Stop makes BlinkSelectedDaliRealDevices treat this as a
                    // later call: it cancels the poll and waits for it, sends a stop with an empty
                    // bit map and then ends the sequence.
                    await BlinkSelectedDaliRealDevices(null, EnumBlink.Stop);
                }
            });
        }

        /// <summary>
        /// Cancel running task.
        /// </summary>
        private void CancelRunningTask()
        {
            // Tolerates a missing source and an already cancelled token, so it may be called any
            // number of times. It only sets the flag; the poll loop sees it in its loop condition
            // at the end of its current pass.
            if (m_tokenSource != null)
            {
                if (Token.IsCancellationRequested == false)
                {
                    m_tokenSource.Cancel();
                }
            }
        }

        /// <summary>
        /// Returns at once on a second call, so base.Dispose runs only once per instance. The poll
        /// loops here test Disposed after each sleep and stop once it reads true.
        /// </summary>
        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed == true)
            {
                return;
            }

            base.Dispose(_fDisposing);
        }

        /// <summary>
        /// Requests cancellation, then waits on a pool thread until the poll has left its loop.
        /// MonitorUntilPollingIsInactive is reached only while IsPollingActive is still true, and
        /// the poll clears that flag in its finally block. Cancelling first lets the poll loop end
        /// at its next check.
        /// </summary>
        private async Task DoCancelReadSequenceStateOfBlinkSelectedDaliRealDevices()
        {
            if (IsActiveReadSequenceStateOfBlinkSelectedDaliRealDevices() == true)
            {
                CancelRunningTask();
            }

            await Task.Run(() =>
            {
                // The state is tested again inside the task, because the poll may already have
                // ended between the cancel request and this point.
                if (IsActiveReadSequenceStateOfBlinkSelectedDaliRealDevices() == true)
                {
                    FunctionSequence.MonitorUntilPollingIsInactive();
                }
            });
        }

        /// <summary>
        /// Invokes the handlers synchronously on the calling thread; with no subscriber nothing
        /// happens.
        /// </summary>
        protected void FireEventInvalidProjectDeviceIdDetected(InvalidProjectDeviceIdDetectedEventArgs _eventArgs)
        {
            InvalidProjectDeviceIdDetected?.Invoke(this, _eventArgs);
        }

        /// <summary>
        /// Builds the event data with this object's DALI system number and both ids, the database
        /// id first and the gateway id second.
        /// </summary>
        protected void FireEventInvalidProjectDeviceIdDetected(ulong _lProjectDeviceIdDatabase, ulong _lProjectDeviceIdGateway)
        {
            var eventArgs = new InvalidProjectDeviceIdDetectedEventArgs(DaliSystem, _lProjectDeviceIdDatabase, _lProjectDeviceIdGateway);
            FireEventInvalidProjectDeviceIdDetected(eventArgs);
        }

        /// <summary>
        /// True only when all three hold: a sequence exists and is active, its state poll is
        /// running, and it is the RxDim blink function. Any other sequence, or a blink sequence
        /// whose poll has already ended, counts as inactive.
        /// </summary>
        private bool IsActiveReadSequenceStateOfBlinkSelectedDaliRealDevices()
        {
            if (FunctionSequence == null)
            {
                return false;
            }

            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.BlinkSelectedDaliRealDevices;
            bool fIsActiveFunctionSequence = FunctionSequence.IsActive;
            bool fIsPollingActiveFunctionSequence = FunctionSequence.IsPollingActive;
            bool fIsBlinkSelectedDaliRealDevices = (FunctionSequence.FunctionType == nFunctionType && FunctionSequence.FunctionId == nFunctionId);

            return fIsActiveFunctionSequence && fIsPollingActiveFunctionSequence && fIsBlinkSelectedDaliRealDevices;
        }

        /// <summary>
        /// Shared brightness read for groups and single devices. The lambda starts the read on the
        /// gateway, then polls every 500 ms until the data carries a state other than Unknown, the
        /// poll budget runs out or the object is disposed. On Complete the data object goes back
        /// through the result; Error and too many polls are thrown from inside the lambda.
        /// </summary>
        private async Task<CallGatewayFunctionResult> ReadDaliChannelBrightness(EnumChannelType _eChannelType, byte _bChannelNumber)
        {
            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.ReadDaliChannelBrightness;
            bool fFireEvent = true;
            // Marks the start of an RxDim function call with this id and raises the start event;
            // the matching EndFunctionCall after the await receives the resulting errors.
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            // The lambda captures this local and reassigns it, so later log lines show the current
            // phase: Invoke/read, then Invoke, then Read.
            string sDebugMessagePrefix = sDEBUG_MSG_INVOKE_READ;
            string sDebugMessage = string.Format(sDEBUG_MSG_FUNCTION_PROPERTY + "Read DALI channel brightness [Channel type: {0}; Number: {1}]", (byte)_eChannelType, _bChannelNumber);

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessagePrefix + sDebugMessage);

                // Resolves the configured DALI system number to the interface object that both the
                // start request and the polls address.
                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                #region Invoke function

                sDebugMessagePrefix = sDEBUG_MSG_INVOKE;
                LogDebugMsg(sDebugMessagePrefix + sDebugMessage);

                // Starts the read on the gateway only; the value arrives later through
                // ReadChannelBrightnessData, which is why the loop below polls.
                CSInterfaceObjectDaliSystem.StartReadChannelBrightness(_devMgmnt, eIntObjectDaliSystem, _eChannelType, _bChannelNumber);

                #endregion

                var eFunctionState = EnumFunctionState.Unknown;

                // nCount counts polls from 1 and is raised after each read, so after k polls it is
                // k+1. The loop runs while nCount is at most 200, so at most 200 polls are made,
                // leaving nCount at 201.
                int nLimit = nPOLLING_LIMIT;
                int nCount = 1;

                ChannelBrightnessData channelBrightnessData = null;

                #region Poll function

                sDebugMessagePrefix = sDEBUG_MSG_READ;

                do
                {
                    // Wait before polling.
                    Thread.Sleep(nPOLLING_INTERVAL_IN_MS);

                    // Break while polling on disposing.
                    if (Disposed == true)
                    {
                        break;
                    }

                    // Poll.
                    channelBrightnessData = CSInterfaceObjectDaliSystem.ReadChannelBrightnessData(_devMgmnt, eIntObjectDaliSystem);

                    // The log line reads RawData[0] to RawData[2], so each poll result must carry
                    // at least three raw bytes; {0:000} pads the poll number, giving e.g. [007].
                    string sDebugMessageExt = string.Format(" - [{0:000}] Response: {1} {2} {3}",
                        nCount,
                        channelBrightnessData.RawData[0],
                        channelBrightnessData.RawData[1],
                        channelBrightnessData.RawData[2]);

                    LogDebugMsg(sDebugMessagePrefix + sDebugMessage + sDebugMessageExt);

                    // Unknown keeps the loop going; Complete or Error ends it.
                    eFunctionState = channelBrightnessData.FunctionState;

                    nCount++;
                } while ((eFunctionState == EnumFunctionState.Unknown) && (nCount <= nLimit) && (Disposed == false));

                #endregion

                // No function state within 'nLimit' polls.
                if (nCount >= nLimit)
                {
                    // After k polls nCount is k+1, so this branch is taken once 199 or more polls
                    // were made; for example k = 199 gives nCount 200, equal to nLimit. A loop
                    // that ended through disposal leaves the state Unknown and, below that count,
                    // falls through both state branches.
                    string sMessage = sDebugMessagePrefix + sDebugMessage + string.Format(sFORMAT_OPERATION_CANCELED_TO_MANY_POLLS, nLimit);
                    LogWarningMsg(sMessage);

                    throw new OperationCanceledException(sMessage);
                }

                // Read data successfully.
                if (eFunctionState == EnumFunctionState.Complete)
                {
                    // Only logs the decoded brightness; the data object itself is what the lambda
                    // returns to the caller.
                    string sMessage = sDebugMessagePrefix + sDebugMessage + string.Format(" - DALI channel brightness: {0}", channelBrightnessData.Brightness);
                    LogDebugMsg(sMessage);
                }

                // Function execution failed.
                else if (eFunctionState == EnumFunctionState.Error)
                {
                    // Error becomes GatewayFunctionReportsErrorException carrying the function
                    // type and id, so the failure can be traced to this RxDim read.
                    string sMessage = sDebugMessagePrefix + sDebugMessage + " - Error occurred while reading DALI channel brightness";
                    LogErrorMsg(sMessage);

                    // Throw exception - Failed to read device data.
                    throw new GatewayFunctionReportsErrorException(nFunctionType, nFunctionId, sMessage);
                }

                // Returns the last polled data; if disposal broke the loop before the first read,
                // this is still null.
                return channelBrightnessData;
            });

            // Closes the call started by BeginFunctionCall with the function and connection errors
            // from the result, then hands the whole result, data included, to the caller.
            EndFunctionCall(result.Errors.FuncError, result.Errors.ConnectionError);

            return result;
        }

        /// <summary>
        /// Same invoke-and-poll sequence as ReadDaliChannelBrightness, with the colour value type
        /// passed to the gateway and a seven-byte response logged on each poll.
        /// </summary>
        private async Task<CallGatewayFunctionResult> ReadDaliChannelColour(EnumChannelType _eChannelType, byte _bChannelNumber, EnumColourType _eColourType)
        {
            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.ReadDaliChannelColour;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            string sDebugMessagePrefix = sDEBUG_MSG_INVOKE_READ;
            // Channel type and colour type are logged as their byte values, not their names.
            string sDebugMessage = string.Format(sDEBUG_MSG_FUNCTION_PROPERTY + "Read DALI channel colour [Channel type: {0}; Number: {1}; Colour value type: {2}]", (byte)_eChannelType, _bChannelNumber, (byte)_eColourType);

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessagePrefix + sDebugMessage);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                #region Invoke function

                sDebugMessagePrefix = sDEBUG_MSG_INVOKE;
                LogDebugMsg(sDebugMessagePrefix + sDebugMessage);

                // The colour type is sent only with the start request; the poll reads
                // ChannelColourData without it.
                CSInterfaceObjectDaliSystem.StartReadChannelColour(_devMgmnt, eIntObjectDaliSystem, _eChannelType, _bChannelNumber, _eColourType);

                #endregion

                var eFunctionState = EnumFunctionState.Unknown;

                int nLimit = nPOLLING_LIMIT;
                int nCount = 1;

                ChannelColourData channelColourData = null;

                #region Poll function

                sDebugMessagePrefix = sDEBUG_MSG_READ;

                do
                {
                    // Wait before polling.
                    Thread.Sleep(nPOLLING_INTERVAL_IN_MS);

                    // Break while polling on disposing.
                    if (Disposed == true)
                    {
                        break;
                    }

                    // Poll.
                    channelColourData = CSInterfaceObjectDaliSystem.ReadChannelColourData(_devMgmnt, eIntObjectDaliSystem);

                    // Needs RawData of at least seven bytes, since indexes 0 to 6 are formatted on
                    // every poll.
                    string sDebugMessageExt = string.Format(" - [{0:000}] Response: {1} {2} {3} {4} {5} {6} {7}",
                        nCount,
                        channelColourData.RawData[0],
                        channelColourData.RawData[1],
                        channelColourData.RawData[2],
                        channelColourData.RawData[3],
                        channelColourData.RawData[4],
                        channelColourData.RawData[5],
                        channelColourData.RawData[6]);

                    LogDebugMsg(sDebugMessagePrefix + sDebugMessage + sDebugMessageExt);

                    eFunctionState = channelColourData.FunctionState;

                    nCount++;
                } while ((eFunctionState == EnumFunctionState.Unknown) && (nCount <= nLimit) && (Disposed == false));

                #endregion

                // No function state within 'nLimit' polls.
                if (nCount >= nLimit)
                {
                    string sMessage = sDebugMessagePrefix + sDebugMessage + string.Format(sFORMAT_OPERATION_CANCELED_TO_MANY_POLLS, nLimit);
                    LogWarningMsg(sMessage);

                    throw new OperationCanceledException(sMessage);
                }

                // Read data successfully.
                if (eFunctionState == EnumFunctionState.Complete)
                {
                    // On success the colour is logged as the hex string of all raw bytes rather
                    // than as decoded components.
                    string sMessage = sDebugMessagePrefix + sDebugMessage + string.Format(" - DALI channel colour: {0}", CSHelper.ConvertByteArrayToHexString(channelColourData.RawData));
                    LogDebugMsg(sMessage);
                }

                // Function execution failed.
                else if (eFunctionState == EnumFunctionState.Error)
                {
                    string sMessage = sDebugMessagePrefix + sDebugMessage + " - Error occurred while reading DALI channel colour";
                    LogErrorMsg(sMessage);

                    // Throw exception - Failed to read device data.
                    throw new GatewayFunctionReportsErrorException(nFunctionType, nFunctionId, sMessage);
                }

                return channelColourData;
            });

            EndFunctionCall(result.Errors.FuncError, result.Errors.ConnectionError);

            return result;
        }

        /// <summary>
        /// Same pattern again for colour temperature; each response must hold at least four raw
        /// bytes, and the decoded ColourTemp is logged on Complete.
        /// </summary>
        private async Task<CallGatewayFunctionResult> ReadDaliChannelColourTemp(EnumChannelType _eChannelType, byte _bChannelNumber)
        {
            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.ReadDaliChannelColourTemp;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            string sDebugMessagePrefix = sDEBUG_MSG_INVOKE_READ;
            string sDebugMessage = string.Format(sDEBUG_MSG_FUNCTION_PROPERTY + "Read DALI channel colour temperature [Channel type: {0}; Number: {1}]", (byte)_eChannelType, _bChannelNumber);

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessagePrefix + sDebugMessage);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                #region Invoke function

                sDebugMessagePrefix = sDEBUG_MSG_INVOKE;
                LogDebugMsg(sDebugMessagePrefix + sDebugMessage);

                CSInterfaceObjectDaliSystem.StartReadChannelColourTemp(_devMgmnt, eIntObjectDaliSystem, _eChannelType, _bChannelNumber);

                #endregion

                var eFunctionState = EnumFunctionState.Unknown;

                int nLimit = nPOLLING_LIMIT;
                int nCount = 1;

                ChannelColourTempData channelColourTempData = null;

                #region Poll function

                sDebugMessagePrefix = sDEBUG_MSG_READ;

                do
                {
                    // Wait before polling.
                    Thread.Sleep(nPOLLING_INTERVAL_IN_MS);

                    // Break while polling on disposing.
                    if (Disposed == true)
                    {
                        break;
                    }

                    // Poll.
                    channelColourTempData = CSInterfaceObjectDaliSystem.ReadChannelColourTempData(_devMgmnt, eIntObjectDaliSystem);

                    string sDebugMessageExt = string.Format(" - [{0:000}] Response: {1} {2} {3} {4}",
                        nCount,
                        channelColourTempData.RawData[0],
                        channelColourTempData.RawData[1],
                        channelColourTempData.RawData[2],
                        channelColourTempData.RawData[3]);

                    LogDebugMsg(sDebugMessagePrefix + sDebugMessage + sDebugMessageExt);

                    eFunctionState = channelColourTempData.FunctionState;

                    nCount++;
                } while ((eFunctionState == EnumFunctionState.Unknown) && (nCount <= nLimit) && (Disposed == false));

                #endregion

                // No function state within 'nLimit' polls.
                if (nCount >= nLimit)
                {
                    string sMessage = sDebugMessagePrefix + sDebugMessage + string.Format(sFORMAT_OPERATION_CANCELED_TO_MANY_POLLS, nLimit);
                    LogWarningMsg(sMessage);

                    throw new OperationCanceledException(sMessage);
                }

                // Read data successfully.
                if (eFunctionState == EnumFunctionState.Complete)
                {
                    string sMessage = sDebugMessagePrefix + sDebugMessage + string.Format(" - DALI channel colour temperature: {0}", channelColourTempData.ColourTemp);
                    LogDebugMsg(sMessage);
                }

                // Function execution failed.
                else if (eFunctionState == EnumFunctionState.Error)
                {
                    string sMessage = sDebugMessagePrefix + sDebugMessage + " - Error occurred while reading DALI channel colour temperature";
                    LogErrorMsg(sMessage);

                    // Throw exception - Failed to read device data.
                    throw new GatewayFunctionReportsErrorException(nFunctionType, nFunctionId, sMessage);
                }

                return channelColourTempData;
            });

            EndFunctionCall(result.Errors.FuncError, result.Errors.ConnectionError);

            return result;
        }

        /// <summary>
        /// Background poll of the blink state, started unawaited by BlinkSelectedDaliRealDevices
        /// once blinking runs. It reads the gateway's blink data every second while the state stays
        /// Active, and ends the function sequence itself when the gateway reports Stopped. It has
        /// no poll limit: only a state change, cancellation through m_tokenSource or disposal ends
        /// it.
        /// </summary>
        private async Task<CallGatewayFunctionResult> ReadSequenceStateOfBlinkSelectedDaliRealDevices()
        {
            // A fresh source is made on each start, so a token cancelled for an earlier poll does
            // not stop this one; it is replaced before the activity check below, even when that
            // check then throws.
            m_tokenSource = new CancellationTokenSource();

            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.BlinkSelectedDaliRealDevices;
            // Refuses to start a second poll while one is still running for the blink function;
            // the base's format string receives the function type and id.
            if (IsActiveReadSequenceStateOfBlinkSelectedDaliRealDevices() == true)
            {
                throw new InvalidOperationException(string.Format(sFORMAT_INVALID_OPERATION_EXPECTED_FUNCTION_SEQUENCE_NOT_ACTIVE, nFunctionType, nFunctionId));
            }

            string sDebugMessagePrefix = sDEBUG_MSG_READ;
            string sDebugMessage = sDEBUG_MSG_FUNCTION_PROPERTY + "Blink selected EVGs";

            // Uses the sequence variant of the gateway call, matching the sequence that
            // BlinkSelectedDaliRealDevices began.
            var result = await CallGatewayFunctionSequenceAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessagePrefix + sDebugMessage);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                // Starts at Unknown; if disposal breaks the loop before any read, it stays Unknown
                // and the end of the lambda logs State unknown.
                var eFunctionState = EnumFunctionStateBlinkSelectedEvgs.Unknown;

                int nCount = 1;

                BlinkSelectedEvgsData blinkSelectedEvgsData = null;

                #region Poll function

                // TaskCanceledException is swallowed, so the code after the loop still marks
                // cancellation and handles the final state.
                try
                {
                    // While this flag is true,
                    // IsActiveReadSequenceStateOfBlinkSelectedDaliRealDevices reports the poll as
                    // running and the cancel helper waits on it; the finally block clears it on
                    // every exit from the loop, including exceptions.
                    FunctionSequence.IsPollingActive = true;

                    do
                    {
                        // Wait before polling.
                        Thread.Sleep(nPOLLING_INTERVAL_BLINK_SELECTED_IN_MS);

                        // Break while polling on disposing.
                        if (Disposed == true)
                        {
                            break;
                        }

                        // Poll.
                        blinkSelectedEvgsData = CSInterfaceObjectDaliSystem.ReadBlinkSelectedEvgsData(_devMgmnt, eIntObjectDaliSystem);

                        // A null read is treated as Stopped, which then ends the sequence below
                        // just as a reported stop would.
                        if (blinkSelectedEvgsData != null)
                        {
                            // Logs the function id followed by RawData[0] to RawData[8], so a
                            // non-null response must carry at least nine bytes.
                            string sDebugMessageExt = string.Format(" - [{0:000}] Response: {1} {2} {3} {4} {5} {6} {7} {8} {9} {10}",
                            nCount,
                            nFunctionId,
                            blinkSelectedEvgsData.RawData[0],
                            blinkSelectedEvgsData.RawData[1],
                            blinkSelectedEvgsData.RawData[2],
                            blinkSelectedEvgsData.RawData[3],
                            blinkSelectedEvgsData.RawData[4],
                            blinkSelectedEvgsData.RawData[5],
                            blinkSelectedEvgsData.RawData[6],
                            blinkSelectedEvgsData.RawData[7],
                            blinkSelectedEvgsData.RawData[8]);

                            LogDebugMsg(sDebugMessagePrefix + sDebugMessage + sDebugMessageExt);

                            eFunctionState = blinkSelectedEvgsData.FunctionState;
                        }
                        else
                        {
                            eFunctionState = EnumFunctionStateBlinkSelectedEvgs.Stopped;
                        }

                        nCount++;

                        // Any state other than Active leaves the loop at once; cancellation is
                        // only checked in the loop condition after this test.
                        if (eFunctionState != EnumFunctionStateBlinkSelectedEvgs.Active)
                        {
                            break;
                        }
                    } while (!Token.IsCancellationRequested && !Disposed);
                }
                catch (TaskCanceledException)
                {
                }
                finally
                {
                    FunctionSequence.IsPollingActive = false;
                }

                // Set states in case of cancelling task.
                if (Token.IsCancellationRequested == true || Disposed == true)
                {
                    // Marks the sequence as cancelled when the token was cancelled or the object
                    // disposed; the state branches below still run afterwards.
                    FunctionSequence.IsCanceled = true;

                    string sMessage = sDebugMessagePrefix + sDebugMessage + " - Operation candled.";
                    LogDebugMsg(sMessage);
                }

                // Read data successfully.
                if (eFunctionState == EnumFunctionStateBlinkSelectedEvgs.Stopped)
                {
                    // Stopped ends the function sequence here with no errors, whether the gateway
                    // reported it or the read returned null.
                    EndFunctionSequence(null);

                    string sMessage = sDebugMessagePrefix + sDebugMessage + " - Stopped";
                    LogDebugMsg(sMessage);
                }

                // Function execution failed.
                else
                {
                    // Any other state, such as Active left by a cancellation or Unknown after
                    // disposal, only logs and leaves the sequence open. In the cancel path,
                    // BlinkSelectedDaliRealDevices continues or ends the sequence after the poll
                    // has stopped.
                    string sMessage = sDebugMessagePrefix + sDebugMessage + " - State unknown";
                    LogDebugMsg(sMessage);
                }

                #endregion Poll function

                return blinkSelectedEvgsData;
            });

            // When the sequence call reports errors, the sequence is ended with them; on success
            // it was already ended by the Stopped branch or is left to the caller.
            if (result.Errors.HasError == true)
            {
                EndFunctionSequence(result.Errors);
            }

            return result;
        }

        /// <summary>
        /// Writes a brightness to a group or single-device channel with one function property
        /// invocation; unlike the reads there is no polling, and only the errors come back.
        /// </summary>
        private async Task<CallGatewayFunctionErrors> SetDaliChannelBrightness(EnumChannelType _eChannelType, byte _bChannelNumber, byte _bBrightness)
        {
            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.SetDaliChannelBrightness;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            string sDebugMessage = string.Format("Invoke function property - Set DALI channel brightness" +
                " [Channel type: {0}; Number: {1}; Brightness: {2}]",
                (byte)_eChannelType, _bChannelNumber, _bBrightness);

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessage);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                // The interface object id is cast to byte for the property access layer, while the
                // CSInterfaceObjectDaliSystem calls take the enum itself.
                CSPropertyAccessDaliSystem.InvokeFunctionPropertySetChannelBrightness(_devMgmnt, (byte)eIntObjectDaliSystem, _eChannelType, _bChannelNumber, _bBrightness);
            });

            // Write calls return CallGatewayFunctionErrors directly, so FuncError and
            // ConnectionError are read from it rather than from result.Errors.
            EndFunctionCall(result.FuncError, result.ConnectionError);

            return result;
        }

        /// <summary>
        /// Sets a colour on a channel. The colour arrives packed in one uint and is split into four
        /// component bytes before sending.
        /// </summary>
        private async Task<CallGatewayFunctionErrors> SetDaliChannelColour(EnumChannelType _eChannelType, byte _bChannelNumber, EnumColourType _eColourType, uint _nColour)
        {
            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.SetDaliChannelColour;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            string sDebugMessage = string.Format("Invoke function property - Set DALI channel colour" +
                " [Channel type: {0}; Number: {1}; Colour value type: {2}; Colour: 0x{3:X8} (0xWWRRGGBB)]",
                (byte)_eChannelType, _bChannelNumber, (byte)_eColourType, _nColour);

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessage);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                // The debug text labels the packed value 0xWWRRGGBB, so by that label 0x10FF8000
                // stands for W 0x10, R 0xFF, G 0x80 and B 0x00.
                var rgbwColour = new RgbwColour(_nColour);

                // Components are passed in R, G, B, W order, which differs from the W-first
                // packing of the input value.
                CSPropertyAccessDaliSystem.InvokeFunctionPropertySetChannelColour(_devMgmnt,
                    (byte)eIntObjectDaliSystem, _eChannelType, _bChannelNumber, _eColourType,
                    rgbwColour.R, rgbwColour.G, rgbwColour.B, rgbwColour.W);
            });

            EndFunctionCall(result.FuncError, result.ConnectionError);

            return result;
        }

        /// <summary>
        /// Sends a colour temperature to a channel; the ushort is passed on unchanged.
        /// </summary>
        private async Task<CallGatewayFunctionErrors> SetDaliChannelColourTemp(EnumChannelType _eChannelType, byte _bChannelNumber, ushort _wColourTemp)
        {
            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.SetDaliChannelColourTemp;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            string sDebugMessage = string.Format("Invoke function property - Set DALI channel colour temperature" +
               " [Channel type: {0}; Number: {1}; ColourTemp: {2}]",
               (byte)_eChannelType, _bChannelNumber, _wColourTemp);

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessage);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                CSPropertyAccessDaliSystem.InvokeFunctionPropertySetChannelColourTemp(_devMgmnt,
                    (byte)eIntObjectDaliSystem, _eChannelType, _bChannelNumber, _wColourTemp);
            });

            EndFunctionCall(result.FuncError, result.ConnectionError);

            return result;
        }

        /// <summary>
        /// Switches a group or single-device channel with one invocation; EnumSwitch is logged by
        /// its name.
        /// </summary>
        private async Task<CallGatewayFunctionErrors> SwitchDaliChannel(EnumChannelType _eChannelType, byte _bChannelNumber, EnumSwitch _eSwitch)
        {
            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.SwitchDaliChannel;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            string sDebugMessage = string.Format("Invoke function property - Switch DALI channel [Channel type: {0}; Number: {1}; Value: {2}]",
                (byte)_eChannelType, _bChannelNumber, _eSwitch.ToString());

            var errors = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessage);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                CSPropertyAccessDaliSystem.InvokeFunctionPropertySwitchChannel(_devMgmnt, (byte)eIntObjectDaliSystem, _eChannelType, _bChannelNumber, _eSwitch);
            });

            EndFunctionCall(errors.FuncError, errors.ConnectionError);

            return errors;
        }

        /// <summary>
        /// Invokes scene activation for the given KNX scene number on this system's interface
        /// object, with no polling afterwards.
        /// </summary>
        private async Task<CallGatewayFunctionErrors> ActivateDaliScene(byte _bKnxSceneNumber)
        {
            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.ActivateDaliScene;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            string sDebugMessage = string.Format("Invoke function property - Activate DALI scene [KNX scene number: {0}]",
                _bKnxSceneNumber);

            var errors = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessage);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                CSPropertyAccessDaliSystem.InvokeFunctionPropertyActivateDaliScene(_devMgmnt, (byte)eIntObjectDaliSystem, _bKnxSceneNumber);
            });

            EndFunctionCall(errors.FuncError, errors.ConnectionError);

            return errors;
        }

        /// <summary>
        /// Invokes the learn-scene function for the given KNX scene number; like activation it is a
        /// single call without polling.
        /// </summary>
        private async Task<CallGatewayFunctionErrors> LearnDaliScene(byte _bKnxSceneNumber)
        {
            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.LearnDaliScene;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            string sDebugMessage = string.Format("Invoke function property - Learn DALI scene [KNX scene number: {0}]",
                _bKnxSceneNumber);

            var errors = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessage);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                CSPropertyAccessDaliSystem.InvokeFunctionPropertyLearnDaliScene(_devMgmnt, (byte)eIntObjectDaliSystem, _bKnxSceneNumber);
            });

            EndFunctionCall(errors.FuncError, errors.ConnectionError);

            return errors;
        }

        /// <summary>
        /// Starts, updates or stops blinking of a set of real devices. The first Start opens a
        /// function sequence, and every later call first stops the running state poll. After the
        /// bit map of short addresses is sent, a non-empty Start keeps the sequence open with a new
        /// state poll, and every other case ends the sequence.
        /// </summary>
        public async Task<CallGatewayFunctionErrors> BlinkSelectedDaliRealDevices(List<IDaliRealDevice> _liDaliRealDevices, EnumBlink _eBlink)
        {
            CallGatewayFunctionErrors result = null;

            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.BlinkSelectedDaliRealDevices;
            bool fFireEvent = true;

            // True only when no sequence is active or pending. Any later call, including a Stop,
            // must first halt the poll that the previous Start launched.
            bool fFirstStartOfFunctionSequence = (FunctionSequenceIsActive == false && FunctionSequenceIsPending == false);

            // Only a first Start creates the sequence; a Start while a sequence runs reuses it and
            // just replaces the selection.
            if (_eBlink == EnumBlink.Start && fFirstStartOfFunctionSequence == true)
            {
                BeginFunctionSequence(nFunctionType, nFunctionId, fFireEvent);

                result = await CreateGatewayFunctionSequenceAsync(nFunctionType, nFunctionId);

                // If the sequence cannot be created, the errors end it straight away and no blink
                // command is sent.
                if (result.HasError == true)
                {
                    EndFunctionSequence(nFunctionType, nFunctionId, result);
                    return result;
                }
            }

            // Cancel read sequence state task.
            if (fFirstStartOfFunctionSequence == false)
            {
                await DoCancelReadSequenceStateOfBlinkSelectedDaliRealDevices();
            }

            fFireEvent = false;
            // The single call inside the sequence is begun with fFireEvent false, so it raises no
            // start event of its own.
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            string sDebugMessage = "Invoke function property - Blink selected EVGs";
            string sDebugMessageExt = string.Format(" [Value: {0}]", _eBlink.ToString());

            if (_eBlink == EnumBlink.Start)
            {
                // A Start with a null or empty list becomes a Stop, so the gateway never gets a
                // start with no device selected; the log text notes that no EVG was chosen.
                if (_liDaliRealDevices == null || _liDaliRealDevices.Count == 0)
                {
                    _eBlink = EnumBlink.Stop;
                    sDebugMessageExt = string.Format(" - No EVG selected [Value: {0}]", _eBlink.ToString());
                }
            }

            result = await CallGatewayFunctionSequenceAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessage + sDebugMessageExt);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                // Each selected device sets the bit at its short address minus one; for example,
                // short address 1 sets bit 0 and 5 sets bit 4, and a duplicate sets the same bit
                // again. With a null list the map stays empty.
                var bitArray = new BitArrayExtended();
                if (_liDaliRealDevices != null)
                {
                    foreach (var daliRealDevice in _liDaliRealDevices)
                    {
                        uint nIndex = (uint)daliRealDevice.ShortAddress - 1;
                        bitArray.SetBit(nIndex);
                    }
                }

                CSPropertyAccessDaliSystem.InvokeFunctionPropertyBlinkSelectedEvgs(_devMgmnt, (byte)eIntObjectDaliSystem, bitArray, _eBlink);
            });

            // Ends only the single call; the sequence itself is kept running or ended by the
            // branch below.
            EndFunctionCall(result.FuncError, result.ConnectionError);

            // _eBlink was already changed to Stop for an empty list, so this holds only for a
            // non-Stop value with at least one device.
            if (_eBlink != EnumBlink.Stop && _liDaliRealDevices != null && _liDaliRealDevices.Count > 0)
            {
                // Not awaited: the poll runs on in the background, and this method returns the
                // invoke errors at once.
                ReadSequenceStateOfBlinkSelectedDaliRealDevices();
            }
            else
            {
                // Stop, and a Start turned into Stop, close the sequence with the invoke errors.
                EndFunctionSequence(result);
            }

            return result;
        }

        /// <summary>
        /// After the null check, reads the group's brightness as channel type DaliGroup with the
        /// instance number as the channel number.
        /// </summary>
        public async Task<CallGatewayFunctionResult> ReadDaliGroupBrightness(IDaliGroup _daliGroup)
        {
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliGroup"));
            }

            EnumChannelType eChannelType = EnumChannelType.DaliGroup;
            // Convert.ToByte throws instead of wrapping when the instance number does not fit in a
            // byte, so group numbers have to lie within 0 to 255.
            byte bChannelNumber = Convert.ToByte(_daliGroup.InstanceNumber);

            return await ReadDaliChannelBrightness(eChannelType, bChannelNumber);
        }

        /// <summary>
        /// Group colour read: same channel mapping as the brightness read, with the colour type
        /// passed through.
        /// </summary>
        public async Task<CallGatewayFunctionResult> ReadDaliGroupColour(IDaliGroup _daliGroup, EnumColourType _eColourType)
        {
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliGroup"));
            }

            EnumChannelType eChannelType = EnumChannelType.DaliGroup;
            byte bChannelNumber = Convert.ToByte(_daliGroup.InstanceNumber);

            return await ReadDaliChannelColour(eChannelType, bChannelNumber, _eColourType);
        }

        /// <summary>
        /// Group colour temperature read through the shared channel helper.
        /// </summary>
        public async Task<CallGatewayFunctionResult> ReadDaliGroupColourTemp(IDaliGroup _daliGroup)
        {
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliGroup"));
            }

            EnumChannelType eChannelType = EnumChannelType.DaliGroup;
            byte bChannelNumber = Convert.ToByte(_daliGroup.InstanceNumber);

            return await ReadDaliChannelColourTemp(eChannelType, bChannelNumber);
        }

        /// <summary>
        /// Reads one real device's brightness with its own start-and-poll pair keyed by the EVG
        /// number, which is the device's short address; the channel helpers are not used here.
        /// </summary>
        public async Task<CallGatewayFunctionResult> ReadDaliRealDeviceBrightness(IDaliRealDevice _daliRealDevice)
        {
            if (_daliRealDevice == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliRealDevice"));
            }

            byte bEvgNumber = _daliRealDevice.ShortAddress;

            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.ReadDaliRealDeviceBrightness;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            string sDebugMessagePrefix = sDEBUG_MSG_INVOKE_READ;
            string sDebugMessage = string.Format(sDEBUG_MSG_FUNCTION_PROPERTY + "Read DALI EVG brightness [EVG number: {0}]", bEvgNumber);

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessagePrefix + sDebugMessage);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                #region Invoke function

                sDebugMessagePrefix = sDEBUG_MSG_INVOKE;
                LogDebugMsg(sDebugMessagePrefix + sDebugMessage);

                CSInterfaceObjectDaliSystem.StartReadEvgBrightness(_devMgmnt, eIntObjectDaliSystem, bEvgNumber);

                #endregion

                var eFunctionState = EnumFunctionState.Unknown;

                int nLimit = nPOLLING_LIMIT;
                int nCount = 1;

                EvgBrightnessData evgBrightnessData = null;

                #region Poll function

                sDebugMessagePrefix = sDEBUG_MSG_READ;

                do
                {
                    // Wait before polling.
                    Thread.Sleep(nPOLLING_INTERVAL_IN_MS);

                    // Break while polling on disposing.
                    if (Disposed == true)
                    {
                        break;
                    }

                    // Poll.
                    evgBrightnessData = CSInterfaceObjectDaliSystem.ReadEvgBrightnessData(_devMgmnt, eIntObjectDaliSystem);

                    // Three raw bytes per response are logged, as in the channel brightness read.
                    string sDebugMessageExt = string.Format(" - [{0:000}] Response: {1} {2} {3}",
                        nCount,
                        evgBrightnessData.RawData[0],
                        evgBrightnessData.RawData[1],
                        evgBrightnessData.RawData[2]);

                    LogDebugMsg(sDebugMessagePrefix + sDebugMessage + sDebugMessageExt);

                    eFunctionState = evgBrightnessData.FunctionState;

                    nCount++;
                } while ((eFunctionState == EnumFunctionState.Unknown) && (nCount <= nLimit) && (Disposed == false));

                #endregion

                // No function state within 'nLimit' polls.
                if (nCount >= nLimit)
                {
                    string sMessage = sDebugMessagePrefix + sDebugMessage + string.Format(sFORMAT_OPERATION_CANCELED_TO_MANY_POLLS, nLimit);
                    LogWarningMsg(sMessage);

                    throw new OperationCanceledException(sMessage);
                }

                // Read data successfully.
                if (eFunctionState == EnumFunctionState.Complete)
                {
                    string sMessage = sDebugMessagePrefix + sDebugMessage + string.Format(" - DALI EVG brightness: {0}", evgBrightnessData.Brightness);
                    LogDebugMsg(sMessage);
                }

                // Function execution failed.
                else if (eFunctionState == EnumFunctionState.Error)
                {
                    string sMessage = sDebugMessagePrefix + sDebugMessage + " - Error occurred while reading DALI EVG brightness";
                    LogErrorMsg(sMessage);

                    // Throw exception - Failed to read device data.
                    throw new GatewayFunctionReportsErrorException(nFunctionType, nFunctionId, sMessage);
                }

                return evgBrightnessData;
            });

            EndFunctionCall(result.Errors.FuncError, result.Errors.ConnectionError);

            return result;
        }

        /// <summary>
        /// Colour read for one real device: the colour type goes with the start request, and seven
        /// raw bytes are logged per poll.
        /// </summary>
        public async Task<CallGatewayFunctionResult> ReadDaliRealDeviceColour(IDaliRealDevice _daliRealDevice, EnumColourType _eColourType)
        {
            if (_daliRealDevice == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliRealDevice"));
            }

            byte bEvgNumber = _daliRealDevice.ShortAddress;

            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.ReadDaliRealDeviceColour;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            string sDebugMessagePrefix = sDEBUG_MSG_INVOKE_READ;
            string sDebugMessage = string.Format(sDEBUG_MSG_FUNCTION_PROPERTY + "Read DALI EVG colour [EVG number: {0}; Colour value type: {1}]", bEvgNumber, (byte)_eColourType);

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessagePrefix + sDebugMessage);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                #region Invoke function

                sDebugMessagePrefix = sDEBUG_MSG_INVOKE;
                LogDebugMsg(sDebugMessagePrefix + sDebugMessage);

                CSInterfaceObjectDaliSystem.StartReadEvgColour(_devMgmnt, eIntObjectDaliSystem, bEvgNumber, _eColourType);

                #endregion

                var eFunctionState = EnumFunctionState.Unknown;

                int nLimit = nPOLLING_LIMIT;
                int nCount = 1;

                EvgColourData evgColourData = null;

                #region Poll function

                sDebugMessagePrefix = sDEBUG_MSG_READ;

                do
                {
                    // Wait before polling.
                    Thread.Sleep(nPOLLING_INTERVAL_IN_MS);

                    // Break while polling on disposing.
                    if (Disposed == true)
                    {
                        break;
                    }

                    // Poll.
                    evgColourData = CSInterfaceObjectDaliSystem.ReadEvgColourData(_devMgmnt, eIntObjectDaliSystem);

                    string sDebugMessageExt = string.Format(" - [{0:000}] Response: {1} {2} {3} {4} {5} {6} {7}",
                        nCount,
                        evgColourData.RawData[0],
                        evgColourData.RawData[1],
                        evgColourData.RawData[2],
                        evgColourData.RawData[3],
                        evgColourData.RawData[4],
                        evgColourData.RawData[5],
                        evgColourData.RawData[6]);

                    LogDebugMsg(sDebugMessagePrefix + sDebugMessage + sDebugMessageExt);

                    eFunctionState = evgColourData.FunctionState;

                    nCount++;
                } while ((eFunctionState == EnumFunctionState.Unknown) && (nCount <= nLimit) && (Disposed == false));

                #endregion

                // No function state within 'nLimit' polls.
                if (nCount >= nLimit)
                {
                    string sMessage = sDebugMessagePrefix + sDebugMessage + string.Format(sFORMAT_OPERATION_CANCELED_TO_MANY_POLLS, nLimit);
                    LogWarningMsg(sMessage);

                    throw new OperationCanceledException(sMessage);
                }

                // Read data successfully.
                if (eFunctionState == EnumFunctionState.Complete)
                {
                    string sMessage = sDebugMessagePrefix + sDebugMessage + string.Format(" - DALI EVG colour: {0}", CSHelper.ConvertByteArrayToHexString(evgColourData.RawData));
                    LogDebugMsg(sMessage);
                }

                // Function execution failed.
                else if (eFunctionState == EnumFunctionState.Error)
                {
                    string sMessage = sDebugMessagePrefix + sDebugMessage + " - Error occurred while reading DALI EVG colour";
                    LogErrorMsg(sMessage);

                    // Throw exception - Failed to read device data.
                    throw new GatewayFunctionReportsErrorException(nFunctionType, nFunctionId, sMessage);
                }

                return evgColourData;
            });

            EndFunctionCall(result.Errors.FuncError, result.Errors.ConnectionError);

            return result;
        }

        /// <summary>
        /// Colour temperature read for one real device, polled like the others with a four-byte
        /// response.
        /// </summary>
        public async Task<CallGatewayFunctionResult> ReadDaliRealDeviceColourTemp(IDaliRealDevice _daliRealDevice)
        {
            if (_daliRealDevice == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliRealDevice"));
            }

            byte bEvgNumber = _daliRealDevice.ShortAddress;

            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.ReadDaliRealDeviceColourTemp;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            string sDebugMessagePrefix = sDEBUG_MSG_INVOKE_READ;
            string sDebugMessage = string.Format(sDEBUG_MSG_FUNCTION_PROPERTY + "Read DALI EVG colour temperature [EVG number: {0}]", bEvgNumber);

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessagePrefix + sDebugMessage);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                #region Invoke function

                sDebugMessagePrefix = sDEBUG_MSG_INVOKE;
                LogDebugMsg(sDebugMessagePrefix + sDebugMessage);

                CSInterfaceObjectDaliSystem.StartReadEvgColourTemp(_devMgmnt, eIntObjectDaliSystem, bEvgNumber);

                #endregion

                var eFunctionState = EnumFunctionState.Unknown;

                int nLimit = nPOLLING_LIMIT;
                int nCount = 1;

                EvgColourTempData evgColourTempData = null;

                #region Poll function

                sDebugMessagePrefix = sDEBUG_MSG_READ;

                do
                {
                    // Wait before polling.
                    Thread.Sleep(nPOLLING_INTERVAL_IN_MS);

                    // Break while polling on disposing.
                    if (Disposed == true)
                    {
                        break;
                    }

                    // Poll.
                    evgColourTempData = CSInterfaceObjectDaliSystem.ReadEvgColourTempData(_devMgmnt, eIntObjectDaliSystem);

                    string sDebugMessageExt = string.Format(" - [{0:000}] Response: {1} {2} {3} {4}",
                        nCount,
                        evgColourTempData.RawData[0],
                        evgColourTempData.RawData[1],
                        evgColourTempData.RawData[2],
                        evgColourTempData.RawData[3]);

                    LogDebugMsg(sDebugMessagePrefix + sDebugMessage + sDebugMessageExt);

                    eFunctionState = evgColourTempData.FunctionState;

                    nCount++;
                } while ((eFunctionState == EnumFunctionState.Unknown) && (nCount <= nLimit) && (Disposed == false));

                #endregion

                // No function state within 'nLimit' polls.
                if (nCount >= nLimit)
                {
                    string sMessage = sDebugMessagePrefix + sDebugMessage + string.Format(sFORMAT_OPERATION_CANCELED_TO_MANY_POLLS, nLimit);
                    LogWarningMsg(sMessage);

                    throw new OperationCanceledException(sMessage);
                }

                // Read data successfully.
                if (eFunctionState == EnumFunctionState.Complete)
                {
                    string sMessage = sDebugMessagePrefix + sDebugMessage + string.Format(" - DALI EVG colour temperature: {0}", evgColourTempData.ColourTemp);
                    LogDebugMsg(sMessage);
                }

                // Function execution failed.
                else if (eFunctionState == EnumFunctionState.Error)
                {
                    string sMessage = sDebugMessagePrefix + sDebugMessage + " - Error occurred while reading DALI EVG colour temperature";
                    LogErrorMsg(sMessage);

                    // Throw exception - Failed to read device data.
                    throw new GatewayFunctionReportsErrorException(nFunctionType, nFunctionId, sMessage);
                }

                return evgColourTempData;
            });

            EndFunctionCall(result.Errors.FuncError, result.Errors.ConnectionError);

            return result;
        }

        /// <summary>
        /// Reads the state of one real device. On Complete it logs evgStateData.State, and these
        /// final log lines carry no Invoke/Read prefix.
        /// </summary>
        public async Task<CallGatewayFunctionResult> ReadDaliRealDeviceState(IDaliRealDevice _daliRealDevice)
        {
            if (_daliRealDevice == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliRealDevice"));
            }

            byte bEvgNumber = _daliRealDevice.ShortAddress;

            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.ReadDaliRealDeviceState;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            string sDebugMessagePrefix = sDEBUG_MSG_INVOKE_READ;
            string sDebugMessage = string.Format(sDEBUG_MSG_FUNCTION_PROPERTY + "Read DALI EVG state [EVG number: {0}]", bEvgNumber);

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessagePrefix + sDebugMessage);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                #region Invoke function

                sDebugMessagePrefix = sDEBUG_MSG_INVOKE;
                LogDebugMsg(sDebugMessagePrefix + sDebugMessage);

                CSInterfaceObjectDaliSystem.StartReadEvgState(_devMgmnt, eIntObjectDaliSystem, bEvgNumber);

                #endregion

                var eFunctionState = EnumFunctionState.Unknown;

                int nLimit = nPOLLING_LIMIT;
                int nCount = 1;

                EvgStateData evgStateData = null;

                #region Poll function

                sDebugMessagePrefix = sDEBUG_MSG_READ;

                do
                {
                    // Wait before polling.
                    Thread.Sleep(nPOLLING_INTERVAL_IN_MS);

                    // Break while polling on disposing.
                    if (Disposed == true)
                    {
                        break;
                    }

                    // Poll.
                    evgStateData = CSInterfaceObjectDaliSystem.ReadEvgStateData(_devMgmnt, eIntObjectDaliSystem);

                    string sDebugMessageExt = string.Format(" - [{0:000}] Response: {1} {2} {3}",
                        nCount,
                        evgStateData.RawData[0],
                        evgStateData.RawData[1],
                        evgStateData.RawData[2]);

                    LogDebugMsg(sDebugMessagePrefix + sDebugMessage + sDebugMessageExt);

                    eFunctionState = evgStateData.FunctionState;

                    nCount++;
                } while ((eFunctionState == EnumFunctionState.Unknown) && (nCount <= nLimit) && (Disposed == false));

                #endregion

                // No function state within 'nLimit' polls.
                if (nCount >= nLimit)
                {
                    string sMessage = sDebugMessage + string.Format(sFORMAT_OPERATION_CANCELED_TO_MANY_POLLS, nLimit);
                    LogWarningMsg(sMessage);

                    throw new OperationCanceledException(sMessage);
                }

                // Read data successfully.
                if (eFunctionState == EnumFunctionState.Complete)
                {
                    string sMessage = sDebugMessage + string.Format(" - EVG state: {0}", evgStateData.State);
                    LogDebugMsg(sMessage);
                }

                // Function execution failed.
                else if (eFunctionState == EnumFunctionState.Error)
                {
                    string sMessage = sDebugMessage + " - Error occurred while reading DALI EVG state";
                    LogErrorMsg(sMessage);

                    // Throw exception - Failed to read device data.
                    throw new GatewayFunctionReportsErrorException(nFunctionType, nFunctionId, sMessage);
                }

                return evgStateData;
            });

            EndFunctionCall(result.Errors.FuncError, result.Errors.ConnectionError);

            return result;
        }

        /// <summary>
        /// Single devices use the channel path with channel type DaliSingleDevice and their
        /// instance number.
        /// </summary>
        public async Task<CallGatewayFunctionResult> ReadDaliSingleDeviceBrightness(IDaliSingleDevice _daliSingleDevice)
        {
            if (_daliSingleDevice == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliSingleDevice"));
            }

            EnumChannelType eChannelType = EnumChannelType.DaliSingleDevice;
            // The same byte conversion rule applies as for groups: instance numbers above 255
            // throw.
            byte bChannelNumber = Convert.ToByte(_daliSingleDevice.InstanceNumber);

            return await ReadDaliChannelBrightness(eChannelType, bChannelNumber);
        }

        public async Task<CallGatewayFunctionResult> ReadDaliSingleDeviceColour(IDaliSingleDevice _daliSingleDevice, EnumColourType _eColourType)
        {
            if (_daliSingleDevice == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliSingleDevice"));
            }

            EnumChannelType eChannelType = EnumChannelType.DaliSingleDevice;
            byte bChannelNumber = Convert.ToByte(_daliSingleDevice.InstanceNumber);

            return await ReadDaliChannelColour(eChannelType, bChannelNumber, _eColourType);
        }

        public async Task<CallGatewayFunctionResult> ReadDaliSingleDeviceColourTemp(IDaliSingleDevice _daliSingleDevice)
        {
            if (_daliSingleDevice == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliSingleDevice"));
            }

            EnumChannelType eChannelType = EnumChannelType.DaliSingleDevice;
            byte bChannelNumber = Convert.ToByte(_daliSingleDevice.InstanceNumber);

            return await ReadDaliChannelColourTemp(eChannelType, bChannelNumber);
        }

        /// <summary>
        /// Resets the DALI system. Any blink sequence is stopped first. Inside the gateway call the
        /// system must be idle and the commissioning lock granted before the reset starts, and the
        /// lock is released in finally once it was obtained. The last FunctionStateData polled is
        /// returned in the result.
        /// </summary>
        public async Task<CallGatewayFunctionResult> ResetDaliSystem()
        {
            await CancelActiveFunctionSequence();

            // Uses the DaliCommissioning function type, not RxDim like the light commands.
            int nFunctionType = (int)EnumGatewayFunctionType.DaliSystemDaliCommissioning;
            int nFunctionId = (int)EnumDaliSystemFunctionIdDaliCommissioning.DaliReset;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                string sDebugMessage = "Invoke function property - Reset DALI system";
                LogDebugMsg(sDebugMessage);

                // Stays false until RequestLock succeeds, so the finally block releases only a
                // lock that this call holds.
                bool fLockState = false;

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                FunctionStateData functionStateData = null;
                try
                {
                    // Stop operation if DALI commissioning is not idle.
                    if (IsIdle(_devMgmnt) == false)
                    {
                        // Tested before the lock is requested, so a busy system fails without
                        // touching the lock.
                        throw new InvalidOperationException(string.Format("Incorrect function call. [DALI system {0} is not idle]", (int)DaliSystem));
                    }

                    // Request lock state.
                    fLockState = RequestLock(_devMgmnt);

                    // Stop operation if access wasn't granted on the DALI system.
                    if (fLockState != true)
                    {
                        // RequestLock returns false rather than throwing when its poll ends on a
                        // state other than Active or Error; that case is reported here.
                        throw new InvalidOperationException(string.Format("Incorrect function call. [Couldn't get lock for DALI system {0}]", (int)DaliSystem));
                    }

                    #region Invoke function

                    // The reset is only started once the lock is held.
                    CSInterfaceObjectDaliSystem.StartResetDaliSystem(_devMgmnt, eIntObjectDaliSystem);

                    #endregion

                    var eFunctionState = EnumFunctionState.Unknown;

                    int nLimit = nPOLLING_LIMIT;
                    int nCount = 1;

                    #region Poll function

                    do
                    {
                        // Wait before polling.
                        Thread.Sleep(nPOLLING_INTERVAL_IN_MS);

                        // Break while polling on disposing.
                        if (Disposed == true)
                        {
                            break;
                        }

                        // Poll.
                        functionStateData = CSInterfaceObjectDaliSystem.GetResetDaliSystemData(_devMgmnt, eIntObjectDaliSystem);

                        string sDebugMessageExt = string.Format(" - [{0:000}] Response: {1} {2} {3} {4}",
                            nCount,
                            functionStateData.RawData[0],
                            functionStateData.RawData[1],
                            functionStateData.RawData[2],
                            functionStateData.RawData[3]);

                        LogDebugMsg(sDebugMessage + sDebugMessageExt);

                        // Invalid responses leave the state Unknown, so the loop keeps polling
                        // until a valid one arrives, the limit is reached or the object is
                        // disposed.
                        if (functionStateData.IsValid == true)
                        {
                            eFunctionState = functionStateData.FunctionState;
                        }

                        nCount++;
                    } while ((eFunctionState == EnumFunctionState.Unknown) && (nCount <= nLimit) && (Disposed == false));

                    #endregion

                    // No function state within 'nLimit' polls.
                    if (nCount >= nLimit)
                    {
                        // Same counter rule as in the reads: 199 or more polls end here with
                        // OperationCanceledException, and the finally block still releases the
                        // lock.
                        string sMessage = sDebugMessage + string.Format(sFORMAT_OPERATION_CANCELED_TO_MANY_POLLS, nLimit);
                        LogWarningMsg(sMessage);

                        throw new OperationCanceledException(sMessage);
                    }

                    // Function execution completed.
                    if (eFunctionState == EnumFunctionState.Complete)
                    {
                        string sMessage = sDebugMessage + " - Reset DALI system completed";
                        LogDebugMsg(sMessage);
                    }

                    // Function execution failed.
                    else if (eFunctionState == EnumFunctionState.Error)
                    {
                        string sMessage = sDebugMessage + " - Error occurred while resetting DALI system";
                        LogErrorMsg(sMessage);

                        // Throw exception - Failed to reset DALI system.
                        throw new GatewayFunctionReportsErrorException(nFunctionType, nFunctionId, sMessage);
                    }
                }
                finally
                {
                    // Runs on every exit from the try block, including the throws above, whenever
                    // the lock was obtained.
                    if (fLockState == true)
                    {
                        ReleaseLock(_devMgmnt);
                    }
                }

                // Null when disposal stopped the loop before the first read; otherwise the last
                // polled data.
                return functionStateData;
            });

            EndFunctionCall(result.Errors.FuncError, result.Errors.ConnectionError);

            return result;
        }

        /// <summary>
        /// Group brightness write routed to the channel helper with channel type DaliGroup.
        /// </summary>
        public async Task<CallGatewayFunctionErrors> SetDaliGroupBrightness(IDaliGroup _daliGroup, byte _bBrightness)
        {
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliGroup"));
            }

            EnumChannelType eChannelType = EnumChannelType.DaliGroup;
            byte bChannelNumber = Convert.ToByte(_daliGroup.InstanceNumber);

            return await SetDaliChannelBrightness(eChannelType, bChannelNumber, _bBrightness);
        }

        /// <summary>
        /// Group colour write; the packed colour is split later in SetDaliChannelColour.
        /// </summary>
        public async Task<CallGatewayFunctionErrors> SetDaliGroupColour(IDaliGroup _daliGroup, EnumColourType _eColourType, uint _nColour)
        {
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliGroup"));
            }

            EnumChannelType eChannelType = EnumChannelType.DaliGroup;
            byte bChannelNumber = Convert.ToByte(_daliGroup.InstanceNumber);

            return await SetDaliChannelColour(eChannelType, bChannelNumber, _eColourType, _nColour);
        }

        public async Task<CallGatewayFunctionErrors> SetDaliGroupColourTemp(IDaliGroup _daliGroup, ushort _wColourTemp)
        {
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliGroup"));
            }

            EnumChannelType eChannelType = EnumChannelType.DaliGroup;
            byte bChannelNumber = Convert.ToByte(_daliGroup.InstanceNumber);

            return await SetDaliChannelColourTemp(eChannelType, bChannelNumber, _wColourTemp);
        }

        /// <summary>
        /// Writes brightness straight to one real device by EVG number; the brightness byte is sent
        /// as given.
        /// </summary>
        public async Task<CallGatewayFunctionErrors> SetDaliRealDeviceBrightness(IDaliRealDevice _daliRealDevice, byte _bBrightness)
        {
            if (_daliRealDevice == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliRealDevice"));
            }

            byte bEvgNumber = _daliRealDevice.ShortAddress;

            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.SetDaliRealDeviceBrightness;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            string sDebugMessage = string.Format("Invoke function property - Set DALI EVG brightness [EVG number: {0}; Brightness: {1}]",
                bEvgNumber, _bBrightness);

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessage);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                CSPropertyAccessDaliSystem.InvokeFunctionPropertySetEvgBrightness(_devMgmnt,
                    (byte)eIntObjectDaliSystem, bEvgNumber, _bBrightness);
            });

            EndFunctionCall(result.FuncError, result.ConnectionError);

            return result;
        }

        /// <summary>
        /// Sets colour and brightness of one real device in one invocation. The packed colour is
        /// split as in SetDaliChannelColour, and the brightness follows the four components.
        /// </summary>
        public async Task<CallGatewayFunctionErrors> SetDaliRealDeviceColourAndBrightness(IDaliRealDevice _daliRealDevice, EnumColourType _eColourType, uint _nColour, byte _bBrightness)
        {
            if (_daliRealDevice == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliRealDevice"));
            }

            byte bEvgNumber = _daliRealDevice.ShortAddress;

            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.SetDaliRealDeviceColourAndBrightness;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            string sDebugMessage = string.Format("Invoke function property - Set DALI EVG colour and brightness" +
                " [EVG number: {0}; Colour value type: {1}; Colour: 0x{2:X8} (0xWWRRGGBB); Brightness: {3}]",
                bEvgNumber, (byte)_eColourType, _nColour, _bBrightness);

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessage);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                var rgbwColour = new RgbwColour(_nColour);

                CSPropertyAccessDaliSystem.InvokeFunctionPropertySetEvgColourAndBrightness(_devMgmnt,
                    (byte)eIntObjectDaliSystem, bEvgNumber, _eColourType,
                    rgbwColour.R, rgbwColour.G, rgbwColour.B, rgbwColour.W, _bBrightness);
            });

            EndFunctionCall(result.FuncError, result.ConnectionError);

            return result;
        }

        public async Task<CallGatewayFunctionErrors> SetDaliRealDeviceColourTempAndBrightness(IDaliRealDevice _daliRealDevice, ushort _wColourTemp, byte _bBrightness)
        {
            if (_daliRealDevice == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliRealDevice"));
            }
            // Only the upper bound DaliConst.wCOLOUR_TEMP_K_MAX is tested; a value above it throws
            // before BeginFunctionCall, so no call is recorded.
            if (_wColourTemp > DaliConst.wCOLOUR_TEMP_K_MAX)
            {
                throw new ArgumentOutOfRangeException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_OUT_OF_RANGE_EXCEPTION, "_wColourTemp", _wColourTemp));
            }

            byte bEvgNumber = _daliRealDevice.ShortAddress;

            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.SetDaliRealDeviceColourTempAndBrightness;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            string sDebugMessage = string.Format("Invoke function property - Set DALI EVG colour temperature and brightness [EVG number: {0}; ColourTemp: {1}; Brightness: {2}]",
                bEvgNumber, _wColourTemp, _bBrightness);

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessage);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                CSPropertyAccessDaliSystem.InvokeFunctionPropertySetEvgColourTempAndBrightness(_devMgmnt,
                    (byte)eIntObjectDaliSystem, bEvgNumber, _wColourTemp, _bBrightness);
            });

            EndFunctionCall(result.FuncError, result.ConnectionError);

            return result;
        }

        /// <summary>
        /// Single-device brightness write through the channel helper with channel type
        /// DaliSingleDevice.
        /// </summary>
        public async Task<CallGatewayFunctionErrors> SetDaliSingleDeviceBrightness(IDaliSingleDevice _daliSingleDevice, byte _bBrightness)
        {
            if (_daliSingleDevice == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliSingleDevice"));
            }

            EnumChannelType eChannelType = EnumChannelType.DaliSingleDevice;
            byte bChannelNumber = Convert.ToByte(_daliSingleDevice.InstanceNumber);

            return await SetDaliChannelBrightness(eChannelType, bChannelNumber, _bBrightness);
        }

        public async Task<CallGatewayFunctionErrors> SetDaliSingleDeviceColour(IDaliSingleDevice _daliSingleDevice, EnumColourType _eColourType, uint _nColour)
        {
            if (_daliSingleDevice == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliSingleDevice"));
            }

            EnumChannelType eChannelType = EnumChannelType.DaliSingleDevice;
            byte bChannelNumber = Convert.ToByte(_daliSingleDevice.InstanceNumber);

            return await SetDaliChannelColour(eChannelType, bChannelNumber, _eColourType, _nColour);
        }

        public async Task<CallGatewayFunctionErrors> SetDaliSingleDeviceColourTemp(IDaliSingleDevice _daliSingleDevice, ushort _wColourTemp)
        {
            if (_daliSingleDevice == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliSingleDevice"));
            }

            EnumChannelType eChannelType = EnumChannelType.DaliSingleDevice;
            byte bChannelNumber = Convert.ToByte(_daliSingleDevice.InstanceNumber);

            return await SetDaliChannelColourTemp(eChannelType, bChannelNumber, _wColourTemp);
        }

        /// <summary>
        /// Uses DaliConst.bALL_EVGS as the EVG number, so one invocation switches every real device
        /// of this system through the private path that stops blinking first.
        /// </summary>
        public async Task<CallGatewayFunctionErrors> SwitchAllDaliRealDevices(EnumSwitch _eSwitch)
        {
            byte bEvgNumber = DaliConst.bALL_EVGS;

            return await this.SwitchDaliRealDevice(bEvgNumber, _eSwitch);
        }

        /// <summary>
        /// Switches a group through SwitchDaliChannel; unlike the real-device switch, this path
        /// does not stop a running blink sequence.
        /// </summary>
        public async Task<CallGatewayFunctionErrors> SwitchDaliGroup(IDaliGroup _daliGroup, EnumSwitch _eSwitch)
        {
            if (_daliGroup == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliGroup"));
            }

            EnumChannelType eChannelType = EnumChannelType.DaliGroup;
            byte bChannelNumber = Convert.ToByte(_daliGroup.InstanceNumber);

            return await SwitchDaliChannel(eChannelType, bChannelNumber, _eSwitch);
        }

        /// <summary>
        /// Switches one real device by its short address through the private overload below.
        /// </summary>
        public async Task<CallGatewayFunctionErrors> SwitchDaliRealDevice(IDaliRealDevice _daliRealDevice, EnumSwitch _eSwitch)
        {
            if (_daliRealDevice == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliRealDevice"));
            }

            byte bEvgNumber = _daliRealDevice.ShortAddress;

            return await this.SwitchDaliRealDevice(bEvgNumber, _eSwitch);
        }

        /// <summary>
        /// Private path for switching by EVG number. It stops any blink sequence first, then sends
        /// a single switch invocation with no polling.
        /// </summary>
        private async Task<CallGatewayFunctionErrors> SwitchDaliRealDevice(byte _bEvgNumber, EnumSwitch _eSwitch)
        {
            await CancelActiveFunctionSequence();

            int nFunctionType = (int)EnumGatewayFunctionType.RxDim;
            int nFunctionId = (int)EnumFunctionIdRxDim.SwitchDaliRealDevice;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            string sDebugMessage = string.Format("Invoke function property - Switch EVG(s) [EVG number: {0}; Value: {1}]",
               _bEvgNumber, _eSwitch.ToString());

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                LogDebugMsg(sDebugMessage);

                EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

                CSPropertyAccessDaliSystem.InvokeFunctionPropertySwitchEvg(_devMgmnt, (byte)eIntObjectDaliSystem, _bEvgNumber, _eSwitch);
            });

            EndFunctionCall(result.FuncError, result.ConnectionError);

            return result;
        }

        public async Task<CallGatewayFunctionErrors> SwitchDaliSingleDevice(IDaliSingleDevice _daliSingleDevice, EnumSwitch _eSwitch)
        {
            if (_daliSingleDevice == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliSingleDevice"));
            }

            EnumChannelType eChannelType = EnumChannelType.DaliSingleDevice;
            byte bChannelNumber = Convert.ToByte(_daliSingleDevice.InstanceNumber);

            return await SwitchDaliChannel(eChannelType, bChannelNumber, _eSwitch);
        }

        /// <summary>
        /// Takes the KNX scene number from the scene object and activates that scene.
        /// </summary>
        public async Task<CallGatewayFunctionErrors> ActivateDaliScene(IDaliScene _daliScene)
        {
            if (_daliScene == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliScene"));
            }

            byte bKnxSceneNumber = _daliScene.KnxSceneNumber;

            return await ActivateDaliScene(bKnxSceneNumber);
        }

        public async Task<CallGatewayFunctionErrors> LearnDaliScene(IDaliScene _daliScene)
        {
            if (_daliScene == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_daliScene"));
            }

            byte bKnxSceneNumber = _daliScene.KnxSceneNumber;

            return await LearnDaliScene(bKnxSceneNumber);
        }

        /// <summary>
        /// Compares the given database id with the gateway's id inside one gateway call. A mismatch
        /// surfaces as a function error wrapping InvalidProjectDeviceIdException, which the test
        /// below unwraps.
        /// </summary>
        public async Task<CallGatewayFunctionErrors> CheckProjectDeviceIds(ulong _lProjectDeviceIdDatabase)
        {
            int nFunctionType = (int)EnumGatewayFunctionType.DaliSystemConfiguration;
            int nFunctionId = (int)EnumDaliSystemFunctionIdAccessProjectDeviceId.CheckProjectDeviceId;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                CheckProjectDeviceIds(_devMgmnt, _lProjectDeviceIdDatabase);
            });

            // Applies only when there is no connection error and the function error's inner
            // exception is the id mismatch; other failures pass through unchanged.
            if (result.HasError == true && result.ConnectionError == null && result.FuncError != null &&
                result.FuncError.InnerException is InvalidProjectDeviceIdException)
            {
                // Replaces the errors with a new object built from null and the inner
                // InvalidProjectDeviceIdException, so the caller gets the mismatch exception
                // itself instead of its wrapper.
                result = new CallGatewayFunctionErrors(null, result.FuncError.InnerException);
            }

            EndFunctionCall(result.FuncError, result.ConnectionError);

            return result;
        }

        /// <summary>
        /// Reads the id inside a gateway call; the ulong returned by the synchronous overload
        /// becomes the result data.
        /// </summary>
        public async Task<CallGatewayFunctionResult> GetProjectDeviceId()
        {
            int nFunctionType = (int)EnumGatewayFunctionType.DaliSystemConfiguration;
            int nFunctionId = (int)EnumDaliSystemFunctionIdAccessProjectDeviceId.GetProjectDeviceId;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                return GetProjectDeviceId(_devMgmnt);
            });

            EndFunctionCall(result.Errors.FuncError, result.Errors.ConnectionError);

            return result;
        }

        /// <summary>
        /// Writes the id inside a gateway call through the synchronous overload.
        /// </summary>
        public async Task<CallGatewayFunctionErrors> SetProjectDeviceId(ulong _lProjectDeviceId)
        {
            int nFunctionType = (int)EnumGatewayFunctionType.DaliSystemConfiguration;
            int nFunctionId = (int)EnumDaliSystemFunctionIdAccessProjectDeviceId.SetProjectDeviceId;
            bool fFireEvent = true;
            BeginFunctionCall(nFunctionType, nFunctionId, fFireEvent);

            var result = await CallGatewayFunctionAsync((_devMgmnt) =>
            {
                SetProjectDeviceId(_devMgmnt, _lProjectDeviceId);
            });

            EndFunctionCall(result.FuncError, result.ConnectionError);

            return result;
        }

        /// <summary>
        /// Synchronous check on an existing device management handle: reads the gateway's id and
        /// logs both values. A mismatch logs warnings, raises InvalidProjectDeviceIdDetected and
        /// throws InvalidProjectDeviceIdException; a match only logs success.
        /// </summary>
        public void CheckProjectDeviceIds(IDeviceManagement _devMgmnt, ulong _lProjectDeviceIdDatabase)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_devMgmnt"));
            }

            ulong lProjectDeviceIdGateway = GetProjectDeviceId(_devMgmnt);

            // X12 prints the id as twelve hex digits, i.e. six bytes, matching the six-byte array
            // that SetProjectDeviceId writes; for example 0x1A2B prints as 000000001A2B.
            string sProjectDeviceIdDb = string.Format("DB: 0x{0:X12} ({1})",
                _lProjectDeviceIdDatabase,
                CSInterfaceObjectDaliSystem.ConvertProjectDeviceIdToString(_lProjectDeviceIdDatabase));

            string sProjectDeviceIdGw = string.Format("GW: 0x{0:X12} ({1})",
                lProjectDeviceIdGateway,
                CSInterfaceObjectDaliSystem.ConvertProjectDeviceIdToString(lProjectDeviceIdGateway));

            string sDebugMessage = "Compare - Project device ids - " + sProjectDeviceIdDb;
            LogDebugMsg(sDebugMessage);
            // Leading spaces line up the gateway value under the database value in the log.
            sDebugMessage = "                               " + sProjectDeviceIdGw;
            LogDebugMsg(sDebugMessage);

            // Check project device id.
            if (_lProjectDeviceIdDatabase != lProjectDeviceIdGateway)
            {
                sDebugMessage = "Error: Project device ids don't match!";
                LogWarningMsg(sDebugMessage);
                LogWarningMsg(sProjectDeviceIdDb);
                LogWarningMsg(sProjectDeviceIdGw);

                // The event fires before the throw, so handlers run even though the caller then
                // receives the exception.
                FireEventInvalidProjectDeviceIdDetected(_lProjectDeviceIdDatabase, lProjectDeviceIdGateway);

                throw new InvalidProjectDeviceIdException(_lProjectDeviceIdDatabase, lProjectDeviceIdGateway);
            }

            sDebugMessage = "Success: Project device ids do match.";
            LogDebugMsg(sDebugMessage);
        }

        /// <summary>
        /// Reads the project device id property of this system's interface object and turns the
        /// returned bytes into a ulong with CSHelper.ToUInt64, passing false.
        /// </summary>
        public ulong GetProjectDeviceId(IDeviceManagement _devMgmnt)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_devMgmnt"));
            }

            string sDebugMessage = "Read property - Project device id";
            LogDebugMsg(sDebugMessage);

            EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

            ulong lProjectDeviceId = CSHelper.ToUInt64(CSPropertyAccessDaliSystem.ReadPropertyProjectDeviceId(_devMgmnt, (byte)eIntObjectDaliSystem), false);

            string sDebugMessageExt = string.Format(" - [0x{0:X12} ({1})]", lProjectDeviceId, CSInterfaceObjectDaliSystem.ConvertProjectDeviceIdToString(lProjectDeviceId));
            LogDebugMsg(sDebugMessage + sDebugMessageExt);

            return lProjectDeviceId;
        }

        public void SetProjectDeviceId(IDeviceManagement _devMgmnt, ulong _lProjectDeviceId)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_devMgmnt"));
            }

            string sDebugMessage = "Write property - Project device id";
            LogDebugMsg(sDebugMessage);

            EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

            // Uses the same false flag as the ToUInt64 read in GetProjectDeviceId.
            var baProjectDeviceId = CSHelper.To6ByteArray(_lProjectDeviceId, false);

            string sDebugMessageExt = string.Format(" - [0x{0} ({1})]", CSHelper.ConvertByteArrayToHexString(baProjectDeviceId), CSInterfaceObjectDaliSystem.ConvertProjectDeviceIdToString(baProjectDeviceId));
            LogDebugMsg(sDebugMessage + sDebugMessageExt);

            CSPropertyAccessDaliSystem.WritePropertyProjectId(_devMgmnt, (byte)eIntObjectDaliSystem, baProjectDeviceId);
        }

        /// <summary>
        /// Asks the gateway whether DALI commissioning is idle and logs the answer; ResetDaliSystem
        /// refuses to go on when this returns false.
        /// </summary>
        public bool IsIdle(IDeviceManagement _devMgmnt)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_devMgmnt"));
            }

            LogDebugMsg("Is DALI commissioning idle...");

            EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

            bool fIsDaliCommissioningIdle = CSInterfaceObjectDaliSystem.IsIdle(_devMgmnt, eIntObjectDaliSystem);

            string sMessage = (fIsDaliCommissioningIdle == true ? "DALI commissioning is idle!" : "DALI commissioning is NOT idle!");

            LogDebugMsg(sMessage);

            return fIsDaliCommissioningIdle;
        }

        /// <summary>
        /// Writes a release request to the lock property and polls the lock state. The loop
        /// continues only while the state reads Releasing. Unknown counts as released and returns
        /// true, Error throws, and any other state returns false.
        /// </summary>
        public bool ReleaseLock(IDeviceManagement _devMgmnt)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_devMgmnt"));
            }

            bool fLockState = false;

            string sDebugMessagePrefix = sDEBUG_MSG_WRITE;
            string sDebugMessage = string.Format(sDEBUG_MSG_PROPERTY + "Release lock");
            LogDebugMsg(sDebugMessagePrefix + sDebugMessage);

            EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

            CSPropertyAccessDaliSystem.WritePropertyLock(_devMgmnt, (byte)eIntObjectDaliSystem, EnumLock.Release);

            #region Poll for lock state

            // Starts Unknown, and invalid responses leave it unchanged; since the loop continues
            // only on Releasing, an invalid or non-Releasing first response ends polling after one
            // read.
            var eLockState = EnumLockState.Unknown;

            int nLimit = nPOLLING_LIMIT;
            int nCount = 1;

            sDebugMessagePrefix = sDEBUG_MSG_READ;

            do
            {
                // Wait before polling.
                Thread.Sleep(nPOLLING_INTERVAL_IN_MS);

                // Break while polling on disposing.
                if (Disposed == true)
                {
                    break;
                }

                // Read lock state.
                var lockData = CSInterfaceObjectDaliSystem.GetLockStateData(_devMgmnt, eIntObjectDaliSystem);

                string sDebugMessageExt = string.Format(" - [{0:000}] Response: {1} {2} {3} {4}",
                    nCount, lockData.RawData[0], lockData.RawData[1], lockData.RawData[2], lockData.RawData[3]);
                LogDebugMsg(sDebugMessagePrefix + sDebugMessage + sDebugMessageExt);

                if (lockData.IsValid == true)
                {
                    eLockState = lockData.LockState;
                }

                nCount ++;
            } while ((eLockState == EnumLockState.Releasing) && (nCount <= nLimit) && (Disposed == false));

            #endregion

            // No lock state within 'nLimit' polls.
            if (nCount >= nLimit)
            {
                // Same counter rule as the other polls: after 199 or more reads this throws
                // OperationCanceledException, whatever the last state was.
                string sMessage = sDebugMessagePrefix + sDebugMessage + string.Format(sFORMAT_OPERATION_CANCELED_TO_MANY_POLLS, nLimit);
                LogWarningMsg(sMessage);

                throw new OperationCanceledException(sMessage);
            }

            // Read data successfully.
            if (eLockState == EnumLockState.Unknown)
            {
                fLockState = true;

                string sMessage = sDebugMessagePrefix + sDebugMessage + " - Lock released";
                LogDebugMsg(sMessage);
            }

            // Function execution failed.
            else if (eLockState == EnumLockState.Error)
            {
                string sMessage = sDebugMessagePrefix + sDebugMessage + " - Error occurred while releasing lock";
                LogErrorMsg(sMessage);

                // The error is reported under the MaintenanceDaliLock commissioning function,
                // since this method has no function id of its own.
                int nFunctionType = (int)EnumGatewayFunctionType.DaliSystemDaliCommissioning;
                int nFunctionId = (int)EnumDaliSystemFunctionIdDaliCommissioning.MaintenanceDaliLock;

                // Throw exception - Failed to release lock.
                throw new GatewayFunctionReportsErrorException(nFunctionType, nFunctionId, sMessage);
            }

            return fLockState;
        }

        /// <summary>
        /// Writes a lock request and polls while the state reads Requesting. Active returns true,
        /// Error throws, and any other end state, including an Unknown or invalid first read,
        /// returns false.
        /// </summary>
        public bool RequestLock(IDeviceManagement _devMgmnt)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_devMgmnt"));
            }

            bool fLockState = false;

            string sDebugMessagePrefix = sDEBUG_MSG_WRITE;
            string sDebugMessage = string.Format(sDEBUG_MSG_PROPERTY + "Request lock");
            LogDebugMsg(sDebugMessagePrefix + sDebugMessage);

            EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

            CSPropertyAccessDaliSystem.WritePropertyLock(_devMgmnt, (byte)eIntObjectDaliSystem, EnumLock.Request);

            #region Poll for lock state

            var eLockState = EnumLockState.Unknown;

            int nLimit = nPOLLING_LIMIT;
            int nCount = 1;

            sDebugMessagePrefix = sDEBUG_MSG_READ;

            do
            {
                // Wait before polling.
                Thread.Sleep(nPOLLING_INTERVAL_IN_MS);

                // Break while polling on disposing.
                if (Disposed == true)
                {
                    break;
                }

                // Read lock state.
                var lockData = CSInterfaceObjectDaliSystem.GetLockStateData(_devMgmnt, eIntObjectDaliSystem);

                string sDebugMessageExt = string.Format(" - [{0:000}] Response: {1} {2} {3} {4}",
                   nCount, lockData.RawData[0], lockData.RawData[1], lockData.RawData[2], lockData.RawData[3]);
                LogDebugMsg(sDebugMessagePrefix + sDebugMessage + sDebugMessageExt);

                if (lockData.IsValid == true)
                {
                    eLockState = lockData.LockState;
                }

                nCount++;
            } while ((eLockState == EnumLockState.Requesting) && (nCount <= nLimit) && (Disposed == false));

            #endregion

            // No lock state within 'nLimit' polls.
            if (nCount >= nLimit)
            {
                // Counter rule as above: 199 or more reads while Requesting end in
                // OperationCanceledException.
                string sMessage = sDebugMessagePrefix + sDebugMessage + string.Format(sFORMAT_OPERATION_CANCELED_TO_MANY_POLLS, nLimit);
                LogWarningMsg(sMessage);

                throw new OperationCanceledException(sMessage);
            }

            // Read data successfully.
            if (eLockState == EnumLockState.Active)
            {
                // Only Active grants the lock; ResetDaliSystem then starts the reset and later
                // releases it.
                fLockState = true;

                string sMessage = sDebugMessagePrefix + sDebugMessage + " - Lock active";
                LogDebugMsg(sMessage);
            }

            // Function execution failed.
            else if (eLockState == EnumLockState.Error)
            {
                string sMessage = sDebugMessagePrefix + sDebugMessage + " - Error occurred while requesting lock";
                LogErrorMsg(sMessage);

                int nFunctionType = (int)EnumGatewayFunctionType.DaliSystemDaliCommissioning;
                int nFunctionId = (int)EnumDaliSystemFunctionIdDaliCommissioning.MaintenanceDaliLock;

                // Throw exception - Failed to request lock.
                throw new GatewayFunctionReportsErrorException(nFunctionType, nFunctionId, sMessage);
            }

            return fLockState;
        }

        /// <summary>
        /// Writes the sub-information of DALI device types for every EVG number from
        /// DaliConst.bEVG_NO_MIN to bEVG_NO_MAX, one property write per EVG; numbers missing from
        /// the dictionary get a list of ten default entries.
        /// </summary>
        public void SetDeviceSubInfoOfDaliDevices(IDeviceManagement _devMgmnt, Dictionary<int, List<SubInformationOfDaliDeviceType>> _dicSubInfosOfDaliDeviceTypesWithEvgNumber)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_devMgmnt"));
            }

            LogDebugMsg("Write sub infos of DALI device types...");

            EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

            // Built once and shared by every EVG number without an entry, ten entries per EVG.
            var liSubInfosOfDaliDeviceTypesEmpty = new List<SubInformationOfDaliDeviceType>();
            for (int nDaliDeviceType = 0; nDaliDeviceType < 10; nDaliDeviceType++)
            {
                liSubInfosOfDaliDeviceTypesEmpty.Add(new SubInformationOfDaliDeviceType());
            }

            for (int nGlobalEvgNumber = DaliConst.bEVG_NO_MIN; nGlobalEvgNumber <= DaliConst.bEVG_NO_MAX; nGlobalEvgNumber++)
            {
                var liSubInfoOfDaliDeviceTypes = liSubInfosOfDaliDeviceTypesEmpty;
                if (_dicSubInfosOfDaliDeviceTypesWithEvgNumber.ContainsKey(nGlobalEvgNumber))
                {
                    // Reached only when the key exists, so the out value is the dictionary's own
                    // list; the dictionary itself must not be null.
                    _dicSubInfosOfDaliDeviceTypesWithEvgNumber.TryGetValue(nGlobalEvgNumber, out liSubInfoOfDaliDeviceTypes);
                }

                byte[] baSubInfoOfDaliDeviceTypes = DeviceParameterDaliCommissioningDeviceSearch.CreateByteArrayFromRealDeviceSubInfos(liSubInfoOfDaliDeviceTypes);

                // Show Debug message.
                ShowDebugMsgSubInfoOfDeviceTypes(nGlobalEvgNumber, baSubInfoOfDaliDeviceTypes);

                // The EVG number doubles as the property's parameter number, with type 1 for EVG
                // entries.
                ushort wParameterNumber = (ushort)nGlobalEvgNumber;
                ushort wEvgType = 1;

                CSPropertyAccessDaliSystem.WritePropertySubInfoOfDeviceTypes(_devMgmnt, (byte)eIntObjectDaliSystem, wParameterNumber, wEvgType, baSubInfoOfDaliDeviceTypes);
            }

            ShowDebugMsgNewLine();
        }

        /// <summary>
        /// Same per-EVG loop for device types: each EVG without an entry gets ten
        /// EnumDaliDeviceType.Free values, which are turned into bytes and written as one
        /// parameter.
        /// </summary>
        public void SetDeviceTypesOfDaliDevices(IDeviceManagement _devMgmnt, Dictionary<int, List<EnumDaliDeviceType>> _dicDaliDeviceTypesWithEvgNumber)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_devMgmnt"));
            }

            LogDebugMsg("Write DALI device types...");

            EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

            var liDaliDeviceTypesEmpty = new List<EnumDaliDeviceType>();
            for (int nDaliDeviceType = 0; nDaliDeviceType < 10; nDaliDeviceType++)
            {
                liDaliDeviceTypesEmpty.Add(EnumDaliDeviceType.Free);
            }

            for (int nGlobalEvgNumber = DaliConst.bEVG_NO_MIN; nGlobalEvgNumber <= DaliConst.bEVG_NO_MAX; nGlobalEvgNumber++)
            {
                // Defaults to the shared Free list and is swapped for the dictionary's list only
                // when the EVG number has an entry.
                var liDaliDeviceTypes = liDaliDeviceTypesEmpty;
                if (_dicDaliDeviceTypesWithEvgNumber.ContainsKey(nGlobalEvgNumber))
                {
                    _dicDaliDeviceTypesWithEvgNumber.TryGetValue(nGlobalEvgNumber, out liDaliDeviceTypes);
                }

                byte[] baDaliDeviceTypes = DeviceParameterDaliCommissioningDeviceSearch.CreateByteArrayFromRealDeviceDeviceTypes(liDaliDeviceTypes);

                // Show Debug message.
                ShowDebugMsgDeviceTypes(nGlobalEvgNumber, baDaliDeviceTypes);

                ushort wParameterNumber = (ushort)nGlobalEvgNumber;
                ushort wEvgType = 1;

                CSPropertyAccessDaliSystem.WritePropertyDeviceTypes(_devMgmnt, (byte)eIntObjectDaliSystem, wParameterNumber, wEvgType, baDaliDeviceTypes);
            }

            ShowDebugMsgNewLine();
        }

        /// <summary>
        /// Writes the group assignment table for each group number from bGROUP_NO_MIN to
        /// bGROUP_NO_MAX. Group n takes entry n-1 of _liGroupAssignments and is skipped when it
        /// equals entry n-1 of the last commissioning list; groups past the end of the list get a
        /// table built from 0 and are always written.
        /// </summary>
        public void SetGroupAssignments(IDeviceManagement _devMgmnt, List<GroupAssignmentTable> _liGroupAssignments, List<GroupAssignmentTable> _liGroupAssigmentsLastCommissioning)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_devMgmnt"));
            }

            LogDebugMsg("Write DALI group assignments...");

            EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

            for (int nGlobalGroupNumber = DaliConst.bGROUP_NO_MIN; nGlobalGroupNumber <= DaliConst.bGROUP_NO_MAX; nGlobalGroupNumber++)
            {
                // Default for groups with no list entry: a table whose value is 0.
                var groupAssignment = new GroupAssignmentTable(0ul);
                if (nGlobalGroupNumber <= _liGroupAssignments.Count)
                {
                    groupAssignment = _liGroupAssignments.ElementAt(nGlobalGroupNumber - 1);

                    // The last-commissioning list is indexed the same way, so it needs an entry
                    // for every group that _liGroupAssignments covers; otherwise ElementAt throws
                    // ArgumentOutOfRangeException.
                    var groupAssignmentLastCommissioning = _liGroupAssigmentsLastCommissioning.ElementAt(nGlobalGroupNumber - 1);

                    // Unchanged tables are not rewritten; for example, with four entries, group 2
                    // equal to its previous value is skipped, while group 5 and above are written
                    // with the empty table.
                    if (groupAssignment.Value == groupAssignmentLastCommissioning.Value)
                    {
                        ShowDebugMsgGroupAssignment(nGlobalGroupNumber, groupAssignment, true);
                        continue;
                    }
                }

                byte[] baGroupAssignment = DeviceParameterDaliGroups.CreateByteArrayFromGroupAssignmentTable(groupAssignment);

                // Show Debug message.
                ShowDebugMsgGroupAssignment(nGlobalGroupNumber, baGroupAssignment);

                // The group number doubles as the parameter number, with type 1 for group entries.
                ushort wParameterNumber = (ushort)nGlobalGroupNumber;
                ushort wGroupType = 1;

                CSPropertyAccessDaliSystem.WritePropertyGroupAssignments(_devMgmnt, (byte)eIntObjectDaliSystem, wParameterNumber, wGroupType, baGroupAssignment);
            }

            ShowDebugMsgNewLine();
        }

        /// <summary>
        /// Writes the long address of each EVG number in range as three bytes; numbers without an
        /// entry get DaliConst.nLONG_ADDRESS_INVALID.
        /// </summary>
        public void SetLongAdressesOfDaliDevices(IDeviceManagement _devMgmnt, Dictionary<int, uint> _dicLongAddressesWithEvgNumber)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_devMgmnt"));
            }

            LogDebugMsg("Write long addresses...");

            EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

            for (int nGlobalEvgNumber = DaliConst.bEVG_NO_MIN; nGlobalEvgNumber <= DaliConst.bEVG_NO_MAX; nGlobalEvgNumber++)
            {
                uint nLongAddress = DaliConst.nLONG_ADDRESS_INVALID;
                if (_dicLongAddressesWithEvgNumber.ContainsKey(nGlobalEvgNumber))
                {
                    _dicLongAddressesWithEvgNumber.TryGetValue(nGlobalEvgNumber, out nLongAddress);
                }

                // Turned into a three-byte array with the same false flag as the other CSHelper
                // conversions here.
                byte[] baLongAddress = CSHelper.To3ByteArray(nLongAddress, false);

                // Show Debug message.
                ShowDebugMsgLongAddress(nGlobalEvgNumber, baLongAddress);

                ushort wParameterNumber = (ushort)nGlobalEvgNumber;
                ushort wEvgType = 1;

                CSPropertyAccessDaliSystem.WritePropertyLongAddresses(_devMgmnt, (byte)eIntObjectDaliSystem, wParameterNumber, wEvgType, baLongAddress);
            }

            ShowDebugMsgNewLine();
        }

        /// <summary>
        /// Starts the gateway's update of group assignments for one EVG and polls until a valid
        /// response reports a state. Complete is returned, Error throws, 199 or more polls throw
        /// OperationCanceledException, and disposal returns Unknown.
        /// </summary>
        public EnumFunctionState UpdateEvgGroupAssigments(IDeviceManagement _devMgmnt, byte _bEvgNumber)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_devMgmnt"));
            }

            var eFunctionState = EnumFunctionState.Unknown;

            string sDebugMessage = "Update group assignments for DALI EVG...";
            LogDebugMsg(sDebugMessage);

            EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

            #region Invoke function

            CSInterfaceObjectDaliSystem.StartUpdateEvgGroupAssignments(_devMgmnt, eIntObjectDaliSystem, _bEvgNumber);

            #endregion

            int nLimit = nPOLLING_LIMIT;
            int nCount = 1;

            #region Poll function

            do
            {
                // Wait before polling.
                Thread.Sleep(nPOLLING_INTERVAL_IN_MS);

                // Break while polling on disposing.
                if (Disposed == true)
                {
                    break;
                }

                // Poll.
                var updateAssignmentsData = CSInterfaceObjectDaliSystem.GetUpdateEvgGroupAssigmentsData(_devMgmnt, eIntObjectDaliSystem);

                string sDebugMessageExt = string.Format(" - [{0:000}] Response: {1} {2} {3} {4}",
                    nCount, updateAssignmentsData.RawData[0], updateAssignmentsData.RawData[1], updateAssignmentsData.RawData[2], updateAssignmentsData.RawData[3]);

                LogDebugMsg(sDebugMessage + sDebugMessageExt);

                // Only valid responses update the state; invalid ones keep it Unknown, so polling
                // continues.
                if (updateAssignmentsData.IsValid)
                {
                    var bUpdatedEvgNumber = updateAssignmentsData.EvgNumber;

                    eFunctionState = updateAssignmentsData.FunctionState;
                }

                nCount++;
            } while ((eFunctionState == EnumFunctionState.Unknown) && (nCount <= nLimit) && (Disposed == false));

            #endregion

            // No function state within 'nLimit' polls.
            if (nCount >= nLimit)
            {
                string sMessage = sDebugMessage + string.Format(sFORMAT_OPERATION_CANCELED_TO_MANY_POLLS, nLimit);
                LogWarningMsg(sMessage);

                throw new OperationCanceledException(sMessage);
            }

            // Function execution completed.
            if (eFunctionState == EnumFunctionState.Complete)
            {
                string sMessage = sDebugMessage + " - Successful";
                LogDebugMsg(sMessage);
            }

            // Function execution failed.
            else if (eFunctionState == EnumFunctionState.Error)
            {
                string sMessage = sDebugMessage + " - Error occurred while updating group assignments";
                LogErrorMsg(sMessage);

                int nFunctionType = (int)EnumGatewayFunctionType.DaliSystemDaliCommissioning;
                int nFunctionId = (int)EnumDaliSystemFunctionIdDaliCommissioning.UpdateDaliGroupAssignments;

                // Throw exception - Failed to update group assignments.
                throw new GatewayFunctionReportsErrorException(nFunctionType, nFunctionId, sMessage);
            }

            return eFunctionState;
        }

        /// <summary>
        /// Same start-and-poll pattern for the short address assignment of an EVG, with the
        /// compatibility flag passed along with the start request.
        /// </summary>
        public EnumFunctionState UpdateEvgShortAddressAssigments(IDeviceManagement _devMgmnt, byte _bEvgNumber, bool _fCompatibilityMode)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format(ConstsExcept.sFORMAT_ARGUMENT_NULL_EXCEPTION, "_devMgmnt"));
            }

            var eFunctionState = EnumFunctionState.Unknown;

            string sDebugMessage = "Update short address assignments for DALI EVGs...";
            LogDebugMsg(sDebugMessage);

            EnumIntObjectDaliSystem eIntObjectDaliSystem = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(DaliSystem);

            #region Invoke function

            CSInterfaceObjectDaliSystem.StartUpdateEvgShortAddressAssigments(_devMgmnt, eIntObjectDaliSystem, _bEvgNumber, _fCompatibilityMode);

            #endregion

            int nLimit = nPOLLING_LIMIT;
            int nCount = 1;

            #region Poll function

            do
            {
                // Wait before polling.
                Thread.Sleep(nPOLLING_INTERVAL_IN_MS);

                // Break while polling on disposing.
                if (Disposed == true)
                {
                    break;
                }

                // Poll.
                var updateAssignmentsData = CSInterfaceObjectDaliSystem.GetUpdateEvgShortAddressAssigmentsData(_devMgmnt, eIntObjectDaliSystem);

                string sDebugMessageExt = string.Format(" - [{0:000}] Response: {1} {2} {3} {4}",
                    nCount, updateAssignmentsData.RawData[0], updateAssignmentsData.RawData[1], updateAssignmentsData.RawData[2], updateAssignmentsData.RawData[3]);

                LogDebugMsg(sDebugMessage + sDebugMessageExt);

                if (updateAssignmentsData.IsValid)
                {
                    var bAddressedEvgNumber = updateAssignmentsData.EvgNumber;

                    eFunctionState = updateAssignmentsData.FunctionState;
                }

                nCount++;
            } while ((eFunctionState == EnumFunctionState.Unknown) && (nCount <= nLimit) && (Disposed == false));

            #endregion

            // No function state within 'nLimit' polls.
            if (nCount >= nLimit)
            {
                string sMessage = sDebugMessage + string.Format(sFORMAT_OPERATION_CANCELED_TO_MANY_POLLS, nLimit);
                LogWarningMsg(sMessage);

                throw new OperationCanceledException(sMessage);
            }

            // Function execution completed.
            if (eFunctionState == EnumFunctionState.Complete)
            {
                string sMessage = sDebugMessage + " - Successful";
                LogDebugMsg(sMessage);
            }

            // Function execution failed.
            else if (eFunctionState == EnumFunctionState.Error)
            {
                string sMessage = sDebugMessage + " - Error occurred while updating short address assignments";
                LogErrorMsg(sMessage);

                int nFunctionType = (int)EnumGatewayFunctionType.DaliSystemDaliCommissioning;
                int nFunctionId = (int)EnumDaliSystemFunctionIdDaliCommissioning.UpdateDaliRealDeviceShortAddressAssignments;

                // Throw exception - Failed to update short address assignments.
                throw new GatewayFunctionReportsErrorException(nFunctionType, nFunctionId, sMessage);
            }

            return eFunctionState;
        }

        #region Static methods

        /// <summary>
        /// Maps a gateway function error to a DALI system state: null is OK, any error is Error,
        /// and an InvalidGatewayFunctionCallException as inner exception is refined by the overload
        /// below.
        /// </summary>
        public static EnumDaliSystemFunctionState GetFunctionState(GatewayFunctionException _exFuncError)
        {
            var eDaliSystemFunctionState = EnumDaliSystemFunctionState.OK;

            if (_exFuncError != null)
            {
                eDaliSystemFunctionState = EnumDaliSystemFunctionState.Error;

                // inner exception are reserved for calls of gw function.
                if (_exFuncError.InnerException is InvalidGatewayFunctionCallException)
                {
                    eDaliSystemFunctionState = GetFunctionState(_exFuncError.InnerException as InvalidGatewayFunctionCallException);
                }
            }

            return eDaliSystemFunctionState;
        }

        /// <summary>
        /// Reads an error code from the returned bytes for commissioning and test function types;
        /// other types keep code 0. Codes 1 to 4 and 255 map to specific states and everything else
        /// to Error; for example, code 3 gives StandbyPowerOff.
        /// </summary>
        public static EnumDaliSystemFunctionState GetFunctionState(InvalidGatewayFunctionCallException _exFuncError)
        {
            var eDaliSystemFunctionState = EnumDaliSystemFunctionState.OK;

            // Parse return code from gateway.
            if (_exFuncError != null)
            {
                eDaliSystemFunctionState = EnumDaliSystemFunctionState.Error;

                byte bErrorCode = 0;

                if (_exFuncError.FunctionType == EnumGatewayFunctionType.DaliSystemDaliCommissioning)
                {
                    bErrorCode = CSPropertyAccessDaliSystem.GetDaliCommissioningErrorCode(_exFuncError.ReturnedBytes);
                }
                else if (_exFuncError.FunctionType == EnumGatewayFunctionType.DaliSystemDaliTest)
                {
                    bErrorCode = CSPropertyAccessDaliSystem.GetDaliTestErrorCode(_exFuncError.ReturnedBytes);
                }

                switch (bErrorCode)
                {
                    case 0: eDaliSystemFunctionState = EnumDaliSystemFunctionState.Error; break;
                    case 1: eDaliSystemFunctionState = EnumDaliSystemFunctionState.InitializationInProgress; break;
                    case 2: eDaliSystemFunctionState = EnumDaliSystemFunctionState.AutoEvgReplacementInProgress; break;
                    case 3: eDaliSystemFunctionState = EnumDaliSystemFunctionState.StandbyPowerOff; break;
                    case 4: eDaliSystemFunctionState = EnumDaliSystemFunctionState.ShortcutDaliSystem; break;
                    case 255: eDaliSystemFunctionState = EnumDaliSystemFunctionState.ErrorCallingFunction; break;
                    default: eDaliSystemFunctionState = EnumDaliSystemFunctionState.Error; break;
                }
            }

            return eDaliSystemFunctionState;
        }

        #endregion

        #region Logging

        /// <summary>
        /// Builds the prefix from the numeric value of the system; a system whose value is 2 yields
        /// "DALI system 2&gt; ".
        /// </summary>
        private string GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
        {
            return string.Format("DALI system {0}> ", (int)_eDaliSystem);
        }

        private string GetFormatStringWithDaliSystemPrefix(string _sFormat)
        {
            return GetDaliSystemPrefix(DaliSystem) + _sFormat;
        }

        /// <summary>
        /// Send a debug message to the log component.
        /// </summary>
        /// <param name="_sFormat">Debug mesage</param>
        /// <param name="_obj">Parameters to format debug message</param>
        protected override void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            // The prefix is prepended to the format string, not to the formatted text, so the base
            // formats both together with _obj.
            string sFormatStringExt = GetFormatStringWithDaliSystemPrefix(_sFormat);

            base.LogDebugMsg(sFormatStringExt, _obj);
        }

        /// <summary>
        /// Send a error message to the log component.
        /// </summary>
        /// <param name="_sFormat">Error mesage</param>
        /// <param name="_obj">Parameters to format error message</param>
        protected override void LogErrorMsg(string _sFormat, params object[] _obj)
        {
            string sFormatStringExt = GetFormatStringWithDaliSystemPrefix(_sFormat);

            base.LogErrorMsg(sFormatStringExt, _obj);
        }

        /// <summary>
        /// Send a warning message to the log component.
        /// </summary>
        /// <param name="_sFormat">Warning mesage</param>
        /// <param name="_obj">Parameters to format warning message</param>
        protected override void LogWarningMsg(string _sFormat, params object[] _obj)
        {
            string sFormatStringExt = GetFormatStringWithDaliSystemPrefix(_sFormat);

            base.LogWarningMsg(sFormatStringExt, _obj);
        }

        /// <summary>
        /// Send a debug message to the ETS log window.
        /// </summary>
        /// <param name="_sFormat">Debug mesage</param>
        /// <param name="_obj">Parameters to format debug message</param>
        protected void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
            // Passes the message to the base ShowDebugMsg with the same system prefix as the log
            // helpers.
            string sDaliSystemPrefix = GetDaliSystemPrefix(DaliSystem);
            base.ShowDebugMsg(sDaliSystemPrefix + _sFormat, _obj);
        }

        private void ShowDebugMsgDeviceTypes(int _nEvgNumber, byte[] _baDeviceTypes)
        {
        }

        private void ShowDebugMsgGroupAssignment(int _nGroupNumber, byte[] _baGroupAssignment, bool _fSkipped = false)
        {
        }

        private void ShowDebugMsgGroupAssignment(int _nGroupNumber, GroupAssignmentTable _groupAssignmentTable, bool _fSkipped = false)
        {
        }

        private void ShowDebugMsgLongAddress(int _nEvgNumber, byte[] _baLongAddress)
        {
        }

        private void ShowDebugMsgSubInfoOfDeviceTypes(int _nEvgNumber, byte[] _baSubInfoOfDeviceTypes)
        {
        }

        private void ShowDebugMsgByteArrayData(byte[] _baData, int _nNumberOfOctetsPerRow)
        {
        }
        #endregion
    }
}
