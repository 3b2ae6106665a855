using Mvvm.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Defines the <see cref="DaliGroup" />
    /// </summary>
    /// <inheritdoc cref="DaliBaseDevice" />
    /// <inheritdoc cref="IDaliGroup" />
    public class DaliGroup : DaliBaseDevice, IDaliGroup
    {
        #region Fields

        /// <summary>
        /// Set only by the constructors; there is no setter for GroupType.
        /// </summary>
        private EnumDaliGroupType m_eDaliGroupType;

        /// <summary>
        /// Holds both filled and empty containers. IsAssigned, State, the commissioning state and
        /// both tables are all derived from this list each time they are read.
        /// </summary>
        private List<IDaliRealDeviceContainer> m_liAssignedRealDeviceContainers;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the dali device category.
        /// </summary>
        /// <value>The dali device category.</value>
        public EnumDaliDeviceCategory DaliDeviceCategory => EnumDaliDeviceCategory.dcGroup;

        /// <summary>
        /// Gets the type of the group.
        /// </summary>
        /// <value>The type of the group.</value>
        public EnumDaliGroupType GroupType => m_eDaliGroupType;

        /// <summary>
        /// Gets or sets the assigned dali real device containers.
        /// </summary>
        /// <value>The assigned dali real device containers.</value>
        public List<IDaliRealDeviceContainer> AssignedRealDeviceContainers { get => m_liAssignedRealDeviceContainers; set => SetAssignedRealDeviceContainers(value); }

        /// <summary>
        /// Gets the count assigned dali real device containers.
        /// </summary>
        /// <value>The count assigned dali real device containers.</value>
        public int CountAssignedRealDeviceContainers => m_liAssignedRealDeviceContainers.Count;

        /// <summary>
        /// Gets a value indicating whether HasNotAssignedRealDeviceContainer.
        /// </summary>
        /// <value><c>true</c> if has not assigned dali real device container; otherwise, <c>false</c>.</value>
        public bool HasNotAssignedRealDeviceContainer => GetHasNotAssignedRealDeviceContainer();

        /// <summary>
        /// Gets the assigned dali real device.
        /// </summary>
        /// <value>The assigned dali real device.</value>
        public List<IDaliRealDevice> AssignedRealDevices => GetAssignedRealDevices();

        /// <summary>
        /// Gets the count assigned dali real devices.
        /// </summary>
        /// <value>The count assigned dali real devices.</value>
        public int CountAssignedRealDevices => GetAssignedRealDevices().Count;

        /// <summary>
        /// Gets a value indicating whether IsAssigned.
        /// </summary>
        /// <value><c>true</c> if is assigned; otherwise, <c>false</c>.</value>
        public bool IsAssigned => GetIsAssigned();

        /// <summary>
        /// Gets the group assignment table.
        /// </summary>
        /// <value>The group assignment table.</value>
        public GroupAssignmentTable GroupAssignmentTable => CreateGroupAssignmentTableFromAssignedRealDevices(GetAssignedRealDevices());

        /// <summary>
        /// Gets the empty container table.
        /// </summary>
        /// <value>The empty container table.</value>
        public EmptyContainerTable EmptyContainerTable => CreateEmptyContainerTableFromAssignedEmptyRealDeviceContainers(m_liAssignedRealDeviceContainers);

        /// <summary>
        /// Gets the state of the commissioning.
        /// </summary>
        /// <value>The state of the commissioning.</value>
        public EnumDaliDeviceCommissioningState CommissioningState => GetCommissioningState();


        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliGroup"/> class.
        /// </summary>
        public DaliGroup() : this(string.Empty, false, DaliConst.nINSTANCE_NUMBER_INVALID, DaliConst.bETS_SHORT_ADDRESS_INVALID, DaliConst.nLONG_ADDRESS_INVALID, 0x00, EnumDaliDeviceState.dsNotAssigned, EnumDaliDeviceCommissioningState.dcsNotCommissioned, false) { }


        /// <summary>
        /// Initializes a new instance of the <see cref="DaliGroup" /> class.
        /// </summary>
        /// <param name="_sName">The  Sname<see cref="string" />.</param>
        /// <param name="_fError">if set to <c>true</c> [ f error].</param>
        /// <param name="_nInstanceNumber">The  Ninstance number<see cref="uint" />.</param>
        /// <param name="_eDaliGroupType">The  E dali group type<see cref="EnumDaliGroupType" />.</param>
        /// <param name="_eState">The  E state<see cref="EnumDaliDeviceState" />.</param>
        /// <param name="_eCommissioningState">The  E commissioning state<see cref="EnumDaliDeviceCommissioningState" />.</param>
        /// <param name="_fIsSelected">if set to <c>true</c> [ f is selected].</param>
        
        public DaliGroup(string _sName, bool _fError, uint _nInstanceNumber, EnumDaliGroupType _eDaliGroupType, EnumDaliDeviceState _eState, 
            EnumDaliDeviceCommissioningState _eCommissioningState, bool _fIsSelected) 
            : this(_sName, _fError, _nInstanceNumber, DaliConst.bETS_SHORT_ADDRESS_INVALID, DaliConst.nLONG_ADDRESS_INVALID, _eDaliGroupType, _eState, _eCommissioningState, _fIsSelected)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DaliGroup" /> class.
        /// </summary>
        /// <param name="_sName">The  Sname<see cref="string" />.</param>
        /// <param name="_fError">if set to <c>true</c> [ f error].</param>
        /// <param name="_nInstanceNumber">The  Ninstance number<see cref="uint" />.</param>
        /// <param name="_bShortAddress">The  Bshort address<see cref="byte" />.</param>
        /// <param name="_nLongAddress">The  Nlong address<see cref="uint" />.</param>
        /// <param name="_eDaliGroupType">The  E dali group type<see cref="EnumDaliGroupType" />.</param>
        /// <param name="_eState">The  E state<see cref="EnumDaliDeviceState" />.</param>
        /// <param name="_eCommissioningState">The  E commissioning state<see cref="EnumDaliDeviceCommissioningState" />.</param>
        /// <param name="_fIsSelected">if set to <c>true</c> [ f is selected].</param>
        
        public DaliGroup(string _sName, bool _fError, uint _nInstanceNumber, byte _bShortAddress, uint _nLongAddress, EnumDaliGroupType _eDaliGroupType,
            EnumDaliDeviceState _eState, EnumDaliDeviceCommissioningState _eCommissioningState, bool _fIsSelected)
            : base(_sName, _fError, _nInstanceNumber, _bShortAddress, _nLongAddress, 
         _eState, _eCommissioningState, _fIsSelected)
        {
            m_eDaliGroupType = _eDaliGroupType;
            // Starts empty, so a new group is not assigned and reports not commissioned.
            m_liAssignedRealDeviceContainers = new List<IDaliRealDeviceContainer>();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DaliGroup" /> class.
        /// </summary>
        /// <param name="_daliGroup">The  Dali group<see cref="IDaliGroup" />.</param>
        /// <exception cref="ArgumentNullException">.</exception>
        public DaliGroup(IDaliGroup _daliGroup) 
            : base(_daliGroup)
        {
            if (_daliGroup == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliGroup)}' must not be 'null']");
            }
            m_eDaliGroupType = _daliGroup.GroupType;
            // The list is copied, so later adds and removes on either group do not affect the
            // other. The container objects themselves are shared between both groups.
            m_liAssignedRealDeviceContainers = new List<IDaliRealDeviceContainer>(_daliGroup.AssignedRealDeviceContainers);
        }


        #endregion

        #region Methods

        /// <summary>
        /// The AddRealDeviceContainer.
        /// </summary>
        /// <param name="_realDeviceContainer">The  Real device container<see cref="IDaliRealDeviceContainer" />.</param>
        public void AddRealDeviceContainer(IDaliRealDeviceContainer _realDeviceContainer)
        {
            if (_realDeviceContainer == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_realDeviceContainer)}' must not be 'null']");
            }
            if (CanAddRealDeviceContainer(_realDeviceContainer))
            {
                m_liAssignedRealDeviceContainers.Add(_realDeviceContainer);
            }
            else
            {
                // Reached only when another container already uses this short address.
                throw new ArgumentException($"Argument is out of range. [{nameof(ShortAddress)} = {_realDeviceContainer.ShortAddress}]");
            }
        }


        /// <summary>
        /// The RemoveRealDeviceContainer.
        /// </summary>
        /// <param name="_realDeviceContainer">The  Real device container<see cref="IDaliRealDeviceContainer" />.</param>
        public bool RemoveRealDeviceContainer(IDaliRealDeviceContainer _realDeviceContainer)
        {
            if (_realDeviceContainer == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_realDeviceContainer)}' must not be 'null']");
            }
            // Uses the list's own equality, so only that container instance or an equal one is
            // removed. Returns false if it is not present.
            return m_liAssignedRealDeviceContainers.Remove(_realDeviceContainer);
        }


        /// <summary>
        /// The CanAddRealDeviceContainer.
        /// </summary>
        /// <param name="_realDeviceContainer">The  Real device container<see cref="IDaliRealDeviceContainer" />.</param>
        private bool CanAddRealDeviceContainer(IDaliRealDeviceContainer _realDeviceContainer)
        {
            bool fResult = true;
            foreach (IDaliRealDeviceContainer realDeviceContainer in m_liAssignedRealDeviceContainers)
            {
                // Short addresses must be unique among all containers, empty or filled. For
                // example, adding a second container with address 5 while one with address 5
                // exists is rejected.
                if(realDeviceContainer.ShortAddress == _realDeviceContainer.ShortAddress)
                {
                    fResult = false;
                    break;
                }
            }
            return fResult;
        }


        /// <summary>
        /// The CanAssignRealDeviceToRealDeviceContainer.
        /// </summary>
        /// <param name="_realDevice">The  Dali real device<see cref="IDaliRealDevice" />.</param>
        /// <param name="_realDeviceContainer">The  Dali real device container<see cref="IDaliRealDeviceContainer" />.</param>
        private bool CanAssignRealDeviceToRealDeviceContainer(IDaliRealDevice _realDevice, IDaliRealDeviceContainer _realDeviceContainer)
        {
            bool fResult = false;
            if (!_realDeviceContainer.IsAssigned)
            {
                // A device qualifies if it is not assigned at all, or if it is assigned only to a
                // DALI group. That lets the same device sit in containers of several groups, but
                // not in one already claimed by a single device.
                if (!_realDevice.IsAssigned || _realDevice.IsAssignedToDaliGroup)
                {
                    // The container's short address must equal the device's assignment short
                    // address. Containers therefore match by address, not by object identity.
                    if (_realDeviceContainer.ShortAddress == _realDevice.GetShortAddressForAssignment())
                    {
                        fResult = true;
                    }
                }
            }
            return fResult;
        }


        /// <summary>
        /// The Commission.
        /// </summary>
        public void Commission()
        {
        }


        /// <summary>
        /// The ExistsEmptyRealDeviceContainerForRealDevice.
        /// </summary>
        /// <param name="_realDevice">The  Dali real device<see cref="IDaliRealDevice" />.</param>
        private bool ExistsEmptyRealDeviceContainerForRealDevice(IDaliRealDevice _realDevice)
        {
            bool fResult = false;
            foreach (IDaliRealDeviceContainer realDeviceContainer in m_liAssignedRealDeviceContainers)
            {
                if (CanAssignRealDeviceToRealDeviceContainer(_realDevice, realDeviceContainer))
                {
                    fResult = true;
                    break;
                }
            }
            return fResult;
        }


        /// <summary>
        /// The GetEmptyRealDeviceContainerForRealDevice.
        /// </summary>
        /// <param name="_realDevice">The  Dali real device<see cref="IDaliRealDevice" />.</param>
        private IDaliRealDeviceContainer GetEmptyRealDeviceContainerForRealDevice(IDaliRealDevice _realDevice)
        {
            // A null device yields no container rather than an exception.
            if (_realDevice == null)
            {
                return null;
            }
            IDaliRealDeviceContainer rdcResult = null;
            foreach (IDaliRealDeviceContainer realDeviceContainer in m_liAssignedRealDeviceContainers)
            {
                if (CanAssignRealDeviceToRealDeviceContainer(_realDevice, realDeviceContainer))
                {
                    rdcResult = realDeviceContainer;
                    break;
                }
            }
            return rdcResult;
        }


        /// <summary>
        /// The AssignRealDeviceOrCreateContainer.
        /// </summary>
        /// <param name="_realDevice">The  Dali real device<see cref="IDaliRealDevice" />.</param>
        /// <param name="_bShortAddressForRealDeviceContainer">The  Bshort address for real device container<see cref="byte" />.</param>
        /// <param name="_fncCreateRealDeviceContainer">The  Fnc create real device container<see cref="Func{IDaliGroup, IDaliRealDevice, byte, IDaliRealDeviceContainer}" />.</param>
        /// <exception cref="ArgumentNullException">.</exception>
        public void AssignRealDeviceOrCreateContainer(IDaliRealDevice _realDevice, byte _bShortAddressForRealDeviceContainer,
            Func<IDaliGroup, IDaliRealDevice, byte, IDaliRealDeviceContainer> _fncCreateRealDeviceContainer)
        {
            if (_realDevice == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_realDevice)}' must not be 'null']");
            }
            // Evaluated once so both branch conditions below see the same answer.
            bool fEmptyRealDeviceContainerForRealDeviceExists = ExistsEmptyRealDeviceContainerForRealDevice(_realDevice);
            // There are three outcomes. An unassigned device with no matching empty container gets
            // a new container from the factory. A matching empty container is filled, even if one
            // was just found above. A device already held here with no empty match changes nothing
            // except the state refresh.
            if (!IsAssignedRealDevice(_realDevice) && !fEmptyRealDeviceContainerForRealDeviceExists)
            {
                // The factory receives this group, the device and the caller's short address. Its
                // result is added directly, without going through AddRealDeviceContainer.
                IDaliRealDeviceContainer realDeviceContainer = _fncCreateRealDeviceContainer(this, _realDevice, _bShortAddressForRealDeviceContainer);
                m_liAssignedRealDeviceContainers.Add(realDeviceContainer);
            }
            else if( fEmptyRealDeviceContainerForRealDeviceExists)
            {
                IDaliRealDeviceContainer emptyRealDeviceContainer = GetEmptyRealDeviceContainerForRealDevice(_realDevice);
                if (emptyRealDeviceContainer != null)
                {
                    emptyRealDeviceContainer.AssignRealDevice(_realDevice);
                }
            }
            UpdateStates();
        }


        /// <summary>
        /// The AssignRealDeviceToEmptyContainer.
        /// </summary>
        /// <param name="_realDeviceContainer">The  Real device container<see cref="IDaliRealDeviceContainer" />.</param>
        /// <param name="_realDevice">The  Dali real device<see cref="IDaliRealDevice" />.</param>
        /// <exception cref="ArgumentNullException">.</exception>
        public void AssignRealDeviceToEmptyContainer(IDaliRealDeviceContainer _realDeviceContainer, IDaliRealDevice _realDevice)
        {
            if (_realDeviceContainer == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_realDeviceContainer)}' must not be 'null']");
            }
            if (_realDevice == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_realDevice)}' must not be 'null']");
            }
            // Only an empty container may receive a device. Filling an occupied one would silently
            // drop its current device.
            if (_realDeviceContainer.IsAssigned)
            {
                throw new ArgumentException($"Argument is not valid. ['{nameof(_realDeviceContainer)}' is already assigned]");
            }
            // This rejects only devices held by a single device. A device assigned to another
            // group may still be placed in this container.
            if (_realDevice.IsAssignedToDaliSingleDevice)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_realDevice)}' is already assigned]");
            }
            _realDeviceContainer.AssignRealDevice(_realDevice);
            UpdateStates();
        }


        /// <summary>
        /// The DeAssignRealDevice.
        /// </summary>
        /// <param name="_realDevice">The  Dali real device<see cref="IDaliRealDevice" />.</param>
        /// <exception cref="ArgumentNullException">.</exception>
        public void DeAssignRealDevice(IDaliRealDevice _realDevice)
        {
            if (_realDevice == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_realDevice)}' must not be 'null']");
            }
            // State is recomputed only if a container was actually emptied.
            if (EmptyRealDeviceContainer(_realDevice))
            {
                UpdateStates();
            }
        }

        /// <summary>
        /// The DeAssignRealDevices.
        /// </summary>
        /// <param name="_liRealDevices">The  Li real devices<see cref="List{IDaliRealDevice}" />.</param>
        /// <exception cref="ArgumentNullException">.</exception>
        public void DeAssignRealDevices(List<IDaliRealDevice> _liRealDevices)
        {
            if (_liRealDevices == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_liRealDevices)}' must not be 'null']");
            }
            // Each call may refresh the state on its own. The final call refreshes it again, which
            // also covers an empty list.
            foreach (IDaliRealDevice realDevice in _liRealDevices)
            {
                DeAssignRealDevice(realDevice);
            }
            UpdateStates();
        }


        /// <summary>
        /// The DeAssignAllRealDevices.
        /// </summary>
        public void DeAssignAllRealDevices()
        {
            // With no filled container, nothing is emptied and State is left untouched.
            if (IsAssigned)
            {
                EmptyAllRealDeviceContainers();
                UpdateStates();
            }
        }


        /// <summary>
        /// The GetRealDeviceContainer.
        /// </summary>
        /// <param name="_realDevice">The  Dali real device<see cref="IDaliRealDevice" />.</param>
        public IDaliRealDeviceContainer GetRealDeviceContainer(IDaliRealDevice _realDevice)
        {
            if (_realDevice == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_realDevice)}' must not be 'null']");
            }
            IDaliRealDeviceContainer rdcResult = null;
            foreach (IDaliRealDeviceContainer realDeviceContainer in m_liAssignedRealDeviceContainers)
            {
                // Matches by device ID rather than reference, so a different instance with the
                // same ID finds the container. Empty containers are skipped. Returns null if no
                // container holds the device.
                if (realDeviceContainer.IsAssigned && realDeviceContainer.DaliRealDevice.ID == _realDevice.ID)
                {
                    rdcResult = realDeviceContainer;
                    break;
                }
            }
            return rdcResult;
        }

        /// <summary>
        /// The GetCommissioningState.
        /// </summary>
        private EnumDaliDeviceCommissioningState GetCommissioningState()
        {
            EnumDaliDeviceCommissioningState dcsResult = EnumDaliDeviceCommissioningState.dcsCommissioned;
            int nNotCommissionedCounter = 0;
            foreach(IDaliRealDeviceContainer realDeviceContainer in m_liAssignedRealDeviceContainers)
            {
                // A single container that requires commissioning decides the whole group. The loop
                // stops there, so that container is never added to the counter, and the check
                // below cannot override the result.
                if(realDeviceContainer.CommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioningRequired)
                {
                    dcsResult = EnumDaliDeviceCommissioningState.dcsCommissioningRequired;
                    break;
                }
                if (realDeviceContainer.CommissioningState == EnumDaliDeviceCommissioningState.dcsNotCommissioned)
                {
                    nNotCommissionedCounter++;
                }
            }
            // The group is not commissioned only when every container is not commissioned. An
            // empty list also lands here, because 0 equals 0. Any mix of commissioned and not
            // commissioned containers, with none requiring commissioning, leaves the result as
            // commissioned.
            if (nNotCommissionedCounter == m_liAssignedRealDeviceContainers.Count)
            {
                dcsResult = EnumDaliDeviceCommissioningState.dcsNotCommissioned;
            }
                
            return dcsResult;
        }


        /// <summary>
        /// The UpdateStates.
        /// </summary>
        private void UpdateStates()
        {
            UpdateStateAssigned();            
        }


        /// <summary>
        /// The GetAssignedRealDevices.
        /// </summary>
        private List<IDaliRealDevice> GetAssignedRealDevices()
        {
            // A new list on every call. Adding to or removing from it does not change the group's
            // containers.
            List<IDaliRealDevice> liDaliRealDevices = new List<IDaliRealDevice>();
            foreach (IDaliRealDeviceContainer realDeviceContainer in m_liAssignedRealDeviceContainers)
            {
                if (realDeviceContainer.IsAssigned)
                {
                    liDaliRealDevices.Add(realDeviceContainer.DaliRealDevice);
                }
            }
            return liDaliRealDevices;
        }


        /// <summary>
        /// The EmptyRealDeviceContainer.
        /// </summary>
        /// <param name="_realDevice">The  Dali real device<see cref="IDaliRealDevice" />.</param>
        /// <exception cref="ArgumentNullException">.</exception>
        public bool EmptyRealDeviceContainer(IDaliRealDevice _realDevice)
        {
            if (_realDevice == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_realDevice)}' must not be 'null']");
            }
            bool fResult = false;
            IDaliRealDeviceContainer realDeviceContainer = GetRealDeviceContainer(_realDevice);
            if (realDeviceContainer != null)
            {
                // The container found above already satisfies this test. The device is removed
                // only from the first container holding its ID.
                if (realDeviceContainer.IsAssigned && realDeviceContainer.DaliRealDevice.ID == _realDevice.ID)
                {
                    realDeviceContainer.DeAssignRealDevice();
                    fResult = true;
                }
            }
            return fResult;
        }

        /// <summary>
        /// The EmptyAllRealDeviceContainers.
        /// </summary>
        public void EmptyAllRealDeviceContainers()
        {
            foreach(IDaliRealDeviceContainer realDeviceContainer in m_liAssignedRealDeviceContainers)
            {
                if (realDeviceContainer.IsAssigned)
                {
                    realDeviceContainer.DeAssignRealDevice();
                }
            }
        }


        /// <summary>
        /// The GetHasNotAssignedRealDeviceContainer().
        /// </summary>
        private bool GetHasNotAssignedRealDeviceContainer()
        {
            bool fResult = false;
            foreach(IDaliRealDeviceContainer realDeviceContainer in m_liAssignedRealDeviceContainers)
            {
                // True as soon as one container has no device. An empty list gives false.
                if (!realDeviceContainer.IsAssigned)
                {
                    fResult = true;
                    break;
                }
            }
            return fResult;
        }


        /// <summary>
        /// The GetIsAssigned.
        /// </summary>
        private bool GetIsAssigned()
        {
            bool fResult = false;
            // True as soon as one container holds a device. An empty list gives false.
            foreach (IDaliRealDeviceContainer realDeviceContainer in m_liAssignedRealDeviceContainers)
            {
                if (realDeviceContainer.IsAssigned)
                {
                    fResult = true;
                    break;
                }
            }
            return fResult;
        }


        /// <summary>
        /// The IsAssignedRealDevice.
        /// </summary>
        /// <param name="_realDevice">The  Dali real device<see cref="IDaliRealDevice" />.</param>
        private bool IsAssignedRealDevice(IDaliRealDevice _realDevice)
        {
            bool fResult = false;
            foreach (IDaliRealDeviceContainer realDeviceContainer in m_liAssignedRealDeviceContainers)
            {
                // Matches by device ID, not reference, and skips empty containers.
                if (realDeviceContainer.IsAssigned && realDeviceContainer.DaliRealDevice.ID == _realDevice.ID)
                {
                    fResult = true;
                    break;
                }
            }
            return fResult;
        }


        /// <summary>
        /// The SetAssignedRealDeviceContainers.
        /// </summary>
        /// <param name="_liAssignedRealDeviceContainers">The  Assigned real device containers<see cref="IDaliRealDeviceContainer" />.</param>
        private void SetAssignedRealDeviceContainers(List<IDaliRealDeviceContainer> _liAssignedRealDeviceContainers)
        {
            // The comparison is by reference. Only replacing the whole list raises the change
            // notification. Add, Remove and assignments inside containers change the same list in
            // place and raise no notification for this property.
            if (m_liAssignedRealDeviceContainers == _liAssignedRealDeviceContainers)
            {
                return;
            }
            m_liAssignedRealDeviceContainers = _liAssignedRealDeviceContainers;
            NotifyPropertyChanged(nameof(AssignedRealDeviceContainers));
        }
        

        /// <summary>
        /// The UpdateStateAssigned.
        /// </summary>
        private void UpdateStateAssigned()
        {
            // A group counts as assigned as soon as any one container holds a device. Empty
            // containers alone leave it not assigned.
            if (IsAssigned)
            {
                State = EnumDaliDeviceState.dsAssigned;
            }
            else
            {
                State = EnumDaliDeviceState.dsNotAssigned;
            }
        }


        /// <summary>
        /// The CreateGroupAssignmentTableFromAssignedRealDevices.
        /// </summary>
        /// <param name="_liAssignedRealDevices">The  Assigned real devices<see cref="List{IDaliRealDevice}" />.</param>
        private GroupAssignmentTable CreateGroupAssignmentTableFromAssignedRealDevices(List<IDaliRealDevice> _liAssignedRealDevices)
        {
            // Built fresh on every read of GroupAssignmentTable, so it always reflects the current
            // containers.
            GroupAssignmentTable groupAssignmentTable = new GroupAssignmentTable();
            foreach (IDaliRealDevice realDevice in _liAssignedRealDevices)
            {
                byte bShortAddress = realDevice.GetShortAddressForAssignment();
                // Devices whose assignment short address is 0 are left out of the table.
                if (bShortAddress != 0)
                {
                    groupAssignmentTable.Assign(bShortAddress);
                }
            }
            return groupAssignmentTable;
        }


        /// <summary>
        /// The CreateEmptyContainerTableFromAssignedEmptyRealDeviceContainers.
        /// </summary>
        /// <param name="_liAssignedRealDeviceContainers">The  Assigned real device containers<see cref="List{IDaliRealDeviceContainer}" />.</param>
        private EmptyContainerTable CreateEmptyContainerTableFromAssignedEmptyRealDeviceContainers(List<IDaliRealDeviceContainer> _liAssignedRealDeviceContainers)
        {
            // Built fresh on every read of EmptyContainerTable. Changes to the returned table do
            // not feed back into the group.
            EmptyContainerTable emptyContainerTable = new EmptyContainerTable();
            foreach (IDaliRealDeviceContainer realDeviceContainer in _liAssignedRealDeviceContainers)
            {
                byte bShortAddress = realDeviceContainer.ShortAddress;
                // Only containers without a device, and with a short address other than 0, are
                // marked in the table.
                if (!realDeviceContainer.IsAssigned && bShortAddress != 0)
                {
                    emptyContainerTable.Empty(bShortAddress);
                }
            }
            return emptyContainerTable;
        }


        #endregion
    }
}
