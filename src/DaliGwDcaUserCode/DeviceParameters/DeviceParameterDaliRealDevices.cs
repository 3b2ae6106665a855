using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca {
	/// <summary>
	/// Represents the application parameters of 'DaliRealDevices' of a system of the module.
	/// </summary>
	public class DeviceParameterDaliRealDevices : DeviceParameterDaliSystemBase, IDeviceParameterDaliRealDevices, ICanFireDebugMsgEvent {
		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceParameterDaliRealDevices"/> class.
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
		public DeviceParameterDaliRealDevices(IParameterManager _parameterManager, uint _nSystemNumber)
			: base(_parameterManager, _nSystemNumber) {
				;
		}

		/// <summary>
		/// Gets the DALI real device with the specified number.
		/// </summary>
		/// <param name="_nNumber">A number of DALI real device in the range of '1' to '64' (1 = first DALI real device, 2 = second DALI real device, etc.).</param>
		/// <returns>The DALI real device.</returns>
		/// <exception cref="EtsParameterInvalidNumberException">
		/// Will be thrown if <paramref name="_nNumber"/> is out of range.
		/// </exception>
		/// <exception cref="EtsParameterManagerNotInitializedException">
		/// Will be thrown if parameter manager is 'null'.
		/// </exception>
		/// <exception cref="EtsParameterInvalidSystemNumberException">
		/// Will be thrown if system number is out of range.
		/// </exception>
		/// <exception cref="EtsUnknownModuleInstanceInformationException">
		/// Will be thrown if the module instance is unknown.
		/// </exception>
		public IDeviceParameterDaliRealDevice GetRealDevice(uint _nNumber) {
			return new DeviceParameterDaliRealDevice(this.m_parameterManager, this.SystemNumber, _nNumber);
		}

		#region public methods

		/// <summary>
		/// Resets all parameter (which are located in this instance) to the default value configured in the EDITOR.
		/// </summary>
		public void ResetToDefault() {
			// Set all parameter to default value configured in the EDITOR.
			for(uint nNumber = DaliConst.bEVG_NO_MIN; nNumber <= DaliConst.bEVG_NO_MAX; nNumber++) {
				IDeviceParameterDaliRealDevice deviceParameter = this.GetRealDevice(nNumber);
				deviceParameter.ResetToDefault();
			}
		}

		#endregion
	}
}
