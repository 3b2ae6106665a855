/*
 * Exposes a settable connection state and an Update taking a pending flag and an error.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
  public interface IConnectionStateControlViewModel
  {
    EnumConnectionState ConnectionState { get; set; }

    void Update(bool _fIsPending, Exception _exError);
  }
}
