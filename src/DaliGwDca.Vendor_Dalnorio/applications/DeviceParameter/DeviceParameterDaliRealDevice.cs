/*
 * Reads and writes the stored parameters of one real DALI device, chosen by system number and
 * device number, through a base constructed with nPARA_ID_OFFSET. Every property goes straight to
 * the parameter manager on each access. Scalar values use the UInt08 or UInt32 accessors, names
 * are handled as text, and device types and sub-infos are fixed-size raw byte arrays unpacked one
 * byte per entry. Reads that return null and writes that return false throw
 * EtsDatabaseParameterExcpetion with the parameter id. The name getters are the exception and
 * return the text as given. ResetToDefault restores all eight parameters to their stored defaults
 * one after another.
 */
using System;
using System.Collections.Generic;
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk;

namespace Dratalix.CS.DaliGwDca
{
	public class DeviceParameterDaliRealDevice : DeviceParameterDaliSystemAndDeviceBase, IDeviceParameterDaliRealDevice
	{
        #region Properties

		public Byte ShortAddress
		{
			get { return GetShortAddress(); }
			set { SetShortAddress(value); }
		}

		public List<EnumDaliDeviceType> DeviceTypes
		{
			get { return GetDeviceTypes(); }
			set { SetDeviceTypes(value); }
		}

		public List<SubInformationOfDaliDeviceType> SubInfos
		{
			get { return GetSubInfos(); }
			set { SetSubInfos(value); }
		}

		public String Name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		public UInt32 LongAddress
		{
			get { return GetLongAddress(); }
			set { SetLongAddress(value); }
		}

		public EnumDaliDeviceCommissioningState CommissioningState
		{
			get { return GetCommissioningState(); }
			set { SetCommissioningState(value); }
		}

		public Byte AssignedShortAddress
		{
			get { return GetAssignedShortAddress(); }
			set { SetAssignedShortAddress(value); }
		}

		public String AssignedName
		{
			get { return GetAssignedName(); }
			set { SetAssignedName(value); }
		}

		#endregion


        #region Constructors

		public DeviceParameterDaliRealDevice(IParameterManager _parameterManager, UInt32 _nSystemNumber, UInt32 _nNumber)
			: base(_parameterManager, _nSystemNumber, _nNumber, DbConst.nPARA_ID_OFFSET)
		{
		}
        #endregion


        #region Private methods

		/// <summary>
		/// Throws instead of returning zero when the value is missing, so a failed read can't be
		/// mistaken for address 0.
		/// </summary>
		Byte GetShortAddress()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_SHORT_ADDRESS);

			Byte? bValue = Parameters.GetParameterValueUInt08(nParameterId);

