/*
 * Declares the DaliSingleDeviceColourTempReceived event, carrying
 * DaliSingleDeviceColourTempReceivedEventArgs to its subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireDaliSingleDeviceColourTempReceived
  {
    event EventHandler<DaliSingleDeviceColourTempReceivedEventArgs> DaliSingleDeviceColourTempReceived;
  }
}
