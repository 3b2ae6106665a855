/*
 * Declares the NavigateToViewCalled event, which carries NavigateToViewCalledEventArgs to its
 * subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireNavigateToViewCalledEvent
  {
    event EventHandler<NavigateToViewCalledEventArgs> NavigateToViewCalled;
  }
}
