/*
 * Runs a DALI gateway device of an ETS project over KNX device management. It checks that the
 * gateway can be reached and matches the project, reads its interface object data, searches its
 * DALI buses for ballasts, and commissions devices and groups on them. The three long operations
 * run inside a BackgroundWorker. Each opens its own device management, connects, verifies the
 * hardware type, waits for an idle DALI system and takes its lock, then runs its steps only while
 * no cancellation is pending, reporting progress through the worker. Lock release and disconnect
 * happen in finally blocks. A GatewayFunctions instance created in the constructor makes the
 * per-system gateway calls, and this class re-raises its connection-state and debug events. Every
 * log helper writes both to the injected logger and to ShowDebugMsg.
 */
using Dratalix.CS.Base.Pattern; // DisposableBase
using Dratalix.CS.DaliGwDca.Events; // ConnectionStateChangedEventArgs, DebugMessageEventArgs, ICanFireConnectionStateChangedEvent, ICanFireDebugMsgEvent
using Dratalix.CS.DaliGwDca.Exceptions; // InvalidHardwareTypeException
using Dratalix.CS.Exceptions; // InvalidIndividualAddressException, NoConnectionAvailableException, NoResponseReceivedException
using Dratalix.Knx.Ets.Sdk.Network; // IDeviceDescriptor, IDeviceManagement
using Dratalix.Knx.Ets.Sdk.Project; // IProject, IDevice
using System; // ArgumentNullException, DateTime, Environment, Exception, InvalidOperationException, OperationCanceledException
using System.Collections.Generic; // Dictionary<TKey, TValue>, List<T>
using System.ComponentModel; // BackgroundWorker, DoWorkEventArgs, ProgressChangedEventArgs
using System.Diagnostics; // StackFrame
using System.Threading; // Thread

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Owns one GatewayFunctions instance for its whole lifetime and detaches from and disposes it
    /// in Dispose. The connection state it exposes is changed only by events coming from that
    /// instance. The connect calls this class makes itself (TryConnect, CheckDeviceReachability,
    /// the Do* operations) never write it directly.
    /// </summary>
    public class DeviceCommunication : DisposableBase, IDeviceCommunication, ICanFireConnectionStateChangedEvent, ICanFireDebugMsgEvent, ICanShowDebugMsgData, ICanShowDebugMsg, ICanShowDebugMsgUpdateFileUsage, ICanHandleDebugMsg
    {
        #region Constants
        /// <summary>
        /// Formats a 16-bit value as a 0x prefix plus four upper-case hex digits, so 10 becomes
        /// "0x000A" and 4660 becomes "0x1234". The decimal value is always logged next to it by the
        /// callers.
        /// </summary>
        private const string sFORMAT_2_OCTET_HEX = "0x{0:X4}";
        /// <summary>
        /// Renders an enum name and then the raw byte in parentheses, e.g. "Name (1)". When the
        /// byte has no named member, Enum.ToString yields the number itself, so 7 prints as "7
        /// (7)".
        /// </summary>
        private const string sFORMAT_BYTE_ENUM_VALUE = "{0} ({1})";
        /// <summary>
        /// Same layout as the byte variant, but the argument in parentheses is the enum cast to
        /// int, used by GetUpdateFileUsageString.
        /// </summary>
        private const string sFORMAT_ENUM_VALUE = "{0} ({1})";
        /// <summary>
        /// Limit on consecutive repeated search-status responses in SearchDaliEvgs. With the 2000
        /// ms poll interval, a search whose status stops changing while still Busy is given up
        /// after roughly 100 seconds of identical replies.
        /// </summary>
        private const int nMAX_NUMBER_OF_SAME_DATA_PACKAGES_SEARCH_EVGS = 50;
        private const int nPOLLING_INTERVAL_IN_MS = 500;
        /// <summary>
        /// Sleep taken before each read of the search status. Because it also precedes the first
        /// read, even a search that finishes at once costs at least two seconds.
        /// </summary>
        private const int nPOLLING_INTERVAL_SEARCH_EVGS_IN_MS = 2000;
        #endregion

        #region Fields
        /// <summary>
        /// Taken from the checked constructor argument. Every Log* helper and the Start/End debug
        /// traces write through it.
        /// </summary>
        private ILogger m_log = null;
        /// <summary>
        /// Stored from the checked constructor argument. No member of this class reads it.
        /// </summary>
        private readonly IEtsInfo m_etsInfo = null;
        /// <summary>
        /// Source of every device management this class creates, through
        /// Root.CreateDeviceManagement.
        /// </summary>
        private readonly IProject m_project = null; // ETS project 
        /// <summary>
        /// The project device this instance talks to. The database-side values for the mask
        /// version, manufacturer id and hardware type checks are read from it.
        /// </summary>
        private readonly IDevice m_device = null;
        /// <summary>
        /// Decides whether UpdateObjectInfoOfDevice also reads the interface object of the second
        /// DALI system. It is fixed at construction.
        /// </summary>
        private bool m_fHasSecondDaliSystem = false;
        /// <summary>
        /// Created in the constructor with this object passed in. Its UpdateConnectionState and
        /// DebugMessageEvent events are subscribed there and unsubscribed in Dispose before it is
        /// disposed.
        /// </summary>
        private IGatewayFunctions m_gatewayFunctions = null;
        /// <summary>
        /// Starts as NotConnected and is changed only by OnGatewayFunctions_UpdateConnectionState,
        /// which also raises ConnectionStateChanged.
        /// </summary>
        private EnumConnectionState m_eConnectionState = EnumConnectionState.NotConnected;
        #endregion

        #region (Public) Events
        /// <summary>
        /// Raised only when a gateway update maps to a state different from the stored one, with
        /// both new and old state in the args.
        /// </summary>
        public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged = null;
        /// <summary>
        /// Carries debug messages re-raised from GatewayFunctions, with this object as sender.
        /// </summary>
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent = null;
        #endregion

        #region (Public) Properties
        public EnumConnectionState ConnectionState { get { return this.m_eConnectionState; } }
        public IDevice Device { get { return m_device; } }
        public IGatewayFunctions GatewayFunctions { get { return m_gatewayFunctions; } }
        #endregion

        #region Constructors and destructor
        /// <summary>
        /// Validates the four references before anything is logged, so a missing logger throws
        /// ArgumentNullException without any output. The second DALI system flag needs no check.
        /// Registering the handlers detaches them first, so the new gateway instance ends up with
        /// one subscription per event.
        /// </summary>
        public DeviceCommunication(ILogger _log, IEtsInfo _etsInfo, IProject _project, IDevice _device,
            bool _fHasSecondDaliSystem)
        {
            if (_log == null)
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_log"));

            if (_etsInfo == null)
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_etsInfo"));

            if (_project == null)
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_project"));

            if (_device == null)
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_device"));

            _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            this.m_log = _log;
            this.m_etsInfo = _etsInfo;
            this.m_project = _project;
            this.m_device = _device;
            this.m_fHasSecondDaliSystem = _fHasSecondDaliSystem;
            // Must be created before the registration call, because
            // RegisterEventHandlerOfGatewayFunctions ignores a null instance.
            this.m_gatewayFunctions = new GatewayFunctions(this.m_log, this);
            this.RegisterEventHandlerOfGatewayFunctions(m_gatewayFunctions);
            this.m_eConnectionState = EnumConnectionState.NotConnected;

            _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Reads six properties from the device object of the gateway, in this order: manufacturer
        /// id, hardware type, serial number, version, software version and schema version. It logs
        /// each and appends one CSInterfaceObjectDevice built from them to the wrapper's info. A
        /// failing read propagates at once, so nothing is appended for this object in that case.
        /// </summary>
        private void AddDeviceObjectInfoToDevice(ICSDevice _csDevice, IDeviceManagement _devMgmnt)
        {
            IDevice device = _csDevice.Device;

            this.LogDebugMsg("-------------------------------------------------");
            this.LogDebugMsg("Device               : {0} {1} {2}", device.IndividualAddressString, device.Description, device.Name);
            this.LogDebugMsg("-------------------------------------------------");

            // Only written to the log. None of the property reads below takes an instance index.
            int nDeviceObjectInstance = 0;
            this.LogDebugMsg("Device object (idx)  : {0}", nDeviceObjectInstance);

            ushort wManufacturerId = CSPropertyAccessDevice.ReadPropertyManufacturerId(_devMgmnt);
            // Example: a manufacturer id of 10 is logged as "0x000A (10)".
            string sManufacturerIdHex = String.Format(sFORMAT_2_OCTET_HEX, wManufacturerId);
            this.LogDebugMsg("Manufacturer id      : {0} ({1})", sManufacturerIdHex, wManufacturerId);

            byte[] baHardwareType = CSPropertyAccessDevice.ReadPropertyHardwareType(_devMgmnt);
            this.LogDebugMsg("Hardware type        : ", baHardwareType);

            byte[] baSerialNumber = CSPropertyAccessDevice.ReadPropertySerialNumber(_devMgmnt);
            this.LogDebugMsg("Serial number        : ", baSerialNumber);

            ushort wVersion = CSPropertyAccessDevice.ReadPropertyVersion(_devMgmnt);
            string sVersionHex = String.Format(sFORMAT_2_OCTET_HEX, wVersion);
            this.LogDebugMsg("Version              : {0} ({1})", sVersionHex, wVersion);

            byte[] baSwVersion = CSPropertyAccessDevice.ReadPropertySwVersion(_devMgmnt);
            this.LogDebugMsgData("SW-Version           : ", baSwVersion);

            ushort wSchemaVersion = CSPropertyAccessDevice.ReadPropertySchemaVersion(_devMgmnt);
            string sSchemaVersionHex = String.Format(sFORMAT_2_OCTET_HEX, wSchemaVersion);
            this.LogDebugMsg("Schema version       : {0} ({1})", sSchemaVersionHex, wSchemaVersion);

            // The constructor takes the version before the manufacturer id, which is a different
            // order from the reads above. Keep the argument order if the reads are rearranged.
            IInterfaceObjectDevice interfaceObjectDevice = new CSInterfaceObjectDevice(wVersion, wManufacturerId,
                baHardwareType, baSerialNumber, baSwVersion, wSchemaVersion);

            _csDevice.Info.AddInterfaceObjectDevice(interfaceObjectDevice);
        }

        /// <summary>
        /// Maps the DALI system number to its interface object id. It then reads that object's
        /// search status data and project device id and appends a CSInterfaceObjectDaliSystem,
        /// whose index is the object id cast to byte. Read failures propagate without anything
        /// being appended.
        /// </summary>
        private void AddDaliSystemObjectInfoToDevice(ICSDeviceDaliGateway _csDevice, IDeviceManagement _devMgmnt, EnumDaliSystem _eDaliSystem)
        {
            IDevice device = _csDevice.Device;

            this.LogDebugMsg("-------------------------------------------------");
            this.LogDebugMsg("Device               : {0} {1} {2}", device.IndividualAddressString, device.Description, device.Name);
            this.LogDebugMsg("-------------------------------------------------");

            EnumIntObjectDaliSystem eDaliSystemInstance = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(_eDaliSystem);
            this.LogDebugMsg("DALI system object (idx)  : {0}", (byte)eDaliSystemInstance);

            SearchDaliEvgsData sDsVariableSearchDaliEvgs = CSInterfaceObjectDaliSystem.ReadSearchDaliEvgsData(_devMgmnt, eDaliSystemInstance);
            this.LogDebugMsg("Search DALI EVG data      : {0}", sDsVariableSearchDaliEvgs.ToString());

            ulong uiPropertyProjectDeviceId = CSInterfaceObjectDaliSystem.ReadProjectDeviceIdOfDaliSystem(_devMgmnt, eDaliSystemInstance);
            this.LogDebugMsg("Project device id         : {0} ({1})", uiPropertyProjectDeviceId, CSInterfaceObjectDaliSystem.ConvertProjectDeviceIdToString(uiPropertyProjectDeviceId));

            IInterfaceObjectDaliSystem interfaceObjectDaliSystem = new CSInterfaceObjectDaliSystem((byte)eDaliSystemInstance, _eDaliSystem,
                sDsVariableSearchDaliEvgs, uiPropertyProjectDeviceId);

            _csDevice.Info.AddInterfaceObjectDaliSystem(interfaceObjectDaliSystem);
        }

        private void CalculateAndShowPerformanceInfoDeviceSearch(EnumDaliSystem _eDaliSystem, DateTime dtSearchBegin,
            DateTime dtSearchSearching, DateTime dtSearchGetLongaddresses, DateTime dtSearchGetDeviceInfo,
            DateTime dtSearchGetSubInfo, DateTime dtSearchCreatingDevices, DateTime dtSearchEnd)
        {
        }

        private void CalculateAndShowPerformanceInfoCommissioning(EnumDaliSystem _eDaliSystem, DateTime _dtCommissioningBegin,
            DateTime _dtWriteDeviceTypes, DateTime _dtWriteSubInfos, DateTime _dtWriteLongAddresses, DateTime _dtCommissioningEnd)
        {
        }

        private void CalculateAndShowPerformanceInfoCommissioningGroups(EnumDaliSystem _eDaliSystem, DateTime _dtCommissioningBegin,
            DateTime _dtWriteGroupAssignments, DateTime _dtCommissioningEnd)
        {
        }

        /// <summary>
        /// Stores the results of a device search in the database parameters of the given DALI
        /// system. The decision rests on the long-address map alone. When it differs from the
        /// stored one, the long addresses, device types and sub infos are all written together.
        /// When it is unchanged, nothing is written, even if the types or sub infos passed in
        /// differ.
        /// </summary>
        private void CheckAndUpdateDataOfDeviceSearch(IDatabaseManager _databaseManager, EnumDaliSystem _eDaliSystem,
            Dictionary<int, uint> _dicLongAddressesWithEvgNumber, Dictionary<int, List<EnumDaliDeviceType>> _dicDaliDeviceTypesWithEvgNumber,
            Dictionary<int, List<SubInformationOfDaliDeviceType>> _dicSubInfosOfDaliDeviceTypesWithEvgNumber)
        {
            var sDaliSystemPrefix = GetDaliSystemPrefix(_eDaliSystem);

            // Get reference to Database parameters of DALI device search
            IDeviceParameterDaliCommissioningDeviceSearch parDaliSystemCommissioningDevsearch = _databaseManager.
                DeviceParameters.GetDaliSystem(_eDaliSystem).DaliCommissioning.DeviceSearch;

            // Check if long addresses in database are different to found long addresses and update database
            if (parDaliSystemCommissioningDevsearch.HasChangedFoundRealDevicesLongAddresses(_dicLongAddressesWithEvgNumber))
            {
                LogDebugMsg(sDaliSystemPrefix + "Long addresses changed after DALI device search");
                LogDebugMsg(sDaliSystemPrefix + "Update database parameters for DALI device search...");

                parDaliSystemCommissioningDevsearch.SetFoundRealDevicesLongAddresses(_dicLongAddressesWithEvgNumber);
                parDaliSystemCommissioningDevsearch.SetFoundRealDevicesDeviceTypes(_dicDaliDeviceTypesWithEvgNumber);
                parDaliSystemCommissioningDevsearch.SetFoundRealDevicesSubInfos(_dicSubInfosOfDaliDeviceTypesWithEvgNumber);
            }
            else
            {
                LogDebugMsg(sDaliSystemPrefix + "Long addresses not changed after DALI device search");
            }
        }

        /// <summary>
        /// Turns a null device management into a NoConnectionAvailableException after logging that
        /// exception's standard message. GetConnectionState maps this exception to
        /// ConnectionErrorNoConnectionAvailable.
        /// </summary>
        private void CheckDeviceManagement(IDeviceManagement _devMgmnt)
        {
            if (_devMgmnt == null)
            {
                string strError = NoConnectionAvailableException.GetMessage();
                LogErrorMsg(strError);
                throw new NoConnectionAvailableException();
            }
        }

        //This method checks the main properties of the device application
        private bool CheckDeviceProperties(IDeviceManagement _devMgmnt, string _sDeviceName)
        {
            bool fRet = false;

            // Check "Mask version"
            if (CheckMaskVersion(_devMgmnt) == false)
            {
                LogErrorMsg("Device property not valid - device {0} - {1}", _sDeviceName, "Invalid mask version");
            }
            else if (CheckManufacturerId(_devMgmnt) == false) // check "Manufacturer Id"
            {
                LogErrorMsg("Device property not valid - device {0} - {1}", _sDeviceName, "Invalid manufacturer id");
            }
            else
            {
                fRet = true;
            }

            return fRet;
        }

        /// <summary>
        /// Compares the hardware type stored for the project device with the one read from the
        /// gateway, as byte arrays. Both values and the verdict are logged before any throw, so a
        /// mismatch is always recorded. With the flag set, it then throws
        /// InvalidHardwareTypeException carrying both arrays, which GetConnectionState maps to
        /// ConnectionErrorInvalidHardwareType. Exceptions from the device read are not caught.
        /// </summary>
        private bool CheckHardwareType(IDeviceManagement _devMgmnt, bool _fThrowExceptionIfDifferent = false)
        {

            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            bool fRet = false;

            // read hardware type from project file
            byte[] baHWTypeDb = CSDeviceManager.GetHardwareTypeArray(this.m_device);
            LogDebugMsgData("Hardware type (DB)    : ", baHWTypeDb);

            LogDebugMsg("Read property 'hardware type' from device...");
            byte[] baHWTypeDev = CSPropertyAccessDevice.ReadPropertyHardwareType(_devMgmnt);
            LogDebugMsgData("Hardware type (Device): ", baHWTypeDev);

            LogDebugMsg("Check hardware type...");

            if (CSHelper.ArraysEqual(baHWTypeDb, baHWTypeDev, false))
            {
                fRet = true;
            }
            else
            {
                // The hex strings are built only for the error text. The comparison itself works
                // on the raw arrays.
                string sHWTypeDB = CSHelper.ConvertByteArrayToHexString(baHWTypeDb);
                string sHWTypeDev = CSHelper.ConvertByteArrayToHexString(baHWTypeDev);
                LogErrorMsg("Invalid hardware type: Database [{0}], Device [{1}]", sHWTypeDB, sHWTypeDev);
            }

            string sEqualOrNotEqual = fRet ? String.Empty : "NOT ";
            LogDebugMsg("Hardware type (Device) is {0}equal to the hardware type (DB)", sEqualOrNotEqual);

            m_log.Debug("Function '{0}.{1}(...)' End; Return value: {2}", GetType().Name, new StackFrame().GetMethod().Name, fRet);

            if((fRet == false) && _fThrowExceptionIfDifferent)
            {
                throw new InvalidHardwareTypeException(baHWTypeDb, baHWTypeDev);
            }

            return fRet;
        }

        //===================================================================
        /// This method shall check the mask version of the selected device. The mask version 
        /// will be read out of the created device management that has a communication link to the device.
        /// The mask version read out of the device will be compared to the database version. The comparison 
        /// is only done with the id of the mask version.
        //===================================================================
        private bool CheckMaskVersion(IDeviceManagement _devMgmnt)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            // init return value
            bool fRet = false;
            Dratalix.Knx.Ets.Sdk.Project.IDevice dev = this.m_device;

            string sMaskVersionIdDB = dev.Hardware2Program.ApplicationProgram.MaskVersion.Id;
            string sMaskVersionNameDB = dev.Hardware2Program.ApplicationProgram.MaskVersion.Name;

            this.LogDebugMsg("Mask version id   (DB)    : {0}", sMaskVersionIdDB);
            this.LogDebugMsg("Mask version name (DB)    : {0}", sMaskVersionNameDB);

            try
            {
                this.LogDebugMsg("Read property 'mask version' from device...");
                IDeviceDescriptor devDescriptor = _devMgmnt.GetDeviceDescriptor();
                string sMaskVersionIdDev = devDescriptor.MaskVersionId;
                string sMaskVersionNameDev = devDescriptor.MaskVersion.Name;
                this.LogDebugMsg("Mask version id   (Device): {0}", sMaskVersionIdDev);
                this.LogDebugMsg("Mask version name (Device): {0}", sMaskVersionNameDev);

                this.LogDebugMsg("Check mask version...");
                // Plain string equality on the ids, so it is ordinal and case-sensitive. The names
                // are only logged.
                if (sMaskVersionIdDB == sMaskVersionIdDev)
                {
                    fRet = true;
                }
                else
                {
                    LogErrorMsg("Invalid mask version id: Database [{0}], Device [{1}]", sMaskVersionIdDB, sMaskVersionIdDev);
                }

                string sEqualOrNotEqual = fRet ? String.Empty : "NOT ";
                this.LogDebugMsg("Mask version id (Device) is {0}equal to the mask version id (DB)", sEqualOrNotEqual);
            }
            catch (Exception exc)
            {
                string sErrorMessage = "Error retrieving mask version: {0}";
                LogErrorMsg(sErrorMessage, exc.Message);
            }
            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);

            return fRet;
        }

        //===================================================================
        /// This method checks the manufacturer Id of the device application
        //===================================================================
        private bool CheckManufacturerId(IDeviceManagement _devMgmnt)
        {
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            // init return value
            bool fRet = false;

            ushort? wManufacturerIdDB = CSDevice.GetManufacturerIdFromProductDataBaseOfDevice(m_device);
            ushort wManufacturerIdDB2 = wManufacturerIdDB.HasValue ? (ushort)wManufacturerIdDB : (ushort)0;

            this.LogDebugMsg("Manufacturer id (DB)    : {0}", wManufacturerIdDB2);

            this.LogDebugMsg("Read property 'manufacturer id' from device...");
            ushort wManufacturerIdDev = CSPropertyAccessDevice.ReadPropertyManufacturerId(_devMgmnt);
            this.LogDebugMsg("Manufacturer id (Device): {0}", wManufacturerIdDev);

            this.LogDebugMsg("Check manufacturer id...");
            if (wManufacturerIdDB2 == wManufacturerIdDev)
            {
                fRet = true;
            }
            else
            {
                LogErrorMsg("Invalid manufacturer id: Database [{0}], Device [{1}]", wManufacturerIdDB2, wManufacturerIdDev);
            }

            string sEqualOrNotEqual = fRet ? String.Empty : "NOT ";
            this.LogDebugMsg("Manufacturer id (Device) is {0}equal to the manufacturer id (DB)", sEqualOrNotEqual);

            m_log.Debug("Function '{0}.{1}(...)' End; Return value: {2}", GetType().Name, new StackFrame().GetMethod().Name, fRet);

            return fRet;
        }

        // This method will create and insert a two-way connection
        private IDeviceManagement CreateDeviceManagement(IDevice _device)
        {
            IDeviceManagement devMgmnt = this.m_project.Root.CreateDeviceManagement(_device, false);
            this.CheckDeviceManagement(devMgmnt);
            this.LogDebugMsg("Start communication");

            return devMgmnt; // at this point the created device management must get connected by calling the 'Connect'-function at the caller side
        }

        /// <summary>
        /// Returns at once when already disposed, so repeated calls do nothing. Managed cleanup
        /// detaches this object's handlers first and only then disposes the gateway instance.
        /// Unmanaged cleanup is left to the base class.
        /// </summary>
        protected override void Dispose(bool _fDisposing)
        {
            if (Disposed) return;

            if (_fDisposing)
            {
                UnregisterEventHandlerOfGatewayFunctions(m_gatewayFunctions);
                DisposeGatewayFunctions();
            }

            base.Dispose(_fDisposing);
        }
                        
        private void DisposeGatewayFunctions()
        {
            if (this.m_gatewayFunctions != null)
            {
                this.m_gatewayFunctions.Dispose();
            }
        }

        /// <summary>
        /// Wraps the new and old state into event args and raises through the overload below. That
        /// overload uses a null-conditional invoke, so with no subscribers nothing happens.
        /// </summary>
        protected void FireEventConnectionStateChanged(EnumConnectionState _eConnectionStateNew, EnumConnectionState _eConnectionStateOld)
        {
            ConnectionStateChangedEventArgs e = new ConnectionStateChangedEventArgs(_eConnectionStateNew, _eConnectionStateOld);
            this.FireEventConnectionStateChanged(e);
        }

        protected void FireEventConnectionStateChanged(ConnectionStateChangedEventArgs _eventArgs)
        {
            ConnectionStateChanged?.Invoke(this, _eventArgs);
        }

        /// <summary>
        /// Returns false for a null wrapper or for a wrapper whose Device is null, logging which
        /// case occurred. It never throws; callers turn false into an exception.
        /// </summary>
        private bool IsValidCSDevice(ICSDevice _csDevice)
        {
            bool fRet = true;

            if (_csDevice == null)
            {
                string strError = String.Format("Function '{0}.{1}(...)' Invalid device instance; _csDevice == null",
                    GetType().Name, new StackFrame().GetMethod().Name);
                LogErrorMsg(strError);
                fRet = false;
            }
            else
            {
                fRet = this.IsValidDevice(_csDevice.Device);
            }

            return fRet;
        }

        /// <summary>
        /// Logs and returns false only for a null device. Nothing else about the device is
        /// examined.
        /// </summary>
        private bool IsValidDevice(IDevice _device)
        {
            bool fRet = true;

            if (_device == null)
            {
                string strError = String.Format("Function '{0}.{1}(...)' Invalid device instance; _device == null",
                    GetType().Name, new StackFrame().GetMethod().Name);
                LogErrorMsg(strError);
                fRet = false;
            }

            return fRet;
        }

        /// <summary>
        /// Like the other validators, it only logs and returns. UpdateObjectInfoOfDevice and
        /// CheckDeviceProperties turn a false result into ArgumentNullException.
        /// </summary>
        public bool IsValidDeviceManagement(IDeviceManagement _devMgmnt)
        {
            bool fRet = true;

            if (_devMgmnt == null)
            {
                string strError = String.Format("Function '{0}.{1}(...)' Invalid device management instance; _devMgmnt == null",
                    GetType().Name, new StackFrame().GetMethod().Name);
                LogErrorMsg(strError);
                fRet = false;
            }

            return fRet;
        }

        /// <summary>
        /// Logs at info level when the application supports extended memory services and at warning
        /// level when it does not. The result never feeds into any check's return value.
        /// </summary>
        private void LogDoesDeviceSupportExtendedMemoryServices()
        {
            string strWarning;

            //DB-parameter "SupportsExtendedMemoryServices" is always false! Therefore has to check the AP-XML
            if (CSDevice.DoesDeviceSupportExtendedMemoryServices(m_device))
            {
                strWarning = "Application supports ExtendedMemoryServices";
                LogInfoMsg(strWarning);
            }
            else
            {
                strWarning = "Application does NOT support ExtendedMemoryServices";
                LogWarningMsg(strWarning);
            }
        }

        /// <summary>
        /// Removing the handlers before adding them keeps a repeated registration from subscribing
        /// twice, since removing a handler that is not attached has no effect. A null instance is
        /// ignored.
        /// </summary>
        private void RegisterEventHandlerOfGatewayFunctions(IGatewayFunctions _gatewayFunctions)
        {
            if (_gatewayFunctions == null)
                return;

            UnregisterEventHandlerOfGatewayFunctions(_gatewayFunctions);

            _gatewayFunctions.UpdateConnectionState += OnGatewayFunctions_UpdateConnectionState;
            _gatewayFunctions.DebugMessageEvent += OnDebugMessageEvent;
        }

        private void UnregisterEventHandlerOfGatewayFunctions(IGatewayFunctions _gatewayFunctions)
        {
            if (_gatewayFunctions == null)
                return;

            _gatewayFunctions.UpdateConnectionState -= OnGatewayFunctions_UpdateConnectionState;
            _gatewayFunctions.DebugMessageEvent -= OnDebugMessageEvent;
        }

        /// <summary>
        /// Maps the gateway's pending flag and error to a state through GetConnectionState. The
        /// state is stored and the event raised only when the state differs from the current one.
        /// Example: two consecutive pending updates raise the event once, for the first.
        /// </summary>
        private void OnGatewayFunctions_UpdateConnectionState(object sender, UpdateConnectionStateEventArgs e)
        {
            EnumConnectionState eConnectionStateNew = GetConnectionState(e.IsPending, e.Error);
            EnumConnectionState eConnectionStateOld = m_eConnectionState;

            if (eConnectionStateNew != eConnectionStateOld)
            {
                m_eConnectionState = eConnectionStateNew;
                FireEventConnectionStateChanged(eConnectionStateNew, eConnectionStateOld);
            }
        }

        /// <summary>
        /// Reads CancellationPending before reporting, then reports with percentage -1 and the
        /// state plus both counts as user state. The return value lets callers see a pending
        /// cancel. A null worker reports nothing and returns false. ReportProgress throws
        /// InvalidOperationException if the worker was not set up with WorkerReportsProgress.
        /// </summary>
        private static bool ReportProgressForGateway(BackgroundWorker _worker, EnumSearchDaliEvgsState _eState,
            int _nNumberOfAllDevices, int _nNumberOfNewDevices)
        {
            bool fRet = false;

            if (_worker != null)
            {
                fRet = _worker.CancellationPending;

                var eventArgs = new LoadDaliDevicesFromGatewayProgressEventArgs(_eState, _nNumberOfAllDevices, _nNumberOfNewDevices);
                _worker.ReportProgress(-1, eventArgs);
            }

            return fRet;
        }

        /// <summary>
        /// Same pattern for commissioning steps. The byte carries a short address or the broadcast
        /// value, and is 0 for steps that pass none.
        /// </summary>
        private static bool ReportProgressForGateway(BackgroundWorker _worker, EnumCommissionDaliEvgsState _eState,
            byte _bEvgNumber = 0)
        {
            bool fRet = false;

            if (_worker != null)
            {
                fRet = _worker.CancellationPending;

                var eventArgs = new CommissionDaliDevicesProgressEventArgs(_eState, _bEvgNumber);
                _worker.ReportProgress(-1, eventArgs);
            }

            return fRet;
        }

        /// <summary>
        /// Starts the gateway's search on the system's interface object, then polls its status
        /// every two seconds for as long as the gateway reports Busy. Counts and state are taken
        /// only from responses flagged valid, so an invalid reply keeps the previous values. A
        /// final state of Complete returns the counts, and Error throws
        /// GatewayFunctionReportsErrorException. When cancellation was already pending, or when the
        /// loop ends in any other state, the result is null, which DoSearchForDaliDevices treats as
        /// a failed search.
        /// </summary>
        private CSCountOfDaliDevices SearchDaliEvgs(BackgroundWorker _worker,
            IDeviceManagement devMgmnt, EnumDaliSystem _eDaliSystem, bool _fCompatibilityMode, bool _fPartialCommissioning, bool _fAdaptionBrightness)
        {
            // Checked only on entry. Once the search has started, the loop ignores cancellation
            // and runs until the gateway leaves Busy or the repeat limit is passed.
            if (_worker.CancellationPending) return null;

            string sFormat = GetFormatStringWithDaliSystemPrefix("Search for DALI EVGs", _eDaliSystem);
            LogInfoMsg(sFormat);

            EnumIntObjectDaliSystem eDaliSystemInstance = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(_eDaliSystem);

            CSInterfaceObjectDaliSystem.StartSearchDaliEvgs(devMgmnt, eDaliSystemInstance,
                _fCompatibilityMode, _fPartialCommissioning, _fAdaptionBrightness);

            // Starts as Unknown. If the first response is invalid, the state stays Unknown, the
            // loop ends after a single poll and the method returns null.
            EnumFunctionState eState = EnumFunctionState.Unknown;
            SearchDaliEvgsData sdResponse;
            SearchDaliEvgsData sdResponsePrevious = null;
            int nNumberOfAllDevices = 0;
            int nNumberOfNewDevices = 0;
            int nMaxNumberOfSameDataPackagesReceived = nMAX_NUMBER_OF_SAME_DATA_PACKAGES_SEARCH_EVGS;
            int nNumberOfSameDataPackagesReceived = 0;
            int nResponseCount = 1;

            do
            {
                Thread.Sleep(nPOLLING_INTERVAL_SEARCH_EVGS_IN_MS);

                sdResponse = CSInterfaceObjectDaliSystem.ReadSearchDaliEvgsData(devMgmnt, eDaliSystemInstance);

                // Logs the first four raw bytes with a three-digit response counter, so the first
                // poll shows " - [001] Response: ...". RawData must hold at least four bytes.
                string strResponse = String.Format(" - [{0:000}] Response: {1} {2} {3} {4}", nResponseCount,
                    sdResponse.RawData[0], sdResponse.RawData[1], sdResponse.RawData[2], sdResponse.RawData[3]);
                LogDebugMsg(sFormat + strResponse);

                if (sdResponse.IsValid)
                {
                    nNumberOfAllDevices = sdResponse.CountFoundDevices;
                    nNumberOfNewDevices = sdResponse.CountFoundNewDevices;
                    eState = sdResponse.FunctionState;
                }

                ReportProgressForGateway(_worker, EnumSearchDaliEvgsState.SearchDaliEvgs, nNumberOfAllDevices, nNumberOfNewDevices);

                // A response that differs from the previous one resets the repeat counter, and an
                // identical one increments it. Example: after a change, three more identical
                // responses leave the counter at 3.
                if (sdResponse != sdResponsePrevious)
                {
                    nNumberOfSameDataPackagesReceived = 0;
                }
                else
                {
                    nNumberOfSameDataPackagesReceived++;
                }
                sdResponsePrevious = sdResponse;
                ++nResponseCount;
            } while ((eState == EnumFunctionState.Busy) && (nNumberOfSameDataPackagesReceived <= nMaxNumberOfSameDataPackagesReceived));

            // too many same search results
            if (nNumberOfSameDataPackagesReceived >= nMaxNumberOfSameDataPackagesReceived)
            {
                sFormat += String.Format(" - Operation candled. To many same data packages received [{0}].", nMaxNumberOfSameDataPackagesReceived);
                LogWarningMsg(sFormat);
                throw new OperationCanceledException(sFormat);
            }

            CSCountOfDaliDevices countOfDaliDevices = null;

            // have found all DALI devices
            if (eState == EnumFunctionState.Complete)
            {
                // Built only on Complete, from the counts of the last valid response.
                countOfDaliDevices = new CSCountOfDaliDevices(nNumberOfAllDevices, nNumberOfNewDevices);

                sFormat = GetFormatStringWithDaliSystemPrefix(" - EVGs found    : {0}", _eDaliSystem);
                LogDebugMsg(sFormat, countOfDaliDevices.AllDevices);

                sFormat = GetFormatStringWithDaliSystemPrefix(" - New EVGs found: {0}", _eDaliSystem);
                LogDebugMsg(sFormat, countOfDaliDevices.NewDevices);
            }
            else if (eState == EnumFunctionState.Error)
            {
                sFormat = GetFormatStringWithDaliSystemPrefix(" - Error occurred while searching for DALI EVGs", _eDaliSystem);
                LogErrorMsg(sFormat);

                // The function type and id, cast to int, name the failing gateway function in the
                // thrown exception.
                int nFunctionType = (int)EnumGatewayFunctionType.DaliSystemDaliCommissioning;
                int nFunctionId = (int)EnumDaliSystemFunctionIdDaliCommissioning.SearchDaliRealDevices;
                throw new GatewayFunctionReportsErrorException(nFunctionType, nFunctionId, sFormat);
            }

            return countOfDaliDevices;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Any exception from Connect is logged along with the standard no-response message and
        /// rethrown as NoResponseReceivedException wrapping it. GetConnectionState maps that
        /// exception to ConnectionErrorNoResponseReceived.
        /// </summary>
        public void TryConnect(IDeviceManagement _devMgmnt)
        {
            try
            {
                LogDebugMsg("Try to connect");
                _devMgmnt.Connect();
            }
            catch (Exception exc)
            {
                LogErrorMsg(exc.Message);
                LogErrorMsg(NoResponseReceivedException.GetMessage());
                throw new NoResponseReceivedException(exc);
            }
        }

        /// <summary>
        /// Connects and then verifies the hardware type with throwing enabled. Callers get
        /// NoResponseReceivedException when the connect fails and InvalidHardwareTypeException on a
        /// mismatch. Mask version and manufacturer id are not checked here.
        /// </summary>
        public void TryConnectAndCheckDevice(IDeviceManagement _devMgmnt)
        {
            TryConnect(_devMgmnt);
            bool fErrorIfDifferent = true;
            CheckHardwareType(_devMgmnt, fErrorIfDifferent);
        }

        // This method checks following device properties:
        // mask version, manufacturer id, hardware type (verification fixed yes)
        public bool CheckDeviceProperties(IDeviceManagement _devMgmnt)
        {
            return CheckDeviceProperties(_devMgmnt, _fVerifyHardwareType: true);
        }

        // This method checks following device properties:
        // mask version, manufacturer id, hardware type (verification optional)
        public bool CheckDeviceProperties(IDeviceManagement _devMgmnt, bool _fVerifyHardwareType)
        {
            var dev = this.m_device;

            if (IsValidDevice(dev) == false)
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "device"));

            if (IsValidDeviceManagement(_devMgmnt) == false)
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));

            LogDoesDeviceSupportExtendedMemoryServices();

            // Check device properties
            string strName = CSDevice.CreateNameFromDevice(dev);
            bool fRet = this.CheckDeviceProperties(_devMgmnt, strName);

            // Check hardware type - always with start of communication
            bool fHardwareTypeValid = this.CheckHardwareType(_devMgmnt);

            // Handle and log result of device properties
            if (fRet && _fVerifyHardwareType)
            {
                if(fHardwareTypeValid == false)
                {
                    fRet = false;
                    LogErrorMsg("Device property not valid - device {0} - {1}", strName, "Invalid hardware type");
                }
            }
            else if ((fRet == true) && (_fVerifyHardwareType == false) && (fHardwareTypeValid == false))
            {
                LogWarningMsg("Device property not valid - device {0} - {1}", strName, "Invalid hardware type ignored");
            }

            return fRet;
        }

        /// This method performs the following checks:
        /// 1. Check that the individual address of the device is valid
        /// 2. Check the reachability of the device: Is a management connection possible?
        public bool CheckDeviceReachability()
        {
            bool fRet = false;
            var dev = this.m_device;
            string strName = CSDevice.CreateNameFromDevice(dev);

            if (CheckIndividualAddressOfDevice(dev))// check individual address of selected device
            {
                // create temporary device management
                using (IDeviceManagement tempDevMgmnt = m_project.Root.CreateDeviceManagement(dev, false))
                {
                    try
                    {
                        LogDebugMsg("Start communication");
                        LogDebugMsg("Try to connect");
                        tempDevMgmnt.Connect();
                        fRet = true;
                    }
                    catch (Exception exc)
                    {
                        LogErrorMsg("Check connection finish - device {0} - error -{1}", strName, exc.Message);
                        var sMethodName = new StackFrame().GetMethod().Name;
                        LogDebugMsg("Exception occurred in {0}: {1}", sMethodName, exc.Message);
                        fRet = false;
                    }
                    finally
                    {
                        if (tempDevMgmnt != null)
                        {
                            tempDevMgmnt.Disconnect(); // disconnect closes only the transport layer 
                            LogDebugMsg("Disconnect");
                        }
                    }
                }
                LogDebugMsg("Stop communication" + Environment.NewLine);
            }
            else
            {
                LogErrorMsg("Check individual address - device {0}", strName);
            }

            return fRet;
        }

        /// This method will create a new management connection (device management) 
        /// 
        /// ATTENTION: The generated device management must be activated first. This is done by calling the 'Connect'-function! 
        public IDeviceManagement CreateDeviceManagement()
        {
            return this.CreateDeviceManagement(this.m_device);
        }

        /// This method start commissioning for all DALI devices, which are currently within the found DALI devices list
        public bool DoCommissionDaliDevicesInGateway(BackgroundWorker _worker,
            DoWorkEventArgs _eventArgs)
        {
            if (_worker == null) return false;
            if (_worker.CancellationPending) return false;
            if (_eventArgs == null) return false;

            CommissionDaliDevicesWorkerArgs workerArgs = _eventArgs.Argument as CommissionDaliDevicesWorkerArgs;
            
            IDevice dev = workerArgs.Device;
            EnumDaliSystem eDaliSystem = workerArgs.DaliSystem;
            bool fCompatibilityMode = workerArgs.CompatibilityMode;
            bool fPartialCommissioning = workerArgs.PartialCommissioning;

            IDaliAssignmentManager daliAssignmentManager = workerArgs.DaliAssignmentManager;
            IDaliRealDeviceManager daliRealDeviceManager = daliAssignmentManager.RealDeviceManager;

            bool fResult = true;
            string strError = String.Empty;

            // for performance measurements
            string sDaliSystemPrefix = GetDaliSystemPrefix(eDaliSystem);
            // Stay at DateTime.MinValue for any step that was skipped.
            DateTime dtCommissioningBegin = DateTime.MinValue;
            DateTime dtCommissioningEnd = DateTime.MinValue;
            DateTime dtWriteDeviceTypes = DateTime.MinValue;
            DateTime dtWriteSubInfos = DateTime.MinValue;
            DateTime dtWriteLongAddresses = DateTime.MinValue;

            strError = String.Format(sDaliSystemPrefix + "Commissioning of DALI devices for {0} {1}", dev.IndividualAddressString, dev.Name);
            LogInfoMsg(strError);

            try
            {
                using (IDeviceManagement devMgmnt = this.m_project.Root.CreateDeviceManagement(dev, false))
                {
                    CheckDeviceManagement(devMgmnt);

                    try
                    {
                        LogDebugMsg(sDaliSystemPrefix + "Start communication");
                        dtCommissioningBegin = DateTime.Now;
                        // Verify reachability of device
                        TryConnectAndCheckDevice(devMgmnt);
                        // Show debug information
                        ShowDebugMsgDeviceManagementInfo(devMgmnt);

                        // remember if lock has been got with success
                        bool fLockHasBeenGot = false;

                        try
                        {
                            LogInfoMsg(sDaliSystemPrefix + "Commissioning of DALI devices...");

                            // fill found real devcies lists and dictionaries together for any of "search devices function caller"
                            var dicDaliDeviceTypesWithLongAddress = new Dictionary<int, List<EnumDaliDeviceType>>();
                            var dicSubInfosOfDaliDeviceTypesWithLongAddress = new Dictionary<int, List<SubInformationOfDaliDeviceType>>();
                            var dicLongAddressesWithEvgNumber = new Dictionary<int, uint>();
                            // The manager fills the three freshly created dictionaries. They are
                            // passed by ref, so it may also replace them.
                            daliRealDeviceManager.FillFoundRealDevicesLists(
                                ref dicDaliDeviceTypesWithLongAddress,
                                ref dicSubInfosOfDaliDeviceTypesWithLongAddress,
                                ref dicLongAddressesWithEvgNumber);

                            // check availability
                            if (this.GatewayFunctions.GetDaliSystem(eDaliSystem).IsIdle(devMgmnt) == false)
                            {
                                throw new InvalidOperationException(String.Format("Incorrect function call. [DALI system {0} is not idle]", (int)eDaliSystem));
                            }

                            // request lock
                            fLockHasBeenGot = this.GatewayFunctions.GetDaliSystem(eDaliSystem).RequestLock(devMgmnt);

                            if (fLockHasBeenGot == false)
                            {
                                throw new InvalidOperationException(String.Format("Incorrect function call. [Couldn't get lock for DALI system {0}]", (int)eDaliSystem));
                            }

                            // commissioning of DALI EVGs
                            ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.CommissionDaliEvgs);

                            // write device types
                            if (!_worker.CancellationPending)
                            {
                                ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.WriteDaliDeviceTypes);

                                dtWriteDeviceTypes = DateTime.Now;
                                this.GatewayFunctions.GetDaliSystem(eDaliSystem).
                                    SetDeviceTypesOfDaliDevices(devMgmnt, dicDaliDeviceTypesWithLongAddress);
                            }

                            // write sub infos
                            if (!_worker.CancellationPending)
                            {
                                ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.WriteSubInfoOfDaliDeviceTypes);

                                dtWriteSubInfos = DateTime.Now;
                                this.GatewayFunctions.GetDaliSystem(eDaliSystem).
                                    SetDeviceSubInfoOfDaliDevices(devMgmnt, dicSubInfosOfDaliDeviceTypesWithLongAddress);
                            }

                            // write long addresses
                            if (!_worker.CancellationPending)
                            {
                                ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.WriteDaliLongAddresses);

                                dtWriteLongAddresses = DateTime.Now;
                                this.GatewayFunctions.GetDaliSystem(eDaliSystem).
                                    SetLongAdressesOfDaliDevices(devMgmnt, dicLongAddressesWithEvgNumber);
                            }

                            // Update EVG short address assignments
                            if (!_worker.CancellationPending)
                            {
                                // In compatibility or partial mode, each real device flagged as
                                // requiring commissioning is updated by its own short address.
                                // Otherwise a single call with the all-EVGs broadcast value covers
                                // the whole bus.
                                if (fCompatibilityMode || fPartialCommissioning)
                                {
                                    foreach (var daliDevice in daliRealDeviceManager.GetEnumerableOfDaliRealDevices())
                                    {
                                        byte shortAddress = daliDevice.GetShortAddressForAssignment();
                                        if (daliDevice.CommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioningRequired)
                                        {
                                            ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.UpdateEvgShortAddressAssignments, shortAddress);

                                            EnumFunctionState eState = this.GatewayFunctions.
                                                GetDaliSystem(eDaliSystem).UpdateEvgShortAddressAssigments(devMgmnt, shortAddress, fCompatibilityMode);
                                            // A result other than Complete counts as an error only
                                            // while no cancellation is pending. The loop itself
                                            // does not stop on a cancel and goes on to the
                                            // remaining devices.
                                            if ((_worker.CancellationPending == false) && (eState != EnumFunctionState.Complete))
                                            {
                                                throw new InvalidOperationException(String.Format(
                                                    "Incorrect function call. [Couldn't update EVG short address assignments for DALI system {0}]",
                                                    (int)eDaliSystem));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // broadcast
                                    byte bBroadcast = DaliConst.bALL_EVGS;
                                    ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.UpdateEvgShortAddressAssignments, bBroadcast);

                                    EnumFunctionState eState = this.GatewayFunctions.
                                        GetDaliSystem(eDaliSystem).UpdateEvgShortAddressAssigments(devMgmnt, bBroadcast, fCompatibilityMode);
                                    if ((_worker.CancellationPending == false) && (eState != EnumFunctionState.Complete))
                                    {
                                        throw new InvalidOperationException(String.Format(
                                            "Incorrect function call. [Couldn't update EVG short address assignments for DALI system {0}]",
                                            (int)eDaliSystem));
                                    }
                                }
                            }

                            dtCommissioningEnd = DateTime.Now;
                            ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.DaliEvgsCompleted);

                            strError = String.Format(sDaliSystemPrefix + "Result of DALI commissioning for {0} {1}.", dev.IndividualAddressString, dev.Name);
                            LogInfoMsg(strError);

                            // Read once more after the last step. A cancel that came during the
                            // final step is reported as cancelled even though the step finished.
                            if (!_worker.CancellationPending)
                            {
                                strError = String.Format(sDaliSystemPrefix + "DALI commissioning for {0} {1} completed", dev.IndividualAddressString, dev.Name);
                                LogInfoMsg(strError);
                            }
                            else
                            {
                                _eventArgs.Cancel = true;
                                strError = String.Format(sDaliSystemPrefix + "DALI commissioning for {0} {1} candled", dev.IndividualAddressString, dev.Name);
                                LogInfoMsg(strError);
                                fResult = false;
                            }
                        }
                        catch (Exception exc)
                        {
                            throw new GatewayFunctionException(exc);
                        }
                        finally
                        {
                            // release lock only if it has been got with success
                            if (fLockHasBeenGot)
                            {
                                try
                                {
                                    this.GatewayFunctions.GetDaliSystem(eDaliSystem).ReleaseLock(devMgmnt);
                                }
                                catch (Exception exc)
                                {
                                    throw new GatewayFunctionException(exc);
                                }
                            }
                        }
                    }
                    catch (GatewayFunctionException exc)
                    {
                        LogErrorMsg(sDaliSystemPrefix + "DALI commissioning for {0} {1} failed: {2}", dev.IndividualAddressString, dev.Name, exc.Message);
                        throw exc;
                    }
                    catch (Exception exc)
                    {
                        LogErrorMsg(sDaliSystemPrefix + "Connecting DALI gateway {0} {1} Error: {2}", dev.IndividualAddressString, dev.Name, exc.Message);
                        throw exc;
                    }
                    finally
                    {
                        // Runs before the using block disposes the device management, on success
                        // and on every exception.
                        if (devMgmnt != null)
                        {
                            devMgmnt.Disconnect(); // disconnect closes only the transport layer (thus also frees the bus connection for the FirmwareLoader)
                            LogDebugMsg(sDaliSystemPrefix + "Disconnect");
                        }
                    }
                }
                LogDebugMsg(sDaliSystemPrefix + "Stop communication" + Environment.NewLine);
            }
            catch (Exception exc)
            {
                LogErrorMsg(sDaliSystemPrefix + "Exception occurred in {0}: {1}", "IDeviceManagement", exc.Message);
                throw exc;
            }

            CalculateAndShowPerformanceInfoCommissioning(eDaliSystem, dtCommissioningBegin, dtWriteDeviceTypes,
                dtWriteSubInfos, dtWriteLongAddresses, dtCommissioningEnd);

            return fResult;
        }

        /// This method start commissioning for all DALI groups, which are currently within the found DALI devices and groups list
        public bool DoCommissionDaliGroupsInGateway(BackgroundWorker _worker,
            DoWorkEventArgs _eventArgs)
        {
            if (_worker == null) return false;
            if (_worker.CancellationPending) return false;
            if (_eventArgs == null) return false;
            
            CommissionDaliDevicesWorkerArgs workerArgs = _eventArgs.Argument as CommissionDaliDevicesWorkerArgs;
            
            IDevice dev = workerArgs.Device;
            IDatabaseManager databaseManager = workerArgs.DatabaseManager;
            EnumDaliSystem eDaliSystem = workerArgs.DaliSystem;
            bool fCompatibilityMode = workerArgs.CompatibilityMode;
            bool fPartialCommissioning = workerArgs.PartialCommissioning;

            IDaliAssignmentManager daliAssignmentManager = workerArgs.DaliAssignmentManager;
            IDaliRealDeviceManager daliRealDeviceManager = daliAssignmentManager.RealDeviceManager;
            IDaliVirtualDeviceManager daliVirtualDeviceManager = daliAssignmentManager.VirtualDeviceManager;
            
            bool fResult = true;
            string strError = String.Empty;

            // for performence measurements
            string sDaliSystemPrefix = GetDaliSystemPrefix(eDaliSystem);
            DateTime dtCommissioningBegin = DateTime.MinValue;
            DateTime dtCommissioningEnd = DateTime.MinValue;
            DateTime dtWriteGroupAssignments = DateTime.MinValue;

            strError = String.Format(sDaliSystemPrefix + "Commissioning of DALI groups for {0} {1}", dev.IndividualAddressString, dev.Name);
            LogInfoMsg(strError);

            try
            {
                using (IDeviceManagement devMgmnt = this.m_project.Root.CreateDeviceManagement(dev, false))
                {
                    CheckDeviceManagement(devMgmnt);

                    try
                    {
                        LogDebugMsg(sDaliSystemPrefix + "Start communication");
                        dtCommissioningBegin = DateTime.Now;
                        // Verify reachability of device
                        TryConnectAndCheckDevice(devMgmnt);
                        // Show debug information
                        ShowDebugMsgDeviceManagementInfo(devMgmnt);
                        
                        // remember if lock has been got with success
                        bool fLockHasBeenGot = false;

                        try
                        {
                            LogInfoMsg(sDaliSystemPrefix + "Commissioning of DALI groups...");
                           
                            // fill found group assignment tables and groups lists together for any of "search groups function caller"
                            var liGroupAssignmentTables = new List<GroupAssignmentTable>();
                            // Fills the fresh list by ref. The database list is read separately,
                            // so SetGroupAssignments receives both the new and the stored tables.
                            daliVirtualDeviceManager.FillGroupAssigmentsList(ref liGroupAssignmentTables);

                            // get group assignment tables from database
                            List<GroupAssignmentTable> liDatabaseGroupAssignmentTables =
                                databaseManager.DeviceParameters.GetDaliSystem(eDaliSystem).DaliCommissioning.Groups.GroupAssignments;

                            // check availability
                            if (this.GatewayFunctions.GetDaliSystem(eDaliSystem).IsIdle(devMgmnt) == false)
                            {
                                throw new InvalidOperationException(String.Format("Incorrect function call. [DALI system {0} is not idle]", (int)eDaliSystem));
                            }

                            // request lock
                            fLockHasBeenGot = this.GatewayFunctions.GetDaliSystem(eDaliSystem).RequestLock(devMgmnt);

                            if (fLockHasBeenGot == false)
                            {
                                throw new InvalidOperationException(String.Format("Incorrect function call. [Couldn't get lock for DALI system {0}]", (int)eDaliSystem));
                            }

                            // commissioning of DALI EVGs
                            ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.CommissionDaliEvgs);

                            // write group assignments
                            if (!_worker.CancellationPending)
                            {
                                ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.WriteGroupAssignmentTables);

                                dtWriteGroupAssignments = DateTime.Now;
                                this.GatewayFunctions.GetDaliSystem(eDaliSystem).
                                    SetGroupAssignments(devMgmnt, liGroupAssignmentTables, liDatabaseGroupAssignmentTables);
                            }

                            // Update EVG group assignments
                            if (!_worker.CancellationPending)
                            {
                                // Same choice as for short addresses: per device for compatibility
                                // or partial mode, otherwise one broadcast.
                                if (fCompatibilityMode || fPartialCommissioning)
                                {
                                    foreach (var daliDevice in daliRealDeviceManager.GetEnumerableOfDaliRealDevices())
                                    {
                                        byte shortAddress = daliDevice.GetShortAddressForAssignment();
                                        if (daliDevice.CommissioningState == EnumDaliDeviceCommissioningState.dcsCommissioningRequired)
                                        {
                                            ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.UpdateEvgGroupAssignments, shortAddress);

                                            EnumFunctionState eState = this.GatewayFunctions.
                                                GetDaliSystem(eDaliSystem).UpdateEvgGroupAssigments(devMgmnt, shortAddress);
                                            // As with short addresses, a result other than
                                            // Complete is tolerated once a cancel is pending, and
                                            // the loop continues.
                                            if ((_worker.CancellationPending == false) && (eState != EnumFunctionState.Complete))
                                            {
                                                throw new InvalidOperationException(String.Format(
                                                    "Incorrect function call. [Couldn't update EVG group assignments for DALI system {0}]",
                                                    (int)eDaliSystem));
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // broadcast
                                    byte bBroadcast = DaliConst.bALL_EVGS;
                                    ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.UpdateEvgGroupAssignments, bBroadcast);

                                    EnumFunctionState eState = this.GatewayFunctions.
                                        GetDaliSystem(eDaliSystem).UpdateEvgGroupAssigments(devMgmnt, bBroadcast);
                                    if ((_worker.CancellationPending == false) && (eState != EnumFunctionState.Complete))
                                    {
                                        throw new InvalidOperationException(String.Format(
                                            "Incorrect function call. [Couldn't update EVG group assignments for DALI system {0}]",
                                            (int)eDaliSystem));
                                    }
                                }
                            }

                            dtCommissioningEnd = DateTime.Now;
                            ReportProgressForGateway(_worker, EnumCommissionDaliEvgsState.DaliGroupsCompleted);

                            strError = String.Format(sDaliSystemPrefix + "Result of DALI commissioning for {0} {1}.", dev.IndividualAddressString, dev.Name);
                            LogInfoMsg(strError);

                            if (!_worker.CancellationPending)
                            {
                                strError = String.Format(sDaliSystemPrefix + "DALI commissioning for {0} {1} completed", dev.IndividualAddressString, dev.Name);
                                LogInfoMsg(strError);
                            }
                            else
                            {
                                _eventArgs.Cancel = true;
                                strError = String.Format(sDaliSystemPrefix + "DALI commissioning for {0} {1} candled", dev.IndividualAddressString, dev.Name);
                                LogInfoMsg(strError);
                                fResult = false;
                            }
                        }
                        catch (Exception exc)
                        {
                            throw new GatewayFunctionException(exc);
                        }
                        finally
                        {
                            // release lock only if it has been got with success
                            if (fLockHasBeenGot)
                            {
                                try
                                {
                                    this.GatewayFunctions.GetDaliSystem(eDaliSystem).ReleaseLock(devMgmnt);
                                }
                                catch (Exception exc)
                                {
                                    throw new GatewayFunctionException(exc);
                                }
                            }
                        }
                    }
                    catch (GatewayFunctionException exc)
                    {
                        LogErrorMsg(sDaliSystemPrefix + "DALI commissioning for {0} {1} failed: {2}", dev.IndividualAddressString, dev.Name, exc.Message);
                        throw exc;
                    }
                    catch (Exception exc)
                    {
                        LogErrorMsg(sDaliSystemPrefix + "Connecting DALI gateway {0} {1} Error: {2}", dev.IndividualAddressString, dev.Name, exc.Message);
                        throw exc;
                    }
                    finally
                    {
                        if (devMgmnt != null)
                        {
                            devMgmnt.Disconnect(); // disconnect closes only the transport layer (thus also frees the bus connection for the FirmwareLoader)
                            LogDebugMsg(sDaliSystemPrefix + "Disconnect");
                        }
                    }
                }
                LogDebugMsg(sDaliSystemPrefix + "Stop communication" + Environment.NewLine);
            }
            catch (Exception exc)
            {
                LogErrorMsg(sDaliSystemPrefix + "Exception occurred in {0}: {1}", "IDeviceManagement", exc.Message);
                throw exc;
            }


            CalculateAndShowPerformanceInfoCommissioningGroups(eDaliSystem, dtCommissioningBegin, dtWriteGroupAssignments, dtCommissioningEnd);

            return fResult;
        }

        //---------------------------------------------------------------
        /// This method searches for the DALI devices connected to the gateway
        public bool DoSearchForDaliDevices(BackgroundWorker _worker,
            DoWorkEventArgs _eventArgs, ref List<IDaliRealDevice> _liDaliDevices, ref CSCountOfDaliDevices _countedDevices)
        {
            if (_worker == null) return false;
            if (_worker.CancellationPending) return false;
            if (_eventArgs == null) return false;

            LoadDaliRealDevicesFromGatewayWorkerArgs workerArgs = _eventArgs.Argument as LoadDaliRealDevicesFromGatewayWorkerArgs;
            
            IDevice dev = workerArgs.Device;
            IDatabaseManager databaseManager = workerArgs.DatabaseManager;
            EnumDaliSystem eDaliSystem = workerArgs.DaliSystem;
            bool fCompatibilityMode = workerArgs.CompatibilityMode;
            bool fPartialCommissioning = workerArgs.PartialCommissioning;
            bool fAdaptionBrightness = workerArgs.AdaptionBrightness;
            
            if (CheckIndividualAddressOfDevice(dev) == false)
            {
                return false;
            }

            bool fResult = true;

            // for performance measurements
            DateTime dtSearchBegin = DateTime.MinValue;
            DateTime dtSearchSearching = DateTime.MinValue;
            DateTime dtSearchGetLongaddresses = DateTime.MinValue;
            DateTime dtSearchGetDeviceInfo = DateTime.MinValue;
            DateTime dtSearchGetSubInfo = DateTime.MinValue;
            DateTime dtSearchCreatingDevices = DateTime.MinValue;
            DateTime dtSearchEnd = DateTime.MinValue;
            EnumIntObjectDaliSystem eDaliSystemInstance = CSInterfaceObjectDaliSystem.GetIntObjectIdFromDaliSystemNo(eDaliSystem);

            string sDaliSystemPrefix = GetDaliSystemPrefix(eDaliSystem);
            string sFormat = sDaliSystemPrefix + String.Format("Search DALI devices for {0} {1}", dev.IndividualAddressString, dev.Name);
            LogInfoMsg(sFormat);

            try
            {
                using (IDeviceManagement devMgmnt = this.m_project.Root.CreateDeviceManagement(dev, false))
                {
                    CheckDeviceManagement(devMgmnt);

                    try
                    {
                        LogDebugMsg(sDaliSystemPrefix + "Start communication");
                        dtSearchBegin = DateTime.Now;
                        // Verify reachability of device
                        TryConnectAndCheckDevice(devMgmnt);
                        // Show debug information
                        ShowDebugMsgDeviceManagementInfo(devMgmnt);
                        // Check project device ids
                        LogDebugMsg(sDaliSystemPrefix + "Check project device ids...");
                        var uiPropertyProjectDeviceId = databaseManager.DeviceParameters.GetDaliSystem(eDaliSystem).ProjectDeviceId;
                        // Runs before the idle check and the lock and outside the wrapping try.
                        // Anything it throws is therefore logged as a connection error, and no
                        // lock is held at that point.
                        this.GatewayFunctions.GetDaliSystem(eDaliSystem).CheckProjectDeviceIds(devMgmnt, uiPropertyProjectDeviceId);

                        // remember if lock has been got with success
                        bool fLockHasBeenGot = false;

                        try
                        {
                            LogDebugMsg(sDaliSystemPrefix + "Search DALI devices...");

                            // check availability
                            if (this.GatewayFunctions.GetDaliSystem(eDaliSystem).IsIdle(devMgmnt) == false)
                            {
                                throw new InvalidOperationException(String.Format("Incorrect function call. [DALI system {0} is not idle]", (int)eDaliSystem));
                            }

                            // request lock
                            fLockHasBeenGot = this.GatewayFunctions.GetDaliSystem(eDaliSystem).RequestLock(devMgmnt);

                            if (fLockHasBeenGot == false)
                            {
                                throw new InvalidOperationException(String.Format("Incorrect function call. [Couldn't get lock for DALI system {0}]", (int)eDaliSystem));
                            }

                            // search for DALI devices
                            ReportProgressForGateway(_worker, EnumSearchDaliEvgsState.SearchDaliEvgs, _countedDevices.AllDevices, _countedDevices.NewDevices);

                            if (!_worker.CancellationPending)
                            {
                                dtSearchSearching = DateTime.Now;
                                int nNumberOfDevices = 0;
                                bool fError = false;

                                // Replaces the caller's counts. Null means cancellation was
                                // pending at the search start or the search ended in neither
                                // Complete nor Error. An Error state throws instead and reaches
                                // the wrapping catch.
                                _countedDevices = SearchDaliEvgs(_worker, devMgmnt, eDaliSystem, fCompatibilityMode, fPartialCommissioning, fAdaptionBrightness);
                                if (_countedDevices != null)
                                {
                                    nNumberOfDevices = _countedDevices.AllDevices;
                                }
                                else // candled or error during search
                                {
                                    fError = true;
                                }

                                // get addresses only from found devices (in functional mode also get from partly commissioned devices)
                                if (((nNumberOfDevices > 0) || fPartialCommissioning) && !fError)
                                {
                                    // for possible long addresses lists
                                    Dictionary<int, uint> dicLongAddressesWithEvgNumber = null;

                                    // for temporary complete sets of device infos
                                    Dictionary<int, List<EnumDaliDeviceType>> dicDaliDeviceTypesNumberEvgIndex = null;
                                    Dictionary<int, List<SubInformationOfDaliDeviceType>> dicSubInfosOfDaliDeviceTypesWithEvgNumber = null;

                                    // get long addresses
                                    ReportProgressForGateway(_worker, EnumSearchDaliEvgsState.ReadDaliLongAddresses, _countedDevices.AllDevices, _countedDevices.NewDevices);

                                    if (!_worker.CancellationPending && !fError)
                                    {
                                        dtSearchGetLongaddresses = DateTime.Now;

                                        LogDebugMsg(sDaliSystemPrefix + "Reading long addresses");
                                        dicLongAddressesWithEvgNumber = CSPropertyAccessDaliSystem.GetLongAdressesOfDaliDevices(
                                            this.m_log, devMgmnt, eDaliSystemInstance);
                                    }

                                    // get device types
                                    ReportProgressForGateway(_worker, EnumSearchDaliEvgsState.ReadDaliDeviceTypes, _countedDevices.AllDevices, _countedDevices.NewDevices);

                                    if (!_worker.CancellationPending && !fError)
                                    {
                                        dtSearchGetDeviceInfo = DateTime.Now;

                                        LogDebugMsg(sDaliSystemPrefix + "Reading device types");
                                        // Device types are read only for EVG numbers present in
                                        // the long-address map, and sub infos only for those
                                        // present in the device type map. Each read therefore
                                        // depends on the result of the one before.
                                        dicDaliDeviceTypesNumberEvgIndex = CSPropertyAccessDaliSystem.GetDeviceTypesOfDaliDevices(
                                            this.m_log, devMgmnt, eDaliSystemInstance, dicLongAddressesWithEvgNumber);
                                    }

                                    // get subinfos
                                    ReportProgressForGateway(_worker, EnumSearchDaliEvgsState.ReadSubInfoOfDaliDeviceTypes, _countedDevices.AllDevices, _countedDevices.NewDevices);

                                    if (!_worker.CancellationPending && !fError)
                                    {
                                        dtSearchGetSubInfo = DateTime.Now;

                                        LogDebugMsg(sDaliSystemPrefix + "Reading sub infos");
                                        dicSubInfosOfDaliDeviceTypesWithEvgNumber = CSPropertyAccessDaliSystem.GetDeviceSubInfoOfDaliDevices(
                                            this.m_log, devMgmnt, eDaliSystemInstance, dicDaliDeviceTypesNumberEvgIndex);
                                    }

                                    // create found devices
                                    ReportProgressForGateway(_worker, EnumSearchDaliEvgsState.CreateDaliRealDevices, _countedDevices.AllDevices, _countedDevices.NewDevices);

                                    // The cancellation flag never clears once set, so reaching
                                    // this step means all three reads above ran and none of the
                                    // dictionaries is null.
                                    if (!_worker.CancellationPending && !fError)
                                    {
                                        dtSearchCreatingDevices = DateTime.Now;

                                        foreach (var dicLongAddressesWithEvgNumberEntry in dicLongAddressesWithEvgNumber)
                                        {
                                            // get values
                                            int nEvgNumber = dicLongAddressesWithEvgNumberEntry.Key; // 1st value of the tuple is the key
                                            uint uiLongAddress = dicLongAddressesWithEvgNumberEntry.Value; // 2nd value of the tuple is the value

                                            // calculate short address
                                            byte bShortAddress = (byte)nEvgNumber;
                                            // commissioning state of found real devices is "dcsNotCommissioned"
                                            EnumDaliDeviceCommissioningState eComState = EnumDaliDeviceCommissioningState.dcsNotCommissioned;

                                            bool isValidEvgNumber = false;
                                            List<IDaliDeviceTypeAndSubInfo> liDaliDeviceTypesAndSubInfos = null;

                                            List<EnumDaliDeviceType> liDaliDeviceTypes;
                                            List<SubInformationOfDaliDeviceType> liSubInfosOfDaliDeviceTypes;

                                            // A device is created only when both a device type
                                            // list and a sub info list exist for the EVG number
                                            // and they combine into a non-null list. Other entries
                                            // are skipped without a log line and show up only in
                                            // the count warning below.
                                            if (dicDaliDeviceTypesNumberEvgIndex.TryGetValue(nEvgNumber, out liDaliDeviceTypes) &&
                                                dicSubInfosOfDaliDeviceTypesWithEvgNumber.TryGetValue(nEvgNumber, out liSubInfosOfDaliDeviceTypes))
                                            {
                                                liDaliDeviceTypesAndSubInfos = DaliRealDevice.CreateListDaliDeviceTypeAndSubInfos(liDaliDeviceTypes, liSubInfosOfDaliDeviceTypes);
                                                // check if any combination of device type and subinfo is not valid, the device cannot be mapped to any valid combination of device type and subinfo
                                                if (liDaliDeviceTypesAndSubInfos != null)
                                                {
                                                    isValidEvgNumber = true;
                                                }
                                            }

                                            // we can create a real DALI device
                                            if (isValidEvgNumber)
                                            {
                                                uint uiFoundRealDeviceNumber = uint.MaxValue; // is unknown at time of bus scaning; will be set later while commissioning or function test
                                                string strFoundRealDeviceName = String.Empty; // is unknown at time of bus scaning; will be set later while commissioning or function test
                                                string strFoundRealDeviceDescription = String.Empty; // is unknown at time of bus scaning; will be set later while commissioning or function test
                                                IDaliRealDevice daliFoundRealDevice = new DaliRealDevice(strFoundRealDeviceName,
                                                    uiFoundRealDeviceNumber, bShortAddress, uiLongAddress, eComState,
                                                    strFoundRealDeviceDescription, 0, liDaliDeviceTypesAndSubInfos);

                                                _liDaliDevices.Add(daliFoundRealDevice);

                                                // Short address is logged as two hex digits and long
                                                // address as six, e.g. SA 0x0C with LA 0x00ABCD.
                                                LogDebugMsg(sDaliSystemPrefix + "Real DALI device created - No.: -, Name: -, SA: 0x{0:X2}, LA: 0x{1:X6}",
                                                    daliFoundRealDevice.ShortAddress, daliFoundRealDevice.LongAddress);
                                            }
                                        }

                                        // if device list was filled correctly with DALI real devices, update the search devices dictionaries in the database
                                        CheckAndUpdateDataOfDeviceSearch(databaseManager,
                                                eDaliSystem, dicLongAddressesWithEvgNumber,
                                                dicDaliDeviceTypesNumberEvgIndex, dicSubInfosOfDaliDeviceTypesWithEvgNumber);

                                        // number of created devices should have the same value as the counted devices amount (at least in full commissioning)
                                        if (_liDaliDevices.Count != _countedDevices.AllDevices)
                                        {
                                            LogWarningMsg(sDaliSystemPrefix + "Invalid result of device search. Number of found devices != Number of valid long addresses! (Partial commissioning active: '{0}')",
                                                fPartialCommissioning.ToString());
                                        }
                                    }

                                    dtSearchEnd = DateTime.Now;
                                    ReportProgressForGateway(_worker, EnumSearchDaliEvgsState.Completed, _countedDevices.AllDevices, _countedDevices.NewDevices);
                                }

                                // fError is set only when SearchDaliEvgs returned null. That case
                                // also sets Cancel and returns false, but logs an error instead of
                                // a cancel.
                                if (!fError)
                                {
                                    sFormat = sDaliSystemPrefix + String.Format("Result of search for DALI devices for {0} {1}. Number of all devices: {2}; Number of new devices: {3}",
                                        dev.IndividualAddressString, dev.Name, _countedDevices.AllDevices, _countedDevices.NewDevices);
                                    LogInfoMsg(sFormat);

                                    if (!_worker.CancellationPending)
                                    {
                                        sFormat = sDaliSystemPrefix + String.Format("Search for DALI devices for {0} {1} completed", dev.IndividualAddressString, dev.Name);
                                        LogInfoMsg(sFormat);
                                    }
                                    else
                                    {
                                        _eventArgs.Cancel = true;
                                        sFormat = sDaliSystemPrefix + String.Format("Search for DALI devices for {0} {1} candled", dev.IndividualAddressString, dev.Name);
                                        LogInfoMsg(sFormat);
                                        fResult = false;
                                    }
                                }
                                else
                                {
                                    _eventArgs.Cancel = true;
                                    sFormat = "Error occurred while searching for DALI devices for {0} {1}";
                                    string sLogging = sDaliSystemPrefix + String.Format(sFormat, dev.IndividualAddressString, dev.Name);
                                    LogErrorMsg(sLogging);
                                    fResult = false;
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            throw new GatewayFunctionException(exc);
                        }
                        finally
                        {
                            // release lock only if it has been got with success
                            if (fLockHasBeenGot)
                            {
                                try
                                {
                                    this.GatewayFunctions.GetDaliSystem(eDaliSystem).ReleaseLock(devMgmnt);
                                }
                                catch (Exception exc)
                                {
                                    throw new GatewayFunctionException(exc);
                                }
                            }
                        }
                    }
                    catch (GatewayFunctionException exc)
                    {
                        LogErrorMsg(sDaliSystemPrefix + "Search DALI devices for {0} {1} failed: {2}", dev.IndividualAddressString, dev.Name, exc.Message);
                        throw exc;
                    }
                    catch (Exception exc)
                    {
                        LogErrorMsg(sDaliSystemPrefix + "Connecting DALI gateway {0} {1} Error: {2}", dev.IndividualAddressString, dev.Name, exc.Message);
                        throw exc;
                    }
                    finally
                    {
                        if (devMgmnt != null)
                        {
                            devMgmnt.Disconnect(); // disconnect closes only the transport layer (thus also frees the bus connection for the FirmwareLoader)
                            LogDebugMsg(sDaliSystemPrefix + "Disconnect");
                        }
                    }
                }
                LogDebugMsg(sDaliSystemPrefix + "Stop communication" + Environment.NewLine);
            }
            catch (Exception exc)
            {
                LogErrorMsg(sDaliSystemPrefix + "Exception occurred in {0}: {1}", "IDeviceManagement", exc.Message);
                throw exc;
            }

            CalculateAndShowPerformanceInfoDeviceSearch(eDaliSystem, dtSearchBegin, dtSearchSearching, dtSearchGetLongaddresses,
                dtSearchGetDeviceInfo, dtSearchGetSubInfo, dtSearchCreatingDevices, dtSearchEnd);

            return fResult;
        }

        // Returns whether the gateway has a second DALI system
        private bool HasSecondDaliSystem()
        {
            return this.m_fHasSecondDaliSystem;
        }

        // Sets the maximum usable APDU length of the application to the device management.
        // If this fails, the maximum APDU length of the connection is used and the error is returned.
        public bool SetMaxUsableApduLengthToDevice(IDeviceManagement _devMgmnt, int _nMaxUsableApduLengthApp, ref string _sError)
        {
            bool fResult = true;
            try
            {
                _devMgmnt.MaxUsedApduLength = _nMaxUsableApduLengthApp;
            }
            catch (Exception exc)
            {
                _devMgmnt.MaxUsedApduLength = _devMgmnt.MaxApduLength;
                _sError = exc.Message;
                fResult = false;
            }

            return fResult;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null wrapper, a null inner device or a null device
        /// management. The interface objects are rebuilt from scratch: the device object first,
        /// then DALI system 1 always, and system 2 only when the constructor flag was set. A read
        /// failure propagates and leaves only the objects appended before it.
        /// </summary>
        public void UpdateObjectInfoOfDevice(ICSDeviceDaliGateway _csDevice, IDeviceManagement _devMgmnt)
        {
            if (IsValidCSDevice(_csDevice) == false)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_csDevice"));
            }

            if (IsValidDeviceManagement(_devMgmnt) == false)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_devMgmnt"));
            }

            // Clear interface objects and fill with current values
            _csDevice.Info.ClearInterfaceObjects(); // Always clear before adding interface objects
            AddDeviceObjectInfoToDevice(_csDevice, _devMgmnt);
            AddDaliSystemObjectInfoToDevice(_csDevice, _devMgmnt, EnumDaliSystem.Dali1);
            if (HasSecondDaliSystem())
            {
                AddDaliSystemObjectInfoToDevice(_csDevice, _devMgmnt, EnumDaliSystem.Dali2);
            }
        }
        #endregion

        #region Static methods
        // check individual address
        public static bool CheckIndividualAddressOfDevice(IDevice _device)
        {
            bool fRet = false;

            if (_device.IndividualAddress.HasValue)
            {
                fRet = true;
            }

            return fRet;
        }

        /// <summary>
        /// An error takes precedence over pending, so a pending update that carries an error yields
        /// an error state. Known exception types get their own state and any other exception gives
        /// ConnectionError. With neither pending nor error, the result is NotConnected. The checks
        /// use is, so a subclass of a listed exception maps to the first listed base it matches.
        /// </summary>
        public static EnumConnectionState GetConnectionState(bool _fIsPending, Exception _exError)
        {
            var eConnectionState = EnumConnectionState.NotConnected;

            if ((_fIsPending == true) && (_exError == null))
            {
                eConnectionState = EnumConnectionState.ConnectionPending;
            }
            else if (_exError != null)
            {
                eConnectionState = EnumConnectionState.ConnectionError;

                if (_exError is InvalidIndividualAddressException)
                {
                    eConnectionState = EnumConnectionState.ConnectionErrorInvalidIndividualAddress;
                }
                else if (_exError is NoConnectionAvailableException)
                {
                    eConnectionState = EnumConnectionState.ConnectionErrorNoConnectionAvailable;
                }
                else if (_exError is NoResponseReceivedException)
                {
                    eConnectionState = EnumConnectionState.ConnectionErrorNoResponseReceived;
                }
                else if (_exError is InvalidHardwareTypeException)
                {
                    eConnectionState = EnumConnectionState.ConnectionErrorInvalidHardwareType;
                }
                else if (_exError is InvalidProjectDeviceIdException)
                {
                    eConnectionState = EnumConnectionState.ConnectionErrorInvalidProjectDeviceId;
                }
            }

            return eConnectionState;
        }

        /// <summary>
        /// Uses the enum's numeric value, so a value of 2 gives "DALI system 2&gt; ". The Do*
        /// operations prefix their log lines with it.
        /// </summary>
        private string GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
        {
            return String.Format("DALI system {0}> ", (int)_eDaliSystem);
        }

        /// <summary>
        /// Prepends the prefix to a format string, so placeholders in _sFormat still line up with
        /// the arguments passed to the log call.
        /// </summary>
        private string GetFormatStringWithDaliSystemPrefix(string _sFormat, EnumDaliSystem _eDaliSystem)
        {
            return GetDaliSystemPrefix(_eDaliSystem) + _sFormat;
        }
        #endregion

        #region ICanFireDebugMsgEvent implementation
        /// <summary>
        /// Null-conditional invoke, so with no subscribers the message is dropped.
        /// </summary>
        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            DebugMessageEvent?.Invoke(this, e);
        }
        #endregion

        #region Debug functions
        /// <summary>
        /// Each level helper writes to the logger at its own level and passes the same format and
        /// arguments on to ShowDebugMsg. The formatting itself happens in those callees.
        /// </summary>
        private void LogDebugMsg(string _sFormat, params object[] _obj)
        {
            // Write ot logger window
            this.m_log.Debug(_sFormat, _obj);
            // Write to DebugMessage window
            ShowDebugMsg(_sFormat, _obj);
        }

        private void LogDebugMsgData(byte[] _baData)
        {
            LogDebugMsgData(String.Empty, _baData);
        }

        /// <summary>
        /// Formats the title and bytes through CSHelper with 16 as its third argument and logs the
        /// resulting string as a format with no arguments.
        /// </summary>
        private void LogDebugMsgData(string _sTitle, byte[] _baData)
        {
            string strOut = CSHelper.GetTitleWithRawDataString(_sTitle, _baData, 16);
            LogDebugMsg(strOut);
        }

        private void LogErrorMsg(string _sFormat, params object[] _obj)
        {
            // Write ot logger window
            this.m_log.Error(_sFormat, _obj);
            // Write to DebugMessage window
            ShowDebugMsg(_sFormat, _obj);
        }

        private void LogInfoMsg(string _sFormat, params object[] _obj)
        {
            // Write ot logger window
            this.m_log.Info(_sFormat, _obj);
            // Write to DebugMessage window
            ShowDebugMsg(_sFormat, _obj);
        }

        private void LogWarningMsg(string _sFormat, params object[] _obj)
        {
            // Write ot logger window
            this.m_log.Warning(_sFormat, _obj);
            // Write to DebugMessage window
            ShowDebugMsg(_sFormat, _obj);
        }
        #endregion

        #region Event handler
        /// <summary>
        /// Public so it can be attached to the gateway functions' event. It passes the same args on
        /// with this object as sender.
        /// </summary>
        public void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            this.FireDebugMessageEvent(e);
        }
        #endregion

        #region ICanShowDebugMsg implementation
        public void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        public void ShowDebugMsgData(byte[] _baData)
        {
            ShowDebugMsgData(String.Empty, _baData);
        }

        public void ShowDebugMsgData(string _sTitle, byte[] _baData)
        {
        }
        #endregion

        #region Functions for showing debug msgs
        /// <summary>
        /// Reads the device descriptor again over the connection. It therefore needs a connected
        /// device management, and its read failures propagate to the caller's connection-error
        /// handling.
        /// </summary>
        private void ShowDebugMsgDeviceManagementInfo(IDeviceManagement _devMgmnt)
        {
            ShowDebugMsg("MaxApduLength    : {0}", _devMgmnt.MaxApduLength);
            ShowDebugMsg("MaxUsedApduLength: {0}", _devMgmnt.MaxUsedApduLength);

            string sMaskVersionDev = String.Empty;

            // Read mask version from device
            sMaskVersionDev = _devMgmnt.GetDeviceDescriptor().MaskVersionId;
            ShowDebugMsg("Maskenversion Ist: {0}", sMaskVersionDev);
        }

        private void ShowDebugMsgAdditionalSegmentType(string _sFormat, byte _bAdditionalSegmentType)
        {
            ShowDebugMsg(_sFormat, GetAdditionalSegmentTypeString(_bAdditionalSegmentType));
        }

        /// <summary>
        /// Casts the byte to the enum without a defined-value check. Enum.ToString returns the
        /// number for an undefined value, so the text is never empty.
        /// </summary>
        private static string GetAdditionalSegmentTypeString(byte _bAdditionalSegmentType)
        {
            var eAdditionalSegmentType = (EnumbAdditionalSegmentType)_bAdditionalSegmentType;
            string sType = eAdditionalSegmentType.ToString();
            return String.Format(sFORMAT_BYTE_ENUM_VALUE, sType, _bAdditionalSegmentType); ;
        }

        private void ShowDebugMsgLoadEvent(string _sFormat, byte _bLoadEvent)
        {
            ShowDebugMsg(_sFormat, GetLoadEventString(_bLoadEvent));
        }

        /// <summary>
        /// Same cast-and-format scheme as the segment type, applied to a load event byte.
        /// </summary>
        private static string GetLoadEventString(byte _bLoadEvent)
        {
            var eLoadEvent = (EnumbLoadEvent)_bLoadEvent;
            string sType = eLoadEvent.ToString();
            return String.Format(sFORMAT_BYTE_ENUM_VALUE, sType, _bLoadEvent); ;
        }

        private void ShowDebugMsgLoadState(string _sFormat, byte _bLoadState)
        {
            ShowDebugMsg(_sFormat, GetLoadStateString(_bLoadState));
        }

        /// <summary>
        /// Same scheme for a load state byte.
        /// </summary>
        private static string GetLoadStateString(byte _bLoadState)
        {
            var eLoadState = (EnumbLoadState)_bLoadState;
            string sType = eLoadState.ToString();
            return String.Format(sFORMAT_BYTE_ENUM_VALUE, sType, _bLoadState); ;
        }

        /// <summary>
        /// Public so callers can log update file usage through the same path as the other debug
        /// messages.
        /// </summary>
        public void ShowDebugMsgUpdateFileUsage(string _sFormat, EnumUpdateFileUsage _eUsage)
        {
            ShowDebugMsg(_sFormat, GetUpdateFileUsageString(_eUsage));
        }

        /// <summary>
        /// Uses the enum's int value in parentheses, so a member with value 1 prints as "Name (1)".
        /// </summary>
        private static string GetUpdateFileUsageString(EnumUpdateFileUsage _eUsage)
        {
            string sType = _eUsage.ToString();
            return String.Format(sFORMAT_ENUM_VALUE, sType, (int)_eUsage); ;
        }
        #endregion
    }
}
