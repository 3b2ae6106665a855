#pragma warning disable IDE1006, CS1587, CS1591
// ReSharper disable InconsistentNaming
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Threading.Tasks;

using Knx.Ets.Sdk.AddIns.AddInViews;

using Dratalix.CS.Controls;
using Dratalix.CS.DaliGwDca;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Helper;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// Interaktionslogik für RealDevicesView.xaml
    /// </summary>
    public partial class RealDevicesView : UserControl, IDisposable, IIsUpdatable
    {
        /// <summary> object for locking </summary>
        private static readonly object m_lockObject = new object();

        /// <summary> state of this instance  </summary>
        private bool m_fDisposed;

        /// <summary> update counter </summary>
        private int m_nUpdateCounter;

        /// <summary> defined log </summary>
        private ILogger m_log;

        /// <summary> defined gateway functions  </summary>
        private IGatewayFunctionsDaliSystem m_gatewayFunctionsDaliSystem;

        /// <summary> defined manager  </summary>
        private IDaliRealDeviceManager m_daliRealDeviceManager;

        /// <summary> defined system </summary>
        private EnumDaliSystem m_eDaliSystem;

        /// <summary> context menu for tree view item </summary>
        private ContextMenu m_cmTviDevices;

        /// <summary> context menu item 'on' </summary>
        private MenuItem m_cmiRealDeviceOn;

        /// <summary> context menu item 'off' </summary>
        private MenuItem m_cmiRealDeviceOff;

        /// <summary> context menu item 'blink start' </summary>
        private MenuItem m_cmiRealDeviceBlinkStart;

        /// <summary> context menu item 'blink stop' </summary>
        private MenuItem m_cmiRealDeviceBlinkStop;

        /// <summary> context menu item 'edit' </summary>
        private MenuItem m_cmiRealDeviceEdit;

        /// <summary> context menu item 'delete' </summary>
        private MenuItem m_cmiRealDeviceDelete;

        /// <summary> control state of multi assignments </summary>
        private bool m_fAllowMultiAssign;

        /// <summary> control state of blink start </summary>
        private bool m_fBlinkSelected;

        /// <summary> control state of stop blink start pending </summary>
        private bool m_fStoppingOfBlinkSelectedIsPending;

        /// <summary> control flag of use projected name </summary>
        private bool m_fUseProjectedName;
 
        /// <summary> control gateway blink state </summary>
        private bool m_fBlinkingOfSelectedDaliRealDevicesIsActive;

        #region private enum EnumMediumType
        /// <summary>
        /// defines a medium type 
        /// </summary>
        private enum EnumMediumType
        {
            TP = 0x0,
            PL = 0x1,
            RF = 0x2,
            IP = 0x5
        }
        #endregion

        #region properties
        /// <summary>
        ///  get/set: control assignment of multiple Devices to one real device 
        /// </summary>
        public bool AllowMultiAssign
        {
            get { return m_fAllowMultiAssign; }
            set { SetAllowMultiAssign(value); }
        } // AllowMultiAssign

        /// <summary>
        /// get/set: control state of blink flag 
        /// </summary>
        public bool BlinkSelected
        {
            get { return m_fBlinkSelected; }
            set { SetBlinkSelected(value); }
        } // BlinkSelected

        /// <summary>
        /// get: control state of blink request 
        /// </summary>
        public bool BlinkingOfSelectedDaliRealDevicesIsActive
        {
             get { return m_fBlinkingOfSelectedDaliRealDevicesIsActive; }
        } // BlinkingOfSelectedDaliRealDevicesIsActive

        /// <summary>
        /// get: control state of stop blink request
        /// </summary>
        public bool StoppingOfBlinkSelectedIsPending
        {
            get { return m_fStoppingOfBlinkSelectedIsPending; }
        } // StoppingOfBlinkSelectedIsPending

        /// <summary>
        /// get: control availability of blink request
        /// </summary>
        public bool CanBlinkSelected
        {
            // True whenever the tree has any item, regardless of whether one is selected.
            get { return tvRealDevices.HasItems; }
        } // CanBlinkSelected

        /// <summary>
        /// get/set: flag whether projected names could be used
        /// </summary>
        public bool UseProjectedName
        {
            get { return m_fUseProjectedName; }
            set { SetUseProjectedName(value); }
        } // UseProjectedName
        #endregion

        #region events
        /// <summary>
        /// define selected tree view item changed event
        /// </summary>
        public event EventHandler<SelectedTreeViewItemChangedEventArgs> SelectedTreeViewItemChanged;

        /// <summary>
        /// define debug message event
        /// </summary>
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;
        #endregion

        /// <summary>
        /// initialize a new instance of RealDevicesView.
        /// </summary>
        public RealDevicesView()
        {
            // init user control
            InitializeComponent();

            m_fDisposed                                 = false;
            m_nUpdateCounter                            = 0;
            m_log                                       = null;
            m_gatewayFunctionsDaliSystem                = null;
            m_daliRealDeviceManager                   = null;
            // Placeholder until Init takes the manager's DALI system.
            m_eDaliSystem                               = EnumDaliSystem.Dali1;
            m_fAllowMultiAssign                         = false;
            m_fBlinkSelected                            = false;
            m_fUseProjectedName                         = false;
            m_fBlinkingOfSelectedDaliRealDevicesIsActive = false;
            m_fStoppingOfBlinkSelectedIsPending         = false;
        } // RealDevicesView() 

        #region handling of control state 
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or 
        /// resetting unmanaged resources. 
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        } // Dispose()

        /// <summary>
        /// Disposes managed resources.
        /// </summary>
        /// <param name="_fDisposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool _fDisposing)
        {
            // Repeated Dispose calls do nothing after the first.
            if (m_fDisposed)
                return;

            // Handlers are removed only on an explicit Dispose. This reaches
            // m_gatewayFunctionsDaliSystem, which Init sets.
            if (_fDisposing)
                UnregisterEventHandler();

            m_fDisposed = true;
        } // Dispose()

        /// <summary>
        /// add 1 to update counter
        /// </summary>
        public void BeginUpdate()
        {
            // The lock object is static, so all instances serialize on it, while the counter
            // itself is per instance.
            lock (m_lockObject)
            {
                m_nUpdateCounter++;
            } // lock
        } // BeginUpdate()

        /// <summary>
        /// determine whether update counter > 0 
        /// </summary>
        public bool IsUpdating()
        {
            bool fIsUpating = false;
            lock (m_lockObject)
            {
                fIsUpating = (m_nUpdateCounter > 0);
            } // lock
            return fIsUpating;
        } // IsUpdating()

        /// <summary>
        /// if update counter > 0 substract 1 to update counter  
        /// </summary>
        public void EndUpdate()
        {
            // EndUpdate at zero has no effect, so the counter never goes below zero.
            if (!IsUpdating())
                return;

            lock (m_lockObject)
            {
                m_nUpdateCounter--;
            } // lock
        } // EndUpdate()
        #endregion

        #region initialization
        /// <summary>
        /// do initialization 
        /// </summary>
        /// <param name="_log">
        /// log instance
        /// </param>
        /// <param name="_deviceCommunication">
        /// device communication instance 
        /// </param>
        /// <param name="_daliRealDeviceManager">
        /// real DALI device manager
        /// </param>
        public void Init(ILogger _log, IDeviceCommunication _deviceCommunication, IDaliRealDeviceManager _daliRealDeviceManager)
        {
            // check arguments
            if (_log == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_log"));
            if (_deviceCommunication == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_deviceCommunication"));
            if (_daliRealDeviceManager == null)
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealDeviceManager"));

            m_log = _log;
            m_daliRealDeviceManager = _daliRealDeviceManager;
            // Replaces the Dali1 default from the constructor; the gateway function set below
            // depends on it.
            m_eDaliSystem = m_daliRealDeviceManager.DaliSystem;

            IGatewayFunctions gatewayFunctions = _deviceCommunication.GatewayFunctions;
            // The gateway functions are picked for the manager's DALI system, so the manager must
            // be stored first.
            m_gatewayFunctionsDaliSystem = gatewayFunctions.GetDaliSystem(m_eDaliSystem);

            // Runs last, because RegisterEventHandler subscribes to m_gatewayFunctionsDaliSystem.
            InitControls();
        } // Init()

        /// <summary>
        /// do init controls 
        /// </summary>
        private void InitControls()
        {
            InitTreeViewContextMenu();
            RegisterEventHandler();
        } // InitControls()

        /// <summary>
        /// do init contect menu for tree view item 
        /// </summary>
        private void InitTreeViewContextMenu()
        {
            // Every MenuItem in the resource must carry one of the six names handled below; any
            // other name throws. Non-MenuItem entries such as separators are skipped.
            m_cmTviDevices = FindResource("cmTviRealDevices") as ContextMenu;
            foreach (object oItem in m_cmTviDevices.Items)
            {
                MenuItem menuItem = oItem as MenuItem;
                if (menuItem == null)
                    continue;

                if (menuItem.Name.Equals("cmiRealDeviceOn"))
                {
                    m_cmiRealDeviceOn = menuItem;
                    m_cmiRealDeviceOn.Click += new RoutedEventHandler(OnMenuItemRealDeviceOn_Click);
                } // if
                else if (menuItem.Name.Equals("cmiRealDeviceOff"))
                {
                    m_cmiRealDeviceOff = menuItem;
                    m_cmiRealDeviceOff.Click += new RoutedEventHandler(OnMenuItemRealDeviceOff_Click);
                } // else if
                else if (menuItem.Name.Equals("cmiRealDeviceBlinkStart"))
                {
                    m_cmiRealDeviceBlinkStart = menuItem;
                    m_cmiRealDeviceBlinkStart.Click += new RoutedEventHandler(OnMenuItemRealDeviceBlinkStart_Click);
                } // else if
                else if (menuItem.Name.Equals("cmiRealDeviceBlinkStop"))
                {
                    m_cmiRealDeviceBlinkStop = menuItem;
                    m_cmiRealDeviceBlinkStop.Click += new RoutedEventHandler(OnMenuItemRealDeviceBlinkStop_Click);
                } // else if
                else if (menuItem.Name.Equals("cmiRealDeviceEdit"))
                {
                    m_cmiRealDeviceEdit = menuItem;
                    m_cmiRealDeviceEdit.Click += new RoutedEventHandler(OnMenuItemRealDeviceEdit_Click);
                } // else if
                else if (menuItem.Name.Equals("cmiRealDeviceDelete"))
                {
                    m_cmiRealDeviceDelete = menuItem;
                    m_cmiRealDeviceDelete.Click += new RoutedEventHandler(OnMenuItemRealDeviceDelete_Click);
                } // else if
                else
                {
                    // Unknown menu item names abort Init instead of leaving an item without a
                    // handler.
                    throw new ResourceReferenceKeyNotFoundException("Resource reference key not found. [Key '{0}' not handled]", menuItem.Name);
                } // else
            } // foreach
        } // InitTreeViewContextMenu()
#endregion

        #region event handling section 
        /// <summary>
        /// register event handlers
        /// </summary>
        private void RegisterEventHandler()
        {
            // important: first call unregister, if register is called twice
            UnregisterEventHandler();
            
            tvRealDevices.SelectedItemChanged                 += new EventHandler<RoutedPropertyChangedEventArgs<object>>(OnTvDevices_SelectedItemChanged);
            tvRealDevices.SelectionChanged                    += new EventHandler<RoutedPropertyChangedEventArgs<object>>(OnTvDevices_SelectionChanged);

            // m_gatewayFunctionsDaliSystem must be set before this point; Init does so before
            // InitControls.
            m_gatewayFunctionsDaliSystem.FunctionCallIsActiveChanged    += new EventHandler<FunctionCallIsActiveChangedEventArgs>(OnGatewayFunctionsDaliSystem_FunctionCallIsActiveChanged);
            m_gatewayFunctionsDaliSystem.FunctionSequenceIsActiveChanged += new EventHandler<FunctionSequenceIsActiveChangedEventArgs>(OnGatewayFunctionsDaliSystem_FunctionSequenceIsActiveChanged);
        } // RegisterEventHandler()

        /// <summary>
        /// remove event handlers
        /// </summary>
        private void UnregisterEventHandler()
        {
            // Removing a handler that was never added has no effect, which lets
            // RegisterEventHandler call this first without double subscriptions.
            tvRealDevices.SelectedItemChanged                 -= new EventHandler<RoutedPropertyChangedEventArgs<object>>(OnTvDevices_SelectedItemChanged);
            tvRealDevices.SelectionChanged                    -= new EventHandler<RoutedPropertyChangedEventArgs<object>>(OnTvDevices_SelectionChanged);

            m_gatewayFunctionsDaliSystem.FunctionCallIsActiveChanged    -= new EventHandler<FunctionCallIsActiveChangedEventArgs>(OnGatewayFunctionsDaliSystem_FunctionCallIsActiveChanged);
            m_gatewayFunctionsDaliSystem.FunctionSequenceIsActiveChanged -= new EventHandler<FunctionSequenceIsActiveChangedEventArgs>(OnGatewayFunctionsDaliSystem_FunctionSequenceIsActiveChanged);
        } // UnregisterEventHandler()
        #endregion

        #region View handling 
        /// <summary>
        /// hide view
        /// </summary>
        public void Hide()
        {
            this.Visibility = System.Windows.Visibility.Collapsed;
        } // Hide
        
        /// <summary>
        /// show view
        /// </summary>
        public void Show()
        {
            this.Visibility = System.Windows.Visibility.Visible;
        } // Show()

        /// <summary>
        /// create a new instance of TreeListViewItem 
        /// </summary>
        /// <param name="_nNumber">number as integer</param>
        /// <param name="_sName">name as string</param>
        /// <param name="_sTagMultiAssigned">tag multiple assigned</param>
        /// <param name="_sShortAddress">short address as string</param>
        /// <param name="_sType">gear type list as string</param>
        /// <param name="_sTypeToolTip">gear type list tool tip as string</param>
        /// <param name="_realDaliDevice">real DALI device to show</param>
        private TreeListViewItem CreateTreeViewItemDevice(uint _nNumber, string _sName, string _sTagMultiAssigned, string _sShortAddress, string _sType, string _sTypeToolTip, IDaliRealDevice _realDaliDevice)
        {
            TreeListViewItem tvi = new TreeListViewItem();
            // The TreeElementTag is what every lookup from item to device relies on.
            object oTag = new TreeElementTag(EnumTreeElementType.tetDaliRealDevice, _realDaliDevice);

            ImageSource imgNodeImage = HelperViews.GetImageForDaliRealDevice(_realDaliDevice);
            bool fBlink = HasBlinkingOfRealDaliDeviceToBeActive(_realDaliDevice);
            string sNumber = Convert.ToString(_nNumber);
            // A device without a valid short address shows "----" whatever text was passed in.
            string sShortAddress = (_realDaliDevice.ShortAddress == DaliConst.bETS_SHORT_ADDRESS_INVALID)
                ? "----"
                : _sShortAddress;            
            bool fDoRotate = false;
            // fDoRotate is filled by the helper and passed on to the header together with the
            // state image.
            Viewbox vb = HelperViews.GetViewboxFromDeviceStates(this, _realDaliDevice.State, _realDaliDevice.CommissioningState, out fDoRotate);

            ComparableDaliRealDevice comparableRealDaliDevice = new ComparableDaliRealDevice(_realDaliDevice, UseProjectedName);

            IComparableCustomTreeViewItemObject itemLvTreeView = CreateCustomTreeViewItemObject(imgNodeImage, _sName, true, _sTagMultiAssigned, fBlink, sShortAddress, _sType, _sTypeToolTip, vb, fDoRotate, sNumber, comparableRealDaliDevice, _realDaliDevice);
            // Lets inline edits of the name reach the manager through
            // OnCustomTreeViewItemObject_PropertyChanged.
            itemLvTreeView.PropertyChanged += new PropertyChangedEventHandler(OnCustomTreeViewItemObject_PropertyChanged);
            tvi.Header = itemLvTreeView;
           
            tvi.Tag = oTag;
            // One ContextMenu instance is shared by all items, which is why the clicked item
            // travels in each menu item's Tag.
            tvi.ContextMenu = m_cmTviDevices;
            tvi.ContextMenuOpening += new ContextMenuEventHandler(OnCmTreeViewItem_ContextMenuOpening);
            tvi.ContextMenuClosing += new ContextMenuEventHandler(OnCmTreeViewItem_ContextMenuClosing);
            tvi.MouseMove += new MouseEventHandler(OnTviDevice_MouseMove);
            tvi.GiveFeedback += new GiveFeedbackEventHandler(OnTviDevice_GiveFeedback);
            tvi.MouseDoubleClick += new MouseButtonEventHandler(OnTviDevice_MouseDoubleClick);

            return tvi;
        } // CreateTreeViewItemDevice()

        /// <summary>
        /// handle has blinking of DALI device request
        /// </summary>
        /// <param name="_realDaliDevice">
        /// real DALI device
        /// </param>
        private bool HasBlinkingOfRealDaliDeviceToBeActive(IDaliRealDevice _realDaliDevice)
        {
            // An item blinks only when its device is selected and either blink mode is on or the
            // gateway reports blinking active.
            return (_realDaliDevice.IsSelected && (m_fBlinkSelected || m_fBlinkingOfSelectedDaliRealDevicesIsActive));
        } // HasBlinkingOfRealDaliDeviceToBeActive()

        /// <summary>
        /// handle custom tree view item object property changed
        /// </summary>
        /// <param name="sender">
        /// object of sender
        /// </param>
        /// <param name="e">
        /// object of property changed event arguemnts
        /// </param>
        void OnCustomTreeViewItemObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ICustomTreeViewItemObject customTreeViewItemObject = sender as ICustomTreeViewItemObject;

            // if name have changed 
            if (e.PropertyName == "NodeText")
            {
                // prepare and check name
                string sNewName = customTreeViewItemObject.NodeText;
                // Only headers tagged with a real device are renamed; other headers keep the typed
                // text as it is.
                IDaliRealDevice realDaliDevice = (customTreeViewItemObject.Tag as IDaliRealDevice);
                if (realDaliDevice != null)
                {
                    // The manager may return a different name than the one typed in. Writing that
                    // name back raises this handler again with the returned name.
                    string sNewNameRes = m_daliRealDeviceManager.RenameDaliRealDevice(realDaliDevice, sNewName);
                    if (sNewNameRes != sNewName)
                        customTreeViewItemObject.NodeText = sNewNameRes;
                } // if
            } // if
        } // OnCustomTreeViewItemObject_PropertyChanged()
        
        /// <summary>
        /// handle mouse double click event on tree view item for real DALI device
        /// </summary>
        /// <param name="sender">
        /// object of sender
        /// </param>
        /// <param name="e">
        /// object of mouse button event arguments
        /// </param>
        private void OnTviDevice_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            TreeListViewItem tvi = sender as TreeListViewItem;
            if (tvi == null)
                return;

            IsTreeViewItemTypeDaliRealDevice(tvi);
        } // OnTviDevice_MouseDoubleClick()

        /// <summary>
        /// handle give feedback event on tree view item for real DALI device
        /// </summary>
        /// <param name="sender">
        /// object of sender
        /// </param>
        /// <param name="e">
        /// object of give feedback event arguments
        /// </param>
        private void OnTviDevice_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // these three lines of code prevent the copy cursor from appearing during drag and drop
            base.OnGiveFeedback(e);
            // When the target does not offer Copy, the No cursor is shown and the default cursor
            // is suppressed by marking the event handled.
            if (e.Effects == DragDropEffects.None || e.Effects.HasFlag(DragDropEffects.Copy) == false)
            {
                Mouse.SetCursor(Cursors.No);
                e.Handled = true;
            } // if
        } // OnTviDevice_GiveFeedback()

        /// <summary>
        /// handle mouse move on tree view item for real DALI device 
        /// </summary>
        /// <param name="sender">
        /// object of sender
        /// </param>
        /// <param name="e">
        /// object of mouse event arguments
        /// </param>
        private void OnTviDevice_MouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(e);

            TreeListViewItem tvi = sender as TreeListViewItem;
            if (tvi == null)
                return;

            // No drag is started while a name is being edited, so text selection with the mouse
            // keeps working. Only top-level items are checked, which is where DoReadRealDevices
            // puts every device.
            if (IsAnyTreeListViewItemInEditMode())
                return;

            // Any mouse move with the left button held starts a drag; there is no minimum
            // distance.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                IDaliRealDevice daliRealDeviceTvi = GetDaliRealDeviceFromTreeListViewItem(tvi);

                // Stays false when the selection is not empty and the item under the mouse has no
                // real device; the selection is then dragged as it is.
                bool fSelectActualDaliRealDevice = false;
                List<IDaliRealDevice> liDaliRealDevices = new List<IDaliRealDevice>();

                // get all selected DALI devices, if multiselect is used 
                if (GetDevicesFromTreeView(ref liDaliRealDevices, true, null, null) > 0)
                {
                    // if there exists a DALI device for the selected tree view item 
                    if (daliRealDeviceTvi != null)
                    {
                        // if the DALI device for the selected tree view item is not in the list of selected DALI devices
                        fSelectActualDaliRealDevice = (!liDaliRealDevices.Contains(daliRealDeviceTvi));
                    } // if
                } // if
                // no DALI device selected (multi- or single select)
                else
                {
                    // therefore enforce select actual DALI device
                    fSelectActualDaliRealDevice = true;
                } // else

                // DALI device of seleceted tree view item must explicitly be handled, if list of selected DALI devices is empty or 
                // the DALI device for the selected tree view item is not in the list of selected DALI devices 
                if (fSelectActualDaliRealDevice && daliRealDeviceTvi != null)
                {
                    // create list with only one DALI real device
                    liDaliRealDevices.Clear();
                    liDaliRealDevices.Add(daliRealDeviceTvi);
                } // if

                AssignData assignRealData = new AssignData(liDaliRealDevices);
                DataObject dragData = new DataObject(typeof(AssignData), assignRealData);
                // DoDragDrop blocks until the drop ends. Copy is offered besides Move so that
                // OnTviDevice_GiveFeedback can tell the targets that accept a copy.
                DragDrop.DoDragDrop(tvi, dragData, DragDropEffects.Move | DragDropEffects.Copy);
            } // if
        } // OnTviDevice_MouseMove()

        /// <summary>
        /// handle if any tree view item is in edit mode  
        /// </summary>
        private bool IsAnyTreeListViewItemInEditMode()
        {
            bool fIsAnyTreeListViewItemInEditMode = false;

            foreach (TreeListViewItem tvi in tvRealDevices.Items)
            {
                if (tvi.Header == null)
                    continue;

                // Every header built by CreateTreeViewItemDevice is an ICustomTreeViewItemObject.
                if ((tvi.Header as ICustomTreeViewItemObject).IsEditModeActiveNodeText)
                {
                    fIsAnyTreeListViewItemInEditMode = true;
                    break;
                } // if
            } // foreach

            return fIsAnyTreeListViewItemInEditMode;
        } // IsAnyTreeListViewItemInEditMode()

        /// <summary>
        /// get all real DALI devices from tree view
        /// </summary>
        /// <param name="_liDevices">
        /// a list of devices to get DALI devices into. The list is cleared first.
        /// </param>
        /// <param name="_fnIsSelected">
        /// single select flag to limited information to get
        /// </param>
        /// <param name="_enState">
        /// device state to limited information to get
        /// </param>
        /// <param name="_enCommissioningState">
        /// device commissioning state to limited information to get
        /// </param>
        /// <returns>
        /// number of DALI devices added to the list of DALI devices
        /// </returns>
        public int GetDevicesFromTreeView(ref List<IDaliRealDevice> _liDevices, bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            int nAdded = 0;

            // _liDevices is passed by ref so that a null list can be replaced and the caller
            // receives the new instance. Existing content is always discarded.
            if (_liDevices == null)
                _liDevices = new List<IDaliRealDevice>();
            _liDevices.Clear();

            // Each top-level item is searched with all its descendants. Which device counts as a
            // match is decided by the manager, with a null filter meaning no restriction.
            foreach (TreeListViewItem tvi in tvRealDevices.Items)
            {
                nAdded += GetDevicesFromTreeViewItem(tvi, ref _liDevices, _fnIsSelected, _enState, _enCommissioningState);
            } // foreach

            return nAdded;
        } // GetDevicesFromTreeView()

        /// <summary>
        /// get all real DALI devices from a tree view item (is called recursive)
        /// </summary>
        /// <param name="_tvi">
        /// the actual selected tree view item
        /// </param>
        /// <param name="_liDevices">
        /// the list to get the DALI devices into
        /// </param>
        /// <param name="_fnIsSelected">
        /// single select flag to limited information to get
        /// </param>
        /// <param name="_enState">
        /// device state to limited information to get
        /// </param>
        /// <param name="_enCommissioningState">
        /// device commissioning state to limited information to get
        /// </param>
        /// <returns>
        /// number of added DALI devices (for call summary)
        /// </returns>
        private int GetDevicesFromTreeViewItem(TreeListViewItem _tvi, ref List<IDaliRealDevice> _liDevices, bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            int nAdded = 0;

            // Items without a real device in their Tag add nothing themselves, but their children
            // are still searched.
            if (IsTreeViewItemTypeDaliRealDevice(_tvi))
            {
                IDaliRealDevice daliRealDevice = ((_tvi.Tag as TreeElementTag).Device as IDaliRealDevice);
                if (daliRealDevice != null)
                {
                    if (m_daliRealDeviceManager.IsMatchDaliDevice(daliRealDevice, _fnIsSelected, _enState, _enCommissioningState))
                    {
                        _liDevices.Add(daliRealDevice);
                        nAdded++;
                    } // if
                } // if
            } // if
            // Depth-first, so the list keeps the tree's visual order.
            foreach (TreeListViewItem tvi in _tvi.Items)
            {
                nAdded += GetDevicesFromTreeViewItem(tvi, ref _liDevices, _fnIsSelected, _enState, _enCommissioningState);
            } // foreach

            return nAdded;
        } // GetDevicesFromTreeViewItem()

        /// <summary>
        /// select all DALI devices in tree view
        /// </summary>
        public void SelectAllDevices()
        {
            bool fIsAnyTreeListViewItemSelectionStateChanged = false;

            foreach (TreeListViewItem tvi in tvRealDevices.Items)
            {
                // Selection events are suppressed per item, so that only one
                // SelectedTreeViewItemChanged is raised at the end.
                SelectTreeViewItem(tvi, true, true);
                // Set for every top-level item, so the event fires whenever the tree has at least
                // one item, whether or not a selection actually changed.
                fIsAnyTreeListViewItemSelectionStateChanged = true;
            } // foreach

            // expand all tree view items with set selected tree view item
            ExpandTreeView(tvRealDevices, false);

            // raise selection changed event
            if (fIsAnyTreeListViewItemSelectionStateChanged)
                FireEventSelectedTreeViewItemChanged(null);
        } // SelectAllDevices()

        /// <summary>
        /// enable controls of view dependent on state of control interface
        /// </summary>
        /// <param name="_fIsEnabled">
        /// flag to determine if control interface is enabled
        /// </param>
        public void Enabled(bool _fIsEnabled)
        {
            this.IsEnabled = _fIsEnabled;

            EnableTreeView(_fIsEnabled);
        } // Enabled()
        
        /// <summary>
        /// enable/disable tree view 
        /// </summary>
        /// <param name="_fIsEnabled">
        /// flag to determine if tree view is disabled
        /// </param>
        private void EnableTreeView(bool _fIsEnabled)
        {
            tvRealDevices.IsEnabled = _fIsEnabled;
        } // EnableTreeView()

        /// <summary>
        /// expand if selected tree view items (recursive call) 
        /// </summary>
        /// <param name="_tv">
        /// the tree view from where the sub items are expanded 
        /// </param>
        /// <param name="_fOnlyIfSelected">
        /// expand only if selected item was found
        /// </param>
        private void ExpandTreeView(TreeListView _tv, bool _fOnlyIfSelected = false)
        {
            foreach (TreeListViewItem item in _tv.Items)
            {
                ExpandTreeViewItem(item, _fOnlyIfSelected);
            } // foreach
        } // ExpandTreeView()

        /// <summary>
        /// expand if item have is selected (recursive call)
        /// </summary>
        /// <param name="_tvi">
        /// the actual tree view item 
        /// </param>
        /// <param name="_fOnlyIfSelected">
        /// expand only if selected item was found
        /// </param>
        /// <returns>
        /// state of expand (is expanded/is not expanded)
        /// </returns>
        private bool ExpandTreeViewItem(TreeListViewItem _tvi, bool _fOnlyIfSelected = false)
        {
            // Starts expanded. With _fOnlyIfSelected an unselected item is collapsed unless one of
            // its descendants ends up expanded.
            bool fIsExpanded = true;

            if (_fOnlyIfSelected && !_tvi.IsItemSelected)
                fIsExpanded = false;

            foreach (TreeListViewItem item in _tvi.Items)
            {
                // The recursion runs for every child even after one returned true, so the whole
                // subtree gets its IsExpanded set.
                if (ExpandTreeViewItem(item, _fOnlyIfSelected))
                {
                    if (!fIsExpanded)
                        fIsExpanded = true;
                } // if
            } // foreach

            // Written after the children, so a parent's state reflects the result of its subtree.
            _tvi.IsExpanded = fIsExpanded;

            return fIsExpanded;
        } // ExpandTreeViewItem()

        /// <summary>
        /// get tree view item for the real DALI device
        /// </summary>
        /// <param name="_items">
        /// tree view items to search in
        /// </param>
        /// <param name="_realDevice">
        /// the real DALI device to search for
        /// </param>
        /// <returns>
        /// the found tree view item containing the real DALI device, otherwise null
        /// </returns>
        private TreeListViewItem GetTreeViewItemFromDevice(ItemCollection _items, IDaliRealDevice _realDevice)
        {
            TreeListViewItem tviFound = null;

            foreach (TreeListViewItem tvi in _items)
            {
                TreeElementTag te = tvi.Tag as TreeElementTag;
                if (te != null)
                {
                    if (te.Device != null)
                    {
                        // Matching is by ID, not by reference, so a different instance of the same
                        // device finds its item. The first match in depth-first order is returned.
                        if (te.Device.ID == _realDevice.ID)
                            return tvi;
                    } // if
                } // if

                // Children are searched only when the item itself does not match; a non-null
                // result ends the loop.
                tviFound = GetTreeViewItemFromDevice(tvi.Items, _realDevice);
                if (tviFound != null)
                    break;
            } // foreach

            return tviFound;
        } // GetTreeViewItemFromDevice()

        /// <summary>
        /// get IsSelected-state from object of class IDaliBaseDevice of the corrsponding tree view item  
        /// </summary>
        /// <param name="_tvi">
        /// the tree view item to handle
        /// </param>
        /// <returns>
        /// the flag 'is selected state
        /// </returns>
        private bool GetIsSelectedFromCorrespondigDevice(TreeListViewItem _tvi)
        {
            bool fIsSelected = false;

            if (_tvi != null)
            {
                TreeElementTag te = _tvi.Tag as TreeElementTag;
                if (te != null && te.Device != null)
                    fIsSelected = GetIsSelectedFromDevice(te.Device);
            } // if

            return fIsSelected;
        } // GetIsSelectedFromCorrespondigDevice()

        /// <summary>
        /// get IsSelected-state from object of class IDaliBaseDevice 
        /// </summary>
        /// <param name="_baseDevice">
        /// the tree view item to handle
        /// </param>
        /// <returns>
        /// the flag 'is selected state
        /// </returns>
        private bool GetIsSelectedFromDevice(IDaliBaseDevice _baseDevice)
        {
            return _baseDevice.IsSelected;
        } // GetIsSelectedFromDevice()

        /// <summary>
        /// set IsSelected-state of object of class IDaliBaseDevice of the corrsponding tree view item  
        /// </summary>
        /// <param name="_tvi">
        /// the tree view item to handle
        /// </param>
        private void SetIsSelectedOfCorrespondigDevice(TreeListViewItem _tvi)
        {
            if (_tvi == null)
                return;

            TreeElementTag te = _tvi.Tag as TreeElementTag;
            if (te != null && te.Device != null)
                SetIsSelectedOfDevice(te.Device, _tvi.IsItemSelected);
        } // SetIsSelectedOfCorrespondigDevice()

        /// <summary>
        /// set IsSelected-state of object of class IDaliBaseDevice 
        /// </summary>
        /// <param name="_baseDevice">
        /// the base device to handle
        /// </param>
        /// <param name="_fIsSlected">
        /// flag 'is selected' to handle
        /// </param>
        private void SetIsSelectedOfDevice(IDaliBaseDevice _baseDevice, bool _fIsSlected)
        {
            _baseDevice.IsSelected = _fIsSlected;
        } // SetIsSelectedOfDevice()

        /// <summary>
        /// check if any more tree view items in tree is selected
        /// </summary>
        /// <param name="_tvi">
        /// the tree view item to check
        /// </param>
        /// <returns>
        /// more the one tree view item selected
        /// </returns>
        private bool AreMultipleTreeViewItemsSelected(TreeListViewItem _tvi)
        {
            if (!IsTreeViewItemTypeDaliRealDevice(_tvi))
                return false;

            bool fAreMultipleTreeViewItemsSelected = false;
            if (_tvi.IsItemSelected)
            {
                List<IDaliBaseDevice> liDaliBaseDevices = new List<IDaliBaseDevice>();
                // The count comes from the manager's selection, not from the tree's. The two agree
                // because the tree's selection events are mirrored into the devices' IsSelected.
                if (m_daliRealDeviceManager.GetSelectedDaliDevices(ref liDaliBaseDevices) > 1)
                    fAreMultipleTreeViewItemsSelected = true;
            } // if

            return fAreMultipleTreeViewItemsSelected;
        } // AreMultipleTreeViewItemsSelected()

        /// <summary>
        /// check if all selected real DALI devices can be removed
        /// </summary>
        /// <param name="_tvi">
        /// the tree view item to check
        /// </param>
        /// <returns>
        /// all selected real DALI devices can be removed
        /// </returns>
        private bool CanRemoveAllSelectedDevicesTreeViewItems(TreeListViewItem _tvi)
        {
            if (!IsTreeViewItemTypeDaliRealDevice(_tvi))
                return false;

            bool fCanRemoveAllSelectedDevicesTreeViewItems = false;
            if (_tvi.IsItemSelected)
            {
                // Asked only when the clicked item is part of the selection; otherwise the result
                // is false.
                fCanRemoveAllSelectedDevicesTreeViewItems = m_daliRealDeviceManager.CanRemoveAllSelectedDaliRealDevices();
            } // if

            return fCanRemoveAllSelectedDevicesTreeViewItems;
        } // CanRemoveAllSelectedDevicesTreeViewItems()


        /// <summary>
        /// get if tree view item is of item type real DALI device 
        /// </summary>
        /// <param name="_tvi">
        /// the tree view item to handle
        /// </param>
        /// <returns>
        /// the tree view item is of item type real DALI device
        /// </returns>
        private static bool IsTreeViewItemTypeDaliRealDevice(TreeListViewItem _tvi)
        {
            bool fIsTreeViewItemTypeDaliRealDevice = false;
            // True only when the Tag is a TreeElementTag whose Device is an IDaliRealDevice.
            if (GetDaliRealDeviceFromTreeListViewItem(_tvi) != null)
                fIsTreeViewItemTypeDaliRealDevice = true;

            return fIsTreeViewItemTypeDaliRealDevice;
        } // IsTreeViewItemTypeDaliRealDevice()

        /// <summary>
        /// get real DALI device from tree view item 
        /// </summary>
        /// <param name="_tvi">
        /// the tree view item to handle
        /// </param>
        /// <returns>
        /// real DALI device or null
        /// </returns>
        private static IDaliRealDevice GetDaliRealDeviceFromTreeListViewItem(TreeListViewItem _tvi)
        {
            if (_tvi == null)
                return null;

            IDaliRealDevice daliRealDevice = null;

            // get tag information from tree view item
            TreeElementTag te = _tvi.Tag as TreeElementTag;
            if (te != null)
            {
                // get DALI device from base class 
                daliRealDevice = (te.Device as IDaliRealDevice);
            } // if

            return daliRealDevice; 
        } // GetDaliRealDeviceFromTreeListViewItem()

        /// <summary>
        /// reload devices view 
        /// </summary>
        public void ReloadDevicesView()
        {
            // first remove all items from root
            if (tvRealDevices.HasItems)
                tvRealDevices.Items.Clear();

            // fill root with real DALI devices
            DoReadRealDevices(tvRealDevices);

            // update tree view items
            UpdateTreeViewSelectionStateAndExpand(tvRealDevices);
            // The tree is cleared, refilled from the manager, then every item takes its selection
            // from the device's IsSelected and is expanded. Column widths are recomputed last so
            // that they fit the new content.
            tvRealDevices.RefreshColumnsWidth();
        } // ReloadDevicesView()

        private string CheckAndGetTagMultiAssigned(IDaliRealDevice _realDevice)
        {
            string sTagMultiAssigned = null;
            // For example, a device with two assigned virtual devices gets " *" appended; with
            // zero or one it gets no tag (null).
            if (_realDevice.CountAssignedVirtualDevices > 1)
                sTagMultiAssigned = " *";

            return sTagMultiAssigned;
        } // CheckAndGetTagMultiAssigned()

        private string CreateDisplayDeviceTypes(IDaliRealDevice _realDevice)
        {
            return ComparableDaliRealDevice.CreateDisplayDeviceTypes(_realDevice);
        } // CreateDisplayDeviceTypes()

        private string CreateDisplayDeviceTypesToolTip(IDaliRealDevice _realDevice)
        {
            return DaliHelper.DaliRealDeviceTypesAsString(_realDevice, "DT", ", ", true);
        } // CreateDisplayDeviceTypesToolTip()

        private string CreateDisplayName(IDaliRealDevice _realDevice)
        {
            return ComparableDaliRealDevice.CreateDisplayName(_realDevice, UseProjectedName);
        } // CreateDisplayName()

        private string CreateDisplayShortAddress(IDaliRealDevice _realDevice)
        {
            string sShortAddress = "-";

            // Unassigned devices show "-"; assigned ones show the numeric assigned short address.
            if (_realDevice.IsAssigned)
                sShortAddress = Convert.ToString(_realDevice.AssignedShortAddress);

            return sShortAddress;
        } // CreateDisplayShortAddress()

        /// <summary>
        /// do read real DALI devices and add it to tree view control
        /// </summary>
        /// <param name="_tvReallDevices">
        /// the tree view control to add items to 
        /// </param>
        private void DoReadRealDevices(TreeListView _tvReallDevices)
        {
            // Row numbers are one-based.
            uint nNumber = 1;

            foreach (IDaliRealDevice realDevice in m_daliRealDeviceManager.GetEnumerableOfDaliRealDevicesOrderByName())
            {
                // With multi-assign allowed, every device not assigned to a single DALI device is
                // listed; without it, only unassigned devices are listed. A hidden device is
                // deselected, so the manager's selection never contains a device the tree cannot
                // show.
                if ((m_fAllowMultiAssign && !realDevice.IsAssignedToDaliSingleDevice) || (!m_fAllowMultiAssign && !realDevice.IsAssigned))
                {
                    // create tree view item
                    TreeListViewItem tvi = CreateTreeViewItemDevice(nNumber, CreateDisplayName(realDevice), CheckAndGetTagMultiAssigned(realDevice), CreateDisplayShortAddress(realDevice), CreateDisplayDeviceTypes(realDevice), CreateDisplayDeviceTypesToolTip(realDevice), realDevice);

                    // add it to the list of items
                    _tvReallDevices.Items.Add(tvi);

                    // The number grows only for listed devices. With five devices of which two are
                    // hidden, the rows are numbered 1 to 3 in name order, without gaps.
                    nNumber++;
                } // if
                else if (realDevice.IsSelected)
                {
                    // deselect real DALI device, which is not shown
                    realDevice.IsSelected = false;
                } // else
            } // foreach
        } // DoReadRealDevices()

        /// <summary>
        /// create a new custom tree view item object
        /// </summary>
        private IComparableCustomTreeViewItemObject CreateCustomTreeViewItemObject(ImageSource _imgNodeImage, string _sNodeText, bool _fIsEditableNodeText, string _sOptionalNodeText = null, bool _fNodeImageDoBlink = false, string _sOptionalText1 = null, string _sOptionalText2 = null, string _sOptionalText2ToolTip = null, Viewbox _vbOptionalViewbox = null, bool _fOptionalViewboxDoRotate = false, string _sOptionalNumber = "", IComparable _objectToCompare = null, object _oTag = null)
        {
            return new ComparableCustomTreeViewItemObject(_sOptionalNumber, _imgNodeImage, _fNodeImageDoBlink, _sNodeText, _fIsEditableNodeText, _sOptionalNodeText, _sOptionalText1, _sOptionalText2, _sOptionalText2ToolTip, _vbOptionalViewbox, _fOptionalViewboxDoRotate, _objectToCompare, _oTag);
        } // CreateCustomTreeViewItemObject()


        /// <summary>
        /// update blink state of all tree view items
        /// </summary>
        /// <param name="_eBlink">
        /// enum to determine if blink shall be set or unset
        /// </param>
        private void UpdateBlinkStateOfAllTreeViewItems(EnumBlink _eBlink)
        {
            foreach (TreeListViewItem tvi in tvRealDevices.Items)
            {
                UpdateBlinkStateOfTreeViewItem(tvi, _eBlink);
            } // foreach
        } // UpdateBlinkStateOfAllTreeViewItems()

        /// <summary>
        /// update blink state of selected tree view items
        /// </summary>
        /// <param name="_eBlink">
        /// enum to determine if blink shall be set or unset
        /// </param>
        private void UpdateBlinkStateOfSelectedTreeViewItems(EnumBlink _eBlink)
        {
            // Only items the tree currently has selected are changed; all others keep their blink
            // image.
            foreach (TreeListViewItem tvi in tvRealDevices.SelectedTreeViewItems)
            {
                UpdateBlinkStateOfTreeViewItem(tvi, _eBlink);
            } // foreach
        } // UpdateBlinkStateOfSelectedTreeViewItems()

        /// <summary>
        /// update blink state of tree view item
        /// </summary>
        /// <param name="_tvi">
        /// the tree view item to handle
        /// </param>
        /// <param name="_eBlink">
        /// the desired state of the blink flag
        /// </param>
        private void UpdateBlinkStateOfTreeViewItem(TreeListViewItem _tvi, EnumBlink _eBlink)
        {
            if (_tvi == null)
                return;

            // Headers are ICustomTreeViewItemObject as created in CreateTreeViewItemDevice; items
            // without a header are skipped.
            if (_tvi.Header == null)
                return;

            (_tvi.Header as ICustomTreeViewItemObject).NodeImageDoBlink = (_eBlink == EnumBlink.Start) ? true : false;
        } // UpdateBlinkStateOfTreeViewItem()

        /// <summary>
        /// update tree view item element name and state
        /// </summary>
        /// <param name="_tvi">
        /// the tree view item to update
        /// </param>
        private void UpdateTreeViewItem(TreeListViewItem _tvi)
        {
            if (_tvi == null)
                return;

            UpdateTreeViewItemName(_tvi);
            UpdateTreeViewItemState(_tvi);
        } // UpdateTreeViewItem()

        /// <summary>
        /// update tree view item element name
        /// </summary>
        /// <param name="_tvi">
        /// the tree view item to update
        /// </param>
        private void UpdateTreeViewItemName(TreeListViewItem _tvi)
        {
            // The Tag must be a TreeElementTag, as set by CreateTreeViewItemDevice.
            IDaliRealDevice realDevice = (_tvi.Tag as TreeElementTag).Device as IDaliRealDevice;
            string sName = CreateDisplayName(realDevice);

            // set name of tree view item
            ICustomTreeViewItemObject customTreeViewItemObject = _tvi.Header as ICustomTreeViewItemObject;
            if (customTreeViewItemObject != null)
                customTreeViewItemObject.NodeText = sName;
        } // UpdateTreeViewItemName()

        /// <summary>
        /// handle project information resp. the user changed the projected name
        /// </summary>
        /// <param name="_realDevice">
        /// the changed DALI real device to update
        /// </param>
        public void UpdateTreeViewItemOfDaliRealDevice(IDaliRealDevice _realDevice)
        {
            // Updates name and state image; a device without an item in the tree is ignored.
            TreeListViewItem tvi = GetTreeViewItemFromDevice(tvRealDevices.Items, _realDevice);
            if (tvi != null)
                UpdateTreeViewItem(tvi);
        } // UpdateTreeViewItemOfDaliRealDevice()

        /// <summary>
        /// update tree view item element state and image
        /// </summary>
        /// <param name="_tvi">
        /// the tree view item to update
        /// </param>
        private void UpdateTreeViewItemState(TreeListViewItem _tvi)
        {
            // The Tag must be a TreeElementTag, as set by CreateTreeViewItemDevice.
            IDaliRealDevice realDevice      = (_tvi.Tag as TreeElementTag).Device as IDaliRealDevice;
            // An item whose Tag holds no real device falls back to the fixed state values 0xffff
            // and 0 for the image lookup.
            EnumDaliDeviceState eState      = (EnumDaliDeviceState)     ((realDevice != null) ? (uint) realDevice.State             : 0xffff);
            EnumDaliDeviceCommissioningState eCommissioningState        = (EnumDaliDeviceCommissioningState)((realDevice != null) ? (uint) realDevice.CommissioningState : 0x0000);

            Viewbox vb;
            bool fDoRotate;
            vb = HelperViews.GetViewboxFromDeviceStates(this, eState, eCommissioningState, out fDoRotate);
            ChangeStateImageOfTreeViewItem(_tvi, vb, fDoRotate);
        } // UpdateTreeViewItemState()

        /// <summary>
        /// handle device changed event
        /// </summary>
        /// <param name="_realDevice">
        /// the changed DALI real device to update
        /// </param>
        public void UpdateTreeViewItemStateOfDevice(IDaliRealDevice _realDevice)
        {
            // Only the state image is refreshed; a device without an item in the tree is ignored.
            TreeListViewItem tvi = GetTreeViewItemFromDevice(tvRealDevices.Items, _realDevice);
            if (tvi != null)
                UpdateTreeViewItemState(tvi);
        } // UpdateTreeViewItemStateOfDevice()

        /// <summary>
        /// change the state image of a tree view item 
        /// </summary>
        /// <param name="_tvi">
        /// the tree view item
        /// </param>
        /// <param name="_vbNewState">
        /// view box with new state image
        /// </param>
        private void ChangeStateImageOfTreeViewItem(TreeListViewItem _tvi, Viewbox _vbNewState, bool _fDoRotate = false)
        {
            if (_tvi == null)
                return;

            // set image of tree view item
            ICustomTreeViewItemObject customTreeViewItemObject = _tvi.Header as ICustomTreeViewItemObject;
            if (customTreeViewItemObject != null)
            {
                customTreeViewItemObject.OptionalViewbox = _vbNewState;
                customTreeViewItemObject.OptionalViewboxDoRotate = _fDoRotate;
            } // if
        } // ChangeStateImageOfTreeViewItem()

        /// <summary>
        /// update element selection state of tree view (recursive call)
        /// </summary>
        /// <param name="_tv">
        /// the TreeListView to handle
        /// </param>
        private void UpdateTreeViewSelectionState(TreeListView _tv)
        {
            // Passes null for the expansion, so only the selection state is mirrored and no item
            // is expanded or collapsed.
            UpdateTreeViewSelectionStateAndSetIsExpanded(_tv, null, false);
        } // UpdateTreeViewSelectionState()

        /// <summary>
        /// update element selection state and expand if selected of tree view (recursive call)
        /// </summary>
        /// <param name="_tv">
        /// the TreeListView to handle
        /// </param>
        private void UpdateTreeViewSelectionStateAndExpand(TreeListView _tv, bool _fOnlyIfSelected = false)
        {
            // Forces expansion to true; with _fOnlyIfSelected only selected items and their
            // ancestors stay open.
            UpdateTreeViewSelectionStateAndSetIsExpanded(_tv, true, _fOnlyIfSelected);
        } // UpdateTreeViewSelectionStateAndExpand()

        /// <summary>
        /// update element selection state and setting of expand iem expanded state if selected of tree view (recursive call)
        /// </summary>
        /// <param name="_treeView">
        /// the TreeListView to handle
        /// </param>
        private void UpdateTreeViewSelectionStateAndSetIsExpanded(TreeListView _treeView, bool? _fnIsExpanded, bool _fOnlyIfSelected = false)
        {
            foreach (TreeListViewItem tvi in _treeView.Items)
            {
                UpdateTreeViewItemSelectionStateAndSetIsExpanded(tvi, _fnIsExpanded, _fOnlyIfSelected);
            } // foreach
        } // UpdateTreeViewSelectionStateAndSetIsExpanded()

        /// <summary>
        /// update element selection state and setting of expand iem expanded state if selected of single tree view item (recursive call)
        /// </summary>
        /// <param name="_tvi">
        /// the TreeListViewItem to handle
        /// </param>
        /// <returns>
        /// is item expanded or is not expanded
        /// </returns>
        private bool UpdateTreeViewItemSelectionStateAndSetIsExpanded(TreeListViewItem _tvi, bool? _fnIsExpanded, bool _fOnlyIfSelected = false)
        {
            bool fIsExpanded;

            // De-/select TreeListViewItem
            if (IsTreeViewItemTypeDaliRealDevice(_tvi))
            {
                // get local state information
                bool fSelected = GetIsSelectedFromCorrespondigDevice(_tvi);

                // set local state information
                _tvi.IsItemSelected = fSelected;
            } // if

            // get expand state
            fIsExpanded = _tvi.IsExpanded;

            // null keeps each item's current expansion and only syncs selection. true or false
            // forces it, and with _fOnlyIfSelected an unselected item collapses unless a child
            // stays expanded.
            if (_fnIsExpanded != null)
            {
                // set expand state
                if (fIsExpanded != _fnIsExpanded.Value)
                    fIsExpanded = _fnIsExpanded.Value;

                // override if expand state == expand and option 'expand only selected' and sub items are not selected
                if (_fnIsExpanded.Value && _fOnlyIfSelected && !_tvi.IsItemSelected)
                    fIsExpanded = false;
            } // if

            foreach (TreeListViewItem tvi in _tvi.Items)
            {
                // Children are always visited, without short-circuit, so every descendant gets its
                // selection synced. Any expanded child forces this item open, so the path to it
                // stays visible.
                if (UpdateTreeViewItemSelectionStateAndSetIsExpanded(tvi, _fnIsExpanded, _fOnlyIfSelected))
                {
                    if (!fIsExpanded)
                        fIsExpanded = true;
                } // if
            } // foreach

            // expand item
            _tvi.IsExpanded = fIsExpanded;

            return fIsExpanded;
        } // UpdateTreeViewItemSelectionStateAndSetIsExpanded()

        /// <summary>
        /// set background of tree view item (used by copy 'wole row' fuction) 
        /// </summary>
        /// <param name="_tvi">
        /// current tree view item 
        /// </param>
        /// <param name="_brush">
        /// brush to sett back ground setting
        /// </param>
        private void SetTreeViewItemBackground(TreeListViewItem _tvi, Brush _brush)
        {
            if (_tvi == null)
                return;

            _tvi.Background = _brush;
        } // SetTreeViewItemBackground()

        /// <summary>
        /// set foreground of tree view item (used by copy 'wole row' fuction) 
        /// </summary>
        /// <param name="_tvi">
        /// current tree view item 
        /// </param>
        /// <param name="_brush">
        /// brush to sett back ground setting
        /// </param>
        private void SetTreeViewItemForeground(TreeListViewItem _tvi, Brush _brush)
        {
            if (_tvi == null)
                return;

            _tvi.Foreground = _brush;
        } // SetTreeViewItemForeground()

        /// <summary>
        /// set background of grid (used by copy 'wole row' fuction) 
        /// </summary>
        /// <param name="_grid">
        /// current grid 
        /// </param>
        /// <param name="_brush">
        /// brush to sett back ground setting
        /// </param>
        private void SetGridBackground(Grid _grid, Brush _brush)
        {
            if (_grid == null)
                return;

            foreach (object oItem in _grid.Children)
            {
                // get ui element
                UIElement uiItem = oItem as UIElement;
                // Only TextBlock children get the brush; CheckBox, Image and Viewbox keep their
                // own background.
                if (uiItem.GetType().Equals(typeof(CheckBox)) || uiItem.GetType().Equals(typeof(Image)))
                    continue;

                if (uiItem.GetType().Equals(typeof(TextBlock)))
                    (uiItem as TextBlock).Background = _brush;
                else if (uiItem.GetType().Equals(typeof(Viewbox)))
                    continue;
            } // foreach
        } // SetGridBackground()

        /// <summary>
        /// deselect all tree view items (event selection changed is supressed) 
        /// </summary>
        private void DeselectAllTreeViewItems()
        {
            foreach (TreeListViewItem item in tvRealDevices.Items)
            {
                DeselectTreeViewItems(item);
            } // foreach
        } // DeselectAllTreeViewItems()

        /// <summary>
        /// deselect tree view items (event selection changed is supressed) 
        /// </summary>
        /// <param name="_tvi">
        /// the tree view item to handle
        /// </param>
        private void DeselectTreeViewItems(TreeListViewItem _tvi)
        {
            DeselectTreeViewItem(_tvi);

            foreach (TreeListViewItem item in _tvi.Items)
            {
                DeselectTreeViewItems(item);
            } // foreach
        } // DeselectTreeViewItems()

        /// <summary>
        /// get check state of tree view item 
        /// </summary>
        /// <param name="_tvi">
        /// the tree view item to handle
        /// </param>
        private bool? GetTreeViewItemCheckedState(TreeListViewItem _tvi)
        {
            if (_tvi == null)
                return null;

            return _tvi.IsChecked;
        } // GetTreeViewItemCheckedState()
        #endregion 

        #region handle gateway function call
        /// <summary>
        /// handle gateway function call is active changed
        /// </summary>
        /// <param name="sender">
        /// object of sender
        /// </param>
        /// <param name="e">
        /// object of function call is active changed event arguments
        /// </param>
        void OnGatewayFunctionsDaliSystem_FunctionCallIsActiveChanged(object sender, FunctionCallIsActiveChangedEventArgs e)
        {
            // TaskScheduler should not here be used, otherwise a deadlock could occurs during query of IsEnabled in MenuOpen event  
            if (!this.Dispatcher.CheckAccess()) 
            { 
                // Dispatcher.Invoke runs this handler again on the UI thread and blocks the
                // raising thread until it has finished. The flag below is therefore already
                // updated when the gateway's raise returns, and the return stops the off-thread
                // pass from touching UI state.
                this.Dispatcher.Invoke(new Action<object, FunctionCallIsActiveChangedEventArgs>(OnGatewayFunctionsDaliSystem_FunctionCallIsActiveChanged), sender, e);
                return; 
            }

            switch (e.FunctionType)
            {
            // FunctionType and FunctionId arrive as int, so the enum members are cast for
            // matching. Every other function type or id falls through and changes nothing.
            case (int)EnumGatewayFunctionType.DaliSystemDaliTest:
                switch (e.FunctionId)
                {
                case (int)EnumDaliSystemFunctionIdDaliTest.BlinkSelectedDaliRealDevices:
                    // Only the rising edge of the single call sets the flag. It is cleared only
                    // when the sequence reports inactive in
                    // OnGatewayFunctionsDaliSystem_FunctionSequenceIsActiveChanged, so a call
                    // ending alone does not count as blinking stopped.
                    if (e.IsActive)
                        m_fBlinkingOfSelectedDaliRealDevicesIsActive = true;
                    break;
                } // switch
                break;
            } // switch
        } // OnGatewayFunctionsDaliSystem_FunctionCallIsActiveChanged()

        /// <summary>
        /// handle gateway function sequence is active changed
        /// </summary>
        /// <param name="sender">
        /// object of sender
        /// </param>
        /// <param name="e">
        /// object of function sequence is active changed event arguments
        /// </param>
        void OnGatewayFunctionsDaliSystem_FunctionSequenceIsActiveChanged(object sender, FunctionSequenceIsActiveChangedEventArgs e)
        {
            // TaskScheduler should not here be used, otherwise a deadlock could occurs during query of IsEnabled in MenuOpen event  
            if (!this.Dispatcher.CheckAccess()) 
            { 
                // Same marshalling as for FunctionCallIsActiveChanged: the raising thread waits
                // until the UI-thread pass below is done.
                this.Dispatcher.Invoke(new Action<object, FunctionSequenceIsActiveChangedEventArgs>(OnGatewayFunctionsDaliSystem_FunctionSequenceIsActiveChanged), sender, e);
                return; 
            }

            switch (e.FunctionType)
            {
            case (int)EnumGatewayFunctionType.DaliSystemDaliTest:
                switch (e.FunctionId)
                {
                case (int)EnumDaliSystemFunctionIdDaliTest.BlinkSelectedDaliRealDevices:
                    {
                        // The end of the blink sequence is the only place that clears
                        // m_fBlinkingOfSelectedDaliRealDevicesIsActive. It also switches every
                        // item's blink image off, including items that became unselected
                        // meanwhile.
                        bool fIsActive = e.IsActive;

                        // if blinking of all DALI real devices will be stopped, reset member variable
                        if (!fIsActive)
                            m_fBlinkingOfSelectedDaliRealDevicesIsActive = false;

                        // if sequence of DALI real devices is stopped, refresh all tree view items
                        if (!fIsActive)
                            UpdateBlinkStateOfAllTreeViewItems(EnumBlink.Stop);
                    } // case
                    break;
                } // switch
                break;
            } // switch
        } // OnGatewayFunctionsDaliSystem_FunctionSequenceIsActiveChanged()
        #endregion

        #region handle event for real DALI device selection changed
        /// <summary>
        /// handle the real DALI devices selected item changed
        /// </summary>
        /// <param name="sender">
        /// the object of sender
        /// </param>
        /// <param name="e">
        /// the routed event arguments 
        /// </param>
        void OnTvDevices_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // get sender as tlv
            TreeListView tlv = sender as TreeListView;
            if (tlv == null)
                return;

            // set old selected tree view item to unselected
            if (e.OldValue != null)
            {
                // Both the old and the new item are re-synced from their own IsItemSelected. This
                // keeps each device's IsSelected a mirror of the tree, including under
                // multi-selection.
                TreeListViewItem tvi = e.OldValue as TreeListViewItem;
                if (tvi != null)
                    SetIsSelectedOfCorrespondigDevice(tvi);
            } // if

            // update new 
            if (e.NewValue != null)
            {
                TreeListViewItem tvi = e.NewValue as TreeListViewItem;
                if (tvi != null)
                    SetIsSelectedOfCorrespondigDevice(tvi);
            } // if
        } // OnTvDevices_SelectedItemChanged()

        /// <summary>
        /// handle the real DALI devices selection changed
        /// </summary>
        /// <param name="sender">
        /// the object of sender
        /// </param>
        /// <param name="e">
        /// the routed event arguments 
        /// </param>
        async void OnTvDevices_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // get sender
            TreeListView tlv = sender as TreeListView;
            if (tlv != null)
            {
                // get cousing tree view item 
                TreeListViewItem tvi = e.NewValue as TreeListViewItem;
                if (tvi != null)
                {
                    // In blink mode each new selection restarts blinking for the whole current
                    // selection. The await makes the event below follow the gateway call.
                    if (m_fBlinkSelected)
                        await BlinkSelectedDaliRealDevices(EnumBlink.Start);
                    // Raised for the newly selected item; during BeginUpdate/EndUpdate nesting
                    // FireEventSelectedTreeViewItemChanged suppresses it.
                    FireEventSelectedTreeViewItemChanged(tvi);

                    // set focus 
                    tlv.Focus();
                } // if
            } // if
        } // OnTvDevices_SelectionChanged()

        /// <summary>
        /// fire event for tree view item selection changed event to external handler
        /// </summary>
        /// <param name="_tvi">
        /// tree view item selected
        /// </param>
        private void FireEventSelectedTreeViewItemChanged(TreeListViewItem _tvi)
        {
            // no events are generated in update mode 
            if (IsUpdating())
                return;

            // raise event
            SelectedTreeViewItemChangedEventArgs ea = new SelectedTreeViewItemChangedEventArgs(_tvi);
            // A null item, as raised by SelectAllDevices, stands for a change of several items at
            // once.
            if (SelectedTreeViewItemChanged != null)
                SelectedTreeViewItemChanged(this, ea);
        } // FireEventSelectedTreeViewItemChanged()

        /// <summary>
        /// select tree view item 
        /// </summary>
        /// <param name="_tvi">
        /// the tree view item to selecte
        /// </param>
        /// <param name="_fAllowMultiSelection">
        /// flag 'allow multi selection'
        /// </param>
        /// <param name="_fDontFireEventSelectionChanged">
        /// flag 'don't fire event selection changed' (sometimes needed by tests)
        /// </param>
        private void SelectTreeViewItem(TreeListViewItem _tvi, bool _fAllowMultiSelection, bool _fDontFireEventSelectionChanged = false)
        {
            // The third argument suppresses the selection event and the second keeps existing
            // selections.
            tvRealDevices.Select(_tvi, _fAllowMultiSelection, _fDontFireEventSelectionChanged);
        } // SelectTreeViewItem()

        /// <summary>
        /// deselect tree view item 
        /// </summary>
        /// <param name="_tvi">
        /// the tree view item to deselect
        /// </param>
        /// <param name="_fDontFireEventSelectionChanged">
        /// flag 'don't fire event selection changed' (sometimes needed by tests)
        /// </param>
        private void DeselectTreeViewItem(TreeListViewItem _tvi, bool _fDontFireEventSelectionChanged = false)
        {
            tvRealDevices.Deselect(_tvi, _fDontFireEventSelectionChanged);
        } // DeselectTreeViewItem()
        #endregion 

        #region handling of menu items 
        /// <summary>
        /// handle to close context menu opening event 
        /// </summary>
        /// <param name="sender">
        /// object of sender
        /// </param>
        /// <param name="e">
        /// object of context menu event arguments
        /// </param>
        private void OnCmTreeViewItem_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            // The Tags point to an item only while the menu is open.
            m_cmiRealDeviceOn.Tag = null;
            m_cmiRealDeviceOff.Tag = null;
            m_cmiRealDeviceBlinkStart.Tag = null;
            m_cmiRealDeviceBlinkStop.Tag = null;
            m_cmiRealDeviceEdit.Tag = null;
            m_cmiRealDeviceDelete.Tag = null;
        } // OnCmTreeViewItem_ContextMenuClosing()

        /// <summary>
        /// handle to context menu opening event 
        /// </summary>
        /// <param name="sender">
        /// object of sender
        /// </param>
        /// <param name="e">
        /// object of context menu event arguments
        /// </param>
        private void OnCmTreeViewItem_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Closed first so that the menu opens fresh for the clicked item. Every path sets
            // Handled, so WPF never opens the shared menu on its own. The menu is refused in blink
            // mode, while a gateway call runs, and on items without a real device. A right-click
            // on an unselected item replaces the selection with that single item.
            m_cmTviDevices.IsOpen = false;
            TreeListViewItem tvi = sender as TreeListViewItem;

            // if blink start is active
            if (BlinkSelected)
            {
                // While blink mode is on, a right-click opens no menu.
                e.Handled = true;
                return;
            } // if

            // if gateway is really busy
            if (m_gatewayFunctionsDaliSystem.FunctionCallIsActive)
            {
                // While a gateway call is running, no menu is offered, so no second command can be
                // started.
                e.Handled = true;
                return;
            } // if

            // if tv is null
            if (tvi == null)
            {
                e.Handled = true;
                return;
            } // if

            // if current item is not a real device 
            if (!IsTreeViewItemTypeDaliRealDevice(tvi))
            {
                e.Handled = true;
                return;
            } // if

            // if selected tree view item of context menu (fast) is not selected 
            if (!tvi.IsItemSelected)
            {
                // select it 
                tvRealDevices.Select(tvi, false, false);
            } // if

            // if actual item is selected, are still more than one real device selected ?
            bool fIsMultpleTreeViewItemsSelected = AreMultipleTreeViewItemsSelected(tvi);

            // determine if false or true
            bool fCanRemoveSelectedItems = false;
            GetDeviceFromTreeViewItem(tvi);

            // set tag for each menu item
            m_cmiRealDeviceOn.Tag = tvi;
            // All items share one ContextMenu (see CreateTreeViewItemDevice), so each menu item's
            // Tag carries the item that was clicked. OnCmTreeViewItem_ContextMenuClosing clears
            // the Tags again.
            m_cmiRealDeviceOff.Tag = tvi;
            m_cmiRealDeviceBlinkStart.Tag = tvi;
            m_cmiRealDeviceBlinkStop.Tag = tvi;
            m_cmiRealDeviceEdit.Tag = tvi;
            m_cmiRealDeviceDelete.Tag = tvi;

            // enable/disable menu items
            m_cmiRealDeviceOn.IsEnabled = !fIsMultpleTreeViewItemsSelected;
            m_cmiRealDeviceOn.Visibility = Visibility.Visible;

            // On, Off and Edit each address one device, so they are disabled while more than one
            // device is selected.
            m_cmiRealDeviceOff.IsEnabled = !fIsMultpleTreeViewItemsSelected;
            m_cmiRealDeviceOff.Visibility = Visibility.Visible;

            // Exactly one of Blink start and Blink stop is visible, chosen by whether the gateway
            // reports blinking.
            m_cmiRealDeviceBlinkStart.IsEnabled = !m_fBlinkingOfSelectedDaliRealDevicesIsActive;
            m_cmiRealDeviceBlinkStart.Visibility = (!m_fBlinkingOfSelectedDaliRealDevicesIsActive) ? Visibility.Visible : Visibility.Collapsed;

            m_cmiRealDeviceBlinkStop.IsEnabled = m_fBlinkingOfSelectedDaliRealDevicesIsActive;
            m_cmiRealDeviceBlinkStop.Visibility = (m_fBlinkingOfSelectedDaliRealDevicesIsActive) ? Visibility.Visible : Visibility.Collapsed;

            m_cmiRealDeviceEdit.IsEnabled = !fIsMultpleTreeViewItemsSelected;
            m_cmiRealDeviceEdit.Visibility = Visibility.Visible;

            m_cmiRealDeviceDelete.IsEnabled = fCanRemoveSelectedItems;
            m_cmiRealDeviceDelete.Visibility = Visibility.Collapsed;

            m_cmTviDevices.IsOpen = true;
            e.Handled = true;
        } // OnCmTreeViewItem_ContextMenuOpening()

        /// <summary>
        /// handle to click on real DALI device on menu item
        /// </summary>
        /// <param name="sender">
        /// object of sender
        /// </param>
        /// <param name="e">
        /// object of routed event arguments
        /// </param>
        private void OnMenuItemRealDeviceOn_Click(object sender, RoutedEventArgs e)
        {
            // The command acts only when the device from the menu's Tag is still selected when
            // clicked.
            IDaliRealDevice daliRealDevice = GetDaliRealDeviceFromTreeListViewItem((sender as MenuItem).Tag as TreeListViewItem);

            if ((daliRealDevice != null) && daliRealDevice.IsSelected)
                SwitchDaliRealDevice(daliRealDevice, EnumSwitch.On);
        } // OnMenuItemRealDeviceOn_Click()

        /// <summary>
        /// handle to click on real DALI device off menu item
        /// </summary>
        /// <param name="sender">
        /// object of sender
        /// </param>
        /// <param name="e">
        /// object of routed event arguments
        /// </param>
        private void OnMenuItemRealDeviceOff_Click(object sender, RoutedEventArgs e)
        {
            IDaliRealDevice daliRealDevice = GetDaliRealDeviceFromTreeListViewItem((sender as MenuItem).Tag as TreeListViewItem);

            if ((daliRealDevice != null) && daliRealDevice.IsSelected)
                SwitchDaliRealDevice(daliRealDevice, EnumSwitch.Off);
        } // OnMenuItemRealDeviceOff_Click()

        /// <summary>
        /// handle to click on real DALI device blink start menu item
        /// </summary>
        /// <param name="sender">
        /// object of sender
        /// </param>
        /// <param name="e">
        /// object of routed event arguments
        /// </param>
        private void OnMenuItemRealDeviceBlinkStart_Click(object sender, RoutedEventArgs e)
        {
            IDaliRealDevice daliRealDevice = GetDaliRealDeviceFromTreeListViewItem((sender as MenuItem).Tag as TreeListViewItem);

            // BlinkSelectedDaliRealDevices blinks the whole selection, not just the clicked
            // device.
            if ((daliRealDevice != null) && daliRealDevice.IsSelected)
                BlinkSelectedDaliRealDevices(EnumBlink.Start);
        } // OnMenuItemRealDeviceBlinkStart_Click()

        /// <summary>
        /// handle to click on real DALI device blink stop menu item
        /// </summary>
        /// <param name="sender">
        /// object of sender
        /// </param>
        /// <param name="e">
        /// object of routed event arguments
        /// </param>
        private void OnMenuItemRealDeviceBlinkStop_Click(object sender, RoutedEventArgs e)
        {
            // Stops blinking for all devices, and only if the gateway reports it active.
            StopBlinkingOfAllDaliRealDevicesIfIsActive();
        } // OnMenuItemRealDeviceBlinkStop_Click()

        /// <summary>
        /// handle to click on real DALI device edit menu item
        /// </summary>
        /// <param name="sender">
        /// object of sender
        /// </param>
        /// <param name="e">
        /// object of routed event arguments
        /// </param>
        private void OnMenuItemRealDeviceEdit_Click(object sender, RoutedEventArgs e)
        {
            // Only switches the header into edit mode; the rename itself happens in
            // OnCustomTreeViewItemObject_PropertyChanged once NodeText changes.
            ICustomTreeViewItemObject customTreeViewItemObject = ((sender as MenuItem).Tag as TreeListViewItem).Header as ICustomTreeViewItemObject;
            if (customTreeViewItemObject != null)
                customTreeViewItemObject.IsEditModeActiveNodeText = true;
        } // OnMenuItemRealDeviceEdit_Click()

        /// <summary>
        /// handle to click on real DALI device delete menu item
        /// </summary>
        /// <param name="sender">
        /// object of sender
        /// </param>
        /// <param name="e">
        /// object of routed event arguments
        /// </param>
        private void OnMenuItemRealDeviceDelete_Click(object sender, RoutedEventArgs e)
        {
            IDaliRealDevice daliRealDevice = GetDaliRealDeviceFromTreeListViewItem((sender as MenuItem).Tag as TreeListViewItem);

            if ((daliRealDevice != null) && daliRealDevice.IsSelected)
            {
                // The view is rebuilt only when at least one device was removed. Selected devices
                // that are still assigned stay in the manager.
                if (m_daliRealDeviceManager.RemoveAllSelectedNotAssignedDaliRealDevices() > 0)
                    ReloadDevicesView();
            } // if
        } // OnMenuItemRealDeviceDelete_Click()
        #endregion 

        #region handling of DALI real devices 
        /// <summary>
        /// blink selected DALI real device
        /// </summary>
        /// <param name="_eBlink">
        /// desired value of Blink
        /// </param>
        private async Task BlinkSelectedDaliRealDevices(EnumBlink _eBlink)
        {
            // disable controls of control interface
            EnableUiControls(false);

            // get selected DALI real devices if _eBlink == eBlink.Start
            // at this point it is not guaranteed that any devices is selected
            List<IDaliRealDevice> liDaliRealDevices = null;
            // Stop needs no device list, so the selection is queried for Start only.
            if (_eBlink == EnumBlink.Start)
            {
                liDaliRealDevices = new List<IDaliRealDevice>();
                m_daliRealDeviceManager.GetSelectedDaliRealDevices(ref liDaliRealDevices);
            } // if

            // The list stays null for Stop. Only Start reads the manager's current selection,
            // which may be empty at this point.
            CallGatewayFunctionErrors cgfErrors = await m_gatewayFunctionsDaliSystem.BlinkSelectedDaliRealDevices(liDaliRealDevices, _eBlink);

            // update blink state of all tree view items, 
            // because function "Start" could not selected real DALI devices, or "Stop" will stop all real DALI devices
            UpdateBlinkStateOfAllTreeViewItems(EnumBlink.Stop);

            // if no error occured and blink start is active, update only blink state of tree view items for selected real DALI devices 
            if (!cgfErrors.HasError && _eBlink == EnumBlink.Start)
            {
                // Before this, every item was reset to Stop. Blinking images therefore come back
                // only for the items the tree has selected now, and only when the gateway reported
                // no error. After a failed Start no item shows as blinking.
                UpdateBlinkStateOfSelectedTreeViewItems(_eBlink);
            } // if

            // enable controls of control interface
            EnableUiControls(true);
        } // BlinkSelectedDaliRealDevices()

        /// <summary>
        /// start blinking of all real DALI devices 
        /// </summary>
        public async Task StartBlinkingOfAllDaliRealDevicesIfIsActive()
        {
            // Does nothing unless the gateway reports blinking active.
            if (m_fBlinkingOfSelectedDaliRealDevicesIsActive)
                await BlinkSelectedDaliRealDevices(EnumBlink.Start);
        } // StartBlinkingOfAllDaliRealDevicesIfIsActive()

        /// <summary>
        /// stop blinking of all real DALI devices
        /// </summary>
        public async Task StopBlinkingOfAllDaliRealDevicesIfIsActive()
        {
            // Does nothing unless the gateway reports blinking active, so no stop is sent when
            // nothing blinks.
            if (m_fBlinkingOfSelectedDaliRealDevicesIsActive)
                await BlinkSelectedDaliRealDevices(EnumBlink.Stop);
        } // StopBlinkingOfAllDaliRealDevicesIfIsActive()

        /// <summary>
        /// Switch On oder Off all DALI real devices
        /// </summary>
        /// <param name="_eSwitch">
        /// Desired Switch On oder Off state
        /// </param>
        public async void SwitchAllDaliRealDevices(EnumSwitch _eSwitch)
        {
            // disable controls of control interface
            EnableUiControls(false);

            // Any running blink is stopped and awaited first, so the switch command is sent after
            // it.
            await StopBlinkingOfAllDaliRealDevicesIfIsActive();
            await m_gatewayFunctionsDaliSystem.SwitchAllDaliRealDevices(_eSwitch);

            // enable controls of control interface
            EnableUiControls(true);
        } // SwitchAllDaliRealDevices()

        /// <summary>
        /// Switch On or Off DALI real device 
        /// </summary>
        /// <param name="_daliRealDevice">
        /// the real DALI device to handle
        /// </param>
        /// <param name="_eSwitch">
        /// Desired Switch On oder Off state
        /// </param>
        private async void SwitchDaliRealDevice(IDaliRealDevice _daliRealDevice, EnumSwitch _eSwitch)
        {
            // disable controls of control interface
            EnableUiControls(false);

            // As in SwitchAllDaliRealDevices, blinking of all devices is stopped before the single
            // device is switched.
            await StopBlinkingOfAllDaliRealDevicesIfIsActive();
            await m_gatewayFunctionsDaliSystem.SwitchDaliRealDevice(_daliRealDevice, _eSwitch);

            // enable controls of control interface
            EnableUiControls(true);
        } // SwitchDaliRealDevice()

        /// <summary>
        /// enable controls regards to availablity of gateway function variables
        /// </summary>
        /// <param name="_fIsEnabled">
        /// flag, if true the controls are enables, otherwise disabled
        /// </param>
        private void EnableUiControls(bool _fIsEnabled)
        {
            // Disabling the UserControl disables every child, including the tree and its context
            // menu.
            this.IsEnabled = _fIsEnabled;
        } // EnableUiControls()

        /// <summary>
        /// get real DALI device from tree view item 
        /// </summary>
        /// <param name="_tvi">
        /// the tree view item to handke
        /// </param>
        /// <returns>
        /// the DALI device object from tree view item
        /// </returns>
        private IDaliRealDevice GetDeviceFromTreeViewItem(TreeViewItem _tvi)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

            IDaliRealDevice daliRealDevice = null;

            if (_tvi != null)
            {
                TreeElementTag te = _tvi.Tag as TreeElementTag;
                if (te != null)
                {
                    daliRealDevice = (te.Device as IDaliRealDevice);
                } // if
            } // if

            m_log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);

            return daliRealDevice;
        } // GetDeviceFromTreeViewItem()
        #endregion 

        #region setter 
        /// <summary>
        /// set if it is allwoed, that a DALI device can be assigned to multiple real DALI device
        /// </summary>
        /// <param name="_fAllowMultiAssign">
        /// the desired flag value to be set
        /// </param>
        private void SetAllowMultiAssign(bool _fAllowMultiAssign)
        {
            // The flag changes the filter in DoReadRealDevices, so the view is rebuilt at once.
            // Devices that drop out of the list are deselected during the rebuild.
            m_fAllowMultiAssign = _fAllowMultiAssign;

            // reload controls
            ReloadDevicesView();
        } // SetAllowMultiAssign()

        /// <summary>
        /// async void lets the BlinkSelected property setter start the asynchronous work. The
        /// setter returns before the gateway call completes, so callers that need completion use
        /// SetBlinkSelectedAsync.
        /// </summary>
        private async void SetBlinkSelected(bool _fBlinkSelected)
        {
            await SetBlinkSelectedAsync(_fBlinkSelected);
        }

        /// <summary>
        /// True starts blinking of the currently selected devices and then enters blink mode. False
        /// leaves blink mode and, when the gateway still blinks, stops it.
        /// </summary>
        public async Task SetBlinkSelectedAsync(bool _fBlinkSelected)
        {
            if (_fBlinkSelected)
            {
                // m_fBlinkSelected is set only after the gateway start has been awaited. While the
                // start call runs, BlinkSelected still reads false and selection changes do not
                // trigger a second start.
                await BlinkSelectedDaliRealDevices(EnumBlink.Start);
                m_fBlinkSelected = true;
            } // if
            else if (!_fBlinkSelected)
            {
                // if gateway is in active mode (but maybe not requested, wait until blink is really stopped)
                if (!_fBlinkSelected && BlinkingOfSelectedDaliRealDevicesIsActive && !StoppingOfBlinkSelectedIsPending)
                {
                    // The flag is cleared before awaiting. Selections made during the stop then no
                    // longer restart blinking in OnTvDevices_SelectionChanged.
                    m_fBlinkSelected = false;
                    m_fStoppingOfBlinkSelectedIsPending = true;
                    // StoppingOfBlinkSelectedIsPending is true exactly across this await, and it
                    // is reset after the stop completes.
                    await StopBlinkingOfAllDaliRealDevicesIfIsActive();
                    m_fStoppingOfBlinkSelectedIsPending = false;
                } // if
                else
                {
                    // When the gateway is not blinking, or a stop is already pending, clearing the
                    // local flag is all that is needed.
                    m_fBlinkSelected = false;
                } // else
            } // else
        } // SetBlinkSelectedAsync()

        /// <summary>
        /// set the mode how the real device name shall be set: manully or with from projected group object
        /// </summary>
        /// <param name="_fUseProjectedName">
        /// the value for flag if projected name will be used (true) for name, otherwise the manualy name will be used (false)
        /// </param>
        private void SetUseProjectedName(bool _fUseProjectedName)
        {
            m_fUseProjectedName = _fUseProjectedName;
            // The manager exists only after Init. Before that the flag is kept only locally, where
            // CreateDisplayName reads it.
            if (m_daliRealDeviceManager != null)
                m_daliRealDeviceManager.UseProjectedName = _fUseProjectedName;
        } // SetUseProjectedName()
        #endregion

        #region debug message 
        /// <summary>
        /// raise FireDebugMessageEvent event
        /// </summary>
        /// <param name="e">args for event FireDebugMessageEvent</param>
        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            if (DebugMessageEvent != null)
                DebugMessageEvent(this, e);
        } // FireDebugMessageEvent()

        /// <summary>
        /// handle 'DebugMessage'-event
        /// </summary>
        /// <param name="sender">object that has fired the event</param>
        /// <param name="e">event argumnets</param>
        private void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            ShowDebugMsg(e.Format, e.Obj);
        } // OnDebugMessageEvent()

        /// <summary>
        /// show debug message in UI
        /// </summary>
        /// <param name="_sFormat">format string</param>
        /// <param name="_obj">objects to be formated into format string</param>
        public void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        } // ShowDebugMsg()
        #endregion
    } // class RealDevicesView
} // Dratalix.CS.DaliGwDca.Views
#pragma warning restore IDE1006, CS1587, CS1591
