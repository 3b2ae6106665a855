using System.Collections.Specialized;

namespace Dratalix.Knx.Ets.Sdk
{
  /// <summary>
  /// Represents a generic and enumerable collection of objects that can be accessed by index that notifies subscribers about
  /// changes in the list or its items.
  /// </summary>
  public interface IDomCollection : INotifyCollectionChanged
  {
    #region Methods

    /// <summary>
    /// Called when the first subscriber registered.
    /// </summary>
    void FirstCollectionChangedSubscriberRegistered();

    /// <summary>
    /// Called when the last subscriber unregistered.
    /// </summary>
    void LastCollectionChangedSubscriberUnregistered();

    #endregion Methods
  }
}
