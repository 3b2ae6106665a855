/*
 * Declares the DeviceLastModifiedChanged event, which carries DeviceLastModifiedChangedEventArgs
 * to subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireDeviceLastModifiedChangedEvent
  {
    event EventHandler<DeviceLastModifiedChangedEventArgs> DeviceLastModifiedChanged;
  }
}
