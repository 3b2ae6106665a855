/*
 * A raw parameter type that states its maximum size as a uint.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

public interface IParameterTypeRaw : IParameterType
{
    uint MaxSize { get; }
}
