/*
 * Test view-model with commands switching all devices on and off; disposable, with logger and
 * gateway access from ITestViewModelBase.
 */
using System;
using System.Windows.Input;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
  public interface ITestAllDaliDevicesViewModel : IDisposable, ITestViewModelBase
  {
    ICommand CommandSwitchAllDaliDevicesOn { get; }
    ICommand CommandSwitchAllDaliDevicesOff { get; }
  }
}
