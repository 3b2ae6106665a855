/*
 * Button choices for a progress box: none, or a single Cancel button.
 */
namespace Dratalix.CS.KnxEtsAppLibrary.MessageBoxes
{
  public enum ProgressBoxButton
  {
    None = 0,
    Cancel = 1
  };
}
