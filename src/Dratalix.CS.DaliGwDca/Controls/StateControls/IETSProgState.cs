/*
 * Holds a settable ETS programming state on an object that is also IModifyable.
 */
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
  public interface IEtsProgState : IModifyable
  {
    EnumEtsProgState EtsProgState { get; set; }
  }
}
