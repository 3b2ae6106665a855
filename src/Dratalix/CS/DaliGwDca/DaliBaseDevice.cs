/*
 * Abstract base for DALI device records, holding a Guid identity plus name, error flag, instance
 * number, short and long address, device state, commissioning state and selection flag. Each
 * public setter routes through a private Set method that returns early when the value is unchanged
 * and otherwise stores it and, for all but the selection flag, calls NotifyPropertyChanged with
 * the property name. The constructors write the fields directly, so they raise no notifications.
 * Equality, hashing and ordering use only the ID, so a copy made with the copy constructor counts
 * as the same device as its source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca {
    /// <summary>
    /// DaliBaseDevice
    /// Basis-Klasse für: 1. DaliReferenceDevice, 2. DaliLogicDevice, 3. DaliRealDevice
    /// </summary>
    public abstract class DaliBaseDevice : ModifyableTransaction, IDaliBaseDevice, IComparable<IDaliBaseDevice>, IModifyableTransaction, IModifyable, INotifyPropertyChanged, IIsSelected {
        private const string sSPACE = " ";
        
        /// <summary>
        /// Identity used by Equals, GetHashCode and CompareTo; set once per constructor and exposed
        /// read-only through ID.
        /// </summary>
        protected Guid m_gID;

        /// <summary>
        /// ID
        /// ID
        /// </summary>
        public Guid ID {
            get {
                return m_gID;
            }
        }

        private string m_sName;

        /// <summary>
        /// Name des DALI-Gerätes
        /// </summary>
        public string Name {
            get {
                return m_sName;
            }
            set {
                SetName(value);
            }
        }

        private bool m_fError;

        /// <summary>
        /// Error
        /// </summary>
        public bool Error {
            get {
                return m_fError;
            }
            set {
                SetError(value);
            }
        }

        private uint m_nInstanceNumber;
        
        /// <summary>
        /// InstanceNumber
        /// </summary>
        public uint InstanceNumber {
            get {
                return m_nInstanceNumber;
            }
            set {
                SetInstanceNumber(value);
            }
        }

        /// <summary>
        /// The setter does not check the documented 0 to 63 range, so any byte value is stored.
        /// </summary>
        private byte m_bShortAddress;

        /// <summary>
        /// Short-Adresse (0 - 63)
        /// </summary>
        public byte ShortAddress {
            get {
                return m_bShortAddress;
            }
            set {
                SetShortAddress(value);
            }
        }

        /// <summary>
        /// The parameterless constructor starts this at DaliConst.nLONG_ADDRESS_INVALID, marking a
        /// device with no long address yet.
        /// </summary>
        private UInt32 m_nLongAddress;

        /// <summary>
        /// Long-Adresse
        /// </summary>
        public UInt32 LongAddress {
            get {
                return m_nLongAddress;
            }
            set {
                SetLongAddress(value);
            }
        }

        /// <summary>
        /// Starts as dsNotAssigned from the parameterless constructor; ResetDaliDeviceState and
        /// AssignRealDevice_Old change it later.
        /// </summary>
        private EnumDaliDeviceState m_eState;

        /// <summary>
        /// State
        /// </summary>
        public EnumDaliDeviceState State {
            get {
                return m_eState;
            }
            set {
                SetState(value);
            }
        }

        private EnumDaliDeviceCommissioningState m_eCommissioningState;

        /// <summary>
        /// CommissioningState
        /// </summary>
        public EnumDaliDeviceCommissioningState CommissioningState {
            get {
                return m_eCommissioningState;
            }
            set {
                SetCommissioningState(value);
            }
        }

        private bool m_fIsSelected;

        /// <summary>
        /// IsSelected
        /// </summary>
        public bool IsSelected {
            get {
                return m_fIsSelected;
            }
            set {
                SetIsSelected(value);
            }
        }

        /// <summary>
        /// DaliBaseDevice
        /// </summary>
        public DaliBaseDevice()
            : this(string.Empty, false, UInt32.MaxValue, 0, DaliConst.nLONG_ADDRESS_INVALID, EnumDaliDeviceState.dsNotAssigned, EnumDaliDeviceCommissioningState.dcsNotCommissioned, false) {
        }

        /// <summary>
        /// DaliBaseDevice
        /// Konstruktor
        /// </summary>
        /// <param name="_sName"> Name                  </param>
        /// <param name="_fError"> Error                 </param>
        /// <param name="_nInstanceNumber"> InstanceNumber        </param>
        /// <param name="_bShortAddress"> Short-Adresse (0 - 63) </param>
        /// <param name="_nLongAddress"> Long-Adresse          </param>
        /// <param name="_eState"> State                 </param>
        /// <param name="_eCommissioningState"> CommissioningState    </param>
        public DaliBaseDevice(string _sName, bool _fError, uint _nInstanceNumber, byte _bShortAddress, UInt32 _nLongAddress, EnumDaliDeviceState _eState, EnumDaliDeviceCommissioningState _eCommissioningState, bool _fIsSelected) {
            // A fresh Guid per call means two devices built from identical values are still
            // unequal; only the copy constructor reuses an ID.
            m_gID = Guid.NewGuid();
            m_sName = _sName;
            m_fError = _fError;
            m_nInstanceNumber = _nInstanceNumber;
            m_bShortAddress = _bShortAddress;
            m_nLongAddress = _nLongAddress;
            m_eState = _eState;
            m_eCommissioningState = _eCommissioningState;
            m_fIsSelected = _fIsSelected;
        }

        /// <summary>
        /// DaliBaseDevice
        /// Copy-Konstruktor
        /// </summary>
        /// <param name="_daliBaseDevice"></param>
        public DaliBaseDevice(IDaliBaseDevice _daliBaseDevice) {
            // Copying the ID makes the new object Equal to the source and gives it the same hash
            // code, so it can replace the source in hash-based collections.
            m_gID = _daliBaseDevice.ID;
            m_sName = _daliBaseDevice.Name;
            m_fError = _daliBaseDevice.Error;
            m_nInstanceNumber = _daliBaseDevice.InstanceNumber;
            m_bShortAddress = _daliBaseDevice.ShortAddress;
            m_nLongAddress = _daliBaseDevice.LongAddress;
            m_eState = _daliBaseDevice.State;
            m_eCommissioningState = _daliBaseDevice.CommissioningState;
            m_fIsSelected = _daliBaseDevice.IsSelected;
        }

        /// <summary>
        /// CompareTo
        /// </summary>
        /// <param name="_baseDevice"></param>
        /// <returns></returns>
        public int CompareTo(IDaliBaseDevice _baseDevice) {
            // A null argument ranks below this device, so with this comparer nulls sort first.
            if (_baseDevice == null) {
                return 1;
            }
            // The argument's ID is compared against this ID rather than the reverse, so a sort
            // using this method orders devices by descending ID.
            return _baseDevice.ID.CompareTo(ID);
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="_baseDevice"></param>
        /// <returns></returns>
        public override bool Equals(object _baseDevice) {
            // The cast to DaliBaseDevice means another IDaliBaseDevice implementation never
            // compares equal, even when it carries the same ID.
            DaliBaseDevice daliBaseDevice = _baseDevice as DaliBaseDevice;
            return daliBaseDevice != null && EqualityComparer<Guid>.Default.Equals(ID, daliBaseDevice.ID);
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode() {
            // Hashing the same Guid that Equals compares keeps equal devices in the same hash
            // bucket.
            return m_gID.GetHashCode();
        }

        /// <summary>
        /// IsMatchDaliDevice
        /// Matching oder Filterung von DaliReferenceDeviceList-Einträgen.
        /// </summary>
        /// <param name="_fnIsSelected">IsSelected</param>
        /// <param name="_enState">State</param>
        /// <param name="_enCommissioningState">CommissioningState</param>
        /// <returns>True, wenn das Matching zu dem Filter passt</returns>
        public bool IsMatchDaliDevice(bool? _fnIsSelected, EnumDaliDeviceState? _enState, EnumDaliDeviceCommissioningState? _enCommissioningState) {
            // Each null argument acts as a wildcard and each given value must match, so the result
            // is true only when every supplied filter agrees.
            bool fRet = true;

            // Example: (true, null, dcsNotCommissioned) keeps a selected, uncommissioned device
            // whatever its State, and rejects it if IsSelected is false.
            if (_fnIsSelected.HasValue == true && _fnIsSelected.Value != IsSelected) {
                fRet = false;
            }
            if (_enState.HasValue == true && _enState.Value != State) {
                fRet = false;
            }
            if (_enCommissioningState.HasValue == true && _enCommissioningState.Value != CommissioningState) {
                fRet = false;
            }
            return fRet;
        }

        /// <summary>
        /// ResetDaliDeviceState
        /// </summary>
        public void ResetDaliDeviceState() {
            // Assigning through the property rather than the field raises a State notification
            // when the value actually changes.
            State = EnumDaliDeviceState.dsUnknown;
        }

        /// <summary>
        /// SetState
        /// </summary>
        /// <param name="_eState">_eState</param>
        private void SetState(EnumDaliDeviceState _eState) {
            // The early return suppresses notifications for writes that leave the value unchanged,
            // so repeated assignments do not trigger bound listeners.
            if (m_eState == _eState) {
                return;
            }
            m_eState = _eState;
            NotifyPropertyChanged("State");
        }

        /// <summary>
        /// SetCommissioningState
        /// </summary>
        /// <param name="_eCommissioningState">_eCommissioningState</param>
        private void SetCommissioningState(EnumDaliDeviceCommissioningState _eCommissioningState) {
            if (m_eCommissioningState == _eCommissioningState) {
                return;
            }
            m_eCommissioningState = _eCommissioningState;
            NotifyPropertyChanged("CommissioningState");
        }

        /// <summary>
        /// SetError
        /// </summary>
        /// <param name="_fError">_fError</param>
        private void SetError(bool _fError) {
            if (m_fError == _fError) {
                return;
            }
            m_fError = _fError;
            NotifyPropertyChanged("Error");
        }

        /// <summary>
        /// SetInstanceNumber
        /// </summary>
        /// <param name="_nInstanceNumber">_nInstanceNumber</param>
        private void SetInstanceNumber(uint _nInstanceNumber) {
            if (m_nInstanceNumber == _nInstanceNumber) {
                return;
            }
            m_nInstanceNumber = _nInstanceNumber;
            NotifyPropertyChanged("InstanceNumber");
        }

        /// <summary>
        /// SetIsSelected
        /// </summary>
        /// <param name="_fIsSelected">_fIsSelected</param>
        private void SetIsSelected(bool _fIsSelected) {
            // Same unchanged-value guard as the other setters, but after it the value is only
            // stored.
            if (m_fIsSelected == _fIsSelected) {
                return;
            }
            m_fIsSelected = _fIsSelected;
        }

        /// <summary>
        /// SetLongAddress
        /// </summary>
        /// <param name="_nLongAddress">UInt32</param>
        private void SetLongAddress(UInt32 _nLongAddress) {
            if (m_nLongAddress == _nLongAddress) {
                return;
            }
            m_nLongAddress = _nLongAddress;
            NotifyPropertyChanged("LongAddress");
        }

        /// <summary>
        /// SetName
        /// </summary>
        /// <param name="_sName">_sName</param>
        private void SetName(string _sName) {
            if (m_sName == _sName) {
                return;
            }
            m_sName = _sName;
            NotifyPropertyChanged("Name");
        }

        /// <summary>
        /// SetShortAddress
        /// </summary>
        /// <param name="_bShortAddress">Short-Adresse (0 - 63)</param>
        private void SetShortAddress(byte _bShortAddress) {
            if (m_bShortAddress == _bShortAddress) {
                return;
            }
            m_bShortAddress = _bShortAddress;
            NotifyPropertyChanged("ShortAddress");
        }

        /// <summary>
        /// OriginalAssignment
        /// </summary>
        /// <param name="_realDevice"></param>
        public void AssignRealDevice_Old(ref IDaliBaseDevice _realDevice) {
            // The field is written directly, so this device raises no State notification, while
            // the real device below is updated through its properties.
            m_eState = EnumDaliDeviceState.dsAssigned;
            // The real device takes the assigned state, this device's name and its short address;
            // its long address, instance number and ID stay as they were.
            _realDevice.State = EnumDaliDeviceState.dsAssigned;
            _realDevice.Name = Name;
            _realDevice.ShortAddress = m_bShortAddress;
        }

    }
}
