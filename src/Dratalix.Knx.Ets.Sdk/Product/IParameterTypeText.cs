/*
 * A text parameter type with a pattern string and a size in bits.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

public interface IParameterTypeText : IParameterType
{
    string Pattern { get; }
    long SizeInBit { get; }
}
