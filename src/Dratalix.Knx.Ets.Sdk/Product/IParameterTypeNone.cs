namespace Dratalix.Knx.Ets.Sdk.Product;

/// <summary>
/// A parameter type without a value (e.g. a separator).
/// </summary>
public interface IParameterTypeNone : IParameterType
{
}
