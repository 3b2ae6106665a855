/*
 * Names an input box's button sets: OK alone, or OK with Cancel.
 */
namespace Dratalix.CS.KnxEtsAppLibrary.MessageBoxes
{
  public enum InputBoxButton
  {
    OK = 0,
    OKCancel = 1
  }
}
