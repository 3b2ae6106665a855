/*
 * Declares the EvgColourTempReceived event, which carries EvgColourTempReceivedEventArgs to its
 * subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireEvgColourTempReceived
  {
    event EventHandler<EvgColourTempReceivedEventArgs> EvgColourTempReceived;
  }
}
