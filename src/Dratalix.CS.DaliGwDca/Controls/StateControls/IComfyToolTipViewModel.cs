/*
 * Tooltip view-model contract with a settable headline and sub-line, and three settable boolean
 * flags for connection, hardware-type and project-device-id problems.
 */
using Dratalix.CS.Controls;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
  public interface IComfyToolTipViewModel
  {
    string HeadLine { get; set; }

    string HeadLineSubInfo { get; set; }

    bool IsConnectionError { get; set; }
    bool IsInvalidHardwareType { get; set; }
    bool IsInvalidProjectDeviceId { get; set; }
  }
}
