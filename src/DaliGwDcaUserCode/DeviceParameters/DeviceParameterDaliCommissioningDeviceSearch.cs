using System;
using System.Collections.Generic;
using Dratalix.CS.DaliGwDca.Exceptions;
using System.Linq;
using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca {
	/// <summary>
	/// Represents the application parameter 'DaliCommissioningDeviceSearch' of a system of the module.
	/// </summary>
	public class DeviceParameterDaliCommissioningDeviceSearch : DeviceParameterDaliSystemBase, IDeviceParameterDaliCommissioningDeviceSearch, ICanFireDebugMsgEvent {
		#region properties

		/// <summary>
		/// Returns the found real devices (device types).
		/// </summary>
		public List<List<EnumDaliDeviceType>> FoundRealDevicesDeviceTypes {
			// Each access reads and decodes the stored table again and returns a new list.
			// Changing that list does not change the parameter; use SetFoundRealDevicesDeviceTypes
			// for that.
			get { return this.GetFoundRealDevicesDeviceTypes(); }
		}

		/// <summary>
		/// Returns the found real devices (sub infos).
		/// </summary>
		public List<List<SubInformationOfDaliDeviceType>> FoundRealDevicesSubInfos {
			// Like the device types, this is decoded again on every access and returns a new list.
			get { return this.GetFoundRealDevicesSubInfos(); }
		}

		/// <summary>
		/// Returns the found real devices (long addresses).
		/// </summary>
		public List<uint> FoundRealDevicesLongAddresses {
			// Like the device types, this is decoded again on every access and returns a new list.
			get { return this.GetFoundRealDevicesLongAddresses(); }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceParameterDaliCommissioningDeviceSearch"/> class.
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
		public DeviceParameterDaliCommissioningDeviceSearch(IParameterManager _parameterManager, uint _nSystemNumber)
			: base(_parameterManager, _nSystemNumber) {
				// All argument checks for this class happen in the base constructor.
				;
		}

		#region methods; to get/set parameter values

		/// <summary>
		/// Gets the setting for the found real devices (device types) of this system.
		/// </summary>
		/// <returns>The found real devices (device types).</returns>
		private List<List<EnumDaliDeviceType>> GetFoundRealDevicesDeviceTypes() {
			return DeviceParameterDaliCommissioningDeviceSearch.CreateListFromRealDevicesDeviceTypes(this.GetParameterValueRawOfFoundRealDevicesDeviceTypes());
		}

		/// <summary>
		/// Gets the setting for the found real devices (sub infos) of this system.
		/// </summary>
		/// <returns>The found real devices (sub infos).</returns>
		private List<List<SubInformationOfDaliDeviceType>> GetFoundRealDevicesSubInfos() {
			return DeviceParameterDaliCommissioningDeviceSearch.CreateListFromRealDevicesSubInfos(this.GetParameterValueRawOfFoundRealDevicesSubInfos());
		}

		/// <summary>
		/// Gets the setting for the found real devices (long addresses) of this system.
		/// </summary>
		/// <returns>The found real devices (long addresses).</returns>
		private List<uint> GetFoundRealDevicesLongAddresses() {
			return DeviceParameterDaliCommissioningDeviceSearch.CreateListFromRealDevicesLongAddresses(this.GetParameterValueRawOfFoundRealDevicesLongAddresses());
		}

		/// <summary>
		/// Gets the raw value of the found real devices (device types) of this system.
		/// </summary>
		/// <returns>The raw value.</returns>
		private byte[] GetParameterValueRawOfFoundRealDevicesDeviceTypes() {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_COMMISSIONIG_REALDEVICE_DEVICE_TYPES);
			// The whole table is requested at its fixed size. Null is passed as the module
			// instance, whereas the channel parameter passes its own.
			byte[] baValue = this.Parameters.GetParameterValueRaw(DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_DEVICE_TYPES, nParameterId, null);
			if(baValue == null) {
				// A null raw value means the parameter could not be read, so the getters never
				// return null.
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
			return baValue;
		}

		/// <summary>
		/// Gets the raw value of the found real devices (sub infos) of this system.
		/// </summary>
		/// <returns>The raw value.</returns>
		private byte[] GetParameterValueRawOfFoundRealDevicesSubInfos() {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_COMMISSIONIG_REALDEVICE_SUB_INFOS);
			byte[] baValue = this.Parameters.GetParameterValueRaw(DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_SUB_INFOS, nParameterId, null);
			if(baValue == null) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
			return baValue;
		}

		/// <summary>
		/// Gets the raw value of the found real devices (long addresses) of this system.
		/// </summary>
		/// <returns>The raw value.</returns>
		private byte[] GetParameterValueRawOfFoundRealDevicesLongAddresses() {
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_COMMISSIONIG_REALDEVICE_LONG_ADDRESSES);
			byte[] baValue = this.Parameters.GetParameterValueRaw(DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_LONG_ADDRESSES, nParameterId, null);
			if(baValue == null) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
			return baValue;
		}

		/// <summary>
		/// Returns a boolean indicating whether the found real devices (long addresses) has changed.
		/// </summary>
		/// <param name="_dicNewLongAddressesWithEvgNumber">
		/// New or current long addresses with EVG number in the range of 1 to 64.
		/// </param>
		/// <returns>True if the found real devices (long addresses) has changed; otherwise false.</returns>
		/// <exception cref="ArgumentNullException">
		/// Will be thrown if <paramref name="_dicNewLongAddressesWithEvgNumber"/> is 'null'.
		/// </exception>
		public bool HasChangedFoundRealDevicesLongAddresses(Dictionary<int, uint> _dicNewLongAddressesWithEvgNumber) {
			// Check argument.
			if(_dicNewLongAddressesWithEvgNumber == null) {
				throw new ArgumentNullException("Argument is not valid. ['_dicNewLongAddressesWithEvgNumber' must not be 'null']");
			}
			// Create byte array for found real devices (long addresses) from EVG number and the corresponding long address of devices in the range of 1 to 64.
			byte[] baNewValue = DeviceParameterDaliCommissioningDeviceSearch.CreateByteArrayFromRealDevicesLongAddresses(_dicNewLongAddressesWithEvgNumber);
			// Get the found real devices (long addresses) of this system.
			byte[] baCurrentValue = this.GetParameterValueRawOfFoundRealDevicesLongAddresses();
			// The comparison is on the full encoded tables. EVG numbers missing from the
			// dictionary compare as the fill value, so an empty dictionary counts as unchanged
			// only if the stored table holds nothing but that fill.
			bool fChangedLongaddresses = false;
			
			// Compare new long addresses and the current long addresses.
			if(CSHelper.ArraysEqual(baCurrentValue, baNewValue, false) == false) {
				fChangedLongaddresses = true;
			}
			return fChangedLongaddresses;
		}

		/// <summary>
		/// Resets all parameter (which are located in this instance) to the default value configured in the EDITOR.
		/// </summary>
		public void ResetToDefault() {
			// Set all parameter to default value configured in the EDITOR.
			this.SetFoundRealDevicesDeviceTypesToDefault();
			// The resets run one after another and each throws on failure. If this one fails, the
			// device types are already reset and the long addresses are not.
			this.SetFoundRealDevicesSubInfosToDefault();
			this.SetFoundRealDevicesLongAddressesToDefault();
		}

		/// <summary>
		/// Sets the setting for the found real devices (device types) of this system.
		/// </summary>
		/// <param name="_dicDaliDeviceTypesWithEvgNumber">
		/// The found real devices (Key := EVG number in the range of 1 to 64; Value := DALI device types).
		/// <para></para>
		/// The DALI device type will be added to the list in the same order as it is stored in the dictionary.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// Will be thrown if <paramref name="_dicDaliDeviceTypesWithEvgNumber"/> is 'null'.
		/// </exception>
		public void SetFoundRealDevicesDeviceTypes(Dictionary<int, List<EnumDaliDeviceType>> _dicDaliDeviceTypesWithEvgNumber) {
			// Check argument.
			if(_dicDaliDeviceTypesWithEvgNumber == null) {
				throw new ArgumentNullException("Argument is not valid. ['_dicDaliDeviceTypesWithEvgNumber' must not be 'null']");
			}
			// The whole table is rebuilt and written. Entries for EVG numbers not in the
			// dictionary are replaced by the fill value, not kept.
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_COMMISSIONIG_REALDEVICE_DEVICE_TYPES);
			// Create byte array for found real devices (device types) from EVG number and the corresponding DALI device type.
			byte[] baFoundRealDevicesDeviceTypes = DeviceParameterDaliCommissioningDeviceSearch.CreateByteArrayFromRealDevicesDeviceTypes(_dicDaliDeviceTypesWithEvgNumber);
			// Show debug message.
			this.ShowDebugMsg("Set found real devices device types...");
			// The debug output comes before the write, so it also appears when the write fails.
			// The closing new line is only shown after a successful write.
			this.ShowDebugMsgDeviceTypes(baFoundRealDevicesDeviceTypes);
			if(this.Parameters.SetParameterValueRaw(baFoundRealDevicesDeviceTypes, nParameterId, null) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
			this.ShowDebugMsgNewLine();
		}

		/// <summary>
		/// Sets the found real devices (device types) to the value which is configured in the EDITOR.
		/// </summary>
		public void SetFoundRealDevicesDeviceTypesToDefault() {
			// Get the parameter id and info about the module instance.
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_COMMISSIONIG_REALDEVICE_DEVICE_TYPES);
			// Set the parameter to the default value configured in the EDITOR.
			if(this.Parameters.SetParameterDefaultValue(nParameterId, null) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		/// <summary>
		/// Sets the setting for the found real devices (sub infos) of this system.
		/// </summary>
		/// <param name="_dicSubInfosOfDaliDeviceTypesWithEvgNumber">
		/// The found real devices (Key := EVG number in the range of 1 to 64; Value := sub infos of DALI device type).
		/// <para></para>
		/// The sub info will be added to the list in the same order as it is stored in the dictionary.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// Will be thrown if <paramref name="_dicSubInfosOfDaliDeviceTypesWithEvgNumber"/> is 'null'.
		/// </exception>
		public void SetFoundRealDevicesSubInfos(Dictionary<int, List<SubInformationOfDaliDeviceType>> _dicSubInfosOfDaliDeviceTypesWithEvgNumber) {
			// Check argument.
			if(_dicSubInfosOfDaliDeviceTypesWithEvgNumber == null) {
				throw new ArgumentNullException("Argument is not valid. ['_dicSubInfosOfDaliDeviceTypesWithEvgNumber' must not be 'null']");
			}
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_COMMISSIONIG_REALDEVICE_SUB_INFOS);
			// Create byte array for found real devices (sub infos) from EVG number and the corresponding sub info.
			byte[] baFoundRealDevicesSubInfos = DeviceParameterDaliCommissioningDeviceSearch.CreateByteArrayFromRealDevicesSubInfos(_dicSubInfosOfDaliDeviceTypesWithEvgNumber);
			// Show debug message.
			this.ShowDebugMsg("Set found real devices sub infos...");
			this.ShowDebugMsgSubInfoOfDeviceTypes(baFoundRealDevicesSubInfos);
			// As with the device types, the whole sub info table is replaced. EVG numbers missing
			// from the dictionary end up with the fill value.
			if(this.Parameters.SetParameterValueRaw(baFoundRealDevicesSubInfos, nParameterId, null) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
			this.ShowDebugMsgNewLine();
		}

		/// <summary>
		/// Sets the found real devices (sub infos) to the value which is configured in the EDITOR.
		/// </summary>
		public void SetFoundRealDevicesSubInfosToDefault() {
			// Get the parameter id and info about the module instance.
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_COMMISSIONIG_REALDEVICE_SUB_INFOS);
			// Set the parameter to the default value configured in the EDITOR.
			if(this.Parameters.SetParameterDefaultValue(nParameterId, null) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		/// <summary>
		/// Sets the setting for the found real devices (long addresses) of this system.
		/// </summary>
		/// <param name="_dicLongAddressesWithEvgNumber">
		/// The found real devices (Key := EVG number in the range of 1 to 64; Value := DALI long addresses).
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// Will be thrown if <paramref name="_dicLongAddressesWithEvgNumber"/> is 'null'.
		/// </exception>
		public void SetFoundRealDevicesLongAddresses(Dictionary<int, uint> _dicLongAddressesWithEvgNumber) {
			// Check argument.
			if(_dicLongAddressesWithEvgNumber == null) {
				throw new ArgumentNullException("Argument is not valid. ['_dicLongAddressesWithEvgNumber' must not be 'null']");
			}
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_COMMISSIONIG_REALDEVICE_LONG_ADDRESSES);
			// Create byte array for found real devices (long addresses) from EVG number and the corresponding long address of devices in the range of 1 to 64.
			byte[] baFoundRealDevicesLongAddresses = DeviceParameterDaliCommissioningDeviceSearch.CreateByteArrayFromRealDevicesLongAddresses(_dicLongAddressesWithEvgNumber);
			// Show debug message.
			this.ShowDebugMsg("Set found real devices long addresses...");
			this.ShowDebugMsgLongAddresses(baFoundRealDevicesLongAddresses);
			// As with the device types, the whole long address table is replaced. EVG numbers
			// missing from the dictionary end up with the fill value.
			if(this.Parameters.SetParameterValueRaw(baFoundRealDevicesLongAddresses, nParameterId, null) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
			this.ShowDebugMsgNewLine();
		}

		/// <summary>
		/// Sets the found real devices (long addresses) to the value which is configured in the EDITOR.
		/// </summary>
		public void SetFoundRealDevicesLongAddressesToDefault() {
			// Get the parameter id and info about the module instance.
			uint nParameterId = this.GetParameterId(DbConst.nPARA_ID_COMMISSIONIG_REALDEVICE_LONG_ADDRESSES);
			// Set the parameter to the default value configured in the EDITOR.
			if(this.Parameters.SetParameterDefaultValue(nParameterId, null) == false) {
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		#endregion

		#region public methods; helper methods

		/// <summary>
		/// Creates a list from a byte array with the setting for DALI real device types.
		/// </summary>
		/// <param name="_baValue">A byte array with the setting for DALI real device types.</param>
		/// <returns>A list with the DALI real device types.</returns>
		public static List<List<EnumDaliDeviceType>> CreateListFromRealDevicesDeviceTypes(byte[] _baValue) {
			uint nLength = DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_DEVICE_TYPES;
			// Check arguments.
			if(_baValue == null) {
				throw new ArgumentNullException("Argument is not valid. ['_baValue' must not be 'null']");
			}
			// Only the first nLength bytes are decoded. A longer array is accepted and its extra
			// bytes are ignored.
			if(_baValue.Length < nLength) {
				throw new ArgumentOutOfRangeException("Argument is out of range. [" + "Length" + " = " + _baValue.Length + "]");
			}

			List<List<EnumDaliDeviceType>> liDaliRealDeviceTypes = new List<List<EnumDaliDeviceType>>();
			uint nElementSize = DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_DEVICE_TYPE;

			// Create the group.
			uint nIndex = 0;
			// The loop steps by whole elements and assumes nLength is a multiple of nElementSize.
			// Otherwise the last Array.Copy would read past nLength.
			while(nIndex < nLength) {
				// Create a new byte array with the size of the element.
				byte[] baElement = new byte[nElementSize];
				// Every slot is decoded, including the 255 fill of unused positions. Each inner
				// list therefore always holds nElementSize entries, and padding is not removed.
				Array.Copy(_baValue, nIndex, baElement, 0, nElementSize);
				// Create a list of DALI device types for this element.
				List<EnumDaliDeviceType> liDaliDeviceTypesForOneElement = new List<EnumDaliDeviceType>();
				// Handle each element.
				for(uint nIndexOffset = 0; nIndexOffset < nElementSize; nIndexOffset++) {
					// Create the DALI device type and add it to the list.
					EnumDaliDeviceType eDaliDeviceType = DaliHelper.ToEnumDaliDeviceType(baElement[nIndexOffset]);
					liDaliDeviceTypesForOneElement.Add(eDaliDeviceType);
				} // for (uint nIndexOffset = 0 ; nIndexOffset < nElementSize ; nIndexOffset++)
				// Add the list of DALI device types to the list.
				liDaliRealDeviceTypes.Add(liDaliDeviceTypesForOneElement);
				// Move to the next element.
				nIndex += nElementSize;
			} // while (nIndex < nLength)

			// Index 0 of the outer list is EVG number 1, matching the (nEvgNumber - 1) offset used
			// when writing.
			return liDaliRealDeviceTypes;
		}

		/// <summary>
		/// Creates a byte array for DALI real device types with the setting from the dictionary.
		/// <para></para>
		/// Key := EVG number in the range of 1 to 64; Value := DALI real device types.
		/// </summary>
		/// <param name="_dicDaliDeviceTypesWithEvgNumber">
		/// A dictionary with the DALI device type information (Key := EVG number in the range of 1 to 64; Value := DALI device types).
		/// </param>
		/// <returns>The byte array.</returns>
		/// <exception cref="ArgumentNullException">
		/// Will be thrown if <paramref name="_dicDaliDeviceTypesWithEvgNumber"/> is 'null'.
		/// </exception>
		public static byte[] CreateByteArrayFromRealDevicesDeviceTypes(Dictionary<int, List<EnumDaliDeviceType>> _dicDaliDeviceTypesWithEvgNumber) {
			// Check arguments.
			if(_dicDaliDeviceTypesWithEvgNumber == null) {
				throw new ArgumentNullException("Argument is not valid. ['_dicDaliDeviceTypesWithEvgNumber' must not be 'null']");
			}
			// The whole table is pre-filled, so EVG numbers absent from the dictionary keep the
			// fill value.
			byte[] baValue = CSHelper.CreateAndInitByteArrayWith0xFF((int)DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_DEVICE_TYPES);

			// Handle each key in dictionary.
			foreach(KeyValuePair<int, List<EnumDaliDeviceType>> item in _dicDaliDeviceTypesWithEvgNumber) {
				int nEvgNumber = item.Key; // EVG number in the range of 1 to 64.
				List<EnumDaliDeviceType> liDaliDeviceTypes = item.Value;
				byte[] baElement = DeviceParameterDaliCommissioningDeviceSearch.CreateByteArrayFromRealDeviceDeviceTypes(liDaliDeviceTypes);
				// EVG numbers are 1-based: with 10-byte elements, EVG 1 starts at 0 and EVG 3 at
				// 20. A key of 0 or less, or one past the table end, makes Array.Copy throw. The
				// partly filled local array is then dropped, and the setters in this class write
				// nothing.
				int nStartIndex = (nEvgNumber - 1) * baElement.Length;
				// Copy element.
				Array.Copy(baElement, 0, baValue, nStartIndex, baElement.Length);
			}
			return baValue;
		}

		/// <summary>
		/// Creates a byte array from a list with DALI device types.
		/// <para>
		/// If the size is smaller after conversion then is filled with a byte containing the value 255.
		/// </para>
		/// </summary>
		/// <param name="_liDaliRealDeviceDeviceTypes">A list with DALI device types.</param>
		/// <returns>A byte array with 10 octets.</returns>
		/// <exception cref="ArgumentNullException">
		/// Will be thrown if <paramref name="_liDaliRealDeviceDeviceTypes"/> is 'null'.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Will be thrown if <paramref name="_liDaliRealDeviceDeviceTypes"/> is out of range.
		/// </exception>
		public static byte[] CreateByteArrayFromRealDeviceDeviceTypes(List<EnumDaliDeviceType> _liDaliRealDeviceDeviceTypes) {
			// Check arguments.
			if(_liDaliRealDeviceDeviceTypes == null) {
				throw new ArgumentNullException("Argument is not valid. ['_liDaliRealDeviceDeviceTypes' must not be 'null']");
			}
			// An entry holds at most nSIZEOF_COMMISSIONIG_REALDEVICE_DEVICE_TYPE device types.
			// Shorter lists are padded; for example, 2 types give 2 set bytes followed by 255s. An
			// empty list gives an element of only 255s.
			if(_liDaliRealDeviceDeviceTypes.Count > (int)DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_DEVICE_TYPE) {
				throw new ArgumentOutOfRangeException("Argument is out of range. [" + "Count" + " = " + _liDaliRealDeviceDeviceTypes.Count + "]");
			}
			// 255 marks unused positions. When read back, these bytes are decoded like any other
			// byte.
			byte[] baValue = CSHelper.CreateAndInitByteArray((int)DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_DEVICE_TYPE, 255);
			int nIndex = 0;

			// Handle each element of the list.
			foreach(EnumDaliDeviceType eDeviceType in _liDaliRealDeviceDeviceTypes) {
				byte bValue = (byte)eDeviceType;

				// Convert device type to byte and copy to array.
				baValue[nIndex] = bValue;
				nIndex++;
			}
			return baValue;
		}

		/// <summary>
		/// Creates a list from a byte array with the setting for DALI real device sub infos of DALI device types.
		/// </summary>
		/// <param name="_baValue">A byte array with the setting for DALI real device sub infos.</param>
		/// <returns>A list with the DALI real device sub infos.</returns>
		public static List<List<SubInformationOfDaliDeviceType>> CreateListFromRealDevicesSubInfos(byte[] _baValue) {
			uint nLength = DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_SUB_INFOS;
			// Check arguments.
			if(_baValue == null) {
				throw new ArgumentNullException("Argument is not valid. ['_baValue' must not be 'null']");
			}
			if(_baValue.Length < nLength) {
				throw new ArgumentOutOfRangeException("Argument is out of range. [" + "Length" + " = " + _baValue.Length + "]");
			}

			List<List<SubInformationOfDaliDeviceType>> liDaliRealDevSubInfos = new List<List<SubInformationOfDaliDeviceType>>();
			uint nElementSize = DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_SUB_INFO;

			// Create the group.
			uint nIndex = 0;
			// This uses the same slot layout as the device type table: one inner list per EVG
			// number, each with nElementSize entries, fill bytes included.
			while(nIndex < nLength) {
				// Create a new byte array with the size of the element.
				byte[] baElement = new byte[nElementSize];
				Array.Copy(_baValue, nIndex, baElement, 0, nElementSize);
				// Create a list of DALI device types for this element.
				List<SubInformationOfDaliDeviceType> liSubInfosOfDaliDevTypesForOneElement = new List<SubInformationOfDaliDeviceType>();
				// Handle each element.
				for(uint nIndexOffset = 0; nIndexOffset < nElementSize; nIndexOffset++) {
					// Create the DALI device type and add it to the list.
					SubInformationOfDaliDeviceType subInfo = new SubInformationOfDaliDeviceType(baElement[nIndexOffset]);
					liSubInfosOfDaliDevTypesForOneElement.Add(subInfo);
				} // for (uint nIndexOffset = 0 ; nIndexOffset < nElementSize ; nIndexOffset++)
				// Add the list of DALI device types to the list.
				liDaliRealDevSubInfos.Add(liSubInfosOfDaliDevTypesForOneElement);
				// Move to the next element.
				nIndex += nElementSize;
			} // while (nIndex < nLength)

			return liDaliRealDevSubInfos;
		}

		/// <summary>
		/// Creates a byte array for DALI real device sub infos with the setting from the dictionary.
		/// <para></para>
		/// Key := EVG number in the range of 1 to 64; Value := DALI real device types.
		/// </summary>
		/// <param name="_dicSubInfosOfDaliDeviceTypesWithEvgNumber">
		/// A dictionary with the DALI device type information (Key := EVG number in the range of 1 to 64; Value := sub infos of DALI device type).
		/// </param>
		/// <returns>The byte array.</returns>
		/// <exception cref="ArgumentNullException">
		/// Will be thrown if <paramref name="_dicSubInfosOfDaliDeviceTypesWithEvgNumber"/> is 'null'.
		/// </exception>
		public static byte[] CreateByteArrayFromRealDevicesSubInfos(Dictionary<int, List<SubInformationOfDaliDeviceType>> _dicSubInfosOfDaliDeviceTypesWithEvgNumber) {
			// Check arguments.
			if(_dicSubInfosOfDaliDeviceTypesWithEvgNumber == null) {
				throw new ArgumentNullException("Argument is not valid. ['_dicSubInfosOfDaliDeviceTypesWithEvgNumber' must not be 'null']");
			}
			// The whole table is pre-filled, so EVG numbers absent from the dictionary keep the
			// fill value.
			byte[] baValue = CSHelper.CreateAndInitByteArrayWith0xFF((int)DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_SUB_INFOS);

			// Handle each key in dictionary.
			foreach(KeyValuePair<int, List<SubInformationOfDaliDeviceType>> item in _dicSubInfosOfDaliDeviceTypesWithEvgNumber) {
				int nEvgNumber = item.Key; // EVG number in the range of 1 to 64.
				List<SubInformationOfDaliDeviceType> liSubInformationsOfDaliDeviceTypes = item.Value;
				byte[] baElement = DeviceParameterDaliCommissioningDeviceSearch.CreateByteArrayFromRealDeviceSubInfos(liSubInformationsOfDaliDeviceTypes);
				// This uses the same 1-based placement as the device types. The element length
				// equals nSIZEOF_COMMISSIONIG_REALDEVICE_SUB_INFO, the step used when reading
				// back. Keys outside the table make Array.Copy throw.
				int nStartIndex = (nEvgNumber - 1) * baElement.Length;
				// Copy element.
				Array.Copy(baElement, 0, baValue, nStartIndex, baElement.Length);
			}
			return baValue;
		}

		/// <summary>
		/// Creates a byte array from a list with DALI subinfos of DALI device types.
		/// <para>
		/// If the size is smaller after conversion then is filled with a byte containing the value 255.
		/// </para>
		/// </summary>
		/// <param name="_liDaliRealDeviceSubInfos">A list with DALI sub infos of DALI device types.</param>
		/// <returns>A byte array with 10 octets.</returns>
		/// <exception cref="ArgumentNullException">
		/// Will be thrown if <paramref name="_liDaliRealDeviceSubInfos"/> is 'null'.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Will be thrown if <paramref name="_liDaliRealDeviceSubInfos"/> is out of range.
		/// </exception>
		public static byte[] CreateByteArrayFromRealDeviceSubInfos(List<SubInformationOfDaliDeviceType> _liDaliRealDeviceSubInfos) {
			// Check arguments.
			if(_liDaliRealDeviceSubInfos == null) {
				throw new ArgumentNullException("Argument is not valid. ['_liDaliRealDeviceSubInfos' must not be 'null']");
			}
			// An entry holds at most nSIZEOF_COMMISSIONIG_REALDEVICE_SUB_INFO sub infos. Shorter
			// lists are padded with 255.
			if(_liDaliRealDeviceSubInfos.Count > (int)DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_SUB_INFO) {
				throw new ArgumentOutOfRangeException("Argument is out of range. [" + "Count" + " = " + _liDaliRealDeviceSubInfos.Count + "]");
			}
			byte[] baValue = CSHelper.CreateAndInitByteArray((int)DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_SUB_INFO, 255);
			int nIndex = 0;

			// Handle each element of the list.
			foreach(SubInformationOfDaliDeviceType subInformationOfDaliDeviceType in _liDaliRealDeviceSubInfos) {
				// Only RawValue is stored, so whatever else a sub info holds is rebuilt from this
				// byte when read back.
				byte bValue = subInformationOfDaliDeviceType.RawValue;

				// Convert device type to byte and copy to array.
				baValue[nIndex] = bValue;
				nIndex++;
			}
			return baValue;
		}

		/// <summary>
		/// Creates a list from a byte array with the setting for DALI real device long addresses.
		/// </summary>
		/// <param name="_baValue">A byte array with the setting for DALI real device long addresses.</param>
		/// <returns>A list with the DALI real device long addresses.</returns>
		public static List<uint> CreateListFromRealDevicesLongAddresses(byte[] _baValue) {
			uint nLength = DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_LONG_ADDRESSES;
			// Check arguments.
			if(_baValue == null) {
				throw new ArgumentNullException("Argument is not valid. ['_baValue' must not be 'null']");
			}
			if(_baValue.Length < nLength) {
				throw new ArgumentOutOfRangeException("Argument is out of range. [" + "Length" + " = " + _baValue.Length + "]");
			}

			List<uint> liLongAddresses = new List<uint>();
			uint nElementSize = DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_LONG_ADDRESS;

			// Create the group.
			uint nIndex = 0;
			// Each slot becomes one uint through CSHelper.ToUInt32. Slots never written still
			// yield a value from their fill bytes, so the list always has one entry per EVG
			// number.
			while(nIndex < nLength) {
				// Create a new byte array with the size of the element.
				byte[] baElement = new byte[nElementSize];
				Array.Copy(_baValue, nIndex, baElement, 0, nElementSize);
				// Create the long address the element and add it to the list.
				uint nLongAddress = CSHelper.ToUInt32(baElement);
				liLongAddresses.Add(nLongAddress);
				// Move to the next element.
				nIndex += nElementSize;
			} // while (nIndex < nLength)

			return liLongAddresses;
		}

		/// <summary>
		/// Creates a byte array for DALI real device long addresses with the setting from the dictionary.
		/// <para></para>
		/// Key := EVG number in the range of 1 to 64; Value := DALI long addresses.
		/// </summary>
		/// <param name="_dicLongAddressesWithEvgNumber">
		/// A dictionary with the DALI long address information (Key := EVG number in the range of 1 to 64; Value := DALI long addresses).
		/// </param>
		/// <returns>The byte array.</returns>
		/// <exception cref="ArgumentNullException">
		/// Will be thrown if <paramref name="_dicLongAddressesWithEvgNumber"/> is 'null'.
		/// </exception>
		public static byte[] CreateByteArrayFromRealDevicesLongAddresses(Dictionary<int, uint> _dicLongAddressesWithEvgNumber) {
			// Check arguments.
			if(_dicLongAddressesWithEvgNumber == null) {
				throw new ArgumentNullException("Argument is not valid. ['_dicLongAddressesWithEvgNumber' must not be 'null']");
			}
			// The whole table is pre-filled, so EVG numbers absent from the dictionary keep the
			// fill value.
			byte[] baValue = CSHelper.CreateAndInitByteArrayWith0xFF((int)DbConst.nSIZEOF_COMMISSIONIG_REALDEVICE_LONG_ADDRESSES);

			// Handle each key in dictionary.
			foreach(KeyValuePair<int, uint> item in _dicLongAddressesWithEvgNumber) {
				int nEvgNumber = item.Key; // EVG number in the range of 1 to 64.
				uint nLongAddress = item.Value;
				// The encoded width comes from To3ByteArray, while reading steps by
				// nSIZEOF_COMMISSIONIG_REALDEVICE_LONG_ADDRESS. Both the widths and the byte order
				// of To3ByteArray and ToUInt32 must agree for a round trip.
				byte[] baElement = CSHelper.To3ByteArray(nLongAddress);
				// With 3-byte elements, EVG 1 starts at 0 and EVG 2 at 3. Keys of 0 or less, or
				// past the table end, make Array.Copy throw.
				int nStartIndex = (nEvgNumber - 1) * baElement.Length;
				// Copy element.
				Array.Copy(baElement, 0, baValue, nStartIndex, baElement.Length);
			}
			return baValue;
		}

		#endregion

		#region private methods; to show debug message

		/// <summary>
		/// Show debug message. 
		/// </summary>
		/// <param name="_baDeviceTypes">The value which to show in debug message.</param>
		private void ShowDebugMsgDeviceTypes(byte[] _baDeviceTypes) {
			this.ShowDebugMsgByteArrayData(_baDeviceTypes, 10);
		}

		/// <summary>
		/// Show debug message. 
		/// </summary>
		/// <param name="_baGroupAssignments">The value which to show in debug message.</param>
		private void ShowDebugMsgGroupAssignments(byte[] _baGroupAssignments) {
			this.ShowDebugMsgByteArrayData(_baGroupAssignments, 8);
		}

		/// <summary>
		/// Show debug message. 
		/// </summary>
		/// <param name="_baLongAddresses">The value which to show in debug message.</param>
		private void ShowDebugMsgLongAddresses(byte[] _baLongAddresses) {
			this.ShowDebugMsgByteArrayData(_baLongAddresses, 3);
		}

		/// <summary>
		/// Show debug message. 
		/// </summary>
		/// <param name="_baSubInfoOfDeviceTypes">The value which to show in debug message.</param>
		private void ShowDebugMsgSubInfoOfDeviceTypes(byte[] _baSubInfoOfDeviceTypes) {
			this.ShowDebugMsgByteArrayData(_baSubInfoOfDeviceTypes, 10);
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
