/*
 * Declares the EtsProgFlagChanged event, which carries EtsProgFlagChangedEventArgs to its
 * subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireEtsProgFlagChangedEvent
  {
    event EventHandler<EtsProgFlagChangedEventArgs> EtsProgFlagChanged;
  }
}
