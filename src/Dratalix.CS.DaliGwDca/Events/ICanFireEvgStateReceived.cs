/*
 * Declares the EvgStateReceived event, which carries EvgStateReceivedEventArgs to its subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireEvgStateReceived
  {
    event EventHandler<EvgStateReceivedEventArgs> EvgStateReceived;
  }
}
