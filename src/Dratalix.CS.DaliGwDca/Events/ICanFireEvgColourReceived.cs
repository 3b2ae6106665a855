/*
 * Declares the EvgColourReceived event, which carries EvgColourReceivedEventArgs to its
 * subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireEvgColourReceived
  {
    event EventHandler<EvgColourReceivedEventArgs> EvgColourReceived;
  }
}
