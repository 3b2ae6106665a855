/*
 * A memory parameter inside a union: it adds a union offset, a union bit offset and a flag that
 * marks the default union member.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using System.ComponentModel;

public interface IUnionMemoryParameter : IParameter, IDomObject, INotifyPropertyChanged
{
    bool DefaultUnionParameter { get; }
    uint UnionOffset { get; }
    byte UnionBitOffset { get; }
    uint Offset { get; }
    byte BitOffset { get; }
}
