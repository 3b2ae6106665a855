/*
 * Exposes a NetworkManagement object as INetworkManagement. Scans, ping and raw network-parameter
 * writes are forwarded to it. Its NetworkParameterReceived event is re-raised with this adapter as
 * sender and the arguments converted to this namespace's NetworkParameterEventArguments. The
 * adapter subscribes to the wrapped event only while it has handlers of its own, which are tracked
 * in a private delegate field. ILine arguments must be LineAdapter instances, because their
 * RawObject is what the wrapped scans receive. Disposing the adapter disposes the wrapped object.
 */
using System;
using System.Collections.Generic;
using Dratalix.Knx.Ets.Sdk.Project;
using Knx.Ets.Sdk.Network;

namespace Dratalix.Knx.Ets.Sdk.Network
{
    public class NetworkManagementAdapter : INetworkManagement, IDisposable
    {
        #region attributes
        
        private NetworkManagement m_networkManagement = null;
        /// <summary>
        /// Combined handlers of this adapter's event. Whether it is null decides whether the
        /// adapter is currently subscribed to the wrapped event.
        /// </summary>
        private EventHandler<NetworkParameterEventArguments> m_networkParameterReceived = null;
        
        #endregion
        
        #region constructors
        
        public NetworkManagementAdapter(NetworkManagement _networkManagement)
        {
            this.m_networkManagement = _networkManagement;
        }
        
        #endregion
        
        #region public methods
        
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool _fDisposing)
        {
            if (_fDisposing)
            {
                // Forwards disposal to the wrapped object, so it must not be used through
                // RawObject afterwards.
                this.m_networkManagement.Dispose();
            }
        }
        
        #endregion
        
        #region public properties
        
        public NetworkManagement RawObject
        {
            get
            {
                return this.m_networkManagement;
            }
        }

        #endregion
        
        #region INetworkManagement members
        
        public Network.ILocalGatewayConfiguration LocalGatewayConfiguration
        {
            get
            {
                // Creates a new adapter on each read, and keeps a missing configuration as null.
                return this.m_networkManagement.LocalGatewayConfiguration == null ? null : new Network.LocalGatewayConfigurationAdapter(this.m_networkManagement.LocalGatewayConfiguration);
            }
        }

        public event EventHandler<NetworkParameterEventArguments> NetworkParameterReceived
        {
            add
            {
                // Testing before combining means the wrapped event is subscribed when the first
                // handler arrives. Later handlers only join the local list.
                if (this.m_networkParameterReceived == null)
                {
                    this.m_networkManagement.NetworkParameterReceived += this.OnNetworkParameterReceived;
                }
                this.m_networkParameterReceived += value;
            }
            remove
            {
                this.m_networkParameterReceived -= value;
                // Once the last handler is removed the list is null and the adapter detaches.
                // Removal matches because the method-group delegate has the same target and method
                // as the one added.
                if (this.m_networkParameterReceived == null)
                {
                    this.m_networkManagement.NetworkParameterReceived -= this.OnNetworkParameterReceived;
                }
            }
        }
        /// <summary>
        /// global:: stops Knx from resolving to Dratalix.Knx inside this namespace. That makes the
        /// parameter the wrapped library's argument type.
        /// </summary>
        private void OnNetworkParameterReceived(global::Knx.Ets.Sdk.Network.NetworkParameterEventArguments eventArgs)
        {
            // The null-conditional reads the field once, so an empty handler list is simply
            // skipped. Each raise builds a new argument object from the wrapped one.
            this.m_networkParameterReceived?.Invoke(this, new NetworkParameterEventArguments(eventArgs));
        }
        public IEnumerable<uint> DomainAddressScan(ulong domainAddress, Func<uint, bool> progressAndCancelCallback, Dratalix.Knx.Ets.Sdk.Project.ILine line = null)
        {
            // The cast throws InvalidCastException for an ILine that is not a LineAdapter. A null
            // line passes through as null via the ?. operator.
            return this.m_networkManagement.DomainAddressScan(domainAddress, progressAndCancelCallback, ((Dratalix.Knx.Ets.Sdk.Project.LineAdapter)line)?.RawObject);
        }
        public IEnumerable<uint> DomainAddressScan(ulong domainAddress, Func<bool> cancelCallback, Dratalix.Knx.Ets.Sdk.Project.ILine line)
        {
            return this.m_networkManagement.DomainAddressScan(domainAddress, cancelCallback, ((Dratalix.Knx.Ets.Sdk.Project.LineAdapter)line)?.RawObject);
        }
        public IEnumerable<uint> DomainAddressScan(ulong domainAddress, Func<bool> cancelCallback)
        {
            // This overload passes no line at all to the wrapped scan.
            return this.m_networkManagement.DomainAddressScan(domainAddress, cancelCallback);
        }
        public IEnumerable<uint> IndividualAddressScan(string addressFilter, Func<uint, bool> progressAndCancelCallback, Dratalix.Knx.Ets.Sdk.Project.ILine line = null)
        {
            // Uses the same ILine-to-RawObject conversion as DomainAddressScan, with the filter
            // string passed unchanged.
            return this.m_networkManagement.IndividualAddressScan(addressFilter, progressAndCancelCallback, ((Dratalix.Knx.Ets.Sdk.Project.LineAdapter)line)?.RawObject);
        }
        public IEnumerable<uint> IndividualAddressScan(string addressFilter, Func<bool> cancelCallback, Dratalix.Knx.Ets.Sdk.Project.ILine line)
        {
            return this.m_networkManagement.IndividualAddressScan(addressFilter, cancelCallback, ((Dratalix.Knx.Ets.Sdk.Project.LineAdapter)line)?.RawObject);
        }
        public IEnumerable<uint> IndividualAddressScan(string addressFilter, Func<bool> cancelCallback)
        {
            return this.m_networkManagement.IndividualAddressScan(addressFilter, cancelCallback);
        }
        public uint? Ping(ushort individualAddress)
        {
            return this.m_networkManagement.Ping(individualAddress);
        }
        public void RawNetworkParameterWrite(int hopCount, ushort objectType, byte propertyId, byte[] value)
        {
            this.m_networkManagement.RawNetworkParameterWrite(hopCount, objectType, propertyId, value);
        }
        public void RawSystemNetworkParameterWrite(int hopCount, ushort objectType, byte propertyId, byte[] value)
        {
            this.m_networkManagement.RawSystemNetworkParameterWrite(hopCount, objectType, propertyId, value);
        }
        #endregion
    }
}
