/*
 * Exposes a wrapped DeviceDescriptor through IDeviceDescriptor by forwarding each member to it.
 * Reads go straight through, the one setter writes through, and the mask version comes back in a
 * MaskVersionAdapter.
 */
using Dratalix.Knx.Ets.Sdk.MasterData;
using Knx.Ets.Sdk.Network;

namespace Dratalix.Knx.Ets.Sdk.Network
{
    public class DeviceDescriptorAdapter : IDeviceDescriptor
    {
        #region attributes
        
        /// <summary>
        /// The constructor stores this without a null check, and every interface member
        /// dereferences it, so callers must pass a non-null descriptor.
        /// </summary>
        private DeviceDescriptor m_deviceDescriptor = null;
        
        #endregion
        
        #region constructors
        
        public DeviceDescriptorAdapter(DeviceDescriptor _deviceDescriptor)
        {
            this.m_deviceDescriptor = _deviceDescriptor;
        }
        
        #endregion
        
        #region public properties
        
        public DeviceDescriptor RawObject
        {
            get
            {
                return this.m_deviceDescriptor;
            }
        }
        #endregion
        
        #region IDeviceDescriptor members
        
        public IMaskVersion MaskVersion
        {
            get
            {
                // Builds a new adapter on every read, so two reads give distinct objects. A null
                // mask version stays null instead of being wrapped.
                return this.m_deviceDescriptor.MaskVersion == null ? null : new MaskVersionAdapter(this.m_deviceDescriptor.MaskVersion);
            }
        }
        public string MaskVersionId
        {
            get
            {
                return this.m_deviceDescriptor.MaskVersionId;
            }
        }        
        
        [System.Obsolete("Please use BigAssociationTableFormat instead")]
        public bool Has4ByteAssociationTableEntries
        {
            get { return this.m_deviceDescriptor.Has4ByteAssociationTableEntries; }
        }
        public bool BigAssociationTableFormat
        {
            get { return this.m_deviceDescriptor.BigAssociationTableFormat; }
            // Changes the wrapped descriptor itself, so the new value is also seen through
            // RawObject.
            set { this.m_deviceDescriptor.BigAssociationTableFormat = value; }
        }

        #endregion
    }
}
