/*
 * Serves as the entry point to one DALI system's parameters. It reads the addressing mode and
 * project device id itself and hands out views for commissioning, groups, single devices, real
 * devices, scenes, settings and channels. Each view property creates a new object on every read,
 * sharing this object's parameter manager and system number. Only the commissioning view gets its
 * DebugMessageEvent wired to OnDebugMessageEvent.
 */
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk;
using Dratalix.Knx.Ets.Sdk.Project;
using System;

namespace Dratalix.CS.DaliGwDca
{
	public class DeviceParameterDaliSystem : DeviceParameterDaliSystemBase, IDeviceParameterDaliSystem
	{
        #region Properties

		public EnumAddressing Addressing { get { return GetAddressing(); } }

		public IDeviceParameterDaliCommissioning DaliCommissioning { get { return GetDaliCommissioning(); } }

		public IDeviceParameterDaliGroups DaliGroups { get { return GetDaliGroups(); } }

		public IDeviceParameterDaliSingleDevices DaliSingleDevices { get { return GetDaliSingleDevices(); } }

		public IDeviceParameterDaliRealDevices DaliRealDevices { get { return GetDaliRealDevices(); } }

		public IDeviceParameterDaliScenes DaliScenes { get { return GetDaliScenes(); } }

		public IDeviceParameterSettings Settings { get { return GetSettings(); } }

		public UInt64 ProjectDeviceId
		{
			get { return GetProjectDeviceId(); }
			set { SetProjectDeviceId(value); }
		}

		#endregion


		public DeviceParameterDaliSystem(IParameterManager _parameterManager, UInt32 _nSystemNumber)
			: base(_parameterManager, _nSystemNumber, DbConst.nPARA_ID_SYSTEM_OFFSET)
		{
		}

        #region Private methods

        EnumAddressing GetAddressing()
        {
            EnumAddressing eAddressing        = EnumAddressing.CentralControl;
            String         sDebugMsgEventChain = String.Empty;

            {
                UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_ADDRESSING);

                // The restriction value is cast to a nullable byte and mapped by DaliHelper. If
                // the mapping yields null, the exception reports the parameter id.
                EnumAddressing? eAddressingFromDatabase = DaliHelper.ToEnumEnumAddressing((Byte?)m_parameterManager.GetParameterValueRestriction(nParameterId), ref sDebugMsgEventChain);

                if (eAddressingFromDatabase != null)
                {
                    eAddressing = eAddressingFromDatabase.Value;
                }
                else
                {
                    throw new EtsDatabaseParameterExcpetion(nParameterId);
                }
            }
            return eAddressing;
        }

		IDeviceParameterDaliCommissioning GetDaliCommissioning()
		{
			DeviceParameterDaliCommissioning daliCommissioning = new DeviceParameterDaliCommissioning(m_parameterManager, SystemNumber);
			// A handler is added on every property read, so debug messages from each new
			// commissioning object reach this object's handler.
			daliCommissioning.DebugMessageEvent += OnDebugMessageEvent;

			return daliCommissioning;
		}

		IDeviceParameterDaliGroups GetDaliGroups()
		{
			return new DeviceParameterDaliGroups(m_parameterManager, SystemNumber);
		}

		IDeviceParameterDaliSingleDevices GetDaliSingleDevices()
		{
			return new DeviceParameterDaliSingleDevices(m_parameterManager, SystemNumber);
		}

		IDeviceParameterDaliRealDevices GetDaliRealDevices()
		{
			return new DeviceParameterDaliRealDevices(m_parameterManager, SystemNumber);
		}

		IDeviceParameterDaliScenes GetDaliScenes()
		{
			return new DeviceParameterDaliScenes(m_parameterManager, SystemNumber);
		}

		IDeviceParameterSettings GetSettings()
		{
			return new DeviceParameterSettings(m_parameterManager, SystemNumber);
		}

		UInt64 GetProjectDeviceId()
		{
			// Reads the raw parameter and converts it with CSHelper.ToUInt64. The setter converts
			// with To6ByteArray and passes the same false flag.
			return CSHelper.ToUInt64(GetParameterValueProjectDeviceId(), false);
		}

		void SetProjectDeviceId(UInt64 _lProjectDeviceId)
		{
            // Only six bytes are stored; how a value that needs more than 48 bits is handled is
            // decided by CSHelper.To6ByteArray.
            Byte[] baProjectDeviceId = CSHelper.To6ByteArray(_lProjectDeviceId, false);
			SetParameterValueProjectDeviceId(in baProjectDeviceId);
		}

		Byte[] GetParameterValueProjectDeviceId()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_PROJECT_DEVICE_ID);
			return m_parameterManager.GetParameterValueRaw(DbConst.nSIZEOF_PROJECT_DEVICE_ID, nParameterId);
		}

		Boolean SetParameterValueProjectDeviceId(in Byte[] _baProjectDeviceId)
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_PROJECT_DEVICE_ID);
			return m_parameterManager.SetParameterValueRaw(_baProjectDeviceId, nParameterId);
		}
        #endregion


		/// <summary>
		/// Unlike the other views, a channel is tied to an ETS module instance as well as to the
		/// system number.
		/// </summary>
		public IDeviceParameterDaliChannel GetDaliChannel(IModuleInstance _moduleInstance)
		{
			return new DeviceParameterDaliChannel(m_parameterManager, _moduleInstance, SystemNumber);
		}
	}
}
