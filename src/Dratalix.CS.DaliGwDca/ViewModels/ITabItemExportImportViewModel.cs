/*
 * Pairs each of export and import with a settable CanBeApplyed flag and an ICommand, and raises
 * debug messages.
 */
using System.Windows.Input;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
  public interface ITabItemExportImportViewModel : ICanFireDebugMsgEvent
  {
    bool CanBeApplyedConfigExport { get; set; }

    bool CanBeApplyedConfigImport { get; set; }

    ICommand CommandConfigExport { get; }

    ICommand CommandConfigImport { get; }
  }
}
