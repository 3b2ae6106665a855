/*
 * A collection of an installation's devices with change notification and deletion of one or many
 * devices. A ushort argument selects the address indexer, and an int argument selects the position
 * indexer.
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

using System.Collections.Generic;
using System.Collections.Specialized;

public interface IDeviceCollection : IDomCollection, INotifyCollectionChanged, IEnumerable<IDevice>
{
    IDevice this[int index] { get; }
    IDevice this[ushort individualAddress] { get; }
    IInstallation Parent { get; }

    void Delete(IEnumerable<IDevice> devices);

    void Delete(IDevice device);
}
