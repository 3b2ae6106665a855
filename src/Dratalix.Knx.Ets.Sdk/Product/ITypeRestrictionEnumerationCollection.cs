/*
 * An indexed, enumerable list of enumeration entries that points back to its parent restriction
 * type.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using System.Collections.Generic;

public interface ITypeRestrictionEnumerationCollection : IEnumerable<ITypeRestrictionEnumeration>
{
    ITypeRestrictionEnumeration this[int index] { get; }
    IParameterTypeRestriction Parent { get; }
}
