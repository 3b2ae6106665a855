/*
 * Declares the VirtualDeviceChanged event, which carries VirtualDeviceChangedEventArgs to its
 * subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireVirtualDeviceChanged
  {
    event EventHandler<VirtualDeviceChangedEventArgs> VirtualDeviceChanged;
  }
}
