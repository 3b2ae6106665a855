using System;
using Dratalix.Knx.Ets.Common.Types;
using Dratalix.Knx.Ets.Common.Types.Enumerations;
using Dratalix.Knx.Ets.Sdk.Network;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Property access for devices. Supports read access only.
    /// </summary>
    public static class CSPropertyAccessDevice
    {
        #region Private Fields

        /// <summary>
        /// Index of parent system object of devices.
        /// </summary>
        private static byte bOBJECT_INDEX = 0;

        #endregion Private Fields

        #region Public Constants

        /// <summary>
        /// Property ID: Serial number of BAU: <see cref="PropType.PDT_GENERIC_06"/>.
        /// </summary>
        public const byte bPID_SERIAL_NUMBER = 11;

        /// <summary>
        /// Property ID: Manufacturer ID of BAU: <see cref="PropType.PDT_UNSIGNED_INT"/>.
        /// </summary>
        public const byte bPID_MANUFACTURER_ID = 12;

        /// <summary>
        /// Property ID: Version of BAU: <see cref="PropType.PDT_VERSION"/>.
        /// </summary>
        public const byte bPID_VERSION = 25;

        /// <summary>
        /// Property ID: List of supported KNX/German standard objects: <see cref="PropType.PDT_UNSIGNED_INT"/>.
        /// </summary>
        public const byte bPID_IO_LIST = 71;

        /// <summary>
        /// Property ID: Hardware type of BAU: <see cref="PropType.PDT_GENERIC_06"/>.
        /// </summary>
        public const byte bPID_HARDWARE_TYPE = 78;

        /// <summary>
        /// Property ID: Software version of Application program: <see cref="PropType.PDT_GENERIC_10"/>.
        /// </summary>
        public const byte bPID_SW_VERSION = 201;

        /// <summary>
        /// Property ID: Schema version of Application program: <see cref="PropType.PDT_UNSIGNED_INT"/>.
        /// </summary>
        public const byte bPID_SCHEMA_VERSION = 202;

        #endregion Public Constants

        #region Public Methods

        /// <summary>
        /// Read property value of 'PID_HARDWARE_TYPE'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <returns>
        /// Value of 'PID_HARDWARE_TYPE': <see cref="PropType.PDT_GENERIC_06"/>.
        /// </returns>
        public static byte[] ReadPropertyHardwareType(IDeviceManagement _devMgmnt)
        {
            #region Check input arguments

            // A null instance fails here, before any property request is built.
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bPropertyId = bPID_HARDWARE_TYPE;
            PropType ePropertyDataType = PropType.PDT_GENERIC_06;
            // Element 1 is the first value element. Element 0 of a KNX property holds the element
            // count instead of a value.
            ushort wStartElement = 0x0001;
            // One PDT_GENERIC_06 element is six bytes, so a single element covers the whole
            // hardware type.
            ushort wElements = 0x0001;

            // bOBJECT_INDEX is a static field, not a constant, so every read in this class uses
            // whatever value it holds at call time. It is initialised to 0.
            return CSPropertyAccess.ReadProperty(_devMgmnt, bOBJECT_INDEX, bPropertyId, ePropertyDataType, wStartElement, wElements);
        }

        /// <summary>
        /// Read property value of 'IO_LIST'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_wStartElement">Start index of logical tag.</param>
        /// <returns>
        /// Value of 'IO_LIST': <see cref="PropType.PDT_UNSIGNED_INT"/>.
        /// </returns>
        public static ushort ReadPropertyIoList_Element(IDeviceManagement _devMgmnt, ushort _wStartElement)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bPropertyId = bPID_IO_LIST;
            PropType ePropertyDataType = PropType.PDT_UNSIGNED_INT;
            // One element per call. Each PDT_UNSIGNED_INT element is two bytes, which is why the
            // result comes back as a single word.
            ushort wElements = 0x0001;

            // The caller picks the element and it is passed through unchecked. In KNX property
            // access, element 0 returns the list's current element count rather than an entry, so
            // entries are read from 1 up to that count.
            return CSPropertyAccess.ReadPropertyAsWord(_devMgmnt, bOBJECT_INDEX, bPropertyId, ePropertyDataType, _wStartElement, wElements);
        }

        /// <summary>
        /// Read property value of 'PID_MANUFACTURER_ID'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <returns>
        /// Value of 'PID_MANUFACTURER_ID': <see cref="PropType.PDT_UNSIGNED_INT"/>.
        /// </returns>
        public static ushort ReadPropertyManufacturerId(IDeviceManagement _devMgmnt)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bPropertyId = bPID_MANUFACTURER_ID;
            // PDT_UNSIGNED_INT is two bytes, matching the ushort that ReadPropertyAsWord returns.
            PropType ePropertyDataType = PropType.PDT_UNSIGNED_INT;
            // The manufacturer ID is a single value rather than a list, so only element 1 exists
            // to read.
            ushort wStartElement = 0x0001;
            ushort wElements = 0x0001;

            return CSPropertyAccess.ReadPropertyAsWord(_devMgmnt, bOBJECT_INDEX, bPropertyId, ePropertyDataType, wStartElement, wElements);
        }

        /// <summary>
        /// Read property value of 'SCHEMA_VERSION'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <returns>
        /// Value of 'SCHEMA_VERSION': <see cref="PropType.PDT_UNSIGNED_INT"/>.
        /// </returns>
        public static ushort ReadPropertySchemaVersion(IDeviceManagement _devMgmnt)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bPropertyId = bPID_SCHEMA_VERSION;
            // Same two-byte type as the manufacturer ID, so the schema version fits the returned
            // ushort.
            PropType ePropertyDataType = PropType.PDT_UNSIGNED_INT;
            ushort wStartElement = 0x0001;
            ushort wElements = 0x0001;

            return CSPropertyAccess.ReadPropertyAsWord(_devMgmnt, bOBJECT_INDEX, bPropertyId, ePropertyDataType, wStartElement, wElements);
        }

        /// <summary>
        /// Read property value of 'PID_SERIAL_NUMBER'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <returns>
        /// Value of 'PID_SERIAL_NUMBER': <see cref="PropType.PDT_GENERIC_06"/>.
        /// </returns>
        public static byte[] ReadPropertySerialNumber(IDeviceManagement _devMgmnt)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bPropertyId = bPID_SERIAL_NUMBER;
            // The serial number is one six-byte PDT_GENERIC_06 element, read whole from element 1.
            PropType ePropertyDataType = PropType.PDT_GENERIC_06;
            ushort wStartElement = 0x0001;
            ushort wElements = 0x0001;

            return CSPropertyAccess.ReadProperty(_devMgmnt, bOBJECT_INDEX, bPropertyId, ePropertyDataType, wStartElement, wElements);
        }

        /// <summary>
        /// Read property value of 'PID_SW_VERSION'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <returns>
        /// Value of 'PID_SW_VERSION': <see cref="PropType.PDT_GENERIC_10"/>.
        /// </returns>
        public static byte[] ReadPropertySwVersion(IDeviceManagement _devMgmnt)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bPropertyId = bPID_SW_VERSION;
            PropType ePropertyDataType = PropType.PDT_GENERIC_10;
            ushort wStartElement = 0x0001;
            // One PDT_GENERIC_10 element is ten bytes, so a single element covers the whole
            // software version.
            ushort wElements = 0x0001;

            return CSPropertyAccess.ReadProperty(_devMgmnt, bOBJECT_INDEX, bPropertyId, ePropertyDataType, wStartElement, wElements);
        }

        /// <summary>
        /// Read property value of 'VERSION'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <returns>
        /// Value of 'VERSION': <see cref="PropType.PDT_VERSION"/>.
        /// </returns>
        public static ushort ReadPropertyVersion(IDeviceManagement _devMgmnt)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bPropertyId = bPID_VERSION;
            // PDT_VERSION packs the version into two bytes, so it is read through
            // ReadPropertyAsWord like the unsigned-int properties.
            PropType ePropertyDataType = PropType.PDT_VERSION;
            ushort wStartElement = 0x0001;
            ushort wElements = 0x0001;

            return CSPropertyAccess.ReadPropertyAsWord(_devMgmnt, bOBJECT_INDEX, bPropertyId, ePropertyDataType, wStartElement, wElements);
        }

        #endregion Public Methods
    }
}
