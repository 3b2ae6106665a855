/*
 * Exposes the commissioning parameters of one DALI system as two sub-views, device search and
 * groups. Both share this object's parameter manager and system number. Each read of DeviceSearch
 * or Groups builds a fresh object and subscribes OnDebugMessageEvent to its DebugMessageEvent, so
 * that object's debug messages reach this object's handler.
 */
using System;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk;

namespace Dratalix.CS.DaliGwDca
{
	public class DeviceParameterDaliCommissioning : DeviceParameterDaliSystemBase, IDeviceParameterDaliCommissioning
	{
        #region Properties

        public IDeviceParameterDaliCommissioningDeviceSearch DeviceSearch
        {
			get { return GetDeviceSearch(); }
        }

        public IDeviceParameterDaliCommissioningGroups Groups
        {
			get { return GetGroups(); }
        }

        #endregion


		public DeviceParameterDaliCommissioning(IParameterManager _parameterManager, UInt32 _nSystemNumber)
			: base(_parameterManager, _nSystemNumber, DbConst.nPARA_ID_SYSTEM_OFFSET)
		{
		}

        #region Private methods

		IDeviceParameterDaliCommissioningDeviceSearch GetDeviceSearch()
		{
			DeviceParameterDaliCommissioningDeviceSearch deviceParameterDeviceSearch = new DeviceParameterDaliCommissioningDeviceSearch(m_parameterManager, SystemNumber);
			deviceParameterDeviceSearch.DebugMessageEvent += OnDebugMessageEvent;

			return deviceParameterDeviceSearch;
		}

		IDeviceParameterDaliCommissioningGroups GetGroups()
		{
			DeviceParameterDaliCommissioningGroups deviceParameterGroups = new DeviceParameterDaliCommissioningGroups(m_parameterManager, SystemNumber);
			deviceParameterGroups.DebugMessageEvent += OnDebugMessageEvent;

			return deviceParameterGroups;
		}
        #endregion


		/// <summary>
		/// Resets the device search parameters first and then the group parameters. Each property
		/// read here creates a new sub-object, so every call builds two new instances.
		/// </summary>
		public void ResetToDefault()
		{
			DeviceSearch.ResetToDefault();
			Groups.ResetToDefault();
		}
	}
}
