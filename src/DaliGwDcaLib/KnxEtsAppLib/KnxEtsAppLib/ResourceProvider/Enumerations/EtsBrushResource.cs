/*
 * Keys passed to IEtsResources.GetBrush; with no explicit values, the members count up from zero
 * in order.
 */
namespace Dratalix.Knx.Ets.Common.Resources.Enumerations
{
  public enum EtsBrushResource
  {
    Toolbar,
    DataGridHeader,
    DashboardNavigation,
    TreeToolbar,
    QuickActionsBackground,
    SelectionBorder,
    SelectionBackground,
    SidebarTabBackground
  }
}
