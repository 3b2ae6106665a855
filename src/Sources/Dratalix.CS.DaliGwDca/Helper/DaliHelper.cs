/*
 * Static helpers for DALI data: they map raw bytes and ints to enums, turn device types, group
 * types and DT8 colour sub-types into short display strings from Resources, compute light output
 * from an arc power level, and validate short addresses and sub-type values. The plain byte
 * converters throw InvalidEnumArgumentException on an unmapped value. The nullable overloads with
 * a ref error string clear the string first, return null, and describe the problem when the input
 * is null. The device-category and device-state converters also catch exceptions into that string.
 * The formatters return "-" whenever they would otherwise produce an empty string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Dratalix.CS.DaliGwDca.Properties;
using System.Diagnostics;
using System.Reflection;

namespace Dratalix.CS.DaliGwDca
{
	#region (public static) DaliHelper

	public static class DaliHelper
	{
		#region - Private Constants -

		private const string sEMPTY = "";
		/// <summary>
		/// Default separator between device types in DaliRealDeviceTypesAsString.
		/// </summary>
		private const string sSPACE = " ";

		#endregion


		#region - Public Methods -

		/// <summary>
		/// Logarithmic curve 10^((level−1)·3/253 − 1): level 1 gives 10^−1 = 0.1, level 128 gives
		/// 10^0.506 ≈ 3.21, and level 254, if within the maximum, gives 10^2 = 100.
		/// </summary>
		public static double CalcLightOutputFromArcPowerLevel(byte _bArcPowerLevel)
		{
			if (_bArcPowerLevel > DaliConst.bARC_POWER_LEVEL_MAX)
				throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]", "_bArcPowerLevel", _bArcPowerLevel.ToString()));

			double dResult = 0.0;
			// Level 0 is handled apart and yields exactly 0.0; the formula would give a small
			// positive value instead.
			if (_bArcPowerLevel > 0)
			{
				double dExp = ((_bArcPowerLevel - 1.0) * 3.0 / 253.0) - 1.0;
				dResult = Math.Pow(10.0, dExp);
			}
			return dResult;
		}

		public static string GroupTypeAsString(IDaliGroup _daliGroup)
		{
			string sResult = string.Empty;

			EnumDaliGroupType eGroupType = _daliGroup.GroupType;
			// Maps each group type to its short resource text; any other value throws instead of
			// returning an empty string.
			switch (eGroupType)
			{
				case EnumDaliGroupType.Brightness:
					sResult = Resources.sGroupTypeBrightnessShort;
					break;
				case EnumDaliGroupType.BrightnessAndColourTemperature:
					sResult = Resources.sGroupTypeBrightnessAndColourTemperatureShort;
					break;
				case EnumDaliGroupType.BrightnessAndRgb:
					sResult = Resources.sGroupTypeBrightnessAndRgbShort;
					break;
				case EnumDaliGroupType.BrightnessAndRgbw:
					sResult = Resources.sGroupTypeBrightnessAndRgbwShort;
					break;
				case EnumDaliGroupType.BrightnessAndXyCoordinates:
					sResult = Resources.sGroupTypeBrightnessAndXyCoordinatesShort;
					break;
				default:
					throw new InvalidEnumArgumentException("eDaliGroupType", (int)eGroupType, typeof(EnumDaliGroupType));
			}

			return sResult;
		}

		/// <summary>
		/// Joins the text of each device type in list order, with the separator only between items.
		/// Types 6 and 8 with prefix "DT" give "DT6 DT8". An empty list gives "-", and a Universal
		/// or Unused entry shows as "-" within the list.
		/// </summary>
		public static string DaliRealDeviceTypesAsString(IDaliRealDevice _realDevice, string _sPreFix = "", string _sSeparator = sSPACE, bool _fIncludeDt8SubType = false)
		{
			if (_realDevice == null)
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_realDevice"));

			string sResult = string.Empty;

			bool fIsFirst = true;
			foreach (IDaliDeviceTypeAndSubInfo daliDeviceTypeAndSubInfo in _realDevice.DaliDeviceTypeAndSubInfos)
			{
				string sDeviceType = DaliRealDeviceTypeAsString(daliDeviceTypeAndSubInfo, _sPreFix, _fIncludeDt8SubType);

				string sLocalSeparator = _sSeparator;
				// The first item gets no separator, so the result never starts with one.
				if (fIsFirst)
				{
					sLocalSeparator = string.Empty;
					fIsFirst = false;
				}
				sResult += sLocalSeparator + sDeviceType;
			}

			if (sResult.Length == 0)
				sResult = "-";

			return sResult;
		}

		public static string DaliRealDeviceTypeAsString(IDaliDeviceTypeAndSubInfo _daliDeviceTypeAndSubInfo, string _sPreFix = "", bool _fIncludeDt8SubType = false)
		{
			return DaliRealDeviceTypeAsString(_daliDeviceTypeAndSubInfo.DaliDeviceType, _daliDeviceTypeAndSubInfo.SubInfo, _sPreFix, _fIncludeDt8SubType);
		}

		/// <summary>
		/// Universal and Unused yield "-" here, unlike DaliSingleDeviceTypesAsString, which shows
		/// Universal as its resource text.
		/// </summary>
		public static string DaliRealDeviceTypeAsString(EnumDaliDeviceType _eDaliDeviceType, SubInformationOfDaliDeviceType _subInfo, string _sPreFix = "", bool _fIncludeDt8SubType = false)
		{
			string sResult = string.Empty;

			switch (_eDaliDeviceType)
			{
				case EnumDaliDeviceType.Universal:
				case EnumDaliDeviceType.Unused:
					break;
				default:
					// The number shown is the enum value cast to byte, so only its low 8 bits
					// appear.
					int nDeviceType = (byte)_eDaliDeviceType;
					string sDt8Type = string.Empty;
					// Sub-type text is appended only for DT8 and only when asked, separated by one
					// space.
					if (_eDaliDeviceType == EnumDaliDeviceType.DT8_ColourControlGear && _fIncludeDt8SubType)
					{
						sDt8Type = GetDt8SubTypeAsString(_subInfo);
						sDt8Type = sSPACE + sDt8Type;
					}
					sResult = _sPreFix + System.Convert.ToString(nDeviceType) + sDt8Type;
					break;
			}

			if (sResult.Length == 0)
				sResult = "-";

			return sResult;
		}

		public static string DaliSingleDeviceTypesAsString(IDaliSingleDevice _singleDevice, string _sPreFix = "", bool _fIncludeDt8SubType = false)
		{
			if (_singleDevice == null)
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_singleDevice"));

			return DaliSingleDeviceTypesAsString(_singleDevice.DaliDeviceType, _singleDevice.DaliSubType, _sPreFix, _fIncludeDt8SubType);
		}

		/// <summary>
		/// A sub type of 0xFF means none; the DT8 sub-type text is then empty.
		/// </summary>
		public static string DaliSingleDeviceTypesAsString(EnumDaliDeviceType _eDaliDeviceType, byte _bDaliSubType = 0xFF, string _sPreFix = "", bool _fIncludeDt8SubType = false)
		{
			string sResult = string.Empty;

			switch (_eDaliDeviceType)
			{
				case EnumDaliDeviceType.Universal:
					sResult = Resources.sDeviceTypeUniversalShort;
					break;
				case EnumDaliDeviceType.Unused:
					break;
				default:
					int nDeviceType = (byte)_eDaliDeviceType;
					string sDt8Type = string.Empty;
					if (_eDaliDeviceType == EnumDaliDeviceType.DT8_ColourControlGear && _fIncludeDt8SubType)
					{
						sDt8Type = GetDt8SubTypeAsString(_bDaliSubType);
						sDt8Type = sSPACE + sDt8Type;
					}
					sResult = _sPreFix + System.Convert.ToString(nDeviceType) + sDt8Type;
					break;
			}

			if (sResult.Length == 0)
				sResult = "-";

			return sResult;
		}


		private static string GetDt8SubTypeAsString(SubInformationOfDaliDeviceType _subInfoDt)
		{
			// Reads the generic sub-information's raw value as DT8 sub-information to query its
			// colour flags.
			return GetDt8SubTypeAsString(new SubInformationOfDaliDeviceType8(_subInfoDt.RawValue));
		}

		private static string GetDt8SubTypeAsString(SubInformationOfDaliDeviceType8 _subInfoDt8)
		{
			string sResult = string.Empty;

			bool fSupports_XY_Coordinates = _subInfoDt8.Supports_XY_Coordinates;
			bool fSupports_TW = _subInfoDt8.Supports_ColourTemperature;
			bool fSupports_RGB = _subInfoDt8.Supports_RGB;
			bool fSupports_RGBW = _subInfoDt8.Supports_RGBW;

			// When several flags are set, XY wins, then colour temperature, then RGBW, then RGB.
			// With no flag set, an empty name goes into the format string.
			if (fSupports_XY_Coordinates)
			{
				sResult = Resources.sColourTypeXyShort;
			}
			else if (fSupports_TW)
			{
				sResult = Resources.sColourTypeTwShort;
			}
			else if (fSupports_RGBW)
			{
				sResult = Resources.sColourTypeRgbwShort;
			}
			else if (fSupports_RGB)
			{
				sResult = Resources.sColourTypeRgbShort;
			}

			return string.Format(Resources.sFormatColourTypeShort, sResult);
		}

		private static string GetDt8SubTypeAsString(byte _bDaliSubType)
		{
			string sResult = string.Empty;

			// 0xFF skips formatting and returns an empty string; any other value outside the
			// colour types throws from ToEnumDaliColourType.
			if (_bDaliSubType != 0xFF)
			{
				switch (ToEnumDaliColourType(_bDaliSubType))
				{
					case EnumDaliColourType.Rgb:
						sResult = Resources.sColourTypeRgbShort;
						break;
					case EnumDaliColourType.Rgbw:
						sResult = Resources.sColourTypeRgbwShort;
						break;
					case EnumDaliColourType.ColourTemperature:
						sResult = Resources.sColourTypeTwShort;
						break;
					case EnumDaliColourType.XyCoordinates:
						sResult = Resources.sColourTypeXyShort;
						break;
				}

				sResult = string.Format(Resources.sFormatColourTypeShort, sResult);
			}

			return sResult;
		}

		public static bool IsValidShortAddress(byte? _bShortAddress)
		{
			bool fResult = false;
			// Null is invalid; both bounds are inclusive.
			if (_bShortAddress.HasValue && _bShortAddress.Value >= DaliConst.bETS_SHORT_ADDRESS_MIN && _bShortAddress.Value <= DaliConst.bETS_SHORT_ADDRESS_MAX)
			{
				fResult = true;
			}
			return fResult;
		}

		/// <summary>
		/// Compares the lists element by element, in order, by device type and raw sub-info value.
		/// So [DT6, DT8] and [DT8, DT6] are unequal.
		/// </summary>
		public static bool ListsOfDaliDeviceTypeAndSubInfosAreEqual(List<IDaliDeviceTypeAndSubInfo> _liDaliDeviceTypeAndSubInfos_1, List<IDaliDeviceTypeAndSubInfo> _liDaliDeviceTypeAndSubInfos_2)
		{
			bool fResult = false;

			// Two nulls count as equal; exactly one null counts as unequal.
			if ((_liDaliDeviceTypeAndSubInfos_1 == null) && (_liDaliDeviceTypeAndSubInfos_2 == null))
				return true;

			if (_liDaliDeviceTypeAndSubInfos_1 == null)
				return false;

			if (_liDaliDeviceTypeAndSubInfos_2 == null)
				return false;

			if (ReferenceEquals(_liDaliDeviceTypeAndSubInfos_1, _liDaliDeviceTypeAndSubInfos_2))
				return true;

			if (_liDaliDeviceTypeAndSubInfos_1.Count != _liDaliDeviceTypeAndSubInfos_2.Count)
				return false;

			// Two empty lists are equal; past this point the loop runs at least once, so fIsEqual
			// is always assigned.
			if (_liDaliDeviceTypeAndSubInfos_1.Count == 0)
				return true;

			int nItem = 0;
			bool fIsEqual = false;
			foreach (IDaliDeviceTypeAndSubInfo daliDeviceTypeAndSubInfo_1 in _liDaliDeviceTypeAndSubInfos_1)
			{
				// The counts are equal, so index nItem always exists in the second list.
				IDaliDeviceTypeAndSubInfo daliDeviceTypeAndSubInfo_2 = _liDaliDeviceTypeAndSubInfos_2.ElementAt(nItem);

				if ((daliDeviceTypeAndSubInfo_1.DaliDeviceType == daliDeviceTypeAndSubInfo_2.DaliDeviceType) &&
						(daliDeviceTypeAndSubInfo_1.SubInfo.RawValue == daliDeviceTypeAndSubInfo_2.SubInfo.RawValue))
				{
					fIsEqual = true;
				}
				else
				{
					fIsEqual = false;
					// Stops at the first mismatch, leaving the result false.
					break;
				}
				nItem++;
			}
			fResult = fIsEqual;

			return fResult;
		}

		public static EnumDaliSystemConfiguration ToEnumDaliSystemConfiguration(byte _bDaliSystemConfiguration)
		{
			EnumDaliSystemConfiguration eResult;

			// Only 0 and 1 are mapped; any other byte throws.
			switch (_bDaliSystemConfiguration)
			{
				case 0:
					eResult = EnumDaliSystemConfiguration.DaliSystem1;
					break;
				case 1:
					eResult = EnumDaliSystemConfiguration.DaliSystem1And2;
					break;
				default:
					throw new InvalidEnumArgumentException("_bDaliSystemConfiguration", _bDaliSystemConfiguration, typeof(EnumDaliSystemConfiguration));
			}

			return eResult;
		}

		public static EnumAddressing? ToEnumEnumAddressing(byte? _bnAddressing, ref string _sError)
		{
			_sError = string.Empty;
			// Full name of this method's nullable return type, found by reflection and used only
			// in the error text.
			string sType = ((MethodInfo)new StackFrame().GetMethod()).ReturnType.FullName;

			EnumAddressing? eResult;
			eResult = null;

			if (_bnAddressing.HasValue)
			{
				// A non-null value outside the mapped range throws from the byte overload rather
				// than filling _sError.
				eResult = ToEnumEnumAddressing(_bnAddressing.Value);
			}
			else
			{
				_sError = string.Format("Enum Value '{0}': '<null>'", sType);
			}

			return eResult;
		}

		public static EnumAddressing ToEnumEnumAddressing(byte _bAddressing)
		{
			EnumAddressing eResult;

			switch (_bAddressing)
			{
				case 0:
					eResult = EnumAddressing.CentralControl;
					break;
				case 1:
					eResult = EnumAddressing.GroupControl16;
					break;
				case 2:
					eResult = EnumAddressing.GroupControl32;
					break;
				case 3:
					eResult = EnumAddressing.GroupControl16AndDeviceControl;
					break;
				case 4:
					eResult = EnumAddressing.GroupControl32AndDeviceControl;
					break;
				case 5:
					eResult = EnumAddressing.DeviceControl;
					break;
				default:
					throw new InvalidEnumArgumentException("_bAddressing", _bAddressing, typeof(EnumAddressing));
			}

			return eResult;
		}

		/// <summary>
		/// Extension on uint; the value is cast to int only to build the exception.
		/// </summary>
		public static EnumDaliChannelType ToEnumDaliChannelType(this uint _nDaliChannelType)
		{
			EnumDaliChannelType eResult;

			switch (_nDaliChannelType)
			{
				case 0:
					eResult = EnumDaliChannelType.DaliGroup;
					break;
				case 1:
					eResult = EnumDaliChannelType.DaliSingleDevice;
					break;
				default:
					throw new InvalidEnumArgumentException("_nDaliChannelType", (int)_nDaliChannelType, typeof(EnumDaliChannelType));
			}

			return eResult;
		}

		public static EnumDaliChannelType? ToEnumDaliChannelType(uint? _nnDaliChannelType, ref string _sError)
		{
			_sError = string.Empty;
			string sType = ((MethodInfo)new StackFrame().GetMethod()).ReturnType.FullName;

			EnumDaliChannelType? eResult;
			eResult = null;

			if (_nnDaliChannelType.HasValue)
			{
				eResult = ToEnumDaliChannelType(_nnDaliChannelType.Value);
			}
			else
			{
				_sError = string.Format("Enum Value '{0}': '<null>'", sType);
			}

			return eResult;
		}

		public static EnumDaliDeviceCategory? ToEnumDaliDeviceCategory(int? _nnDeviceCategory, ref string _sError)
		{
			_sError = string.Empty;
			string sType = ((MethodInfo)new StackFrame().GetMethod()).ReturnType.FullName;

			EnumDaliDeviceCategory? eResult;
			eResult = null;

			try
			{
				// Unlike the byte-based converters, an unconvertible value is reported in _sError
				// and null is returned, not thrown.
				if (_nnDeviceCategory.HasValue)
				{
					EnumDaliDeviceCategory eDaliDeviceCategory;
					bool fSuccess = CSHelper.ConvertToEnum<EnumDaliDeviceCategory>(_nnDeviceCategory.Value, out eDaliDeviceCategory);
					if (fSuccess)
					{
						eResult = eDaliDeviceCategory;
					}
					else
					{
						_sError = string.Format("Wrong Enum Value '{0}': '{1}'", sType, _nnDeviceCategory.Value);
					}
				}
				else
				{
					_sError = string.Format("Enum Value '{0}': '<null>'", sType);
				}
			}
			catch (Exception excp)
			{
				eResult = null;
				_sError = string.Format("Exception converting Enum Value '{0}': '{1}'", sType, excp.Message);
			}

			return eResult;
		}

		public static EnumDaliGroupType? ToEnumDaliGroupType(byte? _bnDaliGroupType, ref string _sError)
		{
			_sError = string.Empty;
			string sType = ((MethodInfo)new StackFrame().GetMethod()).ReturnType.FullName;

			EnumDaliGroupType? eResult;
			eResult = null;

			if (_bnDaliGroupType.HasValue)
			{
				// Values outside 0–4 throw from the byte overload, not via _sError.
				eResult = ToEnumDaliGroupType(_bnDaliGroupType.Value);
			}
			else
			{
				_sError = string.Format("Enum Value '{0}': '<null>'", sType);
			}

			return eResult;
		}

		public static EnumDaliGroupType ToEnumDaliGroupType(byte _bGroupType)
		{
			EnumDaliGroupType eResult;

			switch (_bGroupType)
			{
				case 0:
					eResult = EnumDaliGroupType.Brightness;
					break;
				case 1:
					eResult = EnumDaliGroupType.BrightnessAndColourTemperature;
					break;
				case 2:
					eResult = EnumDaliGroupType.BrightnessAndRgb;
					break;
				case 3:
					eResult = EnumDaliGroupType.BrightnessAndRgbw;
					break;
				case 4:
					eResult = EnumDaliGroupType.BrightnessAndXyCoordinates;
					break;
				default:
					throw new InvalidEnumArgumentException("_bGroupType", _bGroupType, typeof(EnumDaliGroupType));
			}

			return eResult;
		}

		public static EnumDaliDeviceType? ToEnumDaliDeviceType(byte? _bnDaliDeviceType, ref string _sError)
		{
			_sError = string.Empty;

			string sType = ((MethodInfo)new StackFrame().GetMethod()).ReturnType.FullName;

			EnumDaliDeviceType? eResult;
			eResult = null;

			if (_bnDaliDeviceType.HasValue)
			{
				EnumDaliDeviceType eDeviceType = ToEnumDaliDeviceType(_bnDaliDeviceType.Value);
				eResult = eDeviceType;
			}
			else
			{
				_sError = string.Format("Enum Value '{0}': '<null>'", sType);
			}

			return eResult;
		}

		public static EnumDaliDeviceType ToEnumDaliDeviceType(byte _bDeviceType)
		{
			EnumDaliDeviceType eResult;

			// Only 0–9, 254 and 255 are mapped; 10–253 throw.
			switch (_bDeviceType)
			{
				case 0: eResult = EnumDaliDeviceType.DT0_FluorescentlampControlGear; break;
				case 1: eResult = EnumDaliDeviceType.DT1_SelfContainedEmergencyControlGear; break;
				case 2: eResult = EnumDaliDeviceType.DT2_DischargeLlampControlGear; break;
				case 3: eResult = EnumDaliDeviceType.DT3_LowVoltageHalogenLampControlGear; break;
				case 4: eResult = EnumDaliDeviceType.DT4_IncandescentLampDimmer; break;
				case 5: eResult = EnumDaliDeviceType.DT5_10V_DC_Converter; break;
				case 6: eResult = EnumDaliDeviceType.DT6_LED_LampControlGear; break;
				case 7: eResult = EnumDaliDeviceType.DT7_SwitchingControlGear; break;
				case 8: eResult = EnumDaliDeviceType.DT8_ColourControlGear; break;
				case 9: eResult = EnumDaliDeviceType.DT9_Sequenzer; break;
				case 254: eResult = EnumDaliDeviceType.Universal; break;
				case 255: eResult = EnumDaliDeviceType.Unused; break;
				default:
					throw new InvalidEnumArgumentException("_bDeviceType", _bDeviceType, typeof(EnumDaliDeviceType));
			}

			return eResult;
		}

		public static byte FromEnumDaliDeviceType(EnumDaliDeviceType _eDaliDeviceType)
		{
			byte bResult = 0xFF;

			// The enum is cast to byte before the comparison, so the value returned is its low 8
			// bits.
			if ((byte)_eDaliDeviceType <= 255)
			{
				bResult = (byte)_eDaliDeviceType;
			}
			else
			{
				throw new ArgumentException(string.Format("Argument is not valid. ['{0}' not supported]", _eDaliDeviceType));
			}

			return bResult;
		}


		public static EnumDaliSubType? ToEnumDaliSubType(byte? _bnSubType, EnumDaliDeviceType _eDaliDeviceType, ref string _sError)
		{
			_sError = string.Empty;
			string sType = ((MethodInfo)new StackFrame().GetMethod()).ReturnType.FullName;

			EnumDaliSubType? eResult;
			eResult = null;

			if (_bnSubType.HasValue)
			{
				// For DT8 the byte must be a colour type, 0–3, or ToEnumDaliColourType throws; the
				// colour enum value is then cast straight into EnumDaliSubType.
				if (_eDaliDeviceType == EnumDaliDeviceType.DT8_ColourControlGear)
				{
					EnumDaliColourType eDt8SubType = ToEnumDaliColourType(_bnSubType.Value);
					eResult = (EnumDaliSubType)eDt8SubType;
				}
				else if (_bnSubType.Value == 0xFF)
				{
					eResult = (EnumDaliSubType)0xFF;
				}
				else
				{
					_sError = string.Format("Wrong Enum Value '{0}': '{1}'", sType, _eDaliDeviceType);
				}
			}
			else
			{
				_sError = string.Format("Enum Value '{0}': '<null>'", sType);
			}

			return eResult;
		}

		public static EnumDaliColourType ToEnumDaliColourType(byte _bColourType)
		{
			EnumDaliColourType eResult;

			// 0xFF is not mapped here and throws, so callers test for 0xFF first.
			switch (_bColourType)
			{
				case 0:
					eResult = EnumDaliColourType.ColourTemperature;
					break;
				case 1:
					eResult = EnumDaliColourType.Rgb;
					break;
				case 2:
					eResult = EnumDaliColourType.Rgbw;
					break;
				case 3:
					eResult = EnumDaliColourType.XyCoordinates;
					break;
				default:
					throw new InvalidEnumArgumentException("_bColourType", _bColourType, typeof(EnumDaliColourType));
			}

			return eResult;
		}

		public static EnumDaliColourType ToEnumDaliColourType(SubInformationOfDaliDeviceType8 _subInfoDt8)
		{
			EnumDaliColourType eResult;

			bool fSupports_XY_Coordinates = _subInfoDt8.Supports_XY_Coordinates;
			bool fSupports_TW = _subInfoDt8.Supports_ColourTemperature;
			bool fSupports_RGB = _subInfoDt8.Supports_RGB;
			bool fSupports_RGBW = _subInfoDt8.Supports_RGBW;

			// Priority differs from GetDt8SubTypeAsString: colour temperature first, then RGBW,
			// RGB, XY. With no flag set, it throws.
			if (fSupports_TW)
			{
				eResult = EnumDaliColourType.ColourTemperature;
			}
			else if (fSupports_RGBW)
			{
				eResult = EnumDaliColourType.Rgbw;
			}
			else if (fSupports_RGB)
			{
				eResult = EnumDaliColourType.Rgb;
			}
			else if (fSupports_XY_Coordinates)
			{
				eResult = EnumDaliColourType.XyCoordinates;
			}
			else
			{
				throw new ArgumentException(string.Format("Can't convert '{0}' to {1}", "_subInfoDt8", typeof(EnumDaliColourType)));
			}

			return eResult;
		}

		public static bool IsValidSubTypeValue(byte _bSubType, EnumDaliDeviceType _eDaliDeviceType)
		{
			bool fResult = false;

			// For DT8, 0–3 are valid, found by trying the conversion and catching its exception;
			// DT8 with 0xFF is invalid.
			if (_eDaliDeviceType == EnumDaliDeviceType.DT8_ColourControlGear)
			{
				try
				{
					ToEnumDaliColourType(_bSubType);
					fResult = true;
				}
				catch {; }
			}
			else if (_bSubType == 0xFF)
			{
				fResult = true;
			}

			return fResult;
		}

		public static EnumDaliDeviceState? ToEnumDaliDeviceState(int? _nnDeviceState, ref string _sError)
		{
			_sError = string.Empty;

			string sType = ((MethodInfo)new StackFrame().GetMethod()).ReturnType.FullName;

			EnumDaliDeviceState? eResult = null;

			try
			{
				if (_nnDeviceState.HasValue)
				{
					EnumDaliDeviceState eDaliDeviceState;
					// Conversion goes through CSHelper.ConvertToEnum; a false result becomes an
					// error message, not an exception.
					bool fSuccess = CSHelper.ConvertToEnum<EnumDaliDeviceState>(_nnDeviceState.Value, out eDaliDeviceState);
					if (fSuccess)
					{
						eResult = eDaliDeviceState;
					}
					else
					{
						_sError = string.Format("Wrong Enum Value '{0}': '{1}'", sType, _nnDeviceState.Value);
					}
				}
				else
				{
					_sError = string.Format("Enum Value '{0}': '<null>'", sType);
				}
			}
			catch (Exception excp)
			{
				eResult = null;
				_sError = string.Format("Exception converting Enum Value '{0}': '{1}'", sType, excp.Message);
			}

			return eResult;
		}

		#endregion

	}

	#endregion
}
