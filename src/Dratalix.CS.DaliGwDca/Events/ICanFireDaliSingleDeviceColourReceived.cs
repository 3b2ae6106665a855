/*
 * Declares the DaliSingleDeviceColourReceived event, carrying
 * DaliSingleDeviceColourReceivedEventArgs to its subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireDaliSingleDeviceColourReceived
  {
    event EventHandler<DaliSingleDeviceColourReceivedEventArgs> DaliSingleDeviceColourReceived;
  }
}
