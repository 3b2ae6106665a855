/*
 * Declares the EvgBrightnessReceived event, which carries EvgBrightnessReceivedEventArgs to its
 * subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireEvgBrightnessReceived
  {
    event EventHandler<EvgBrightnessReceivedEventArgs> EvgBrightnessReceived;
  }
}
