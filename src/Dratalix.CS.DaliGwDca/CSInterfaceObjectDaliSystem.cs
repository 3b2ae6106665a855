using System;
using System.ComponentModel;
using Dratalix.Knx.Ets.Common.Types;
using Dratalix.Knx.Ets.Common.Types.Enumerations;
using Dratalix.Knx.Ets.Sdk.Network;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Interface object 'DALI System 1/2'.
    /// </summary>
    public class CSInterfaceObjectDaliSystem : CSInterfaceObject,
                                               IInterfaceObjectDaliSystem
    {
        #region Public Constants

        /// <summary>
        /// Object index within BAU (valid only for one system).
        /// </summary>
        public const byte bINTERFACE_OBJECT_INDEX_DALI_SYSTEM_1 = 0x0B;

        /// <summary>
        /// Object index within BAU (valid only for one system).
        /// </summary>
        public const byte bINTERFACE_OBJECT_INDEX_DALI_SYSTEM_2 = 0x0C;

        #endregion Public Constants

        #region Private Constants

        /// <summary>
        /// Format: 'dd.MM.yy HH:mm:ss'
        /// </summary>
        private const string sFORMAT_PROJECT_DEVICE_ID = "{0:D2}.{1:D2}.{2:D2} {3:D2}:{4:D2}:{5:D2}";

        #endregion Private Constants

        #region Private Fields

        /// <summary>
        /// DALI system No. of the DALI system object.
        /// </summary>
        private EnumDaliSystem m_eDaliSystem;

        /// <summary>
        /// Search DALI EVGs data.
        /// </summary>
        private SearchDaliEvgsData m_searchDaliEvgsData;

        /// <summary>
        /// Project device id of the DALI system object.
        /// </summary>
        private ulong m_lProjectDeviceId;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Interface object data: DALI system No.
        /// </summary>
        public EnumDaliSystem DaliSystem
        {
            get { return m_eDaliSystem; }
        }

        /// <summary>
        /// Interface object data: Search DALI EVGs.
        /// </summary>
        public SearchDaliEvgsData SearchDaliEvgsData
        {
            get { return m_searchDaliEvgsData; }
        }

        /// <summary>
        /// Interface object data: Project device id.
        /// </summary>
        public ulong ProjectDeviceId
        {
            get { return m_lProjectDeviceId; }
        }

        #endregion Public Properties

        #region Public Constructor

        /// <summary>
        /// Create instance of the interface object 'DALI System 1'.
        /// </summary>
        public CSInterfaceObjectDaliSystem()
        : this(CSInterfaceObjectDaliSystem.bINTERFACE_OBJECT_INDEX_DALI_SYSTEM_1, EnumDaliSystem.Dali1, null, DaliConst.lPROJECT_DEVICE_ID_UNKNOWN)
        {
        }

        /// <summary>
        /// Create instance of the interface object 'DALI System 1/2'.
        /// </summary>
        /// <param name="_bObjectIndex">Interface object index.</param>
        /// <param name="_eDaliSystem">DALI system No.</param>
        /// <param name="_searchDaliEvgsData">Search DALI EVGs data.</param>
        /// <param name="_lProjectDeviceId">Project device id.</param>
        public CSInterfaceObjectDaliSystem(byte _bObjectIndex, EnumDaliSystem _eDaliSystem, SearchDaliEvgsData _searchDaliEvgsData, ulong _lProjectDeviceId)
        : base(_bObjectIndex)
        {
            // The default constructor passes null search data and
            // DaliConst.lPROJECT_DEVICE_ID_UNKNOWN, so SearchDaliEvgsData can be null.
            m_eDaliSystem = _eDaliSystem;
            m_searchDaliEvgsData = _searchDaliEvgsData;
            m_lProjectDeviceId = _lProjectDeviceId;
        }

        #endregion Public Constructor

        #region Public Static Methods

        #region Common functions

        /// <summary>
        /// Get internal object id for DALI system No.
        /// </summary>
        /// <param name="_eDaliSystem">DALI system No.</param>
        /// <returns>Internal object id.</returns>
        public static EnumIntObjectDaliSystem GetIntObjectIdFromDaliSystemNo(EnumDaliSystem _eDaliSystem)
        {
            // Never returned for an undefined value, since the default case throws.
            EnumIntObjectDaliSystem eIntObjectDaliSystem = EnumIntObjectDaliSystem.Dali1;

            switch (_eDaliSystem)
            {
                case EnumDaliSystem.Dali1:
                {
                    eIntObjectDaliSystem = EnumIntObjectDaliSystem.Dali1;
                    break;
                }
                case EnumDaliSystem.Dali2:
                {
                    eIntObjectDaliSystem = EnumIntObjectDaliSystem.Dali2;
                    break;
                }
                default:
                {
                    // Undefined values, e.g. an integer cast to EnumDaliSystem, throw instead of
                    // falling back to system 1.
                    throw new InvalidEnumArgumentException("_eDaliSystem", (Int32)_eDaliSystem, typeof(EnumDaliSystem));
                }
            }

            return eIntObjectDaliSystem;
        }

        /// <summary>
        /// Check for being idle in the context of searching.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <returns>True, if we are idle.</returns>
        public static bool IsIdle(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            bool fIsIdle = false;

            // The numeric value of the internal object id is used directly as the interface object
            // index. All static methods below do the same.
            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            // The reply is indexed up to byte 3, so it must hold at least 4 bytes; a shorter one
            // throws IndexOutOfRangeException.
            byte[] baDaliCommissioning = CSPropertyAccessDaliSystem.ReadPropertyDaliCommissioning(_devMgmnt, bObjectIndex);

            byte bDaliEvgState = baDaliCommissioning[0];

            // Rules: state 0x00 is always idle. State 0x06 is idle only if byte 3 is 0x00 or
            // EnumLockState.Active. Any other state is idle only if byte 3 is not 0x00.
            switch (bDaliEvgState)
            {
                case 0x00:
                {
                    fIsIdle = true;
                    break;
                }
                case 0x06:
                {
                    EnumLockState eLockState = (EnumLockState)baDaliCommissioning[3];

                    // Byte 3 is compared as a raw byte for zero and as the enum for Active.
                    if (((byte)eLockState == 0x00) ||
                        (eLockState == EnumLockState.Active))
                    {
                        fIsIdle = true;
                    }

                    break;
                }
                default:
                {
                    if (baDaliCommissioning[3] != 0x00)
                    {
                        fIsIdle = true;
                    }

                    break;
                }
            }

            return fIsIdle;
        }

        #endregion Common functions

        #region Data 'Lock'

        /// <summary>
        /// Read 'Lock' data.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <returns>'Lock' data.</returns>
        public static LockData GetLockStateData(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            // The same commissioning property feeds LockData, SearchDaliEvgsData,
            // UpdateAssignmentsData and FunctionStateData; only the wrapper differs.
            byte[] baReadData = CSPropertyAccessDaliSystem.ReadPropertyDaliCommissioning(_devMgmnt, bObjectIndex);

            return new LockData(baReadData);
        }

        #endregion Data 'Lock'

        #region Data 'SearchDaliEvgsData'

        /// <summary>
        /// Start 'Search DALI EVGs'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <param name="_fCompatibilityMode">
        /// Check identification numbers (compatibility mode).
        /// </param>
        /// <param name="_fPartialCommissioning">
        /// Partially commission DALI EVGs.
        /// </param>
        /// <param name="_fAdaptionBrightness">
        /// Execute adaption of the brightness values.
        /// </param>
        public static void StartSearchDaliEvgs(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem, bool _fCompatibilityMode, bool _fPartialCommissioning, bool _fAdaptionBrightness)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            // Only writes the request, passing the three flags unchanged. The result is read
            // afterwards with ReadSearchDaliEvgsData.
            CSPropertyAccessDaliSystem.WritePropertySearchDaliEvgs(_devMgmnt, bObjectIndex, _fCompatibilityMode, _fPartialCommissioning, _fAdaptionBrightness);
        }

        /// <summary>
        /// Read data of 'Search DALI EVGs' after return of 'A_PropertyValue_Read'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <returns>Data of 'Search DALI EVGs'.</returns>
        public static SearchDaliEvgsData ReadSearchDaliEvgsData(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            // Unlike ReadBlinkSelectedEvgsData, nothing is validated here; the bytes go straight
            // to the constructor.
            byte[] baReadData = CSPropertyAccessDaliSystem.ReadPropertyDaliCommissioning(_devMgmnt, bObjectIndex);

            return new SearchDaliEvgsData(baReadData);
        }

        #endregion #EOR

        #region Data 'UpdateAssignmentsData'

        /// <summary>
        /// Start 'Update assignments' of short address.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <param name="_bEvgNumber">First EVG No. to update regarding short address.</param>
        /// <param name="_fCompatibilityMode">Check identification numbers (compatibility mode).</param>
        public static void StartUpdateEvgShortAddressAssigments(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem, byte _bEvgNumber, bool _fCompatibilityMode)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            // Only writes the request. The result is read afterwards with
            // GetUpdateEvgShortAddressAssigmentsData.
            CSPropertyAccessDaliSystem.WritePropertyUpdateEvgShortAddressAssignments(_devMgmnt, bObjectIndex, _bEvgNumber, _fCompatibilityMode);
        }

        /// <summary>
        /// Read data of 'Update assignments' after return of 'A_PropertyValue_Read'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <returns>Data of 'Update assignments'.</returns>
        public static UpdateAssignmentsData GetUpdateEvgShortAddressAssigmentsData(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            byte[] baDaliCommissioning = CSPropertyAccessDaliSystem.ReadPropertyDaliCommissioning(_devMgmnt, bObjectIndex);

            // The second argument differs per function: 4 here, 3 for group assignments and 5 for
            // reset. Keep each paired with its read method when these are changed.
            return new UpdateAssignmentsData(baDaliCommissioning, 4);
        }

        /// <summary>
        /// Start 'Update assignments' of group addresses.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <param name="_bEvgNumber">First EVG No. to update regarding short address.</param>
        public static void StartUpdateEvgGroupAssignments(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem, byte _bEvgNumber)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            // Only writes the request. The result is read afterwards with
            // GetUpdateEvgGroupAssigmentsData.
            CSPropertyAccessDaliSystem.WritePropertyUpdateEvgGroupAssignments(_devMgmnt, bObjectIndex, _bEvgNumber);
        }

        /// <summary>
        /// Read data of 'Update assignments' after return of 'A_PropertyValue_Read'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <returns>Data of 'Update assignments'.</returns>
        public static UpdateAssignmentsData GetUpdateEvgGroupAssigmentsData(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            byte[] baDaliCommissioning = CSPropertyAccessDaliSystem.ReadPropertyDaliCommissioning(_devMgmnt, bObjectIndex);

            // Same commissioning bytes as the short address read; only the second argument differs
            // (3 instead of 4).
            return new UpdateAssignmentsData(baDaliCommissioning, 3);
        }

        #endregion Data 'UpdateAssignmentsData'

        #region Data 'FunctionStateData'

        /// <summary>
        /// Start 'Reset DALI system'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        public static void StartResetDaliSystem(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            // Only writes the request. The result is read afterwards with GetResetDaliSystemData.
            CSPropertyAccessDaliSystem.WritePropertyResetDaliSystem(_devMgmnt, bObjectIndex);
        }

        /// <summary>
        /// Read data of 'Reset DALI system' after return of 'A_PropertyValue_Read'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <returns>Data of 'Reset DALI system'.</returns>
        public static FunctionStateData GetResetDaliSystemData(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            byte[] baDaliCommissioning = CSPropertyAccessDaliSystem.ReadPropertyDaliCommissioning(_devMgmnt, bObjectIndex);

            return new FunctionStateData(baDaliCommissioning, 5);
        }

        #endregion Data 'FunctionStateData'

        #region Convert project device id to string

        /// <summary>
        /// Convert project device id to string using format <see cref="CSInterfaceObjectDaliSystem.sFORMAT_PROJECT_DEVICE_ID"/>.
        /// </summary>
        /// <param name="_lProjectDeviceId">Project device id as ulong.</param>
        /// <returns>Project device id as string.</returns>
        public static string ConvertProjectDeviceIdToString(ulong _lProjectDeviceId)
        {
            // The ulong is first turned into 6 bytes by CSHelper.To6ByteArray, with the same false
            // flag that the ToUInt64 calls below use. The overload below then checks the length
            // again.
            return CSInterfaceObjectDaliSystem.ConvertProjectDeviceIdToString(CSHelper.To6ByteArray(_lProjectDeviceId, false));
        }

        /// <summary>
        /// Convert project device id to string using format <see cref="CSInterfaceObjectDaliSystem.sFORMAT_PROJECT_DEVICE_ID"/>.
        /// </summary>
        /// <param name="_baProjectDeviceId">Project device id as byte array.</param>
        /// <returns>Project device id as string.</returns>
        public static string ConvertProjectDeviceIdToString(byte[] _baProjectDeviceId)
        {
            #region Check input arguments

            if (_baProjectDeviceId == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_baProjectDeviceId"));
            }

            // The length must match exactly the byte count of PDT_GENERIC_06 for read access. Any
            // other length, including an empty array, throws ArgumentOutOfRangeException.
            int nCountExpected = PropType.PDT_GENERIC_06.GetByteCountForReadAccess();

            if (_baProjectDeviceId.Length != nCountExpected)
            {
                throw new ArgumentOutOfRangeException(string.Format("Argument is out of range. [{0} = {1}]",
                                                                    "Length",
                                                                    _baProjectDeviceId.Length));
            }

            #endregion Check input arguments

            byte bSecond = _baProjectDeviceId[0];
            byte bMinute = _baProjectDeviceId[1];
            byte bHour = _baProjectDeviceId[2];
            byte bDay = _baProjectDeviceId[3];
            byte bMonth = _baProjectDeviceId[4];
            byte bYear = _baProjectDeviceId[5];

            // D2 pads each value to at least two digits, e.g. 7 prints as '07'. Values of 100 or
            // more print with three digits.
            return String.Format(sFORMAT_PROJECT_DEVICE_ID,
                                 bHour,
                                 bMinute,
                                 bSecond,
                                 bDay,
                                 bMonth,
                                 bYear);
        }

        #endregion Convert project device id to string

        /// <summary>
        /// Generate project device id using current system date/time.
        /// </summary>
        /// <returns>Project device id generated.</returns>
        public static ulong GenerateProjectDeviceId()
        {
            // The 6 time bytes are packed into a ulong by CSHelper.ToUInt64, with the same false
            // flag the read path uses.
            return CSHelper.ToUInt64(CSInterfaceObjectDaliSystem.GenerateProjectDeviceIdAsByteArray(),
                                     false);
        }

        /// <summary>
        /// Generate project device id as byte array using current system date/time.
        /// </summary>
        /// <returns>Project device id generated as byte array.</returns>
        private static byte[] GenerateProjectDeviceIdAsByteArray()
        {
            // DateTime.Now is local time, so the id follows the PC clock and time zone. Two ids
            // generated within the same second are equal.
            return CSInterfaceObjectDaliSystem.GenerateProjectDeviceIdAsByteArray(DateTime.Now);
        }

        /// <summary>
        /// Generate project device id as byte array using specified date/time.
        /// </summary>
        /// <param name="_dtTimeStamp">Project device id time stamp.</param>
        /// <returns>Project device id generated as byte array.</returns>
        public static byte[] GenerateProjectDeviceIdAsByteArray(DateTime _dtTimeStamp)
        {
            // The year is cut to two digits by CSHelper. The other parts always fit a byte: month
            // up to 12, day up to 31, hour up to 23, minute and second up to 59.
            byte bYear = CSHelper.ConvertToTwoDigitYear(_dtTimeStamp.Year);
            byte bMonth = (byte)_dtTimeStamp.Month;
            byte bDay = (byte)_dtTimeStamp.Day;
            byte bHour = (byte)_dtTimeStamp.Hour;
            byte bMinute = (byte)_dtTimeStamp.Minute;
            byte bSecond = (byte)_dtTimeStamp.Second;

            // Order is year, month, day, hour, minute, second. For example, month 3, day 5 and
            // 14:07:09 give the last five bytes 3, 5, 14, 7, 9.
            return new byte[] { bYear, bMonth, bDay, bHour, bMinute, bSecond };
        }

        /// <summary>
        /// Read 'Project device id' stored in DALI system object.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <returns>'Project device id'.</returns>
        public static ulong ReadProjectDeviceIdOfDaliSystem(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            byte[] baProjectDeviceId = CSPropertyAccessDaliSystem.ReadPropertyProjectDeviceId(_devMgmnt, bObjectIndex);

            int nCountExpected = PropType.PDT_GENERIC_06.GetByteCountForReadAccess();

            // A longer reply is cut to the first nCountExpected bytes before packing into the
            // ulong. A shorter or equal reply is passed on unchanged.
            if (baProjectDeviceId.Length > nCountExpected)
            {
                byte[] baTemp = new byte[nCountExpected];

                Array.Copy(baProjectDeviceId, 0, baTemp, 0, nCountExpected);

                baProjectDeviceId = baTemp;
            }

            return CSHelper.ToUInt64(baProjectDeviceId, false);
        }

        #region Data 'BlinkSelectedEvgsData'

        /// <summary>
        /// Read data of 'Blink' state after return of 'A_PropertyValue_Read'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <returns>'BlinkSelectedEvgsData'.</returns>
        public static BlinkSelectedEvgsData ReadBlinkSelectedEvgsData(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            // Every Read...Data method below reads this same test property; only the wrapper type
            // differs.
            byte[] baTest = CSPropertyAccessDaliSystem.ReadFunctionPropertyDaliTest(_devMgmnt, bObjectIndex);

            BlinkSelectedEvgsData data = null;

            // Invalid test data gives null rather than an exception, so callers must check the
            // result.
            if (BlinkSelectedEvgsData.IsValidData(baTest))
            {
                data = new BlinkSelectedEvgsData(baTest);
            }

            return data;
        }

        #endregion Data 'BlinkSelectedEvgsData'

        #region Data 'EvgBrightnessData'

        /// <summary>
        /// Start read of 'Brightness' data.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <param name="_bEvgNumber">EVG No.</param>
        public static void StartReadEvgBrightness(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem, byte _bEvgNumber)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            // Only invokes the function property. The value is read afterwards with
            // ReadEvgBrightnessData.
            CSPropertyAccessDaliSystem.InvokeFunctionPropertyReadEvgBrightness(_devMgmnt, bObjectIndex, _bEvgNumber);
        }

        /// <summary>
        /// Read data of 'Brightness' state after return of 'A_PropertyValue_Read'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <returns>Data of 'Brightness'.</returns>
        public static EvgBrightnessData ReadEvgBrightnessData(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            byte[] baTest = CSPropertyAccessDaliSystem.ReadFunctionPropertyDaliTest(_devMgmnt, bObjectIndex);

            // Unlike ReadBlinkSelectedEvgsData, the test bytes are wrapped without an IsValidData
            // check. The same holds for the other Read...Data methods below.
            return new EvgBrightnessData(baTest);
        }

        #endregion Data 'EvgBrightnessData'

        #region Data 'EvgStateData'

        /// <summary>
        /// Start read of 'EVG state' data.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <param name="_bEvgNumber">EVG No.</param>
        public static void StartReadEvgState(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem, byte _bEvgNumber)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            // Only invokes the function property. The value is read afterwards with
            // ReadEvgStateData.
            CSPropertyAccessDaliSystem.InvokeFunctionPropertyReadEvgState(_devMgmnt, bObjectIndex, _bEvgNumber);
        }

        /// <summary>
        /// Read data of 'EVG state' state after return of 'A_PropertyValue_Read'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <returns>Data of 'EVG state'.</returns>
        public static EvgStateData ReadEvgStateData(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            byte[] baTest = CSPropertyAccessDaliSystem.ReadFunctionPropertyDaliTest(_devMgmnt, bObjectIndex);

            return new EvgStateData(baTest);
        }

        #endregion Data 'EvgStateData'

        #region Data 'EvgColourTempData'

        /// <summary>
        /// Start read of 'Colour temperature' data.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <param name="_bEvgNumber">EVG No.</param>
        public static void StartReadEvgColourTemp(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem, byte _bEvgNumber)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            // Only invokes the function property. The value is read afterwards with
            // ReadEvgColourTempData.
            CSPropertyAccessDaliSystem.InvokeFunctionPropertyReadEvgColourTemp(_devMgmnt, bObjectIndex, _bEvgNumber);
        }

        /// <summary>
        /// Read data of 'Colour temperature' state after return of 'A_PropertyValue_Read'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <returns>Data of 'Colour temperature'.</returns>
        public static EvgColourTempData ReadEvgColourTempData(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            byte[] baTest = CSPropertyAccessDaliSystem.ReadFunctionPropertyDaliTest(_devMgmnt, bObjectIndex);

            return new EvgColourTempData(baTest);
        }

        #endregion Data 'EvgColourTempData'

        #region Data 'EvgColourData'

        /// <summary>
        /// Start read of 'Colour' data.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <param name="_bEvgNumber">EVG No.</param>
        /// <param name="_eColourType">Colour type.</param>
        public static void StartReadEvgColour(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem, byte _bEvgNumber, EnumColourType _eColourType)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            // The colour type goes only into the request; ReadEvgColourData takes no colour type.
            CSPropertyAccessDaliSystem.InvokeFunctionPropertyReadEvgColour(_devMgmnt, bObjectIndex, _bEvgNumber, _eColourType);
        }

        /// <summary>
        /// Read data of 'Colour' state after return of 'A_PropertyValue_Read'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <returns>Data of 'Colour'.</returns>
        public static EvgColourData ReadEvgColourData(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            byte[] baTest = CSPropertyAccessDaliSystem.ReadFunctionPropertyDaliTest(_devMgmnt, bObjectIndex);

            return new EvgColourData(baTest);
        }

        #endregion Data 'EvgColourData'

        #region Data 'ChannelBrightnessData'

        /// <summary>
        /// Start read of 'Channel brightness' data.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <param name="_eChannelType">Channel type.</param>
        /// <param name="_bChannelNumber">Channel number.</param>
        public static void StartReadChannelBrightness(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem, EnumChannelType _eChannelType, byte _bChannelNumber)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            // Only invokes the function property for the given channel type and number. The value
            // is read afterwards with ReadChannelBrightnessData.
            CSPropertyAccessDaliSystem.InvokeFunctionPropertyReadChannelBrightness(_devMgmnt, bObjectIndex, _eChannelType, _bChannelNumber);
        }

        /// <summary>
        /// Read data of 'Channel brightness' state after return of 'A_PropertyValue_Read'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <returns>Data of 'Channel brightness'.</returns>
        public static ChannelBrightnessData ReadChannelBrightnessData(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            byte[] baTest = CSPropertyAccessDaliSystem.ReadFunctionPropertyDaliTest(_devMgmnt, bObjectIndex);

            return new ChannelBrightnessData(baTest);
        }

        #endregion Data 'ChannelBrightnessData'

        #region Data 'ChannelColourTempData'

        /// <summary>
        /// Start read of 'Channel colour temperature' data.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <param name="_eChannelType">Channel type.</param>
        /// <param name="_bChannelNumber">Channel number.</param>
        public static void StartReadChannelColourTemp(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem, EnumChannelType _eChannelType, byte _bChannelNumber)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            // Only invokes the function property. The value is read afterwards with
            // ReadChannelColourTempData.
            CSPropertyAccessDaliSystem.InvokeFunctionPropertyReadChannelColourTemp(_devMgmnt, bObjectIndex, _eChannelType, _bChannelNumber);
        }

        /// <summary>
        /// Read data of 'Channel colour temperature' state after return of 'A_PropertyValue_Read'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <returns>Data of 'Channel colour temperature'.</returns>
        public static ChannelColourTempData ReadChannelColourTempData(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            byte[] baTest = CSPropertyAccessDaliSystem.ReadFunctionPropertyDaliTest(_devMgmnt, bObjectIndex);

            return new ChannelColourTempData(baTest);
        }

        #endregion Data 'ChannelColourTempData'

        #region Data 'ChannelColourData'

        /// <summary>
        /// Start read of 'Channel colour' data.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <param name="_eChannelType">Channel type.</param>
        /// <param name="_bChannelNumber">Channel number.</param>
        /// <param name="_eColourType">Colour type.</param>
        public static void StartReadChannelColour(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem, EnumChannelType _eChannelType, byte _bChannelNumber, EnumColourType _eColourType)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            // The colour type goes only into the request; ReadChannelColourData takes no colour
            // type.
            CSPropertyAccessDaliSystem.InvokeFunctionPropertyReadChannelColour(_devMgmnt, bObjectIndex, _eChannelType, _bChannelNumber, _eColourType);
        }

        /// <summary>
        /// Read data of 'Channel colour' state after return of 'A_PropertyValue_Read'.
        /// </summary>
        /// <param name="_devMgmnt">Device management instance. Must not be 'null'.</param>
        /// <param name="_eIntObjectDaliSystem">Internal object id.</param>
        /// <returns>Data of 'Channel colour'.</returns>
        public static ChannelColourData ReadChannelColourData(IDeviceManagement _devMgmnt, EnumIntObjectDaliSystem _eIntObjectDaliSystem)
        {
            #region Check input arguments

            if (_devMgmnt == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']",
                                                              "_devMgmnt"));
            }

            #endregion Check input arguments

            byte bObjectIndex = (byte)_eIntObjectDaliSystem;

            byte[] baTest = CSPropertyAccessDaliSystem.ReadFunctionPropertyDaliTest(_devMgmnt, bObjectIndex);

            return new ChannelColourData(baTest);
        }

        #endregion Data 'ChannelColourData'

        #endregion Public Static Methods
    }
}
