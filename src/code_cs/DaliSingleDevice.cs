/*
 * Represents one DALI device that can be bound to a real device, and keeps its assignment state
 * and commissioning state in step with that binding. AssignRealDevice and DeAssignRealDevice first
 * adjust the commissioning state, then set or clear the bound device, then set State to assigned
 * or not assigned depending on whether a device is bound. Commission copies the bound device's
 * commissioning state. The ID of the last bound device survives de-assignment, so rebinding the
 * same commissioned device restores the commissioned state instead of requiring commissioning
 * again.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public interface IDaliSingleDevice : IDaliVirtualDevice, IIsSelected
    {
        EnumDaliDeviceType DaliDeviceType { get; }
        byte DaliSubType { get; }
        IDaliRealDevice AssignedRealDevice { get; set; }
        bool IsAssigned { get; }
        void AssignRealDevice(IDaliRealDevice _daliRealDevice);
        void Commission();
        void DeAssignRealDevice();
    }

    public class DaliSingleDevice : DaliBaseDevice,  IDaliSingleDevice
    {
        private EnumDaliDeviceType  m_eDaliDeviceType;

        private byte                m_bDaliSubType;

        private IDaliRealDevice     m_assignedRealDevice;
        /// <summary>
        /// Set on each assignment and never cleared, so it survives DeAssignRealDevice.
        /// </summary>
        private Guid?               m_gLastAssignedDaliRealDeviceID;

        #region properties

        public EnumDaliDeviceCategory DaliDeviceCategory { get { return EnumDaliDeviceCategory.dcSingleDevice; } }
        public EnumDaliDeviceType DaliDeviceType { get { return m_eDaliDeviceType; } }

        public byte DaliSubType { get { return m_bDaliSubType; } }

        /// <summary>
        /// Setting this property only swaps the reference and raises a change notification. Unlike
        /// AssignRealDevice, it leaves State, the commissioning state and the last-assigned ID
        /// untouched.
        /// </summary>
        public IDaliRealDevice AssignedRealDevice {
            get { return m_assignedRealDevice; }
            set { SetAssignedRealDevice( value ); }
        }

        public bool IsAssigned { get { return m_assignedRealDevice != null; } }

        #endregion properties

        #region c'tors

        /// <summary>
        /// The default instance uses an unknown type with subtype 0xFF, so it depends on the
        /// subtype check below accepting that pair.
        /// </summary>
        public DaliSingleDevice()
            : this(string.Empty, false, DaliConst.nINSTANCE_NUMBER_INVALID, DaliConst.bETS_SHORT_ADDRESS_INVALID, DaliConst.nLONG_ADDRESS_INVALID, EnumDaliDeviceType.unknown, 0xFF, EnumDaliDeviceState.dsNotAssigned, EnumDaliDeviceCommissioningState.dcsNotCommissioned, false)
        {
        }

        public DaliSingleDevice(string _sName, bool _fError, uint _nInstanceNumber, byte _bShortAddress, 
                                EnumDaliDeviceType _eDaliDeviceType, byte _bDaliSubType, 
                                EnumDaliDeviceState _eState, EnumDaliDeviceCommissioningState _eCommissioningState,
                                bool _fIsSelected)
            : this(_sName, _fError, _nInstanceNumber, _bShortAddress, DaliConst.nLONG_ADDRESS_INVALID, _eDaliDeviceType, _bDaliSubType,
                   _eState, _eCommissioningState, _fIsSelected)
        {
        }

        public DaliSingleDevice(string _sName, bool _fError, uint _nInstanceNumber, byte _bShortAddress, uint _nLongAddress, 
                                EnumDaliDeviceType _eDaliDeviceType, byte _bDaliSubType, 
                                EnumDaliDeviceState _eState, EnumDaliDeviceCommissioningState _eCommissioningState,
                                bool _fIsSelected)
            : base(_sName, _fError, _nInstanceNumber, _bShortAddress, _nLongAddress, _eState, _eCommissioningState, _fIsSelected)
        {
            // A subtype that DaliHelper rejects for the given device type stops construction with
            // an ArgumentException before any field of this class is set.
            if (!DaliHelper.IsValidSubTypeValue(_bDaliSubType, _eDaliDeviceType)) {
                throw new ArgumentException(string.Format("Argument is not valid. [Argument '{0}'='{1}' can't be combined with '{2}'='{3}']", "_bDaliSubType", _bDaliSubType, "_eDaliDeviceType", _eDaliDeviceType));
            }

            m_eDaliDeviceType       = _eDaliDeviceType;
            m_bDaliSubType          = _bDaliSubType;
            m_assignedRealDevice    = null;
            m_gLastAssignedDaliRealDeviceID = null;
        }

        #endregion c'tors

        public void AssignRealDevice(IDaliRealDevice _daliRealDevice)
        {
            if (_daliRealDevice == null) {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealDevice"));
            }

            // The commissioning update must run before the last-assigned ID is overwritten,
            // because it compares the incoming device against the previously assigned one.
            UpdateCommissioningStateWhenAssigned(_daliRealDevice);
            m_gLastAssignedDaliRealDeviceID = _daliRealDevice.ID;

            m_assignedRealDevice = _daliRealDevice;

            UpdateStateAssigned();
        }

        public void Commission()
        {
            UpdateCommissioningStateWhenComissioned();
        }

        /// <summary>
        /// Clearing resets commissioning to not commissioned and State to not assigned, but keeps
        /// the last-assigned ID.
        /// </summary>
        public void DeAssignRealDevice()
        {
            UpdateCommissioningStateWhenDeAssigned();
            m_assignedRealDevice = null;

            UpdateStateAssigned();
        }

        private void SetAssignedRealDevice(IDaliRealDevice _assignedRealDevice)
        {
            if (m_assignedRealDevice == _assignedRealDevice) {
                return;
            }

            m_assignedRealDevice = _assignedRealDevice;
            NotifyPropertyChanged("AssignedRealDevice");
        }

        private void UpdateCommissioningStateWhenAssigned(IDaliRealDevice _daliRealDeviceToAssign)
        {
            // Example: a device commissioned with real device A is de-assigned, which resets it to
            // not commissioned. If it is then reassigned to A while A reports commissioned, it
            // becomes commissioned again. Reassigning it to B, or to A when A is not commissioned,
            // gives commissioning required. An already commissioned device keeps its state.
            if (CommissioningState != EnumDaliDeviceCommissioningState.dcsCommissioned) {
                if (m_gLastAssignedDaliRealDeviceID.HasValue && 
                    m_gLastAssignedDaliRealDeviceID.Value == _daliRealDeviceToAssign.ID && 
                    _daliRealDeviceToAssign.CommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioned) {
                    CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioned;
                }
                else {
                    CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioningRequired;
                }
            }
        }

        private void UpdateCommissioningStateWhenDeAssigned()
        {
            CommissioningState = EnumDaliDeviceCommissioningState.dcsNotCommissioned;
        }

        /// <summary>
        /// With no device bound, commissioning falls back to not commissioned.
        /// </summary>
        private void UpdateCommissioningStateWhenComissioned()
        {
            if (IsAssigned) {
                CommissioningState = AssignedRealDevice.CommissioningState;
            }
            else {
                CommissioningState = EnumDaliDeviceCommissioningState.dcsNotCommissioned;
            }
        }

        private void UpdateStateAssigned()
        {
            if (IsAssigned) {
                State = EnumDaliDeviceState.dsAssigned;
            }
            else {
                State = EnumDaliDeviceState.dsNotAssigned;
            }
        }
    }
}
