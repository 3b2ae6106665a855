/*
 * Presents a LocalGatewayConfiguration as ILocalGatewayConfiguration, reading each value from the
 * wrapped object at the moment it is asked for. Nothing is cached or settable here. The mask
 * version and medium type are each returned in a fresh adapter, or as null when the wrapped value
 * is null.
 */
using Dratalix.Knx.Ets.Sdk.MasterData;
using Knx.Ets.Sdk.Network;

namespace Dratalix.Knx.Ets.Sdk.Network
{
    public class LocalGatewayConfigurationAdapter : ILocalGatewayConfiguration
    {
        #region attributes
        
        /// <summary>
        /// Stored by the constructor without a check. Every property reads through it, so it must
        /// be non-null.
        /// </summary>
        private LocalGatewayConfiguration m_localGatewayConfiguration = null;
        
        #endregion
        
        #region constructors
        
        public LocalGatewayConfigurationAdapter(LocalGatewayConfiguration _localGatewayConfiguration)
        {
            this.m_localGatewayConfiguration = _localGatewayConfiguration;
        }
        
        #endregion
        
        #region public properties
        
        public LocalGatewayConfiguration RawObject
        {
            get
            {
                return this.m_localGatewayConfiguration;
            }
        }
        
        #endregion
        
        #region ILocalGatewayConfiguration members
        
        public int RepeaterFlag
        {
            get
            {
                return this.m_localGatewayConfiguration.RepeaterFlag;
            }
        }
        public IMaskVersion MaskVersion
        {
            get
            {
                return this.m_localGatewayConfiguration.MaskVersion == null ? null : new MaskVersionAdapter(this.m_localGatewayConfiguration.MaskVersion);
            }
        }
        public ushort IndividualAddress
        {
            get
            {
                return this.m_localGatewayConfiguration.IndividualAddress;
            }
        }
        public byte[] DomainAddressAsByteArray
        {
            get
            {
                // No copy is made here, so the caller gets whatever array the wrapped property
                // returns.
                return this.m_localGatewayConfiguration.DomainAddressAsByteArray;
            }
        }
        public int DomainAddress
        {
            get
            {
                return this.m_localGatewayConfiguration.DomainAddress;
            }
        }
        public int ApduLength
        {
            get
            {
                return this.m_localGatewayConfiguration.ApduLength;
            }
        }
        public IMediumType MediumType
        {
            get
            {
                // The null test keeps a missing medium type as null rather than an adapter around
                // null. Each read creates a new MediumTypeAdapter.
                return this.m_localGatewayConfiguration.MediumType == null ? null : new MediumTypeAdapter(this.m_localGatewayConfiguration.MediumType);
            }
        }
        #endregion
    }
}
