/*
 * Disposable test view-model with an observable list of single-device items, the selected item, a
 * flag enabling selection, and a nested TestDaliSingleDeviceViewModel; logger and gateway come
 * from ITestViewModelBase.
 */
using System;
using System.Collections.ObjectModel;

using Dratalix.CS.Controls;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
  public interface ITestDaliSingleDevicesViewModel : IDisposable, ITestViewModelBase
  {
    bool  SelectionOfDaliSingleDevicesIsEnabled { get; set; }

    ObservableCollection<IComboBoxImageItemObject> ItemsDaliSingleDevices { get; set; }

    IComboBoxImageItemObject  SelectedDaliSingleDeviceItem { get; set; }

    TestDaliSingleDeviceViewModel TestDaliSingleDeviceViewModel { get; set; }
  }
}
