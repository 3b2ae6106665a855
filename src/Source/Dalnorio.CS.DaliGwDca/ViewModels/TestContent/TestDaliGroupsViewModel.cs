/*
 * Builds a combo box list of the assigned DALI groups held by the virtual device manager, picks
 * the first one and creates a child TestDaliGroupViewModel for whichever group is selected. Each
 * change of the selected item replaces that child view model. While a gateway function call is
 * active, group selection is switched off through a subscription to the gateway's
 * FunctionCallIsActiveChanged event. The constructor sets up the subscription and Dispose removes
 * it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Media;

using Dratalix.CS.Controls;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Helper;
using Dratalix.CS.Extensions;


namespace Dratalix.CS.DaliGwDca.ViewModels
{
    public class TestDaliGroupsViewModel : TestViewModelBase, ITestDaliGroupsViewModel
    {
        #region variables

        private bool m_fDisposed;

        /// <summary>
        /// Bound to whether the group combo box can be used; it holds the inverse of the gateway's
        /// call-active state.
        /// </summary>
        private bool m_fSelectionOfDaliGroupsIsEnabled;

        /// <summary>
        /// Filled once in the constructor, and holds only groups whose IsAssigned is true.
        /// </summary>
        private ObservableCollection<IComboBoxImageItemObject> m_colItemsDaliGroups;

        private IComboBoxImageItemObject m_selectedDaliGroupItem;

        private TestDaliGroupViewModel m_testDaliGroupViewModel;

        #endregion


        public bool SelectionOfDaliGroupsIsEnabled
        {
            get { return (m_fSelectionOfDaliGroupsIsEnabled); }
            set
            {
                // The comparison means repeated events with the same IsActive value raise no
                // PropertyChanged.
                if (m_fSelectionOfDaliGroupsIsEnabled != value)
                {
                    m_fSelectionOfDaliGroupsIsEnabled = value;
                    RaisePropertyChanged("SelectionOfDaliGroupsIsEnabled");
                }
            }
        }

        public ObservableCollection<IComboBoxImageItemObject> ItemsDaliGroups
        {
            get { return (m_colItemsDaliGroups); }
            set
            {
                m_colItemsDaliGroups = value;
            }
        }

        public IComboBoxImageItemObject SelectedDaliGroupItem
        {
            get { return (m_selectedDaliGroupItem); }
            set
            {
                if (m_selectedDaliGroupItem != value)
                {
                    m_selectedDaliGroupItem = value;

                    // Setting null keeps the previous TestDaliGroupViewModel and only raises the
                    // notification; if Content is not an IDaliGroup, the as cast yields null and a
                    // child view model is built with a null group.
                    if (value != null)
                    {
                        IDaliGroup daliGroup = value.Content as IDaliGroup;
                        UpdateTestDaliGroupViewModel(daliGroup);
                    }

                    RaisePropertyChanged("SelectedDaliGroupItem");
                }
            }
        }

        public TestDaliGroupViewModel TestDaliGroupViewModel
        {
            get { return (m_testDaliGroupViewModel); }
            set
            {
                if (m_testDaliGroupViewModel != value)
                {
                    m_testDaliGroupViewModel = value;
                    RaisePropertyChanged("TestDaliGroupViewModel");
                }
            }
        }

        /// <summary>
        /// The base constructor receives _log and _gatewayFunctions before the null checks below
        /// run.
        /// </summary>
        public TestDaliGroupsViewModel(ILogger _log
                                     , IGatewayFunctions _gatewayFunctions
                                     , EnumDaliSystem _eDaliSystem
                                     , IDaliVirtualDeviceManager _daliVirtualDeviceManager)
            : base(_log, _gatewayFunctions, _eDaliSystem)
        {
            if (_log == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_log"));
            }

            if (_gatewayFunctions == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_gatewayFunctions"));
            }

            if (_daliVirtualDeviceManager == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliVirtualDeviceManager"));
            }


            _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);


            m_fDisposed = false;

      
            m_testDaliGroupViewModel = null;


            // init
            {
                m_fSelectionOfDaliGroupsIsEnabled = true;

                // The collection must exist before the selection below reads it, so it is filled
                // through the out parameter first.
                InitCollectionOfDaliGroupsItems(_daliVirtualDeviceManager, out m_colItemsDaliGroups);

                int iIndexOfSelectedDaliGroupItem = 0;
                // With an empty collection the selection is null and TestDaliGroupViewModel stays
                // null; with three items, element 0, the first after sorting, is chosen.
                SelectedDaliGroupItem = m_colItemsDaliGroups.Count > iIndexOfSelectedDaliGroupItem ? m_colItemsDaliGroups.ElementAt(iIndexOfSelectedDaliGroupItem) : null;

                if (SelectedDaliGroupItem != null)
                {
                    // The selection setter has already built a child view model; this builds
                    // another one for the same group, which replaces it.
                    IDaliGroup selectedDaliGroup = SelectedDaliGroupItem.Content as IDaliGroup;
                    UpdateTestDaliGroupViewModel(selectedDaliGroup);
                }
            }

            // Subscription happens last, after the initial selection and child view model exist.
            RegisterEventHandler();


            _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }


        // IDispose

        public void Dispose()
        {
            // Together with the check in Dispose(bool), the flag makes repeated calls return
            // without unsubscribing again.
            if (m_fDisposed)
            {
                return;
            }

            Dispose(true);
        }

        protected void Dispose(bool _fDisposing)
        {
            if (m_fDisposed)
            {
                return;
            }

            // Unsubscribing happens only when _fDisposing is true, but the flag is set in both
            // cases, so later calls do nothing.
            if (_fDisposing)
            {
                // free managed resources

                UnregisterEventHandler();
            }

            m_fDisposed = true;
        }


        private void InitCollectionOfDaliGroupsItems(IDaliVirtualDeviceManager _daliVirtualDeviceManager
                                                   , out ObservableCollection<IComboBoxImageItemObject> _colItemsDaliGroups)
        {
            _colItemsDaliGroups = new ObservableCollection<IComboBoxImageItemObject>();

            // One shared image for the selected state is used for every item; only the per-item
            // image depends on the group.
            ImageSource imgSourceSelectedItem = HelperViews.GetImageForSelectedElement();
            IEnumerable<IDaliGroup> enumerable = _daliVirtualDeviceManager.GetEnumerableOfDaliGroups();
            foreach (IDaliGroup daliGroup in enumerable)
            {
                if (daliGroup.IsAssigned == true)
                {
                    uint uiInstaceNumber = daliGroup.InstanceNumber;
                    ImageSource imgSourceItem = HelperViews.GetImageForDaliGroup(daliGroup);
                    string sText = daliGroup.Name;

                    // The uint instance number is cast to int as the item id; in the default
                    // unchecked context values above Int32.MaxValue become negative.
                    IComboBoxImageItemObject item = new ComboBoxImageItemObject((int)uiInstaceNumber, imgSourceSelectedItem, imgSourceItem, sText, daliGroup);
                    _colItemsDaliGroups.Add(item);
                }
            }

            // Sorting after all items are added, with Text as the key, makes the order independent
            // of how the manager enumerates its groups.
            _colItemsDaliGroups.Sort(item => item.Text);
        }


        #region event handling

        private void RegisterEventHandler()
        {
            // Removing first keeps a repeated call from adding a second subscription; removing a
            // handler that is not subscribed has no effect on a standard event.
            UnregisterEventHandler();

            m_gatewayFunctions.FunctionCallIsActiveChanged += OnGatewayFunctions_FunctionCallIsActiveChanged;
        }

        private void UnregisterEventHandler()
        {
            m_gatewayFunctions.FunctionCallIsActiveChanged -= OnGatewayFunctions_FunctionCallIsActiveChanged;
        }


        private void OnGatewayFunctions_FunctionCallIsActiveChanged(object sender, FunctionCallIsActiveChangedEventArgs e)
        {
            // Example: IsActive true gives false, so the group combo box is disabled until the
            // call ends.
            SelectionOfDaliGroupsIsEnabled = !e.IsActive;
        }
        #endregion


        private void UpdateTestDaliGroupViewModel(IDaliGroup _daliGroup)
        {
            // A new child view model is created on every call, using the base class's logger,
            // gateway functions and DALI system.
            this.TestDaliGroupViewModel = new TestDaliGroupViewModel(Logger
                                                                    , GatewayFunctions
                                                                    , DaliSystem
                                                                    , _daliGroup);
        }
    }
}
