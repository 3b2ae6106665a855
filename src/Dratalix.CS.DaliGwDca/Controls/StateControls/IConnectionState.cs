/*
 * Holds a settable connection state on an object that is also IModifyable.
 */
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
  public interface IConnectionState : IModifyable
  {
    EnumConnectionState ConnectionState { get; set; }
  }
}
