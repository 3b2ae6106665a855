/*
 * Declares the UnloadDeviceRequested event, which carries UnloadDeviceRequestedEventArgs to its
 * subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireUnloadDeviceRequested
  {
    event EventHandler<UnloadDeviceRequestedEventArgs> UnloadDeviceRequested;
  }
}
