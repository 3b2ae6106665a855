/*
 * Control validation states; Unknown is zero and therefore the default value.
 */
namespace Dratalix.CS.DaliGwDca.Helper
{
  public enum EnumControlState
  {
    Unknown = 0,
    Valid,
    Invalid,
    InProgress
  }
}
