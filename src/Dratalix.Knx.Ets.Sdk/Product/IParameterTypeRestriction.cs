/*
 * A parameter type restricted to an enumeration collection, with a base type and a size in bits.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using Common.Types.Enumerations;

public interface IParameterTypeRestriction : IParameterType
{
    ITypeRestrictionEnumerationCollection Enumerations { get; }
    long SizeInBit { get; }
    BaseTypes BaseType { get; }
}
