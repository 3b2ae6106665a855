/*
 * Declares DevicesCacheChanged, reporting changes with the standard
 * NotifyCollectionChangedEventArgs collection-change arguments.
 */
using System;
using System.Collections.Specialized;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireDevicesCacheChanged
  {
    event EventHandler<NotifyCollectionChangedEventArgs> DevicesCacheChanged;
  }
}
