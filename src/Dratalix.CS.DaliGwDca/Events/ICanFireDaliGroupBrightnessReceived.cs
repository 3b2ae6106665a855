/*
 * Declares the DaliGroupBrightnessReceived event, which carries
 * DaliGroupBrightnessReceivedEventArgs to subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireDaliGroupBrightnessReceived
  {
    event EventHandler<DaliGroupBrightnessReceivedEventArgs> DaliGroupBrightnessReceived;
  }
}
