/*
 * Reads and writes the scene parameters of one DALI system. DeviceParameterDaliScenes holds the
 * scene count and the on/off switch of the scene function. Each DeviceParameterDaliScene holds the
 * name and KNX scene number of one scene, and its parameter ids also carry the per-scene offset. A
 * missing value or a refused write turns into EtsDatabaseParameterExcpetion with the parameter id
 * it concerned.
 */
using System;
using Dratalix.CS.DaliGwDca.Exceptions;

namespace Dratalix.CS.DaliGwDca
{
	public class DeviceParameterDaliScenes : DeviceParameterDaliSystemBase, IDeviceParameterDaliScenes
	{
        #region Properties

		public Byte Count { get { return GetByte(DbConst.nPARA_ID_CONFIG_SCENES_COUNT); } }

		/// <summary>
		/// Any non-zero byte counts as active.
		/// </summary>
		public Boolean IsActive { get { return Convert.ToBoolean(GetByte(DbConst.nPARA_ID_CONFIG_SCENE_FUNCTION_IS_ACTIVE)); } }

		#endregion


		public DeviceParameterDaliScenes(IParameterManager _parameterManager, UInt32 _nSystemNumber)
			: base(_parameterManager, _nSystemNumber)
		{
		}

        #region Private methods

		Byte GetByte(UInt32 _nParameterIdOffset)
		{
			UInt32 nParameterId = GetParameterId(_nParameterIdOffset);

			Byte? bValue = Parameters.GetParameterValueUInt08(nParameterId);

			if (bValue == null)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}

			return bValue.Value;
		}
        #endregion

		/// <summary>
		/// Builds a new accessor on each call. Scene numbers start at 1, as in ResetToDefault,
		/// because the id offset is (number - 1) times the instance offset.
		/// </summary>
		public IDeviceParameterDaliScene GetDaliScene(UInt32 _nNumber)
		{
			return new DeviceParameterDaliScene(m_parameterManager, SystemNumber, _nNumber);
		}

		public void ResetToDefault()
		{
			// Count is read again on each loop test, and scenes above Count keep their values.
			for (UInt32 nNumber = 1; nNumber <= Count; nNumber++)
			{
				GetDaliScene(nNumber).ResetToDefault();
			}
		}
	}

	public class DeviceParameterDaliScene : DeviceParameterDaliSystemAndDeviceBase, IDeviceParameterDaliScene
	{
        #region Properties

		public String Name
		{
			get { return Parameters.GetParameterValueText(GetParameterId(DbConst.nPARA_ID_SCENE_NAME)); }
			set { SetName(value); }
		}

		public Byte KnxSceneNumber
		{
			get { return GetKnxSceneNumber(); }
			set { Set(Parameters.SetParameterValueUInt08(value, GetParameterId(DbConst.nPARA_ID_SCENE_KNX_SCENE_NUMBER)), DbConst.nPARA_ID_SCENE_KNX_SCENE_NUMBER); }
		}

		#endregion


		public DeviceParameterDaliScene(IParameterManager _parameterManager, UInt32 _nSystemNumber, UInt32 _nNumber)
			: base(_parameterManager, _nSystemNumber, _nNumber)
		{
		}

        #region Private methods

		Byte GetKnxSceneNumber()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_SCENE_KNX_SCENE_NUMBER);

			Byte? bValue = Parameters.GetParameterValueUInt08(nParameterId);

			if (bValue == null)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}

			return bValue.Value;
		}

		void SetName(String _sName)
		{
			// A null name leaves the stored name unchanged and raises no error.
			if (_sName == null)
			{
				return;
			}

			Int64 nMaxlengthInByte = GetNameMaxSizeInByte();

			// Names longer than the parameter's UTF-8 byte size are shortened to fit it, so
			// 'Küche' (six bytes) has to be shortened when four bytes are allowed.
			if (_sName.GetUtf8ByteLengthFromString() > nMaxlengthInByte)
			{
				_sName = _sName.ShortenTextToUtf8ByteLength((Int32)nMaxlengthInByte);
			}

			Set(Parameters.SetParameterValueText(_sName, GetParameterId(DbConst.nPARA_ID_SCENE_NAME)), DbConst.nPARA_ID_SCENE_NAME);
		}

		/// <summary>
		/// Turns a refused write of the parameter manager into an exception that carries the full
		/// parameter id.
		/// </summary>
		void Set(Boolean _fDone, UInt32 _nParameterIdOffset)
		{
			if (_fDone == false)
			{
				throw new EtsDatabaseParameterExcpetion(GetParameterId(_nParameterIdOffset));
			}
		}
        #endregion

		public Int64 GetNameMaxSizeInByte()
		{
			return Parameters.GetParameterValueTextSizeInByte(GetParameterId(DbConst.nPARA_ID_SCENE_NAME));
		}

		public void ResetToDefault()
		{
			// If resetting the name throws, the KNX scene number keeps its value.
			SetNameToDefault();
			SetKnxSceneNumberToDefault();
		}

		public void SetNameToDefault()
		{
			Set(Parameters.SetParameterDefaultValue(GetParameterId(DbConst.nPARA_ID_SCENE_NAME), null), DbConst.nPARA_ID_SCENE_NAME);
		}

		public void SetKnxSceneNumberToDefault()
		{
			Set(Parameters.SetParameterDefaultValue(GetParameterId(DbConst.nPARA_ID_SCENE_KNX_SCENE_NUMBER), null), DbConst.nPARA_ID_SCENE_KNX_SCENE_NUMBER);
		}
	}
}
