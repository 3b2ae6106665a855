/*
 * Models interface objects read from a device. A base class keeps an object index, a name, a load
 * state and a version, and each starts from a marker value that means "not known". A device
 * subclass, fixed at index 0, adds manufacturer, hardware type, serial number and software-version
 * data. Its constructor chain ends by splitting the software-version bytes into a build id and two
 * version strings, so those derived members are fixed when the object is built. A static helper
 * reads the maximum element count of the IO list property on the device object.
 */
using System;
using Dratalix.CS.DaliGwDca.Events;

using Dratalix.Knx.Ets.Sdk.Network;

namespace Dratalix.CS.DaliGwDca
{
    public class ConstsIntObj
    {
        public ConstsIntObj()
        {
        }
    }

    public class CSInterfaceObject : IInterfaceObject
    {
        /// <summary>
        /// The value 0xFF in the index and 0xFFFF in the type and version mark a value that is not
        /// known; the parameterless constructors start from these.
        /// </summary>
        public const byte bINTERFACE_OBJECT_INDEX_INVALID = 0xFF;
        public const UInt16 wINTERFACE_OBJECT_TYPE_INVALID = 0xFFFF;
        
        public const EnumbLoadState eDEFAULT_LOAD_STATE = EnumbLoadState.Unloaded;
        public const string sDEFAULT_NAME = null;

        public const UInt16 wVERSION_INVALID = 0xFFFF;

        private byte m_bObjectIndex = CSInterfaceObject.bINTERFACE_OBJECT_INDEX_INVALID;
        private string m_sObjectName = CSInterfaceObject.sDEFAULT_NAME;
        private EnumbLoadState m_eLoadState = CSInterfaceObject.eDEFAULT_LOAD_STATE;
        private UInt16 m_wVersion = CSInterfaceObject.wVERSION_INVALID;

        public byte ObjectIndex
        {
            get { return m_bObjectIndex; }
            set { m_bObjectIndex = value; }
        }

        public string ObjectName
        {
            get { return m_sObjectName; }
            set { m_sObjectName = value; }
        }

        public EnumbLoadState LoadState
        {
            get { return m_eLoadState; }
            set { m_eLoadState = value; }
        }

        public UInt16 Version
        {
            get { return m_wVersion; }
            set { m_wVersion = value; }
        }

        /// <summary>
        /// Chains through the one-argument constructor, so a bare object has index 0xFF, a null
        /// name, Unloaded state and version 0xFFFF.
        /// </summary>
        public CSInterfaceObject()
            : this(CSInterfaceObject.bINTERFACE_OBJECT_INDEX_INVALID)
        {
        }

        public CSInterfaceObject(byte _bObjectIndex)
            : this(_bObjectIndex, CSInterfaceObject.sDEFAULT_NAME, CSInterfaceObject.eDEFAULT_LOAD_STATE, CSInterfaceObject.wVERSION_INVALID)
        {
        }

        public CSInterfaceObject(byte _bObjectIndex, string _sObjectName, EnumbLoadState _eLoadState, UInt16 _wVersion)
        {
            m_bObjectIndex = _bObjectIndex;
            m_sObjectName = _sObjectName;
            m_eLoadState = _eLoadState;
            m_wVersion = _wVersion;
        }

        /// <summary>
        /// Only 0xFFFF counts as invalid; every other value, including 0, is accepted.
        /// </summary>
        public static bool IsValidVersion(ushort _wVersion)
        {
            return !(_wVersion == CSInterfaceObject.wVERSION_INVALID);
        }
    }

    //
    // -1- Interface Device
    //
    public class CSInterfaceObjectDevice : CSInterfaceObject, IInterfaceObjectDevice
    {
        /// <summary>
        /// Object index of the device object; every constructor of CSInterfaceObjectDevice passes
        /// this to the base, so a device object always has index 0.
        /// </summary>
        public const byte bINTERFACE_OBJECT_INDEX_DEVICE = 0;

        private UInt16 m_wManufacturerId;
        private byte[] m_baHardwareType;
        private byte[] m_baSerialNumber;
        private byte[] m_baSwVersion;

        private byte[] m_baBuildId;
        private UInt16 m_wSchemaVersion;

        private string m_sUserStackVersion;
        private string m_sUserApplicationVersion;

        public UInt16 ManufacturerId
        {
            get { return m_wManufacturerId; }
        }

        public byte[] HardwareType
        {
            get { return m_baHardwareType; }
        } 

        public byte[] SerialNumber
        {
            get { return m_baSerialNumber; }
        }

        public byte[] SwVersion
        {
            get { return m_baSwVersion; }
        }

        public byte[] BuildId
        {
            get { return m_baBuildId; }
        }

        public UInt16 SchemaVersion
        {
            get { return m_wSchemaVersion; }
        }

        public string UserStackVersion
        {
            get { return m_sUserStackVersion; }
        }

        public string UserApplicationVersion
        {
            get { return m_sUserApplicationVersion; }
        }

        public CSInterfaceObjectDevice()
            : this(CSInterfaceObject.wVERSION_INVALID)
        {
        }

