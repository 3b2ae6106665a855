using System.ComponentModel;

namespace Dratalix.Knx.Ets.Sdk
{
  /// <summary>
  /// Represents the interface of a ETS object. 
  /// </summary>
  public interface IDomObject : INotifyPropertyChanged
  {
    /// <summary>
    /// Gets the root of the object.
    /// </summary>
    IRoot Root { get; }

    /// <summary>
    /// Gets the identifier of the object.
    /// </summary>
    string Id { get; }
  }
}
