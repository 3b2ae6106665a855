/*
 * Declares the UpdateConnectionState event, which carries UpdateConnectionStateEventArgs to its
 * subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireUpdateConnectionStateEvent
  {
    event EventHandler<UpdateConnectionStateEventArgs> UpdateConnectionState;
  }
}
