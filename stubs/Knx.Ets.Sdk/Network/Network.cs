// Stand-in for the ETS SDK (Knx.Ets.Sdk.Network): ETS's bus access. A device management session talks
// to the simulated gateway of its project device. ETS is the host and is not here.
using System;
using System.Collections.Generic;
using Knx.Ets.Sdk.MasterData;
using Knx.Ets.Sdk.Project;

namespace Knx.Ets.Sdk.Network
{
    public delegate void NetworkParameterReceivedEventHandler(NetworkParameterEventArguments _eventArgs);

    public class NetworkParameterEventArguments : EventArgs
    {
        public ushort SourceAddress { get; set; }
        public ushort TargetAddress { get; set; }
        public ushort ObjectType { get; set; }
        public ushort PropertyId { get; set; }
        public byte[] TestInfo { get; set; }
        public bool IsSystem { get; set; }
        public byte[] TestResult { get; set; }
    }

    //! The bus interface that ETS uses, as ETS configured it.
    public class LocalGatewayConfiguration
    {
        public int RepeaterFlag { get; set; }
        public MaskVersion MaskVersion { get; set; }
        public ushort IndividualAddress { get; set; } = 0x11FF;
        public byte[] DomainAddressAsByteArray => BitConverter.GetBytes((ushort)DomainAddress);
        public int DomainAddress { get; set; }
        public int ApduLength { get; set; } = 15;
        public MediumType MediumType { get; set; } = MediumType.TP;
    }

    //! Network wide services; in the stand-in only the bus interface's configuration is known.
    public class NetworkManagement : IDisposable
    {
        private readonly Root m_root;

        public NetworkManagement(Root _root, Line _line)
        {
            m_root = _root;
            Line = _line;
        }

        public Line Line { get; }

        public LocalGatewayConfiguration LocalGatewayConfiguration => m_root.LocalGatewayConfiguration;

        public event NetworkParameterReceivedEventHandler NetworkParameterReceived;

        /// <summary>
        /// Every scan, the ping and both raw network parameter writes throw NotSupportedException
        /// in this stub, unlike ETS, which carries these services out on the bus.
        /// </summary>
        public IEnumerable<uint> DomainAddressScan(ulong _nDomainAddress, Func<uint, bool> _fnProgressAndCancel, Line _line) => throw NoBusScan();
        public IEnumerable<uint> DomainAddressScan(ulong _nDomainAddress, Func<bool> _fnCancel, Line _line) => throw NoBusScan();
        public IEnumerable<uint> DomainAddressScan(ulong _nDomainAddress, Func<bool> _fnCancel) => throw NoBusScan();
        public IEnumerable<uint> IndividualAddressScan(string _sAddressFilter, Func<uint, bool> _fnProgressAndCancel, Line _line) => throw NoBusScan();
        public IEnumerable<uint> IndividualAddressScan(string _sAddressFilter, Func<bool> _fnCancel, Line _line) => throw NoBusScan();
        public IEnumerable<uint> IndividualAddressScan(string _sAddressFilter, Func<bool> _fnCancel) => throw NoBusScan();
        public uint? Ping(ushort _nIndividualAddress) => throw NoBusScan();
        public void RawNetworkParameterWrite(int _nHopCount, ushort _nObjectType, byte _nPropertyId, byte[] _baValue) => throw NoBusScan();
        public void RawSystemNetworkParameterWrite(int _nHopCount, ushort _nObjectType, byte _nPropertyId, byte[] _baValue) => throw NoBusScan();

        private static NotSupportedException NoBusScan() => new NotSupportedException("The ETS SDK stand-in has no bus-wide services.");

        public void Dispose()
        {
            NetworkParameterReceived = null;
        }
    }

    public class DeviceDescriptor
    {
        public DeviceDescriptor(MaskVersion _maskVersion)
        {
            MaskVersion = _maskVersion;
        }

        public MaskVersion MaskVersion { get; }
        public string MaskVersionId => MaskVersion?.Id;
        public bool Has4ByteAssociationTableEntries => BigAssociationTableFormat;
        public bool BigAssociationTableFormat { get; set; }
    }

    public class PropertyDescriptor
    {
        public byte PropertyId { get; set; }
        public ushort MaxElements { get; set; }
        public byte Access { get; set; }
        public bool Writable { get; set; }
        public byte PropertyType { get; set; }
    }

    //! A management session with one device: it talks to the device's simulated gateway.
    public class DeviceManagement : IDisposable
    {
        private readonly Device m_device;
        private Simulation.SimulatedGateway m_gateway;

