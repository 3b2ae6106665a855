namespace Dratalix.CS.KnxEtsAppLibrary.MessageBoxes
{
  public enum MessageBoxPosition
  {
    /// <summary>
    /// No Position Info to the Creation of a MessageBox is used
    /// </summary>
    NoCenter = 0,
    /// <summary>
    /// The MessageBox will be positioned central to the Screen
    /// </summary>
    CenterScreen = 1,
    /// <summary>
    /// The MessageBox will be positioned central to its Owner
    /// </summary>
    CenterOwner = 2
  };
}
