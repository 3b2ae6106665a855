/*
 * Views that can be navigated to; numbering starts at one, so zero matches no member.
 */
namespace Dratalix.CS.DaliGwDca.Events
{
  public enum EnumView
  {
    Welcome = 1,
    DaliCommissioning,
    DaliTest,
    ConfigExportImport,
    ConfigDocumentation,
    Help
  }
}
