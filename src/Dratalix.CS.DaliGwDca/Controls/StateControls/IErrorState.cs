/*
 * Holds settable EnumErrorState flags, which may combine several errors, on an IModifyable object.
 */
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
  public interface IErrorState : IModifyable
  {
    EnumErrorState ErrorState { get; set; }
  }
}
