/*
 * Two commissioning states; NotCommissioned is zero and therefore the default value.
 */
namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
  public enum EnumCommissioningState
  {
    NotCommissioned = 0,
    Commissioned
  }
}
