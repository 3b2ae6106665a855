/*
 * Drives the commissioning and test-tab jobs of DALI system 1 from the DCA's gateway functions
 * down to the simulated gateway, and checks the effect on the simulated DALI devices.
 * DaliGatewayTestBed builds the shared setup: one project with the gateway, three devices on the
 * line of system 1, and a DeviceCommunication whose system-1 gateway functions the tests call.
 * Synchronous commissioning functions run inside Locked, which opens a session, takes the lock and
 * releases it in a finally block. The async jobs are awaited directly. Search reaches a private
 * DeviceCommunication method through reflection and rebuilds the found devices from the long
 * addresses, device types and sub information it reads back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Dratalix.CS.DaliGwDca;
using Dratalix.Knx.Ets.Sdk.AddIns.AddInViews;
using Dratalix.Knx.Ets.Sdk.Network;
using Dratalix.Knx.Ets.Sdk.Project;
using Knx.Ets.Sdk.AddIns.AddInViews;
using Knx.Ets.Sdk.Simulation;
using Xunit;
using EtsProject = Knx.Ets.Sdk.Project.Project;

namespace Dalnorio.CS.DaliGwDca.Tests
{
    //! A gateway device in an ETS project with three DALI devices on the line of DALI system 1, and the DCA's
    //! device communication for it (as DaliGwDca.CreateDcaUi builds it). The managers above need the ETS
    //! parameter layer, which cannot load under Mono: the jobs are reached from the gateway functions down.
    internal sealed class DaliGatewayTestBed
    {
        /// <summary>
        /// Added in ascending order, which is the order the search assertions expect them back.
        /// </summary>
        public const uint nLONG_ADDRESS_LED = 0x100001;
        public const uint nLONG_ADDRESS_TW = 0x100002;
        public const uint nLONG_ADDRESS_RGBW = 0x100003;

        public DaliGatewayTestBed()
        {
            EtsProject etsProject = EtsProjectParameterTests.CreateProjectWithGateway();
            EtsDevice = etsProject.DefaultInstallation.AllDevices.Single();
            Gateway = EtsDevice.Gateway;
            Line = Gateway.DaliSystem1;
            // Type 6 for the LED device; the two type-8 devices get the sub info values 0x02 and
            // 0x80, which the search test reads as colour-temperature and RGB support.
            Line.AddDevice(nLONG_ADDRESS_LED, 6);
            Line.AddDevice(nLONG_ADDRESS_TW, 8, 0x02);
            Line.AddDevice(nLONG_ADDRESS_RGBW, 8, 0x80);

            Log = new CSLoggerEts("DCA");
            Project = new ProjectAdapter(etsProject);
            // The DCA side reaches the same device through a ProjectAdapter, while the simulator
            // side uses the ETS object directly; both wrap one project.
            IDevice device = Project.DefaultInstallation.AllDevices.Single();
            CSEtsInfo etsInfo = new CSEtsInfo(Log, new InitializationContextAdapter(new InitializationContext(etsProject)), "M008E-A01CF");
            Communication = new DeviceCommunication(Log, etsInfo, Project, device, false);
            // Every job in these tests goes through the functions of DALI system 1.
            Functions = Communication.GatewayFunctions.GetDaliSystem(EnumDaliSystem.Dali1);
        }

        public Knx.Ets.Sdk.Project.Device EtsDevice { get; }
        public SimulatedGateway Gateway { get; }
        public SimulatedDaliSystem Line { get; }
        public ILogger Log { get; }
        public IProject Project { get; }
        public DeviceCommunication Communication { get; }
        public IGatewayFunctionsDaliSystem Functions { get; }

        /// <summary>
        /// Finds a simulated device by long address; Single throws if the address is absent or
        /// appears twice.
        /// </summary>
        public SimulatedDaliDevice this[uint _nLongAddress] => Line.Devices.Single(_device => _device.LongAddress == _nLongAddress);

        //! The line as it is after a search: the devices answer to EVG 1, 2, 3 in the order of their long addresses.
        public DaliGatewayTestBed Addressed()
        {
            byte bShortAddress = 0;
            // Post-increment gives 0, 1, 2 in list order; EVG n is short address n - 1, as the
            // commissioning test confirms (EVG 5 becomes 4).
            Line.Devices.ForEach(_device => _device.ShortAddress = bShortAddress++);
            return this;
        }

        //! The DCA's real device for EVG number _bEvg.
        public static IDaliRealDevice RealDevice(byte _bEvg)
        {
            // _bEvg fills both numeric positions after the name; the long address is 0xFFFFFF and
            // the type list is empty.
            return new DaliRealDevice("EVG " + _bEvg, _bEvg, _bEvg, 0xFFFFFF, EnumDaliDeviceCommissioningState.dcsCommissioned, string.Empty, 0, new List<IDaliDeviceTypeAndSubInfo>());
        }

        //! Runs _action inside a device session with the DALI system locked, as the commissioning functions do.
        public void Locked(Action<IDeviceManagement> _action)
        {
            using (IDeviceManagement devMgmnt = Communication.CreateDeviceManagement())
            {
                Communication.TryConnectAndCheckDevice(devMgmnt);
                // The DALI system must be idle before the lock is requested; if either check
                // fails, _action does not run.
                Assert.True(Functions.IsIdle(devMgmnt));
                Assert.True(Functions.RequestLock(devMgmnt));
                try
                {
                    _action(devMgmnt);
                }
                finally
                {
                    // ReleaseLock and Disconnect run in finally, so an assertion failing inside
                    // _action does not leave the simulated line locked.
                    Functions.ReleaseLock(devMgmnt);
                    devMgmnt.Disconnect();
                }
            }
        }

        //! The blink state the gateway reports for DALI system 1 (last byte of the test result).
        public byte BlinkState()
        {
            byte[] baResult = null;
            // The gateway refuses an empty request with an empty result, on which Last() would
            // throw, so a one-byte request { 0 } is sent.
            Gateway.ReadFunctionProperty(SimulatedGateway.bOBJECT_INDEX_DALI_SYSTEM_1, SimulatedDaliSystem.bPID_DALI_TEST, new byte[] { 0 }, ref baResult);
            return baResult.Last();
        }
    }

    //! The jobs of the commissioning and test tabs, from the gateway functions to the simulated gateway.
    public class GatewayFunctionsDaliSystemTests
    {
        //! The search as DeviceCommunication.DoSearchForDaliDevices runs it: addressing, then long addresses, device types and sub information.
        private static List<IDaliRealDevice> Search(DaliGatewayTestBed _bed, out CSCountOfDaliDevices _count)
        {
            // SearchDaliEvgs is private, so it is looked up by reflection; if it is renamed,
            // GetMethod returns null and the call below throws.
            MethodInfo searchDaliEvgs = typeof(DeviceCommunication).GetMethod("SearchDaliEvgs", BindingFlags.Instance | BindingFlags.NonPublic);
            List<IDaliRealDevice> liFound = new List<IDaliRealDevice>();
            CSCountOfDaliDevices count = null;

            _bed.Locked(_devMgmnt =>
            {
                // The project device ids are checked against the default id before the search.
                _bed.Functions.CheckProjectDeviceIds(_devMgmnt, DaliConst.lPROJECT_DEVICE_ID_DEFAULT);
                // The argument list must match the private method's parameters exactly, otherwise
                // Invoke throws.
                count = (CSCountOfDaliDevices)searchDaliEvgs.Invoke(_bed.Communication, new object[] { new BackgroundWorker { WorkerReportsProgress = true }, _devMgmnt, EnumDaliSystem.Dali1, false, false, false });
                // Long addresses are read from the gateway after the search, keyed by EVG; types
                // and sub info are then read for the same keys.
                Dictionary<int, uint> dicLongAddresses = CSPropertyAccessDaliSystem.GetLongAdressesOfDaliDevices(_bed.Log, _devMgmnt, EnumIntObjectDaliSystem.Dali1);
                var dicTypes = CSPropertyAccessDaliSystem.GetDeviceTypesOfDaliDevices(_bed.Log, _devMgmnt, EnumIntObjectDaliSystem.Dali1, dicLongAddresses);
                var dicSubInfos = CSPropertyAccessDaliSystem.GetDeviceSubInfoOfDaliDevices(_bed.Log, _devMgmnt, EnumIntObjectDaliSystem.Dali1, dicTypes);
                foreach (var entry in dicLongAddresses)
                {
                    // Each entry becomes a found device built from its key and long address, with
                    // types and sub info joined by the same key; dicTypes and dicSubInfos must
                    // contain every key, or the indexer throws.
                    liFound.Add(new DaliRealDevice(string.Empty, uint.MaxValue, (byte)entry.Key, entry.Value, EnumDaliDeviceCommissioningState.dcsNotCommissioned,
                        string.Empty, 0, DaliRealDevice.CreateListDaliDeviceTypeAndSubInfos(dicTypes[entry.Key], dicSubInfos[entry.Key])));
                }
            });

            _count = count;
            return liFound;
        }

        [Fact]
        public void SearchFindsTheThreeDevicesWithTheirTypes()
        {
            DaliGatewayTestBed bed = new DaliGatewayTestBed();
            List<IDaliRealDevice> liFound = Search(bed, out CSCountOfDaliDevices count);

            // The bed is not Addressed() here, and the search counts all three devices as new.
            Assert.Equal(3, count.AllDevices);
            Assert.Equal(3, count.NewDevices);
            Assert.Equal(new uint[] { DaliGatewayTestBed.nLONG_ADDRESS_LED, DaliGatewayTestBed.nLONG_ADDRESS_TW, DaliGatewayTestBed.nLONG_ADDRESS_RGBW }, liFound.Select(_device => _device.LongAddress));
            // The long-address table's keys are 1, 2, 3, assigned in long-address order.
            Assert.Equal(new byte[] { 1, 2, 3 }, liFound.Select(_device => _device.ShortAddress));
            Assert.True(liFound[0].HasDaliDeviceType(EnumDaliDeviceType.DT6_LED_LampControlGear));
            // DT8 sub info comes back as a raw value and is decoded with
            // SubInformationOfDaliDeviceType8.
            SubInformationOfDaliDeviceType8 subInfoTw = new SubInformationOfDaliDeviceType8(liFound[1].GetDaliSubInfoForDaliDeviceType(EnumDaliDeviceType.DT8_ColourControlGear).RawValue);
            SubInformationOfDaliDeviceType8 subInfoRgbw = new SubInformationOfDaliDeviceType8(liFound[2].GetDaliSubInfoForDaliDeviceType(EnumDaliDeviceType.DT8_ColourControlGear).RawValue);
            Assert.True(subInfoTw.Supports_ColourTemperature);
            Assert.True(subInfoRgbw.Supports_RGB);
            // Locked released the lock after the search.
            Assert.False(bed.Line.IsLocked);
        }

        [Fact]
        public void ADeviceTypeTheDcaDoesNotKnowLeavesTheSearchAndTheOtherTypesIntact()
        {
            DaliGatewayTestBed bed = new DaliGatewayTestBed();
            //! Device type 51 (DALI-2 energy reporting) has no EnumDaliDeviceType value.
            bed.Line.AddDevice(0x100004, 51);

            List<IDaliRealDevice> liFound = Search(bed, out CSCountOfDaliDevices count);

            // The device with the unknown type is still found and counted, making four.
            Assert.Equal(4, count.AllDevices);
            // Its type list is empty, while the devices before it keep their types.
            Assert.Empty(liFound[3].DaliDeviceTypeAndSubInfos);
            Assert.True(liFound[0].HasDaliDeviceType(EnumDaliDeviceType.DT6_LED_LampControlGear));
            Assert.True(new SubInformationOfDaliDeviceType8(liFound[2].GetDaliSubInfoForDaliDeviceType(EnumDaliDeviceType.DT8_ColourControlGear).RawValue).Supports_RGB);
        }

        [Fact]
        public void CommissioningWritesShortAddressesAndGroupsIntoTheGateway()
        {
            DaliGatewayTestBed bed = new DaliGatewayTestBed().Addressed();
            //! Planned: the TW device to EVG 5, the RGBW device to EVG 6, both in group 2; the LED device stays at EVG 1.
            Dictionary<int, uint> dicLongAddresses = new Dictionary<int, uint> { { 1, DaliGatewayTestBed.nLONG_ADDRESS_LED }, { 5, DaliGatewayTestBed.nLONG_ADDRESS_TW }, { 6, DaliGatewayTestBed.nLONG_ADDRESS_RGBW } };
            // Group 2 holds EVGs 5 and 6.
            GroupAssignmentTable group2 = new GroupAssignmentTable();
            group2.Assign(5);
            group2.Assign(6);
            // 32 tables with index 0 as group 1; only group 2, at index 1, is not empty.
            List<GroupAssignmentTable> liGroups = Enumerable.Range(1, 32).Select(_n => _n == 2 ? group2 : new GroupAssignmentTable()).ToList();
            // An all-empty table set is passed as the last commissioning.
            List<GroupAssignmentTable> liLastCommissioning = Enumerable.Range(1, 32).Select(_n => new GroupAssignmentTable()).ToList();

            bed.Locked(_devMgmnt =>
            {
                // Every planned EVG gets DT6 as its device type, set before the long addresses.
                bed.Functions.SetDeviceTypesOfDaliDevices(_devMgmnt, dicLongAddresses.ToDictionary(_e => _e.Key, _e => new List<EnumDaliDeviceType> { EnumDaliDeviceType.DT6_LED_LampControlGear }));
                bed.Functions.SetLongAdressesOfDaliDevices(_devMgmnt, dicLongAddresses);
                // Short addresses are updated before the groups, so group 2's EVGs 5 and 6 exist
                // when the group update runs.
                Assert.Equal(EnumFunctionState.Complete, bed.Functions.UpdateEvgShortAddressAssigments(_devMgmnt, DaliConst.bALL_EVGS, false));
                bed.Functions.SetGroupAssignments(_devMgmnt, liGroups, liLastCommissioning);
                Assert.Equal(EnumFunctionState.Complete, bed.Functions.UpdateEvgGroupAssigments(_devMgmnt, DaliConst.bALL_EVGS));
            });

            Assert.Equal(0, bed[DaliGatewayTestBed.nLONG_ADDRESS_LED].ShortAddress);
            // EVG 5 becomes short address 4 and EVG 6 becomes 5; the LED device stays at EVG 1,
            // short address 0.
            Assert.Equal(4, bed[DaliGatewayTestBed.nLONG_ADDRESS_TW].ShortAddress);
            Assert.Equal(5, bed[DaliGatewayTestBed.nLONG_ADDRESS_RGBW].ShortAddress);
            Assert.Equal(0u, bed[DaliGatewayTestBed.nLONG_ADDRESS_LED].Groups);
            // Group n is bit n - 1 of the mask, so group 2 gives 0x2.
            Assert.Equal(0x2u, bed[DaliGatewayTestBed.nLONG_ADDRESS_TW].Groups);
            Assert.Equal(0x2u, bed[DaliGatewayTestBed.nLONG_ADDRESS_RGBW].Groups);
            Assert.False(bed.Line.IsLocked);
        }

        [Fact]
        public async Task AllDevicesAreSwitchedOffAndOnByTheCommand()
        {
            DaliGatewayTestBed bed = new DaliGatewayTestBed().Addressed();
            IGatewayFunctions gatewayFunctions = bed.Communication.GatewayFunctions;

            // The command does not wait for the gateway, so the test polls the device levels
            // instead of awaiting it.
            new CallSwitchAllDaliDevicesCommand(gatewayFunctions, EnumDaliSystem.Dali1, EnumSwitch.Off).Execute(null);
            await WaitUntil(() => bed.Line.Devices.All(_device => _device.Level == 0));
            // The off call must finish first, otherwise the on command would meet an active
            // function call and be refused.
            await WaitUntil(() => !bed.Functions.FunctionCallIsActive);
            new CallSwitchAllDaliDevicesCommand(gatewayFunctions, EnumDaliSystem.Dali1, EnumSwitch.On).Execute(null);
            await WaitUntil(() => bed.Line.Devices.All(_device => _device.Level == SimulatedDaliDevice.bLEVEL_MAX));
        }

        [Fact]
        public async Task BrightnessOfARealDeviceIsSetAndReadBack()
        {
            DaliGatewayTestBed bed = new DaliGatewayTestBed().Addressed();
            IDaliRealDevice realDevice = DaliGatewayTestBed.RealDevice(2);

            // RealDevice(2) is EVG 2, short address 1, which is the TW device.
            CallGatewayFunctionErrors errors = await bed.Functions.SetDaliRealDeviceBrightness(realDevice, 100);
            CallGatewayFunctionResult result = await bed.Functions.ReadDaliRealDeviceBrightness(realDevice);

            Assert.False(errors.HasError);
            // Only the TW device changes; the LED device keeps full level.
            Assert.Equal(100, bed[DaliGatewayTestBed.nLONG_ADDRESS_TW].Level);
            Assert.Equal(SimulatedDaliDevice.bLEVEL_MAX, bed[DaliGatewayTestBed.nLONG_ADDRESS_LED].Level);
            Assert.Equal(100, Assert.IsType<EvgBrightnessData>(result.Response).Brightness);
        }

        [Fact]
        public async Task ColourTemperatureOfAGroupReachesItsMembers()
        {
            DaliGatewayTestBed bed = new DaliGatewayTestBed().Addressed();
            // 0x4 is bit 2, putting the TW device in group 3; the RGBW device is not made a
            // member.
            bed[DaliGatewayTestBed.nLONG_ADDRESS_TW].Groups = 0x4;
            IDaliGroup group3 = new DaliGroup("Group 3", false, 3, EnumDaliGroupType.BrightnessAndColourTemperature, EnumDaliDeviceState.dsAssigned, EnumDaliDeviceCommissioningState.dcsCommissioned, false);

            CallGatewayFunctionErrors errors = await bed.Functions.SetDaliGroupColourTemp(group3, 2700);
            CallGatewayFunctionResult result = await bed.Functions.ReadDaliGroupColourTemp(group3);

            Assert.False(errors.HasError);
            Assert.Equal(2700, bed[DaliGatewayTestBed.nLONG_ADDRESS_TW].ColourTemp);
            // A device outside the group keeps the simulator's reset colour temperature.
            Assert.Equal(SimulatedDaliDevice.wRESET_COLOUR_TEMP, bed[DaliGatewayTestBed.nLONG_ADDRESS_RGBW].ColourTemp);
            Assert.Equal(2700, Assert.IsType<ChannelColourTempData>(result.Response).ColourTemp);
        }

        //! The group and single-device views set brightness on the KNX scale: 255 = 100 % = the DALI level 254.
        [Fact]
        public async Task FullBrightnessOfAGroupLightsItsMembersFullyAndReadsBackAsFull()
        {
            DaliGatewayTestBed bed = new DaliGatewayTestBed().Addressed();
            bed[DaliGatewayTestBed.nLONG_ADDRESS_TW].Groups = 0x4;
            IDaliGroup group3 = new DaliGroup("Group 3", false, 3, EnumDaliGroupType.Brightness, EnumDaliDeviceState.dsAssigned, EnumDaliDeviceCommissioningState.dcsCommissioned, false);
            // Everything is switched off first, so full level on the TW device can only come from
            // the group command.
            await bed.Functions.SwitchAllDaliRealDevices(EnumSwitch.Off);

            CallGatewayFunctionErrors errors = await bed.Functions.SetDaliGroupBrightness(group3, 255);
            CallGatewayFunctionResult result = await bed.Functions.ReadDaliGroupBrightness(group3);

            Assert.False(errors.HasError);
            Assert.Equal(SimulatedDaliDevice.bLEVEL_MAX, bed[DaliGatewayTestBed.nLONG_ADDRESS_TW].Level);
            // The LED device is not in group 3 and stays off.
            Assert.Equal(0, bed[DaliGatewayTestBed.nLONG_ADDRESS_LED].Level);
            Assert.Equal(255, Assert.IsType<ChannelBrightnessData>(result.Response).Brightness);
        }

        [Fact]
        public async Task ColourOfASingleDeviceIsSetAndReadBack()
        {
            DaliGatewayTestBed bed = new DaliGatewayTestBed().Addressed();
            //! Single device 7 drives EVG 3: its short-address parameter, as the ETS download gives it to the gateway.
            DaliGatewayProduct.GetParameter(bed.EtsDevice, DbConst.nPARA_ID_SINGLEDEVICE_SHORT_ADDRESS + 6 * DbConst.nPARA_ID_OFFSET).Value = 3;
            // Number 7 matches the parameter set above at offset 6 × nPARA_ID_OFFSET, since single
            // device n uses offset n - 1.
            IDaliSingleDevice singleDevice = new DaliSingleDevice("Spot", false, 7, 3, EnumDaliDeviceType.DT8_ColourControlGear, (byte)EnumDaliColourType.Rgbw,
                EnumDaliDeviceState.dsAssigned, EnumDaliDeviceCommissioningState.dcsCommissioned, false);

            //! 0xWWRRGGBB
            CallGatewayFunctionErrors errors = await bed.Functions.SetDaliSingleDeviceColour(singleDevice, EnumColourType.Rgbw, 0x40C08020);
            CallGatewayFunctionResult result = await bed.Functions.ReadDaliSingleDeviceColour(singleDevice, EnumColourType.Rgbw);

            Assert.False(errors.HasError);
            SimulatedDaliDevice rgbw = bed[DaliGatewayTestBed.nLONG_ADDRESS_RGBW];
            // 0x40C08020 splits into white 0x40, red 0xC0, green 0x80 and blue 0x20, checked here
            // in red, green, blue, white order.
            Assert.Equal(new byte[] { 0xC0, 0x80, 0x20, 0x40 }, new[] { rgbw.Red, rgbw.Green, rgbw.Blue, rgbw.White });
            // The read returns the same packed value.
            Assert.Equal(0x40C08020u, Assert.IsType<ChannelColourData>(result.Response).ColourData.ColorValue);
        }

        [Fact]
        public async Task SceneIsLearnedAndActivated()
        {
            DaliGatewayTestBed bed = new DaliGatewayTestBed().Addressed();
            // The third argument, 12, is the scene number the device stores, as HasScene(12)
            // checks below.
            IDaliScene scene = new DaliScene("Evening", 1, 12);
            // The LED device is at 30 when the scene is learned; the other devices are at full
            // level.
            await bed.Functions.SetDaliRealDeviceBrightness(DaliGatewayTestBed.RealDevice(1), 30);

            CallGatewayFunctionErrors learned = await bed.Functions.LearnDaliScene(scene);
            // All devices are off between learning and activation, so the restored levels can only
            // come from the scene.
            await bed.Functions.SwitchAllDaliRealDevices(EnumSwitch.Off);
            CallGatewayFunctionErrors activated = await bed.Functions.ActivateDaliScene(scene);

            Assert.False(learned.HasError || activated.HasError);
            Assert.True(bed[DaliGatewayTestBed.nLONG_ADDRESS_LED].HasScene(12));
            Assert.Equal(30, bed[DaliGatewayTestBed.nLONG_ADDRESS_LED].Level);
            // The TW device returns to full level, the level it had when the scene was learned.
            Assert.Equal(SimulatedDaliDevice.bLEVEL_MAX, bed[DaliGatewayTestBed.nLONG_ADDRESS_TW].Level);
        }

        [Fact]
        public async Task BlinkingIsStartedAndStopped()
        {
            DaliGatewayTestBed bed = new DaliGatewayTestBed().Addressed();
            List<IDaliRealDevice> liSelected = new List<IDaliRealDevice> { DaliGatewayTestBed.RealDevice(1), DaliGatewayTestBed.RealDevice(3) };

            CallGatewayFunctionErrors started = await bed.Functions.BlinkSelectedDaliRealDevices(liSelected, EnumBlink.Start);
            Assert.False(started.HasError);
            Assert.True(bed.Functions.FunctionSequenceIsActive);
            // The last byte of the test result is 1 while the lamps blink and 0 after the stop.
            Assert.Equal(1, bed.BlinkState());
            //! The DCA polls the blink state while the lamps blink; stop comes while it polls, as from the user.
            await WaitUntil(() => bed.Functions.FunctionSequence?.IsPollingActive == true);

            // The stop is accepted while the blink state is polled, and it ends the sequence.
            CallGatewayFunctionErrors stopped = await bed.Functions.BlinkSelectedDaliRealDevices(liSelected, EnumBlink.Stop);
            Assert.False(stopped.HasError);
            Assert.False(bed.Functions.FunctionSequenceIsActive);
            Assert.Equal(0, bed.BlinkState());
        }

        [Fact]
        public async Task SecondFunctionWhileAReadIsPollingIsRefused()
        {
            DaliGatewayTestBed bed = new DaliGatewayTestBed().Addressed();
            CallSwitchAllDaliDevicesCommand commandOff = new CallSwitchAllDaliDevicesCommand(bed.Communication.GatewayFunctions, EnumDaliSystem.Dali1, EnumSwitch.Off);

            // Not awaited, so the read is still active when the next calls arrive.
            Task<CallGatewayFunctionResult> reading = bed.Functions.ReadDaliRealDeviceBrightness(DaliGatewayTestBed.RealDevice(1));

            //! The test buttons are disabled while a function call is active; a call that comes anyway is refused.
            Assert.False(commandOff.CanExecute(null));
            await Assert.ThrowsAsync<InvalidOperationException>(() => bed.Functions.SetDaliRealDeviceBrightness(DaliGatewayTestBed.RealDevice(1), 0));
            // The read still reports full level, so the refused set never reached the device.
            Assert.Equal(SimulatedDaliDevice.bLEVEL_MAX, Assert.IsType<EvgBrightnessData>((await reading).Response).Brightness);
            Assert.True(commandOff.CanExecute(null));
        }

        /// <summary>
        /// Checks the condition up to 100 times, 50 ms apart (about 5 s), then asserts it once
        /// more, so a timeout fails with the condition still false.
        /// </summary>
        internal static async Task WaitUntil(Func<bool> _fnCondition)
        {
            for (int n = 0; n < 100 && !_fnCondition(); n++)
            {
                await Task.Delay(50);
            }
            Assert.True(_fnCondition());
        }
    }
}
