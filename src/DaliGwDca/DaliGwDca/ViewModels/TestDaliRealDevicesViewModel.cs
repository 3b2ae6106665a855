using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Helper;
using Dratalix.CS.Controls;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Media;
using Dratalix.CS.Extensions;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
    /// <summary>
    /// The 'TestDaliRealDevicesViewModel' (MVVM pattern).
    /// </summary>
    public class TestDaliRealDevicesViewModel :
        TestViewModelBase,
        ITestDaliRealDevicesViewModel
    {
        /// <summary>
        /// Flag: Has Dispose already been called? 
        /// </summary>
        private Boolean m_fDisposed;

        /// <summary>
        /// The 'DaliRealDeviceManager'.
        /// </summary>
        private IDaliRealDeviceManager m_daliRealDeviceManager;
        /// <summary>
        /// The 'TestDaliRealDeviceViewModel'.
        /// </summary>
        private TestDaliRealDeviceViewModel m_testDaliRealDeviceViewModel;
        /// <summary>
        /// Flag: Use projected name.
        /// </summary>
        private Boolean m_fUseProjectedName;

        /// <summary>
        /// Flag: Is selection of 'ItemsDaliDevices' enabled.
        /// </summary>
        private Boolean m_fSelectionOfDaliDevicesIsEnabled;
        /// <summary>
        /// The collection of items of 'DaliDevices'.
        /// </summary>
        private ObservableCollection<IComboBoxImageItemObject> m_colItemsDaliDevices;
        /// <summary>
        /// The item of specified 'DaliDevice'.
        /// </summary>
        private IComboBoxImageItemObject m_selectedDaliDeviceItem;

        #region Properties

        /// <summary>
        /// Flag: Is selection of 'DaliDevice' enabled.
        /// </summary>
        public Boolean SelectionOfDaliDevicesIsEnabled
        {
            get
            {
                return m_fSelectionOfDaliDevicesIsEnabled;
            }
            set
            {
                if (m_fSelectionOfDaliDevicesIsEnabled != value)
                {
                    m_fSelectionOfDaliDevicesIsEnabled = value;
                    RaisePropertyChanged("SelectionOfDaliDevicesIsEnabled");
                }
            }
        }

        /// <summary>
        /// The collection of items of 'DaliDevices'.
        /// </summary>
        public ObservableCollection<IComboBoxImageItemObject> ItemsDaliDevices
        {
            get
            {
                return m_colItemsDaliDevices;
            }
            set
            {
                // Replacing the collection raises no change notification.
                m_colItemsDaliDevices = value;
            }
        }

        /// <summary>
        /// The item of specified 'DaliDevice'.
        /// </summary>
        public IComboBoxImageItemObject SelectedDaliDeviceItem
        {
            get
            {
                return m_selectedDaliDeviceItem;
            }
            set
            {
                if (m_selectedDaliDeviceItem != value)
                {
                    m_selectedDaliDeviceItem = value;
                    // A null selection keeps the previous device view model in place.
                    if (value != null)
                    {
                        // If Content is not an IDaliRealDevice, null is passed on.
                        IDaliRealDevice daliDevice = value.Content as IDaliRealDevice;
                        UpdateTestDaliRealDeviceViewModel(daliDevice, m_fUseProjectedName);
                    }
                    RaisePropertyChanged("SelectedDaliDeviceItem");
                }
            }
        }

        /// <summary>
        /// The 'TestDaliRealDeviceViewModel'.
        /// </summary>
        public TestDaliRealDeviceViewModel TestDaliRealDeviceViewModel
        {
            get
            {
                return m_testDaliRealDeviceViewModel;
            }
            set
            {
                if (m_testDaliRealDeviceViewModel != value)
                {
                    m_testDaliRealDeviceViewModel = value;
                    RaisePropertyChanged("TestDaliRealDeviceViewModel");
                }
            }
        }
        #endregion // Properties

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="_log">The log of the current application.</param>
        /// <param name="_gatewayFunctions">The 'GatewayFunctions' to be used by controls.</param>
        /// <param name="_eDaliSystem">The specified 'DaliSystem'.</param>
        /// <param name="_daliRealDeviceManager">The specified 'DaliRealDeviceManager'.</param>
        public TestDaliRealDevicesViewModel(ILogger _log, IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliRealDeviceManager _daliRealDeviceManager) : 
            base(_log, _gatewayFunctions, _eDaliSystem)
        {
            // These checks run after the base constructor, which has already received _log and
            // _gatewayFunctions. They guard this constructor's own use of the arguments.
            if (_log == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_log"));
            }
            if (_gatewayFunctions == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_gatewayFunctions"));
            }
            if (_daliRealDeviceManager == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealDeviceManager"));
            }
            // Inside a constructor StackFrame().GetMethod().Name yields ".ctor", so the log shows
            // the type name followed by ".ctor".
            _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);
            // Do not allow to destroy (without destructor.)
            m_fDisposed = false;
            // Initialize.
            m_daliRealDeviceManager = _daliRealDeviceManager;
            // Read once, so later changes on the manager do not alter names or order here.
            m_fUseProjectedName = _daliRealDeviceManager.UseProjectedName;
            m_testDaliRealDeviceViewModel = null;
            m_fSelectionOfDaliDevicesIsEnabled = true;
            UpdateCollectionOfDaliDevicesItems(m_fUseProjectedName);
            RegisterEventHandler();
            _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        /// <summary>
        /// Performs tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (m_fDisposed)
            {
                return;
            }
            Dispose(true);
        }

        /// <summary>
        /// Performs tasks associated with freeing, releasing, or resetting resources.
        /// </summary>
        /// <param name="_fDisposing">Flag: Has 'Dispose()' been initiated from the user.</param>
        protected void Dispose(Boolean _fDisposing)
        {
            // 'Dispose(Boolean _fDisposing)' executes in two distinct scenarios.
            // - If '_fDisposing' equals 'true', the method has been called
            //          directly or indirectly by a user's code. Managed and
            //          unmanaged resources can be disposed.
            // - If '_fDisposing' equals 'false', the method has been called
            //          by the runtime from inside the finalizer and you
            //          should not reference other objects. Only unmanaged
            //          resources can be disposed.
            if (m_fDisposed)
            {
                return;
            }
            if (_fDisposing)
            {
                // Release disposable objects used by this instance here.
                UnregisterEventHandler();
            }
            // Flag: Has Dispose already been called? 
            m_fDisposed = true;
        }

        /// <summary>
        /// Initializes the collection of 'DaliDevice' items (for combobox).
        /// </summary>
        /// <param name="_daliRealDeviceManager">The instance of 'DaliRealDeviceManager'.</param>
        /// <param name="_fUseProjectedName">Flag: Use projected name.</param>
        /// <param name="_colItemsDaliDevices">The reference of the collection of items (for combobox).</param>
        private void InitCollectionOfDaliDevicesItems(IDaliRealDeviceManager _daliRealDeviceManager,
                                               Boolean _fUseProjectedName,
                                               ref ObservableCollection<IComboBoxImageItemObject> _colItemsDaliDevices)
        {
            _colItemsDaliDevices = new ObservableCollection<IComboBoxImageItemObject>();
            // Preset.
            ImageSource imgSourceSelectedElement = HelperViews.GetImageForSelectedElement();
            var enumDaliRealDevices = _daliRealDeviceManager.GetEnumerableOfDaliRealDevices();
            foreach (var daliRealDevice in enumDaliRealDevices)
            {
                UInt32 nId = daliRealDevice.InstanceNumber;
                ImageSource imgSourcePreview = HelperViews.GetImageForDaliRealDevice(daliRealDevice);
                String sText = ComparableDaliRealDevice.CreateDisplayName(daliRealDevice, _fUseProjectedName);
                // The UInt32 instance number is narrowed to Int32. Outside a checked context,
                // values above Int32.MaxValue become negative; 4294967295 becomes -1.
                IComboBoxImageItemObject daliDeviceItem = new ComboBoxImageItemObject((Int32)nId,
                                                                                      imgSourceSelectedElement,
                                                                                      imgSourcePreview,
                                                                                      sText,
                                                                                      daliRealDevice);
                _colItemsDaliDevices.Add(daliDeviceItem);
            }

            // Sort the items by name.
            _colItemsDaliDevices.Sort(item => item.Text, null);
        }

        /// <summary>
        /// Registers all event handlers.
        /// </summary>
        private void RegisterEventHandler()
        {
            // Unregistering first stops a repeated call from subscribing twice.
            UnregisterEventHandler();
            m_gatewayFunctions.FunctionCallIsActiveChanged += OnGatewayFunctions_FunctionCallIsActiveChanged;
        }

        /// <summary>
        /// Unregisters all event handlers.
        /// </summary>
        private void UnregisterEventHandler()
        {
            m_gatewayFunctions.FunctionCallIsActiveChanged -= OnGatewayFunctions_FunctionCallIsActiveChanged;
        }

        /// <summary>
        /// The event 'GatewayFunctions.FunctionCallIsActiveChanged' is occurred.
        /// </summary>
        private void OnGatewayFunctions_FunctionCallIsActiveChanged(object sender, FunctionCallIsActiveChangedEventArgs e)
        {
            // Device selection is enabled exactly while no gateway call is active.
            SelectionOfDaliDevicesIsEnabled = !e.IsActive;
        }

        /// <summary>
        /// Updates the collection of 'DaliDevice' items (for combobox).
        /// </summary>
        private void UpdateCollectionOfDaliDevicesItems(Boolean _fUseProjectedName)
        {
            // Update collections of items of selecting 'DaliDevice'.
            InitCollectionOfDaliDevicesItems(m_daliRealDeviceManager, _fUseProjectedName, ref m_colItemsDaliDevices);
            Int32 nIndex = 0;
            // The first sorted item is selected. With no devices the selection is null, and
            // TestDaliRealDeviceViewModel stays null.
            SelectedDaliDeviceItem = (m_colItemsDaliDevices.Count > nIndex) ?
                                          m_colItemsDaliDevices.ElementAt(nIndex) : null;
            if (SelectedDaliDeviceItem != null)
            {
                IDaliRealDevice daliDevice = SelectedDaliDeviceItem.Content as IDaliRealDevice;
                UpdateTestDaliRealDeviceViewModel(daliDevice, _fUseProjectedName);
            }
        }

        /// <summary>
        /// Updates the 'TestDaliRealDeviceViewModel'.
        /// </summary>
        /// <param name="_daliRealDevice">The instance of 'DaliRealDevice'.</param>
        /// <param name="_fUseProjectedName">Flag: Use projected name.</param>
        private void UpdateTestDaliRealDeviceViewModel(IDaliRealDevice _daliRealDevice, Boolean _fUseProjectedName)
        {
            // Each call builds a new view model and replaces the previous one.
            this.TestDaliRealDeviceViewModel = new TestDaliRealDeviceViewModel(Logger, this.GatewayFunctions, DaliSystem, _daliRealDevice, _fUseProjectedName);
        }
    }
}
