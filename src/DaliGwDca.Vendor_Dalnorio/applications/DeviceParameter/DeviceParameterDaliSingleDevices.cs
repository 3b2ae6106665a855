/*
 * Gives read access to the single-device section of one DALI system: the configured count and a
 * view for each device.
 */
using System;
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk;

namespace Dratalix.CS.DaliGwDca
{
	public class DeviceParameterDaliSingleDevices : DeviceParameterDaliSystemBase, IDeviceParameterDaliSingleDevices
	{
        #region Properties

		public Byte Count { get { return GetCount(); } }

		#endregion


		public DeviceParameterDaliSingleDevices(IParameterManager _parameterManager, UInt32 _nSystemNumber)
			: base(_parameterManager, _nSystemNumber, DbConst.nPARA_ID_SYSTEM_OFFSET)
		{
		}

        #region Private methods

		/// <summary>
		/// Read on each access to Count; a missing value throws instead of returning zero.
		/// </summary>
		Byte GetCount()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_CONFIG_SINGLE_DEVICES_COUNT);

			Byte? bValue = Parameters.GetParameterValueUInt08(nParameterId);

			if (bValue == null)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}

			return bValue.Value;
		}
        #endregion

        /// <summary>
        /// Builds a new view for the given number on every call, without checking the number
        /// against Count.
        /// </summary>
        public IDeviceParameterDaliSingleDevice GetSingleDevice(UInt32 _nNumber)
        {
			return new DeviceParameterDaliSingleDevice(m_parameterManager, SystemNumber, _nNumber);
        }
	}
}
