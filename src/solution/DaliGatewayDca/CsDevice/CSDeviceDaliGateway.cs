using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Gateway device that keeps a typed reference to its DALI gateway info next to the plain info
    /// kept by CSDevice. When a non-null info is passed in, both references point to the same
    /// object. When null is passed, the base and this class each create their own info object.
    /// </summary>
    public class CSDeviceDaliGateway : CSDevice, ICSDeviceDaliGateway
    {
        /// <summary>
        /// This property hides CSDevice.Info. Code that holds the object as ICSDevice or CSDevice
        /// reads the base field instead of this one.
        /// </summary>
        public IDeviceInfoDaliGateway Info { get { return m_deviceInfoDaliGateway; } }

        private IDeviceInfoDaliGateway m_deviceInfoDaliGateway;

        /// <summary>
        /// Initializes a new instance of the <see cref="CSDeviceDaliGateway"/> class.
        /// </summary>
        public CSDeviceDaliGateway() : this(_device: null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CSDeviceDaliGateway"/> class.
        /// </summary>
        /// <param name="_device">The device.</param>
        public CSDeviceDaliGateway(IDevice _device) : this(_device, _deviceInfo: _device == null ? new CSDeviceInfoDaliGateway() : new CSDeviceInfoDaliGateway() { HardwareType = CSDeviceManager.GetHardwareTypeArray(_device) }) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CSDeviceDaliGateway"/> class.
        /// </summary>
        /// <param name="_device">The device.</param>
        /// <param name="_deviceInfo">The information about the device.</param>
        public CSDeviceDaliGateway(IDevice _device, IDeviceInfoDaliGateway _deviceInfo) : base(_device, _deviceInfo)
        {
            // The parameterless and IDevice constructors always pass a non-null info, so this
            // fallback runs only when this constructor is called directly with null.
            m_deviceInfoDaliGateway = _deviceInfo ?? CreateCSDeviceInfoDaliGateway(_device);
        }

        /// <summary>
        /// Generates a new project device id and writes it to the gateway.<br/>
        /// Afterwards the project device id will be written to the specified <paramref name="_databaseManager"/>.
        /// </summary>
        /// <param name="_eDaliSystem"></param>
        /// <param name="_databaseManager">The database manager.</param>
        /// <param name="_deviceCommunication">The device communication.</param>
        public static async Task CreateAndWriteProjectDeviceIdToGatewayAndDatabase(EnumDaliSystem _eDaliSystem, IDatabaseManager _databaseManager, IDeviceCommunication _deviceCommunication)
        {
            // Generate the project device id
            //
            ulong projectDeviceId = CSInterfaceObjectDaliSystem.GenerateProjectDeviceId();

            // Write the project device id to the gateway
            //
            await _deviceCommunication.GatewayFunctions.GetDaliSystem(_eDaliSystem).SetProjectDeviceId(projectDeviceId);

            // Write the project device id to the database
            //
            WriteProjectDeviceIdToDatabase(_databaseManager, _eDaliSystem, projectDeviceId);
        }

        /// <summary>
        /// Creates a new <see cref="IDeviceInfoDaliGateway"/> from the specified <paramref name="_device"/>.
        /// </summary>
        /// <param name="_device">The device.</param>
        private IDeviceInfoDaliGateway CreateCSDeviceInfoDaliGateway(IDevice _device)
        {
            IDeviceInfoDaliGateway deviceInfoDaliGateway = new CSDeviceInfoDaliGateway();
            if (_device == null)
            {
                // A null device yields an info that keeps the default hardware type set by
                // CSDeviceInfo.
                return deviceInfoDaliGateway;
            }
            deviceInfoDaliGateway.HardwareType = CSDeviceManager.GetHardwareTypeArray(_device);
            return deviceInfoDaliGateway;
        }

        /// <summary>
        /// Creates a new <see cref="ICSDeviceDaliGateway"/> from the specified <paramref name="_device"/>.
        /// </summary>
        /// <param name="_device">The device.</param>
        public static ICSDeviceDaliGateway CreateCSDeviceDaliGatewayFromDevice(IDevice _device)
        {
            // Unlike the IDevice constructor, _device is passed to GetHardwareTypeArray here
            // without a null check.
            IDeviceInfoDaliGateway deviceInfo = new CSDeviceInfoDaliGateway() { HardwareType = CSDeviceManager.GetHardwareTypeArray(_device) };
            return new CSDeviceDaliGateway(_device, deviceInfo);
        }

        public IInterfaceObjectDaliSystem GetInterfaceObjectDaliSystem(EnumDaliSystem _eDaliSystem, Func<bool> _fncDoCancel)
        {
            // The constructors always assign this field.
            if (m_deviceInfoDaliGateway == null)
            {
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_deviceInfoDaliGateway)));
            }
            // Returns null when no interface object for the requested DALI system has been added.
            return m_deviceInfoDaliGateway.GetInterfaceObjectDaliSystem(_eDaliSystem, _fncDoCancel);
        }

        /// <summary>
        /// Uses the specified <paramref name="_databaseManager"/> to get the project device id.<br/>
        /// Afterwards the project device id of the gateway will be checked against the project device id of the database.
        /// </summary>
        /// <param name="_eDaliSystem"></param>
        /// <param name="_databaseManager">The database manager.</param>
        /// <param name="_deviceCommunication">The device communication.</param>
        public static async Task GetAndCheckProjectDeviceIdFromDatabaseAndGateway(EnumDaliSystem _eDaliSystem, IDatabaseManager _databaseManager, IDeviceCommunication _deviceCommunication)
        {
            // Read the project device id from the database
            //
            ulong projectDeviceIdDatabase = _databaseManager.DeviceParameters.GetDaliSystem(_eDaliSystem).ProjectDeviceId;

            // Read the project device id from the gateway
            // and compare both project device ids
            //
            await _deviceCommunication.GatewayFunctions.GetDaliSystem(_eDaliSystem).CheckProjectDeviceIds(projectDeviceIdDatabase);
        }

        /// <summary>
        /// Writes the specified project device id to the <paramref name="_databaseManager"/>.
        /// </summary>
        /// <param name="_databaseManager">The database manager.</param>
        /// <param name="_eDaliSystem"></param>
        /// <param name="_lProjectDeviceId">The project device id.</param>
        private static void WriteProjectDeviceIdToDatabase(IDatabaseManager _databaseManager, EnumDaliSystem _eDaliSystem, ulong _lProjectDeviceId)
        {
            // In CreateAndWriteProjectDeviceIdToGatewayAndDatabase this runs only after the
            // gateway write has completed. If the gateway write throws, the database keeps its
            // previous project device id.
            _databaseManager.DeviceParameters.GetDaliSystem(_eDaliSystem).ProjectDeviceId = _lProjectDeviceId;
        }
    }

    /// <summary>
    /// Wraps an ETS device together with runtime information. Instances sort by individual address
    /// and are equal by device id.
    /// </summary>
    public class CSDevice : ICSDevice, IComparable<ICSDevice>
    {
        public IDevice Device { get { return m_device; } }
        public IDeviceInfo Info { get { return m_deviceInfo; } }

        private const string sSPACE = " ";

        private IDevice m_device;
        private IDeviceInfo m_deviceInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="CSDevice"/> class.
        /// </summary>
        public CSDevice() : this(_device: null, _deviceInfo: new CSDeviceInfo()) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CSDevice"/> class.
        /// </summary>
        /// <param name="_device">The device.</param>
        public CSDevice(IDevice _device) : this(_device, _deviceInfo: null) { }

        /// <summary>
        /// Shares the same IDevice, but builds a new plain CSDeviceInfo even when the source info
        /// is a CSDeviceInfoDaliGateway. The interface object list is a new list that holds the
        /// same objects, and the hardware type array is the same array instance. A null _csDevice
        /// throws NullReferenceException.
        /// </summary>
        public CSDevice(ICSDevice _csDevice)
        {
            m_device = _csDevice.Device;
            m_deviceInfo = new CSDeviceInfo(_csDevice.Info);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CSDevice"/> class.
        /// </summary>
        /// <param name="_device">The device.</param>
        /// <param name="_deviceInfo">The information about the device.</param>
        public CSDevice(IDevice _device, IDeviceInfo _deviceInfo)
        {
            m_device = _device;
            // A null info is replaced by one built from _device. If _device is also null, the info
            // keeps the default hardware type.
            m_deviceInfo = _deviceInfo ?? CreateCSDeviceInfo(_device);
        }

        /// <summary>
        /// Creates a new <see cref="ICSDevice"/> from the specified <paramref name="_device"/>.
        /// </summary>
        /// <param name="_device">The device.</param>
        public static ICSDevice CreateCSDeviceFromDevice(IDevice _device)
        {
            IDeviceInfo deviceInfo = new CSDeviceInfo() { HardwareType = CSDeviceManager.GetHardwareTypeArray(_device) };
            return new CSDevice(_device, deviceInfo);
        }

        /// <summary>
        /// Creates a new <see cref="IDeviceInfo"/> from the specified <paramref name="_device"/>.
        /// </summary>
        /// <param name="_device">The device.</param>
        private IDeviceInfo CreateCSDeviceInfo(IDevice _device)
        {
            IDeviceInfo deviceInfo = new CSDeviceInfo();
            if (_device == null)
            {
                return deviceInfo;
            }
            deviceInfo.HardwareType = CSDeviceManager.GetHardwareTypeArray(_device);
            return deviceInfo;
        }

        /// <summary>
        /// Compares the current instance ‘s individual address and the individual address of the <paramref name="_other"/> instance to determine whether the instance is less than, equal to, or greater than the <paramref name="_other"/> instance.
        /// </summary>
        /// <param name="_other">An instance to compare with the current instance.</param>
        /// <returns>Less than 0 := this instance is less than the <paramref name="_other"/> instance; 0 := this instance is equal to the <paramref name="_other"/> instance; Greater than 0 := this instance is greater than <paramref name="_other"/> instance</returns>
        public int CompareTo(ICSDevice _other)
        {
            // A null other sorts before this instance.
            if (_other == null)
            {
                return 1;
            }
            // If the other device has no individual address, this instance always compares
            // greater, even when it has no address either. Both instances need a non-null Device.
            if ((!_other.Device.IndividualAddress.HasValue))
            {
                return 1;
            }
            ushort otherIndividualAddress = _other.Device.IndividualAddress.Value;
            // A missing own address counts as 0, so it sorts before any addressed device and
            // compares equal to address 0.
            ushort thisIndividualAddress = 0;
            if (Device.IndividualAddress.HasValue)
            {
                thisIndividualAddress = Device.IndividualAddress.Value;
            }
            // The raw 16-bit values are compared, e.g. 4353 against 4354 gives a negative result.
            return thisIndividualAddress.CompareTo(otherIndividualAddress);
        }

        /// <summary>
        /// Creates a name with the following composition {Individual address} {Description} {Device name}<br/>
        /// Empty parts are left out.
        /// </summary>
        public string CreateName()
        {
            // Throws ArgumentNullException when this instance was created without a device.
            return CreateNameFromDevice(m_device);
        }

        /// <summary>
        /// Creates a name from the specified <paramref name="_device"/> with the following composition {Individual address} {Description} {Device name}<br/>
        /// Empty parts are left out.
        /// </summary>
        /// <param name="_device">The device.</param>
        /// <exception cref="ArgumentNullException">Argument '_device' must not be 'null'.</exception>
        public static string CreateNameFromDevice(IDevice _device)
        {
            if (_device == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_device)));
            }

            // Example: address "A", description "D", name "N" gives "A D N". Without a description
            // the result is "A N".
            string sName = string.Empty;

            // Get the individual address from the device
            //
            string sIndividualAddress = _device.IndividualAddressString;
            if (!string.IsNullOrEmpty(sIndividualAddress))
            {
                // The separator is appended before the rest is known, so a device with only an
                // address yields "A " with a trailing space.
                sName += sIndividualAddress + sSPACE;
            }

            // Get the description and device name from the device
            //
            string strDescriptionAndName = GetDescriptionAndNameFromDevice(_device);
            if (!string.IsNullOrEmpty(strDescriptionAndName))
            {
                sName += strDescriptionAndName;
            }
            return sName;
        }

        /// <summary>
        /// Checks if the device supports extended memory services.<br/>
        /// <br/>
        /// Returns <c>true</c> if the device supports extended memory services; otherwise <c>false</c>.
        /// </summary>
        /// <param name="_device">The device.</param>
        /// <exception cref="ArgumentNullException">Argument '_device' must not be 'null'.</exception>
        public static bool DoesDeviceSupportExtendedMemoryServices(IDevice _device)
        {
            // Any null along Hardware2Program.ApplicationProgram.ApplicationProgramOptions throws
            // NullReferenceException. ApplicationProgram is not checked here, unlike in
            // GetManufacturerIdFromProductDataBaseOfDevice.
            if (_device == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_device)));
            }

            // Check if the device supports extended memory services
            var areExtendedMemoryServicesSupported = false;
            if (_device != null)
                areExtendedMemoryServicesSupported = _device.Hardware2Program.ApplicationProgram.ApplicationProgramOptions.SupportsExtendedMemoryServices;
            return areExtendedMemoryServicesSupported;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with the current object.</param>
        /// <returns><c>true</c> if the specified object is equal to the current object, else <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            // Only CSDevice instances, including CSDeviceDaliGateway, can be equal. Equality
            // depends on the device id alone, so two wrappers of the same device with different
            // selection or state are equal. Both sides need a non-null Device, and two null ids
            // count as equal.
            CSDevice otherDevice = obj as CSDevice;

            return (otherDevice != null) && EqualityComparer<string>.Default.Equals(this.m_device.Id, otherDevice.Device.Id);
        }

        /// <summary>
        /// Serves as the default hash function. 
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // Hashes on the same id as Equals. A missing device or id hashes to 0, which keeps
            // null ids consistent with Equals.
            return (m_device != null && m_device.Id != null) ? m_device.Id.GetHashCode() : 0;
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <exception cref="InvalidOperationException">Incorrect function call. ['m_device' is 'null', but it must be initialized before]</exception>
        public string GetDescription()
        {
            // Throws instead of passing null on, because the static helpers dereference the device
            // directly.
            if (m_device == null)
            {
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_device)));
            }
            return GetDescriptionFromDevice(_device: m_device);
        }

        /// <summary>
        /// Creates a string with the following composition {Description} {Device Name}<br/>
        /// Empty parts are left out.
        /// </summary>
        /// <exception cref="InvalidOperationException">Incorrect function call. ['m_device' is 'null', but it must be initialized before]</exception>
        public string GetDescriptionAndName()
        {
            if (m_device == null)
            {
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_device)));
            }
            return GetDescriptionAndNameFromDevice(_device: m_device);
        }

        /// <summary>
        /// Creates a string from the specified <paramref name="_device"/> with the following composition {Description} {Device Name}<br/>
        /// Empty parts are left out.
        /// </summary>
        /// <param name="_device">The device.</param>
        private static string GetDescriptionAndNameFromDevice(IDevice _device)
        {
            // Example: description "D" and name "N" give "D N". A description without a name
            // leaves a trailing space, "D ". Neither gives an empty string.
            string sDescriptionAndName = string.Empty;

            // Get the description from the device
            //
            var sDescription = GetDescriptionFromDevice(_device);
            if (!string.IsNullOrEmpty(sDescription))
            {
                sDescriptionAndName = sDescriptionAndName + sDescription + sSPACE;
            }

            // Get the name from the device
            //
            var sName = _device.Name;
            if (!string.IsNullOrEmpty(sName))
            {
                sDescriptionAndName += sName;
            }
            return sDescriptionAndName;
        }

        /// <summary>
        /// Gets the description from the specified device with its white-space converted to spaces.
        /// </summary>
        /// <param name="_device">The device.</param>
        private static string GetDescriptionFromDevice(IDevice _device)
        {
            // Whitespace such as line breaks becomes spaces, so a composed name stays on one line.
            String sDescription = CSHelper.ConvertWhitespaceToSpaces(_device.Description);
            return sDescription;
        }

        /// <summary>
        /// Gets the state of the device.
        /// </summary>
        /// <returns>The state of the device</returns>
        /// <exception cref="InvalidOperationException">Incorrect function call. ['m_deviceInfo' is 'null', but it must be initialized before]</exception>
        public EnumDeviceState GetDeviceState()
        {
            if (m_deviceInfo == null)
            {
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_deviceInfo)));
            }
            return m_deviceInfo.State;
        }

        /// <summary>
        /// Gets the state of the device from the interface object of the device.
        /// </summary>
        /// <param name="_interfaceObjectDevice">Device interface object.</param>
        /// <param name="_wLatestFirmwareAppVersion">The latest firmware application version as ushort.</param>
        /// <returns>The state of the device.</returns>
        /// <exception cref="ArgumentNullException">Argument '_interfaceObjectDevice' must not be 'null'.</exception>
        /// <exception cref="ArgumentException">Argument '_wLatestFirmwareAppVersion' must be a valid version.</exception>
        public static EnumDeviceState GetDeviceStateFromInterfaceObjectDevice(IInterfaceObjectDevice _interfaceObjectDevice, ushort _wLatestFirmwareAppVersion)
        {
            if (_interfaceObjectDevice == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_interfaceObjectDevice)));
            }
            // The reference version must itself be valid, otherwise the comparison below would be
            // meaningless.
            if (!CSInterfaceObject.IsValidVersion(_wLatestFirmwareAppVersion))
            {
                throw new ArgumentException(string.Format("Argument is not valid. ['{0}' must not be '0x{1:X4}']", nameof(_wLatestFirmwareAppVersion), _wLatestFirmwareAppVersion));
            }

            // If the installed version is not valid, the device is reported as needing an update.
            EnumDeviceState eDeviceState = EnumDeviceState.dsUpdate;
            if (CSInterfaceObject.IsValidVersion(_interfaceObjectDevice.Version))
            {
                // Plain numeric comparison. Example with latest 0x0102: installed 0x0101 gives
                // dsUpdate, 0x0102 gives dsNoUpdate and 0x0103 gives dsNewerFirmware.
                if (_wLatestFirmwareAppVersion > _interfaceObjectDevice.Version)
                {
                    eDeviceState = EnumDeviceState.dsUpdate;
                }
                else if (_wLatestFirmwareAppVersion == _interfaceObjectDevice.Version)
                {
                    eDeviceState = EnumDeviceState.dsNoUpdate;
                }
                else if (_wLatestFirmwareAppVersion < _interfaceObjectDevice.Version)
                {
                    eDeviceState = EnumDeviceState.dsNewerFirmware;
                }
            }
            return eDeviceState;
        }

        /// <summary>
        /// Gets the version of the user application.
        /// </summary>
        /// <param name="_fncDoCancel">A function returning <c>true</c> if an operation should be canceled; otherwise <c>false</c>.</param>
        /// <returns>The version of the application, otherwise <c>null</c>.</returns>
        public string GetInstalledApplicationVersion(Func<bool> _fncDoCancel)
        {
            // Null means that no interface object with index 0 was found, that it was of another
            // type, or that the search was canceled.
            string sVersion = null;
            IInterfaceObjectDevice interfaceObjectDevice = GetInterfaceObjectDevice(_fncDoCancel);
            if (interfaceObjectDevice != null)
            {
                sVersion = interfaceObjectDevice.UserApplicationVersion;
            }
            return sVersion;
        }

        /// <summary>
        /// Gets the version of the user stack version.
        /// </summary>
        /// <param name="_fncDoCancel">A function returning <c>true</c> if an operation should be canceled; otherwise <c>false</c>.</param>
        /// <returns>The version of the user stack version, otherwise <c>null</c>.</returns>
        public string GetInstalledStackVersion(Func<bool> _fncDoCancel)
        {
            string sVersion = null;
            IInterfaceObjectDevice interfaceObjectDevice = GetInterfaceObjectDevice(_fncDoCancel);
            if (interfaceObjectDevice != null)
            {
                sVersion = interfaceObjectDevice.UserStackVersion;
            }
            return sVersion;
        }

        /// <summary>
        /// Gets the version of the firmware.
        /// </summary>
        /// <param name="_fncDoCancel">A function returning <c>true</c> if an operation should be canceled; otherwise <c>false</c>.</param>
        /// <returns>The version, otherwise <c>null</c>.</returns>
        public ushort? GetInstalledFirmwareVersion(Func<bool> _fncDoCancel)
        {
            ushort? ushVersion = null;
            IInterfaceObjectDevice interfaceObjectDevice = GetInterfaceObjectDevice(_fncDoCancel);
            if (interfaceObjectDevice != null)
            {
                // Returns the raw version, whether or not it passes
                // CSInterfaceObject.IsValidVersion.
                ushVersion = interfaceObjectDevice.Version;
            }
            return ushVersion;
        }

        /// <summary>
        /// Gets the interface object of the device.
        /// </summary>
        /// <param name="_fncDoCancel">A function returning <c>true</c> if an operation should be canceled; otherwise <c>false</c>.</param>
        /// <exception cref="InvalidOperationException">Incorrect function call. ['m_deviceInfo' is 'null', but it must be initialized before]</exception>
        public IInterfaceObjectDevice GetInterfaceObjectDevice(Func<bool> _fncDoCancel)
        {
            if (m_deviceInfo == null)
            {
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_deviceInfo)));
            }
            // The device interface object is the one stored with object index 0.
            return m_deviceInfo.GetInterfaceObjectDevice(_fncDoCancel);
        }

        /// <summary>
        /// Gets the manufacturer id from <see cref="IApplicationProgram.ProductDataBase"/> from <see cref="IDevice.Hardware2Program"/>.
        /// </summary>
        /// <returns>Returns the manufacturer id if it exists in <see cref="IApplicationProgram.ProductDataBase"/> otherwise returns the manufacturer id from <see cref="IDevice.Product"/></returns>
        public ushort? GetManufacturerIdFromProductDataBase()
        {
            // Throws ArgumentNullException when this instance has no device.
            return GetManufacturerIdFromProductDataBaseOfDevice(this.m_device);
        }

        /// <summary>
        /// Gets the manufacturer id from <see cref="IApplicationProgram.ProductDataBase"/> from <see cref="IDevice.Hardware2Program"/>.
        /// </summary>
        /// <param name="_device">The device.</param>
        /// <returns>Returns the manufacturer id if it exists in <see cref="IApplicationProgram.ProductDataBase"/> otherwise returns the manufacturer id from <see cref="IDevice.Product"/></returns>
        /// <exception cref="ArgumentNullException">Argument '_device' must not be 'null'.</exception>
        public static ushort? GetManufacturerIdFromProductDataBaseOfDevice(IDevice _device)
        {
            if (_device == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_device)));
            }

            // Prefers the manufacturer of the application program. Without one, the id is read two
            // Parent levels above the product, and any null along that path throws.
            if (_device.Hardware2Program.ApplicationProgram != null)
            {
                return _device.Hardware2Program.ApplicationProgram.Manufacturer.KnxManufacturerId;
            }
            return _device.Product.Parent.Parent.KnxManufacturerId;
        }

        /// <summary>
        /// Determines whether the specified <paramref name="_fnIsSelected"/> and <paramref name="_enStates"/> are equal to the current object.
        /// </summary>
        /// <param name="_fnIsSelected">|<c>true</c> |<c>false</c> |<c>null</c>|</param>
        /// <param name="_enStates">EnumDeviceState with one or more flags or <c>null</c>.</param>
        /// <returns><c>true</c> if the flag and/or state matches, else <c>false</c>.</returns>
        /// <exception cref="InvalidOperationException">Incorrect function call. ['m_deviceInfo' is 'null', but it must be initialized before]</exception>
        public bool IsMatchDevice(bool? _fnIsSelected, EnumDeviceState? _enStates)
        {
            // Filtering depends on the info, so a missing info is an error rather than a
            // non-match.
            if (m_deviceInfo == null)
            {
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_deviceInfo)));
            }
            return m_deviceInfo.IsMatchDevice(_fnIsSelected, _enStates);
        }

        /// <summary>
        /// Inserts 'EnumDeviceState.dsUnknown' into the 'm_deviceInfo.State'.
        /// </summary>
        public void ResetDeviceState()
        {
            // Also throws InvalidOperationException when the info is null.
            SetDeviceState(_eDeviceState: EnumDeviceState.dsUnknown);
        }

        /// <summary>
        /// Removes the interface objects from the <see cref="Info"/>-Property.
        /// </summary>
        public void ResetInterfaceObjectsOfDevice()
        {
            if (m_deviceInfo == null)
            {
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_deviceInfo)));
            }

            m_deviceInfo.ClearInterfaceObjects();
        }

        /// <summary>
        /// Sets the device state to 'EnumDeviceState.dsUnknown' and calls ResetInterfaceObjectsOfDevice to remove the interface objects from the <see cref="Info"/>-Property.
        /// </summary>
        public void ResetDeviceStateAndInterfaceObjectsOfDevice()
        {
            // The state is reset before the interface objects. If the info is null, the first call
            // throws and nothing is changed.
            ResetDeviceState();
            ResetInterfaceObjectsOfDevice();
        }

        /// <summary>
        /// Sets the specified device state <paramref name="_eDeviceState"/> to the 'm_deviceInfo.State'.
        /// </summary>
        /// <param name="_eDeviceState">State of the device.</param>
        /// <exception cref="InvalidOperationException">Incorrect function call. ['m_deviceInfo' is 'null', but it must be initialized before]</exception>
        public void SetDeviceState(EnumDeviceState _eDeviceState)
        {
            if (m_deviceInfo == null)
            {
                throw new InvalidOperationException(string.Format("Incorrect function call. ['{0}' is 'null', but it must be initialized before]", nameof(m_deviceInfo)));
            }
            // The state is stored as given; no transition rules are checked.
            m_deviceInfo.State = _eDeviceState;
        }
    }

    /// <summary>
    /// Device info for a DALI gateway that also holds one interface object per DALI system.
    /// </summary>
    public class CSDeviceInfoDaliGateway : CSDeviceInfo, IDeviceInfoDaliGateway
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CSDeviceInfoDaliGateway"/> class.
        /// </summary>
        public CSDeviceInfoDaliGateway()
        {
        }

        /// <summary>
        /// Adds the specified <paramref name="_interfaceObject"/> into the list of interface objects.
        /// </summary>
        /// <param name="_interfaceObject">The interface object.</param>
        public void AddInterfaceObjectDaliSystem(IInterfaceObjectDaliSystem _interfaceObject)
        {
            // Stored in the same list as all other interface objects, so ClearInterfaceObjects
            // removes these as well.
            AddInterfaceObject(_interfaceObject);
        }

        /// <summary>
        /// Gets the DALI system interface object.
        /// </summary>
        /// <param name="_eDaliSystem"></param>
        /// <param name="_fncDoCancel">A function returning <c>true</c> if an operation should be canceled; otherwise <c>false</c>.</param>
        /// <returns>The device interface object of the DALI system.</returns>
        public IInterfaceObjectDaliSystem GetInterfaceObjectDaliSystem(EnumDaliSystem _eDaliSystem, Func<bool> _fncDoCancel)
        {
            IInterfaceObjectDaliSystem interfaceObjectDaliSystem = null;
            // Matches by DALI system rather than object index. The first match wins, and null is
            // returned when none exists. _fncDoCancel is not consulted in this search.
            foreach (var interfaceObject in this.InterfaceObjects)
            {
                if (interfaceObject is IInterfaceObjectDaliSystem)
                {
                    IInterfaceObjectDaliSystem interfaceObjectDaliSys = (interfaceObject as IInterfaceObjectDaliSystem);
                    if (interfaceObjectDaliSys.DaliSystem == _eDaliSystem)
                    {
                        interfaceObjectDaliSystem = interfaceObjectDaliSys;
                        break;
                    }
                }
            }
            return interfaceObjectDaliSystem;
        }
    }

    /// <summary>
    /// Mutable runtime information about one device. Instances of CSDevice and its copies may share
    /// the hardware type array and the interface objects.
    /// </summary>
    public class CSDeviceInfo : IDeviceInfo
    {
        public bool IsSelected { get { return m_fIsSelected; } set { m_fIsSelected = value; } }
        public bool Error { get { return m_fError; } set { m_fError = value; } }
        /// <summary>
        /// The setter recomputes the numeric form, so both stay in step. Changing bytes inside the
        /// array in place does not update HardwareTypeAsLong.
        /// </summary>
        public byte[] HardwareType { get { return m_baHardwareType; } set { m_baHardwareType = value; m_lHardwareType = GetHardwareTypeAsLong(value); } }
        public ulong HardwareTypeAsLong { get { return m_lHardwareType; } }
        public uint Priority { get { return m_nPriority; } set { m_nPriority = value; } }
        /// <summary>
        /// Returns the live list, so changes made by callers affect this info directly.
        /// </summary>
        public List<IInterfaceObject> InterfaceObjects { get { return m_liInterfaceObjects; } }
        public EnumDeviceState State { get { return m_eDeviceState; } set { m_eDeviceState = value; } }

        private bool m_fIsSelected;
        private bool m_fError;
        private byte[] m_baHardwareType;
        private ulong m_lHardwareType;
        private uint m_nPriority;
        private EnumDeviceState m_eDeviceState;
        private List<IInterfaceObject> m_liInterfaceObjects;

        /// <summary>
        /// Initializes a new instance of the <see cref="CSDeviceInfo"/> class.
        /// </summary>
        public CSDeviceInfo() : this
            (
            _fIsSelected: false,
            _fError: false,
            _baHardwareType: new byte[6],
            _nPriority: 0,
            _eDeviceState: EnumDeviceState.dsUnknown,
            _liInterfaceObjects: new List<IInterfaceObject>()
            )
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CSDeviceInfo"/> class.
        /// </summary>
        /// <param name="_deviceInfo">The information about the device.</param>
        public CSDeviceInfo(IDeviceInfo _deviceInfo) : this
           (
           _fIsSelected: _deviceInfo.IsSelected,
           _fError: _deviceInfo.Error,
           _baHardwareType: _deviceInfo.HardwareType,
           _nPriority: _deviceInfo.Priority,
           _eDeviceState: _deviceInfo.State,
           _liInterfaceObjects: new List<IInterfaceObject>(_deviceInfo.InterfaceObjects)
           )
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CSDeviceInfo"/> class.
        /// </summary>
        /// <param name="_fIsSelected">If set to <c>true</c> the device is selected.</param>
        /// <param name="_fError">If set to <c>true</c> an error occurred.</param>
        /// <param name="_baHardwareType">Type of the KNX hardware.</param>
        /// <param name="_nPriority">The priority.</param>
        /// <param name="_eDeviceState">State of the device.</param>
        /// <param name="_liInterfaceObjects">The list with the interface objects (can be <c>null</c>).</param>
        public CSDeviceInfo(bool _fIsSelected, bool _fError, byte[] _baHardwareType, uint _nPriority, EnumDeviceState _eDeviceState, List<IInterfaceObject> _liInterfaceObjects)
        {
            m_fIsSelected = _fIsSelected;
            m_fError = _fError;
            // The array is stored by reference, not copied.
            m_baHardwareType = _baHardwareType;
            m_lHardwareType = GetHardwareTypeAsLong(_baHardwareType);
            m_nPriority = _nPriority;
            m_eDeviceState = _eDeviceState;
            // A null list becomes an empty list, so Add, Clear and Count never see null.
            m_liInterfaceObjects = _liInterfaceObjects ?? new List<IInterfaceObject>();
        }

        /// <summary>
        /// Gets the hardware type as long.
        /// </summary>
        /// <param name="_baHardwareType">Type of the KNX hardware.</param>
        private ulong GetHardwareTypeAsLong(byte[] _baHardwareType)
        {
            ulong lHardwareType = 0;
            try
            {
                // Any exception from the conversion, for example for a null array, leaves the
                // value at 0 instead of failing the constructor or setter.
                lHardwareType = CSHelper.GetLongFromSmallerByteArray(_baHardwareType);
            }
            catch { }
            return lHardwareType;
        }

        /// <summary>
        /// Adds the specified <paramref name="_interfaceObject"/> into the list of interface objects.
        /// </summary>
        /// <param name="_interfaceObject">The interface object.</param>
        public void AddInterfaceObjectDevice(IInterfaceObjectDevice _interfaceObject)
        {
            AddInterfaceObject(_interfaceObject);
        }

        /// <summary>
        /// Adds the specified <paramref name="_interfaceObject"/> into the list of interface objects.
        /// </summary>
        /// <param name="_interfaceObject">The interface object.</param>
        protected void AddInterfaceObject(IInterfaceObject _interfaceObject)
        {
            // No check for duplicates or null. Lookups by index return the first entry that
            // matches.
            m_liInterfaceObjects.Add(_interfaceObject);
        }

        /// <summary>
        /// Clears the interface objects in the list.
        /// </summary>
        public void ClearInterfaceObjects()
        {
            m_liInterfaceObjects.Clear();
        }

        /// <summary>
        /// Gets the device interface object.
        /// </summary>
        /// <param name="_fncDoCancel">A function returning <c>true</c> if an operation should be canceled; otherwise <c>false</c>.</param>
        /// <returns>The device interface object.</returns>
        public IInterfaceObjectDevice GetInterfaceObjectDevice(System.Func<bool> _fncDoCancel)
        {
            // The as-cast yields null if the object with index 0 is not a device interface object.
            return GetInterfaceObject(0, _fncDoCancel) as IInterfaceObjectDevice;
        }

        /// <summary>
        /// Checks if the interface objects contain elements.
        /// </summary>
        /// <returns><c>true</c> the interface objects contain elements; otherwise <c>false</c>.</returns>
        public bool HasInterfaceObjects()
        {
            return m_liInterfaceObjects.Count > 0;
        }

        /// <summary>
        /// Determines whether the specified <paramref name="_fnIsSelected"/> and <paramref name="_enStates"/> are equal to the current object.
        /// </summary>
        /// <param name="_fnIsSelected">|<c>true</c> |<c>false</c> |<c>null</c>|</param>
        /// <param name="_enStates">EnumDeviceState with one or more flags or <c>null</c>.</param>
        /// <returns><c>true</c> if the <paramref name="_fnIsSelected"/> and <paramref name="_enStates"/> are either equal to the current object or parameters are <c>null</c> otherwise <c>false</c></returns>
        public bool IsMatchDevice(bool? _fnIsSelected, EnumDeviceState? _enStates)
        {
            // A null parameter means that criterion is not used, so passing null for both always
            // matches.
            var isMatching = true;

            var isSelected = this.IsSelected;
            // Only if fnSelected has a value check if it is the same
            if (_fnIsSelected.HasValue && (_fnIsSelected.Value != isSelected))
            {
                // For example: If member is selected and fnIsSelected is false than there is no match
                //              If member is not selected and fnIsSelected is true than there is no match
                isMatching = false;
            }

            EnumDeviceState stateDevice = this.m_eDeviceState;
            // HasFlag is true when every bit of the device state is set in the mask. For example,
            // a mask of dsUpdate|dsNoUpdate matches a device in dsUpdate. A state whose value is 0
            // matches any mask.
            if (_enStates.HasValue && !_enStates.Value.HasFlag(stateDevice))
            {
                isMatching = false;
            }
            return isMatching;
        }

        /// <summary>
        /// Gets the interface object by the given interface object index <paramref name="_bObjectIndex"/>.
        /// </summary>
        /// <param name="_bObjectIndex">Object index.</param>
        /// <param name="_fncDoCancel">A function returning <c>true</c> if an operation should be canceled; otherwise <c>false</c>.</param>
        /// <returns>The interface object, if found, otherwise <c>null</c>.</returns>
        private IInterfaceObject GetInterfaceObject(byte _bObjectIndex, System.Func<bool> _fncDoCancel)
        {
            return GetInterfaceObject(m_liInterfaceObjects, _bObjectIndex, _fncDoCancel);
        }

        /// <summary>
        /// Gets the interface object in the specified <paramref name="_liInterfaceObjects"/> by the given object index <paramref name="_bObjectIndex"/>.
        /// </summary>
        /// <param name="_liInterfaceObjects">The interface objects.</param>
        /// <param name="_bObjectIndex">Object index.</param>
        /// <param name="_fncDoCancel">A function returning <c>true</c> if an operation should be canceled; otherwise <c>false</c>.</param>
        /// <returns>The interface object, if found, otherwise <c>null</c>.</returns>
        private IInterfaceObject GetInterfaceObject(IEnumerable<IInterfaceObject> _liInterfaceObjects, byte _bObjectIndex, System.Func<bool> _fncDoCancel)
        {
            IInterfaceObject interfaceObject = null;

            foreach (IInterfaceObject currentInterfaceObject in _liInterfaceObjects)
            {
                // Cancellation is checked before each element. A canceled search returns null, the
                // same as when nothing is found.
                if (IsCanceled(_fncDoCancel))
                {
                    break;
                }

                // With duplicate indexes the earliest added object wins.
                if (currentInterfaceObject.ObjectIndex == _bObjectIndex)
                {
                    interfaceObject = currentInterfaceObject;
                    break;
                }
            }

            return interfaceObject;
        }

        /// <summary>
        /// Checks if the given function <paramref name="_fncDoCancel"/> exists and if <paramref name="_fncDoCancel"/> returns <c>true</c>.
        /// </summary>
        /// <param name="_fncDoCancel">A function returning <c>true</c> if an operation should be canceled; otherwise <c>false</c>.</param>
        /// <returns><c>true</c> if the operation should be canceled; otherwise <c>false</c>.</returns>
        private bool IsCanceled(System.Func<bool> _fncDoCancel)
        {
            // A null function means the operation is never canceled.
            return (_fncDoCancel != null) && _fncDoCancel();
        }
    }
}
