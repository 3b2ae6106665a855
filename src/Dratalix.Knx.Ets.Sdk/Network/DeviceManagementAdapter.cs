/*
 * Exposes a DeviceManagement object through IDeviceManagement, forwarding every call to it and
 * owning it for disposal. The adapter keeps no state beyond the wrapped reference. Enum arguments
 * such as PropType, ResourceAddressSpace and WriteOptions are converted to the numeric types the
 * wrapped methods take. Results that are descriptors come back wrapped in DeviceDescriptorAdapter
 * or PropertyDescriptorAdapter. Calls reach the wrapped object in exactly the order callers make
 * them, so any sequencing such as Connect before reads or writes is left to that object.
 */
using System;
using Knx.Ets.Sdk.Network;

namespace Dratalix.Knx.Ets.Sdk.Network
{ 
    public class DeviceManagementAdapter : IDeviceManagement, IDisposable
    {
        #region attributes
        
        private DeviceManagement m_deviceManagement = null;
        
        #endregion
        
        #region constructors
        
        /// <summary>
        /// Rejecting null here is what lets every member below dereference the field without a
        /// check of its own.
        /// </summary>
        public DeviceManagementAdapter(DeviceManagement _deviceManagement)
        {
            if (_deviceManagement == null)
            {
                throw new ArgumentNullException("_deviceManagement");
            }
            this.m_deviceManagement = _deviceManagement;
        }
        
        #endregion
        
        #region public methods
        
        /// <summary>
        /// Disposing the adapter also disposes the wrapped DeviceManagement. Code still holding
        /// RawObject must not use it afterwards.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the disposing path releases the wrapped object. With false nothing is touched,
        /// following the standard pattern that managed objects are left alone outside an explicit
        /// Dispose.
        /// </summary>
        protected virtual void Dispose(bool _fDisposing)
        {
            if (_fDisposing && this.m_deviceManagement != null)
            {
                this.m_deviceManagement.Dispose();
            }
        }
        
        #endregion
        
        #region public properties
        
        public DeviceManagement RawObject
        {
            get
            {
                return this.m_deviceManagement;
            }
        }

        #endregion
        
        #region IDeviceManagement members
        
        public byte AccessLevel
        {
            get
            {
                return this.m_deviceManagement.AccessLevel;
            }
        }
        public int MaxApduLength
        {
            get
            {
                return this.m_deviceManagement.MaxApduLength;
            }
        }
        public bool IsDirectConnection
        {
            get
            {
                return this.m_deviceManagement.IsDirectConnection;
            }
        }
        public int MaxUsedApduLength
        {
            get
            {
                return this.m_deviceManagement.MaxUsedApduLength;
            }
            set
            {
                this.m_deviceManagement.MaxUsedApduLength = value;
            }
        }
        public void CompareProperty(byte objectIndex, byte propertyId, Dratalix.Knx.Ets.Common.Types.Enumerations.PropType propertyType, ushort startElement, ushort count, byte[] data, byte[] mask)
        {
            // PropType is passed as its numeric value cast to byte, the form the wrapped method
            // accepts. The data and mask arrays go through unchanged.
            this.m_deviceManagement.CompareProperty(objectIndex, propertyId, (byte)propertyType, startElement, count, data, mask);
        }
        public void Connect()
        {
            this.m_deviceManagement.Connect();
        }
        public void Disconnect()
        {
            this.m_deviceManagement.Disconnect();
        }
        public IDeviceDescriptor GetDeviceDescriptor()
        {
            // Wraps the result without a null test. A null descriptor from the wrapped call
            // therefore comes back as an adapter around null, not as null.
            return new DeviceDescriptorAdapter(this.m_deviceManagement.GetDeviceDescriptor());
        }
        public byte InvokeFunctionProperty(byte objectIndex, byte propertyId, byte[] data, ref byte[] returnedBytes)
        {
            // returnedBytes is passed by reference, so an array the wrapped call assigns reaches
            // the caller's variable. The byte result is returned unchanged.
            return this.m_deviceManagement.InvokeFunctionProperty(objectIndex, propertyId, data, ref returnedBytes);
        }
        public byte LocateObject(ushort objectType, byte occurrence)
        {
            return this.m_deviceManagement.LocateObject(objectType, occurrence);
        }
        public byte ReadFunctionProperty(byte objectIndex, byte propertyId, byte[] data, ref byte[] returnedBytes)
        {
            return this.m_deviceManagement.ReadFunctionProperty(objectIndex, propertyId, data, ref returnedBytes);
        }
        public byte[] ReadProperty(byte objectIndex, byte propertyId, Dratalix.Knx.Ets.Common.Types.Enumerations.PropType propertyType, ushort startElement, ushort count, uint size)
        {
            return this.m_deviceManagement.ReadProperty(objectIndex, propertyId, (byte)propertyType, startElement, count, size);
        }
        public IPropertyDescriptor ReadPropertyDescriptorById(byte objectIndex, byte propertyId)
        {
            // Like GetDeviceDescriptor, this always returns a new adapter, with no null test on
            // the wrapped result.
            return new PropertyDescriptorAdapter(this.m_deviceManagement.ReadPropertyDescriptorById(objectIndex, propertyId));
        }
        public void Restart()
        {
            this.m_deviceManagement.Restart();
        }
        public void TryChangeAuthorization(uint newBcuKey, byte maxAccessLevel)
        {
            this.m_deviceManagement.TryChangeAuthorization(newBcuKey, maxAccessLevel);
        }
        public byte WriteControlProperty(byte objectIndex, byte propertyId, byte[] data)
        {
            return this.m_deviceManagement.WriteControlProperty(objectIndex, propertyId, data);
        }
        public void WriteMemory(ResourceAddressSpace addressSpace, uint startAddress, byte[] data, byte[] mask, WriteOptions writeOptions)
        {
            // The address space goes over as a byte and the write options as an int. The values
            // are only converted here, not checked or mapped.
            this.m_deviceManagement.WriteMemory((byte)addressSpace, startAddress, data, mask, (int)writeOptions);
        }
        public void WriteProperty(byte objectIndex, byte propertyId, Dratalix.Knx.Ets.Common.Types.Enumerations.PropType propertyType, ushort startElement, ushort count, byte[] data, byte[] mask, WriteOptions writeOptions)
        {
            this.m_deviceManagement.WriteProperty(objectIndex, propertyId, (byte)propertyType, startElement, count, data, mask, (int)writeOptions);
        }
        #endregion
    }
}
