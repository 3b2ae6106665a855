/*
 * Kinds of tree elements; tetUnknown is zero and the default, and the other members follow in
 * declared order from one upward.
 */
namespace Dratalix.CS.DaliGwDca.Helper
{
  public enum EnumTreeElementType
  {
    tetUnknown = 0,
    tetRange,
    tetGA,
    tetArea,
    tetLine,
    tetKnxDevice,
    tetBuildingElement,
    tetChannel,
    tetObject,
    tetFunction,
    tetCertificate,
    tetProperty,
    tetFolder,
    tetDaliGroup,
    tetDaliSingleDevice,
    tetDaliSensor,
    tetDaliRealDevice,
    tetProjectFolderVirtualDaliDevicesAndGroups
  }
}
