/*
 * Disposable test view-model with an observable list of group items, the selected item, a flag
 * enabling selection and a nested TestDaliGroupViewModel.
 */
using System;
using System.Collections.ObjectModel;

using Dratalix.CS.Controls;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
  public interface ITestDaliGroupsViewModel : IDisposable, ITestViewModelBase
  {
    bool  SelectionOfDaliGroupsIsEnabled { get; set; }

    ObservableCollection<IComboBoxImageItemObject> ItemsDaliGroups { get; set; }

    IComboBoxImageItemObject  SelectedDaliGroupItem { get; set; }

    TestDaliGroupViewModel TestDaliGroupViewModel { get; set; }
  }
}
