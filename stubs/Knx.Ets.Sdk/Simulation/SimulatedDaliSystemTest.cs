// Stand-in for the gateway device: the DALI test function property (0xD5) of a simulated DALI system.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Knx.Ets.Sdk.Simulation
{
    public partial class SimulatedDaliSystem
    {
        #region Constants

        private const byte bFUNC_BLINK_SELECTED_EVGS = 0x02;
        private const byte bFUNC_SWITCH_EVG = 0x0A;
        private const byte bFUNC_SET_EVG_BRIGHTNESS = 0x0C;
        private const byte bFUNC_READ_EVG_BRIGHTNESS = 0x0D;
        private const byte bFUNC_READ_EVG_STATE = 0x0E;
        private const byte bFUNC_SET_EVG_COLOUR_TEMP_AND_BRIGHTNESS = 0x0F;
        private const byte bFUNC_READ_EVG_COLOUR_TEMP = 0x10;
        private const byte bFUNC_SET_EVG_COLOUR_AND_BRIGHTNESS = 0x11;
        private const byte bFUNC_READ_EVG_COLOUR = 0x12;
        private const byte bFUNC_SWITCH_CHANNEL = 0x14;
        private const byte bFUNC_SET_CHANNEL_BRIGHTNESS = 0x16;
        private const byte bFUNC_READ_CHANNEL_BRIGHTNESS = 0x17;
        private const byte bFUNC_SET_CHANNEL_COLOUR_TEMP = 0x19;
        private const byte bFUNC_READ_CHANNEL_COLOUR_TEMP = 0x1A;
        private const byte bFUNC_SET_CHANNEL_COLOUR = 0x1B;
        private const byte bFUNC_READ_CHANNEL_COLOUR = 0x1C;
        private const byte bFUNC_ACTIVATE_SCENE = 0x28;
        private const byte bFUNC_LEARN_SCENE = 0x29;

        private const byte bCHANNEL_TYPE_DALI_GROUP = 0;
        private const byte bCHANNEL_TYPE_DALI_SINGLE_DEVICE = 1;
        private const byte bCOLOUR_TYPE_RGBW = 1;
        //! DALI MASK: a level of 255 leaves the level unchanged.
        private const byte bLEVEL_NO_CHANGE = 0xFF;

        #endregion

        #region Member

        //! Result of the last invoked test function, returned by the state read.
        private byte[] m_baTestResult = new byte[0];

        #endregion

        #region Test function property (0xD5)

        //! Runs a test function; return code = function byte, or 0xFF (invalid function call, reason in the returned byte).
        internal byte InvokeTest(byte[] _baData, ref byte[] _baReturnedBytes)
        {
            byte bFunction = _baData[0];
            byte bEvgNumber = _baData.Length > 1 ? _baData[1] : (byte)0;
            _baReturnedBytes = new byte[0];
            SimulatedDaliDevice device;
            switch (bFunction)
            {
                case bFUNC_BLINK_SELECTED_EVGS:
                    //! [mask8, 1 = blinking / 0 = stopped] until the next test function.
                    m_baTestResult = new byte[9];
                    Array.Copy(_baData, 1, m_baTestResult, 0, 8);
                    m_baTestResult[8] = (byte)(_baData[9] == 1 ? 1 : 0);
                    break;
                case bFUNC_SWITCH_EVG:
                    SetLevel(bEvgNumber == bALL_EVGS ? m_liDevices : GetEvgDevices(bEvgNumber), _baData[2] == 0 ? (byte)0 : SimulatedDaliDevice.bLEVEL_MAX);
                    break;
                case bFUNC_SET_EVG_BRIGHTNESS:
                    SetLevel(GetEvgDevices(bEvgNumber), _baData[2]);
                    break;
                case bFUNC_SET_EVG_COLOUR_TEMP_AND_BRIGHTNESS:
                    SetColourTemp(GetEvgDevices(bEvgNumber), _baData, 2);
                    SetLevel(GetEvgDevices(bEvgNumber), _baData[4]);
                    break;
                case bFUNC_SET_EVG_COLOUR_AND_BRIGHTNESS:
                    SetColour(GetEvgDevices(bEvgNumber), _baData, 2);
                    SetLevel(GetEvgDevices(bEvgNumber), _baData[7]);
                    break;
                case bFUNC_READ_EVG_BRIGHTNESS:
                    device = FindDevice(bEvgNumber);
                    m_baTestResult = Result(device != null, bEvgNumber, device?.Level ?? 0);
                    break;
                case bFUNC_READ_EVG_STATE:
                    device = FindDevice(bEvgNumber);
                    m_baTestResult = Result(device != null, bEvgNumber, device?.Status ?? 0);
                    break;
                case bFUNC_READ_EVG_COLOUR_TEMP:
                    device = FindDevice(bEvgNumber);
                    m_baTestResult = ColourTempResult(device, bEvgNumber);
                    break;
                case bFUNC_READ_EVG_COLOUR:
                    device = FindDevice(bEvgNumber);
                    m_baTestResult = ColourResult(device, _baData[2], bEvgNumber, _baData[2]);
                    break;
                case bFUNC_SWITCH_CHANNEL:
                    SetLevel(GetChannelDevices(_baData[1], _baData[2]), _baData[3] == 0 ? (byte)0 : SimulatedDaliDevice.bLEVEL_MAX);
                    break;
                case bFUNC_SET_CHANNEL_BRIGHTNESS:
                    SetLevel(GetChannelDevices(_baData[1], _baData[2]), KnxToDaliLevel(_baData[3]));
                    break;
                case bFUNC_SET_CHANNEL_COLOUR_TEMP:
                    SetColourTemp(GetChannelDevices(_baData[1], _baData[2]), _baData, 3);
                    break;
                case bFUNC_SET_CHANNEL_COLOUR:
                    SetColour(GetChannelDevices(_baData[1], _baData[2]), _baData, 3);
                    break;
                case bFUNC_READ_CHANNEL_BRIGHTNESS:
                    device = GetChannelDevices(_baData[1], _baData[2]).FirstOrDefault();
                    m_baTestResult = Result(device != null, _baData[1], _baData[2], DaliLevelToKnx(device?.Level ?? 0));
                    break;
                case bFUNC_READ_CHANNEL_COLOUR_TEMP:
                    device = GetChannelDevices(_baData[1], _baData[2]).FirstOrDefault(_device => _device.SupportsColourTemp);
                    m_baTestResult = ColourTempResult(device, _baData[1], _baData[2]);
                    break;
                case bFUNC_READ_CHANNEL_COLOUR:
                    device = GetChannelDevices(_baData[1], _baData[2]).FirstOrDefault(_device => _device.SupportsColour);
                    m_baTestResult = ColourResult(device, _baData[3], _baData[1], _baData[2], _baData[3]);
                    break;
                case bFUNC_LEARN_SCENE:
                    m_liDevices.Where(_device => _device.ShortAddress != SimulatedDaliDevice.bNO_SHORT_ADDRESS).ToList().ForEach(_device => _device.LearnScene(_baData[1]));
                    break;
                case bFUNC_ACTIVATE_SCENE:
                    m_liDevices.ForEach(_device => _device.RecallScene(_baData[1]));
                    break;
                default:
                    _baReturnedBytes = new byte[] { bFUNC_INVALID };
                    return bFUNC_INVALID;
            }
            return bFunction;
        }

        //! The state read [00]: return code 00 and the result of the last test function.
        internal byte ReadTestResult(byte[] _baData, ref byte[] _baReturnedBytes)
        {
            if (_baData[0] != 0x00)
            {
                _baReturnedBytes = new byte[] { bFUNC_INVALID };
                return bFUNC_INVALID;
            }
            _baReturnedBytes = (byte[])m_baTestResult.Clone();
            return 0x00;
        }

        #endregion

        #region Implementation

        private List<SimulatedDaliDevice> GetEvgDevices(byte _bEvgNumber)
        {
            SimulatedDaliDevice device = FindDevice(_bEvgNumber);
            return device == null ? new List<SimulatedDaliDevice>() : new List<SimulatedDaliDevice> { device };
        }

        //! Group channel 1..32: the members of the group (a read answers with the first member that can); single-device channel 1..64: the EVG it drives.
        private List<SimulatedDaliDevice> GetChannelDevices(byte _bChannelType, byte _bChannel)
        {
            if (_bChannelType == bCHANNEL_TYPE_DALI_GROUP && _bChannel >= 1 && _bChannel <= nGROUPS_MAX)
            {
                return m_liDevices.Where(_device => (_device.Groups >> (_bChannel - 1) & 1) != 0).OrderBy(_device => _device.ShortAddress).ToList();
            }
            if (_bChannelType == bCHANNEL_TYPE_DALI_SINGLE_DEVICE && m_fnSingleDeviceEvg != null)
            {
                return GetEvgDevices(m_fnSingleDeviceEvg(_bChannel));
            }
            return new List<SimulatedDaliDevice>();
        }

        //! Channel brightness is on the KNX scale 0..255 (255 = 100 %), EVG brightness on the DALI scale 0..254.
        private static byte KnxToDaliLevel(byte _bKnxValue)
        {
            return (byte)((_bKnxValue * SimulatedDaliDevice.bLEVEL_MAX + 127) / 255);
        }

        private static byte DaliLevelToKnx(byte _bLevel)
        {
            return (byte)((_bLevel * 255 + SimulatedDaliDevice.bLEVEL_MAX / 2) / SimulatedDaliDevice.bLEVEL_MAX);
        }

        private static void SetLevel(List<SimulatedDaliDevice> _liDevices, byte _bLevel)
        {
            if (_bLevel == bLEVEL_NO_CHANGE)
            {
                return;
            }
            foreach (var device in _liDevices)
            {
                device.Level = Math.Min(_bLevel, SimulatedDaliDevice.bLEVEL_MAX);
                device.IsInResetState = false;
            }
        }

        //! Kelvin big-endian at _nIndex; devices without colour temperature ignore it.
        private static void SetColourTemp(List<SimulatedDaliDevice> _liDevices, byte[] _baData, int _nIndex)
        {
            foreach (var device in _liDevices.Where(_device => _device.SupportsColourTemp))
            {
                device.ColourTemp = (ushort)(_baData[_nIndex] << 8 | _baData[_nIndex + 1]);
                device.IsInResetState = false;
            }
        }

        //! [colour type, R, G, B, W] at _nIndex; RGB leaves white unchanged; devices without colour ignore it.
        private static void SetColour(List<SimulatedDaliDevice> _liDevices, byte[] _baData, int _nIndex)
        {
            foreach (var device in _liDevices.Where(_device => _device.SupportsColour))
            {
                device.Red = _baData[_nIndex + 1];
                device.Green = _baData[_nIndex + 2];
                device.Blue = _baData[_nIndex + 3];
                if (_baData[_nIndex] == bCOLOUR_TYPE_RGBW)
                {
                    device.White = _baData[_nIndex + 4];
                }
                device.IsInResetState = false;
            }
        }

        private static byte[] ColourTempResult(SimulatedDaliDevice _device, params byte[] _baAddress)
        {
            bool fOk = _device != null && _device.SupportsColourTemp;
            ushort wColourTemp = fOk ? _device.ColourTemp : (ushort)0;
            return Result(fOk, _baAddress.Concat(new[] { (byte)(wColourTemp >> 8), (byte)wColourTemp }).ToArray());
        }

        //! EVG: [evg, ct, R, G, B, W, state]; channel: [chType, ch, ct, R, G, B, W, state] (W = 0 for RGB).
        private static byte[] ColourResult(SimulatedDaliDevice _device, byte _bColourType, params byte[] _baAddress)
        {
            bool fOk = _device != null && _device.SupportsColour;
            byte[] baColour = fOk ? new[] { _device.Red, _device.Green, _device.Blue, _bColourType == bCOLOUR_TYPE_RGBW ? _device.White : (byte)0 } : new byte[4];
            return Result(fOk, _baAddress.Concat(baColour).ToArray());
        }

        //! The result bytes followed by the function state: 1 = complete, 2 = error (no such device or not supported).
        private static byte[] Result(bool _fOk, params byte[] _baValues)
        {
            return _baValues.Concat(new[] { _fOk ? bSTATE_COMPLETE : bSTATE_ERROR }).ToArray();
        }

        #endregion
    }
}
