/*
 * Icon choices for a message box; None is zero, so it is the enum's default value.
 */
namespace Dratalix.CS.KnxEtsAppLibrary.MessageBoxes
{
  public enum MessageBoxImage
  {
    None = 0,
    Information = 1,
    Question = 2,
    Warning = 3,
    Error = 4,
    Secure = 5,
    Lock = 6,
    Progress = 7,
    Import = 8
  }
}
