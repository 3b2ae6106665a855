/*
 * Tooltip view-model contract carrying only a settable headline and its sub-line.
 */
namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
  public interface IGatewayFunctionStateComfyToolTipViewModel
  {
    string HeadLine { get; set; }

    string HeadLineSubInfo { get; set; }
  }
}
