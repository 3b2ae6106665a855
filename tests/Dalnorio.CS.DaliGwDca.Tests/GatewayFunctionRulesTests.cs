/*
 * Checks the rules the gateway functions of one DALI system follow, mostly against the simulated
 * gateway through DaliGatewayTestBed. Commissioning functions fail before the lock is requested
 * and work while it is held. Answer parsers return Unknown for answers that belong to another
 * function, so polling goes on. The reason byte of an invalid call maps to a function state. A
 * wrong hardware type or project device id becomes a connection error without touching the DALI
 * devices. Some tests build answer bytes by hand and check only the parsing.
 */
using System;
using System.Threading.Tasks;
using Dratalix.CS.DaliGwDca;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.Knx.Ets.Sdk.Network;
using Knx.Ets.Sdk.Simulation;
using Xunit;

namespace Dalnorio.CS.DaliGwDca.Tests
{
    //! The rules the gateway jobs rest on: the lock handshake, when polling goes on, and how gateway errors become the function state the UI shows.
    public class GatewayFunctionRulesTests
    {
        [Fact]
        public void CommissioningFunctionsRunOnlyBetweenLockAndRelease()
        {
            // Addressed() gives the three devices short addresses 0 to 2, so the group update has
            // devices to reach.
            DaliGatewayTestBed bed = new DaliGatewayTestBed().Addressed();

            using (IDeviceManagement devMgmnt = bed.Communication.CreateDeviceManagement())
            {
                // Connects and checks the gateway within the session; before the lock the DALI
                // system is idle but refuses commissioning functions.
                bed.Communication.TryConnectAndCheckDevice(devMgmnt);
                Assert.True(bed.Functions.IsIdle(devMgmnt));
                // Without the lock the gateway reports an error for the update, which surfaces as
                // GatewayFunctionReportsErrorException.
                Assert.Throws<GatewayFunctionReportsErrorException>(() => bed.Functions.UpdateEvgGroupAssigments(devMgmnt, DaliConst.bALL_EVGS));

                Assert.True(bed.Functions.RequestLock(devMgmnt));
                Assert.True(bed.Line.IsLocked);
                Assert.True(bed.Functions.IsIdle(devMgmnt));
                // The same call completes once the lock is held.
                Assert.Equal(EnumFunctionState.Complete, bed.Functions.UpdateEvgGroupAssigments(devMgmnt, DaliConst.bALL_EVGS));

                Assert.True(bed.Functions.ReleaseLock(devMgmnt));
                // Releasing unlocks the simulated line again.
                Assert.False(bed.Line.IsLocked);
            }
        }

        //! A poll goes on while the answer is not the polled function's (state Unknown), and stops at its state.
        [Theory]
        [InlineData(new byte[] { 0x06, 0, 0, 3 }, EnumLockState.Requesting)]
        [InlineData(new byte[] { 0x06, 0, 0, 1 }, EnumLockState.Active)]
        [InlineData(new byte[] { 0x00, 0, 0, 0 }, EnumLockState.Unknown)]
        public void LockStateIsTakenOnlyFromALockAnswer(byte[] _baAnswer, EnumLockState _eExpected)
        {
            // In this data a first byte of 0x06 marks a lock answer and byte 3 gives the state: 3
            // is Requesting and 1 is Active. An answer with first byte 0x00 is not a lock answer,
            // so the state stays Unknown.
            Assert.Equal(_eExpected, new LockData(_baAnswer).LockState);
        }

        [Fact]
        public void AnswersOfOtherFunctionsOrWithoutResultKeepThePollingGoing()
        {
            // The second argument 0x04 is the polled function: an answer starting with 0x03
            // belongs to another function and gives Unknown, one starting with 0x04 gives
            // Complete.
            Assert.Equal(EnumFunctionState.Unknown, new UpdateAssignmentsData(new byte[] { 0x03, 5, 0, 1 }, 0x04).FunctionState);
            Assert.Equal(EnumFunctionState.Complete, new UpdateAssignmentsData(new byte[] { 0x04, 5, 0, 1 }, 0x04).FunctionState);
            // In a three-byte brightness answer a last byte of 0xFF gives Unknown (no result yet)
            // and 2 gives Error; a two-byte answer is rejected with ArgumentOutOfRangeException.
            Assert.Equal(EnumFunctionState.Unknown, new EvgBrightnessData(new byte[] { 1, 100, 0xFF }).FunctionState);
            Assert.Equal(EnumFunctionState.Error, new EvgBrightnessData(new byte[] { 1, 0, 2 }).FunctionState);
            Assert.Throws<ArgumentOutOfRangeException>(() => new EvgBrightnessData(new byte[] { 1, 100 }));
        }

