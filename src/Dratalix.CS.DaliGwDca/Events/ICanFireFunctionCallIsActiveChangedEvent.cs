/*
 * Declares the FunctionCallIsActiveChanged event, which carries
 * FunctionCallIsActiveChangedEventArgs to subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireFunctionCallIsActiveChangedEvent
  {
    event EventHandler<FunctionCallIsActiveChangedEventArgs> FunctionCallIsActiveChanged;
  }
}
