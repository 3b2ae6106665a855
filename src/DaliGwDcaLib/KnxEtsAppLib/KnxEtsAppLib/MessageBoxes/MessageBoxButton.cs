/*
 * Names the button sets a message box can show, numbered from zero.
 */
namespace Dratalix.CS.KnxEtsAppLibrary.MessageBoxes
{
  public enum MessageBoxButton
  {
    OK = 0,
    OKCancel = 1,
    YesNo = 2,
    YesNoCancel = 3,
  };
}
