/*
 * Exposes a settable CanBeApplyed flag and a command for creating configuration documentation,
 * plus debug messages.
 */
using System.Windows.Input;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
  public interface ITabItemDocumentationViewModel : ICanFireDebugMsgEvent
  {
    bool CanBeApplyedCreateConfigDocumentation { get; set; }

    ICommand CommandCreateConfigDocumentation { get; }
  }
}
