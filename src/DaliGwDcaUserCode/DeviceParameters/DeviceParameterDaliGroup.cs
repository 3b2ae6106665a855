using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca {
	/// <summary>
	/// Represents the application parameter 'DaliGroup' of a group of the module.
	/// </summary>
	public class DeviceParameterDaliGroup : DeviceParameterDaliSystemAndGroupBase, IDeviceParameterDaliGroup, ICanFireDebugMsgEvent {
		#region properties

		/// <summary>
		/// Returns the DALI group type.
		/// </summary>
		public EnumDaliGroupType DaliGroupType {
			get { return this.GetDaliGroupType(); }
		}

		/// <summary>
		/// Returns or sets the name.
		/// </summary>
		public string Name {
			get { return this.GetName(); }
			set { this.SetName(value); }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceParameterDaliGroup"/> class.
		/// </summary>
		/// <param name="_parameterManager">The parameter manager to use.</param>
		/// <param name="_nSystemNumber">The number of the system.</param>
		/// <param name="_nNumber">A number of group base.</param>
		/// <exception cref="EtsParameterManagerNotInitializedException">
		/// Will be thrown if <paramref name="_parameterManager"/> is 'null'.
		/// </exception>
		/// <exception cref="EtsParameterInvalidSystemNumberException">
		/// Will be thrown if <paramref name="_nSystemNumber"/> is out of range.
		/// </exception>
		/// <exception cref="EtsParameterInvalidNumberException">
		/// Will be thrown if <paramref name="_nNumber"/> is out of range.
		/// </exception>
		/// <exception cref="EtsUnknownModuleInstanceInformationException">
		/// Will be thrown if the module instance is unknown.
		/// </exception>
		public DeviceParameterDaliGroup(IParameterManager _parameterManager, uint _nSystemNumber, uint _nNumber)
			: base(_parameterManager, _nSystemNumber, _nNumber) {
				;
		}

		#region private methods; to get/set parameter values

		/// <summary>
		/// Gets the setting for the DALI group type of this group.
		/// </summary>
		/// <returns>The DALI group type.</returns>
		private EnumDaliGroupType GetDaliGroupType() {
			EnumDaliGroupType eDaliGroupType = EnumDaliGroupType.Brightness;
			string sNotKnown = string.Empty;
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_GROUP_GROUP_TYPE);
			byte? bValue = (byte?)this.m_parameterManager.GetParameterValueRestriction(nParameterId, null);
			EnumDaliGroupType? eDaliGroupType_ = DaliHelper.ToEnumDaliGroupType(bValue, ref sNotKnown);

			// Check value.
			if(eDaliGroupType_ != null) {
				eDaliGroupType = eDaliGroupType_.Value;
			}
			else {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
			return eDaliGroupType;
		}

		/// <summary>
		/// Gets the setting for the name of this group.
		/// </summary>
		/// <returns>The name.</returns>
		private string GetName() {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_GROUP_NAME);
			return this.Parameters.GetParameterValueText(nParameterId);
		}

		/// <summary>
		/// Sets the setting for the name of this group.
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
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_GROUP_NAME);

			if(this.Parameters.SetParameterValueText(_sName, nParameterId) == false) {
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
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_GROUP_NAME);
			return this.Parameters.GetParameterValueTextSizeInByte(nParameterId);
		}

		/// <summary>
		/// Resets all parameter (which are located in this instance) to the default value configured in the EDITOR.
		/// </summary>
		public void ResetToDefault() {
			// Set all parameter to default value configured in the EDITOR.
			this.SetNameToDefault();
			this.SetDaliGroupTypeToDefault();
		}

		/// <summary>
		/// Sets the name to the value which is configured in the EDITOR.
		/// </summary>
		public void SetNameToDefault() {
			// Get the parameter id and info about the module instance.
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_GROUP_NAME);
			// Set the parameter to the default value configured in the EDITOR.
			if(this.Parameters.SetParameterDefaultValue(nParameterId, null) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		/// <summary>
		/// Sets the DALI group type to the value which is configured in the EDITOR.
		/// </summary>
		public void SetDaliGroupTypeToDefault() {
			// Get the parameter id and info about the module instance.
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_GROUP_GROUP_TYPE);
			// Set the parameter to the default value configured in the EDITOR.
			if(this.Parameters.SetParameterDefaultValue(nParameterId, null) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		#endregion
	}
}
