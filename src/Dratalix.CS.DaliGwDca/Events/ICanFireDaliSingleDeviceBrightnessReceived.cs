/*
 * Declares the DaliSingleDeviceBrightnessReceived event, carrying
 * DaliSingleDeviceBrightnessReceivedEventArgs to its subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireDaliSingleDeviceBrightnessReceived
  {
    event EventHandler<DaliSingleDeviceBrightnessReceivedEventArgs> DaliSingleDeviceBrightnessReceived;
  }
}
