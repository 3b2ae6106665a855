/*
 * Defines the enumerations shared across the gateway, DALI and ETS code. They cover addressing and
 * channel modes, DALI device, colour and group types, device and commissioning states, gateway
 * function IDs, state codes and load states. Several enums give one value more than one name.
 * Several fix an underlying type of byte or ushort, so their values fit a single byte or word
 * directly.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Byte-backed, with modes numbered 0 to 5 and no gaps.
    /// </summary>
    public enum EnumAddressing : byte
    {
        CentralControl = 0,
        GroupControl16 = 1,
        GroupControl32 = 2,
        GroupControl16AndDeviceControl = 3,
        GroupControl32AndDeviceControl = 4,
        DeviceControl = 5,
    }

    public enum EnumBlink : byte
    {
        Stop = 0,
        Start = 1,
    }

    /// <summary>
    /// Same names and values as EnumDaliChannelType, so a cast between the two keeps its meaning.
    /// The values also match the channel-type parameter described in DbConst.
    /// </summary>
    public enum EnumChannelType : byte
    {
        DaliGroup = 0,
        DaliSingleDevice = 1,
    }

    /// <summary>
    /// Rgb is 0 here but 1 in EnumDaliColourType, so a direct cast changes the meaning:
    /// EnumColourType.Rgbw (1) becomes EnumDaliColourType.Rgb. RGB is an alias of Rgb.
    /// </summary>
    public enum EnumColourType : byte
    {
        Rgb = 0,
        Rgbw = 1,
        RGB = Rgb,
    }

    /// <summary>
    /// Values jump from 7 to 10 and 11, so the states are not a contiguous range and cannot be
    /// iterated by incrementing.
    /// </summary>
    public enum EnumCommissionDaliEvgsState
    {
        CommissionDaliEvgs = 1,
        WriteDaliLongAddresses = 2,
        WriteDaliDeviceTypes = 3,
        WriteSubInfoOfDaliDeviceTypes = 4,
        WriteGroupAssignmentTables = 5,
        UpdateEvgGroupAssignments = 6,
        UpdateEvgShortAddressAssignments = 7,
        DaliEvgsCompleted = 10,
        DaliGroupsCompleted = 11,
    }

    /// <summary>
    /// NotConnected is 0 and so is the default of an unset field; the error reasons run from 3 to
    /// 8.
    /// </summary>
    public enum EnumConnectionState
    {
        NotConnected = 0,
        Connected = 1,
        ConnectionPending = 2,
        ConnectionError = 3,
        ConnectionErrorInvalidIndividualAddress = 4,
        ConnectionErrorNoConnectionAvailable = 5,
        ConnectionErrorNoResponseReceived = 6,
        ConnectionErrorInvalidHardwareType = 7,
        ConnectionErrorInvalidProjectDeviceId = 8,
    }

    public enum EnumDaliChannelType : byte
    {
        DaliGroup = 0,
        DaliSingleDevice = 1,
    }

    public enum EnumDaliColourType : byte
    {
        ColourTemperature = 0,
        Rgb = 1,
        Rgbw = 2,
        XyCoordinates = 3,
    }

    /// <summary>
    /// dcUnknown is 0xFFFF rather than 0, so default(EnumDaliDeviceCategory) is dcGroup, and an
    /// unset field reads as a group.
    /// </summary>
    public enum EnumDaliDeviceCategory
    {
        dcUnknown = 0xFFFF,
        dcGroup = 0,
        dcSingleDevice = 1,
        dcSensor = 2,
        dcRealDeviceContainer = 3,
    }

    /// <summary>
    /// Standby is an alias of dcsNotCommissioned. Both names compare equal, and ToString may return
    /// either name.
    /// </summary>
    public enum EnumDaliDeviceCommissioningState
    {
        dcsNotCommissioned = 0,
        dcsCommissioningRequired = 1,
        dcsCommissioned = 2,
        Standby = dcsNotCommissioned,
    }

    public enum EnumDaliDeviceManagerState
    {
        Unknown = 0,
        Loading = 1,
        Loaded = 2,
    }

    /// <summary>
    /// dsUnknown is 0xFFFF, so the default value is dsNotAssigned. Unknown is an alias of
    /// dsUnknown.
    /// </summary>
    public enum EnumDaliDeviceState
    {
        dsUnknown = 0xFFFF,
        dsNotAssigned = 0,
        dsAssigned = 1,
        Unknown = dsUnknown,
    }

    /// <summary>
    /// Byte-backed, with DT0 to DT9 at 0 to 9, Universal at 254 and Unused at 255. Free, unknown
    /// and DT_Unbekannt all equal Unused. Because aliases share values, a switch cannot list an
    /// alias and its target as separate case labels.
    /// </summary>
    public enum EnumDaliDeviceType : byte
    {
        DT0_FluorescentlampControlGear = 0,
        DT1_SelfContainedEmergencyControlGear = 1,
        DT2_DischargeLlampControlGear = 2,
        DT3_LowVoltageHalogenLampControlGear = 3,
        DT4_IncandescentLampDimmer = 4,
        DT5_10V_DC_Converter = 5,
        DT6_LED_LampControlGear = 6,
        DT7_SwitchingControlGear = 7,
        DT8_ColourControlGear = 8,
        DT9_Sequenzer = 9,
        Universal = 254,
        Unused = 255,
        dtFluorescentLamp = DT0_FluorescentlampControlGear,
        dtNONDIMMABLELAMP = DT2_DischargeLlampControlGear,
        dtLVHALOGENEN = DT3_LowVoltageHalogenLampControlGear,
        dtHVHALOGENEN = DT4_IncandescentLampDimmer,
        dtLEDMODULE = DT6_LED_LampControlGear,
        dtSWITCHINGFUNCTION = DT7_SwitchingControlGear,
        dtColourControl = DT8_ColourControlGear,
        DT_Mehrfachtyp = Universal,
        DT_Unbekannt = Unused,
        Free = Unused,
        unknown = Unused,
    }

    /// <summary>
    /// OnOff equals Brightness (0), so an on/off group cannot be told apart from a brightness group
    /// by its value.
    /// </summary>
    public enum EnumDaliGroupType : byte
    {
        Brightness = 0,
        BrightnessAndColourTemperature = 1,
        BrightnessAndRgb = 2,
        BrightnessAndRgbw = 3,
        BrightnessAndXyCoordinates = 4,
        OnOff = Brightness,
    }

    public enum EnumDaliSceneManagerState
    {
        Unknown = 0,
        Loading = 1,
        Loaded = 2,
    }

    /// <summary>
    /// Only the 255 marker is named; other sub-type bytes travel as plain numbers, as the byte
    /// parameters of the sub-type methods show.
    /// </summary>
    public enum EnumDaliSubType : byte
    {
        Unused = 255,
    }

    /// <summary>
    /// Undefined is 0, so an unset system is recognisable. EnumIntObjectDaliSystem numbers the same
    /// systems 11 and 12.
    /// </summary>
    public enum EnumDaliSystem
    {
        Undefined = 0,
        Dali1 = 1,
        Dali2 = 2,
    }

    /// <summary>
    /// Zero selects system 1 alone and 1 selects both systems; no value selects system 2 alone.
    /// </summary>
    public enum EnumDaliSystemConfiguration : byte
    {
        DaliSystem1 = 0,
        DaliSystem1And2 = 1,
    }

    public enum EnumDaliSystemFunctionIdAccessProjectDeviceId
    {
        GetProjectDeviceId = 1,
        SetProjectDeviceId = 2,
        CheckProjectDeviceId = 3,
    }

    /// <summary>
    /// Function IDs are numbered per function type, so the same number means different things in
    /// different enums. For example, 1 is SearchDaliRealDevices here and
    /// SwitchSelectedDaliRealDevices in the test enum.
    /// </summary>
    public enum EnumDaliSystemFunctionIdDaliCommissioning
    {
        Idle = 0,
        SearchDaliRealDevices = 1,
        DeleteDaliGroups = 2,
        UpdateDaliGroupAssignments = 3,
        UpdateDaliRealDeviceShortAddressAssignments = 4,
        DaliReset = 5,
        MaintenanceDaliLock = 6,
    }

    /// <summary>
    /// IDs are grouped with gaps: 1 and 2 act on selected devices, 10 to 18 on one real device, 20
    /// to 28 on a channel and 40 to 41 on scenes.
    /// </summary>
    public enum EnumDaliSystemFunctionIdDaliTest
    {
        Idle = 0,
        SwitchSelectedDaliRealDevices = 1,
        BlinkSelectedDaliRealDevices = 2,
        SwitchDaliRealDevice = 10,
        SetDaliRealDeviceBrightness = 12,
        ReadDaliRealDeviceBrightness = 13,
        ReadDaliRealDeviceState = 14,
        SetDaliRealDeviceColourTempAndBrightness = 15,
        ReadDaliRealDeviceColourTemp = 16,
        SetDaliRealDeviceColourAndBrightness = 17,
        ReadDaliRealDeviceColour = 18,
        SwitchDaliChannel = 20,
        SetDaliChannelBrightness = 22,
        ReadDaliChannelBrightness = 23,
        ReadDaliChannelRelDimm = 24,
        SetDaliChannelColourTemp = 25,
        ReadDaliChannelColourTemp = 26,
        SetDaliChannelColour = 27,
        ReadDaliChannelColour = 28,
        ActivateDaliScene = 40,
        LearnDaliScene = 41,
    }

    /// <summary>
    /// OK is -1 and Error is 0, so the default value reads as Error. The value 255 is a separate
    /// code.
    /// </summary>
    public enum EnumDaliSystemFunctionState
    {
        OK = -1,
        Error = 0,
        InitializationInProgress = 1,
        AutoEvgReplacementInProgress = 2,
        StandbyPowerOff = 3,
        ShortcutDaliSystem = 4,
        ErrorCallingFunction = 255,
    }

    /// <summary>
    /// Each state is its own bit in a ushort, so states combine with |. dsInProgress uses the top
    /// bit 0x8000 and can be added to any other, so dsUpdate | dsInProgress is 0x8008. No member is
    /// 0, so a cleared value has no name.
    /// </summary>
    [Flags]
    public enum EnumDeviceState : ushort
    {
        dsUnknown = 0x0001,
        dsNoUpdate = 0x0002,
        dsOpenUpdate = 0x0004,
        dsUpdate = 0x0008,
        dsUpdateSecure = 0x0010,
        dsUpgrade = 0x0020,
        dsError = 0x0040,
        dsNewerFirmware = 0x0080,
        dsInProgress = 0x8000,
    }

    public enum EnumDevicesCacheState
    {
        Unknown = 0,
        Loading = 1,
        Loaded = 2,
    }

    /// <summary>
    /// Stop is 0 in a Flags enum, so HasFlag(Stop) always returns true; test for Stop with equality
    /// instead.
    /// </summary>
    [Flags]
    public enum EnumDimmingCmd : byte
    {
        Stop = 0,
        Start = 1,
    }

    /// <summary>
    /// Up is bit 3 (8), which leaves bits 0 to 2 free: OR-ing in a three-bit value keeps both
    /// parts, so Up | 1 gives 9. Down is 0 and, like Stop, cannot be tested with HasFlag.
    /// </summary>
    [Flags]
    public enum EnumDimmingDirection : byte
    {
        Down = 0,
        Up = 8,
    }

    public enum EnumDownloadType
    {
        dtLoadAndActivate = 0,
        dtLoad = 1,
    }

    public enum EnumEmergencyIdentMode : byte
    {
        Stop = 0,
        Start = 1,
    }

    /// <summary>
    /// The flags 1, 2 and 4 combine, so all three loaded gives 7.
    /// </summary>
    [Flags]
    public enum EnumEtsDeviceProgState
    {
        ApplicationProgramLoaded = 1,
        CommunicationPartLoaded = 2,
        ParametersLoaded = 4,
    }

    /// <summary>
    /// Each flag occupies one bit of a byte, so a raw status byte casts directly and bits combine;
    /// 0x05 is ControlGearFailure | LampOn. None is 0 and listed last, but it is still the default
    /// value.
    /// </summary>
    [Flags]
    public enum EnumEvgStateFlags : byte
    {
        ControlGearFailure = 0x01,
        LampFailure = 0x02,
        LampOn = 0x04,
        LimitError = 0x08,
        FadeRunning = 0x10,
        ResetState = 0x20,
        ShortAddress = 0x40,
        PowerCycleSeen = 0x80,
        None = 0,
    }

    /// <summary>
    /// Busy aliases Active (0), so a default value reads as Active and the two names cannot be told
    /// apart by value. Unknown is 255.
    /// </summary>
    public enum EnumFunctionState : byte
    {
        Active = 0,
        Complete = 1,
        Error = 2,
        Unknown = 255,
        Busy = Active,
    }

    public enum EnumFunctionStateBlinkSelectedEvgs : byte
    {
        Stopped = 0,
        Active = 1,
        Unknown = 255,
    }

    public enum EnumGatewayConnectionState
    {
        NotConnected = 0,
        Connected = 1,
        Connecting = 2,
    }

    /// <summary>
    /// RxDim aliases DaliSystemDaliTest (213) and DaliSystemConfiguration aliases
    /// DaliSystemAccessProjectDeviceId (212), so code keyed by these values treats each pair
    /// identically.
    /// </summary>
    public enum EnumGatewayFunctionType
    {
        Global = 1,
        DaliSystemDaliCommissioning = 209,
        DaliSystemAccessProjectDeviceId = 212,
        DaliSystemDaliTest = 213,
        RxDim = DaliSystemDaliTest,
        DaliSystemConfiguration = DaliSystemAccessProjectDeviceId,
    }

    public enum EnumGlobalFunctionId
    {
        Idle = 0,
        TryToConnectGateway = 1,
    }

    /// <summary>
    /// Dali1 and Dali2 are 11 and 12 here but 1 and 2 in EnumDaliSystem, so converting between the
    /// two enums needs an explicit mapping rather than a cast.
    /// </summary>
    public enum EnumIntObjectDaliSystem : byte
    {
        Dali1 = 11,
        Dali2 = 12,
    }

    public enum EnumLock : byte
    {
        Release = 0,
        Request = 1,
    }

    public enum EnumLockState : byte
    {
        Free = 0,
        Active = 1,
        Releasing = 2,
        Requesting = 3,
        Error = 4,
        /// <summary>
        /// Unknown is 255, outside the 0 to 4 range of the other states.
        /// </summary>
        Unknown = 255,
    }

    /// <summary>
    /// Like the commissioning states, values run from 1 to 5 and then jump to Completed at 10.
    /// </summary>
    public enum EnumSearchDaliEvgsState
    {
        SearchDaliEvgs = 1,
        ReadDaliLongAddresses = 2,
        ReadDaliDeviceTypes = 3,
        ReadSubInfoOfDaliDeviceTypes = 4,
        CreateDaliRealDevices = 5,
        Completed = 10,
    }

    public enum EnumSwitch : byte
    {
        Off = 0,
        On = 1,
    }

    public enum EnumUpdateFileUsage
    {
        Unknown = 0,
        Application = 1,
        ApplicationAndStack = 2,
        Updater = 3,
    }

    public enum EnumbAdditionalSegmentType : byte
    {
        RelativeAlloc = 10,
        DataRelativeAlloc = 11,
    }

    public enum EnumbLoadEvent : byte
    {
        StartLoading = 1,
        LoadCompleted = 2,
        Additional = 3,
        Unload = 4,
    }

    public enum EnumbLoadState : byte
    {
        /// <summary>
        /// Unloaded is 0, so the default load state is Unloaded.
        /// </summary>
        Unloaded = 0,
        Loaded = 1,
        Loading = 2,
        Error = 3,
    }
}
