/*
 * Reads device-wide parameters that belong to no single DALI system: the system configuration and
 * three error-state flags. The ids come straight from DbConst rather than through GetParameterId,
 * and the base is built from the parameter manager alone. Every getter throws
 * EtsDatabaseParameterExcpetion with the id when the manager returns null.
 */
using System;
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk;

namespace Dratalix.CS.DaliGwDca
{
	public class DeviceParameterGlobal : DeviceParameterBase, IDeviceParameterGlobal
	{
        #region Properties

		public EnumDaliSystemConfiguration DaliSystemConfiguration { get { return GetDaliSystemConfiguration(); } }

		public Boolean ErrorStateGlobal { get { return GetErrorStateGlobal(); } }

		public Boolean ErrorStateDaliSystem1 { get { return GetErrorStateDaliSystem1(); } }

		public Boolean ErrorStateDaliSystem2 { get { return GetErrorStateDaliSystem2(); } }
        #endregion


		public DeviceParameterGlobal(IParameterManager _parameterManager)
			: base(_parameterManager)
		{
		}

        #region Private methods

		EnumDaliSystemConfiguration GetDaliSystemConfiguration()
		{
			EnumDaliSystemConfiguration eDaliSystemConfiguration = EnumDaliSystemConfiguration.DaliSystem1;
			UInt32 nParameterId = DbConst.nPARA_ID_GLOBAL_DALI_SYSTEM_CONFIGURATION;

			// The value comes from the parameter's restriction and is mapped to the enum by
			// DaliHelper.
			Byte? bValue = (Byte?)Parameters.GetParameterValueRestriction(nParameterId);

			if (bValue != null)
			{
				eDaliSystemConfiguration = DaliHelper.ToEnumDaliSystemConfiguration(bValue.Value);
			}
			else
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}

			return eDaliSystemConfiguration;
		}

		Boolean GetErrorStateGlobal()
		{
			UInt32 nParameterId = DbConst.nPARA_ID_GLOBAL_GROUP_ERROR_STATE_GLOBAL;

			Byte? bValue = Parameters.GetParameterValueUInt08(nParameterId);

			if (bValue == null)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}

			// Convert.ToBoolean treats any nonzero byte as true: 0 gives false, and 1 or 2 gives
			// true.
			return Convert.ToBoolean(bValue.Value);
		}

		Boolean GetErrorStateDaliSystem1()
		{
			UInt32 nParameterId = DbConst.nPARA_ID_GLOBAL_GROUP_ERROR_STATE_DALI_SYSTEM_1;

			// Applies the same nonzero-is-true rule as the global flag, here for the first DALI
			// system.
			Byte? bValue = Parameters.GetParameterValueUInt08(nParameterId);

			if (bValue == null)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}

			return Convert.ToBoolean(bValue.Value);
		}

		Boolean GetErrorStateDaliSystem2()
		{
			UInt32 nParameterId = DbConst.nPARA_ID_GLOBAL_GROUP_ERROR_STATE_DALI_SYSTEM_2;

			Byte? bValue = Parameters.GetParameterValueUInt08(nParameterId);

			if (bValue == null)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}

			return Convert.ToBoolean(bValue.Value);
		}
        #endregion
	}
}
