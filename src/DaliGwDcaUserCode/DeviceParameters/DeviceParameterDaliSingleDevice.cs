using System;
using Dratalix.CS.DaliGwDca.Exceptions;
using System.Windows;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca {
	/// <summary>
	/// Represents the application parameter 'DaliSingleDevice' of a system/device of the module.
	/// </summary>
	public class DeviceParameterDaliSingleDevice : DeviceParameterDaliSystemAndDeviceBase, IDeviceParameterDaliSingleDevice, ICanFireDebugMsgEvent {
		#region properties

		/// <summary>
		/// Returns or sets the short address.
		/// </summary>
		public byte ShortAddress {
			get { return this.GetShortAddress(); }
			set { this.SetShortAddress(value); }
		}

		/// <summary>
		/// Returns the DALI device type.
		/// </summary>
		public EnumDaliDeviceType DeviceType {
			get { return this.GetDeviceType(); }
		}

		/// <summary>
		/// Returns the sub type.
		/// </summary>
		public byte SubType {
			get { return this.GetSubType(); }
		}

		/// <summary>
		/// Returns or sets the name.
		/// </summary>
		public string Name {
			get { return this.GetName(); }
			set { this.SetName(value); }
		}

		/// <summary>
		/// Returns or sets a boolean indicating whether this DALI device is assigned to a group.
		/// </summary>
		public bool IsAssigned {
			get { return this.GetAssignmentState(); }
			set { this.SetAssignmentState(value); }
		}

		/// <summary>
		/// Returns or sets the state of the DALI device from DALI device commissioning view.
		/// </summary>
		public EnumDaliDeviceCommissioningState CommissioningState {
			get { return this.GetCommissioningState(); }
			set { this.SetCommissioningState(value); }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceParameterDaliSingleDevice"/> class.
		/// </summary>
		/// <param name="_parameterManager">The parameter manager to use.</param>
		/// <param name="_nSystemNumber">The number of the system.</param>
		/// <param name="_nNumber">The number of the device.</param>
		/// <exception cref="EtsParameterManagerNotInitializedException">
		/// Will be thrown if <paramref name="_parameterManager"/> is 'null'.
		/// </exception>
		/// <exception cref="EtsParameterInvalidSystemNumberException">
		/// Will be thrown if <paramref name="_nSystemNumber"/> is out of range.
		/// </exception>
		/// <exception cref="EtsUnknownModuleInstanceInformationException">
		/// Will be thrown if the module instance is unknown.
		/// </exception>
		public DeviceParameterDaliSingleDevice(IParameterManager _parameterManager, uint _nSystemNumber, uint _nNumber)
			: base(_parameterManager, _nSystemNumber, _nNumber) {
				;
		}

		#region private methods; to get/set parameter values

		/// <summary>
		/// Gets the setting for the short address of this device.
		/// </summary>
		/// <returns>The short address.</returns>
		private byte GetShortAddress() {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_SINGLEDEVICE_SHORT_ADDRESS);
			byte? bValue = this.Parameters.GetParameterValueUInt08(nParameterId);

			// Check value.
			if(bValue == null) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
			return bValue.Value;
		}

		/// <summary>
		/// Sets the setting for the short address of this device.
		/// </summary>
		/// <param name="_bValue">The short address.</param>
		private void SetShortAddress(byte _bValue) {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_SINGLEDEVICE_SHORT_ADDRESS);
			if(this.Parameters.SetParameterValueUInt08(_bValue, nParameterId) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		/// <summary>
		/// Gets the setting for the DALI device type of this channel.
		/// </summary>
		/// <returns>The DALI device type.</returns>
		private EnumDaliDeviceType GetDeviceType() {
			EnumDaliDeviceType eDaliDeviceType;
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_SINGLEDEVICE_DEVICE_TYPE);
			byte? bValue = this.Parameters.GetParameterValueUInt08(nParameterId);

			// Check value.
			if(bValue != null) {
				eDaliDeviceType = DaliHelper.ToEnumDaliDeviceType(bValue.Value);
			}
			else {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
			return eDaliDeviceType;
		}

		/// <summary>
		/// Gets the setting for the sub type of this device.
		/// </summary>
		/// <returns>The sub type.</returns>
		private byte GetSubType() {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_SINGLEDEVICE_SUB_TYPE);
			byte? bValue = this.Parameters.GetParameterValueUInt08(nParameterId);

			// Check value.
			if(bValue == null) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
			return bValue.Value;
		}

		/// <summary>
		/// Gets the setting for the name of this system.
		/// </summary>
		/// <returns>The name.</returns>
		private string GetName() {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_SINGLEDEVICE_NAME);
			return this.Parameters.GetParameterValueText(nParameterId);
		}

		/// <summary>
		/// Sets the setting for the name of this system.
		/// </summary>
		/// <param name="_sName">The name.</param>
		private void SetName(string _sName) {
			if(_sName == null) {
				return;
			}
			long nMaxlengthInByte = this.GetNameMaxSizeInByte();

			// Check max. length of the UTF-8 string.
			if(_sName.GetUtf8ByteLengthFromString() > nMaxlengthInByte) {
				_sName = _sName.ShortenTextToUtf8ByteLength((int)nMaxlengthInByte);
			}
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_SINGLEDEVICE_NAME);

			if(this.Parameters.SetParameterValueText(_sName, nParameterId)
				== false) {
					throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		/// <summary>
		/// Gets the setting for the assignment state of this device.
		/// </summary>
		/// <returns>The assignment state.</returns>
		private bool GetAssignmentState() {
			bool fAssignmentState = false;
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_SINGLEDEVICE_ASSIGNMENT_STATE);
			byte? bValue = this.Parameters.GetParameterValueUInt08(nParameterId);

			// Check value.
			if(bValue != null) {
				fAssignmentState = Convert.ToBoolean(bValue.Value);
			}
			else {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
			return fAssignmentState;
		}

		/// <summary>
		/// Sets the setting for the assignment state of this device.
		/// </summary>
		/// <param name="_fState">The assignment state.</param>
		private void SetAssignmentState(bool _fState) {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_SINGLEDEVICE_ASSIGNMENT_STATE);
			byte bValue = Convert.ToByte(_fState);

			if(this.Parameters.SetParameterValueUInt08(bValue, nParameterId) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		/// <summary>
		/// Gets the setting for the commissioning state of this device.
		/// </summary>
		/// <returns>The commissioning state.</returns>
		private EnumDaliDeviceCommissioningState GetCommissioningState() {
			EnumDaliDeviceCommissioningState eDaliDeviceCommissioningState = EnumDaliDeviceCommissioningState.dcsNotCommissioned;
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_SINGLEDEVICE_COMMISSIONING_STATE);
			byte? bValue = this.Parameters.GetParameterValueUInt08(nParameterId);

			// Check value.
			if(bValue != null) {
				eDaliDeviceCommissioningState = (EnumDaliDeviceCommissioningState)bValue.Value;
			}
			else {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
			return eDaliDeviceCommissioningState;
		}

		/// <summary>
		/// Sets the setting for the commissioning state of this device.
		/// </summary>
		/// <param name="_eState">The commissioning state.</param>
		private void SetCommissioningState(EnumDaliDeviceCommissioningState _eState) {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_SINGLEDEVICE_COMMISSIONING_STATE);
			byte bValue = Convert.ToByte(_eState);

			if(this.Parameters.SetParameterValueUInt08(bValue, nParameterId) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		#endregion

		#region public methods

		/// <summary>
		/// Returns the maximum length of the UTF-8 string of the name in byte.
		/// </summary>
		/// <returns>The length in byte of the UTF-8 string of the name.</returns>
		public long GetNameMaxSizeInByte() {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_SINGLEDEVICE_NAME);
			return this.Parameters.GetParameterValueTextSizeInByte(nParameterId);
		}

		/// <summary>
		/// Resets all parameter (which are located in this instance) to the default value configured in the EDITOR.
		/// </summary>
		public void ResetToDefault() {
			// Set all parameter to default value configured in the EDITOR.
			this.SetShortAddressToDefault();
			this.SetDeviceTypeToDefault();
			this.SetSubTypeToDefault();
			this.SetNameToDefault();
			this.SetAssignmentStateToDefault();
			this.SetCommissioningStateToDefault();
		}

		/// <summary>
		/// Sets the short address to the value which is configured in the EDITOR.
		/// </summary>
		public void SetShortAddressToDefault() {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_SINGLEDEVICE_SHORT_ADDRESS);
			if(this.Parameters.SetParameterDefaultValue(nParameterId, null) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		/// <summary>
		/// Sets the device type to the value which is configured in the EDITOR.
		/// </summary>
		public void SetDeviceTypeToDefault() {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_SINGLEDEVICE_DEVICE_TYPE);
			if(this.Parameters.SetParameterDefaultValue(nParameterId, null) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		/// <summary>
		/// Sets the sub type to the value which is configured in the EDITOR.
		/// </summary>
		public void SetSubTypeToDefault() {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_SINGLEDEVICE_SUB_TYPE);
			if(this.Parameters.SetParameterDefaultValue(nParameterId, null) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		/// <summary>
		/// Sets the name to the value which is configured in the EDITOR.
		/// </summary>
		public void SetNameToDefault() {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_SINGLEDEVICE_NAME);
			if(this.Parameters.SetParameterDefaultValue(nParameterId, null) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		/// <summary>
		/// Sets the assignment state to the value which is configured in the EDITOR.
		/// </summary>
		public void SetAssignmentStateToDefault() {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_SINGLEDEVICE_ASSIGNMENT_STATE);
			if(this.Parameters.SetParameterDefaultValue(nParameterId, null) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		/// <summary>
		/// Sets the commissioning state to the value which is configured in the EDITOR.
		/// </summary>
		public void SetCommissioningStateToDefault() {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_SINGLEDEVICE_COMMISSIONING_STATE);
			if(this.Parameters.SetParameterDefaultValue(nParameterId, null) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		#endregion
	}
}
