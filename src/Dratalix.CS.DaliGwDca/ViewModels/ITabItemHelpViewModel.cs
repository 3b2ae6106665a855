/*
 * Read-only help location, given both as a string and as a Uri.
 */
using System;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
  public interface ITabItemHelpViewModel
  {
    string HelpLocation { get; }

    Uri UriHelp { get; }
  }
}
