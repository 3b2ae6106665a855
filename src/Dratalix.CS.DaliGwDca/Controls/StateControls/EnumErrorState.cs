/*
 * Combinable error bit flags; both DALI system errors together give 0x06.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
  [FlagsAttribute]
  public enum EnumErrorState
  {
    NoError = 0x00,
    ErrorGlobal = 0x01,
    ErrorDaliSystem1 = 0x02,
    ErrorDaliSystem2 = 0x04
  }

}
