// Stand-in for the gateway device: one DALI-system interface object (11 or 12) of the simulated gateway
// with its DALI line, EVG table, group tables, project device id, lock and commissioning register.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Knx.Ets.Sdk.Simulation
{
    /// <summary>
    /// A DALI system of the simulated gateway: properties 0xD1..0xD7 and the test function property 0xD5.
    /// </summary>
    public partial class SimulatedDaliSystem
    {
        #region Constants

        public const byte bPID_DALI_COMMISSIONING = 0xD1;
        public const byte bPID_DALI_EVG_ADDRESSES = 0xD2;
        public const byte bPID_DALI_EVG_GROUPASSIGNMENTS = 0xD3;
        public const byte bPID_DALI_PROJECT_DEVICE_ID = 0xD4;
        public const byte bPID_DALI_TEST = 0xD5;
        public const byte bPID_DALI_DEVICETYPES = 0xD6;
        public const byte bPID_DALI_DEVICETYPES_SUBINFORMATION = 0xD7;

        public const int nEVGS_MAX = 64;
        public const int nGROUPS_MAX = 32;
        public const uint nLONG_ADDRESS_NONE = 0xFFFFFF;
        public const byte bALL_EVGS = 0xFF;

        //! Commissioning functions (byte 0 of 0xD1).
        private const byte bFUNC_IDLE = 0x00;
        private const byte bFUNC_SEARCH_DALI_EVGS = 0x01;
        private const byte bFUNC_UPDATE_GROUPASSIGNMENTS = 0x03;
        private const byte bFUNC_UPDATE_SHORTADDRESSES = 0x04;
        private const byte bFUNC_RESET_DALI_SYSTEM = 0x05;
        private const byte bFUNC_LOCK = 0x06;
        private const byte bFUNC_INVALID = 0xFF;

        //! Function states (byte 3 of 0xD1 and last byte of the test results).
        private const byte bSTATE_COMPLETE = 0x01;
        private const byte bSTATE_ERROR = 0x02;
        private const byte bLOCK_ACTIVE = 0x01;

        private const int nSIZE_LONG_ADDRESS = 3;
        private const int nSIZE_GROUP_TABLE = 8;
        private const int nSIZE_PROJECT_DEVICE_ID = 6;
        private const int nSIZE_DEVICE_TYPES = 10;

        #endregion

        #region Member

        private readonly List<SimulatedDaliDevice> m_liDevices = new List<SimulatedDaliDevice>();
        private readonly byte[] m_baLongAddresses = Enumerable.Repeat((byte)0xFF, nEVGS_MAX * nSIZE_LONG_ADDRESS).ToArray();
        private readonly byte[] m_baDeviceTypes = Enumerable.Repeat((byte)0xFF, nEVGS_MAX * nSIZE_DEVICE_TYPES).ToArray();
        private readonly byte[] m_baSubInfos = Enumerable.Repeat((byte)0xFF, nEVGS_MAX * nSIZE_DEVICE_TYPES).ToArray();
        private readonly byte[] m_baGroupTables = new byte[nGROUPS_MAX * nSIZE_GROUP_TABLE];
        private readonly byte[] m_baProjectDeviceId = new byte[nSIZE_PROJECT_DEVICE_ID];
        //! KNX single-device channel 1..64 -> EVG number 1..64 (the ETS download configures this).
        private readonly Func<byte, byte> m_fnSingleDeviceEvg;
        private byte[] m_baCommissioning = new byte[4];
        private bool m_fLocked;

        #endregion

        #region Construction

        internal SimulatedDaliSystem(Func<byte, byte> _fnSingleDeviceEvg)
        {
            m_fnSingleDeviceEvg = _fnSingleDeviceEvg;
        }

        #endregion

        #region Properties

        //! The DALI devices on the line.
        public List<SimulatedDaliDevice> Devices
        {
            get { return m_liDevices; }
        }

        public bool IsLocked
        {
            get { return m_fLocked; }
        }

        #endregion

        #region Setup

        public SimulatedDaliDevice AddDevice(uint _nLongAddress, byte _bDeviceType, byte _bSubInfo = 0xFF)
        {
            var device = new SimulatedDaliDevice(_nLongAddress, _bDeviceType, _bSubInfo);
            m_liDevices.Add(device);
            return device;
        }

        #endregion

        #region Properties 0xD1..0xD7

        internal byte[] ReadProperty(byte _bPropertyId, ushort _nStartElement, ushort _nCount)
        {
            int nSize;
            byte[] baTable = GetTable(_bPropertyId, _nStartElement, _nCount, out nSize);
            byte[] baData = new byte[_nCount * nSize];
            Array.Copy(baTable, (_nStartElement - 1) * nSize, baData, 0, baData.Length);
            return baData;
        }

        internal void WriteProperty(byte _bPropertyId, ushort _nStartElement, ushort _nCount, byte[] _baData)
        {
            int nSize;
            byte[] baTable = GetTable(_bPropertyId, _nStartElement, _nCount, out nSize);
            if (_baData.Length != _nCount * nSize)
            {
                throw new InvalidOperationException(string.Format("Negative response: {0} bytes for {1} elements of property {2}.", _baData.Length, _nCount, _bPropertyId));
            }
            Array.Copy(_baData, 0, baTable, (_nStartElement - 1) * nSize, _baData.Length);
            if (_bPropertyId == bPID_DALI_COMMISSIONING)
            {
                ExecuteCommissioningFunction();
            }
        }

        //! The array behind a property, checked against the element range; no such property or element: negative response.
        private byte[] GetTable(byte _bPropertyId, ushort _nStartElement, ushort _nCount, out int _nSize)
        {
            byte[] baTable;
            switch (_bPropertyId)
            {
                case bPID_DALI_COMMISSIONING: baTable = m_baCommissioning; _nSize = 4; break;
                case bPID_DALI_EVG_ADDRESSES: baTable = m_baLongAddresses; _nSize = nSIZE_LONG_ADDRESS; break;
                case bPID_DALI_EVG_GROUPASSIGNMENTS: baTable = m_baGroupTables; _nSize = nSIZE_GROUP_TABLE; break;
                case bPID_DALI_PROJECT_DEVICE_ID: baTable = m_baProjectDeviceId; _nSize = nSIZE_PROJECT_DEVICE_ID; break;
                case bPID_DALI_DEVICETYPES: baTable = m_baDeviceTypes; _nSize = nSIZE_DEVICE_TYPES; break;
                case bPID_DALI_DEVICETYPES_SUBINFORMATION: baTable = m_baSubInfos; _nSize = nSIZE_DEVICE_TYPES; break;
                default: throw new InvalidOperationException(string.Format("Negative response: no property {0}.", _bPropertyId));
            }
            if (_nStartElement < 1 || _nCount < 1 || (_nStartElement + _nCount - 1) * _nSize > baTable.Length)
            {
                throw new InvalidOperationException(string.Format("Negative response: elements {0}..{1} of property {2}.", _nStartElement, _nStartElement + _nCount - 1, _bPropertyId));
            }
            return baTable;
        }

        #endregion

        #region Commissioning functions (0xD1)

        //! Runs the function just written to 0xD1; the register then holds its result [fn, p1, p2, state].
        private void ExecuteCommissioningFunction()
        {
            byte bFunction = m_baCommissioning[0];
            bool fComplete;
            switch (bFunction)
            {
                case bFUNC_LOCK:
                    m_fLocked = (m_baCommissioning[3] & 0x01) != 0;
                    m_baCommissioning = m_fLocked ? new byte[] { bFUNC_LOCK, 0x00, 0x00, bLOCK_ACTIVE } : new byte[4];
                    return;
                case bFUNC_SEARCH_DALI_EVGS:
                    fComplete = m_fLocked && SearchDaliEvgs((m_baCommissioning[1] & 0x02) != 0);
                    break;
                case bFUNC_UPDATE_SHORTADDRESSES:
                    fComplete = m_fLocked && UpdateAssignments(m_baCommissioning[1], true);
                    break;
                case bFUNC_UPDATE_GROUPASSIGNMENTS:
                    fComplete = m_fLocked && UpdateAssignments(m_baCommissioning[1], false);
                    break;
                case bFUNC_RESET_DALI_SYSTEM:
                    fComplete = m_fLocked;
                    if (fComplete)
                    {
                        m_liDevices.ForEach(_device => _device.Reset());
                    }
                    break;
                default:
                    //! Invalid function call: [FF, function, 00, reason FF].
                    m_baCommissioning = new byte[] { bFUNC_INVALID, bFunction, 0x00, bFUNC_INVALID };
                    return;
            }
            m_baCommissioning[3] = fComplete ? bSTATE_COMPLETE : bSTATE_ERROR;
        }

        //! Search: addresses the devices and fills the EVG table; [01, all, new, state].
        //! Full search: all devices are addressed anew in the order of their long addresses.
        //! Partial commissioning: only devices without short address get the first free EVG number.
        //! Compatibility mode and brightness adaptation only change how the gateway talks DALI: no effect here.
        private bool SearchDaliEvgs(bool _fPartialCommissioning)
        {
            var liKnownLongAddresses = Enumerable.Range(1, nEVGS_MAX).Select(GetLongAddress).ToList();
            if (_fPartialCommissioning == false)
            {
                foreach (byte[] baTable in new[] { m_baLongAddresses, m_baDeviceTypes, m_baSubInfos })
                {
                    for (int i = 0; i < baTable.Length; i++)
                    {
                        baTable[i] = 0xFF;
                    }
                }
                m_liDevices.ForEach(_device => _device.ShortAddress = SimulatedDaliDevice.bNO_SHORT_ADDRESS);
            }
            foreach (var device in m_liDevices.OrderBy(_device => _device.LongAddress))
            {
                if (device.ShortAddress == SimulatedDaliDevice.bNO_SHORT_ADDRESS)
                {
                    int nEvg = Enumerable.Range(1, nEVGS_MAX).FirstOrDefault(_nEvg => GetLongAddress(_nEvg) == nLONG_ADDRESS_NONE && FindDevice((byte)_nEvg) == null);
                    if (nEvg == 0)
                    {
                        return false;
                    }
                    device.ShortAddress = (byte)(nEvg - 1);
                }
                int nIndex = device.ShortAddress;
                m_baLongAddresses[nIndex * nSIZE_LONG_ADDRESS] = (byte)(device.LongAddress >> 16);
                m_baLongAddresses[nIndex * nSIZE_LONG_ADDRESS + 1] = (byte)(device.LongAddress >> 8);
                m_baLongAddresses[nIndex * nSIZE_LONG_ADDRESS + 2] = (byte)device.LongAddress;
                for (int i = 0; i < nSIZE_DEVICE_TYPES; i++)
                {
                    m_baDeviceTypes[nIndex * nSIZE_DEVICE_TYPES + i] = i == 0 ? device.DeviceType : (byte)0xFF;
                    m_baSubInfos[nIndex * nSIZE_DEVICE_TYPES + i] = i == 0 ? device.SubInfo : (byte)0xFF;
                }
            }
            var liFound = Enumerable.Range(1, nEVGS_MAX).Select(GetLongAddress).Where(_nLongAddress => _nLongAddress != nLONG_ADDRESS_NONE).ToList();
            m_baCommissioning[1] = (byte)liFound.Count;
            m_baCommissioning[2] = (byte)liFound.Count(_nLongAddress => liKnownLongAddresses.Contains(_nLongAddress) == false);
            return true;
        }

        //! Update short addresses / group assignments of one EVG or all (0xFF): the device with the long address
        //! of the EVG table takes the EVG's short address (another device holding it loses it) or the memberships
        //! of the group tables. A long address that is not on the line is an error.
        private bool UpdateAssignments(byte _bEvgNumber, bool _fShortAddresses)
        {
            var liEvgs = _bEvgNumber == bALL_EVGS ? Enumerable.Range(1, nEVGS_MAX).Where(_nEvg => GetLongAddress(_nEvg) != nLONG_ADDRESS_NONE).ToList() : new List<int> { _bEvgNumber };
            if (_fShortAddresses && _bEvgNumber == bALL_EVGS)
            {
                m_liDevices.ForEach(_device => _device.ShortAddress = SimulatedDaliDevice.bNO_SHORT_ADDRESS);
            }
            bool fComplete = true;
            foreach (int nEvg in liEvgs)
            {
                uint nLongAddress = nEvg >= 1 && nEvg <= nEVGS_MAX ? GetLongAddress(nEvg) : nLONG_ADDRESS_NONE;
                var device = m_liDevices.FirstOrDefault(_device => _device.LongAddress == nLongAddress);
                if (device == null)
                {
                    fComplete = false;
                    continue;
                }
                if (_fShortAddresses)
                {
                    var deviceOld = FindDevice((byte)nEvg);
                    if (deviceOld != null)
                    {
                        deviceOld.ShortAddress = SimulatedDaliDevice.bNO_SHORT_ADDRESS;
                    }
                    device.ShortAddress = (byte)(nEvg - 1);
                }
                else
                {
                    uint nGroups = 0;
                    for (int nGroup = 0; nGroup < nGROUPS_MAX; nGroup++)
                    {
                        //! Group table: 64-bit mask big-endian, bit (EVG - 1).
                        ulong lMask = 0;
                        for (int i = 0; i < nSIZE_GROUP_TABLE; i++)
                        {
                            lMask = (lMask << 8) | m_baGroupTables[nGroup * nSIZE_GROUP_TABLE + i];
                        }
                        if (((lMask >> (nEvg - 1)) & 1) != 0)
                        {
                            nGroups |= 1u << nGroup;
                        }
                    }
                    device.Groups = nGroups;
                }
            }
            return fComplete;
        }

        private uint GetLongAddress(int _nEvgNumber)
        {
            int nIndex = (_nEvgNumber - 1) * nSIZE_LONG_ADDRESS;
            return (uint)(m_baLongAddresses[nIndex] << 16 | m_baLongAddresses[nIndex + 1] << 8 | m_baLongAddresses[nIndex + 2]);
        }

        //! The device answering to EVG number 1..64 (short address EVG - 1), or 'null'.
        private SimulatedDaliDevice FindDevice(byte _bEvgNumber)
        {
            return m_liDevices.FirstOrDefault(_device => _device.ShortAddress != SimulatedDaliDevice.bNO_SHORT_ADDRESS && _device.ShortAddress == _bEvgNumber - 1);
        }

        #endregion
    }
}
