namespace Dratalix.Knx.Ets.Sdk.Project;

using System.Collections.Generic;

/// <summary>
/// Reached through IDevice.AdditionalAddresses, which is obsolete in favour of
/// AdditionalAddressInfos.
/// </summary>
public interface IAdditionalDeviceAddressCollection : IEnumerable<ushort>
{
    /// <summary>
    /// Accesses an additional device address at the given index.
    /// </summary>
    /// <param name="index">Zero-based index of an additional address to get.</param>
    /// <returns>The additional address.</returns>
    ushort this[int index] { get; }

    /// <summary>
    /// Gets the number of additional addresses in this collection.
    /// </summary>
    int Count { get; }

    /// <summary>
    /// Gets the parent, which is a device.
    /// </summary>
    IDevice Parent { get; }

    void Add(ushort additionalAddress);

    /// <summary>
    /// Bulk form of Add, taking the same ushort element type as the single-address form.
    /// </summary>
    void Add(IEnumerable<ushort> additionalAddresses);
}
