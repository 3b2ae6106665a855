/*
 * String constants naming text styles, so each style key is written in one place; every value
 * equals its constant name written in PascalCase.
 */
namespace Dratalix.CS.DaliGwDca
{
  public static class OwnStyleNames
  {
    public const string TEXT_NORMAL_BOLD           = "TextNormalBold";
    public const string TEXT_NORMAL_CENTERD        = "TextNormalCenterd";
    public const string TEXT_NORMAL_BOLD_CENTERED  = "TextNormalBoldCentered";
    public const string TEXT1                      = "Text1";
    public const string TEXT2                      = "Text2";
    public const string TEXT_BOLD1                 = "TextBold1";
    public const string TEXT_BOLD2                 = "TextBold2";
    /// <summary>
    /// Spaced and bold-spaced variants come in numbered pairs 1 and 2, like the Text and TextBold
    /// constants.
    /// </summary>
    public const string TEXT_SPACED1               = "TextSpaced1";
    public const string TEXT_SPACED2               = "TextSpaced2";
    public const string TEXT_BOLD_SPACED1          = "TextBoldSpaced1";
    public const string TEXT_BOLD_SPACED2          = "TextBoldSpaced2";
    public const string LEGEND                     = "Legend";
  };
}
