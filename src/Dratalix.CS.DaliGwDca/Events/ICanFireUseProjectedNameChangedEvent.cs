/*
 * Declares the UseProjectedNameChanged event, which carries UseProjectedNameChangedEventArgs to
 * its subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireUseProjectedNameChangedEvent
  {
    event EventHandler<UseProjectedNameChangedEventArgs> UseProjectedNameChanged;
  }
}
