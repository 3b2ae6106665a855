/*
 * A device's instance of a parameter ref, with a settable value, a unique id, and active and
 * default flags.
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

using Product;

public interface IParameterInstanceRef
{
    IDevice Parent { get; }
    object Value { get; set; }
    IParameterRef ParameterRef { get; }
    string UniqueId { get; }
    string Name { get; }
    bool IsActive { get; }
    bool IsDefault { get; }
}
