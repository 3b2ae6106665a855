/*
 * Possible message box outcomes; Ok is zero and so the default value.
 */
namespace Dratalix.CS.KnxEtsAppLibrary.MessageBoxes
{
  public enum MessageBoxResult
  {
    Ok = 0,
    Cancel = 1,
    Yes = 2,
    No = 3,
  }
}
