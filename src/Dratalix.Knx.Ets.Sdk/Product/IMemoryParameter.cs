/*
 * A parameter that is located in memory by a byte offset plus a bit offset.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using System.ComponentModel;

public interface IMemoryParameter : IParameter, IDomObject, INotifyPropertyChanged
{
    uint Offset { get; }
    byte BitOffset { get; }
}
