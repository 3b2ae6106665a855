/*
 * Disposable test view-model for one real device: a read-only name, settable visibility flags for
 * colour temperature, RGB and additional white, and on/off commands.
 */
using System;
using System.Windows.Input;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
  public interface ITestDaliRealDeviceViewModel : IDisposable, ITestViewModelBase
  {
    string DaliRealDeviceName { get; }

    bool IsVisibleColourTemp { get; set; }

    bool IsVisibleRgbColour { get; set; }

    bool IsVisibleAdditionalWhite { get; set; }

    ICommand CommandSwitchDaliDeviceOn { get; }

    ICommand CommandSwitchDaliDeviceOff { get; }
  }
}
