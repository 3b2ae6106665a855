using System.Collections.Generic;
using System.Reflection;

namespace Dratalix.Knx.Ets.Sdk
{
  /// <summary>
  /// Represents a generic and enumerable collection of objects that can be accessed by index.
  /// </summary>
  [DefaultMember("Item")]
  public interface IDomCollectionBase : IEnumerable<IDomObject>
  {
    /// <summary>
    /// Gets the number of elements actually contained in this UID collection.
    /// </summary>
    int Count { get; }
  }
}
