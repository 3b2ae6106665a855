// Stand-in for the gateway device: a simulated DALNORIO KNX DALI-2 gateway that the ETS SDK
// stand-in's DeviceManagement talks to. The real gateway is a device and is not here.
using System;

namespace Knx.Ets.Sdk.Simulation
{
    /// <summary>
    /// A simulated DALI-2 gateway: answers the property and function-property accesses of a device session.
    /// Interface object 0 is the device object, 11 and 12 are the DALI systems 1 and 2 (the second one only when enabled).
    /// </summary>
    public class SimulatedGateway
    {
        #region Constants

        public const byte bOBJECT_INDEX_DEVICE = 0;
        public const byte bOBJECT_INDEX_DALI_SYSTEM_1 = 11;
        public const byte bOBJECT_INDEX_DALI_SYSTEM_2 = 12;
        public const byte bPID_HARDWARE_TYPE = 78;

        //! Return code of a function property that the object does not have.
        private const byte bERROR_INVALID_FUNCTION_PROPERTY_ACCESS = 0xFD;

        #endregion

        #region Member

        private readonly byte[] m_baHardwareType;
        private readonly Project.Device m_device;
        private readonly object m_lock = new object();
        private readonly SimulatedDaliSystem m_daliSystem1;
        private SimulatedDaliSystem m_daliSystem2;

        #endregion

        #region Construction

        //! _device: the ETS device whose downloaded parameters configure the gateway (which EVG each single-device
        //! channel drives); 'null': no single-device channel drives an EVG.
        public SimulatedGateway(byte[] _baHardwareType, Project.Device _device = null)
        {
            m_baHardwareType = _baHardwareType ?? new byte[6];
            m_device = _device;
            m_daliSystem1 = CreateDaliSystem(1);
        }

        #endregion

        #region Properties

        //! DALI system 1 (interface object 11): add the DALI devices of its line here.
        public SimulatedDaliSystem DaliSystem1
        {
            get { return m_daliSystem1; }
        }

        //! DALI system 2 (interface object 12), 'null' until enabled.
        public SimulatedDaliSystem DaliSystem2
        {
            get { return m_daliSystem2; }
        }

        #endregion

        #region Setup

        //! Enables the second DALI system (the gateway variant with two DALI lines).
        public SimulatedDaliSystem EnableDaliSystem2()
        {
            lock (m_lock)
            {
                if (m_daliSystem2 == null)
                {
                    m_daliSystem2 = CreateDaliSystem(2);
                }
                return m_daliSystem2;
            }
        }

        #endregion

        #region Device services

        public byte[] ReadProperty(byte _bObjectIndex, byte _bPropertyId, ushort _nStartElement, ushort _nCount)
        {
            lock (m_lock)
            {
                if (_bObjectIndex == bOBJECT_INDEX_DEVICE && _bPropertyId == bPID_HARDWARE_TYPE && _nStartElement == 1 && _nCount == 1)
                {
                    return (byte[])m_baHardwareType.Clone();
                }
                return GetDaliSystem(_bObjectIndex, _bPropertyId).ReadProperty(_bPropertyId, _nStartElement, _nCount);
            }
        }

        public void WriteProperty(byte _bObjectIndex, byte _bPropertyId, ushort _nStartElement, ushort _nCount, byte[] _baData)
        {
            if (_baData == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_baData)));
            }
            lock (m_lock)
            {
                GetDaliSystem(_bObjectIndex, _bPropertyId).WriteProperty(_bPropertyId, _nStartElement, _nCount, _baData);
            }
        }

        public byte InvokeFunctionProperty(byte _bObjectIndex, byte _bPropertyId, byte[] _baData, ref byte[] _baReturnedBytes)
        {
            lock (m_lock)
            {
                SimulatedDaliSystem daliSystem = FindDaliSystem(_bObjectIndex);
                if (daliSystem == null || _bPropertyId != SimulatedDaliSystem.bPID_DALI_TEST || _baData == null || _baData.Length == 0)
                {
                    _baReturnedBytes = new byte[0];
                    return bERROR_INVALID_FUNCTION_PROPERTY_ACCESS;
                }
                return daliSystem.InvokeTest(_baData, ref _baReturnedBytes);
            }
        }

        public byte ReadFunctionProperty(byte _bObjectIndex, byte _bPropertyId, byte[] _baData, ref byte[] _baReturnedBytes)
        {
            lock (m_lock)
            {
                SimulatedDaliSystem daliSystem = FindDaliSystem(_bObjectIndex);
                if (daliSystem == null || _bPropertyId != SimulatedDaliSystem.bPID_DALI_TEST || _baData == null || _baData.Length == 0)
                {
                    _baReturnedBytes = new byte[0];
                    return bERROR_INVALID_FUNCTION_PROPERTY_ACCESS;
                }
                return daliSystem.ReadTestResult(_baData, ref _baReturnedBytes);
            }
        }

        #endregion

        #region Implementation

        private SimulatedDaliSystem CreateDaliSystem(uint _nSystem)
        {
            return new SimulatedDaliSystem(m_device == null ? (Func<byte, byte>)null : _bChannel => DaliGatewayProduct.GetSingleDeviceEvg(m_device, _nSystem, _bChannel));
        }

        private SimulatedDaliSystem FindDaliSystem(byte _bObjectIndex)
        {
            switch (_bObjectIndex)
            {
                case bOBJECT_INDEX_DALI_SYSTEM_1: return m_daliSystem1;
                case bOBJECT_INDEX_DALI_SYSTEM_2: return m_daliSystem2;
                default: return null;
            }
        }

        //! A property of an object the gateway does not have: the device answers negatively.
        private SimulatedDaliSystem GetDaliSystem(byte _bObjectIndex, byte _bPropertyId)
        {
            SimulatedDaliSystem daliSystem = FindDaliSystem(_bObjectIndex);
            if (daliSystem == null)
            {
                throw new InvalidOperationException(string.Format("Negative response: object {0} has no property {1}.", _bObjectIndex, _bPropertyId));
            }
            return daliSystem;
        }

        #endregion
    }
}
