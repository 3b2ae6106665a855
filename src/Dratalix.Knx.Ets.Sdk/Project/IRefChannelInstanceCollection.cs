/*
 * Channel instances by position (int) or by individual address (ushort); an int argument selects
 * by position.
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

using System.Collections.Generic;

public interface IRefChannelInstanceCollection : IEnumerable<IChannelInstance>
{
    IChannelInstance this[int index] { get; }
    IChannelInstance this[ushort individualAddress] { get; }
}
