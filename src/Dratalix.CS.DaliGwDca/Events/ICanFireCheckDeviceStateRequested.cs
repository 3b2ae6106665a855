/*
 * Declares the CheckDeviceStateRequested event, which carries CheckDeviceStateRequestedEventArgs
 * to subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireCheckDeviceStateRequested
  {
    event EventHandler<CheckDeviceStateRequestedEventArgs> CheckDeviceStateRequested;
  }
}
