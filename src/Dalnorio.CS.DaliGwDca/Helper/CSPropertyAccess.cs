using System;

using Dratalix.Knx.Ets.Common.Types;
using Dratalix.Knx.Ets.Common.Types.Enumerations;
using Dratalix.Knx.Ets.Sdk.Network;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Provides various methods for accessing the device properties of a device.
    /// </summary>
    public static class CSPropertyAccess
    {
        /// <summary>
        /// object type (PD-T unsigned Int)
        /// </summary>
        public const byte bPID_OBJECT_TYPE = 1;
        /// <summary>
        /// tool name (char string[13]) 
        /// </summary>
        public const byte bPID_OBJECT_NAME = 2;

        private static string sTYPE_NAME = typeof(CSPropertyAccess).ToString();
        private static string sERROR_INVALID_DATA_SIZE = "Invalid size of data";

        /// <summary>
        /// Control property mechanism read access via device management
        /// </summary>
        /// <param name="_devMgmnt">Proxy class to enable access to property controls of a single device for access without state machine.</param>
        /// <param name="_bObjectIndex">An object index indicates a certain object in the communication stack.</param>
        /// <param name="_bPropertyId">unique ID of property within an object</param>
        /// <param name="_ePropertyType">Datatype of a property value</param>
        /// <param name="_wStartElement">index of the first element to read</param>
        /// <param name="_wCount">number of elements to be read</param>
        /// <returns>The data which has been read.</returns>
        public static byte[] ReadProperty(IDeviceManagement _devMgmnt, byte _bObjectIndex, byte _bPropertyId,
                                          Dratalix.Knx.Ets.Common.Types.Enumerations.PropType _ePropertyType,
                                          UInt16 _wStartElement, UInt16 _wCount)
        {
            // The expected reply length is the per-element size of the property type times the
            // element count, and it is passed on with the request. For example, 13 elements of a
            // 1-byte type ask for 13 bytes, and 1 element of a 2-byte type asks for 2.
            uint nByteCount = (uint)_ePropertyType.GetByteCountForReadAccess() * _wCount;
            return _devMgmnt.ReadProperty(_bObjectIndex, _bPropertyId, _ePropertyType, _wStartElement, _wCount, nByteCount);
        }

        /// <summary>
        /// Control property mechanism read access via device management
        /// </summary>
        /// <param name="_devMgmnt">Proxy class to enable access to property controls of a single device for access without state machine.</param>
        /// <param name="_bObjectIndex">An object index indicates a certain object in the communication stack.</param>
        /// <param name="_bPropertyId">unique ID of property within an object</param>
        /// <param name="_ePropertyType">Datatype of a property value</param>
        /// <param name="_wStartElement">index of the first element to read</param>
        /// <param name="_wCount">number of elements to be read</param>
        /// <returns>The data which has been read.</returns>
        public static UInt16 ReadPropertyAsWord(IDeviceManagement _devMgmnt, byte _bObjectIndex, byte _bPropertyId,
                                                Dratalix.Knx.Ets.Common.Types.Enumerations.PropType _ePropertyType,
                                                UInt16 _wStartElement, UInt16 _wCount)
        {
            UInt16 wData = 0;
            byte[] baData = ReadProperty(_devMgmnt, _bObjectIndex, _bPropertyId, _ePropertyType, _wStartElement, _wCount);
            // Only a reply of exactly 2 bytes is accepted. An empty reply, or a read of several
            // elements (such as _wCount 2 of a 2-byte type, giving 4 bytes), throws
            // InvalidDataException instead of returning part of the data.
            if (baData.Length == 2)
            {
                wData = baData.GetWordFromByteArray(0);
            }
            else
            {
                throw new System.IO.InvalidDataException(sERROR_INVALID_DATA_SIZE);
            }
        
            return wData;
        }

        /// <summary>
        /// Control property mechanism write access via device management
        /// </summary>
        /// <param name="_devMgmnt">Proxy class to enable access to property controls of a single device for access without state machine.</param>
        /// <param name="_bObjectIndex">An object index indicates a certain object in the communication stack.</param>
        /// <param name="_bPropertyId">unique ID of property within an object</param>
        /// <param name="_ePropertyType">Datatype of a property value</param>
        /// <param name="_wStartElement">index of the first element to read</param>
        /// <param name="_wCount">number of elements to be read</param>
        /// <param name="_baData">Array with the property data</param>
        /// <exception cref="System.ArgumentNullException"><i>_devMgmnt</i> is null.</exception>
        public static void WriteProperty(IDeviceManagement _devMgmnt, byte _bObjectIndex, byte _bPropertyId, 
                                         Dratalix.Knx.Ets.Common.Types.Enumerations.PropType _ePropertyType, 
                                         UInt16 _wStartElement, UInt16 _wCount, byte[] _baData)
        {
            // Checked before the mask is built, so a null device management throws
            // ArgumentNullException and nothing is written.
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            }

            // One 0xFF per data byte marks every bit of the data as writable and keeps the mask
            // the same length as the data. _baData must not be null, since its Length is read
            // here.
            byte[] baMaskForWriteableBits = CreateMaskForData(_baData);
            _devMgmnt.WriteProperty(_bObjectIndex, _bPropertyId, _ePropertyType, _wStartElement, _wCount, 
                                    _baData, baMaskForWriteableBits, WriteOptions.NoVerify);
        }

        /// <summary>
        /// Create a bit maks. All bits of the mask are set to '1'.
        /// </summary>
        /// <param name="_baData"></param>
        /// <returns></returns>
        public static byte[] CreateMaskForData(byte[] _baData)
        {
            // An empty data array gives an empty mask.
            byte[] baMaskForWriteableBits = new byte[_baData.Length];
            for (int nCount = 0; nCount < _baData.Length; nCount++)
            {
                baMaskForWriteableBits[nCount] = 0xFF;     
            }
            return baMaskForWriteableBits;
        }

        /// <summary>
        /// Retrieves the IPropertyDescriptor of the referenced object
        /// </summary>
        /// <param name="_devMgmnt">The IDeviceManagement object</param>
        /// <param name="_bObjectIndex">object index</param>
        /// <param name="_bPropertyId">The property identifier.</param>
        /// <returns>IPropertyDescriptor of the given property.</returns>
        /// <exception cref="System.ArgumentNullException"><i>_devMgmnt</i> is null.</exception>
        public static IPropertyDescriptor ReadPropertyDescriptorById(IDeviceManagement _devMgmnt, byte _bObjectIndex, 
                                                                     byte _bPropertyId)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            }

            return _devMgmnt.ReadPropertyDescriptorById(_bObjectIndex, _bPropertyId);
        }

        /// <summary>
        /// Read bject type from the property pData of the given property with the given Obect Index
        /// </summary>
        /// <param name="_devMgmnt">The IDeviceManagement object</param>
        /// <param name="_bObjectIndex">object index</param>
        /// <returns>The value of the property.</returns>
        /// <exception cref="System.ArgumentNullException"><i>_devMgmnt</i> is null.</exception>
        public static byte[] ReadPropertyObjectType(IDeviceManagement _devMgmnt, byte _bObjectIndex)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            }

            byte bPropertyIdObjectType = CSPropertyAccess.bPID_OBJECT_TYPE;
            PropType ePropType = PropType.PDT_UNSIGNED_INT;
            // Reading starts at element 1, not 0; in KNX property access element 0 holds the
            // current number of elements rather than a value.
            UInt16 wStartElement = 1;
            UInt16 wCount = 1;

            // Returns the raw reply bytes; unlike ReadPropertyAsWord, this does no length check
            // and no conversion to a word.
            return ReadProperty(_devMgmnt, _bObjectIndex, bPropertyIdObjectType, 
                                ePropType, wStartElement, wCount);
        }

        /// <summary>
        /// Read bject name from the property pData of the given property with the given Obect Index
        /// </summary>
        /// <param name="_devMgmnt">The IDeviceManagement object</param>
        /// <param name="_bObjectIndex">object index</param>
        /// <returns>The value of the property.</returns>
        /// <exception cref="System.ArgumentNullException"><i>_devMgmnt</i> is null.</exception>
        public static string ReadPropertyObjectName(IDeviceManagement _devMgmnt, byte _bObjectIndex)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            }

            byte bPropertyIdObjectName = CSPropertyAccess.bPID_OBJECT_NAME;
            PropType ePropType = PropType.PDT_UNSIGNED_CHAR;
            UInt16 wStartElement = 1;
            // 13 one-byte elements match the 13-character name length given for bPID_OBJECT_NAME.
            UInt16 wCount = 13;

            return ReadProperty(_devMgmnt, _bObjectIndex, bPropertyIdObjectName,
                                ePropType, wStartElement, wCount).ConvertByteArrayWithAsciiDataToString(false);
        }
    }
}
