namespace Dratalix.Knx.Ets.Sdk.Project;

using Sdk.MasterData;
using System;

/// <summary>
/// DomainAddress is a ulong here and in DomainAddressScan, but ILocalGatewayConfiguration exposes
/// it as an int. The obsolete DomainAddressIsChecked names no replacement.
/// </summary>
public interface ILine
{
    IRefDeviceCollection Devices { get; }
    IArea Parent { get; }
    IMediumType MediumType { get; }

    /// <summary>
    /// Gets or sets the default multicast Routing Ttl.
    /// </summary>
    ushort MulticastTtl { get; set; }

    /// <summary>
    /// Gets or sets if Domain address is checked
    /// </summary>
    [Obsolete]
    bool DomainAddressIsChecked { get; set; }

    /// <summary>
    /// Gets or sets the domain address.
    /// </summary>
    ulong DomainAddress { get; set; }

    string Name { get; set; }
    string Comment { get; set; }
    IArea Area { get; }
    string AddressString { get; }
    ushort Address { get; set; }
    string Description { get; set; }

    string ToString();
}
