/*
 * Declares the ConnectionStateChanged event, which carries ConnectionStateChangedEventArgs to its
 * subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireConnectionStateChangedEvent
  {
    event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
  }
}
