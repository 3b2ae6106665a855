/*
 * Declares the UpdateGatewayFunctionState event, which carries UpdateGatewayFunctionStateEventArgs
 * to its subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireUpdateGatewayFunctionStateEvent
  {
    event EventHandler<UpdateGatewayFunctionStateEventArgs> UpdateGatewayFunctionState;
  }
}
