/*
 * Two ETS programming states; EtsProgOk is zero and therefore the default.
 */
namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
  public enum EnumEtsProgState
  {
    EtsProgOk = 0,
    EtsProgRequired
  }
}
