namespace Dratalix.Knx.Ets.Sdk.Project;

using System.Collections.Generic;

public interface IAdditionalDeviceAddressInfoCollection : IEnumerable<IAdditionalDeviceAddressInfo>
{
    IAdditionalDeviceAddressInfo this[int index] { get; }

    /// <summary>
    /// Gets the parent, which is a device.
    /// </summary>
    IDevice Parent { get; }

    /// <summary>
    /// Adds by raw ushort addresses. There is no overload for a single address.
    /// </summary>
    void Add(IEnumerable<ushort> additionalAddresses);
}
