/*
 * Declares a disposable session for network-wide tasks: scanning for domain and individual
 * addresses, pinging one address and raw network parameter writes. It also raises an event when a
 * network parameter is received. Each scan returns its findings as a sequence of uint values.
 */
namespace Dratalix.Knx.Ets.Sdk.Network;

using Project;
using System;
using System.Collections.Generic;

public interface INetworkManagement : IDisposable
{
    ILocalGatewayConfiguration LocalGatewayConfiguration { get; }

    event EventHandler<NetworkParameterEventArguments> NetworkParameterReceived;

    /// <summary>
    /// The overloads differ in their callback: Func&lt;uint, bool&gt; is given a uint and returns a
    /// bool, while Func&lt;bool&gt; takes no argument. The first overload's line is optional, the
    /// second requires a line, and the third takes none.
    /// </summary>
    IEnumerable<uint> DomainAddressScan(ulong domainAddress, Func<uint, bool> progressAndCancelCallback, ILine line = null);
    IEnumerable<uint> DomainAddressScan(ulong domainAddress, Func<bool> cancelCallback, ILine line);
    IEnumerable<uint> DomainAddressScan(ulong domainAddress, Func<bool> cancelCallback);

    IEnumerable<uint> IndividualAddressScan(string addressFilter, Func<uint, bool> progressAndCancelCallback, ILine line = null);
    IEnumerable<uint> IndividualAddressScan(string addressFilter, Func<bool> cancelCallback, ILine line);
    IEnumerable<uint> IndividualAddressScan(string addressFilter, Func<bool> cancelCallback);

    uint? Ping(ushort individualAddress);

    void RawNetworkParameterWrite(int hopCount, ushort objectType, byte propertyId, byte[] value);
    void RawSystemNetworkParameterWrite(int hopCount, ushort objectType, byte propertyId, byte[] value);
}
