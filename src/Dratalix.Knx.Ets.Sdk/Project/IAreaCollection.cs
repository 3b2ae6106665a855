/*
 * Areas by position (int) or by address (ushort); an int argument selects by position.
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

using System.Collections.Generic;

public interface IAreaCollection : IEnumerable<IArea>
{
    IArea this[int index] { get; }
    IArea this[ushort address] { get; }
}
