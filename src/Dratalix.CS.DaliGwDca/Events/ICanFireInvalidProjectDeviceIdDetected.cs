/*
 * Declares the InvalidProjectDeviceIdDetected event, which carries
 * InvalidProjectDeviceIdDetectedEventArgs to subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireInvalidProjectDeviceIdDetected
  {
    event EventHandler<InvalidProjectDeviceIdDetectedEventArgs> InvalidProjectDeviceIdDetected;
  }
}