        //! Reason byte of an invalid function call: byte 3 of the commissioning register, byte 0 of a test answer.
        [Theory]
        [InlineData(EnumGatewayFunctionType.DaliSystemDaliCommissioning, 1, EnumDaliSystemFunctionState.InitializationInProgress)]
        [InlineData(EnumGatewayFunctionType.DaliSystemDaliCommissioning, 4, EnumDaliSystemFunctionState.ShortcutDaliSystem)]
        [InlineData(EnumGatewayFunctionType.DaliSystemDaliCommissioning, 0xFF, EnumDaliSystemFunctionState.ErrorCallingFunction)]
        [InlineData(EnumGatewayFunctionType.DaliSystemDaliTest, 2, EnumDaliSystemFunctionState.AutoEvgReplacementInProgress)]
        [InlineData(EnumGatewayFunctionType.DaliSystemDaliTest, 3, EnumDaliSystemFunctionState.StandbyPowerOff)]
        [InlineData(EnumGatewayFunctionType.DaliSystemDaliTest, 9, EnumDaliSystemFunctionState.Error)]
        public void ReasonOfAnInvalidCallBecomesTheFunctionState(EnumGatewayFunctionType _eType, byte _bReason, EnumDaliSystemFunctionState _eExpected)
        {
            // Builds the returned bytes in the layout of each function type, with _bReason where
            // that type's reason is read.
            byte[] baReturned = _eType == EnumGatewayFunctionType.DaliSystemDaliCommissioning ? new byte[] { 0x01, 0x00, _bReason } : new byte[] { _bReason };
            // GetFunctionState inspects the invalid-call exception wrapped inside a
            // GatewayFunctionException.
            GatewayFunctionException exFuncError = new GatewayFunctionException(new InvalidGatewayFunctionCallException(_eType, 0xFF, 0x01, baReturned));

            Assert.Equal(_eExpected, GatewayFunctionsDaliSystem.GetFunctionState(exFuncError));
            // No exception at all maps to OK.
            Assert.Equal(EnumDaliSystemFunctionState.OK, GatewayFunctionsDaliSystem.GetFunctionState((GatewayFunctionException)null));
        }

        [Fact]
        public async Task ResetIsRefusedWhileTheRegisterHoldsAnInvalidCall()
        {
            DaliGatewayTestBed bed = new DaliGatewayTestBed().Addressed();
            // Level 0 before the call; the last assertion checks that the refused reset left it at
            // 0.
            bed[DaliGatewayTestBed.nLONG_ADDRESS_LED].Level = 0;
            //! Another tool wrote a function the gateway does not know: the register answers [FF, function, 00, FF].
            bed.Gateway.WriteProperty(SimulatedGateway.bOBJECT_INDEX_DALI_SYSTEM_1, SimulatedDaliSystem.bPID_DALI_COMMISSIONING, 1, 1, new byte[] { 0x07, 0, 0, 0 });
            // Captures the last state the gateway functions announce for display.
            UpdateGatewayFunctionStateEventArgs shown = null;
            bed.Functions.UpdateGatewayFunctionState += (_sender, _e) => shown = _e;

            // The failure comes back in the awaited result rather than as an exception.
            CallGatewayFunctionResult result = await bed.Functions.ResetDaliSystem();

            Assert.IsType<InvalidGatewayFunctionCallException>(result.Errors.FuncError.InnerException);
            // The announced state carries the same invalid-call error and maps to
            // ErrorCallingFunction.
            Assert.Equal(EnumDaliSystemFunctionState.ErrorCallingFunction, GatewayFunctionsDaliSystem.GetFunctionState(shown.FuncError));
            Assert.Equal(0, bed[DaliGatewayTestBed.nLONG_ADDRESS_LED].Level);
            // The lock is released even though the call failed.
            Assert.False(bed.Line.IsLocked);
        }

