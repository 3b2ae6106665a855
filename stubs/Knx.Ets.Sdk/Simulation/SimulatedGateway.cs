// Stand-in for the gateway device: a simulated DALNORIO KNX DALI-2 gateway that the ETS SDK
// stand-in's DeviceManagement talks to. The real gateway is a device and is not here.
using System;

namespace Knx.Ets.Sdk.Simulation
{
    /// <summary>
    /// A simulated DALI-2 gateway: answers the property and function-property accesses of a device session.
    /// </summary>
    public class SimulatedGateway
    {
        private readonly byte[] m_baHardwareType;

        public SimulatedGateway(byte[] _baHardwareType)
        {
            m_baHardwareType = _baHardwareType;
        }

        public byte[] ReadProperty(byte _bObjectIndex, byte _bPropertyId, ushort _nStartElement, ushort _nCount)
        {
            throw new NotSupportedException("No device responds.");
        }

        public void WriteProperty(byte _bObjectIndex, byte _bPropertyId, ushort _nStartElement, ushort _nCount, byte[] _baData)
        {
            throw new NotSupportedException("No device responds.");
        }

        public byte InvokeFunctionProperty(byte _bObjectIndex, byte _bPropertyId, byte[] _baData, ref byte[] _baReturnedBytes)
        {
            throw new NotSupportedException("No device responds.");
        }

        public byte ReadFunctionProperty(byte _bObjectIndex, byte _bPropertyId, byte[] _baData, ref byte[] _baReturnedBytes)
        {
            throw new NotSupportedException("No device responds.");
        }
    }
}
