/*
 * A parameter stored in a device property, located by nullable object index and object type, an
 * occurrence, a property id, and byte and bit offsets.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using System.ComponentModel;

public interface IPropertyParameter : IParameter, IDomObject, INotifyPropertyChanged
{
    uint PropertyOffset { get; }
    byte PropertyBitOffset { get; }
    byte? ObjectIndex { get; }
    ushort? ObjectType { get; }
    byte Occurrence { get; }
    byte PropertyId { get; }
}
