/*
 * Building parts by position (int) or by address (ushort); an int argument selects by position.
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

using System.Collections.Generic;

public interface IBuildingPartCollection : IEnumerable<IBuildingPart>
{
    IBuildingPart this[int index] { get; }
    IBuildingPart this[ushort address] { get; }
}
