/*
 * Pairs a settable DaliSystem with its settable function state on an IModifyable object.
 */
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
  public interface IGatewayFunctionState : IModifyable
  {
    EnumDaliSystem DaliSystem { get; set; }

    EnumDaliSystemFunctionState FunctionState { get; set; }
  }
}
