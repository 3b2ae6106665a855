/*
 * A time parameter type with a time unit, inclusive long bounds and a size in bits.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using Common.Types.Enumerations;

public interface IParameterTypeTime : IParameterType
{
    TimeUnits TimeUnit { get; }
    long MaxInclusive { get; }
    long MinInclusive { get; }
    long SizeInBit { get; }
}
