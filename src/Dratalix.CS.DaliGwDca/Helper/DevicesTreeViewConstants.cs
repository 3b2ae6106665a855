/*
 * Tooltip layout constants and a tag name; nTOOLTIP_START is derived as 3 + 3 = 6.
 */
namespace Dratalix.CS.DaliGwDca.Helper
{
  public static class DevicesTreeViewConstants
  {
    public const int nTOOLTIP_WIDTH = 3;
    public const int nTOOLTIP_START = nTOOLTIP_WIDTH + 3;
    public const string sTAG_TEXTBLOCK_FIRMWARE = "TextBlockFirmware";
  }
}
