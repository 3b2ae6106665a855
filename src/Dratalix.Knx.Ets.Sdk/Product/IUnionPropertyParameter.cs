/*
 * A parameter inside a union that combines a union offset, a union bit offset and a default flag
 * with the same property location fields that IPropertyParameter has, although it does not inherit
 * that interface.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using System.ComponentModel;

public interface IUnionPropertyParameter : IParameter, IDomObject, INotifyPropertyChanged
{
    bool DefaultUnionParameter { get; }
    uint UnionOffset { get; }
    byte UnionBitOffset { get; }
    uint PropertyOffset { get; }
    byte PropertyBitOffset { get; }
    byte? ObjectIndex { get; }
    ushort? ObjectType { get; }
    byte Occurrence { get; }
    byte PropertyId { get; }
}
