/*
 * Read-only logger, gateway functions and DaliSystem shared by the test view-model interfaces.
 */
namespace Dratalix.CS.DaliGwDca.ViewModels
{
  public interface ITestViewModelBase
  {
    ILogger Logger { get; }

    IGatewayFunctions GatewayFunctions { get; }
    EnumDaliSystem DaliSystem { get; }
  }
}
