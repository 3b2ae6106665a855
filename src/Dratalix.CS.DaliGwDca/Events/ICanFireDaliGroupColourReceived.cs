/*
 * Declares the DaliGroupColourReceived event, which carries DaliGroupColourReceivedEventArgs to
 * subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireDaliGroupColourReceived
  {
    event EventHandler<DaliGroupColourReceivedEventArgs> DaliGroupColourReceived;
  }
}
