/*
 * Shows virtual DALI devices in a tree list view: a folder of groups, each holding its real-device
 * containers, and a folder of single devices, with a combo box choosing which folders are built.
 * The constructor binds the shared context menu and the combo box, and Init must follow before the
 * filter changes or any drag, drop or menu action runs. ReloadDevicesView rebuilds the tree from
 * the virtual device manager, then restores each item's selection from its device's IsSelected
 * flag, which the selection handler keeps in step. Each item's Tag carries its device in a
 * TreeElementTag, and its Header renames through the manager. Dropped AssignData goes to the
 * assignment manager.
 */
namespace Dratalix.CS.DaliGwDca.Views
{
    using Dratalix.CS.Controls;
    using Dratalix.CS.DaliGwDca.Events;
    using Dratalix.CS.DaliGwDca.Helper;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    public partial class VirtualDevicesView : UserControl, IIsUpdatable, ICanFireSelectedTreeViewItemChanged
    {
        /// <summary>
        /// Raised with the item that the tree's SelectionChanged reports as new, but not while
        /// IsUpdating is true; changes dropped during an update are not raised later.
        /// </summary>
        public event EventHandler<SelectedTreeViewItemChangedEventArgs> SelectedTreeViewItemChanged;

        /// <summary>
        /// Raised through FireDebugMessageEvent with the arguments handed to it.
        /// </summary>
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        //##################################################################
        //##################################################################
        //##################################################################
        //############################ members #############################
        //##################################################################
        //##################################################################
        //##################################################################

        public ICommand ActionDeAssignRealFromVirtual
        {
            // Holds the command passed to Init and bound to the de-assign menu item; it is null
            // until Init has run.
            get { return m_actionDeAssignRealFromVirtual; }
        }

        /// <summary>
        /// Chooses how real-device container names are built, both for display and for the
        /// comparable objects that order siblings.
        /// </summary>
        public bool UseProjectedName
        {
            get
            {
                return m_fUseProjectedName;
            }
            set
            {
                // Setting goes through SetUseProjectedName so the manager gets the same flag;
                // items already built keep the names and sort keys they were created with until
                // ReloadDevicesView rebuilds them.
                SetUseProjectedName(value);
            }
        }

        //##################################################################
        //##################################################################
        //##################################################################
        //############################# fields #############################
        //##################################################################
        //##################################################################
        //##################################################################

        private static readonly object m_lockObject = new object();

        /// <summary>
        /// Nesting depth of BeginUpdate calls not yet matched by EndUpdate; any value above zero
        /// means updating. It is guarded by m_lockObject, which is static and so shared by every
        /// instance of this view.
        /// </summary>
        private int m_nUpdateCounter = 0;

        /// <summary>
        /// Set by Init; the filter combo box handler writes its debug lines here, so the filter
        /// must not change before Init.
        /// </summary>
        private ILogger m_log;

        /// <summary>
        /// Source of the groups and single devices shown, and target of renames, removals and the
        /// device filter used by GetDevicesFromTreeView; set by Init.
        /// </summary>
        private IDaliVirtualDeviceManager m_daliVirtualDeviceManager;

        /// <summary>
        /// Decides whether dragged real devices may go to a group, single device or container, and
        /// performs the assignment on drop; set by Init.
        /// </summary>
        private IDaliAssignmentManager m_assignmentManager;

        /// <summary>
        /// The one context menu, from resource cmTviVirtualDevices, that every folder and device
        /// item shares; the opening handler reconfigures its entries for the clicked item each
        /// time.
        /// </summary>
        private ContextMenu m_cmTviDevices;

        /// <summary>
        /// The menu item fields are found by name in InitControls. While the menu is open, each
        /// item's Tag holds the clicked TreeListViewItem, which the click handlers read back.
        /// </summary>
        private MenuItem m_cmiItemEdit;

        /// <summary>
        /// Gets no Click handler; Init binds the de-assign command to it instead.
        /// </summary>
        private MenuItem m_cmiItemDeAssign;

        private MenuItem m_cmiItemDelete;

        private MenuItem m_cmiItemDeleteAllNotAssignedRealDeviceContainers;

        private MenuItem m_cmiItemShortAddress;

        /// <summary>
        /// Backing field of UseProjectedName.
        /// </summary>
        private bool m_fUseProjectedName = false;

        private ICommand m_actionDeAssignRealFromVirtual = null;

        //##################################################################
        //##################################################################
        //##################################################################
        //############################ methods #############################
        //##################################################################
        //##################################################################
        //##################################################################

        //##################################################################
        //# CTor ###########################################################
        //##################################################################

        public VirtualDevicesView()
        {
            // Must run first: it creates tvVirtualDevices, cbVirtualDevices and the resources that
            // InitControls looks up.
            InitializeComponent();

            m_nUpdateCounter = 0;

            m_fUseProjectedName = false;

            // Binds the menu items, tree events and filter combo box; it needs no managers, so it
            // can run before Init.
            InitControls();
        }

        //##################################################################
        //# IIsUpdatable ###################################################
        //##################################################################

        public void BeginUpdate()
        {
            // Calls nest: two BeginUpdate calls need two EndUpdate calls before IsUpdating returns
            // false again.
            lock (m_lockObject)
            {
                ++m_nUpdateCounter;
            }
        }

        /// <summary>
        /// Reads the counter under the lock and reports whether at least one BeginUpdate is still
        /// open.
        /// </summary>
        public bool IsUpdating()
        {
            bool fIsUpdating = false;

            lock (m_lockObject)
            {
                fIsUpdating = (m_nUpdateCounter > 0);
            }

            return fIsUpdating;
        }

        public void EndUpdate()
        {
            // Keeps the counter at zero instead of going negative, so surplus EndUpdate calls are
            // ignored; Begin, End, End gives 1, 0, 0.
            if (!IsUpdating())
            {
                return;
            }

            lock (m_lockObject)
            {
                --m_nUpdateCounter;
            }
        }

        //##################################################################
        //# 
        //##################################################################

        public void Init(ILogger _log, IDaliVirtualDeviceManager _daliVirtualDeviceManager,
            IDaliAssignmentManager _assignmentManager, ICommand _actionDeAssignRealFromVirtual)
        {
            // All four arguments are required; each null one throws ArgumentNullException before
            // any field is touched.
            if(_log == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            }

            if(_daliVirtualDeviceManager == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliVirtualDeviceManager)));
            }

            if(_assignmentManager == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_assignmentManager)));
            }

            if(_actionDeAssignRealFromVirtual == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_actionDeAssignRealFromVirtual)));
            }

            // Only a DeAssignRealFromVirtualAction is accepted; any other ICommand implementation
            // throws ArgumentException.
            if(!(_actionDeAssignRealFromVirtual is DeAssignRealFromVirtualAction))
            {
                throw new ArgumentException(String.Format("Argument is not valid. ['{0}' has invalid content!]", nameof(_actionDeAssignRealFromVirtual)));
            }

            // The de-assign menu item is bound by InitControls in the constructor; if the resource
            // menu lacks it, or the name loop stopped before reaching it, Init fails here.
            if(m_cmiItemDeAssign == null)
            {
                throw new InvalidOperationException(String.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_cmiItemDeAssign)));
            }

            // Fields are assigned only after every check has passed, so a throwing Init leaves
            // earlier values in place.
            m_log = _log;
            m_daliVirtualDeviceManager = _daliVirtualDeviceManager;
            m_assignmentManager = _assignmentManager;

            m_actionDeAssignRealFromVirtual = _actionDeAssignRealFromVirtual;
            // The command is how the de-assign entry acts, since that menu item gets no Click
            // handler.
            m_cmiItemDeAssign.Command = m_actionDeAssignRealFromVirtual;
        }

        //##################################################################
        //# 
        //##################################################################

        private void InitControls()
        {
            // FindResource throws if the key cannot be resolved; a resource that is not a
            // ContextMenu yields null here, and the loop below then throws.
            m_cmTviDevices = FindResource("cmTviVirtualDevices") as ContextMenu;

            // Menu entries are matched by Name, so renaming an entry in the resource unbinds it
            // from its field and handler.
            foreach (object oItem in m_cmTviDevices.Items)
            {
                MenuItem cmi = oItem as MenuItem;

                // Entries that are not MenuItems, such as separators, are skipped without stopping
                // the loop.
                if (cmi == null)
                {
                    continue;
                }

                if ("cmiItemEdit".Equals(cmi.Name))
                {
                    m_cmiItemEdit = cmi;
                    m_cmiItemEdit.Click += OnMenuItemEdit_Click;
                }
                else if ("cmiItemDeAssign".Equals(cmi.Name))
                {
                    m_cmiItemDeAssign = cmi;
                }
                else if ("cmiItemDelete".Equals(cmi.Name))
                {
                    m_cmiItemDelete = cmi;
                    m_cmiItemDelete.Click += OnMenuItemDelete_Click;
                }
                else if ("cmiItemDeleteAllNotAssignedRealDeviceContainers".Equals(cmi.Name))
                {
                    m_cmiItemDeleteAllNotAssignedRealDeviceContainers = cmi;
                    m_cmiItemDeleteAllNotAssignedRealDeviceContainers.Click += OnMenuItemDeleteAllNotAssignedRealDeviceContainers_Click;
                }
                else if ("cmiItemSetShortAddress".Equals(cmi.Name))
                {
                    m_cmiItemShortAddress = cmi;
                    m_cmiItemShortAddress.Click += OnMenuItemShortAddress_Click;
                }
                else
                {
                    // The first MenuItem with an unknown name ends the loop, so entries after it
                    // are never bound; the order inside the resource therefore matters.
                    break;
                }
            }

            // SelectedItemChanged copies item selection into the devices' IsSelected flags, while
            // SelectionChanged raises the outgoing SelectedTreeViewItemChanged event.
            tvVirtualDevices.SelectedItemChanged += OnTvDevices_SelectedItemChanged;
            tvVirtualDevices.SelectionChanged += OnTvDevices_SelectionChanged;

            InitComboBoxVirtualDevices();
        }

        private void InitComboBoxVirtualDevices()
        {
            // Builds three filter entries whose Ids are EnumFilterVirtualDevicesView values cast
            // to int, the same values ReloadDevicesView switches on; DaliSensors gets no entry.
            List<IComboBoxImageItemObject> liCBs = new List<IComboBoxImageItemObject>();

            // The selected-element image is shared by all three entries; only the main image and
            // the text differ.
            ImageSource imageSelectedEles = HelperViews.GetImageForSelectedElement();
            ImageSource imageAll = HelperViews.GetImageForDaliDevicesAndGroups();

            IComboBoxImageItemObject item0 = new ComboBoxImageItemObject((int)EnumFilterVirtualDevicesView.All, imageSelectedEles, imageAll, Properties.Resources.sAll, _tag: null);
            liCBs.Add(item0);

            ImageSource imageDaliGroup = HelperViews.GetImageForDaliGroup();

            IComboBoxImageItemObject item1 = new ComboBoxImageItemObject((int)EnumFilterVirtualDevicesView.DaliGroups, imageSelectedEles, imageDaliGroup, Properties.Resources.sDaliGroups, _tag: null);
            liCBs.Add(item1);

            ImageSource imageDaliSingleDevices = HelperViews.GetImageForDaliSingleDevice();

            IComboBoxImageItemObject item2 = new ComboBoxImageItemObject((int)EnumFilterVirtualDevicesView.DaliSingleDevices, imageSelectedEles, imageDaliSingleDevices, Properties.Resources.sDaliSingleDaliDevices, _tag: null);

            liCBs.Add(item2);

            cbVirtualDevices.ItemsSource = liCBs;

            // Selecting the first entry, All, before the handler is attached keeps construction
            // from calling ReloadDevicesView while the managers and logger are still null. It also
            // leaves the combo box with the selection that ReloadDevicesView relies on.
            cbVirtualDevices.SelectedIndex = 0;

            cbVirtualDevices.SelectionChanged += OnCbVirtualDevices_SelectionChanged;
        }

        //##################################################################
        //# 
        //##################################################################
        public void Hide()
        {
            // Collapsed also takes the control out of layout, unlike Hidden.
            this.Visibility = Visibility.Collapsed;
        }

        public void Show()
        {
            this.Visibility = Visibility.Visible;
        }

        //##################################################################
        //# 
        //##################################################################

        private TreeListViewItem CreateTreeViewItemFolder(String _sName)
        {
            // Folder items carry a tetFolder tag with no device, so every device lookup returns
            // null for them; folders are told apart only by their node text, compared in
            // IsTreeViewItemTypeOfFolder.
            TreeListViewItem tviFolder = new TreeListViewItem
            {
                Tag = new TreeElementTag(EnumTreeElementType.tetFolder)
            };

            ImageSource image = HelperViews.GetImageForFolder();
            // Folder names cannot be edited, which keeps that text match stable.
            bool fIsEditableNodeText = false;

            IComparableCustomTreeViewItemObject oFolder = CreateCustomTreeViewItemObject(image, _sName, fIsEditableNodeText);

            tviFolder.Header = oFolder;
            // Folders share the device context menu; the opening handler hides or disables entries
            // that do not apply.
            tviFolder.ContextMenu = m_cmTviDevices;
            tviFolder.ContextMenuOpening += OnCmTreeViewItem_ContextMenuOpening;
            tviFolder.ContextMenuClosing += OnCmTreeViewItem_ContextMenuClosing;

            return tviFolder;
        }

        /// <summary>
        /// Groups and single devices get different tags, short-address text, type columns, icons,
        /// comparable objects and drop handlers; a device that is neither keeps a null Tag and no
        /// drop handlers.
        /// </summary>
        private TreeListViewItem CreateTreeViewItemVirtualDevice(IDaliVirtualDevice _virtualDevice)
        {
            TreeListViewItem tviDevice = new TreeListViewItem();

            TreeElementTag oTag = null;

            string sShortAddressAsString = null;
            string strDisplayType = null;
            string strDisplayTypeToolTip = null;
            ImageSource image = null;
            IComparable comparableObject = null;

            if (_virtualDevice is IDaliGroup)
            {
                oTag = new TreeElementTag(EnumTreeElementType.tetDaliGroup, _virtualDevice);

                IDaliGroup group = _virtualDevice as IDaliGroup;
                // For a group, the short-address column shows its InstanceNumber.
                sShortAddressAsString = Convert.ToString(group.InstanceNumber);

                strDisplayType = CreateDisplayGroupType(group);
                strDisplayTypeToolTip = CreateDisplayGroupTypeToolTip(group);
                image = HelperViews.GetImageForDaliGroup();
                comparableObject = new ComparableDaliGroup(group);

                // Drag & Drop
                tviDevice.AllowDrop = true;
                // Groups accept a drop of any number of real devices; see OnTviDeviceGroup_Drop.
                tviDevice.Drop += OnTviDeviceGroup_Drop;
                tviDevice.DragOver += OnTviDeviceGroup_DragOver;
            }
            else if (_virtualDevice is IDaliSingleDevice)
            {
                oTag = new TreeElementTag(EnumTreeElementType.tetDaliSingleDevice, _virtualDevice);

                IDaliSingleDevice device = _virtualDevice as IDaliSingleDevice;
                sShortAddressAsString = Convert.ToString(_virtualDevice.ShortAddress);

                strDisplayType = CreateDisplayDeviceType(device);
                strDisplayTypeToolTip = CreateDisplayDeviceTypeToolTip(device);
                image = HelperViews.GetImageForDaliSingleDevice(device);
                comparableObject = new ComparableDaliSingleDevice(device);

                // Single devices take part in drag and drop but assign only a drop of exactly one
                // real device.
                tviDevice.AllowDrop = true;
                tviDevice.Drop += OnTviDevice_Drop;
                tviDevice.DragOver += OnTviDevice_DragOver;
            }

            tviDevice.Tag = oTag;

            bool fNodeImageDoBlink = false;
            bool fDoRotate = false;
            // Picks the state icon from the device's State and CommissioningState; fDoRotate tells
            // the header whether that icon turns.
            Viewbox viewbox = HelperViews.GetViewboxFromDeviceStates(this, _virtualDevice.State, _virtualDevice.CommissioningState, out fDoRotate);
            // Device names are editable in place; an edit changes NodeText and so reaches
            // OnCustomTreeViewItemObject_PropertyChanged.
            bool fIsEditableNodeText = true;
            string sOptionalNumber = String.Empty;

            // The device itself becomes the header's tag so the rename handler can reach it; the
            // comparable object travels in the Header, which SortTreeViewItemCollection sorts on.
            var oItem = CreateCustomTreeViewItemObject(image, CreateDisplayName(_virtualDevice), fIsEditableNodeText, _sOptionalNodeText: null, _fNodeImageDoBlink: fNodeImageDoBlink, sShortAddressAsString, strDisplayType, strDisplayTypeToolTip, viewbox, fDoRotate, sOptionalNumber, comparableObject, _virtualDevice);
            oItem.PropertyChanged += OnCustomTreeViewItemObject_PropertyChanged;

            tviDevice.Header = oItem;
            tviDevice.ContextMenu = m_cmTviDevices;
            tviDevice.ContextMenuOpening += OnCmTreeViewItem_ContextMenuOpening;
            tviDevice.ContextMenuClosing += OnCmTreeViewItem_ContextMenuClosing;

            return tviDevice;
        }

        private TreeListViewItem CreateTreeViewItemRealDeviceContainer(IDaliRealDeviceContainer _realDeviceContainer)
        {
            // A null container yields a null item rather than an exception.
            if (_realDeviceContainer == null)
            {
                return null;
            }

            TreeListViewItem tviRealDeviceContainer = new TreeListViewItem();

            // Containers are tagged tetDaliRealDevice, with the container itself as the device.
            TreeElementTag oTag = new TreeElementTag(EnumTreeElementType.tetDaliRealDevice, _realDeviceContainer);
            tviRealDeviceContainer.Tag = oTag;

            ImageSource image = HelperViews.GetImageForDaliRealDeviceContainer(_realDeviceContainer);

            bool fIsEditableNodeText = true;

            string strDisplayName = CreateDisplayName(_realDeviceContainer);
            // Adds ' *' after the name when the container's real device is assigned to more than
            // one virtual device; otherwise the value is null and no suffix is shown.
            string sOptionalNodeText = CheckAndGetTagMultiAssigned(_realDeviceContainer);

            string sShortAddressAsString = Convert.ToString(_realDeviceContainer.ShortAddress);
            string strDisplayDeviceType = CreateDisplayDeviceType(_realDeviceContainer);
            string strDisplayDeviceTypeToolTip = CreateDisplayDeviceTypeToolTip(_realDeviceContainer);

            bool fDoRotate = false;
            Viewbox viewbox = HelperViews.GetViewboxFromDeviceStates(this, _realDeviceContainer.State, _realDeviceContainer.CommissioningState, out fDoRotate);

            // The comparable object takes UseProjectedName at creation, so later flag changes
            // reorder containers only after a rebuild.
            ComparableDaliRealDeviceContainer comparableObject = new ComparableDaliRealDeviceContainer(_realDeviceContainer, UseProjectedName);

            bool fNodeImageDoBlink = false;
            // The container goes into the header's tag, so renaming a container runs through
            // RenameDaliVirtualDevice like groups and single devices.
            IComparableCustomTreeViewItemObject oItem = CreateCustomTreeViewItemObject(image, strDisplayName, fIsEditableNodeText, sOptionalNodeText, fNodeImageDoBlink, sShortAddressAsString, strDisplayDeviceType, strDisplayDeviceTypeToolTip, viewbox, fDoRotate, _sOptionalNumber: String.Empty, comparableObject, _oTag: _realDeviceContainer);
            oItem.PropertyChanged += OnCustomTreeViewItemObject_PropertyChanged;

            tviRealDeviceContainer.Header = oItem;

            // Containers take a drop of exactly one real device, assigned into this container; see
            // OnTviDeviceContainer_Drop.
            tviRealDeviceContainer.AllowDrop = true;
            tviRealDeviceContainer.Drop += OnTviDeviceContainer_Drop;
            tviRealDeviceContainer.DragOver += OnTviDeviceContainer_DragOver;

            tviRealDeviceContainer.ContextMenu = m_cmTviDevices;
            tviRealDeviceContainer.ContextMenuOpening += OnCmTreeViewItem_ContextMenuOpening;
            tviRealDeviceContainer.ContextMenuClosing += OnCmTreeViewItem_ContextMenuClosing;

            return tviRealDeviceContainer;
        }

        //##################################################################
        //# 
        //##################################################################

        private void OnCustomTreeViewItemObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only NodeText changes on headers whose tag is a virtual device lead to a rename;
            // folder headers have no tag and are skipped.
            ICustomTreeViewItemObject oCustomTreeViewItemObject = sender as ICustomTreeViewItemObject;

            if (e.PropertyName == nameof(ICustomTreeViewItemObject.NodeText))
            {
                IDaliVirtualDevice device = oCustomTreeViewItemObject.Tag as IDaliVirtualDevice;

                if(device != null)
                {
                    String sNewNodeText = oCustomTreeViewItemObject.NodeText;

                    // The manager may return a name that differs from the typed one; that name is
                    // written back into the header.
                    String sNewName = m_daliVirtualDeviceManager.RenameDaliVirtualDevice(device, sNewNodeText);

                    // Writing the header can run this handler again with the adjusted text; the
                    // rounds end once the manager returns exactly the text it was given.
                    // UpdateTreeViewItemName writes NodeText too, so a refresh also passes through
                    // the manager.
                    if(sNewName != sNewNodeText)
                    {
                        oCustomTreeViewItemObject.NodeText = sNewName;
                    }
                }
            }
        }

        //##################################################################

        private void OnTviDeviceGroup_DragOver(object sender, DragEventArgs e)
        {
            // Effects start at None, so any failed check shows a no-drop cursor; Copy is set only
            // when the assignment manager accepts the dragged real devices for this group.
            base.OnDragOver(e);
            e.Effects = DragDropEffects.None;

            if (e.Data.GetDataPresent(typeof(AssignData)))
            {
                AssignData assignData = e.Data.GetData(typeof(AssignData)) as AssignData;

                if(assignData != null)
                {
                    List<IDaliRealDevice> liRealDevicesToAssign = assignData.RealDevicesToAssign;

                    var tvi = sender as TreeListViewItem;
                    IDaliGroup group = GetDaliGroupFromTreeViewItem(tvi);

                    if (m_assignmentManager.CanAssignDevices(group, liRealDevicesToAssign))
                    {
                        e.Effects = DragDropEffects.Copy;
                    }
                }
                
            }

            // Marking the event handled stops it bubbling to enclosing items, so a nested item's
            // verdict is not overwritten by its parent's handler.
            e.Handled = true;
        }

        private void OnTviDeviceGroup_Drop(object sender, DragEventArgs e)
        {
            base.OnDrop(e);

            if (e.Data.GetDataPresent(typeof(AssignData)))
            {
                AssignData assignData = e.Data.GetData(typeof(AssignData)) as AssignData;

                // A drop needs at least one real device; all of them go to the group in one call.
                if (assignData != null && assignData.CountDevices > 0)
                {
                    var liRealDevicesToAssign = assignData.RealDevicesToAssign;

                    var tvi = sender as TreeListViewItem;
                    IDaliGroup group = GetDaliGroupFromTreeViewItem(tvi);

                    m_assignmentManager.AssignRealDevicesToDaliGroup(group, liRealDevicesToAssign);
                }
            }

            e.Handled = true;
        }

        //##################################################################

        private void OnTviDevice_DragOver(object sender, DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effects = DragDropEffects.None;

            if (e.Data.GetDataPresent(typeof(AssignData)))
            {
                AssignData assignData = e.Data.GetData(typeof(AssignData)) as AssignData;

                if (assignData != null)
                {
                    List<IDaliRealDevice> liRealDevicesToAssign = assignData.RealDevicesToAssign;

                    var tvi = sender as TreeListViewItem;
                    IDaliSingleDevice singleDevice = GetDaliSingleDeviceFromTreeViewItem(tvi);

                    if (m_assignmentManager.CanAssignDevices(singleDevice, liRealDevicesToAssign))
                    {
                        e.Effects = DragDropEffects.Copy;
                    }
                }
            }

            e.Handled = true;
        }
        
        private void OnTviDevice_Drop(object sender, DragEventArgs e)
        {
            base.OnDrop(e);

            if (e.Data.GetDataPresent(typeof(AssignData)))
            {
                AssignData assignData = e.Data.GetData(typeof(AssignData)) as AssignData;

                // Only a payload of exactly one real device is assigned; an empty or multi-device
                // drop is marked handled and does nothing.
                if (assignData != null && assignData.CountDevices == 1)
                {
                    IDaliRealDevice realDevice = assignData.RealDevicesToAssign.ElementAt(0);

                    var tvi = sender as TreeListViewItem;
                    IDaliSingleDevice singleDevice = GetDaliSingleDeviceFromTreeViewItem(tvi);

                    m_assignmentManager.AssignRealToSingleDevice(singleDevice, realDevice);
                }
            }

            e.Handled = true;
        }

        //##################################################################

        private void OnTviDeviceContainer_DragOver(object sender, DragEventArgs e)
        {
            base.OnDragOver(e);
            e.Effects = DragDropEffects.None;

            if (e.Data.GetDataPresent(typeof(AssignData)))
            {
                AssignData assignData = e.Data.GetData(typeof(AssignData)) as AssignData;

                if (assignData != null)
                {
                    List<IDaliRealDevice> liRealDevicesToAssign = assignData.RealDevicesToAssign;

                    var tvi = sender as TreeListViewItem;
                    IDaliRealDeviceContainer container = GetDaliRealDeviceContainerFromTreeViewItem(tvi);

                    if (m_assignmentManager.CanAssignDevices(container, liRealDevicesToAssign))
                    {
                        e.Effects = DragDropEffects.Copy;
                    }
                }
            }

            e.Handled = true;
        }

        private void OnTviDeviceContainer_Drop(object sender, DragEventArgs e)
        {
            base.OnDrop(e);

            if (e.Data.GetDataPresent(typeof(AssignData)))
            {
                AssignData assignData = e.Data.GetData(typeof(AssignData)) as AssignData;

                // As for single devices, only a single dropped real device is assigned, here into
                // this container.
                if (assignData != null && assignData.CountDevices == 1)
                {
                    IDaliRealDevice realDevice = assignData.RealDevicesToAssign.ElementAt(0);

                    var tvi = sender as TreeListViewItem;
                    IDaliRealDeviceContainer container = GetDaliRealDeviceContainerFromTreeViewItem(tvi);

                    m_assignmentManager.AssignRealDeviceToContainer(container, realDevice);
                }
            }

            // Handled here so the enclosing group item, which also listens for drops, does not
            // assign the same device to the group.
            e.Handled = true;
        }

        //##################################################################

        public int GetDevicesFromTreeView(ref List<IDaliBaseDevice> _liDaliBaseDevices, bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            // Fills the caller's list with every device in the tree that the manager's
            // IsMatchDaliDevice accepts for the given selection, state and commissioning-state
            // filters, and returns how many were added. A null list is replaced by a new one
            // through ref; an existing one is cleared first.
            int nFound = 0;

            if(_liDaliBaseDevices == null)
            {
                _liDaliBaseDevices = new List<IDaliBaseDevice>();
            }

            _liDaliBaseDevices.Clear();

            // Example: a groups folder with two groups of three containers each, all matching,
            // gives 8; the folder carries no device and adds nothing.
            foreach (TreeListViewItem tviItem in tvVirtualDevices.Items)
            {
                nFound += GetDevicesFromTreeViewItem(tviItem, ref _liDaliBaseDevices, _fnIsSelected, _enState, _enCommissioningState);
            }

            return nFound;
        }

        /// <summary>
        /// Visits the item before its children, so a group precedes its containers in the list;
        /// children are searched even when the parent does not match.
        /// </summary>
        private int GetDevicesFromTreeViewItem(TreeListViewItem _tvi, ref List<IDaliBaseDevice> _liDaliBaseDevices, bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState)
        {
            int nFound = 0;

            if(IsTreeViewItemTypeOfDaliBaseDevice(_tvi))
            {
                IDaliBaseDevice device = ((_tvi.Tag as TreeElementTag)?.Device);

                if (device != null)
                {
                    if (m_daliVirtualDeviceManager.IsMatchDaliDevice(device, _fnIsSelected, _enState, _enCommissioningState))
                    {
                        _liDaliBaseDevices.Add(device);
                        ++nFound;
                    }
                }
            }

            foreach (TreeListViewItem tviItem in _tvi.Items)
            {
                nFound += GetDevicesFromTreeViewItem(tviItem, ref _liDaliBaseDevices, _fnIsSelected, _enState, _enCommissioningState);
            }

            return nFound;
        }

        //##################################################################

        public void Enabled(bool _fIsEnabled)
        {
            // Disables both the whole control and the tree itself.
            this.IsEnabled = _fIsEnabled;
            EnableTreeView(_fIsEnabled);
        }

        private void EnableTreeView(bool _fIsEnabled)
        {
            tvVirtualDevices.IsEnabled = _fIsEnabled;
        }

        //##################################################################

        private void ExpandTreeView(TreeListView _tv, bool _fOnlyIfSelected = false)
        {
            // Expands every root item's subtree, or with _fOnlyIfSelected only the paths leading
            // to selected items.
            foreach(TreeListViewItem tvi in _tv.Items)
            {
                ExpandTreeViewItem(tvi, _fOnlyIfSelected);
            }
        }

        /// <summary>
        /// Works bottom-up: an item stays expanded if selection does not matter, if it is selected,
        /// or if any child reported expanded. With _fOnlyIfSelected, an unselected group holding
        /// one selected container gets true from that container and expands, while a group with no
        /// selected descendant collapses. Leaves get IsExpanded set as well.
        /// </summary>
        private bool ExpandTreeViewItem(TreeListViewItem _tvi, bool _fOnlyIfSelected = false)
        {
            bool fIsExpanded = true;

            if(_fOnlyIfSelected)
            {
                if (!_tvi.IsItemSelected)
                {
                    fIsExpanded = false;
                }
            }
            
            foreach (var item in _tvi.Items)
            {
                bool fItemIsExpanded = ExpandTreeViewItem(item as TreeListViewItem, _fOnlyIfSelected);

                if(fItemIsExpanded)
                {
                    if(!fIsExpanded)
                    {
                        fIsExpanded = true;
                    }
                }
            }

            _tvi.IsExpanded = fIsExpanded;

            return fIsExpanded;
        }

        //##################################################################

        public void UpdateTreeViewItemStateOfDevice(IDaliVirtualDevice _virtualDevice)
        {
            // Refreshes only the state icon; devices not currently in the tree, for example hidden
            // by the filter, are ignored.
            TreeListViewItem tvi = GetTreeViewItemFromDevice(tvVirtualDevices.Items, _virtualDevice);

            if (tvi != null)
            {
                UpdateTreeViewItemState(tvi);
            }
        }

        /// <summary>
        /// Depth-first search matching on device ID, where the first match wins. Folders have no
        /// device, but their children are still searched. _virtualDevice must not be null once a
        /// device item is reached.
        /// </summary>
        private TreeListViewItem GetTreeViewItemFromDevice(ItemCollection _items, IDaliVirtualDevice _virtualDevice)
        {
            TreeListViewItem tviFound = null;

            foreach (TreeListViewItem tvi in _items)
            {
                TreeElementTag tag = tvi.Tag as TreeElementTag;

                if (tag != null)
                {
                    if (tag.Device != null)
                    {
                        if (tag.Device.ID == _virtualDevice.ID)
                        {
                            return tvi;
                        }
                    }
                }

                tviFound = GetTreeViewItemFromDevice(tvi.Items, _virtualDevice);

                if (tviFound != null)
                {
                    break;
                }
            }

            return tviFound;
        }

        /// <summary>
        /// Reads the device's IsSelected flag; a null item, a folder or an untagged item gives
        /// false.
        /// </summary>
        private bool GetIsSelectedFromCorrespondigDevice(TreeListViewItem _tvi)
        {
            bool fIsSelected = false;

            if (_tvi != null)
            {
                TreeElementTag tag = _tvi.Tag as TreeElementTag;

                if (tag != null)
                {
                    if (tag.Device != null)
                    {
                        fIsSelected = tag.Device.IsSelected;
                    }
                }
            }

            return fIsSelected;
        }

        /// <summary>
        /// Copies the item's current IsItemSelected into its device's flag, which ReloadDevicesView
        /// later reads back; the tagged device must be an IDaliVirtualDevice.
        /// </summary>
        private void SetIsSelectedOfCorrespondigDevice(TreeListViewItem _tvi)
        {
            if (_tvi == null)
            {
                return;
            }

            TreeElementTag tag = _tvi.Tag as TreeElementTag;

            if (tag != null)
            {
                if (tag.Device != null)
                {
                    (tag.Device as IDaliVirtualDevice).IsSelected = _tvi.IsItemSelected;
                }
            }
        }

        //##################################################################

        private IDaliGroup GetParentGroupFromTreeListViewItemOfRealDevice(TreeListViewItem _tviRealDevice)
        {
            // Returns the group of the item's parent, or null when the parent is a folder, the
            // tree itself or missing.
            IDaliGroup oParentGroup = null;

            TreeListViewItem tviParentGroup = GetParentOfTreeListViewItem(_tviRealDevice);

            if (tviParentGroup != null)
            {
                oParentGroup = (tviParentGroup.Tag as TreeElementTag)?.Device as IDaliGroup;
            }

            return oParentGroup;
        }

        private TreeListViewItem GetParentOfTreeListViewItem(TreeListViewItem _tvi)
        {
            TreeListViewItem tviParent = null;

            // Starts from the logical parent; for an item placed in another item's Items, that
            // parent is itself the TreeViewItem and is returned at once. _tvi must not be null.
            if (_tvi.Parent != null)
            {
                tviParent = GetTreeViewItem(_tvi.Parent);
            }

            return tviParent;
        }

        private static TreeListViewItem GetTreeViewItem(DependencyObject _sender)
        {
            // Search up the visual tree to find the first parent item that
            // is a TreeViewItem.

            DependencyObject dependencyObject = _sender;

            // A TreeViewItem that is not a TreeListViewItem also stops the walk, and the as cast
            // then returns null.
            while (dependencyObject != null)
            {
                if (dependencyObject is TreeViewItem)
                {
                    break;
                }

                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
            }

            // Return the TreeViewItem that was found (or null, if none of 
            // sender's ancestors is a TreeViewItem).
            
            return (dependencyObject as TreeListViewItem);
        }

        /// <summary>
        /// True for any item whose tag carries a device, that is groups, single devices and
        /// containers; folders give false.
        /// </summary>
        private static bool IsTreeViewItemTypeOfDaliBaseDevice(TreeListViewItem _tvi)
        {
            bool fIsTreeViewItemTypeOfDaliBaseDevice = false;

            if(GetDeviceFromTreeViewItem(_tvi) != null)
            {
                fIsTreeViewItemTypeOfDaliBaseDevice = true;
            }

            return fIsTreeViewItemTypeOfDaliBaseDevice;
        }

        private static bool IsTreeViewItemTypeOfDaliGroup(TreeListViewItem _tvi)
        {
            bool fIsTreeViewItemTypeOfDaliGroup = false;

            IDaliBaseDevice device = GetDeviceFromTreeViewItem(_tvi);

            if (device != null)
            {
                fIsTreeViewItemTypeOfDaliGroup = (device is IDaliGroup);
            }

            return fIsTreeViewItemTypeOfDaliGroup;
        }

        /// <summary>
        /// Identifies the groups folder by its node text equalling the same resource string that
        /// DoReadGroups gave it.
        /// </summary>
        private static bool IsTreeViewItemTypeOfDaliGroups(TreeListViewItem _tvi)
        {
            if(_tvi == null)
            {
                return false;
            }
            
            return IsTreeViewItemTypeOfFolder(_tvi, Properties.Resources.sDaliGroups);
        }

        private static bool IsTreeViewItemTypeOfDaliRealDeviceContainer(TreeListViewItem _tvi)
        {
            bool fIsTreeViewItemTypeOfDaliRealDeviceContainer = false;

            IDaliBaseDevice device = GetDeviceFromTreeViewItem(_tvi);

            if (device != null)
            {
                fIsTreeViewItemTypeOfDaliRealDeviceContainer = (device is IDaliRealDeviceContainer);
            }

            return fIsTreeViewItemTypeOfDaliRealDeviceContainer;
        }

        private static bool IsTreeViewItemTypeOfDaliSingleDevice(TreeListViewItem _tvi)
        {
            bool fIsTreeViewItemTypeOfDaliSingleDevice = false;

            IDaliBaseDevice device = GetDeviceFromTreeViewItem(_tvi);

            if (device != null)
            {
                fIsTreeViewItemTypeOfDaliSingleDevice = (device is IDaliSingleDevice);
            }

            return fIsTreeViewItemTypeOfDaliSingleDevice;
        }

        /// <summary>
        /// Uses the same text match as the groups folder, with the single-devices resource string.
        /// </summary>
        private static bool IsTreeViewItemTypeOfDaliSingleDevices(TreeListViewItem _tvi)
        {
            if (_tvi == null)
            {
                return false;
            }

            return IsTreeViewItemTypeOfFolder(_tvi, Properties.Resources.sDaliSingleDaliDevices);
        }

        /// <summary>
        /// Null or empty folder names never match. The item must have a tetFolder tag and a header
        /// whose NodeText equals the name under ordinal, case-sensitive string equality.
        /// </summary>
        private static bool IsTreeViewItemTypeOfFolder(TreeListViewItem _tvi, String _sFolderName)
        {
            if (_tvi == null)
            {
                return false;
            }

            if(_sFolderName == null)
            {
                return false;
            }

            if(_sFolderName.Length == 0)
            {
                return false;
            }

            bool fIsFolder = false;

            TreeElementTag tag = _tvi.Tag as TreeElementTag;

            if (tag != null)
            {
                if (tag.TreeElementType == EnumTreeElementType.tetFolder)
                {
                    IComparableCustomTreeViewItemObject oItem = _tvi.Header as IComparableCustomTreeViewItemObject;

                    if (oItem != null)
                    {
                        if (oItem.NodeText == _sFolderName)
                        {
                            fIsFolder = true;
                        }
                    }
                }
            }
            return fIsFolder;
        }

        //##################################################################

        public void ReloadDevicesView()
        {
            // Throws away every item and rebuilds from the manager, so expansion, handlers and
            // selection are created fresh; selection comes back only through the devices'
            // IsSelected flags.
            if(tvVirtualDevices.HasItems)
            {
                tvVirtualDevices.Items.Clear();
            }

            // Relies on the combo box having a selected entry, which InitComboBoxVirtualDevices
            // sets to All.
            switch((cbVirtualDevices.SelectedItem as ComboBoxImageItemObject).Id)
            {
                case (int)EnumFilterVirtualDevicesView.All:
                    DoReadAllItems(tvVirtualDevices);
                    break;

                // A single-category filter passes true, so the hidden category's selection flags
                // are cleared rather than restored later.
                case (int)EnumFilterVirtualDevicesView.DaliGroups:
                    DoReadGroups(tvVirtualDevices, true);
                    break;

                case (int)EnumFilterVirtualDevicesView.DaliSingleDevices:
                    DoReadSingleDevices(tvVirtualDevices, true);
                    break;

                case (int)EnumFilterVirtualDevicesView.DaliSensors:
                    DoReadSensors(tvVirtualDevices, true);
                    break;

                default:
                    DoReadAllItems(tvVirtualDevices);   // this should never happen, because there is an item for all other possibilities
                    break;
            }

            // Sets each item's IsItemSelected from its device's flag and expands every node, since
            // _fOnlyIfSelected keeps its default of false.
            UpdateTreeViewSelectionStateAndExpand(tvVirtualDevices);
            // Column widths are recomputed for the new content.
            tvVirtualDevices.RefreshColumnsWidth();
        }

        private void DoReadGroups(TreeListView _tvVirtualDevices, bool _fResetFlagIsSelected = true)
        {
            if (_fResetFlagIsSelected)
            {
                // With the flag set, the single devices' IsSelected flags are cleared because they
                // are not shown under this filter.
                ResetFlagIsSelectedFromSingleDevices();
            }

            // Adds the groups folder only when the manager has at least one group, so an empty
            // category shows no folder.
            if (m_daliVirtualDeviceManager.HasDaliGroup())
            {
                // root element "DALI Groups"
                TreeListViewItem tviFolder = CreateTreeViewItemFolder(Properties.Resources.sDaliGroups);

                _tvVirtualDevices.Items.Add(tviFolder);

                // child "DALI Groups"
                foreach (IDaliGroup daliGroup in m_daliVirtualDeviceManager.GetEnumerableOfDaliGroups())
                {
                    TreeListViewItem tviDevice = CreateTreeViewItemVirtualDevice(daliGroup);
                    TreeElementTag oTag = new TreeElementTag(EnumTreeElementType.tetDaliGroup, daliGroup);
                    tviDevice.Tag = oTag;

                    tviFolder.Items.Add(tviDevice);

                    // Runs after the tag is set, since UpdateGroupChilds reads the group back from
                    // it.
                    UpdateGroupChilds(tviDevice);
                }

                if (tviFolder.Items.Count > 0)
                {
                    // Groups are ordered by the comparable objects in their headers.
                    SortTreeViewItemCollection(tviFolder.Items, ListSortDirection.Ascending);
                }
            }
        }

        private void UpdateGroupChilds(TreeListViewItem _tviGroup)
        {
            // Rebuilds one group's children from its AssignedRealDeviceContainers, clearing old
            // ones first so it can be called again; the tagged device must be the concrete
            // DaliGroup class.
            DaliGroup oDaliGroup = (_tviGroup.Tag as TreeElementTag)?.Device as DaliGroup;
            _tviGroup.Items.Clear();

            // child "Assigned DALI devices"
            foreach (IDaliRealDeviceContainer container in oDaliGroup.AssignedRealDeviceContainers)
            {
                TreeListViewItem tviRealDeviceContainer = CreateTreeViewItemRealDeviceContainer(container);
                _tviGroup.Items.Add(tviRealDeviceContainer);
            }

            if (_tviGroup.Items.Count > 0)
            {
                // Containers within a group are ordered by their headers' comparable objects.
                SortTreeViewItemCollection(_tviGroup.Items, ListSortDirection.Ascending);
            }
        }

        private void DoReadSingleDevices(TreeListView _tvVirtualDevices, bool _fResetFlagIsSelected = true)
        {
            if (_fResetFlagIsSelected)
            {
                // Under the single-devices filter, groups and their containers lose their
                // IsSelected flags.
                ResetFlagIsSelectedFromGroups();
            }

            if (m_daliVirtualDeviceManager.HasDaliSingleDevice())
            {
                // root element "DALI SingleDevices"
                TreeListViewItem tviFolder = CreateTreeViewItemFolder(Properties.Resources.sDaliSingleDaliDevices);

                _tvVirtualDevices.Items.Add(tviFolder);

                // child "DALI SingleDevices"
                foreach (IDaliSingleDevice device in m_daliVirtualDeviceManager.GetEnumerableOfDaliSingleDevices())
                {
                    TreeListViewItem tviDevice = CreateTreeViewItemVirtualDevice(device);
                    TreeElementTag oTag = new TreeElementTag(EnumTreeElementType.tetDaliSingleDevice, device);
                    tviDevice.Tag = oTag;

                    // Single devices get no children, unlike groups.
                    tviFolder.Items.Add(tviDevice);
                }

                if (tviFolder.Items.Count > 0)
                {
                    SortTreeViewItemCollection(tviFolder.Items, ListSortDirection.Ascending);
                }
            }
        }

        private void DoReadSensors(TreeListView _tvVirtualDevices, bool _fResetFlagIsSelected = true)
        {

        }

        private void DoReadAllItems(TreeListView _tvVirtualDevices)
        {
            // Both categories are shown, so no selection flags are reset.
            bool fResetFlagIsSelected = false;

            // Groups are read first and root folders are never sorted, so the groups folder stays
            // above the single-devices folder.
            DoReadGroups(_tvVirtualDevices, fResetFlagIsSelected);
            DoReadSingleDevices(_tvVirtualDevices, fResetFlagIsSelected);
            DoReadSensors(_tvVirtualDevices, fResetFlagIsSelected);
        }

        //##################################################################

        private void ResetFlagIsSelectedFromSingleDevices()
        { 
            foreach(IDaliSingleDevice device in m_daliVirtualDeviceManager.GetEnumerableOfDaliSingleDevices())
            {
                device.IsSelected = false;
            }
        }

        private void ResetFlagIsSelectedFromGroups()
        {
            foreach (IDaliGroup group in m_daliVirtualDeviceManager.GetEnumerableOfDaliGroups())
            {
                group.IsSelected = false;

                // Containers appear only under groups, so their flags are cleared together with
                // the groups' flags.
                ResetFlagIsSelectedFromGroupChilds(group);
            }
        }

        private void ResetFlagIsSelectedFromGroupChilds(IDaliGroup _daliGroup)
        {
            foreach (IDaliRealDeviceContainer container in _daliGroup.AssignedRealDeviceContainers)
            {
                container.IsSelected = false;
            }
        }

        //##################################################################

        private String CheckAndGetTagMultiAssigned(IDaliRealDeviceContainer _realDeviceContainer)
        {
            // Returns ' *' only when the container is assigned and its real device counts more
            // than one assigned virtual device; a count of 2 gives ' *', a count of 1 gives null.
            String sTagMultiAssigned = null;

            if (_realDeviceContainer.IsAssigned)
            {
                if (_realDeviceContainer.DaliRealDevice.CountAssignedVirtualDevices > 1)
                {
                    sTagMultiAssigned = " *";
                }
            }
            return sTagMultiAssigned;
        }

        //##################################################################

        private String CreateDisplayDeviceType(IDaliRealDeviceContainer _realDeviceContainer)
        {
            return DeviceTypeAsString(_realDeviceContainer);
        }

        private String CreateDisplayDeviceTypeToolTip(IDaliRealDeviceContainer _realDeviceContainer)
        {
            // Unassigned containers get no tooltip; assigned ones list their real device's types
            // with a 'DT' prefix, separated by commas.
            String strDeviceTypeToolTip = null;

            if (_realDeviceContainer.IsAssigned)
            {
                strDeviceTypeToolTip = DaliHelper.DaliRealDeviceTypesAsString(_realDeviceContainer.DaliRealDevice, "DT", ", ", true);
            }

            return strDeviceTypeToolTip;
        }

        private String CreateDisplayDeviceType(IDaliSingleDevice _singleDevice)
        {
            return DeviceTypeAsString(_singleDevice);
        }

        private String CreateDisplayDeviceTypeToolTip(IDaliSingleDevice _singleDevice)
        {
            String strDeviceTypeToolTip = String.Empty;

            // Universal single devices get a fixed resource text; others list their types with a
            // 'DT' prefix, including DT8 subtypes.
            if (_singleDevice.DaliDeviceType == EnumDaliDeviceType.Universal)
            {
                strDeviceTypeToolTip = Properties.Resources.sToolTipDeviceTypeUniversal;
            }
            else
            {
                strDeviceTypeToolTip = DaliHelper.DaliSingleDeviceTypesAsString(_singleDevice, "DT", _fIncludeDt8SubType: true);
            }

            return strDeviceTypeToolTip;
        }

        //##################################################################

        private string CreateDisplayGroupType(IDaliGroup _daliGroup)
        {
            return DaliHelper.GroupTypeAsString(_daliGroup);
        }

        private string CreateDisplayGroupTypeToolTip(IDaliGroup _daliGroup)
        {
            return GroupTypeToolTip(_daliGroup);
        }

        //##################################################################

        private String CreateDisplayName(IDaliVirtualDevice _virtualDevice)
        {
            // Containers are named by ComparableDaliRealDeviceContainer.CreateDisplayName with
            // UseProjectedName, the same helper and flag their sort keys use; other virtual
            // devices show their Name.
            String strDisplayName = _virtualDevice.Name;

            if(_virtualDevice is IDaliRealDeviceContainer)
            {
                IDaliRealDeviceContainer realDeviceContainer = _virtualDevice as IDaliRealDeviceContainer;

                strDisplayName = CreateDisplayNameForContainer(realDeviceContainer);
            }

            return strDisplayName;
        }

        private string CreateDisplayNameForContainer(IDaliRealDeviceContainer _realDeviceContainer)
        {
            return ComparableDaliRealDeviceContainer.CreateDisplayName(_realDeviceContainer, UseProjectedName);
        }

        private String DeviceTypeAsString(IDaliRealDeviceContainer _realDeviceContainer)
        {
            // Unassigned containers show '-' in the type column.
            string strDisplayType = "-";

            if (_realDeviceContainer.IsAssigned)
            {
                strDisplayType = ComparableDaliRealDevice.CreateDisplayDeviceTypes(_realDeviceContainer.DaliRealDevice);
            }
            return strDisplayType;
        }

        private String DeviceTypeAsString(IDaliSingleDevice _singleDevice)
        {
            // The column text uses no prefix and leaves out DT8 subtypes; the tooltip adds both.
            return DaliHelper.DaliSingleDeviceTypesAsString(_singleDevice, "", _fIncludeDt8SubType: false);
        }

        private String GroupTypeToolTip(IDaliGroup _daliGroup)
        {
            string strGroupTypeToolTip = String.Empty;

            EnumDaliGroupType eGroupType = _daliGroup.GroupType;

            // Covers five group types; any other value throws InvalidEnumArgumentException, which
            // aborts building that group's item and with it the reload.
            switch (eGroupType)
            {
                case EnumDaliGroupType.Brightness:
                    strGroupTypeToolTip = Properties.Resources.sToolTipGroupTypeBrightness;
                    break;
                case EnumDaliGroupType.BrightnessAndColourTemperature:
                    strGroupTypeToolTip = Properties.Resources.sToolTipGroupTypeBrightnessAndColourTemperature;
                    break;
                case EnumDaliGroupType.BrightnessAndRgb:
                    strGroupTypeToolTip = Properties.Resources.sToolTipGroupTypeBrightnessAndRgb;
                    break;
                case EnumDaliGroupType.BrightnessAndRgbw:
                    strGroupTypeToolTip = Properties.Resources.sToolTipGroupTypeBrightnessAndRgbw;
                    break;
                case EnumDaliGroupType.BrightnessAndXyCoordinates:
                    strGroupTypeToolTip = Properties.Resources.sToolTipGroupTypeBrightnessAndXyCoordinates;
                    break;
                default:
                    throw new InvalidEnumArgumentException("eDaliGroupType", (int)eGroupType, typeof(EnumDaliGroupType));
            }

            return strGroupTypeToolTip;
        }

        //##################################################################

        private void SortTreeViewItemCollection(ItemCollection _itemCollection, ListSortDirection? _listSortDirection = ListSortDirection.Ascending)
        {
            // Existing sort descriptions are cleared first, so repeated calls do not stack; a null
            // direction leaves the collection unsorted. Sorting is on the Header property, the
            // comparable header object.
            _itemCollection.SortDescriptions.Clear();

            if (_listSortDirection != null)
            {
                SortDescription sort = new SortDescription("Header", _listSortDirection.Value);
                _itemCollection.SortDescriptions.Add(sort);
            }
            
        }

        //##################################################################

        private IComparableCustomTreeViewItemObject CreateCustomTreeViewItemObject(ImageSource _imgNodeImage, string _sNodeText, bool _fIsEditableNodeText, string _sOptionalNodeText = null, 
            bool _fNodeImageDoBlink = false, string _sOptionalText1 = null, string _sOptionalText2 = null, string _sOptionalText2ToolTip = null, 
            Viewbox _vbOptionalViewbox = null, bool _fOptionalViewboxDoRotate = false, String _sOptionalNumber = "", IComparable _objectToCompare = null,
            Object _oTag = null)
        {
            // Only reorders the arguments for ComparableCustomTreeViewItemObject, whose
            // constructor takes the optional number first.
            return new ComparableCustomTreeViewItemObject(_sOptionalNumber, _imgNodeImage, _fNodeImageDoBlink, _sNodeText, _fIsEditableNodeText, _sOptionalNodeText, _sOptionalText1, _sOptionalText2, _sOptionalText2ToolTip, _vbOptionalViewbox, _fOptionalViewboxDoRotate, _objectToCompare, _oTag);
        }

        //##################################################################

        public void UpdateAllDaliRealDeviceContainersForDaliRealDevice(IDaliRealDevice _realDevice)
        {
            // Refreshes the name and state of every container, in every group the real device is
            // assigned to, that holds this real device, matched by ID. Single-device assignments
            // are not walked here, and each refresh finds the first tree item with the container's
            // ID.
            foreach (IDaliVirtualDevice virtualDevice in _realDevice.AssignedVirtualDevices)
            {
                if (virtualDevice is IDaliGroup)
                {
                    foreach (IDaliRealDeviceContainer container in (virtualDevice as IDaliGroup).AssignedRealDeviceContainers)
                    {
                        // Unassigned containers have no real device to compare and are skipped.
                        if (container.IsAssigned)
                        {
                            if (container.DaliRealDevice.ID == _realDevice.ID)
                            {
                                UpdateTreeViewItemOfDaliVirtualDevice(container);
                            }
                        }
                    }
                }
            }
        }

        //##########################################################

        private void UpdateTreeViewItem(TreeListViewItem _tvi)
        {
            if (_tvi == null)
            {
                return;
            }

            // Name before state; both read the device from the item's tag.
            UpdateTreeViewItemName(_tvi);
            UpdateTreeViewItemState(_tvi);
        }

        private void UpdateTreeViewItemName(TreeListViewItem _tvi)
        {
            // Recomputes the display name with the current UseProjectedName and writes it into
            // NodeText, which can pass through the rename handler.
            IDaliVirtualDevice virtualDevice = (_tvi.Tag as TreeElementTag)?.Device as IDaliVirtualDevice;

            String sDisplayName = CreateDisplayName(virtualDevice);

            ICustomTreeViewItemObject oCustomTreeViewItemObject = _tvi.Header as ICustomTreeViewItemObject;

            if (oCustomTreeViewItemObject != null)
            {
                oCustomTreeViewItemObject.NodeText = sDisplayName;
            }
        }

        public void UpdateTreeViewItemOfDaliVirtualDevice(IDaliVirtualDevice _virtualDevice)
        {
            // Items not in the tree are ignored.
            TreeListViewItem tvi = GetTreeViewItemFromDevice(tvVirtualDevices.Items, _virtualDevice);

            if (tvi != null)
            {
                UpdateTreeViewItem(tvi);
            }
        }

        private void UpdateTreeViewItemState(TreeListViewItem _tvi)
        {
            IDaliBaseDevice daliBaseDevice = (_tvi.Tag as TreeElementTag)?.Device;

            // Items without a device, such as folders, fall back to Unknown and Standby for their
            // icon.
            EnumDaliDeviceState deviceState = daliBaseDevice?.State ?? EnumDaliDeviceState.Unknown;
            EnumDaliDeviceCommissioningState deviceCommissioningState = daliBaseDevice?.CommissioningState ?? EnumDaliDeviceCommissioningState.Standby;

            bool fDoRotate = false;
            Viewbox vb = HelperViews.GetViewboxFromDeviceStates(this, deviceState, deviceCommissioningState, out fDoRotate);
                
            ChangeStateImageOfTreeViewItem(_tvi, vb, fDoRotate);
        }

        private void ChangeStateImageOfTreeViewItem(TreeListViewItem _tvi, Viewbox _vbNewState, bool _fDoRotate = false)
        {
            if (_tvi == null)
            {
                return;
            }

            ICustomTreeViewItemObject oCustomTreeViewItemObject = _tvi.Header as ICustomTreeViewItemObject;

            if(oCustomTreeViewItemObject != null)
            {
                // Updating the header's viewbox and rotation flag changes the state icon in place
                // without rebuilding the item.
                oCustomTreeViewItemObject.OptionalViewbox = _vbNewState;
                oCustomTreeViewItemObject.OptionalViewboxDoRotate = _fDoRotate;
            }
        }

        private void ChangeImageOfTreeViewItem(TreeListViewItem _tvi, ImageSource _newImage)
        {
            if (_tvi == null)
            {
                return;
            }

            ICustomTreeViewItemObject oCustomTreeViewItemObject = _tvi.Header as ICustomTreeViewItemObject;

            if (oCustomTreeViewItemObject != null)
            {
                oCustomTreeViewItemObject.NodeImage = _newImage;
            }
        }

        //##########################################################

        private void UpdateTreeViewSelectionState(TreeListView _tv)
        {
            // Passing null restores selection without forcing expansion.
            UpdateTreeViewSelectionStateAndSetIsExpanded(_tv, null, _fOnlyIfSelected: false);
        }

        private void UpdateTreeViewSelectionStateAndExpand(TreeListView _tv, bool _fOnlyIfSelected = false)
        {
            UpdateTreeViewSelectionStateAndSetIsExpanded(_tv, true, _fOnlyIfSelected);
        }

        /// <param name="_fnIsExpanded">handled like 'null'->don't change ExpandedState, 'false'->Collapse all items, 'true'->Expand all items</param>
        private void UpdateTreeViewSelectionStateAndSetIsExpanded(TreeListView _treeView, bool? _fnIsExpanded, bool _fOnlyIfSelected = false)
        {
            foreach (TreeListViewItem tviItem in _treeView.Items)
            {
                UpdateTreeViewItemSelectionStateAndSetIsExpanded(tviItem, _fnIsExpanded, _fOnlyIfSelected);
            }
        }

        /// <summary>
        /// Restores this item's selection from its device, then decides expansion: null keeps the
        /// current state, true or false forces it, and true with _fOnlyIfSelected collapses
        /// unselected items. Any child that ends up expanded reopens its parent, and the result is
        /// returned upward.
        /// </summary>
        private bool UpdateTreeViewItemSelectionStateAndSetIsExpanded(TreeListViewItem _tvi, bool? _fnIsExpanded, bool _fOnlyIfSelected = false)
        {
            if (IsTreeViewItemTypeOfDaliBaseDevice(_tvi))
            {
                bool fIsSelected = GetIsSelectedFromCorrespondigDevice(_tvi);

                _tvi.IsItemSelected = fIsSelected;
            }

            bool fTviIsExpanded = _tvi.IsExpanded;

            if (_fnIsExpanded != null)
            {
                if (fTviIsExpanded != _fnIsExpanded.Value)
                {
                    fTviIsExpanded = _fnIsExpanded.Value;
                }

                if (_fnIsExpanded.Value && _fOnlyIfSelected && !_tvi.IsItemSelected) // should it be expaned and only if selected - if expanded, this node or one of it's childs must be selected
                {
                    fTviIsExpanded = false;
                }
            }

            // With null, a collapsed group holding one expanded container becomes expanded,
            // because the container returns its own IsExpanded of true.
            foreach (TreeListViewItem tviItem in _tvi.Items)
            {
                bool fChildIsExpanded = UpdateTreeViewItemSelectionStateAndSetIsExpanded(tviItem, _fnIsExpanded, _fOnlyIfSelected);

                if (fChildIsExpanded)
                {
                    if (!fTviIsExpanded)
                    {
                        fTviIsExpanded = true;
                    }
                }
            }

            _tvi.IsExpanded = fTviIsExpanded;

            return fTviIsExpanded;
        }

        //##################################################################

        private void SetTreeViewItemBackground(TreeListViewItem _tvi, Brush _brush)
        {
            if (_tvi == null)
            {
                return;
            }

            _tvi.Background = _brush;
        }

        private void SetTreeViewItemForeground(TreeListViewItem _tvi, Brush _brush)
        {
            if (_tvi == null)
            {
                return;
            }

            _tvi.Foreground = _brush;
        }

        private void SetGridBackground(Grid _grid, Brush _brush)
        {
            if (_grid == null)
            {
                return;
            }

            foreach (object oChild in _grid.Children)
            {
                UIElement uiElem = oChild as UIElement;

                // Only children whose exact type is TextBlock get the brush, since types are
                // compared with GetType rather than is.
                if (!uiElem.GetType().Equals(typeof(CheckBox)) || !uiElem.GetType().Equals(typeof(Image)))
                {
                    if (uiElem.GetType().Equals(typeof(TextBlock)))
                    {
                        (uiElem as TextBlock).Background = _brush;
                    }
                }
            }
        }

        //##################################################################

        private void DeselectAllTreeViewItems()
        {
            // Deselects every item recursively through the tree, with selection events left
            // enabled.
            foreach (TreeListViewItem tvi in tvVirtualDevices.Items)
            {
                DeselectTreeViewItems(tvi);
            }
        }

        private void DeselectTreeViewItems(TreeListViewItem _tvi)
        {
            DeselectTreeViewItem(_tvi);

            foreach (TreeListViewItem tvi in _tvi.Items)
            {
                DeselectTreeViewItems(tvi);
            }
        }

        //##################################################################

        private bool? GetTreeViewItemCheckedState(TreeListViewItem _tvi)
        {
            if (_tvi == null)
            {
                return null;
            }

            // IsChecked is tri-state; a null item also gives null.
            return _tvi.IsChecked;
        }

        //##################################################################

        private void OnTvDevices_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Writes the selection of both the old and the new item back into their devices, so
            // the IsSelected flags follow the tree and survive a reload.
            if (sender is TreeListView)
            {
                if (e.OldValue != null)
                {
                    if (e.OldValue is TreeListViewItem tvi)
                    {
                        SetIsSelectedOfCorrespondigDevice(tvi);
                    }
                }

                if (e.NewValue != null)
                {
                    if (e.NewValue is TreeListViewItem tvi)
                    {
                        SetIsSelectedOfCorrespondigDevice(tvi);
                    }
                }
            }
        }

        private void OnTvDevices_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (sender is TreeListView)
            {
                // Only TreeListViewItem values are forwarded; anything else raises nothing.
                if (e.NewValue is TreeListViewItem tvi)
                {
                    FireEventSelectedTreeViewItemChanged(tvi);
                }
            }
        }

        private void FireEventSelectedTreeViewItemChanged(TreeListViewItem _tvi)
        {
            // While updating, the event is dropped, not queued.
            if (IsUpdating())
            {
                return;
            }

            SelectedTreeViewItemChangedEventArgs e = new SelectedTreeViewItemChangedEventArgs(_tvi);
            SelectedTreeViewItemChanged?.Invoke(this, e);
        }

        private void OnCbVirtualDevices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // new StackFrame().GetMethod() names this handler; m_log must already be set by Init.
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            ReloadDevicesView();

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        //##################################################################

        private void SelectTreeViewItem(TreeListViewItem _tvi, bool _fAllowMultiSelection, bool _fDontFireEventSelectionChanged = false)
        {
            // Delegates to the TreeListView, which takes the multi-selection and event-suppression
            // flags.
            tvVirtualDevices.Select(_tvi, _fAllowMultiSelection, _fDontFireEventSelectionChanged);
        }

        private void DeselectTreeViewItem(TreeListViewItem _tvi, bool _fDontFireEventSelectionChanged = false)
        {
            tvVirtualDevices.Deselect(_tvi, _fDontFireEventSelectionChanged);
        }

        //##################################################################

        private void OnCmTreeViewItem_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            // The Tags point at the clicked item only while the menu is open.
            m_cmiItemEdit.Tag = null;
            m_cmiItemDeAssign.Tag = null;
            m_cmiItemDelete.Tag = null;
            m_cmiItemDeleteAllNotAssignedRealDeviceContainers.Tag = null;
            m_cmiItemShortAddress.Tag = null;
        }

        private void OnCmTreeViewItem_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // The shared menu is closed and the event handled so WPF does not open it itself; it
            // is reopened at the end, once the entries fit the clicked item.
            m_cmTviDevices.IsOpen = false;

            var tvi = sender as TreeListViewItem;

            // Non-item senders and the single-devices folder get no menu.
            if (tvi == null)
            {
                e.Handled = true;
                return;
            }

            if (IsTreeViewItemTypeOfDaliSingleDevices(tvi))
            {
                e.Handled = true;
                return;
            }

            // Opening the menu on an unselected item first makes that item the single selection.
            if (tvi.IsItemSelected == false)
            {
                // Select the clicked TreeViewItem
                tvVirtualDevices.Select(tvi, false, false);
            }

            bool fIsDaliGroupsFolder = IsTreeViewItemTypeOfDaliGroups(tvi);
            bool fIsDaliGroup = IsTreeViewItemTypeOfDaliGroup(tvi);
            bool fIsDaliSingleDevice = IsTreeViewItemTypeOfDaliSingleDevice(tvi);
            bool fIsDaliRealDeviceContainer = IsTreeViewItemTypeOfDaliRealDeviceContainer(tvi);

            // Delete is offered only for containers that have no real device assigned.
            bool fIsDaliRealDeviceContainerAndNotAssigned = false;

            if (fIsDaliRealDeviceContainer)
            {
                IDaliBaseDevice device = GetDeviceFromTreeViewItem(tvi);

                if (device is IDaliRealDeviceContainer)
                {
                    fIsDaliRealDeviceContainerAndNotAssigned = ((device as IDaliRealDeviceContainer).IsAssigned == false);
                }
            }

            // Every entry remembers the clicked item for its click handler or command.
            m_cmiItemEdit.Tag = tvi;
            m_cmiItemDeAssign.Tag = tvi;
            m_cmiItemDelete.Tag = tvi;
            m_cmiItemDeleteAllNotAssignedRealDeviceContainers.Tag = tvi;
            m_cmiItemShortAddress.Tag = tvi;

            // Edit appears only for device items, not for folders.
            m_cmiItemEdit.IsEnabled = fIsDaliGroup || fIsDaliSingleDevice || fIsDaliRealDeviceContainer;
            m_cmiItemEdit.Visibility = m_cmiItemEdit.IsEnabled ? Visibility.Visible : Visibility.Collapsed;

            // De-assign is shown for containers and single devices; its IsEnabled is not set here.
            m_cmiItemDeAssign.Visibility = (fIsDaliRealDeviceContainer || fIsDaliSingleDevice) ? Visibility.Visible : Visibility.Collapsed;

            m_cmiItemDelete.IsEnabled = fIsDaliRealDeviceContainerAndNotAssigned;
            m_cmiItemDelete.Visibility = fIsDaliRealDeviceContainer ? Visibility.Visible : Visibility.Collapsed;

            // Delete-all appears for a group or the groups folder and is enabled only when
            // HasNotAssignedRealDeviceContainer finds an unassigned container below it.
            bool fHasNotAssignedRealDeviceContainers = fIsDaliGroupsFolder || fIsDaliGroup ? HasNotAssignedRealDeviceContainer(tvi) : false;

            m_cmiItemDeleteAllNotAssignedRealDeviceContainers.IsEnabled = fHasNotAssignedRealDeviceContainers;
            m_cmiItemDeleteAllNotAssignedRealDeviceContainers.Visibility = (fIsDaliGroupsFolder || fIsDaliGroup) ? Visibility.Visible : Visibility.Collapsed;

            m_cmiItemShortAddress.IsEnabled = false;
            m_cmiItemShortAddress.Visibility = (fIsDaliSingleDevice || fIsDaliRealDeviceContainer) ? Visibility.Collapsed : Visibility.Collapsed;

            m_cmTviDevices.IsOpen = true;
            e.Handled = true;
        }

        //##########################################################

        private bool HasNotAssignedRealDeviceContainer(TreeListViewItem _tvi)
        {
            // A group answers from its own flag; the groups folder is true as soon as any group
            // under it has an unassigned container; every other item gives false.
            if (_tvi == null)
            {
                return false;
            }

            bool fHasNotAssignedRealDeviceContainer = false;

            bool fIsDaliGroup = IsTreeViewItemTypeOfDaliGroup(_tvi);
            bool fIsDaliGroups = IsTreeViewItemTypeOfDaliGroups(_tvi);

            if (fIsDaliGroup)
            {
                IDaliBaseDevice device = GetDeviceFromTreeViewItem(_tvi);

                if (device is IDaliGroup)
                {
                    fHasNotAssignedRealDeviceContainer = (device as IDaliGroup).HasNotAssignedRealDeviceContainer;
                }
            }
            else if(fIsDaliGroups)
            {
                var liGroups = GetListOfDaliGroupsFromTreeViewItem(_tvi);

                foreach(var item in liGroups)
                {
                    if(item.HasNotAssignedRealDeviceContainer)
                    {
                        fHasNotAssignedRealDeviceContainer = true;
                        // Stops at the first group found.
                        break;
                    }
                }
            }

            return fHasNotAssignedRealDeviceContainer;
        }

        private List<IDaliGroup> GetListOfDaliGroupsFromTreeViewItem(TreeListViewItem _tvi)
        { 
            // Collects all devices below the item with every filter argument null, then keeps only
            // the groups; a null item gives an empty list.
            List<IDaliGroup> liGroups = new List<IDaliGroup>();

            if(_tvi  == null)
            {
                return liGroups;
            }

            List<IDaliBaseDevice> liBaseDevices = new List<IDaliBaseDevice>();

            // Counting through GetDevicesFromTreeViewItem includes the item itself, so a group
            // passed in appears in the list too.
            if (GetDevicesFromTreeViewItem(_tvi, ref liBaseDevices, null, null, null) > 0)
            { 
                foreach(var itemBaseDevice in liBaseDevices)
                {
                    IDaliGroup group = itemBaseDevice as IDaliGroup;

                    if (group != null)
                    {
                        liGroups.Add(group);
                    }
                }
            }

            return liGroups;
        }

        //##########################################################

        private void OnMenuItemEdit_Click(object sender, RoutedEventArgs e)
        {
            // Starts in-place editing of the clicked item's name; committing the edit goes through
            // the rename handler.
            ICustomTreeViewItemObject oCustomTreeViewItemObject = ((sender as MenuItem).Tag as TreeListViewItem).Header as ICustomTreeViewItemObject;

            if (oCustomTreeViewItemObject != null)
            {
                oCustomTreeViewItemObject.IsEditModeActiveNodeText = true;
            }
        }

        private void OnMenuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            // Only containers are removed here.
            IDaliVirtualDevice device = GetDaliVirtualDeviceFromTreeListViewItem((sender as MenuItem).Tag as TreeListViewItem);

            if (device is IDaliRealDeviceContainer)
            {
                {
                    // The container's group is marked selected before removal, so the reload below
                    // restores the selection onto that group.
                    IDaliGroup group = (device as IDaliRealDeviceContainer).DaliGroup;
                    group.IsSelected = true;
                }

                IDaliRealDeviceContainer realDeviceContainer = device as IDaliRealDeviceContainer;

                // The tree is rebuilt only when the manager reports that the container was
                // removed.
                if (m_daliVirtualDeviceManager.RemoveDaliRealDeviceContainer(realDeviceContainer))
                {
                    ReloadDevicesView();
                }
            }
        }

        private void OnMenuItemDeleteAllNotAssignedRealDeviceContainers_Click(object sender, RoutedEventArgs e)
        {
            TreeListViewItem tviItem = (sender as MenuItem).Tag as TreeListViewItem;

            // Rebuilds only when at least one container was removed.
            if (RemoveNotAssignedDaliRealDeviceContainersFromTreeViewItem(tviItem) > 0)
            {
                ReloadDevicesView();
            }
        }

        private void OnMenuItemShortAddress_Click(object sender, RoutedEventArgs e)
        {
            TreeListViewItem tviItem = (sender as MenuItem).Tag as TreeListViewItem;
        }

        //###########################################

        private IDaliGroup GetDaliGroupFromTreeViewItem(TreeViewItem _tvi)
        {
            // Each of these getters returns null for a null item, a folder or a device of another
            // kind.
            return GetDeviceFromTreeViewItem(_tvi) as IDaliGroup;
        }

        private IDaliSingleDevice GetDaliSingleDeviceFromTreeViewItem(TreeViewItem _tvi)
        {
            return GetDeviceFromTreeViewItem(_tvi) as IDaliSingleDevice;
        }

        private IDaliRealDeviceContainer GetDaliRealDeviceContainerFromTreeViewItem(TreeViewItem _tvi)
        {
            return GetDeviceFromTreeViewItem(_tvi) as IDaliRealDeviceContainer;
        }

        //###########################################

        private static IDaliVirtualDevice GetDaliVirtualDeviceFromTreeListViewItem(TreeListViewItem _tvi)
        {
            if (_tvi == null)
            {
                return null;
            }

            IDaliVirtualDevice device = null;

            TreeElementTag tag = _tvi.Tag as TreeElementTag;

            if (tag != null)
            {
                device = tag.Device as IDaliVirtualDevice;
            }

            return device;
        }

        //##########################################################

        private static IDaliBaseDevice GetDeviceFromTreeViewItem(TreeViewItem _tvi)
        {
            // A null item, a missing or foreign tag, or a tag without a device gives null.
            IDaliBaseDevice device = null;

            if (_tvi != null)
            {
                device = GetDeviceFromTreeElementTag(_tvi.Tag as TreeElementTag);
            }

            return device;
        }

        private static IDaliBaseDevice GetDeviceFromTreeElementTag(TreeElementTag _tet)
        {
            IDaliBaseDevice device = null;

            if (_tet != null)
            {
                if (_tet.Device != null)
                {
                    device = _tet.Device;
                }
            }

            return device;
        }

        //##########################################################

        private IDaliBaseDevice GetDeviceOfTypeFromTreeViewItem(TreeViewItem _tvi, EnumTreeElementType _deviceType)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            IDaliBaseDevice device = null;

            if (_tvi != null)
            {
                if (_tvi.Tag is TreeElementTag tag)
                {
                    if (tag.TreeElementType == EnumTreeElementType.tetKnxDevice)
                    {
                        device = tag.Device;
                    }
                }
            }

            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
            return device;
        }

        //##########################################################

        private int RemoveNotAssignedDaliRealDeviceContainersFromTviDaliGroup(TreeListViewItem _tvi)
        {
            // Returns the manager's count of removed containers for this group, or 0 if the item
            // is not a group.
            if (_tvi == null)
            {
                return 0;
            }

            int nRemoved = 0;

            IDaliBaseDevice device = GetDeviceFromTreeViewItem(_tvi);

            if (device is IDaliGroup)
            {
                IDaliGroup daliGroup = device as IDaliGroup;
                nRemoved = m_daliVirtualDeviceManager.RemoveNotAssignedDaliRealDeviceContainersFromDaliGroup(daliGroup);
            }

            return nRemoved;
        }

        private int RemoveNotAssignedDaliRealDeviceContainersFromTviDaliGroups(TreeListViewItem _tvi)
        {
            if(_tvi == null)
            {
                return 0;
            }

            // Only groups that report an unassigned container are passed on, in one manager call
            // whose count is returned.
            List<IDaliGroup> liGroups = GetListOfDaliGroupsFromTreeViewItem(_tvi);
            List<IDaliGroup> liGroupsToRemove = new List<IDaliGroup>();

            foreach(IDaliGroup group in liGroups)
            {
                if(group.HasNotAssignedRealDeviceContainer)
                {
                    liGroupsToRemove.Add(group);
                }
            }

            return m_daliVirtualDeviceManager.RemoveNotAssignedDaliRealDeviceContainersFromDaliGroups(liGroupsToRemove);
        }

        /// <summary>
        /// Dispatches on the item kind; anything but a group or the groups folder removes nothing
        /// and returns 0.
        /// </summary>
        private int RemoveNotAssignedDaliRealDeviceContainersFromTreeViewItem(TreeListViewItem _tvi)
        {
            if (_tvi == null)
            {
                return 0;
            }

            int nRemoved = 0;

            bool fIsDaliGroup = IsTreeViewItemTypeOfDaliGroup(_tvi);
            bool fIsDaliGroups = IsTreeViewItemTypeOfDaliGroups(_tvi);

            if (fIsDaliGroup)
            {
                nRemoved = RemoveNotAssignedDaliRealDeviceContainersFromTviDaliGroup(_tvi);
            }
            else if(fIsDaliGroups)
            {
                nRemoved = RemoveNotAssignedDaliRealDeviceContainersFromTviDaliGroups(_tvi);
            }

            return nRemoved;
        }

        //##################################################################

        private void SetUseProjectedName(bool _fUseProjectedName)
        {
            // Before Init the manager is still null, and only the local field changes.
            m_fUseProjectedName = _fUseProjectedName;

            if(m_daliVirtualDeviceManager != null)
            {
                m_daliVirtualDeviceManager.UseProjectedName = _fUseProjectedName;
            }
        }

        //##################################################################

        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            // Raises DebugMessageEvent only when there is a subscriber.
            DebugMessageEvent?.Invoke(this, e);
        }

        private void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            // Forwards the format string and objects to ShowDebugMsg.
            ShowDebugMsg(e.Format, e.Obj);
        }

        public void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        //##################################################################
        //##################################################################
        //##################################################################
        //########################## enumuerations #########################
        //##################################################################
        //##################################################################
        //##################################################################

        private enum EnumFilterVirtualDevicesView
        {
            /// <summary>
            /// Members take the default values 0 to 3; InitComboBoxVirtualDevices stores them as
            /// combo item Ids and ReloadDevicesView switches on the same casts, so both sides must
            /// change together.
            /// </summary>
            All,
            DaliGroups,
            DaliSingleDevices,
            DaliSensors,
        }
    }
}
