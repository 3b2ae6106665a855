/*
 * Disposable test view-model with an observable list of real-device items, the selected item, a
 * flag enabling selection, and a nested TestDaliRealDeviceViewModel.
 */
using System;
using System.Collections.ObjectModel;

using Dratalix.CS.Controls;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
  public interface ITestDaliRealDevicesViewModel : IDisposable, ITestViewModelBase
  {
    bool SelectionOfDaliDevicesIsEnabled { get; set; }

    ObservableCollection<IComboBoxImageItemObject> ItemsDaliDevices { get; set; }

    IComboBoxImageItemObject  SelectedDaliDeviceItem { get; set; }

    TestDaliRealDeviceViewModel TestDaliRealDeviceViewModel { get; set; }
  }
}
