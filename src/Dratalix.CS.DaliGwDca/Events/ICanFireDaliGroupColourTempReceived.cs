/*
 * Declares the DaliGroupColourTempReceived event, which carries
 * DaliGroupColourTempReceivedEventArgs to subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireDaliGroupColourTempReceived
  {
    event EventHandler<DaliGroupColourTempReceivedEventArgs> DaliGroupColourTempReceived;
  }
}
