/*
 * Declares the CommissioningRequiredChanged event, which carries
 * CommissioningRequiredChangedEventArgs to subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireCommissioningRequiredChangedEvent
  {
    event EventHandler<CommissioningRequiredChangedEventArgs> CommissioningRequiredChanged;
  }
}
