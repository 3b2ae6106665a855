/*
 * Holds a settable commissioning state on an object that is also IModifyable.
 */
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
  public interface ICommissioningState : IModifyable
  {
    EnumCommissioningState CommissioningState { get; set; }
  }
}
