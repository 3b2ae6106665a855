/*
 * One entry of a restriction type's enumeration: a numeric and a binary value, display text and
 * order, and its parent type.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using System.ComponentModel;

public interface ITypeRestrictionEnumeration : IDomObject, INotifyPropertyChanged
{
    uint Value { get; }
    IParameterTypeRestriction Parent { get; }
    int DisplayOrder { get; }
    byte[] BinaryValue { get; }
    string Text { get; }
}
