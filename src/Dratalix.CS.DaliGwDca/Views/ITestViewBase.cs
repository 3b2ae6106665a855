/*
 * Disposable test view with a settable Disposed flag that also raises debug messages.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Views
{
  public interface ITestViewBase : IDisposable, ICanFireDebugMsgEvent
  {
    bool Disposed { get; set; }
  }
}
