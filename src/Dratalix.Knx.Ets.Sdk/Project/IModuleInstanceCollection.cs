/*
 * Enumeration of module instances only, with no indexer and no count.
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

using System.Collections.Generic;

public interface IModuleInstanceCollection : IEnumerable<IModuleInstance>
{
}