        public DeviceManagement(Device _device, bool _fConnectionless)
        {
            m_device = _device;
            IsConnectionless = _fConnectionless;
        }

        public bool IsConnectionless { get; }
        public byte AccessLevel { get; private set; } = 15;
        public int MaxApduLength => m_device.Parent.Parent.Parent.LocalGatewayConfiguration.ApduLength;
        public bool IsDirectConnection => false;
        public int MaxUsedApduLength { get; set; } = 15;

        public void Connect()
        {
            if (m_device.IndividualAddress == null)
                throw new InvalidOperationException("The device has no individual address.");
            if (m_device.Gateway == null)
                throw new TimeoutException(string.Format("No response from device {0}.", m_device.IndividualAddressString));
            m_gateway = m_device.Gateway;
        }

        public void Disconnect()
        {
            m_gateway = null;
        }

        private Simulation.SimulatedGateway Gateway
        {
            get
            {
                if (m_gateway == null)
                    throw new InvalidOperationException("The device management is not connected.");
                return m_gateway;
            }
        }

        //! The device descriptor (read from the connected device): the simulated device runs the mask version of its application.
        public DeviceDescriptor GetDeviceDescriptor()
        {
            _ = Gateway;
            return new DeviceDescriptor(m_device.Hardware2Program?.ApplicationProgram.MaskVersion);
        }

        public byte[] ReadProperty(byte _nObjectIndex, byte _nPropertyId, byte _nPropertyType, ushort _nStartElement, ushort _nCount, uint _nSize)
        {
            return Gateway.ReadProperty(_nObjectIndex, _nPropertyId, _nStartElement, _nCount);
        }

        public void WriteProperty(byte _nObjectIndex, byte _nPropertyId, byte _nPropertyType, ushort _nStartElement, ushort _nCount, byte[] _baData, byte[] _baMask, int _nWriteOptions)
        {
            Gateway.WriteProperty(_nObjectIndex, _nPropertyId, _nStartElement, _nCount, _baData);
        }

        //! Reads the property back and fails when it differs from the data (in the bits of the mask).
        public void CompareProperty(byte _nObjectIndex, byte _nPropertyId, byte _nPropertyType, ushort _nStartElement, ushort _nCount, byte[] _baData, byte[] _baMask)
        {
            byte[] baRead = Gateway.ReadProperty(_nObjectIndex, _nPropertyId, _nStartElement, _nCount);
            for (int i = 0; i < _baData.Length; i++)
            {
                byte nMask = (_baMask == null || i >= _baMask.Length) ? (byte)0xFF : _baMask[i];
                if (i >= baRead.Length || ((baRead[i] ^ _baData[i]) & nMask) != 0)
                    throw new InvalidOperationException(string.Format("Property {0}/{1} differs at byte {2}.", _nObjectIndex, _nPropertyId, i));
            }
        }

        public byte InvokeFunctionProperty(byte _nObjectIndex, byte _nPropertyId, byte[] _baData, ref byte[] _baReturnedBytes)
        {
            return Gateway.InvokeFunctionProperty(_nObjectIndex, _nPropertyId, _baData, ref _baReturnedBytes);
        }

        public byte ReadFunctionProperty(byte _nObjectIndex, byte _nPropertyId, byte[] _baData, ref byte[] _baReturnedBytes)
        {
            return Gateway.ReadFunctionProperty(_nObjectIndex, _nPropertyId, _baData, ref _baReturnedBytes);
        }

        /// <summary>
        /// These five services always throw NotSupportedException in this stub, whereas ETS sends
        /// them to the connected device.
        /// </summary>
        public byte LocateObject(ushort _nObjectType, byte _nOccurrence) => throw NotSimulated();
        public PropertyDescriptor ReadPropertyDescriptorById(byte _nObjectIndex, byte _nPropertyId) => throw NotSimulated();
        public void Restart() => throw NotSimulated();
        public byte WriteControlProperty(byte _nObjectIndex, byte _nPropertyId, byte[] _baData) => throw NotSimulated();
        public void WriteMemory(byte _nAddressSpace, uint _nStartAddress, byte[] _baData, byte[] _baMask, int _nWriteOptions) => throw NotSimulated();

        public void TryChangeAuthorization(uint _nNewBcuKey, byte _nMaxAccessLevel)
        {
            if (m_device.Parent.BcuKey == _nNewBcuKey)
                AccessLevel = Math.Min(AccessLevel, _nMaxAccessLevel);
        }

        private static NotSupportedException NotSimulated() => new NotSupportedException("The simulated gateway does not answer this service.");

        public void Dispose()
        {
            Disconnect();
        }
    }
}