        /// <summary>
        /// Builds zero-filled arrays of 6, 6 and 10 bytes, manufacturer 0 and schema version
        /// 0xFFFF. Because it chains through the constructor that passes Loaded, even this
        /// placeholder reports LoadState Loaded.
        /// </summary>
        public CSInterfaceObjectDevice(UInt16 _wVersion)
            : this(_wVersion, 0, new byte[6], new byte[6], new byte[10], CSInterfaceObject.wVERSION_INVALID)
        {
        }

        public CSInterfaceObjectDevice(UInt16 _wVersion, UInt16 _wManufacturerId, byte[] _baHardwareType, byte[] _baSerialNumber, byte[] _baSwVersion, UInt16 _wSchemaVersion)
            : this(EnumbLoadState.Loaded, _wVersion, _wManufacturerId, _baHardwareType, _baSerialNumber, _baSwVersion, _wSchemaVersion)
        {
        }

        /// <summary>
        /// The three arrays are stored as given, not copied, so later changes made by the caller
        /// show through HardwareType, SerialNumber and SwVersion. BuildId and the two version
        /// strings are taken from SwVersion once here and do not follow such changes.
        /// </summary>
        public CSInterfaceObjectDevice(EnumbLoadState _eLoadState, UInt16 _wVersion, UInt16 _wManufacturerId, byte[] _baHardwareType, byte[] _baSerialNumber, byte[] _baSwVersion, UInt16 _wSchemaVersion)
            : base(CSInterfaceObjectDevice.bINTERFACE_OBJECT_INDEX_DEVICE, CSInterfaceObject.sDEFAULT_NAME, _eLoadState, _wVersion)
        {
            m_wManufacturerId = _wManufacturerId;

            m_baHardwareType = _baHardwareType;
            m_baSerialNumber = _baSerialNumber;
            m_baSwVersion = _baSwVersion;

            m_wSchemaVersion = _wSchemaVersion;

            // Each derivation copies a fixed slice of SwVersion, so the array must hold at least
            // 10 bytes; a shorter or null array makes Array.Copy throw and the constructor fails.
            m_baBuildId = GetBuildIdFromSwVersion(m_baSwVersion);
            m_sUserStackVersion = GetStackVersionAsStringFromSwVersion(m_baSwVersion);
            m_sUserApplicationVersion = GetAppVersionAsStringFromSwVersion(m_baSwVersion);
        }

        /// <summary>
        /// Packs the value into 6 bytes with CSHelper.To6ByteArray and prints them as two-digit
        /// hex, separated by spaces.
        /// </summary>
        public static string ConvertHardwareTypeToString(UInt64 _lHardwareType)
        {
            return CSHelper.ConvertByteArrayToString(CSHelper.To6ByteArray(_lHardwareType, false), 16 , "{0:X2}", " ");
        }

        /// <summary>
        /// SwVersion layout used here and in the two methods below: bytes 0–2 hold the stack
        /// version, bytes 3–5 the application version and bytes 6–9 the build id.
        /// </summary>
        private byte[] GetBuildIdFromSwVersion(byte[] _baSwVersion)
        {
            byte[] ba = new byte[4];

            Array.Copy(_baSwVersion, 6, ba, 0, 4);

            return ba;
        }

        private byte[] GetStackVersionFromSwVersion(byte[] _baSwVersion)
        {
            byte[] ba = new byte[3];

            Array.Copy(_baSwVersion, 0, ba, 0, 3);

            return ba;
        }

        private byte[] GetAppVersionFromSwVersion(byte[] _baSwVersion)
        {
            byte[] ba = new byte[3];

            Array.Copy(_baSwVersion, 3, ba, 0, 3);

            return ba;
        }

        /// <summary>
        /// Formats the 3 stack-version bytes with CSHelper.MakeVersionStringFromArray in its
        /// default base; the application version below is formatted the same way.
        /// </summary>
        private string GetStackVersionAsStringFromSwVersion(byte[] _baSwVersion)
        {
            string s = string.Empty;

            s = CSHelper.MakeVersionStringFromArray( GetStackVersionFromSwVersion(_baSwVersion), CSHelper.nBASE_DEFAULT );

            return s;
        }

        private string GetAppVersionAsStringFromSwVersion(byte[] _baSwVersion)
        {
            string s = string.Empty;

            s = CSHelper.MakeVersionStringFromArray( GetAppVersionFromSwVersion(_baSwVersion), CSHelper.nBASE_DEFAULT );

            return s;
        }
    }

    public static class CSInterfaceObjects
    {
        private static string sTYPE_NAME = typeof(CSInterfaceObjects).ToString();

        /// <summary>
        /// Reads the property descriptor of the IO list property on the device object (index 0) and
        /// returns its MaxElements, so it needs a working device management connection. A null
        /// argument throws before any read.
        /// </summary>
        public static ushort GetMaxNumberOfInterfaceObjectsFromDeviceObjectPropertyIoList(IDeviceManagement _devMgmnt)
        {
            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            }

            byte bDevObjInstance = CSInterfaceObjectDevice.bINTERFACE_OBJECT_INDEX_DEVICE;
            byte bPropId = CSPropertyAccessDevice.bPID_IO_LIST;

            var pd = CSPropertyAccess.ReadPropertyDescriptorById(_devMgmnt, bDevObjInstance, bPropId);

            return pd.MaxElements;
        }
    }
}
