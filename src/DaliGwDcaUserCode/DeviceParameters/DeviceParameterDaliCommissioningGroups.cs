using System.Collections.Generic;
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca {
	/// <summary>
	/// Represents the application parameter 'DaliCommissioningGroups' of a system of the module.
	/// </summary>
	public class DeviceParameterDaliCommissioningGroups : DeviceParameterDaliSystemBase, IDeviceParameterDaliCommissioningGroups, ICanFireDebugMsgEvent {
		#region properties

		/// <summary>
		/// Returns or sets the group assignments.
		/// </summary>
		public List<GroupAssignmentTable> GroupAssignments {
			// Each read decodes the stored table into a new list. Editing that list changes
			// nothing until it is assigned back through this property.
			get { return this.GetGroupAssignments(); }
			// Assigning writes the whole table at once and throws EtsDatabaseParameterExcpetion if
			// the write fails.
			set { this.SetGroupAssignments(value); }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceParameterDaliCommissioningGroups"/> class.
		/// </summary>
		/// <param name="_parameterManager">The parameter manager to use.</param>
		/// <param name="_nSystemNumber">The number of the system.</param>
		/// <exception cref="EtsParameterManagerNotInitializedException">
		/// Will be thrown if <paramref name="_parameterManager"/> is 'null'.
		/// </exception>
		/// <exception cref="EtsParameterInvalidSystemNumberException">
		/// Will be thrown if <paramref name="_nSystemNumber"/> is out of range.
		/// </exception>
		/// <exception cref="EtsUnknownModuleInstanceInformationException">
		/// Will be thrown if the module instance is unknown.
		/// </exception>
		public DeviceParameterDaliCommissioningGroups(IParameterManager _parameterManager, uint _nSystemNumber)
			: base(_parameterManager, _nSystemNumber) {
				;
		}

		#region private methods

		/// <summary>
		/// Gets the setting for the Group Assignments of this system.
		/// </summary>
		/// <returns>The Group Assignments.</returns>
		private List<GroupAssignmentTable> GetGroupAssignments() {
			List<GroupAssignmentTable> liGroupAssignments = new List<GroupAssignmentTable>();
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_COMMISSIONIG_REALDEVICE_GROUPASSIGNMENT);
			// Reads the full group assignment table. Null is passed as the module instance, as in
			// the device search parameter.
			byte[] baGroupAssignments = this.Parameters.GetParameterValueRaw(DbConst.nSIZEOF_GROUPASSIGNMENT_TABLES, nParameterId, null);
			if(baGroupAssignments == null) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
			// Decoding and encoding are shared with DeviceParameterDaliGroups, so both parameters
			// use one byte layout. Changes there also change how this table is read and written.
			return DeviceParameterDaliGroups.CreateListFromGroupAssignments(baGroupAssignments);
		}

		/// <summary>
		/// Sets the setting for the Group Assignments of this system.
		/// </summary>
		/// <param name="_liGroupAssignments">The Group Assignments.</param>
		private void SetGroupAssignments(List<GroupAssignmentTable> _liGroupAssignments) {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_COMMISSIONIG_REALDEVICE_GROUPASSIGNMENT);
			// The whole table is rebuilt from the given list and replaces the stored value; no
			// entry of the old table is kept.
			byte[] baGroupAssignments = DeviceParameterDaliGroups.CreateByteArrayFromGroupAssignments(_liGroupAssignments);

			// Show debug message.
			this.ShowDebugMsg("Set group assignments...");
			this.ShowDebugMsgGroupAssignments(baGroupAssignments);
			// The debug output comes before the write, so it also appears on failure. The closing
			// new line is only shown after success.
			if(this.Parameters.SetParameterValueRaw(baGroupAssignments, nParameterId, null) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
			this.ShowDebugMsgNewLine();
		}

		#endregion

		#region public methods

		/// <summary>
		/// Resets all parameter (which are located in this instance) to the default value configured in the EDITOR.
		/// </summary>
		public void ResetToDefault() {
			// Set all parameter to default value configured in the EDITOR.
			this.SetGroupAssignmentsToDefault();
		}

		/// <summary>
		/// Sets the Group Assignments to the value which is configured in the EDITOR.
		/// </summary>
		public void SetGroupAssignmentsToDefault() {
			// Get the parameter id and info about the module instance.
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_COMMISSIONIG_REALDEVICE_GROUPASSIGNMENT);
			// Set the parameter to the default value configured in the EDITOR.
			if(this.Parameters.SetParameterDefaultValue(nParameterId, null) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		#endregion

		#region private methods; to show debug message


		/// <summary>
		/// Show debug message. 
		/// </summary>
		/// <param name="_baGroupAssignments">The value which to show in debug message.</param>
		private void ShowDebugMsgGroupAssignments(byte[] _baGroupAssignments) {
			this.ShowDebugMsgByteArrayData(_baGroupAssignments, 8);
		}

		/// <summary>
		/// Shows debug message.
		/// </summary>
		/// <param name="_baData">A byte array items will be shown in debug message.</param>
		/// <param name="nNumberOfOctetsPerRow">The number of octets to show per row.</param>
		private void ShowDebugMsgByteArrayData(byte[] _baData, int nNumberOfOctetsPerRow) {
		}

		#endregion
	}
}
