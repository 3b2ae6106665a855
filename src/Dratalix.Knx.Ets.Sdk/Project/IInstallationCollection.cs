namespace Dratalix.Knx.Ets.Sdk.Project;

using IPAddress = System.Net.IPAddress;

public interface IInstallation
{
    ushort IpRoutingLatencyTolerance { get; set; }

    /// <summary>
    /// The key is held as raw bytes, and the setter can replace it.
    /// </summary>
    byte[] IpRoutingBackboneKey { get; set; }

    /// <summary>
    /// Gets or sets the multicast Routing Ttl.
    /// </summary>
    ushort MulticastTtl { get; set; }

    /// <summary>
    /// Gets or sets the multicast Routing ip address
    /// </summary>
    IPAddress RoutingMulticastAddress { get; set; }

    ushort InstallationId { get; }
    ILine CurrentLine { get; set; }
    /// <summary>
    /// BcuKey is read-only here and a uint, the same type TryChangeAuthorization takes.
    /// </summary>
    uint BcuKey { get; }
    IAreaCollection Areas { get; }
    IProject Parent { get; }
    string Name { get; set; }
    IDeviceCollection AllDevices { get; }
    IBuildingPartCollection Buildings { get; }

}
