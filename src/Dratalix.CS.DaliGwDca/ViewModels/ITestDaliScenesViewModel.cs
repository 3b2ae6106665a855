/*
 * Disposable test view-model with an observable list of scene items, the selected item, a flag
 * enabling selection, and a nested TestDaliSceneViewModel.
 */
using System;
using System.Collections.ObjectModel;

using Dratalix.CS.Controls;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
  public interface ITestDaliScenesViewModel : IDisposable, ITestViewModelBase
  {
    bool  SelectionOfDaliScenesIsEnabled { get; set; }

    ObservableCollection<IComboBoxImageItemObject> ItemsDaliScenes { get; set; }

    IComboBoxImageItemObject  SelectedDaliSceneItem { get; set; }

    TestDaliSceneViewModel TestDaliSceneViewModel { get; set; }
  }
}