			if (bValue == null)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}

			return bValue.Value;	
		}

		void SetShortAddress(Byte _bValue)
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_SHORT_ADDRESS);

			if (Parameters.SetParameterValueUInt08(_bValue, nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		/// <summary>
		/// Uses its own parameter id, separate from ShortAddress; the two values are read and
		/// written independently.
		/// </summary>
		Byte GetAssignedShortAddress()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_ASSIGNED_SHORT_ADDRESS);

			Byte? bValue = Parameters.GetParameterValueUInt08(nParameterId);

			if (bValue == null)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}

			return bValue.Value;	
		}

		void SetAssignedShortAddress(Byte _bValue)
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_ASSIGNED_SHORT_ADDRESS);

			if (Parameters.SetParameterValueUInt08(_bValue, nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		List<EnumDaliDeviceType> GetDeviceTypes()
		{
			List<EnumDaliDeviceType> liDeviceTypes = new List<EnumDaliDeviceType>();

			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_DEVICE_TYPES);

			// The requested length is nSIZEOF_COMMISSIONIG_REALDEVICE_DEVICE_TYPE, so the list has
			// one entry per returned byte, including slots the setter padded with 0xFF.
			Byte[] baData = Parameters.GetParameterValueRaw(DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_DEVICE_TYPE, nParameterId);

			if (baData != null)
			{
				foreach (Byte bData in baData)
				{
					// Each byte is mapped by DaliHelper, and that helper decides what padding
					// bytes turn into.
					EnumDaliDeviceType eDaliDeviceType = DaliHelper.ToEnumDaliDeviceType(bData);
					liDeviceTypes.Add(eDaliDeviceType);
				}
			}
			else
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}

			return liDeviceTypes;
		}

		void SetDeviceTypes(List<EnumDaliDeviceType> _liDaliDeviceTypes)
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_DEVICE_TYPES);

			// Pre-filling with 0xFF means a list shorter than the parameter leaves the trailing
			// slots at 0xFF. Example: with a size of 4 and two types, the bytes are type0, type1,
			// 0xFF, 0xFF. A list longer than the size throws IndexOutOfRangeException at the
			// assignment below.
			Byte[] baByteArray = CSHelper.CreateAndInitByteArray((Int32)DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_DEVICE_TYPE, (Byte)0xFF);

			Int32 nIndex = 0;
			foreach (EnumDaliDeviceType eDeviceType in _liDaliDeviceTypes)
			{
				// Entries are stored in list order, one byte each.
				baByteArray[nIndex] = (Byte)eDeviceType;
				nIndex += 1;
			}

			if (Parameters.SetParameterValueRaw(baByteArray, nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}

		}

		public List<SubInformationOfDaliDeviceType> GetSubInfos()
		{
			List<SubInformationOfDaliDeviceType> liSubInfos = new List<SubInformationOfDaliDeviceType>();

			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_SUB_INFOS);

			// Uses the same one-byte-per-entry layout as the device types, sized by
			// nSIZEOF_COMMISSIONIG_REALDEVICE_SUB_INFO.
			Byte[] baData = Parameters.GetParameterValueRaw(DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_SUB_INFO, nParameterId);

			if (baData != null)
			{
				foreach (Byte bData in baData)
				{
					SubInformationOfDaliDeviceType subInfo = new SubInformationOfDaliDeviceType(bData);
					liSubInfos.Add(subInfo);
				}
			}
			else
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}

			return liSubInfos;
		}

		void SetSubInfos(List<SubInformationOfDaliDeviceType> _liDaliSubInfos)
		{
			UInt32 nParameterID = GetParameterId(DbConst.nPARA_ID_REALDEVICE_SUB_INFOS);

            // The padding byte is the RawValue of a default-constructed
            // SubInformationOfDaliDeviceType, so unused slots read back as default sub-infos.
            SubInformationOfDaliDeviceType subInfo = new SubInformationOfDaliDeviceType();
			Byte[] baByteArray = CSHelper.CreateAndInitByteArray((Int32)DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_SUB_INFO, subInfo.RawValue);

			Int32 nIndex = 0;
			// More entries than the parameter size throw IndexOutOfRangeException; fewer entries
			// leave the padding in place.
			foreach (SubInformationOfDaliDeviceType daliSubInfo in _liDaliSubInfos)
			{
				baByteArray[nIndex] = daliSubInfo.RawValue;
				nIndex += 1;
			}

			if (Parameters.SetParameterValueRaw(baByteArray, nParameterID) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterID);
			}

		}

		String GetName()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_NAME);
			// Returned as the manager gives it; unlike the numeric getters, this one does not
			// throw.
			return Parameters.GetParameterValueText(nParameterId);
		}

		/// <summary>
		/// The limit is a byte count reported by the parameter manager. SetName compares it with
		/// the UTF-8 byte length of the text, not with its character count.
		/// </summary>
		public Int64 GetNameMaxSizeInByte()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_NAME);
			return Parameters.GetParameterValueTextSizeInByte(nParameterId);
		}

		void SetName(String _sName)
		{
            // A null name is ignored and nothing is written; this is not treated as an error.
            if (_sName == null)
            {
				return;
            }
			
			Int64 lMaxLength = GetNameMaxSizeInByte();
			// Over-long names are shortened by CSHelper to fit rather than rejected. Example: with
			// a 20-byte limit, a 24-byte UTF-8 name is cut to at most 20 bytes before writing.
			if (CSHelper.GetUtf8ByteLengthFromString(_sName) > lMaxLength)
			{
			    _sName = CSHelper.ShortenTextToUtf8ByteLength(_sName, (Int32)lMaxLength);
			}

			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_NAME);

			if (Parameters.SetParameterValueText(_sName, nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		String GetAssignedName()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_ASSIGNED_NAME);
			return Parameters.GetParameterValueText(nParameterId);
		}

		void SetAssignedName(String _sName)
		{
            if (_sName == null)
            {
				return;
            }
   			
			// Applies the same null skip and UTF-8 byte limit as SetName, measured against the
			// assigned-name parameter's own size.
			Int64 lMaxLength = GetAssignedNameMaxSizeInByte();
			if (CSHelper.GetUtf8ByteLengthFromString(_sName) > lMaxLength)
			{
				_sName = CSHelper.ShortenTextToUtf8ByteLength(_sName, (Int32)lMaxLength);
			}

			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_ASSIGNED_NAME);

			if (Parameters.SetParameterValueText(_sName, nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		UInt32 GetLongAddress()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_LONG_ADDRESS);

			// The long address is read as a full 32-bit value; a missing value throws.
			UInt32? nValue = Parameters.GetParameterValueUInt32(nParameterId);

			if (nValue == null)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}

            return nValue.Value;
		}

		void SetLongAddress(UInt32 _nValue)
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_LONG_ADDRESS);

			if (Parameters.SetParameterValueUInt32(_nValue, nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		EnumDaliDeviceCommissioningState GetCommissioningState()
		{
			EnumDaliDeviceCommissioningState eState = EnumDaliDeviceCommissioningState.dcsNotCommissioned;

			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_COMMISSIONING_STATE);

			// Any byte read is cast straight to the enum without a range check, so values with no
			// named member pass through unchanged. Only a null read throws.
			Byte? bValue = Parameters.GetParameterValueUInt08(nParameterId);

			if (bValue != null)
			{
				eState = (EnumDaliDeviceCommissioningState)bValue.Value;
			}
			else
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}

			return eState;
		}

		void SetCommissioningState(EnumDaliDeviceCommissioningState _eState)
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_COMMISSIONING_STATE);

			// Convert.ToByte uses the enum's underlying value and throws OverflowException if that
			// value lies outside 0..255.
			if (Parameters.SetParameterValueUInt08(Convert.ToByte(_eState), nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		public Int64 GetAssignedNameMaxSizeInByte()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_ASSIGNED_NAME);
			return Parameters.GetParameterValueTextSizeInByte(nParameterId);
		}


        #endregion


		/// <summary>
		/// The order is short address, device types, sub-infos, name, long address, commissioning
		/// state, assigned name, then assigned short address. The first step that fails throws, so
		/// the later parameters are not reset and the device is left partly reset.
		/// </summary>
		public void ResetToDefault()
		{
			SetShortAddressToDefault();
			SetDeviceTypesToDefault();
			SetSubInfosToDefault();
			SetNameToDefault();
			SetLongAddressToDefault();
			SetCommissioningStateToDefault();
			SetAssignedNameToDefault();
			SetAssignedShortAddressToDefault();
		}

		/// <summary>
		/// Each ToDefault method asks the manager to restore its parameter's stored default and
		/// throws with the id if the manager returns false.
		/// </summary>
		public void SetShortAddressToDefault()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_SHORT_ADDRESS);

			if (Parameters.SetParameterDefaultValue(nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		public void SetDeviceTypesToDefault()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_DEVICE_TYPES);

			if (Parameters.SetParameterDefaultValue(nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		public void SetSubInfosToDefault()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_SUB_INFOS);

			if (Parameters.SetParameterDefaultValue(nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		public void SetNameToDefault()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_NAME);

			if (Parameters.SetParameterDefaultValue(nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		public void SetLongAddressToDefault()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_LONG_ADDRESS);

			if (Parameters.SetParameterDefaultValue(nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		public void SetCommissioningStateToDefault()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_COMMISSIONING_STATE);

			if (Parameters.SetParameterDefaultValue(nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		public void SetAssignedNameToDefault()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_ASSIGNED_NAME);

			if (Parameters.SetParameterDefaultValue(nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		public void SetAssignedShortAddressToDefault()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_REALDEVICE_ASSIGNED_SHORT_ADDRESS);

			if (Parameters.SetParameterDefaultValue(nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}
	}
}
