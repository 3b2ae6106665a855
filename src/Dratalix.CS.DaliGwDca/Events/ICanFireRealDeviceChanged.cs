/*
 * Declares the RealDeviceChanged event, which carries RealDeviceChangedEventArgs to its
 * subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireRealDeviceChanged
  {
    event EventHandler<RealDeviceChangedEventArgs> RealDeviceChanged;
  }
}
