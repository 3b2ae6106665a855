/*
 * Enumeration of parameter instance refs only, with no indexer and no count.
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

using System.Collections.Generic;

public interface IParameterInstanceRefCollection : IEnumerable<IParameterInstanceRef>
{
}
