/*
 * Declares the FunctionSequenceIsActiveChanged event, which carries
 * FunctionSequenceIsActiveChangedEventArgs to subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireFunctionSequenceIsActiveChangedEvent
  {
    event EventHandler<FunctionSequenceIsActiveChangedEventArgs> FunctionSequenceIsActiveChanged;
  }
}