        [Fact]
        public async Task GatewayOfAnotherHardwareTypeIsShownAsConnectionError()
        {
            DaliGatewayTestBed bed = new DaliGatewayTestBed().Addressed();
            // Replaces the device's gateway with one whose hardware type differs from the
            // product's.
            bed.EtsDevice.Gateway = new SimulatedGateway(new byte[] { 0x00, 0x00, 0x00, 0x8E, 0x02, 0x00 });
            EnumConnectionState eShown = EnumConnectionState.NotConnected;
            // Keeps the last state reported through ConnectionStateChanged.
            bed.Communication.ConnectionStateChanged += (_sender, _e) => eShown = bed.Communication.ConnectionState;

            CallGatewayFunctionErrors errors = await bed.Functions.SwitchAllDaliRealDevices(EnumSwitch.Off);

            Assert.IsType<InvalidHardwareTypeException>(errors.ConnectionError);
            Assert.Equal(EnumConnectionState.ConnectionErrorInvalidHardwareType, eShown);
            // Every device is still at full level, so no switch command reached the line.
            Assert.All(bed.Line.Devices, _device => Assert.Equal(SimulatedDaliDevice.bLEVEL_MAX, _device.Level));
        }

        //! The search first compares the project device ids: a gateway commissioned from another project is refused.
        [Fact]
        public async Task GatewayOfAnotherProjectIsRefusedByTheProjectDeviceIdCheck()
        {
            DaliGatewayTestBed bed = new DaliGatewayTestBed();
            // A freshly generated id stands for a project other than the default one.
            ulong lIdOfOtherProject = CSInterfaceObjectDaliSystem.GenerateProjectDeviceId();
            InvalidProjectDeviceIdDetectedEventArgs detected = null;
            bed.Functions.InvalidProjectDeviceIdDetected += (_sender, _e) => detected = _e;

            // SetProjectDeviceId writes the id into the gateway; checking against that same id
            // then passes.
            Assert.False((await bed.Functions.SetProjectDeviceId(lIdOfOtherProject)).HasError);
            Assert.False((await bed.Functions.CheckProjectDeviceIds(lIdOfOtherProject)).HasError);
            // Checking against the default id fails because the gateway now holds the other one.
            CallGatewayFunctionErrors errors = await bed.Functions.CheckProjectDeviceIds(DaliConst.lPROJECT_DEVICE_ID_DEFAULT);

            Assert.IsType<InvalidProjectDeviceIdException>(errors.ConnectionError);
            Assert.Equal(EnumConnectionState.ConnectionErrorInvalidProjectDeviceId, bed.Communication.ConnectionState);
            // The event reports both ids: the gateway's in ProjectDeviceIdGateway and the checked
            // one in ProjectDeviceIdDatabase.
            Assert.Equal(lIdOfOtherProject, detected.ProjectDeviceIdGateway);
            Assert.Equal(DaliConst.lPROJECT_DEVICE_ID_DEFAULT, detected.ProjectDeviceIdDatabase);
        }

        [Fact]
        public async Task ReadOfADeviceThatDoesNotAnswerReportsAnError()
        {
            DaliGatewayTestBed bed = new DaliGatewayTestBed().Addressed();

            // EVG 9 has no device on the line, which holds only EVGs 1 to 3, so the gateway
            // reports an error.
            CallGatewayFunctionResult result = await bed.Functions.ReadDaliRealDeviceBrightness(DaliGatewayTestBed.RealDevice(9));

            Assert.IsType<GatewayFunctionReportsErrorException>(result.Errors.FuncError.InnerException);
            Assert.Equal(EnumDaliSystemFunctionState.Error, GatewayFunctionsDaliSystem.GetFunctionState(result.Errors.FuncError));
            // After the failure no function call stays active, so later calls are not refused.
            Assert.False(bed.Functions.FunctionCallIsActive);
        }
    }
}
