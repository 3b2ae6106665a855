using System;
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca {
	/// <summary>
	/// Represents the application parameter 'DaliChannel' of a system of the module.
	/// </summary>
	public class DeviceParameterDaliChannel : DeviceParameterDaliSystemBase, IDeviceParameterDaliChannel, ICanFireDebugMsgEvent {
		#region fields

		private IModuleInstance m_moduleInstance = null;

		#endregion

		#region properties

		/// <summary>
		/// Returns the DALI channel type.
		/// </summary>
		public EnumDaliChannelType ChannelType {
			// Read from the parameter manager on every access and never cached, so each read can
			// throw EtsDatabaseParameterExcpetion.
			get { return this.GetChannelType(); }
		}

		/// <summary>
		/// Returns the number of the DALI channel.
		/// </summary>
		public byte Number {
			get { return this.GetNumber(); }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceParameterDaliChannel"/> class.
		/// </summary>
		/// <param name="_parameterManager">The parameter manager to use.</param>
		/// <param name="_moduleInstance">The module instance to use.</param>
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
		public DeviceParameterDaliChannel(IParameterManager _parameterManager, IModuleInstance _moduleInstance, uint _nSystemNumber)
			: base(_parameterManager, _nSystemNumber) {
			// The base constructor has already run with this system number, so its checks come
			// first. This check only rejects values above nDALI_SYSTEMS_MAX; a value equal to it
			// is accepted.
			if(_nSystemNumber > DaliConst.nDALI_SYSTEMS_MAX) {
				throw new ArgumentOutOfRangeException("Argument is out of range. [" + "_nSystemNumber" + " = " + _nSystemNumber.ToString() + "]");
			}
			// Kept as given and passed to every parameter lookup, so both properties read the
			// values of this module instance.
			this.m_moduleInstance = _moduleInstance;
		}

		#region private methods; to get/set parameter values

		/// <summary>
		/// Gets the setting for the DALI channel type of this system.
		/// </summary>
		/// <returns>The DALI channel type.</returns>
		private EnumDaliChannelType GetChannelType() {
			EnumDaliChannelType eDaliChannelType = EnumDaliChannelType.DaliGroup;
			uint nParameterId = this.GetParameterId(DbConst.nMODULE_PARA_ID_CHANNEL_TYPE);
			// Check value.
			uint? nnDaliChannelType = this.Parameters.GetParameterValueRestriction(nParameterId, this.m_moduleInstance);

			// A null result means the parameter could not be read. It is reported as an exception
			// and never falls back to DaliGroup.
			if(nnDaliChannelType != null) {
				eDaliChannelType = nnDaliChannelType.Value.ToEnumDaliChannelType();
			}
			else {
				throw new EtsDatabaseParameterExcpetion(nParameterId, this.m_moduleInstance);
			}
			return eDaliChannelType;
		}

		/// <summary>
		/// Gets the setting for the number of this DALI channel.
		/// </summary>
		/// <returns>The number.</returns>
		private byte GetNumber() {
			uint nParameterId = this.GetParameterId(DbConst.nMODULE_PARA_ID_NUMBER);
			byte? bValue = this.Parameters.GetParameterValueUInt08(nParameterId, this.m_moduleInstance);

			// Check value.
			if(bValue == null) {
				// A null byte value is not turned into a default channel number; the caller gets
				// an exception instead.
				throw new EtsDatabaseParameterExcpetion(nParameterId, this.m_moduleInstance);
			}
			return bValue.Value;
		}

		#endregion
	}
}
