/*
 * Builds a combo box list of assigned DALI single devices from a virtual device manager and keeps
 * a detail view model for the selected device. The constructor fills and sorts the list, selects
 * the first entry, and subscribes to the gateway's FunctionCallIsActiveChanged event. Each new
 * selection creates a new TestDaliSingleDeviceViewModel for that device. While a gateway function
 * call is active, device selection is switched off. Dispose removes the subscription.
 */
using Dratalix.CS.Controls;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Helper;
using Dratalix.CS.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Media;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
    public class TestDaliSingleDevicesViewModel : TestViewModelBase, ITestDaliSingleDevicesViewModel
    {
        /// <summary>
        /// Set once Dispose(true) has run, so that later Dispose calls return at once.
        /// </summary>
        private bool m_fDisposed;
        private TestDaliSingleDeviceViewModel m_testDaliSingleDeviceViewModel;
        /// <summary>
        /// Starts true, and afterwards changes only through the gateway event handler.
        /// </summary>
        private bool m_fSelectionOfDaliSingleDevicesIsEnabled;
        private ObservableCollection<IComboBoxImageItemObject> m_colItemsDaliSingleDevices;
        private IComboBoxImageItemObject m_selectedDaliSingleDeviceItem;

        public bool SelectionOfDaliSingleDevicesIsEnabled
        {
            get { return m_fSelectionOfDaliSingleDevicesIsEnabled; }
            set
            {
                // PropertyChanged is raised only when the value actually changes.
                if (m_fSelectionOfDaliSingleDevicesIsEnabled != value)
                {
                    m_fSelectionOfDaliSingleDevicesIsEnabled = value;
                    this.RaisePropertyChanged(nameof(SelectionOfDaliSingleDevicesIsEnabled));
                };
            }
        }

        public ObservableCollection<IComboBoxImageItemObject> ItemsDaliSingleDevices
        {
            get { return m_colItemsDaliSingleDevices; }
            set
            {
                m_colItemsDaliSingleDevices = value;
            }
        }

        public IComboBoxImageItemObject SelectedDaliSingleDeviceItem
        {
            get { return m_selectedDaliSingleDeviceItem; }
            set
            {
                if (m_selectedDaliSingleDeviceItem != value)
                {
                    m_selectedDaliSingleDeviceItem = value;
                    // Clearing the selection to null leaves the current detail view model in
                    // place. Content that is not an IDaliSingleDevice is passed on as null.
                    if (value != null)
                    {
                        var daliSingleDevice = value.Content as IDaliSingleDevice;
                        UpdateTestDaliSingleDeviceViewModel(daliSingleDevice);
                    }
                    this.RaisePropertyChanged(nameof(SelectedDaliSingleDeviceItem));
                };                
            }
        }

        public TestDaliSingleDeviceViewModel TestDaliSingleDeviceViewModel
        {
            get { return m_testDaliSingleDeviceViewModel; }
            set
            {
                if (m_testDaliSingleDeviceViewModel != value)
                {
                    m_testDaliSingleDeviceViewModel = value;
                    this.RaisePropertyChanged(nameof(TestDaliSingleDeviceViewModel));
                };
            }
        }

        public TestDaliSingleDevicesViewModel(ILogger _log, IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliVirtualDeviceManager _daliVirtualDeviceManager)
            :base(_log, _gatewayFunctions, _eDaliSystem)            
        {
            // These checks run after the base constructor, which has already been given _log and
            // _gatewayFunctions.
            if (_log == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            };
            if (_gatewayFunctions == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_gatewayFunctions)));
            };
            if (_daliVirtualDeviceManager == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliVirtualDeviceManager)));
            };

            // In a constructor, the stack frame's method name is ".ctor". GetType().Name gives the
            // runtime type's name.
            _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            m_fDisposed = false;

            m_testDaliSingleDeviceViewModel = null;
            m_fSelectionOfDaliSingleDevicesIsEnabled = true;
            // The out argument is the field itself, so the list is filled before the first item is
            // chosen from it.
            InitCollectionOfDaliSingleDevicesItems(_daliVirtualDeviceManager, out m_colItemsDaliSingleDevices);

            const int FIRST_ITEM = 0;

            // Assigning through the property runs its setter, which creates the detail view model
            // when the item is not null. An empty list leaves both the selection and the detail
            // view model null.
            this.SelectedDaliSingleDeviceItem = ((m_colItemsDaliSingleDevices.Count() > FIRST_ITEM) ? m_colItemsDaliSingleDevices.ElementAt(FIRST_ITEM) : null);

            if (this.SelectedDaliSingleDeviceItem != null)
            {
                var daliSingleDevice = this.SelectedDaliSingleDeviceItem.Content as IDaliSingleDevice;
                UpdateTestDaliSingleDeviceViewModel(daliSingleDevice);
            };

            // The handler is attached only after the list and the initial selection exist.
            RegisterEventHandler();

            _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        #region IDisposable

        public void Dispose()
        {
            if (m_fDisposed)
            {
                return;
            };

            Dispose(true);
        }

        /// <summary>
        /// Unsubscribing happens only when _fDisposing is true. Either way, the flag is set and
        /// later calls return early.
        /// </summary>
        protected void Dispose(bool _fDisposing)
        {
            if (m_fDisposed)
            {
                return;
            };

            if (_fDisposing)
            {
                UnregisterEventHandler();
            };

            m_fDisposed = true;
        }

        #endregion IDisposable

        private void InitCollectionOfDaliSingleDevicesItems(IDaliVirtualDeviceManager _daliVirtualDeviceManager, out ObservableCollection<IComboBoxImageItemObject> _colItemsDaliSingleDevices)
        {
            _colItemsDaliSingleDevices = new ObservableCollection<IComboBoxImageItemObject>();

            ImageSource imageSelectedElement = HelperViews.GetImageForSelectedElement();

            var colEnumerableOfDaliSingleDevices = _daliVirtualDeviceManager.GetEnumerableOfDaliSingleDevices();
            foreach (var daliSingleDevice in colEnumerableOfDaliSingleDevices)
            {
                // Only assigned devices appear in the list.
                if (daliSingleDevice.IsAssigned)
                {
                    uint uiDaliSingleDeviceNo = daliSingleDevice.InstanceNumber;
                    // Unlike the scene list, each device gets its own image, chosen from the
                    // device itself.
                    ImageSource imageNewDaliSingleDevice = HelperViews.GetImageForDaliSingleDevice(daliSingleDevice);
                    // The uint instance number is cast to int. In the default unchecked context, a
                    // value above int.MaxValue wraps to a negative number, for example 4294967295
                    // becomes -1.
                    IComboBoxImageItemObject itemNewDaliSingleDevice = new ComboBoxImageItemObject((int)uiDaliSingleDeviceNo,
                        imageSelectedElement, imageNewDaliSingleDevice, daliSingleDevice.Name, daliSingleDevice);
                    _colItemsDaliSingleDevices.Add(itemNewDaliSingleDevice);
                };
            };

            // Sorting by Text decides which device sits at index 0 and is therefore selected
            // first.
            _colItemsDaliSingleDevices.Sort(item => item.Text);
        }

        private void RegisterEventHandler()
        {
            // Detaching first means a repeated call leaves a single subscription under standard
            // event semantics.
            UnregisterEventHandler();
            m_gatewayFunctions.FunctionCallIsActiveChanged += new EventHandler<FunctionCallIsActiveChangedEventArgs>(OnGatewayFunctions_FunctionCallIsActiveChanged);
        }

        private void UnregisterEventHandler()
        {
            m_gatewayFunctions.FunctionCallIsActiveChanged -= new EventHandler<FunctionCallIsActiveChangedEventArgs>(OnGatewayFunctions_FunctionCallIsActiveChanged);
        }

        private void OnGatewayFunctions_FunctionCallIsActiveChanged(Object sender, FunctionCallIsActiveChangedEventArgs e)
        {
            // The flag is the inverse of IsActive: a running gateway call disables device
            // selection, and its end enables it again.
            SelectionOfDaliSingleDevicesIsEnabled = (!e.IsActive);
        }

        private void UpdateTestDaliSingleDeviceViewModel(IDaliSingleDevice _daliSingleDevice)
        {
            // Every selection builds a fresh detail view model from the base class's logger,
            // gateway functions and DALI system. Its setter then raises PropertyChanged because
            // the new reference differs from the old one.
            this.TestDaliSingleDeviceViewModel = new TestDaliSingleDeviceViewModel(this.Logger, this.GatewayFunctions, DaliSystem, _daliSingleDevice);
        }
    }
}
