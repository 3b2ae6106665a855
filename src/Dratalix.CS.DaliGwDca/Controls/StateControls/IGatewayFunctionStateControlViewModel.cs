/*
 * Exposes a read-only DaliSystem and a settable FunctionState; Update receives both values
 * together and is the only member here that takes a DaliSystem.
 */
namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
  public interface IGatewayFunctionStateControlViewModel
  {
    EnumDaliSystem DaliSystem { get; }
    EnumDaliSystemFunctionState FunctionState { get; set; }

    void Update(EnumDaliSystem _eDaliSystem, EnumDaliSystemFunctionState _eFunctionState);
  }
}
