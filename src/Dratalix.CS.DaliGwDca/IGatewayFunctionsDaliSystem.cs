/*
 * Gateway operations for one DALI system. The awaitable methods cover the project device id,
 * blinking, switching, and the brightness, colour and colour temperature of groups, real devices
 * and single devices. They also activate and learn scenes. Writes return
 * CallGatewayFunctionErrors, while reads and ResetDaliSystem return CallGatewayFunctionResult. The
 * methods taking an IDeviceManagement return plain values synchronously, matching the Action and
 * Func shapes that the base CallGatewayFunction overloads pass a connection into.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dratalix.Knx.Ets.Sdk.Network;
    using Events;
    using Exceptions;

    public interface IGatewayFunctionsDaliSystem : IGatewayFunctionsBase, IDisposable,
        ICanFireFunctionCallIsActiveChangedEvent, ICanFireFunctionSequenceIsActiveChangedEvent, 
        ICanFireUpdateConnectionStateEvent, ICanFireUpdateGatewayFunctionStateEvent, ICanFireDebugMsgEvent, ICanFireInvalidProjectDeviceIdDetected
    {
        #region

        /// <summary>
        /// Redeclares the base's nullable, settable DaliSystem as a non-nullable getter, so through
        /// this interface the system can only be read.
        /// </summary>
        EnumDaliSystem DaliSystem { get; }
        #endregion

        #region

        /// <summary>
        /// Takes only the database-side id and reports CallGatewayFunctionErrors; the overload that
        /// also takes an IDeviceManagement returns void.
        /// </summary>
        Task<CallGatewayFunctionErrors> CheckProjectDeviceIds(UInt64 _lProjectDeviceIdDatabase);

        /// <summary>
        /// Returns the id wrapped in a CallGatewayFunctionResult, whereas the IDeviceManagement
        /// overload returns it directly as a UInt64.
        /// </summary>
        Task<CallGatewayFunctionResult> GetProjectDeviceId();

        Task<CallGatewayFunctionErrors> SetProjectDeviceId(UInt64 _lProjectDeviceId);

        /// <summary>
        /// Applies one EnumBlink mode to every real device in the list passed in.
        /// </summary>
        Task<CallGatewayFunctionErrors> BlinkSelectedDaliRealDevices(
            List<IDaliRealDevice> _liDaliRealDevices, EnumBlink _eBlink);

        Task<CallGatewayFunctionResult> ReadDaliGroupBrightness(
            IDaliGroup _daliGroup);

        /// <summary>
        /// Colour reads and writes take an EnumColourType, while colour temperature has separate
        /// methods without one; setters take the colour as UInt32 and the temperature as UInt16.
        /// </summary>
        Task<CallGatewayFunctionResult> ReadDaliGroupColour(
            IDaliGroup _daliGroup, EnumColourType _eColourType);

        Task<CallGatewayFunctionResult> ReadDaliGroupColourTemp(
            IDaliGroup _daliGroup);

        Task<CallGatewayFunctionResult> ReadDaliRealDeviceBrightness(
            IDaliRealDevice _daliRealDevice);

        Task<CallGatewayFunctionResult> ReadDaliRealDeviceColour(
            IDaliRealDevice _daliRealDevice, EnumColourType _eColourType);

        Task<CallGatewayFunctionResult> ReadDaliRealDeviceColourTemp(
            IDaliRealDevice _daliRealDevice);

        Task<CallGatewayFunctionResult> ReadDaliRealDeviceState(
            IDaliRealDevice _daliRealDevice);

        Task<CallGatewayFunctionResult> ReadDaliSingleDeviceBrightness(
            IDaliSingleDevice _daliSingleDevice);

        Task<CallGatewayFunctionResult> ReadDaliSingleDeviceColour(
            IDaliSingleDevice _daliSingleDevice, EnumColourType _eColourType);

        Task<CallGatewayFunctionResult> ReadDaliSingleDeviceColourTemp(
            IDaliSingleDevice _daliSingleDevice);

        /// <summary>
        /// Returns a CallGatewayFunctionResult like the reads, not the CallGatewayFunctionErrors
        /// that the other write operations return.
        /// </summary>
        Task<CallGatewayFunctionResult> ResetDaliSystem();

        Task<CallGatewayFunctionErrors> SetDaliGroupBrightness(
            IDaliGroup _daliGroup, Byte _bBrightness);

        Task<CallGatewayFunctionErrors> SetDaliGroupColour(
            IDaliGroup _daliGroup, EnumColourType _eColourType, UInt32 _nColour);

        Task<CallGatewayFunctionErrors> SetDaliGroupColourTemp(
            IDaliGroup _daliGroup, UInt16 _wColourTemp);

        Task<CallGatewayFunctionErrors> SetDaliRealDeviceBrightness(
            IDaliRealDevice _daliRealDevice, Byte _bBrightness);

        /// <summary>
        /// Real devices set colour or colour temperature together with a brightness byte in one
        /// call, while the group and single device colour setters take no brightness.
        /// </summary>
        Task<CallGatewayFunctionErrors> SetDaliRealDeviceColourAndBrightness(
            IDaliRealDevice _daliRealDevice, EnumColourType _eColourType, UInt32 _nColour, byte _bBrightness);

        Task<CallGatewayFunctionErrors> SetDaliRealDeviceColourTempAndBrightness(
            IDaliRealDevice _daliRealDevice, UInt16 _wColourTemp, byte _bBrightness);

        Task<CallGatewayFunctionErrors> SetDaliSingleDeviceBrightness(
            IDaliSingleDevice _daliSingleDevice, Byte _bBrightness);

        Task<CallGatewayFunctionErrors> SetDaliSingleDeviceColour(
            IDaliSingleDevice _daliSingleDevice, EnumColourType _eColourType, UInt32 _nColour);

        Task<CallGatewayFunctionErrors> SetDaliSingleDeviceColourTemp(
            IDaliSingleDevice _daliSingleDevice, UInt16 _wColourTemp);

        /// <summary>
        /// Switches all real devices with one EnumSwitch value; the other Switch methods each
        /// target a single group or device.
        /// </summary>
        Task<CallGatewayFunctionErrors> SwitchAllDaliRealDevices(
            EnumSwitch _eSwitch);

        Task<CallGatewayFunctionErrors> SwitchDaliGroup(
            IDaliGroup _daliGroup, EnumSwitch _eSwitch);

        Task<CallGatewayFunctionErrors> SwitchDaliRealDevice(
            IDaliRealDevice _daliRealDevice, EnumSwitch _eSwitch);

        Task<CallGatewayFunctionErrors> SwitchDaliSingleDevice(
            IDaliSingleDevice _daliSingleDevice, EnumSwitch _eSwitch);

        /// <summary>
        /// Activate and Learn both take only the IDaliScene, with no further arguments.
        /// </summary>
        Task<CallGatewayFunctionErrors> ActivateDaliScene(
            IDaliScene _daliScene);

        Task<CallGatewayFunctionErrors> LearnDaliScene(
            IDaliScene _daliScene);

        /// <summary>
        /// Synchronous counterpart of the awaitable check, working on the IDeviceManagement passed
        /// in and returning void.
        /// </summary>
        void CheckProjectDeviceIds(
                            Knx.Ets.Sdk.Network.IDeviceManagement _devMgmnt,
                            UInt64 _lProjectDeviceIdDatabase);

        UInt64 GetProjectDeviceId(
            IDeviceManagement _devMgmnt);

        void SetProjectDeviceId(
            IDeviceManagement _devMgmnt,
            UInt64 _lProjectDeviceId);

        /// <summary>
        /// IsIdle, ReleaseLock and RequestLock each return a Boolean for the connection passed in.
        /// </summary>
        Boolean IsIdle(
            IDeviceManagement _devMgmnt);

        Boolean ReleaseLock(
            IDeviceManagement _devMgmnt);

        Boolean RequestLock(
            IDeviceManagement _devMgmnt);

        #endregion
        /// <summary>
        /// Commissioning data arrives as dictionaries keyed by an Int32 Evg number: sub-information
        /// lists here, then device type lists and UInt32 long addresses in the methods below.
        /// </summary>
        void SetDeviceSubInfoOfDaliDevices(
                IDeviceManagement _devMgmnt,
                Dictionary<Int32, List<SubInformationOfDaliDeviceType>> _dicSubInfosOfDaliDeviceTypesWithEvgNumber);

        void SetDeviceTypesOfDaliDevices(
            IDeviceManagement _devMgmnt,
            Dictionary<Int32, List<EnumDaliDeviceType>> _dicDaliDeviceTypesWithEvgNumber);

        /// <summary>
        /// Takes both the current group assignment tables and the tables from the last
        /// commissioning.
        /// </summary>
        void SetGroupAssignments(
            IDeviceManagement _devMgmnt,
            List<GroupAssignmentTable> _liGroupAssignments,
            List<GroupAssignmentTable> _liGroupAssigmentsLastCommissioning);

        void SetLongAdressesOfDaliDevices(
            IDeviceManagement _devMgmnt,
            Dictionary<Int32, UInt32> _dicLongAddressesWithEvgNumber);

        /// <summary>
        /// Both Update methods take a single Evg number as a Byte, unlike the Int32 dictionary keys
        /// of the Set methods, and return an EnumFunctionState.
        /// </summary>
        EnumFunctionState UpdateEvgGroupAssigments(
            IDeviceManagement _devMgmnt,
            Byte _bEvgNumber);

        /// <summary>
        /// _fCompatibilityMode is passed per call rather than read from state on this interface.
        /// </summary>
        EnumFunctionState UpdateEvgShortAddressAssigments(
            IDeviceManagement _devMgmnt,
            Byte _bEvgNumber,
            Boolean _fCompatibilityMode);
    }
}
