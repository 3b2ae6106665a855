/*
 * Wraps property reads, property writes and function-property calls to a DALI gateway object as
 * static helpers over a caller-supplied IDeviceManagement connection. Commissioning actions are
 * encoded as one four-byte element written to PID_DALI_COMMISSIONING: byte 0 is a function number
 * and the later bytes carry parameters. Test commands build a byte array that starts with a
 * function byte and go through InvokeFunctionPropertyDaliTest, which checks the result byte it
 * gets back. Discovery runs in a fixed order. GetLongAdressesOfDaliDevices yields element numbers
 * that hold assigned long addresses, GetDeviceTypesOfDaliDevices reads device types for those
 * element numbers, and GetDeviceSubInfoOfDaliDevices pairs sub-information bytes with those types
 * by position. No state is kept between calls.
 */
#region Using Directives
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.Knx.Ets.Common.Types;
using Dratalix.Knx.Ets.Common.Types.Enumerations;
using Dratalix.Knx.Ets.Sdk.Network;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
#endregion

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// All members are constants or static methods, so concurrent callers share nothing here except
    /// whatever IDeviceManagement instance they pass in themselves.
    /// </summary>
    public static class CSPropertyAccessDaliSystem
    {
        #region Types/Constants

        #region Property Ids
        /// <summary>
        /// Property ids on the DALI system object. Each region below uses exactly one of these as
        /// the property id for its read, write or function-property call. A read helper and its
        /// matching write helper must use the same id and PropType, otherwise they address
        /// different data.
        /// </summary>
        public const byte bPID_DALI_COMMISSIONING = 0xD1;
        public const byte bPID_DALI_EVG_ADDRESSES = 0xD2;
        public const byte bPID_DALI_EVG_GROUPASSIGNMENTS = 0xD3;
        public const byte bPID_DALI_PROJECT_DEVICE_ID = 0xD4;
        public const byte bPID_DALI_TEST = 0xD5;
        public const byte bPID_DALI_DEVICETYPES = 0xD6;
        public const byte bPID_DALI_DEVICETYPES_SUBINFORMATION = 0xD7;
        #endregion

        #region Error Codes
        /// <summary>
        /// Result bytes that CheckFunctionPropertyDaliTestResult compares against when the result
        /// does not echo the command's first byte. 0xFF is also the only non-zero status that
        /// CheckReadPropertyDaliCommissioningResult turns into an exception.
        /// </summary>
        public const byte bERROR_INVALID_FUNCTION_PROPERTY_ACCESS = 0xFD;
        public const byte bERROR_INVALID_FUNCTION_CALL = 0xFF;
        #endregion

        #region Function numbers PID_DALI_COMMISSIONING
        /// <summary>
        /// Function numbers placed in byte 0 of the four-byte PID_DALI_COMMISSIONING element by the
        /// public WriteProperty* commissioning methods. bFUNC_IDLE has the same value as the single
        /// byte that ReadFunctionPropertyDaliTest sends.
        /// </summary>
        public const byte bFUNC_IDLE = 0x00;
        public const byte bFUNC_SEARCH_DALI_EVGS = 0x01;
        public const byte bFUNC_DELETE_GROUPASSIGNMENTS = 0x02;
        public const byte bFUNC_UPDATE_GROUPASSIGNMENTS = 0x03;
        public const byte bFUNC_UPDATE_SHORTADDRESSES = 0x04;
        public const byte bFUNC_RESET_DALI_SYSTEM = 0x05;
        public const byte bFUNC_LOCK = 0x06;
        #endregion

        #region Function bytes PID_DALI_TEST
        /// <summary>
        /// Function bytes placed at index 0 of each PID_DALI_TEST command array. Values 0x01 to
        /// 0x03 use the ten-byte selected-EVGs layout, and the rest go through the fixed-length
        /// builders. A call counts as successful only when the gateway's result byte equals this
        /// function byte.
        /// </summary>
        public const byte bFUNC_SWITCH_SELECTED_EVGS = 0x01;
        public const byte bFUNC_BLINK_SELECTED_EVGS = 0x02;
        public const byte bFUNC_EMERGENCY_IDENTIFICATION_MODE_SELECTED_EVGS = 0x03;
        public const byte bFUNC_SWITCH_EVG = 0x0a;
        public const byte bFUNC_SET_EVG_BRIGHTNESS = 0x0c;
        public const byte bFUNC_READ_EVG_BRIGHTNESS = 0x0d;
        public const byte bFUNC_READ_EVG_STATE = 0x0e;
        public const byte bFUNC_SET_EVG_COLOUR_TEMP_AND_BRIGHTNESS = 0x0f;
        public const byte bFUNC_READ_EVG_COLOUR_TEMP = 0x10;
        public const byte bFUNC_SET_EVG_COLOUR_AND_BRIGHTNESS = 0x11;
        public const byte bFUNC_READ_EVG_COLOUR = 0x12;
        public const byte bFUNC_SWITCH_CHANNEL = 0x14;
        public const byte bFUNC_SET_CHANNEL_BRIGHTNESS = 0x16;
        public const byte bFUNC_READ_CHANNEL_BRIGHTNESS = 0x17;
        public const byte bFUNC_DIMM_CHANNEL = 0x18;
        public const byte bFUNC_SET_CHANNEL_COLOUR_TEMP_AND_BRIGHTNESS = 0x19;
        public const byte bFUNC_READ_CHANNEL_COLOUR_TEMP = 0x1a;
        public const byte bFUNC_SET_CHANNEL_COLOUR_AND_BRIGHTNESS = 0x1b;
        public const byte bFUNC_READ_CHANNEL_COLOUR = 0x1c;
        public const byte bFUNC_ACTIVATE_SCENE = 0x28;
        public const byte bFUNC_LEARN_SCENE = 0x29;
        #endregion

        #endregion

        #region PropType
        /// <summary>
        /// PropType choices per property. The read and write methods below pass PropType literals
        /// of the same values directly rather than these constants. Editing a constant here
        /// therefore changes nothing that is sent; the literal in the method must be changed too.
        /// </summary>
        public const PropType ptPDT_DALI_TEST         = PropType.PDT_GENERIC_10;
        public const PropType ptPDT_DEVICE_TYPE       = PropType.PDT_GENERIC_10;
        public const PropType ptPDT_DEVICE_TYPE_SUB_INFO = PropType.PDT_GENERIC_10;
        public const PropType ptPDT_GROUPASSIGNMENTS  = PropType.PDT_GENERIC_08;
        public const PropType ptPDT_LONG_ADDRESS      = PropType.PDT_GENERIC_03;
        public const PropType ptPDT_PROJECT_DEVICE_ID = PropType.PDT_GENERIC_06;
        #endregion

        #region 3.5.33 PID_DALI_COMMISSIONING

        #region Read Property
        /// <summary>
        /// Check the result.
        /// </summary>
        /// <remarks>
        /// "See „PropType“ on page 5 for the number of bytes and how to interpret the result values. This
        /// information is stripped out of the received PropertyInfo structure and is not seen by the application."
        /// </remarks>
        /// <param name="_ePropertyType">Property type</param>
        /// <param name="_baReceivedData">Data received</param>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        private static void CheckReadPropertyDaliCommissioningResult(PropType _ePropertyType, byte[] _baReceivedData)
        {
            // Expected byte count of one element for the given type. A reply shorter than that is
            // treated as a response that carries only the element count and no data, and it
            // returns without any status inspection.
            uint lenByte = _ePropertyType.GetByteCountForReadAccess();
            if (_baReceivedData.Length < lenByte)
            {
                // only num elements read
                return;
            }

            // Byte 0 of the element is the status. 0x00 passes and 0xFF throws. Any other value
            // falls through the switch without an exception, so a caller that needs those codes
            // must read them from the returned array, for example with
            // GetDaliCommissioningErrorCode.
            byte errorCode = _baReceivedData[0];
            switch (errorCode)
            {
                // Success
                case 0x00: break;

                // Invalid function call
                case CSPropertyAccessDaliSystem.bERROR_INVALID_FUNCTION_CALL:
                    {
                        // Everything after the status byte goes to the exception as extra data.
                        // For a four-byte reply this copies bytes 1 to 3 into a three-byte array.
                        int lenRestData = _baReceivedData.Length - 1;
                        byte[] baRestData = new byte[lenRestData];
                        Array.Copy(_baReceivedData, 1, baRestData, 0, lenRestData);

                        // The status byte fills both code arguments. These are the positions where
                        // the DALI test check passes the result byte and the expected first data
                        // byte.
                        throw new InvalidGatewayFunctionCallException (
                            EnumGatewayFunctionType.DaliSystemDaliCommissioning, 
                            errorCode,
                            errorCode,
                            baRestData);
                    }
            }
        }

        /// <summary>
        /// "Error codes
        /// Success                           = 0  (00h) – used for reporting success of the action
        /// Unknown error                     = 1  (01h) – general error code
        /// Timeout                           = 2  (02h) – used if lock could not be acquired
        /// Wrong call                        = 3  (03h) – used if called function on wrong module
        /// ValueExceed                       = 4  (04h) – used if sent parameters to HID(s) exceeds buffer capabilities of HID(s) or is out of range
        /// No response                       = 5  (05h) – used if no HID on bus was able to respond
        /// Invalid function call             = 255 (FFh) – used if function number is invalid or not defined
        /// Please note that some commands can have additional error codes defined.
        /// Upper bytes/registers are always 00h."
        /// </summary>
        /// <param name="_baReturnedBytes">Returned bytes</param>
        /// <returns>Error code</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static byte GetDaliCommissioningErrorCode(byte[] _baReturnedBytes)
        {
            // Reads index 2 of the reply through the shared helper, so a reply of two bytes or
            // fewer yields 0x00. Example: {0x04, 0x00, 0x05, 0x00} returns 0x05.
            return GetErrorCodeFromReturnedBytes(_baReturnedBytes, 2);
        }
        /// <summary>
        /// Reads element 1 of PID_DALI_COMMISSIONING as a single PDT_GENERIC_04 element. It returns
        /// the raw bytes only after CheckReadPropertyDaliCommissioningResult has had the chance to
        /// throw on status 0xFF. This is the read counterpart of every commissioning write below.
        /// </summary>
        public static byte[] ReadPropertyDaliCommissioning(
            IDeviceManagement _devMgmnt, 
            byte _bObjectIndex)
        {
            // Checked first, so a null connection fails with ArgumentNullException before any read
            // is attempted.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte bPropertyId = CSPropertyAccessDaliSystem.bPID_DALI_COMMISSIONING;
            // PDT_GENERIC_04 matches the four-byte arrays the commissioning writes build. Start
            // element 1 with count 1 addresses that single element.
            PropType ePropType = PropType.PDT_GENERIC_04;
            ushort wStartElement = 1;
            ushort wCount = 1;

            byte[] baReadPropertyDaliCommissioningReceviedData = CSPropertyAccess.ReadProperty(
                _devMgmnt,
                _bObjectIndex,
                bPropertyId,
                ePropType,
                wStartElement,
                wCount);

            // Must run before the return so that status 0xFF reaches the caller as
            // InvalidGatewayFunctionCallException rather than as an ordinary result.
            CheckReadPropertyDaliCommissioningResult(ePropType, baReadPropertyDaliCommissioningReceviedData);

            return baReadPropertyDaliCommissioningReceviedData;
        }
        #endregion

        #region Write Property
        /// <summary>
        /// Common sink for every commissioning action. It writes the caller-built array as element
        /// 1 of PID_DALI_COMMISSIONING with PDT_GENERIC_04. Each public wrapper passes exactly four
        /// bytes with the function number first. The array itself is not checked here, and no
        /// status is read back.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private static void WritePropertyDaliCommissioning(IDeviceManagement _devMgmnt, byte _bObjectIndex, byte[] _baData)
        {
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            // Property id, type, start element and count must stay identical to
            // ReadPropertyDaliCommissioning so that a later read returns the element written here.
            byte bPropertyId = CSPropertyAccessDaliSystem.bPID_DALI_COMMISSIONING;
            PropType ePropType = PropType.PDT_GENERIC_04;
            ushort wStartElement = 1;
            ushort wCount = 1;

            CSPropertyAccess.WriteProperty(
                _devMgmnt,
                _bObjectIndex,
                bPropertyId,
                ePropType,
                wStartElement,
                wCount,
                _baData);
        }
        #region bFUNC_SEARCH_DALI_EVGS
        /// <summary>
        /// bFUNC_SEARCH_DALI_EVGS
        /// 
        /// Remark:
        /// Write value to property
        /// "Compatibility mode: writing 0x01 to element 1 will perform only
        /// Short address assignment according to DALI specification 49AA hex12
        /// Partial commissioning mode: Bit1 – Writing 0x01 to element1 will perform only
        /// Short address assignment for ballasts without Short address assigned yet
        /// (486FB6AA hex)!!! Bright on (AA897C9A hex).
        /// Auto adaptation brightness mode: Bit2 – Writing 0x01 to element1 will perform
        /// only Short address assignment for ballasts without Cmin and Cmax defined yet!
        /// (486FB6AA hex)!!! Cmin and Cmax auto adaptation (3980C0D0 hex)"
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_fCompatibilityMode">Compatibility mode</param>
        /// <param name="_fPartialCommissioning">Partial commissioning</param>
        /// <param name="_fAdaptionBrightness">Adaption brightness</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static void WritePropertySearchDaliEvgs(
            IDeviceManagement _devMgmnt,
            byte _bObjectIndex,
            bool _fCompatibilityMode,
            bool _fPartialCommissioning,
            bool _fAdaptionBrightness)
        {
            // Fails before the mode byte is built, so a null connection never reaches the write.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            // Convert.ToInt32 turns each flag into 0 or 1, which is then shifted into its own bit.
            // Compatibility mode goes to bit 0, partial commissioning to bit 1 and brightness
            // adaptation to bit 2, matching the bit positions quoted in the summary.
            int mode0 = Convert.ToInt32(_fCompatibilityMode) << 0;
            int mode1 = Convert.ToInt32(_fPartialCommissioning) << 1;
            int mode2 = Convert.ToInt32(_fAdaptionBrightness) << 2;

            // The three bits are combined into one byte. Example: compatibility true, partial
            // false and adaptation true give 1 | 0 | 4 = 5. All three false yield 0, which sends
            // the plain search.
            byte bMode = (byte)(mode0 | mode1 | mode2);

            // Element layout: function 0x01, the mode byte, then two zero bytes to fill the
            // four-byte element.
            byte[] baDaliCommissioningData0 = new byte[]
            {
                bFUNC_SEARCH_DALI_EVGS, 
                bMode,
                0x00,
                0x00
            };

            // Issues the action and returns. Reading element 1 with ReadPropertyDaliCommissioning
            // is the way to see the status afterwards.
            WritePropertyDaliCommissioning(_devMgmnt, _bObjectIndex, baDaliCommissioningData0);
        }
        #endregion
        #region bFUNC_DELETE_GROUPASSIGNMENTS
        /// <summary>
        /// bFUNC_DELETE_GROUPASSIGNMENTS
        /// 
        /// Remark:
        /// Write value to property
        /// "Invokes action to delete the group assignments in all EVGs"
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static void WritePropertyDeleteGroupAssignments(
            IDeviceManagement _devMgmnt,
            byte _bObjectIndex)
        {
            // Checked before the command array is built, so nothing is written for a null
            // connection.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            // Deleting carries no parameters: the function number followed by three zero bytes.
            byte[] baDaliCommissioningData0 = new byte[]
            {
                bFUNC_DELETE_GROUPASSIGNMENTS, 
                0x00,
                0x00,
                0x00
            };

            WritePropertyDaliCommissioning(_devMgmnt, _bObjectIndex, baDaliCommissioningData0);
        }
        #endregion
        #region bFUNC_UPDATE_GROUPASSIGNMENTS
        /// <summary>
        /// bFUNC_UPDATE_GROUPASSIGNMENTS
        /// 
        /// Remark:
        /// Write value to property
        /// "Set the EVG number within element 1 and preform the action to
        /// update the group assignments for the DALI device with the EVG number."
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_bEvgNumber">Evg number</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static void WritePropertyUpdateEvgGroupAssignments(
            IDeviceManagement _devMgmnt,
            byte _bObjectIndex,
            byte _bEvgNumber)
        {
            // Checked before the EVG number is validated, so a null connection is reported even
            // when the number is also out of range.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            // DaliConst.bALL_EVGS bypasses the range check. Any other value must lie within
            // bEVG_NO_MIN to bEVG_NO_MAX, or ArgumentOutOfRangeException is thrown before anything
            // is written.
            if (_bEvgNumber != DaliConst.bALL_EVGS) // not all EVGs
            {
                if ((_bEvgNumber < DaliConst.bEVG_NO_MIN) || (_bEvgNumber > DaliConst.bEVG_NO_MAX))
                    throw new ArgumentOutOfRangeException (
                        string.Format(
                            CultureInfo.CurrentCulture,
                            "Argument is out of range. [{0} = {1}]",
                            "_bEvgNumber",
                            _bEvgNumber)); 
            }
            // The EVG number travels unchanged in byte 1, including the all-EVGs value. Bytes 2
            // and 3 are zero.
            byte[] baDaliCommissioningData0 = new byte[]
            {
                bFUNC_UPDATE_GROUPASSIGNMENTS, 
                _bEvgNumber,
                0x00,
                0x00
            };

            WritePropertyDaliCommissioning(_devMgmnt, _bObjectIndex, baDaliCommissioningData0);
        }
        #endregion
        #region bFUNC_UPDATE_SHORTADDRESSES
        /// <summary>
        /// bFUNC_UPDATE_SHORTADDRESSES
        /// 
        /// Remark:
        /// Write value to property
        /// "Set the EVG number within element 1 and preform the action.
        /// Compatibility mode: writing 0x01 to element 2 will perform only
        /// Short address assignment according to DALI specification 49AA hex12."
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_bEvgNumber">Evg number</param>
        /// <param name="_fCompatibilityMode">Compatibility mode</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static void WritePropertyUpdateEvgShortAddressAssignments(
            IDeviceManagement _devMgmnt,
            byte _bObjectIndex,
            byte _bEvgNumber,
            bool _fCompatibilityMode)
        {
            // Same connection check as the other commissioning wrappers, done before any argument
            // is validated.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            // Same rule as the group-assignment update: either the all-EVGs value or a number
            // inside the EVG range. Anything else throws before the write.
            if (_bEvgNumber != DaliConst.bALL_EVGS) // not all EVGs
            {
                if ((_bEvgNumber < DaliConst.bEVG_NO_MIN) || (_bEvgNumber > DaliConst.bEVG_NO_MAX))
                    throw new ArgumentOutOfRangeException (
                        string.Format(
                            CultureInfo.CurrentCulture,
                            "Argument is out of range. [{0} = {1}]",
                            "_bEvgNumber",
                            _bEvgNumber)); 
            }

            // Convert.ToByte maps true to 0x01 and false to 0x00. The result is placed in byte 2,
            // the element-2 position that the summary names for compatibility mode.
            byte bCompatibilityMode = Convert.ToByte(_fCompatibilityMode);

            // Layout: function 0x04, EVG number, compatibility byte, then one zero byte.
            byte[] baDaliCommissioningData0 = new byte[]
            {
                bFUNC_UPDATE_SHORTADDRESSES, 
                _bEvgNumber,
                bCompatibilityMode,
                0x00
            };

            WritePropertyDaliCommissioning(_devMgmnt, _bObjectIndex, baDaliCommissioningData0);
        }
        #endregion
        #region bFUNC_RESET_DALI_SYSTEM
        /// <summary>
        /// bFUNC_RESET_DALI_SYSTEM
        /// 
        /// Remark:
        /// Write value to property
        /// "
        /// "Resets the gateway '...'
        /// "Reset in DALI bus system to broadcast and set all levels to 254, color to Neutral White
        /// (500K, W=254) and create no group assignments, no scenes and no custom controls in the
        /// device except EVG-HIDp"."
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static void WritePropertyResetDaliSystem(
            IDeviceManagement _devMgmnt,
            byte _bObjectIndex)
        {
            // Checked before the reset command is built, so a null connection never triggers a
            // write.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            // Reset carries no parameters: the function number followed by three zero bytes.
            byte[] baDaliCommissioningData0 = new byte[]
            {
                bFUNC_RESET_DALI_SYSTEM, 
                0x00,
                0x00,
                0x00
            };

            WritePropertyDaliCommissioning(_devMgmnt, _bObjectIndex, baDaliCommissioningData0);
        }
        #endregion
        #region bFUNC_LOCK
        /// <summary>
        /// bFUNC_LOCK
        /// 
        /// Remark:
        /// Write value to property
        /// "'...'
        /// Lock/Unlock operation:
        /// Lock system by sending 0x01 or 0x03 to element 4.
        /// First case is used when ETS operates with gateway and locks the resource.
        /// Unlock system by sending 0x00 or 0x02 to element 4.
        /// Lock to timeout:
        /// Control can send 0x03 to element 4 to lock system which will automatically
        /// unlock system after 540 seconds. External lock can send 0x02 to
        /// element 4 to unlock."
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Object_index</param>
        /// <param name="_eLock">Lock or unlock?</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static void WritePropertyLock(
            IDeviceManagement _devMgmnt,
            byte _bObjectIndex,
            EnumLock _eLock)
        {
            // Checked before the lock command is built.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            // The lock value goes in the last byte (element 4), and bytes 1 and 2 stay zero. The
            // cast passes whatever number the enum value holds, with no check that it is one of
            // the values listed in the summary.
            byte[] baDaliCommissioningData0 = new byte[]
            {
                bFUNC_LOCK, 
                0x00,
                0x00,
                (byte)_eLock
            };

            WritePropertyDaliCommissioning(_devMgmnt, _bObjectIndex, baDaliCommissioningData0);
        }
        #endregion
        #endregion
        #endregion

        #region PID_DALI_EVG_ADDRESSES
        /// <summary>
        /// Read Property
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_wStartElement">Start element</param>
        /// <param name="_wCount">Count of elements</param>
        /// <returns>Long addresses</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private static byte[] ReadPropertyLongAddresses(IDeviceManagement _devMgmnt, byte _bObjectIndex, ushort _wStartElement, ushort _wCount = 1)
        {
            // Checked before the read so that a null connection fails with a clear argument
            // exception.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte bPropertyId = CSPropertyAccessDaliSystem.bPID_DALI_EVG_ADDRESSES;
            // Each element is one PDT_GENERIC_03 value. The caller picks the start and count, and
            // the concatenated raw bytes are returned with no status or length check. Splitting
            // them up is left to GetLongAdressesOfDaliDevices.
            PropType ePropType = PropType.PDT_GENERIC_03;

            byte[] baReadLongAddressesReceviedData = CSPropertyAccess.ReadProperty(
                _devMgmnt,
                _bObjectIndex,
                bPropertyId,
                ePropType,
                _wStartElement,
                _wCount);

            return baReadLongAddressesReceviedData;
        }

        /// <summary>
        /// Write Property
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_wStartElement">Start element</param>
        /// <param name="_wCount">Count of elements</param>
        /// <param name="_baLongAddresses">Long addresses</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static void WritePropertyLongAddresses(
            IDeviceManagement _devMgmnt, 
            byte _bObjectIndex, 
            ushort _wStartElement, 
            ushort _wCount, 
            byte[] _baLongAddresses)
        {
            // Checked before the write is attempted.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte bPropertyId = CSPropertyAccessDaliSystem.bPID_DALI_EVG_ADDRESSES;
            // Writes caller-supplied bytes at the given elements using the same id and type as the
            // read. The array length is not compared with _wCount here.
            PropType ePropType = PropType.PDT_GENERIC_03;

            CSPropertyAccess.WriteProperty(
                _devMgmnt,
                _bObjectIndex,
                bPropertyId,
                ePropType,
                _wStartElement,
                _wCount,
                _baLongAddresses);
        }

        /// <summary>
        /// Get the long address for each element, key is the index (index is the number of the long address within the array)
        /// </summary>
        /// <param name="_log">Log</param>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_eIntObjectDaliSystem">Object number</param>
        /// <returns>Long addresses</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static Dictionary<int, UInt32> GetLongAdressesOfDaliDevices(ILogger _log, IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            // Keys are element numbers starting at 1, and values are the decoded addresses.
            // Elements whose value is not below nLONG_ADDRESS_INVALID are left out, so the keys
            // can have gaps. These keys later serve as start elements in
            // GetDeviceTypesOfDaliDevices.
            Dictionary<int, UInt32> dicDaliDeviceLongAddress = new Dictionary<int, UInt32>();

            #region constants
            // Reads go in pairs of elements, starting at element 1.
            ushort CELM_START = 1;
            ushort CCOUNT = 2;
            // Per-element size of PDT_GENERIC_03, used to cut each reply into address slices.
            byte BYTES_PERLONGADDRESS = PropTypeExtension.GetByteCountForReadAccess(PropType.PDT_GENERIC_03);
            #endregion

            ushort wStartEl = CELM_START;
            ushort wCount = CCOUNT;

            // nElement counts decoded slices across all replies and is independent of wStartEl. It
            // matches the real element number only while every reply holds exactly wCount complete
            // elements.
            int nElement = CELM_START;
            // The whole pair must fit at or below bEVG_NO_MAX. Example with a maximum of 64: the
            // reads cover 1–2, 3–4, … 63–64, thirty-two reads in all, and the next start of 65
            // ends the loop.
            while (wStartEl + wCount - 1 <= DaliConst.bEVG_NO_MAX)
            {
                // The enum value is cast to the object index byte. There is no try block here, so
                // an exception from the read propagates and the partly filled dictionary is
                // discarded.
                byte[] baLongAddresses = ReadPropertyLongAddresses(_devMgmnt, (byte)_eIntObjectDaliSystem, wStartEl, wCount);

                // extract long addresses, skip unassigned elements (0xFFFFFF and above)
                for (int i = 0; (i + BYTES_PERLONGADDRESS) <= baLongAddresses.Length; i += BYTES_PERLONGADDRESS)
                {
                    // The loop condition processes only complete slices, and trailing bytes short
                    // of a full element are ignored. Each slice is copied into its own buffer
                    // before conversion.
                    byte[] baLongAdress = new byte[BYTES_PERLONGADDRESS];

                    Array.Copy(baLongAddresses, i, baLongAdress, 0, BYTES_PERLONGADDRESS);

                    // Converted by CSHelper.ToUInt32 with its second argument set to false. The
                    // byte order this selects is defined in that helper.
                    UInt32 nLongAdress = CSHelper.ToUInt32(baLongAdress, false);

                    // Only values below nLONG_ADDRESS_INVALID are stored. Add never meets a
                    // duplicate key here, because nElement only ever increases.
                    if (nLongAdress < DaliConst.nLONG_ADDRESS_INVALID)
                    {
                        dicDaliDeviceLongAddress.Add(nElement, nLongAdress);
                    }

                    // Advanced for every slice, stored or skipped, so a skipped element still uses
                    // up its number and the next key stays aligned.
                    nElement += 1;
                }

                // Pauses the thread for at least one millisecond between successive reads on the
                // connection.
                Thread.Sleep(1);

                // Moves to the next pair: starts 1, 3, 5 and so on.
                wStartEl += wCount;
            }

            // An empty dictionary means no element read held a value below the invalid marker.
            return dicDaliDeviceLongAddress;
        }
        #endregion

        #region PID_DALI_EVG_GROUPASSIGNMENTS
        /// <summary>
        /// Read Property
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_wStartElement">Start element</param>
        /// <param name="_wCount">Count of elements</param>
        /// <returns>Group assignments</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private static byte[] ReadPropertyGroupAssignments(IDeviceManagement _devMgmnt, byte _bObjectIndex, ushort _wStartElement, ushort _wCount = 1)
        {
            // Checked before the read.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte bPropertyId = CSPropertyAccessDaliSystem.bPID_DALI_EVG_GROUPASSIGNMENTS;
            // Same shape as the long-address read, but with PDT_GENERIC_08 on
            // PID_DALI_EVG_GROUPASSIGNMENTS. The raw bytes are returned without any length or
            // status check.
            PropType ePropType = PropType.PDT_GENERIC_08;

            byte[] baReadGroupAssignmentsReceviedData = CSPropertyAccess.ReadProperty(
                _devMgmnt,
                _bObjectIndex,
                bPropertyId,
                ePropType,
                _wStartElement,
                _wCount);

            return baReadGroupAssignmentsReceviedData;
        }
        /// <summary>
        /// Write Property
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_wStartElement">Start element</param>
        /// <param name="_wCount">Count of elements</param>
        /// <param name="_baGroupAssignments">Group assignments</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static void WritePropertyGroupAssignments(
            IDeviceManagement _devMgmnt,
            byte _bObjectIndex,
            ushort _wStartElement,
            ushort _wCount,
            byte[] _baGroupAssignments)
        {
            // Checked before the write.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte bPropertyId = CSPropertyAccessDaliSystem.bPID_DALI_EVG_GROUPASSIGNMENTS;
            // Same id and type as the group-assignment read. The caller's bytes and count are
            // passed through without a consistency check.
            PropType ePropType = PropType.PDT_GENERIC_08;

            CSPropertyAccess.WriteProperty(
                _devMgmnt,
                _bObjectIndex,
                bPropertyId,
                ePropType,
                _wStartElement,
                _wCount,
                _baGroupAssignments);
        }
        #endregion

        #region PID_DALI_PROJECT_DEVICE_ID
        /// <summary>
        /// Read Property
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <returns>Device id</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static byte[] ReadPropertyProjectDeviceId(
            IDeviceManagement _devMgmnt,
            byte _bObjectIndex)
        {
            // Checked before the read.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte bPropertyId = CSPropertyAccessDaliSystem.bPID_DALI_PROJECT_DEVICE_ID;
            // Reads the single element 1 as PDT_GENERIC_06 and returns the bytes as received.
            PropType ePropType = PropType.PDT_GENERIC_06;
            ushort wStartElement = 1;
            ushort wCount = 1;

            byte[] baReadProjectDeviceIdReceviedData = CSPropertyAccess.ReadProperty(
                _devMgmnt,
                _bObjectIndex,
                bPropertyId,
                ePropType,
                wStartElement,
                wCount);

            return baReadProjectDeviceIdReceviedData;
        }
        /// <summary>
        /// Write Property
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_baData">Device id</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static void WritePropertyProjectId(
            IDeviceManagement _devMgmnt,
            byte _bObjectIndex,
            byte[] _baData)
        {
            // Checked before the write.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte bPropertyId = CSPropertyAccessDaliSystem.bPID_DALI_PROJECT_DEVICE_ID;
            // Mirrors the read: element 1, count 1, PDT_GENERIC_06. The data length is not checked
            // here.
            PropType ePropType = PropType.PDT_GENERIC_06;
            ushort wStartElement = 1;
            ushort wCount = 1;

            CSPropertyAccess.WriteProperty(
                _devMgmnt,
                _bObjectIndex,
                bPropertyId,
                ePropType,
                wStartElement,
                wCount,
                _baData);
        }
        #endregion

        #region 3.5.35 PID_DALI_TEST
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void CheckChannelNumber(EnumChannelType _eChannelType, byte _bChannelNumber)
        {
            // The range rule depends on the channel type: groups use bGROUP_NO_MIN to
            // bGROUP_NO_MAX, and single devices use bSINGLE_DEVICE_NO_MIN to
            // bSINGLE_DEVICE_NO_MAX. Unlike the EVG-number checks, there is no all-devices value
            // that skips the range test.
            switch (_eChannelType)
            {
                case EnumChannelType.DaliGroup:
                    if ((_bChannelNumber < DaliConst.bGROUP_NO_MIN) ||
                        (_bChannelNumber > DaliConst.bGROUP_NO_MAX))
                        throw new ArgumentOutOfRangeException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                "Argument is out of range. [{0} = {1}]",
                                "_bChannelNumber",
                                _bChannelNumber));
                    break;
                case EnumChannelType.DaliSingleDevice:
                    if ((_bChannelNumber < DaliConst.bSINGLE_DEVICE_NO_MIN) ||
                        (_bChannelNumber > DaliConst.bSINGLE_DEVICE_NO_MAX))
                        throw new ArgumentOutOfRangeException(
                            string.Format(
                                CultureInfo.CurrentCulture,
                                "Argument is out of range. [{0} = {1}]",
                                "_bChannelNumber",
                                _bChannelNumber));
                    break;
                // Any other channel type, including a number cast into the enum, is rejected with
                // InvalidEnumArgumentException. Only these two types ever reach the gateway.
                default:
                    throw new InvalidEnumArgumentException("_eChannelType", (int)_eChannelType, typeof(EnumChannelType));
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        private static void CheckFunctionPropertyDaliTestResult(byte _bResult, byte _bFirstDataByte, byte[] _baReturnedBytes)
        {
            // Success means the result byte echoes the first command byte. Example: a command
            // starting with 0x0a and a result of 0x0a passes with no further check.
            if (_bResult != _bFirstDataByte)
            {
                // Only the two named error bytes throw, and each carries the returned data. Any
                // other result that does not match returns silently, so it looks the same as
                // success to the caller.
                if (_bResult == bERROR_INVALID_FUNCTION_CALL)
                {
                    throw new InvalidGatewayFunctionCallException (EnumGatewayFunctionType.DaliSystemDaliTest, _bResult, _bFirstDataByte, _baReturnedBytes);
                }
                else if (_bResult == bERROR_INVALID_FUNCTION_PROPERTY_ACCESS)
                {
                    throw new InvalidGatewayFunctionPropertyAccessException (_bResult, _bFirstDataByte, _baReturnedBytes);
                }
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        private static void CheckInvokeFunctionPropertyDaliTestResult(byte _bResult, byte _bFirstDataByte, byte[] _baReturnedBytes)
        {
            // Delegates unchanged to the shared check. The invoke path and the read path apply
            // identical rules.
            CheckFunctionPropertyDaliTestResult(_bResult, _bFirstDataByte, _baReturnedBytes);
        }
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        private static void CheckReadFunctionPropertyDaliTestResult(byte _bResult, byte _bFirstDataByte, byte[] _baReturnedBytes)
        {
            // Delegates unchanged to the shared check, exactly as the invoke variant does.
            CheckFunctionPropertyDaliTestResult(_bResult, _bFirstDataByte, _baReturnedBytes);
        }
        #endregion

        #region 3.5.31 PID_DALI_TEST
        /// <summary>
        /// Check the result.
        /// </summary>
        /// <remarks>
        /// "See „PropType“ on page 5 for the number of bytes for how to interpret the result values. This
        /// information is stripped out of the received PropertyInfo structure and is not seen by the application."
        /// </remarks>
        /// <param name="_baReturnedBytes">Returned bytes</param>
        /// <returns>Error code, "00" if successful</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static byte GetDaliTestErrorCode(byte[] _baReturnedBytes)
        {
            // Returns index 0 of the returned data. An empty array yields 0x00, the same as
            // success.
            return GetErrorCodeFromReturnedBytes(_baReturnedBytes, 0);
        }
        /// <summary>
        /// Reads the PID_DALI_TEST function property and returns the gateway's data bytes after the
        /// echo check has had the chance to throw on 0xFF or 0xFD.
        /// </summary>
        public static byte[] ReadFunctionPropertyDaliTest(
            IDeviceManagement _devMgmnt,
            byte _bObjectIndex)
        {
            // Checked before the request is built.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte bPropertyId = CSPropertyAccessDaliSystem.bPID_DALI_TEST;

            // The request is a single 0x00 byte.
            byte bFuncYP = 0x00;
            byte[] baYP = new byte[1]
            {
                bFuncYP,
            };

            // Empty output buffer passed by ref, so ReadFunctionProperty can hand back the
            // returned data. That data becomes the result of this method.
            byte[] baXP = new byte[0];

            // Usage FUNCTION_PROPERTY_ACCESS
            byte bResult = _devMgmnt.ReadFunctionProperty(
                _bObjectIndex,
                bPropertyId,
                baYP,
                ref baXP);

            // assumption: returned first byte equals baYP[0]
            byte bFirstDataByte = baYP[0];

            // Because the sent byte is 0x00, a result of 0x00 counts as success. 0xFF or 0xFD
            // throws with the returned bytes attached.
            CheckReadFunctionPropertyDaliTestResult(bResult, bFirstDataByte, baXP);

            return baXP;
        }
        /// <summary>
        /// Single path through which every PID_DALI_TEST command is sent. It validates its inputs,
        /// invokes the function property and checks the result against the command's first byte. It
        /// returns nothing, so any data in the reply is seen only by the check.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private static void InvokeFunctionPropertyDaliTest(
            IDeviceManagement _devMgmnt,
            byte _bObjectIndex,
            byte[] _baCommand)
        {
            // Checked before the command array is inspected.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            // Null is rejected here because index 0 is read after the call.
            if (_baCommand == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_baCommand"));

            // At least one byte is required, because baYP[0] serves as the expected echo.
            if (_baCommand.Length == 0)
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be empty]",
                        "_baCommand"));



            // Same property id as the read path, so read and invoke address one function property.
            byte bPropertyId = CSPropertyAccessDaliSystem.bPID_DALI_TEST;

            // The caller's array is sent as it is and not copied. The CreateDataFor* builders
            // supply a fresh array on each call.
            byte[] baYP = _baCommand;

            // Empty buffer passed by ref to receive whatever data the invoke returns.
            byte[] baXP = new byte[0];

            // Usage FUNCTION_PROPERTY_ACCESS
            byte bResult = _devMgmnt.InvokeFunctionProperty(
                _bObjectIndex,
                bPropertyId,
                baYP,
                ref baXP);

            // assumption: returned first byte equals baYP[0]
            byte bFirstDataByte = baYP[0];

            // The returned data is used only for the exception text. It is dropped otherwise,
            // since this method returns void.
            CheckInvokeFunctionPropertyDaliTestResult(bResult, bFirstDataByte, baXP);
        }
        #region Set/Reset bits
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_bitArraySelectedEvgs">"A '1' represents a selected EVG (bit 0 represents EVG address 0)"</param>
        /// <param name="_eSwitch">Switch</param>
        public static 
            void InvokeFunctionPropertySwitchSelectedEvgs(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    BitArrayExtended _bitArraySelectedEvgs,
                    EnumSwitch _eSwitch)
        {
            // All selected-EVGs commands share one ten-byte layout, and the enum value becomes the
            // final byte.
            InvokeFunctionPropertySelectedEvgsFunction(
                _devMgmnt,
                _bObjectIndex,
                bFUNC_SWITCH_SELECTED_EVGS,
                _bitArraySelectedEvgs, 
                (byte)_eSwitch);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_bitArraySelectedEvgs">"A '1' represents a selected EVG (bit 0 represents EVG address 0)"</param>
        /// <param name="_eBlink">Blink</param>
        public static
            void InvokeFunctionPropertyBlinkSelectedEvgs(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    BitArrayExtended _bitArraySelectedEvgs,
                    EnumBlink _eBlink)
        {
            // Same layout as switching, with the blink function byte and the blink enum value as
            // the last byte.
            InvokeFunctionPropertySelectedEvgsFunction(
                _devMgmnt,
                _bObjectIndex,
                bFUNC_BLINK_SELECTED_EVGS,
                _bitArraySelectedEvgs, 
                (byte)_eBlink);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_bitArraySelectedEvgs">"A '1' represents a selected EVG (bit 0 represents EVG address 0)"</param>
        /// <param name="_eEmergencyIdentMode">Mode</param>
        public static
            void InvokeFunctionPropertyEmergencyIdentModeSelectedEvgs(
                        IDeviceManagement _devMgmnt,
                        byte _bObjectIndex,
                        BitArrayExtended _bitArraySelectedEvgs,
                        EnumEmergencyIdentMode _eEmergencyIdentMode)
        {
            // Same layout again, with the emergency-identification function byte and the mode
            // value last.
            InvokeFunctionPropertySelectedEvgsFunction(
                _devMgmnt,
                _bObjectIndex,
                bFUNC_EMERGENCY_IDENTIFICATION_MODE_SELECTED_EVGS,
                _bitArraySelectedEvgs, 
                (byte)_eEmergencyIdentMode);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_bEvgNumber">"EVG Number: 1...64"</param>
        /// <param name="_eSwitch">Switch</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertySwitchEvg(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    byte _bEvgNumber,
                    EnumSwitch _eSwitch)
        {
            // For switching, the all-EVGs value skips the range check. The brightness, state and
            // colour commands below have no such escape.
            if (_bEvgNumber != DaliConst.bALL_EVGS) // not all EVGs
            {
                if ((_bEvgNumber < DaliConst.bEVG_NO_MIN) || 
                    (_bEvgNumber > DaliConst.bEVG_NO_MAX))
                    throw new ArgumentOutOfRangeException (
                        string.Format(
                            CultureInfo.CurrentCulture,
                            "Argument is out of range. [{0} = {1}]",
                            "_bEvgNumber",
                            _bEvgNumber)); 
            }


            // Sends three bytes: 0x0a, the EVG number, then the switch value.
            InvokeFunctionPropertyThreeByteFunction(
                _devMgmnt, 
                                        _bObjectIndex, 
                                        bFUNC_SWITCH_EVG, 
                                        _bEvgNumber, 
                                        (byte)_eSwitch);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_bEvgNumber">"EVG Number: 1...64"</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertySetEvgBrightness(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    byte _bEvgNumber,
                    byte _bBrightness)
        {
            // Unlike switching, this check has no all-EVGs escape. The all-EVGs value is accepted
            // only if it happens to fall inside the EVG range.
            if ((_bEvgNumber < DaliConst.bEVG_NO_MIN) || 
                (_bEvgNumber > DaliConst.bEVG_NO_MAX))
                throw new ArgumentOutOfRangeException (
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is out of range. [{0} = {1}]",
                        "_bEvgNumber",
                        _bEvgNumber));


            // Three bytes: 0x0c, the EVG number and the brightness. Brightness is passed through
            // unchecked across the full 0–255 byte range.
            InvokeFunctionPropertyThreeByteFunction(
                _devMgmnt,
                                        _bObjectIndex, 
                                        bFUNC_SET_EVG_BRIGHTNESS, 
                                        _bEvgNumber, 
                                        _bBrightness);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_bEvgNumber">"EVG Number: 1...64"</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertyReadEvgBrightness(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    byte _bEvgNumber)
        {
            // Same strict EVG range check as the brightness setter.
            if ((_bEvgNumber < DaliConst.bEVG_NO_MIN) || 
                (_bEvgNumber > DaliConst.bEVG_NO_MAX))
                throw new ArgumentOutOfRangeException (
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is out of range. [{0} = {1}]",
                        "_bEvgNumber",
                        _bEvgNumber));


            // The read request is padded with two zero bytes to four bytes. Whatever the gateway
            // returns is not passed back to the caller by this method.
            InvokeFunctionPropertyFourByteFunction(
                _devMgmnt, 
                                                _bObjectIndex, 
                                                bFUNC_READ_EVG_BRIGHTNESS, 
                                                _bEvgNumber, 
                                                0x00,
                                                0x00);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_bEvgNumber">"EVG Number: 1...64"</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertyReadEvgState(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    byte _bEvgNumber)
        {
            // Same strict EVG range check.
            if ((_bEvgNumber < DaliConst.bEVG_NO_MIN) || 
                (_bEvgNumber > DaliConst.bEVG_NO_MAX))
                throw new ArgumentOutOfRangeException (
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is out of range. [{0} = {1}]",
                        "_bEvgNumber",
                        _bEvgNumber));


            // Four-byte request: 0x0e, the EVG number and two zero bytes.
            InvokeFunctionPropertyFourByteFunction(
                _devMgmnt,
                                                _bObjectIndex,
                                                bFUNC_READ_EVG_STATE, 
                                                _bEvgNumber, 
                                                0x00,
                                                0x00);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_bEvgNumber">"EVG Number: 1...64"</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertySetEvgColourTempAndBrightness(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    byte _bEvgNumber,
                    ushort _wColourTempInKelvin,
                    byte _bBrightness)
        {
            // EVG number validated first, then the colour temperature, so an invalid EVG is
            // reported even when both values are wrong.
            if ((_bEvgNumber < DaliConst.bEVG_NO_MIN) || 
                (_bEvgNumber > DaliConst.bEVG_NO_MAX))
                throw new ArgumentOutOfRangeException (
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is out of range. [{0} = {1}]",
                        "_bEvgNumber",
                        _bEvgNumber));

            // The temperature must lie within wCOLOUR_TEMP_K_MIN to wCOLOUR_TEMP_K_MAX, or the
            // call throws before anything is sent.
            if ((_wColourTempInKelvin < DaliConst.wCOLOUR_TEMP_K_MIN) || 
                (_wColourTempInKelvin > DaliConst.wCOLOUR_TEMP_K_MAX))
                throw new ArgumentOutOfRangeException (
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is out of range. [{0} = {1}]",
                        "_wColourTempInKelvin",
                        _wColourTempInKelvin));

            // Big-endian split of the kelvin value. Example: 4000 K is 0x0FA0, giving MSB 0x0F and
            // LSB 0xA0, provided 4000 lies inside the accepted range.
            byte bColTempMSB = (byte)(_wColourTempInKelvin >> 8);
            byte bColTempLSB = (byte)(_wColourTempInKelvin & 0x00ff);



            // Five bytes: function, EVG number, temperature MSB, temperature LSB, brightness.
            InvokeFunctionPropertyFiveByteFunction(
                _devMgmnt,
                                                _bObjectIndex,
                                                bFUNC_SET_EVG_COLOUR_TEMP_AND_BRIGHTNESS, 
                                                _bEvgNumber, 
                                                bColTempMSB,
                                                bColTempLSB, 
                                                _bBrightness);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_bEvgNumber">"EVG Number: 1...64"</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertyReadEvgColourTemp(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    byte _bEvgNumber)
        {
            // Same strict EVG range check.
            if ((_bEvgNumber < DaliConst.bEVG_NO_MIN) || 
                (_bEvgNumber > DaliConst.bEVG_NO_MAX))
                throw new ArgumentOutOfRangeException (
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is out of range. [{0} = {1}]",
                        "_bEvgNumber",
                        _bEvgNumber));


            // Five-byte request: the function byte, the EVG number and three zero bytes.
            InvokeFunctionPropertyFiveByteFunction(
                _devMgmnt,
                                                _bObjectIndex,
                                                bFUNC_READ_EVG_COLOUR_TEMP, 
                                                _bEvgNumber, 
                                                0x00,
                                                0x00,
                                                0x00);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_bEvgNumber">"EVG Number: 1...64"</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertySetEvgColourAndBrightness(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    byte _bEvgNumber,
                    EnumColourType _eColourType,
                    byte _bColourRed,
                    byte _bColourGreen,
                    byte _bColourBlue,
                    byte _bColourWhite,
                    byte _bBrightness)
        {
            // Only the EVG number is validated. The colour components and brightness go through as
            // raw bytes.
            if ((_bEvgNumber < DaliConst.bEVG_NO_MIN) || 
                (_bEvgNumber > DaliConst.bEVG_NO_MAX))
                throw new ArgumentOutOfRangeException (
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is out of range. [{0} = {1}]",
                        "_bEvgNumber",
                        _bEvgNumber));


            // Eight bytes: function, EVG number, colour type, red, green, blue, white, brightness.
            // The colour type is cast without any enum check.
            InvokeFunctionPropertyEightByteFunction(
                _devMgmnt,
                                                _bObjectIndex,
                                                bFUNC_SET_EVG_COLOUR_AND_BRIGHTNESS, 
                                                _bEvgNumber, 
                                                (byte)_eColourType,
                                                _bColourRed,
                                                _bColourGreen,
                                                _bColourBlue,
                                                _bColourWhite,
                                                _bBrightness);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_bEvgNumber">"EVG Number: 1...64"</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertyReadEvgColour(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    byte _bEvgNumber,
                    EnumColourType _eColourType)
        {
            // Same strict EVG range check.
            if ((_bEvgNumber < DaliConst.bEVG_NO_MIN) || 
                (_bEvgNumber > DaliConst.bEVG_NO_MAX))
                throw new ArgumentOutOfRangeException (
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is out of range. [{0} = {1}]",
                        "_bEvgNumber",
                        _bEvgNumber));


            // Eight-byte request: function, EVG number, colour type, then five zero bytes in the
            // component and brightness positions.
            InvokeFunctionPropertyEightByteFunction(
                _devMgmnt,
                                                _bObjectIndex,
                                                bFUNC_READ_EVG_COLOUR, 
                                                _bEvgNumber, 
                                                (byte)_eColourType,
                                                0x00,
                                                0x00,
                                                0x00,
                                                0x00,
                                                0x00);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_eChannelType">Channel type</param>
        /// <param name="_eSwitch">Switch</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertySwitchChannel(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    EnumChannelType _eChannelType,
                    byte _bChannelNumber,
                    EnumSwitch _eSwitch)
        {
            // Validates type and number together before any command is built.
            CheckChannelNumber(_eChannelType, _bChannelNumber);


            // Four bytes: function, channel type, channel number, switch value. Channel commands
            // put the channel type in byte 1, which the builder's _bEvgNumber parameter merely
            // carries.
            InvokeFunctionPropertyFourByteFunction(
                _devMgmnt,
                                                _bObjectIndex, 
                                                bFUNC_SWITCH_CHANNEL, 
                                                (byte)_eChannelType, 
                                                _bChannelNumber, 
                                                (byte)_eSwitch);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_eChannelType">Channel type</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertySetChannelBrightness(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    EnumChannelType _eChannelType,
                    byte _bChannelNumber,
                    byte _bBrightness)
        {
            // Same channel validation as switching.
            CheckChannelNumber(_eChannelType, _bChannelNumber);

            // Four bytes: function, channel type, channel number, brightness. Brightness is not
            // range-checked.
            InvokeFunctionPropertyFourByteFunction(
                _devMgmnt,
                                                _bObjectIndex, 
                                                bFUNC_SET_CHANNEL_BRIGHTNESS, 
                                                (byte)_eChannelType,
                                                _bChannelNumber, 
                                                _bBrightness);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_eChannelType">Channel type</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertyReadChannelBrightness(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    EnumChannelType _eChannelType,
                    byte _bChannelNumber)
        {
            // Channel validated before the read request is built.
            CheckChannelNumber(_eChannelType, _bChannelNumber);
            // Five-byte request: function, channel type, channel number, then two zero bytes.
            InvokeFunctionPropertyFiveByteFunction(
                _devMgmnt,
                                                _bObjectIndex, 
                                                bFUNC_READ_CHANNEL_BRIGHTNESS, 
                                                (byte)_eChannelType,
                                                _bChannelNumber, 
                                                0x00,
                                                0x00);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_eChannelType">Channel type</param>
        /// <param name="_eDimmingDirection">Dimming direction</param>
        /// <param name="_eDimmingCmd">Dimming command</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertyDimmChannel(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    EnumChannelType _eChannelType,
                    byte _bChannelNumber,
                    EnumDimmingDirection _eDimmingDirection,
                    EnumDimmingCmd _eDimmingCmd)

        {
            // Channel validated before the dimming byte is assembled.
            CheckChannelNumber(_eChannelType, _bChannelNumber);


            // Direction and command are OR-ed into one byte. This encoding keeps both only as long
            // as their enum values occupy separate bits.
            byte bDimm = (byte)((byte)_eDimmingDirection | (byte)_eDimmingCmd);


            // Four bytes: function, channel type, channel number, the combined dimming byte.
            InvokeFunctionPropertyFourByteFunction(
                _devMgmnt,
                                                _bObjectIndex, 
                                                bFUNC_DIMM_CHANNEL, 
                                                (byte)_eChannelType,
                                                _bChannelNumber, 
                                                bDimm);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_eChannelType">Channel type</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertySetChannelColourTemp(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    EnumChannelType _eChannelType,
                    byte _bChannelNumber,
                    ushort _wColourTempInKelvin)
        {
            // Channel validated before the temperature range check.
            CheckChannelNumber(_eChannelType, _bChannelNumber);

            if ((_wColourTempInKelvin < DaliConst.wCOLOUR_TEMP_K_MIN) || 
                (_wColourTempInKelvin > DaliConst.wCOLOUR_TEMP_K_MAX))
                throw new ArgumentOutOfRangeException (
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is out of range. [{0} = {1}]",
                        "_wColourTempInKelvin",
                        _wColourTempInKelvin));

            // Same big-endian split as the EVG version: 4000 K gives 0x0F then 0xA0.
            byte bColTempMSB = (byte)(_wColourTempInKelvin >> 8);
            byte bColTempLSB = (byte)(_wColourTempInKelvin & 0x00ff);


            // Five bytes: function, channel type, channel number, temperature MSB, temperature
            // LSB. No brightness byte follows, unlike the EVG variant.
            InvokeFunctionPropertyFiveByteFunction(
                _devMgmnt,
                                                _bObjectIndex,
                                                bFUNC_SET_CHANNEL_COLOUR_TEMP_AND_BRIGHTNESS, 
                                                (byte)_eChannelType,
                                                _bChannelNumber, 
                                                bColTempMSB,
                                                bColTempLSB);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_eChannelType">Channel type</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertyReadChannelColourTemp(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    EnumChannelType _eChannelType,
                    byte _bChannelNumber)
        {
            // Channel validated before the request is built.
            CheckChannelNumber(_eChannelType, _bChannelNumber);

            // Six-byte request: function, channel type, channel number, then three zero bytes.
            InvokeFunctionPropertySixByteFunction(
                _devMgmnt,
                                                _bObjectIndex,
                                                bFUNC_READ_CHANNEL_COLOUR_TEMP, 
                                                (byte)_eChannelType,
                                                _bChannelNumber, 
                                                0x00,
                                                0x00,
                                                0x00);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_eChannelType">Channel type</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertySetChannelColour(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    EnumChannelType _eChannelType,
                    byte _bChannelNumber,
                    EnumColourType _eColourType,
                    byte _bColourRed,
                    byte _bColourGreen,
                    byte _bColourBlue,
                    byte _bColourWhite)
        {
            // Channel validated; colour values pass through unchecked.
            CheckChannelNumber(_eChannelType, _bChannelNumber);

            // Eight bytes: function, channel type, channel number, colour type, red, green, blue,
            // white. No brightness byte is appended.
            InvokeFunctionPropertyEightByteFunction(
                _devMgmnt,
                                                _bObjectIndex,
                                                bFUNC_SET_CHANNEL_COLOUR_AND_BRIGHTNESS, 
                                                (byte)_eChannelType,
                                                _bChannelNumber, 
                                                (byte)_eColourType, 
                                                _bColourRed,
                                                _bColourGreen,
                                                _bColourBlue,
                                                _bColourWhite);
        }
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_eChannelType">Channel type</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertyReadChannelColour(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    EnumChannelType _eChannelType,
                    byte _bChannelNumber,
                    EnumColourType _eColourType)
        {
            // Channel validated before the request is built.
            CheckChannelNumber(_eChannelType, _bChannelNumber);

            // Nine-byte request: function, channel type, channel number, colour type, then five
            // zero bytes.
            InvokeFunctionPropertyNineByteFunction(
                _devMgmnt,
                                                _bObjectIndex,
                                                bFUNC_READ_CHANNEL_COLOUR, 
                                                (byte)_eChannelType,
                                                _bChannelNumber, 
                                                (byte)_eColourType, 
                                                0x00,
                                                0x00,
                                                0x00,
                                                0x00,
                                                0x00);
        }
        /// <summary>
        /// "Activate KNX scene
        /// Write 0x28 to element 1; write KNX scene number to element 2."
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_bKnxSceneNumber">KNX scene number</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertyActivateDaliScene(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    byte _bKnxSceneNumber)
        {
            // The scene number must lie within bKNX_SCENE_NUMBER_MIN to bKNX_SCENE_NUMBER_MAX, or
            // the call throws before sending.
            if ((_bKnxSceneNumber < DaliSceneConst.bKNX_SCENE_NUMBER_MIN) || 
                (_bKnxSceneNumber > DaliSceneConst.bKNX_SCENE_NUMBER_MAX))
                throw new ArgumentOutOfRangeException (
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is out of range. [{0} = {1}]",
                        "_bKnxSceneNumber",
                        _bKnxSceneNumber));


            // Two bytes: 0x28 and the scene number, matching elements 1 and 2 in the summary.
            InvokeFunctionPropertyTwoByteFunction(
                _devMgmnt,
                                        _bObjectIndex, 
                                        bFUNC_ACTIVATE_SCENE, 
                                        _bKnxSceneNumber);
        }
        /// <summary>
        /// "Learn KNX scene
        /// Write 0x29 to element 1; write KNX scene number to element 2."
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_bKnxSceneNumber">KNX scene number</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static 
            void InvokeFunctionPropertyLearnDaliScene(
                    IDeviceManagement _devMgmnt,
                    byte _bObjectIndex,
                    byte _bKnxSceneNumber)
        {
            // Same scene range rule as activation.
            if ((_bKnxSceneNumber < DaliSceneConst.bKNX_SCENE_NUMBER_MIN) || 
                (_bKnxSceneNumber > DaliSceneConst.bKNX_SCENE_NUMBER_MAX))
                throw new ArgumentOutOfRangeException (
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is out of range. [{0} = {1}]",
                        "_bKnxSceneNumber",
                        _bKnxSceneNumber));


            // Two bytes: 0x29 and the scene number.
            InvokeFunctionPropertyTwoByteFunction(
                _devMgmnt,
                                            _bObjectIndex, 
                                            bFUNC_LEARN_SCENE, 
                                            _bKnxSceneNumber);
        }
        #endregion
        #endregion

        #region PID_DALI_DEVICETYPES
        /// <summary>
        /// Reads device types and guarantees a fixed-length result. Callers always get one
        /// PDT_GENERIC_10 element's bytes per requested element, zero-filled when the reply is
        /// unusable.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private static byte[] ReadPropertyDeviceTypes(
            IDeviceManagement _devMgmnt, 
            byte _bObjectIndex, 
            ushort _wStartElement, 
            ushort _wCount = 1)
        {
            // Checked before the fallback array is allocated.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte bPropertyId = CSPropertyAccessDaliSystem.bPID_DALI_DEVICETYPES;
            PropType ePropType = PropType.PDT_GENERIC_10;
            // Expected size is one PDT_GENERIC_10 element multiplied by the count.
            byte bByteCountByElement = PropTypeExtension.GetByteCountForReadAccess(PropType.PDT_GENERIC_10);
            // Zero-filled fallback of the expected size, prepared before the read.
            byte[] baReceviedDataNotAvailableReturn = new byte[bByteCountByElement * _wCount];

            byte[] baReadDeviceTypesReceviedData = CSPropertyAccess.ReadProperty(
                _devMgmnt,
                _bObjectIndex,
                bPropertyId,
                ePropType,
                _wStartElement,
                _wCount);

            // A reply of any other length, including an empty one, is replaced by the zero array.
            // Example: with a count of 1, a short reply becomes one element's worth of 0x00.
            if (baReadDeviceTypesReceviedData.Length != (bByteCountByElement * _wCount))
            {
                // no (useable) data available
                return baReceviedDataNotAvailableReturn;
            }

            return baReadDeviceTypesReceviedData;
        }
        /// <summary>
        /// Write Property
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_wStartElement">Start element</param>
        /// <param name="_wCount">Count of elements</param>
        /// <param name="_baDeviceTypes">Device types</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static void WritePropertyDeviceTypes(
            IDeviceManagement _devMgmnt,
            byte _bObjectIndex,
            ushort _wStartElement,
            ushort _wCount,
            byte[] _baDeviceTypes)
        {
            // Checked before the write.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte bPropertyId = CSPropertyAccessDaliSystem.bPID_DALI_DEVICETYPES;
            // Same id and type as the read. The data length is not compared with the count here.
            PropType ePropType = PropType.PDT_GENERIC_10;

            CSPropertyAccess.WriteProperty(
                _devMgmnt,
                _bObjectIndex,
                bPropertyId,
                ePropType,
                _wStartElement,
                _wCount,
                _baDeviceTypes);
        }
        /// <summary>
        /// Get the device type for each element, key is the index (index is the number of the device type within the array).
        /// </summary>
        /// <remarks>
        /// The count of elements is determined by the count of elements of _dicLongAddressesWithEvgNumber.
        /// </remarks>
        /// <param name="_log">Log</param>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_eIntObjectDaliSystem">Object number</param>
        /// <param name="_dicLongAddressesWithEvgNumber">Dictionary of long addresses with the EVG number</param>
        /// <returns>Device types</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static Dictionary<int, List<EnumDaliDeviceType>> GetDeviceTypesOfDaliDevices(
            ILogger _log,
            IDeviceManagement _devMgmnt, 
            EnumIntObjectDaliSystem _eIntObjectDaliSystem, 
            Dictionary<int, UInt32> _dicLongAddressesWithEvgNumber)
        {
            // Keys are the element numbers taken from the long-address dictionary. Each value
            // holds one entry per byte of that element's device-type reply.
            Dictionary<int, List<EnumDaliDeviceType>> dicDeviceTypes = new Dictionary<int, List<EnumDaliDeviceType>>();

            // Only the keys of the long-address dictionary are used, as element numbers; the
            // addresses themselves are ignored.
            foreach (KeyValuePair<int, UInt32> longAddressWithEvgNumber in _dicLongAddressesWithEvgNumber)
            {
                int nEvgNumber = longAddressWithEvgNumber.Key;
                // The element number is cast to ushort and used as the start element, reading one
                // element per device.
                ushort wEvgNumberStartEl = (ushort)nEvgNumber;

                // 0x00 = None .. 0xFF (Unable to read, communication link is declared inactive)
                byte[] baDeviceTypes = ReadPropertyDeviceTypes(_devMgmnt, (byte)_eIntObjectDaliSystem, wEvgNumberStartEl, _wCount: 1); 

                // Receives one entry for every byte read, so its length always equals the reply
                // length.
                List<EnumDaliDeviceType> lstDeviceTypes = new List<EnumDaliDeviceType>();
                foreach (byte bDeviceType in baDeviceTypes)
                {
                    // Each byte is converted separately. A byte rejected by
                    // DaliHelper.ToEnumDaliDeviceType is logged through _log and replaced by the
                    // Unused member, so _log must be non-null whenever a conversion can fail.
                    try
                    {
                        EnumDaliDeviceType eDaliDeviceType = DaliHelper.ToEnumDaliDeviceType(bDeviceType);
                        lstDeviceTypes.Add(eDaliDeviceType);
                    }
                    catch (Exception ex)
                    {
                        _log.Warning(ex.Message);
                        // keep the position so that sub information stays paired by index
                        lstDeviceTypes.Add(EnumDaliDeviceType.Unused);
                    }
                }

                // Keys mirror the input dictionary, so Add never meets a duplicate.
                dicDeviceTypes.Add(nEvgNumber, lstDeviceTypes);

                // One-millisecond minimum pause between per-device reads.
                Thread.Sleep(1);
            }

            // One entry per input key, in the order the input dictionary enumerates them.
            return dicDeviceTypes;
        }
        #endregion

        #region PID_DALI_DEVICETYPES_SUBINFORMATION
        /// <summary>
        /// Reads sub-information and returns either the reply or one zero-filled element.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private static byte[] ReadPropertySubInfoOfDeviceTypes(
            IDeviceManagement _devMgmnt, 
            byte _bObjectIndex, 
            ushort _wStartElement, 
            ushort _wCount = 1)
        {
            // Checked before the fallback array is allocated.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte bPropertyId = CSPropertyAccessDaliSystem.bPID_DALI_DEVICETYPES_SUBINFORMATION;
            PropType ePropType = PropType.PDT_GENERIC_10;
            // Per-element size of PDT_GENERIC_10.
            byte bByteCountByElement = PropTypeExtension.GetByteCountForReadAccess(PropType.PDT_GENERIC_10);
            // The fallback is one element long and is not multiplied by the count. The caller in
            // this class always passes a count of 1, where the two sizes agree.
            byte[] baReceviedDataNotAvailableReturn = new byte[bByteCountByElement];

            byte[] baReadSubInfoOfDeviceTypesReceviedData = CSPropertyAccess.ReadProperty(
                _devMgmnt,
                _bObjectIndex,
                bPropertyId,
                ePropType,
                _wStartElement,
                _wCount);

            // Any reply whose length differs from one element is replaced by zeros.
            if(baReadSubInfoOfDeviceTypesReceviedData.Length != bByteCountByElement)
            {
                // no (useable) data available
                return baReceviedDataNotAvailableReturn;
            }

            return baReadSubInfoOfDeviceTypesReceviedData;
        }
        /// <summary>
        /// Write Property
        /// </summary>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_bObjectIndex">Index of object</param>
        /// <param name="_wStartElement">Start element</param>
        /// <param name="_wCount">Count of elements</param>
        /// <param name="_baSubInfoOfDeviceTypes">Sub info of device types</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static void WritePropertySubInfoOfDeviceTypes(
            IDeviceManagement _devMgmnt,
            byte _bObjectIndex,
            ushort _wStartElement,
            ushort _wCount,
            byte[] _baSubInfoOfDeviceTypes)
        {
            // Checked before the write.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte bPropertyId = CSPropertyAccessDaliSystem.bPID_DALI_DEVICETYPES_SUBINFORMATION;
            // Same id and type as the read, with caller data passed through unchanged.
            PropType ePropType = PropType.PDT_GENERIC_10;

            CSPropertyAccess.WriteProperty(
                _devMgmnt,
                _bObjectIndex,
                bPropertyId,
                ePropType,
                _wStartElement,
                _wCount,
                _baSubInfoOfDeviceTypes);
        }
        /// <summary>
        /// Get sub information of the device types of the DALI device, key of dicionary is the element number.
        /// </summary>
        /// <param name="_log">Log</param>
        /// <param name="_devMgmnt">Device management</param>
        /// <param name="_eIntObjectDaliSystem">Object number</param>
        /// <param name="_dicDeviceTypesAllDevices">All device types of all DALI devices</param>
        /// <returns>Sub info of device types</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static Dictionary<int, List<SubInformationOfDaliDeviceType>> GetDeviceSubInfoOfDaliDevices(
            ILogger _log,
            IDeviceManagement _devMgmnt, 
            EnumIntObjectDaliSystem _eIntObjectDaliSystem, 
            Dictionary<int, List<EnumDaliDeviceType>> _dicDeviceTypesAllDevices)
        {
            // Keys come from the device-type dictionary. Each list is paired by position with that
            // device's type list.
            Dictionary<int, List<SubInformationOfDaliDeviceType>> dicSubInfoOfDeviceTypes = new Dictionary<int, List<SubInformationOfDaliDeviceType>>();

            // Iterates devices in the input's enumeration order, with one read per device.
            foreach (KeyValuePair<int, List<EnumDaliDeviceType>> deviceTypesWithEvgNumber in _dicDeviceTypesAllDevices)
            {
                int nEvgNumber = deviceTypesWithEvgNumber.Key;
                List<EnumDaliDeviceType> lstDeviceTypes = deviceTypesWithEvgNumber.Value;

                // The element number becomes the start element, as in the device-type read.
                ushort wEvgNumberStartEl = (ushort)nEvgNumber;

                // 0x00 .. 0xFF for each device type (because count = 1 for EVG number = write count = 1)
                byte[] baDeviceSubInfo = ReadPropertySubInfoOfDeviceTypes(_devMgmnt, (byte)_eIntObjectDaliSystem, wEvgNumberStartEl, _wCount: 1);

                // Will hold one entry for every sub-info byte read.
                List<SubInformationOfDaliDeviceType> listSubInfo = new List<SubInformationOfDaliDeviceType>();

                // Position shared between the sub-info bytes and the device-type list.
                int index = 0;

                foreach (byte bSubInfo in baDeviceSubInfo)
                {
                    SubInformationOfDaliDeviceType subInfo = null;

                    // ElementAt throws ArgumentOutOfRangeException if the type list is shorter
                    // than the sub-info reply. Lists from GetDeviceTypesOfDaliDevices have exactly
                    // one PDT_GENERIC_10 element's length, which matches the length returned here.
                    if (lstDeviceTypes
                        .ElementAt(index) == EnumDaliDeviceType.DT8_ColourControlGear)
                    {
                        // DT8 entries get the typed subclass built from the byte.
                        subInfo = new SubInformationOfDaliDeviceType8(bSubInfo);
                    }
                    else
                    {
                        // Every other type gets a plain instance, which does not receive the byte.
                        subInfo = new SubInformationOfDaliDeviceType();
                    }

                    listSubInfo.Add(subInfo);

                    index++;
                }

                // Keys mirror the input dictionary, so Add never meets a duplicate.
                dicSubInfoOfDeviceTypes.Add(nEvgNumber, listSubInfo);

                // One-millisecond minimum pause between per-device reads.
                Thread.Sleep(1);
            }

            return dicSubInfoOfDeviceTypes;
        }
        #endregion

        #region HelpFunctions

        /// <summary>
        /// Shared by both error-code getters, which pass index 2 for commissioning and index 0 for
        /// test replies.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static byte GetErrorCodeFromReturnedBytes(byte[] _baReturnedBytes, int _nIndexErrorCode)
        {
            // Defaults to 0x00, so a reply too short to contain the index reads as success.
            byte bErrorCode = 0x00;
            // A null array throws NullReferenceException here. A negative index passes this test
            // and then throws IndexOutOfRangeException.
            if (_baReturnedBytes.Length > _nIndexErrorCode)
            {
                bErrorCode = _baReturnedBytes[_nIndexErrorCode];
            }
            return bErrorCode;
        }

        #region InvokeFunctionValues
        /// <summary>
        /// Each InvokeFunctionProperty*ByteFunction method checks the connection, builds its array
        /// with the matching CreateDataFor* method and sends it through
        /// InvokeFunctionPropertyDaliTest. The variants differ only in array length.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private static void InvokeFunctionPropertyTwoByteFunction(   
            IDeviceManagement _devMgmnt, 
            byte _bObjectIndex, 
            byte _bFunction, 
            byte _bValue2)
        {
            // Checked before the array is built.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            // Builds the array {function, value}.
            byte[] baInvokeFunctionPropertyDataTwoByteFunction = CreateDataForTwoByteFunction(
                                            _bFunction, 
                                            _bValue2);

            CSPropertyAccessDaliSystem.InvokeFunctionPropertyDaliTest
                (_devMgmnt, _bObjectIndex, baInvokeFunctionPropertyDataTwoByteFunction);
        }
        /// <summary>
        /// Three-byte variant: function, then the byte named EVG number, then one value.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private static void InvokeFunctionPropertyThreeByteFunction(
            IDeviceManagement _devMgmnt, 
            byte _bObjectIndex, 
            byte _bFunction, 
            byte _bEvgNumber, 
            byte _bValue3)
        {
            // Checked before the array is built.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte[] baInvokeFunctionPropertyDataThreeByteFunction = CreateDataForThreeByteFunction(
                                            _bFunction, 
                                            _bEvgNumber, 
                                            _bValue3);

            CSPropertyAccessDaliSystem.InvokeFunctionPropertyDaliTest
                (
                    _devMgmnt, 
                    _bObjectIndex, 
                    baInvokeFunctionPropertyDataThreeByteFunction);
        }
        /// <summary>
        /// Four-byte variant. Channel commands pass the channel type in the _bEvgNumber slot.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private static void InvokeFunctionPropertyFourByteFunction(   
            IDeviceManagement _devMgmnt, 
            byte _bObjectIndex, 
            byte _bFunction, 
            byte _bEvgNumber, 
            byte _bValue3, 
            byte _bValue4)
        {
            // Checked before the array is built.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte[] baInvokeFunctionPropertyDataFourByteFunction = CreateDataForFourByteFunction(
                                            _bFunction, 
                                            _bEvgNumber, 
                                            _bValue3, 
                                            _bValue4);

            CSPropertyAccessDaliSystem.InvokeFunctionPropertyDaliTest
                (_devMgmnt, _bObjectIndex, baInvokeFunctionPropertyDataFourByteFunction);
        }
        /// <summary>
        /// Five-byte variant, used by the colour-temperature and several read commands.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private static void InvokeFunctionPropertyFiveByteFunction(   
            IDeviceManagement _devMgmnt, 
            byte _bObjectIndex, 
            byte _bFunction, 
            byte _bEvgNumber, 
            byte _bValue3, 
            byte _bValue4, 
            byte _bValue5)
        {
            // Checked before the array is built.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte[] baInvokeFunctionPropertyDataFiveByteFunction = CreateDataForFiveByteFunction(
                                            _bFunction, 
                                            _bEvgNumber, 
                                            _bValue3, 
                                            _bValue4, 
                                            _bValue5);

            CSPropertyAccessDaliSystem.InvokeFunctionPropertyDaliTest
                (_devMgmnt, _bObjectIndex, baInvokeFunctionPropertyDataFiveByteFunction);
        }
        /// <summary>
        /// Six-byte variant, used by the channel colour-temperature read.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private static void InvokeFunctionPropertySixByteFunction(   
            IDeviceManagement _devMgmnt, 
            byte _bObjectIndex, 
            byte _bFunction, 
            byte _bEvgNumber, 
            byte _bValue3, 
            byte _bValue4, 
            byte _bValue5, 
            byte _bValue6)
        {
            // Checked before the array is built.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            // Arguments pass through in order, so byte positions equal the parameter order.
            byte[] baInvokeFunctionPropertyDataSixByteFunction = CreateDataForSixByteFunction(                                         _bFunction,                                         _bEvgNumber,                                         _bValue3,                                         _bValue4,                                         _bValue5,                                         _bValue6);

            CSPropertyAccessDaliSystem.InvokeFunctionPropertyDaliTest
                (_devMgmnt, _bObjectIndex, baInvokeFunctionPropertyDataSixByteFunction);
        }
        /// <summary>
        /// Seven-byte variant with the same structure as its neighbours.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private static void InvokeFunctionPropertySevenByteFunction( 
            IDeviceManagement _devMgmnt, 
            byte _bObjectIndex, 
            byte _bFunction, 
            byte _bEvgNumber, 
            byte _bValue3, 
            byte _bValue4, 
            byte _bValue5, 
            byte _bValue6, 
            byte _bValue7)
        {
            // Checked before the array is built.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte[] baInvokeFunctionPropertyDataSevenByteFunction = CreateDataForSevenByteFunction(               
                                            _bFunction, 
                                            _bEvgNumber, 
                                            _bValue3, 
                                            _bValue4, 
                                            _bValue5, 
                                            _bValue6, 
                                            _bValue7);

            CSPropertyAccessDaliSystem.InvokeFunctionPropertyDaliTest
                (_devMgmnt, _bObjectIndex, baInvokeFunctionPropertyDataSevenByteFunction);
        }
        /// <summary>
        /// Eight-byte variant, used by the EVG and channel colour commands.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private static void InvokeFunctionPropertyEightByteFunction( 
            IDeviceManagement _devMgmnt, 
            byte _bObjectIndex, 
            byte _bFunction, 
            byte _bEvgNumber, 
            byte _bValue3, 
            byte _bValue4, 
            byte _bValue5, 
            byte _bValue6, 
            byte _bValue7, 
            byte _bValue8)
        {
            // Checked before the array is built.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte[] baInvokeFunctionPropertyDataEightByteFunction = CreateDataForEightByteFunction(                
                                            _bFunction, 
                                            _bEvgNumber, 
                                            _bValue3, 
                                            _bValue4, 
                                            _bValue5, 
                                            _bValue6, 
                                            _bValue7, 
                                            _bValue8);

            CSPropertyAccessDaliSystem.InvokeFunctionPropertyDaliTest
                (_devMgmnt, _bObjectIndex, baInvokeFunctionPropertyDataEightByteFunction);
        }
        /// <summary>
        /// Nine-byte variant, used by the channel colour read.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private static void InvokeFunctionPropertyNineByteFunction( 
            IDeviceManagement _devMgmnt, 
            byte _bObjectIndex, 
            byte _bFunction, 
            byte _bEvgNumber, 
            byte _bValue3, 
            byte _bValue4, 
            byte _bValue5, 
            byte _bValue6, 
            byte _bValue7, 
            byte _bValue8, 
            byte _bValue9)
        {
            // Checked before the array is built.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte[] baInvokeFunctionPropertyDataNineByteFunction = CreateDataForNineByteFunction(               
                                            _bFunction, 
                                            _bEvgNumber, 
                                            _bValue3, 
                                            _bValue4, 
                                            _bValue5, 
                                            _bValue6, 
                                            _bValue7, 
                                            _bValue8, 
                                            _bValue9);

            CSPropertyAccessDaliSystem.InvokeFunctionPropertyDaliTest
                (_devMgmnt, _bObjectIndex, baInvokeFunctionPropertyDataNineByteFunction);
        }
        /// <summary>
        /// Sends the ten-byte selected-EVGs command. The bit array is validated inside
        /// CreateDataForSelectedEvgsFunction, after the connection check.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        private static void InvokeFunctionPropertySelectedEvgsFunction(
            IDeviceManagement _devMgmnt, 
            byte _bObjectIndex, 
            byte _bFunction, 
            BitArrayExtended _bitArraySelectedEvgs, 
            byte _bValue)
        {
            // The connection is checked before the bit array, so a null connection is reported
            // first.
            if (_devMgmnt == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_devMgmnt"));

            byte[] baInvokeFunctionPropertyDataSelectedEvgsFunction = CreateDataForSelectedEvgsFunction(
                                            _bFunction,
                                            _bitArraySelectedEvgs, 
                                            _bValue);

            CSPropertyAccessDaliSystem.InvokeFunctionPropertyDaliTest
                (_devMgmnt, _bObjectIndex, baInvokeFunctionPropertyDataSelectedEvgsFunction);
        }
        #endregion

        #region CreateDataFunctionX
        /// <summary>
        /// Public so command arrays can be built and inspected without a connection. A new array is
        /// created on every call.
        /// </summary>
        public static byte[] CreateDataForTwoByteFunction(byte _bFunction, byte _bValue2)
        {
            byte[] baTwoByteFunctionData =
                {
                    _bFunction,
                    _bValue2
                };

            return baTwoByteFunctionData;
        }
        /// <summary>
        /// Layout {function, EVG or type byte, value}.
        /// </summary>
        public static byte[] CreateDataForThreeByteFunction(byte _bFunction, byte _bEvgNumber, byte _bValue3)
        {
            byte[] baThreeByteFunctionData =
                {
                    _bFunction,
                    _bEvgNumber,
                    _bValue3
                };

            return baThreeByteFunctionData;
        }
        /// <summary>
        /// Layout {function, byte1, value3, value4}.
        /// </summary>
        public static byte[] CreateDataForFourByteFunction(byte _bFunction, byte _bEvgNumber, byte _bValue3, byte _bValue4)
        {
            byte[] baFourByteFunctionData =
                {
                    _bFunction,
                    _bEvgNumber,
                    _bValue3,
                    _bValue4
                };

            return baFourByteFunctionData;
        }
        /// <summary>
        /// Layout with five bytes, parameters in order.
        /// </summary>
        public static byte[] CreateDataForFiveByteFunction(byte _bFunction, byte _bEvgNumber, byte _bValue3, byte _bValue4, byte _bValue5)
        {
            byte[] baFiveByteFunctionData =
                {
                    _bFunction,
                    _bEvgNumber,
                    _bValue3,
                    _bValue4,
                    _bValue5
                };

            return baFiveByteFunctionData;
        }
        /// <summary>
        /// Layout with six bytes, parameters in order.
        /// </summary>
        public static byte[] CreateDataForSixByteFunction(byte _bFunction, byte _bEvgNumber, byte _bValue3, byte _bValue4, byte _bValue5, byte _bValue6)
        {
            byte[] baSixByteFunctionData =
                {
                    _bFunction,
                    _bEvgNumber,
                    _bValue3,
                    _bValue4,
                    _bValue5,
                    _bValue6
                };

            return baSixByteFunctionData;
        }
        /// <summary>
        /// Layout with seven bytes, parameters in order.
        /// </summary>
        public static byte[] CreateDataForSevenByteFunction(byte _bFunction, byte _bEvgNumber, byte _bValue3, byte _bValue4, byte _bValue5, byte _bValue6, byte _bValue7)
        {
            byte[] baSevenByteFunctionData =
                {
                    _bFunction,
                    _bEvgNumber,
                    _bValue3,
                    _bValue4,
                    _bValue5,
                    _bValue6,
                    _bValue7
                };

            return baSevenByteFunctionData;
        }
        /// <summary>
        /// Layout with eight bytes, parameters in order.
        /// </summary>
        public static byte[] CreateDataForEightByteFunction(byte _bFunction, byte _bEvgNumber, byte _bValue3, byte _bValue4, byte _bValue5, byte _bValue6, byte _bValue7, byte _bValue8)
        {
            byte[] baEightByteFunctionData =
                {
                    _bFunction,
                    _bEvgNumber,
                    _bValue3,
                    _bValue4,
                    _bValue5,
                    _bValue6,
                    _bValue7,
                    _bValue8
                };

            return baEightByteFunctionData;
        }
        /// <summary>
        /// Layout with nine bytes, parameters in order.
        /// </summary>
        public static byte[] CreateDataForNineByteFunction(byte _bFunction, byte _bEvgNumber, byte _bValue3, byte _bValue4, byte _bValue5, byte _bValue6, byte _bValue7, byte _bValue8, byte _bValue9)
        {
            byte[] baNineByteFunctionData =
                {
                    _bFunction,
                    _bEvgNumber,
                    _bValue3,
                    _bValue4,
                    _bValue5,
                    _bValue6,
                    _bValue7,
                    _bValue8,
                    _bValue9
                };

            return baNineByteFunctionData;
        }
        /// <summary>
        /// Builds {function, eight selection bytes, value}. The selection must be exactly eight
        /// bytes long.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static byte[] CreateDataForSelectedEvgsFunction(byte _bFunction, BitArrayExtended _bitArraySelectedEvgs, byte _bValue)
        {
            // Null is rejected before ByteArrayValue is read.
            if (_bitArraySelectedEvgs == null)
                throw new ArgumentNullException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is not valid. ['{0}' must not be 'null']",
                        "_bitArraySelectedEvgs"));

            // Exactly eight bytes of selection, 64 bits with one per EVG address, are required.
            // Any other length throws ArgumentOutOfRangeException.
            if (_bitArraySelectedEvgs.ByteArrayValue.Length != 8)
                throw new ArgumentOutOfRangeException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "Argument is out of range. [{0} = {1}]",
                        "Length",
                        _bitArraySelectedEvgs.ByteArrayValue.Length));

            // GetBigEndianArray supplies the byte order that is placed in the command.
            byte[] baEvgsRepresentationBigEndian = _bitArraySelectedEvgs.GetBigEndianArray();

            // Ten bytes: the function at index 0, the selection at 1 to 8 and the value at 9.
            byte[] baSelectedEvgsFunctionData = new byte[10];
            baSelectedEvgsFunctionData[0] = _bFunction;

            // Copies the big-endian selection starting at index 1. With eight bytes it fills
            // indices 1 to 8.
            Array.Copy(baEvgsRepresentationBigEndian, 0, baSelectedEvgsFunctionData, 1, baEvgsRepresentationBigEndian.Length);

            // The last byte carries the switch, blink or mode value from the public caller.
            baSelectedEvgsFunctionData[9] = _bValue;

            return baSelectedEvgsFunctionData;
        }
        #endregion

        #endregion
    }
}
