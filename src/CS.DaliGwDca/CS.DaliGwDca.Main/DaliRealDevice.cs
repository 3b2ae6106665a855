using Mvvm.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Defines the <see cref="DaliRealDevice" />
    /// </summary>
    public class DaliRealDevice : DaliBaseDevice, IDaliRealDevice
    {
        #region Fields

        private string m_sAssignedName;

        private byte m_bAssignedShortAddress;

        private List<IDaliDeviceTypeAndSubInfo> m_liDaliDeviceTypeAndSubInfos;

        private List<IDaliVirtualDevice> m_liAssignedVirtualDevices;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the assigned.
        /// </summary>
        /// <value>The name of the assigned.</value>
        public string AssignedName { get => m_sAssignedName; set => SetAssignedName(value); }

        /// <summary>
        /// Gets or sets the assigned short address.
        /// </summary>
        /// <value>The assigned short address.</value>
        public byte AssignedShortAddress { get => m_bAssignedShortAddress; set => SetAssignedShortAddress(value); }

        /// <summary>
        /// Gets or sets the dali device type and sub infos.
        /// </summary>
        /// <value>The dali device type and sub infos.</value>
        public List<IDaliDeviceTypeAndSubInfo> DaliDeviceTypeAndSubInfos { get => m_liDaliDeviceTypeAndSubInfos; set => SetDaliDeviceTypeAndSubInfos(value); }

        /// <summary>
        /// Gets or sets the assigned virtual devices.
        /// </summary>
        /// <value>The assigned virtual devices.</value>
        public List<IDaliVirtualDevice> AssignedVirtualDevices { get => m_liAssignedVirtualDevices; set => SetAssignedVirtualDevices(value); }

        /// <summary>
        /// Gets the count assigned virtual devices.
        /// </summary>
        /// <value>The count assigned virtual devices.</value>
        public int CountAssignedVirtualDevices => m_liAssignedVirtualDevices.Count;

        /// <summary>
        /// Gets a value indicating whether IsAssigned.
        /// </summary>
        /// <value><c>true</c> if is assigned; otherwise, <c>false</c>.</value>
        public bool IsAssigned => GetIsAssigned();

        /// <summary>
        /// Gets a value indicating whether IsAssignedToDaliGroup.
        /// </summary>
        /// <value><c>true</c> if is assigned to dali group; otherwise, <c>false</c>.</value>
        public bool IsAssignedToDaliGroup => GetIsAssignedToDaliGroup();

        /// <summary>
        /// Gets a value indicating whether IsAssignedToDaliSingleDevice.
        /// </summary>
        /// <value><c>true</c> if is assigned to dali single device; otherwise, <c>false</c>.</value>
        public bool IsAssignedToDaliSingleDevice => GetIsAssignedToDaliSingleDevice();

        /// <summary>
        /// Gets a value indicating whether IsMultitype.
        /// </summary>
        /// <value><c>true</c> if is multitype; otherwise, <c>false</c>.</value>
        public bool IsMultitype => DaliDeviceTypeAndSubInfos.Count > 1;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliRealDevice"/> class.
        /// </summary>
        public DaliRealDevice()
        {
            m_sAssignedName = Name;
            m_bAssignedShortAddress = 0x00;
            m_liDaliDeviceTypeAndSubInfos = new List<IDaliDeviceTypeAndSubInfo>();
            m_liAssignedVirtualDevices = new List<IDaliVirtualDevice>();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DaliRealDevice" /> class.
        /// </summary>
        /// <param name="_sName">The  Sname<see cref="string" />.</param>
        /// <param name="_nInstanceNumber">The  Ninstance number<see cref="uint" />.</param>
        /// <param name="_bShortAddress">The  Bshort address<see cref="byte" />.</param>
        /// <param name="_nLongAddress">The  Nlong address<see cref="uint" />.</param>
        /// <param name="_eCommissioningState">The  E commissioning state<see cref="EnumDaliDeviceCommissioningState" />.</param>
        /// <param name="_sAssignedName">The  S assigned name<see cref="string" />.</param>
        /// <param name="_bAssignedShortAddress">The  B assigned short address<see cref="byte" />.</param>
        /// <param name="_liDaliDeviceTypeAndSubInfos">The  Li dali device type and sub infos<see cref="List{IDaliDeviceTypeAndSubInfo}" />.</param>
        public DaliRealDevice(string _sName, uint _nInstanceNumber, byte _bShortAddress, uint _nLongAddress, 
            EnumDaliDeviceCommissioningState _eCommissioningState, string _sAssignedName, byte _bAssignedShortAddress, 
            List<IDaliDeviceTypeAndSubInfo> _liDaliDeviceTypeAndSubInfos)
            : this(_sName, false, _nInstanceNumber, _bShortAddress, _nLongAddress, _eCommissioningState, _sAssignedName, _bAssignedShortAddress, 
                  _liDaliDeviceTypeAndSubInfos, false)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DaliRealDevice" /> class.
        /// </summary>
        /// <param name="_sName">The  Sname<see cref="string" />.</param>
        /// <param name="_fError">if set to <c>true</c> [ f error].</param>
        /// <param name="_nInstanceNumber">The  Ninstance number<see cref="uint" />.</param>
        /// <param name="_bShortAddress">The  Bshort address<see cref="byte" />.</param>
        /// <param name="_nLongAddress">The  Nlong address<see cref="uint" />.</param>
        /// <param name="_eCommissioningState">The  E commissioning state<see cref="EnumDaliDeviceCommissioningState" />.</param>
        /// <param name="_sAssignedName">The  S assigned name<see cref="string" />.</param>
        /// <param name="_bAssignedShortAddress">The  B assigned short address<see cref="byte" />.</param>
        /// <param name="_liDaliDeviceTypeAndSubInfos">The  Li dali device type and sub infos<see cref="List{IDaliDeviceTypeAndSubInfo}" />.</param>
        /// <param name="_fIsSelected">if set to <c>true</c> [ f is selected].</param>
        public DaliRealDevice(string _sName, bool _fError, uint _nInstanceNumber, byte _bShortAddress, uint _nLongAddress, 
            EnumDaliDeviceCommissioningState _eCommissioningState, string _sAssignedName, byte _bAssignedShortAddress, 
            List<IDaliDeviceTypeAndSubInfo> _liDaliDeviceTypeAndSubInfos, bool _fIsSelected)
            : base(_sName, _fError, _nInstanceNumber, _bShortAddress, _nLongAddress, EnumDaliDeviceState.dsNotAssigned, _eCommissioningState, _fIsSelected)
        {
           
            m_sAssignedName = _sAssignedName;
            m_bAssignedShortAddress = _bAssignedShortAddress;
            m_liDaliDeviceTypeAndSubInfos = _liDaliDeviceTypeAndSubInfos;
            m_liAssignedVirtualDevices = new List<IDaliVirtualDevice>();
        }


        

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliRealDevice" /> class.
        /// </summary>
        /// <param name="_daliRealDevice">The  Dali real device<see cref="IDaliRealDevice" />.</param>
        /// <exception cref="ArgumentNullException">.</exception>
        public DaliRealDevice(IDaliRealDevice _daliRealDevice) 
            : base(_daliRealDevice)
        {
            if (_daliRealDevice == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_daliRealDevice)}' must not be 'null']");
            }

            m_sAssignedName = _daliRealDevice.AssignedName;
            m_bAssignedShortAddress = _daliRealDevice.AssignedShortAddress;
            m_liDaliDeviceTypeAndSubInfos = _daliRealDevice.DaliDeviceTypeAndSubInfos;
            m_liAssignedVirtualDevices = new List<IDaliVirtualDevice>(_daliRealDevice.AssignedVirtualDevices);
        }


        #endregion

        #region Methods

        /// <summary>
        /// The AssignVirtualDevice.
        /// </summary>
        /// <param name="_virtualDevice">The  Virtual device<see cref="IDaliVirtualDevice" />.</param>
        /// <param name="_fUpdateCommissioningState">The  F update commissioning state<see cref="bool" />.</param>
        /// <exception cref="ArgumentNullException">.</exception>
        public void AssignVirtualDevice(IDaliVirtualDevice _virtualDevice, bool _fUpdateCommissioningState)
        {
            if (_virtualDevice == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_virtualDevice)}' must not be 'null']");
            }

            if (!m_liAssignedVirtualDevices.Contains(_virtualDevice))
            {
                m_liAssignedVirtualDevices.Add(_virtualDevice);

                UpdateStateAssigned();
                if (_fUpdateCommissioningState)
                {
                    UpdateCommissioningState();
                }
            }
        }


        /// <summary>
        /// The Commission.
        /// </summary>
        public void Commission()
        {
            UpdateCommissioningStateWhenComissioned();
        }


        /// <summary>
        /// The CreateListDaliDeviceTypeAndSubInfos.
        /// </summary>
        /// <param name="_liDaliDeviceTypes">The  Li dali device types<see cref="List{EnumDaliDeviceType}" />.</param>
        /// <param name="_liDaliSubInfos">The  Li dali sub infos<see cref="List{SubInformationOfDaliDeviceType}" />.</param>
        /// <exception cref="ArgumentNullException">.</exception>
        /// <exception cref="ArgumentOutOfRangeException">.</exception>
        public static List<IDaliDeviceTypeAndSubInfo> CreateListDaliDeviceTypeAndSubInfos(List<EnumDaliDeviceType> _liDaliDeviceTypes, List<SubInformationOfDaliDeviceType> _liDaliSubInfos)
        {
            if (_liDaliDeviceTypes == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_liDaliDeviceTypes)}' must not be 'null']");
            }
            if (_liDaliSubInfos == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_liDaliSubInfos)}' must not be 'null']");
            }
            if(_liDaliDeviceTypes.Count != _liDaliSubInfos.Count)
            {
                throw new ArgumentOutOfRangeException($"Argument is out of range. [{nameof(_liDaliSubInfos.Count)} = {_liDaliSubInfos.Count}]");
            }
            List<IDaliDeviceTypeAndSubInfo> liDaliDeviceTypeAndSubInfos = new List<IDaliDeviceTypeAndSubInfo>();
            int nIndex = 0;
            foreach (EnumDaliDeviceType daliDeviceType in _liDaliDeviceTypes)
            {
                if (daliDeviceType != EnumDaliDeviceType.Unused)
                {
                    SubInformationOfDaliDeviceType daliSubInfo = _liDaliSubInfos.ElementAt(nIndex);
                    IDaliDeviceTypeAndSubInfo daliDeviceTypeAndSubInfo = new DaliDeviceTypeAndSubInfo(daliDeviceType, daliSubInfo);
                    liDaliDeviceTypeAndSubInfos.Add(daliDeviceTypeAndSubInfo);
                }
                nIndex++;
            }
            return liDaliDeviceTypeAndSubInfos;
        }


        /// <summary>
        /// The CreateListDaliDeviceTypes.
        /// </summary>
        /// <param name="_liDaliDeviceTypeAndSubInfos">The  Li dali device type and sub infos<see cref="List{IDaliDeviceTypeAndSubInfo}" />.</param>
        /// <exception cref="ArgumentNullException">.</exception>
        public static List<EnumDaliDeviceType> CreateListDaliDeviceTypes(List<IDaliDeviceTypeAndSubInfo> _liDaliDeviceTypeAndSubInfos)
        {
            if (_liDaliDeviceTypeAndSubInfos == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_liDaliDeviceTypeAndSubInfos)}' must not be 'null']");
            }
            List<EnumDaliDeviceType> liDaliDeviceTypes = new List<EnumDaliDeviceType>();
            foreach (IDaliDeviceTypeAndSubInfo daliDeviceTypeAndSubInfo in _liDaliDeviceTypeAndSubInfos)
            {
                EnumDaliDeviceType daliDeviceType = daliDeviceTypeAndSubInfo.DaliDeviceType;
                liDaliDeviceTypes.Add(daliDeviceType);
            }
            return liDaliDeviceTypes;
        }


        /// <summary>
        /// The CreateListSubInformationOfDaliDeviceTypes.
        /// </summary>
        /// <param name="_liDaliDeviceTypeAndSubInfos">The  Li dali device type and sub infos<see cref="List{IDaliDeviceTypeAndSubInfo}" />.</param>
        /// <exception cref="ArgumentNullException">.</exception>
        public static List<SubInformationOfDaliDeviceType> CreateListSubInformationOfDaliDeviceTypes(List<IDaliDeviceTypeAndSubInfo> _liDaliDeviceTypeAndSubInfos)
        {
            if (_liDaliDeviceTypeAndSubInfos == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_liDaliDeviceTypeAndSubInfos)}' must not be 'null']");
            }
            List<SubInformationOfDaliDeviceType> subInformationOfDaliDeviceTypes = new List<SubInformationOfDaliDeviceType>();
            foreach (IDaliDeviceTypeAndSubInfo daliDeviceTypeAndSubInfo in _liDaliDeviceTypeAndSubInfos)
            {
                SubInformationOfDaliDeviceType subInformationOfDaliDeviceType = daliDeviceTypeAndSubInfo.SubInfo;
                subInformationOfDaliDeviceTypes.Add(subInformationOfDaliDeviceType);
            }
            return subInformationOfDaliDeviceTypes;
        }


        /// <summary>
        /// The DeAssignVirtualDevice.
        /// </summary>
        /// <param name="_virtualDevice">The  Virtual device<see cref="IDaliVirtualDevice" />.</param>
        /// <exception cref="ArgumentNullException">.</exception>
        public void DeAssignVirtualDevice(IDaliVirtualDevice _virtualDevice)
        {
            if (_virtualDevice == null)
            {
                throw new ArgumentNullException($"Argument is not valid. ['{nameof(_virtualDevice)}' must not be 'null']");
            }
            if (m_liAssignedVirtualDevices.Remove(_virtualDevice))
            {
                UpdateStates();
                UpdateAssignedShortAddress();
            }
        }


        /// <summary>
        /// The DeAssignAllVirtualDevices.
        /// </summary>
        public void DeAssignAllVirtualDevices()
        {
            m_liAssignedVirtualDevices.Clear();
            UpdateStates();
            UpdateAssignedShortAddress();
        }


        /// <summary>
        /// The GetAssignedSingleDevice.
        /// </summary>
        public IDaliSingleDevice GetAssignedSingleDevice()
        {
            IDaliSingleDevice daliSingleDeviceResult = null;
            if (CountAssignedVirtualDevices == 1)
            {
                daliSingleDeviceResult = m_liAssignedVirtualDevices.ElementAt(0) as IDaliSingleDevice;               
            }

            return daliSingleDeviceResult;
        }


        /// <summary>
        /// The GetDaliSubInfoForDaliDeviceType.
        /// </summary>
        /// <param name="_eDeviceType">The  E device type<see cref="EnumDaliDeviceType" />.</param>
        public SubInformationOfDaliDeviceType GetDaliSubInfoForDaliDeviceType(EnumDaliDeviceType _eDeviceType)
        {
            SubInformationOfDaliDeviceType subInformationOfDaliDeviceTypeResult = null;
            int nIndex = GetIndexOfDaliDeviceType(_eDeviceType);
            if (nIndex > -1)
            {
                subInformationOfDaliDeviceTypeResult = m_liDaliDeviceTypeAndSubInfos.ElementAt(nIndex).SubInfo;
            }
            return subInformationOfDaliDeviceTypeResult;
        }


        /// <summary>
        /// The GetIndexOfDaliDeviceType.
        /// </summary>
        /// <param name="_eDeviceType">The  E device type<see cref="EnumDaliDeviceType" />.</param>
        public int GetIndexOfDaliDeviceType(EnumDaliDeviceType _eDeviceType)
        {
            return m_liDaliDeviceTypeAndSubInfos.FindIndex(dt => dt.DaliDeviceType == _eDeviceType);
        }


        /// <summary>
        /// The GetIsAssigned.
        /// </summary>
        private bool GetIsAssigned()
        {
            return CountAssignedVirtualDevices > 0;
        }


        /// <summary>
        /// The GetIsAssignedToDaliGroup.
        /// </summary>
        private bool GetIsAssignedToDaliGroup()
        {
            return IsAssigned && GetAssignedSingleDevice() == null;
        }


        /// <summary>
        /// The GetIsAssignedToDaliSingleDevice.
        /// </summary>
        private bool GetIsAssignedToDaliSingleDevice()
        {
            return IsAssigned && GetAssignedSingleDevice() != null;
        }


        /// <summary>
        /// The GetShortAddressForAssignment.
        /// </summary>
        public byte GetShortAddressForAssignment()
        {
            byte bResult = ShortAddress;
            if (IsAssigned && AssignedShortAddress != 0)
            {
                bResult = AssignedShortAddress;
            }
            return bResult;
        }


        /// <summary>
        /// The HasDaliDeviceType.
        /// </summary>
        /// <param name="_eDeviceType">The  E device type<see cref="EnumDaliDeviceType" />.</param>
        public bool HasDaliDeviceType(EnumDaliDeviceType _eDeviceType)
        {
            return GetIndexOfDaliDeviceType(_eDeviceType) > -1;
        }


        /// <summary>
        /// The SetAssignedName.
        /// </summary>
        /// <param name="_sName">The  S name<see cref="string" />.</param>
        private void SetAssignedName(string _sName)
        {
            if (m_sAssignedName == _sName)
            {
                return;
            }
            m_sAssignedName = _sName;
            NotifyPropertyChanged(nameof(AssignedName));
        }


        /// <summary>
        /// The SetAssignedShortAddress.
        /// </summary>
        /// <param name="_bAssignedShortAddress">The  B assigned short address<see cref="byte" />.</param>
        private void SetAssignedShortAddress(byte _bAssignedShortAddress)
        {
            if (m_bAssignedShortAddress == _bAssignedShortAddress)
            {
                return;
            }
            m_bAssignedShortAddress = _bAssignedShortAddress;
            NotifyPropertyChanged(nameof(AssignedShortAddress));
        }


        /// <summary>
        /// The SetDaliDeviceTypeAndSubInfos.
        /// </summary>
        /// <param name="_liDaliDeviceTypeAndSubInfos">The  Li dali device type and sub infos<see cref="IDaliDeviceTypeAndSubInfo" />.</param>
        private void SetDaliDeviceTypeAndSubInfos(List<IDaliDeviceTypeAndSubInfo> _liDaliDeviceTypeAndSubInfos)
        {
            if (m_liDaliDeviceTypeAndSubInfos == _liDaliDeviceTypeAndSubInfos)
            {
                return;
            }
            m_liDaliDeviceTypeAndSubInfos = _liDaliDeviceTypeAndSubInfos;
            NotifyPropertyChanged(nameof(DaliDeviceTypeAndSubInfos));
        }


        /// <summary>
        /// The SetAssignedVirtualDevices.
        /// </summary>
        /// <param name="_liAssignedVirtualDevices">The  Assigned virtual devices<see cref="IDaliVirtualDevice" />.</param>
        private void SetAssignedVirtualDevices(List<IDaliVirtualDevice> _liAssignedVirtualDevices)
        {
            if (m_liAssignedVirtualDevices == _liAssignedVirtualDevices)
            {
                return;
            }
            m_liAssignedVirtualDevices = _liAssignedVirtualDevices;
            NotifyPropertyChanged(nameof(AssignedVirtualDevices));
        }


        /// <summary>
        /// The UpdateAssignedShortAddress.
        /// </summary>
        private void UpdateAssignedShortAddress()
        {
            if (!IsAssigned)
            {
                AssignedShortAddress = 0;
            }
        }


        /// <summary>
        /// The UpdateCommissioningState.
        /// </summary>
        private void UpdateCommissioningState()
        {
            if(State == EnumDaliDeviceState.dsAssigned || State == EnumDaliDeviceState.dsNotAssigned)
            {
                CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioningRequired;
            }
        }


        /// <summary>
        /// The UpdateCommissioningStateWhenComissioned.
        /// </summary>
        private void UpdateCommissioningStateWhenComissioned()
        {
            if (IsAssigned)
            {
                CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioned;
            }
            else
            {
                CommissioningState = EnumDaliDeviceCommissioningState.dcsNotCommissioned;
            }
        }


        /// <summary>
        /// The UpdateStateAssigned.
        /// </summary>
        private void UpdateStateAssigned()
        {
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
        /// The UpdateStates.
        /// </summary>
        private void UpdateStates()
        {
            UpdateStateAssigned();
            UpdateCommissioningState();
        }


        #endregion
    }
}
