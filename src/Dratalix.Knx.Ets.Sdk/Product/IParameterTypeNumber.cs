/*
 * An integer parameter type with inclusive long bounds, an increment, a size in bits and a number
 * type.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using Common.Types.Enumerations;

public interface IParameterTypeNumber : IParameterType
{
    long Increment { get; }
    long MaxInclusive { get; }
    long MinInclusive { get; }
    long SizeInBit { get; }
    NumberTypes NumberType { get; }
}
