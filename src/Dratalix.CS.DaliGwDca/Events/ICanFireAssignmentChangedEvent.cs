/*
 * Declares the AssignmentChanged event, which carries AssignmentChangedEventArgs to its
 * subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireAssignmentChanged
  {
    event EventHandler<AssignmentChangedEventArgs> AssignmentChanged;
  }
}
