/*
 * Drives the gateway functions on an addressed test bed. One test starts blinking for
 * RealDevice(2) and waits until the function sequence polls. It then stops with a null device list
 * and expects no error, no active sequence and a blink state of 0. The other test switches
 * RealDevice(2) off and checks the levels of two simulated devices.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dratalix.CS.DaliGwDca;
using Knx.Ets.Sdk.Simulation;
using Xunit;

namespace Dalnorio.CS.DaliGwDca.Tests
{
    //! What the commissioning view's real devices tree asks of the gateway: stop blinking (menu, or ETS starting a
    //! device operation) with no list of devices, and switch one device.
    public class RealDevicesTreeGatewayFunctionsTests
    {
        [Fact]
        public async Task BlinkingIsStoppedWithoutAListOfDevices()
        {
            DaliGatewayTestBed bed = new DaliGatewayTestBed().Addressed();
            await bed.Functions.BlinkSelectedDaliRealDevices(new List<IDaliRealDevice> { DaliGatewayTestBed.RealDevice(2) }, EnumBlink.Start);
            Assert.Equal(1, bed.BlinkState());
            // The stop is only sent once polling runs, so it meets a sequence that is fully active
            // rather than one that is still starting.
            await GatewayFunctionsDaliSystemTests.WaitUntil(() => bed.Functions.FunctionSequence?.IsPollingActive == true);

            CallGatewayFunctionErrors stopped = await bed.Functions.BlinkSelectedDaliRealDevices(null, EnumBlink.Stop);

            Assert.False(stopped.HasError);
            Assert.False(bed.Functions.FunctionSequenceIsActive);
            Assert.Equal(0, bed.BlinkState());
        }

        [Fact]
        public async Task OneDeviceIsSwitchedOffWhileTheOthersStayOn()
        {
            DaliGatewayTestBed bed = new DaliGatewayTestBed().Addressed();

            CallGatewayFunctionErrors errors = await bed.Functions.SwitchDaliRealDevice(DaliGatewayTestBed.RealDevice(2), EnumSwitch.Off);

            Assert.False(errors.HasError);
            // The test expects only the device at nLONG_ADDRESS_TW to drop to 0, while the one at
            // nLONG_ADDRESS_LED keeps bLEVEL_MAX, so the off command must reach one device and not
            // the whole bus.
            Assert.Equal(0, bed[DaliGatewayTestBed.nLONG_ADDRESS_TW].Level);
            Assert.Equal(SimulatedDaliDevice.bLEVEL_MAX, bed[DaliGatewayTestBed.nLONG_ADDRESS_LED].Level);
        }
    }
}
