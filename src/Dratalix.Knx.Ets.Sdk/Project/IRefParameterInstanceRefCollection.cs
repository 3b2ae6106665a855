/*
 * Read-only enumerable of parameter instance references, indexed by position or by name.
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

using System.Collections.Generic;

public interface IRefParameterInstanceRefCollection : IEnumerable<IParameterInstanceRef>
{
    IParameterInstanceRef this[int index] { get; }
    IParameterInstanceRef this[string name] { get; }
}
