/*
 * Duration units numbered from one; zero matches no member of the enum.
 */
namespace Dratalix.CS.DaliGwDca.Helper
{
  public enum EnumTimeDurationUnit
  {
    Seconds = 1,
    Minutes = 2,
    Hours = 3
  }
}
