/*
 * Column indices of a tree-view item grid, from idxCheckBox at 0 up to idxMarginRight at 8.
 */
namespace Dratalix.CS.DaliGwDca.Helper
{
  public enum EnumTviGridColumnIndex
  {
    idxCheckBox      = 0,
    idxNodeImage     = 1,
    idxNodeText1     = 2,
    idxNodeText2     = 3,
    idxNodeText3     = 5,
    idxMarginLeft    = 6,
    idxStateImage    = 7,
    idxMarginRight   = 8
  };
}
