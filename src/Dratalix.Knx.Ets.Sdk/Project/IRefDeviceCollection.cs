/*
 * Devices by position (int) or by individual address (ushort).
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

using System.Collections.Generic;

public interface IRefDeviceCollection : IEnumerable<IDevice>
{
    IDevice this[int index] { get; }
    IDevice this[ushort individualAddress] { get; }
}
