/*
 * Ties the DCA to one ETS device. It builds a ParameterManager and a DeviceParameterManager over
 * the device and keeps the device's last modification time in the project's add-in data, one entry
 * per device. It turns the device's PropertyChanged into EtsProgFlagChanged and
 * DeviceLastModifiedChanged events, and writes the DALI commissioning results of real devices,
 * single devices and groups into the device parameters. Setting Device, which the constructor also
 * does, unhooks and disposes what was built for the previous device, builds it anew, loads the
 * stored modification time and subscribes again. Dispose releases the managers, the subscription
 * and the mutex.
 */
using Dratalix.CS.Base.Pattern;
using Dratalix.CS.DaliGwDca.Data.Persister;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk.Project;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Xml;

namespace Dratalix.CS.DaliGwDca
{
    //! Gives the DCA the ETS project data of one device: its parameters, its ETS programming flags and its last modification.
    public class DatabaseManager : DisposableBase, IDatabaseManager
    {
        #region Fields

        //! Name of the add-in data entry that remembers the last modification of the device.
        private const string sADDIN_DATA_LAST_MODIFIED = "DeviceLastModified_{0}";

        /// <summary>
        /// Passed to the persister and to each ParameterManager.
        /// </summary>
        private readonly ILogger m_log;
        private readonly IProject m_project;
        /// <summary>
        /// Not null once the constructor returns, because SetDevice rejects null.
        /// </summary>
        private IDevice m_device;
        /// <summary>
        /// Both managers are created in SetDevice for the current device and disposed when the
        /// device changes or on Dispose.
        /// </summary>
        private ParameterManager m_parameters;
        private DeviceParameterManager m_deviceParameters;
        /// <summary>
        /// Created unowned; this class only hands it out through AccessMutex and disposes it.
        /// </summary>
        private readonly Mutex m_accessMutex = new Mutex(false);
        /// <summary>
        /// Stores add-in data under the add-in id of this assembly.
        /// </summary>
        private CSAddinDataPersister m_persister;
        /// <summary>
        /// Last modification time already seen and stored, compared with the device's current one
        /// in CheckIfDeviceLastModifiedChangedAndFireChangedEvent.
        /// </summary>
        private DateTime m_dtLastModified;
        /// <summary>
        /// Keeps the device handler from being added twice or removed when it was not added.
        /// </summary>
        private bool m_fDevicePropertyChangedRegistered;
        #endregion

        #region Events

        public event EventHandler<EtsProgFlagChangedEventArgs> EtsProgFlagChanged;
        public event EventHandler<DeviceLastModifiedChangedEventArgs> DeviceLastModifiedChanged;
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;
        #endregion

        #region Constructors

        /// <summary>
        /// The null checks of log and project come before Device is set, because SetDevice uses the
        /// logger and, through Init, the persister.
        /// </summary>
        public DatabaseManager(ILogger _log, IProject _project, IDevice _device)
        {
            if (_log == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            }
            if (_project == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_project)));
            }

            m_log = _log;
            m_project = _project;
            // Must exist before Device is set, since SetDevice calls Init, which reads and writes
            // through it.
            m_persister = new CSAddinDataPersister(_log, _project, AssemblyInfo.AppId);
            Device = _device;
        }
        #endregion

        #region Properties

        public IDevice Device
        {
            get { return m_device; }
            set { SetDevice(value); }
        }

        public IProject Project { get { return m_project; } }

        public IParameterManager Parameters { get { return m_parameters; } }

        public IDeviceParameterManager DeviceParameters { get { return m_deviceParameters; } }

        public Mutex AccessMutex { get { return m_accessMutex; } }
        #endregion

        #region Public methods

        /// <summary>
        /// Only loads the stored time. A stored time that differs from the device's is reported by
        /// the next call of CheckIfDeviceLastModifiedChangedAndFireChangedEvent, not here.
        /// </summary>
        public void Init()
        {
            XmlDocument xmlDoc;
            m_persister.ReadXmlDocument(GetAddinDataName(), out xmlDoc);

            DateTime dtStored;
            // With no entry or unreadable text, the device's current time is stored as the
            // baseline, so a first session reports no change. The 'o' format written by
            // WriteLastModified and RoundtripKind together keep the DateTimeKind across the round
            // trip.
            if (xmlDoc?.DocumentElement == null || !DateTime.TryParse(xmlDoc.DocumentElement.InnerText, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dtStored))
            {
                dtStored = m_device.LastModified;
                WriteLastModified(dtStored);
            }
            m_dtLastModified = dtStored;
        }

        public bool CheckIfDeviceLastModifiedChangedAndFireChangedEvent()
        {
            DateTime dtOld = m_dtLastModified;
            DateTime dtNew = m_device.LastModified;

            if (dtNew == dtOld)
            {
                return false;
            }

            m_dtLastModified = dtNew;
            // The new time is stored before the handlers run, so it is kept even if a handler
            // throws.
            WriteLastModified(dtNew);
            DeviceLastModifiedChanged?.Invoke(this, new DeviceLastModifiedChangedEventArgs(dtNew, dtOld));
            return true;
        }

        public EnumEtsDeviceProgState GetEtsProgFlagsPrgParGrp()
        {
            // Starts with no flag set and adds only three of the five ETS flags; the individual
            // address and medium config flags are not part of this state.
            EnumEtsDeviceProgState eState = 0;
            if (m_device.ApplicationProgramLoaded)
            {
                eState |= EnumEtsDeviceProgState.ApplicationProgramLoaded;
            }
            if (m_device.ParametersLoaded)
            {
                eState |= EnumEtsDeviceProgState.ParametersLoaded;
            }
            if (m_device.CommunicationPartLoaded)
            {
                eState |= EnumEtsDeviceProgState.CommunicationPartLoaded;
            }
            return eState;
        }

        /// <summary>
        /// The flag getters and setters pass straight through to the device.
        /// </summary>
        public bool GetEtsProgFlagApplicationProgramLoaded() { return m_device.ApplicationProgramLoaded; }

        public void SetEtsProgFlagApplicationProgramLoaded(bool _fValue) { m_device.ApplicationProgramLoaded = _fValue; }

        public bool GetEtsProgFlagCommunicationPartLoaded() { return m_device.CommunicationPartLoaded; }

        public void SetEtsProgFlagCommunicationPartLoaded(bool _fValue) { m_device.CommunicationPartLoaded = _fValue; }

        public bool GetEtsProgFlagIndividualAddressLoaded() { return m_device.IndividualAddressLoaded; }

        public void SetEtsProgFlagIndividualAddressLoaded(bool _fValue) { m_device.IndividualAddressLoaded = _fValue; }

        public bool GetEtsProgFlagMediumConfigLoaded() { return m_device.MediumConfigLoaded; }

        public void SetEtsProgFlagMediumConfigLoaded(bool _fValue) { m_device.MediumConfigLoaded = _fValue; }

        public bool GetEtsProgFlagParametersLoaded() { return m_device.ParametersLoaded; }

        public void SetEtsProgFlagParametersLoaded(bool _fValue) { m_device.ParametersLoaded = _fValue; }

        public void DeleteDaliRealDevicesInDatabase(EnumDaliSystem _eDaliSystem)
        {
            IDeviceParameterDaliRealDevices realDevices = GetDaliSystem(_eDaliSystem).DaliRealDevices;

            // Goes through every real device instance from bEVG_NO_MIN to bEVG_NO_MAX. Each one
            // whose assigned short address is not valid is reset to default, and those with a
            // valid one are kept.
            for (uint nNumber = DaliConst.bEVG_NO_MIN; nNumber <= DaliConst.bEVG_NO_MAX; nNumber++)
            {
                IDeviceParameterDaliRealDevice realDevice = realDevices.GetRealDevice(nNumber);
                if (!DaliHelper.IsValidShortAddress(realDevice.AssignedShortAddress))
                {
                    realDevice.ResetToDefault();
                }
            }
        }

        public void SaveDaliGroupsEmptyContainersToDatabase(EnumDaliSystem _eDaliSystem, List<EmptyContainerTable> _liEmptyContainers)
        {
            GetDaliSystem(_eDaliSystem).DaliGroups.EmptyContainers = _liEmptyContainers;
        }

        public void SaveDaliGroupsGroupAssignmentsToDatabase(EnumDaliSystem _eDaliSystem, List<GroupAssignmentTable> _liGroupAssignments)
        {
            GetDaliSystem(_eDaliSystem).DaliGroups.GroupAssignments = _liGroupAssignments;
        }

        public void SaveDaliGroupToDatabase(EnumDaliSystem _eDaliSystem, IDaliGroup _daliGroup)
        {
            // Only the name is written, to the group parameters with the same instance number.
            GetDaliSystem(_eDaliSystem).DaliGroups.GetDaliGroup(_daliGroup.InstanceNumber).Name = _daliGroup.Name;
        }

        public void SaveDaliRealDeviceToDatabase(EnumDaliSystem _eDaliSystem, IDaliRealDevice _daliRealDevice)
        {
            // The entry is picked by the instance number of the given device, not by its short
            // address.
            IDeviceParameterDaliRealDevice realDevice = GetDaliSystem(_eDaliSystem).DaliRealDevices.GetRealDevice(_daliRealDevice.InstanceNumber);
            List<EnumDaliDeviceType> liDeviceTypes = new List<EnumDaliDeviceType>();
            List<SubInformationOfDaliDeviceType> liSubInfos = new List<SubInformationOfDaliDeviceType>();

            // Device types and sub infos are split into two lists in the same order, so entry i of
            // one belongs to entry i of the other.
            foreach (IDaliDeviceTypeAndSubInfo typeAndSubInfo in _daliRealDevice.DaliDeviceTypeAndSubInfos)
            {
                liDeviceTypes.Add(typeAndSubInfo.DaliDeviceType);
                liSubInfos.Add(typeAndSubInfo.SubInfo);
            }

            realDevice.ShortAddress = _daliRealDevice.ShortAddress;
            realDevice.DeviceTypes = liDeviceTypes;
            realDevice.SubInfos = liSubInfos;
            realDevice.Name = _daliRealDevice.Name;
            realDevice.LongAddress = _daliRealDevice.LongAddress;
            realDevice.CommissioningState = _daliRealDevice.CommissioningState;
            realDevice.AssignedShortAddress = _daliRealDevice.AssignedShortAddress;
            realDevice.AssignedName = _daliRealDevice.AssignedName;
        }

        public void SaveDaliRealDevicesToDatabase(EnumDaliSystem _eDaliSystem, List<IDaliRealDevice> _daliRealDevices)
        {
            foreach (IDaliRealDevice realDevice in _daliRealDevices)
            {
                SaveDaliRealDeviceToDatabase(_eDaliSystem, realDevice);
            }
        }

        public void SaveDaliSingleDeviceToDatabase(EnumDaliSystem _eDaliSystem, IDaliSingleDevice _singleDevice)
        {
            IDeviceParameterDaliSingleDevice singleDevice = GetDaliSystem(_eDaliSystem).DaliSingleDevices.GetSingleDevice(_singleDevice.InstanceNumber);

            singleDevice.ShortAddress = _singleDevice.ShortAddress;
            singleDevice.Name = _singleDevice.Name;
            singleDevice.IsAssigned = _singleDevice.IsAssigned;
            singleDevice.CommissioningState = _singleDevice.CommissioningState;
        }

        /// <summary>
        /// Real devices are tested first, then single devices, then groups; an object that matches
        /// none of the three is skipped.
        /// </summary>
        public void SaveCommissioningData(EnumDaliSystem _eDaliSystem, List<IDaliBaseDevice> _daliDevices)
        {
            foreach (IDaliBaseDevice daliDevice in _daliDevices)
            {
                if (daliDevice is IDaliRealDevice realDevice)
                {
                    SaveDaliRealDeviceToDatabase(_eDaliSystem, realDevice);
                }
                else if (daliDevice is IDaliSingleDevice singleDevice)
                {
                    SaveDaliSingleDeviceToDatabase(_eDaliSystem, singleDevice);
                }
                else if (daliDevice is IDaliGroup daliGroup)
                {
                    SaveDaliGroupToDatabase(_eDaliSystem, daliGroup);
                }
            }
        }

        public void RegisterEventHandlerDevicePropertyChanged()
        {
            // Calling it again while registered does nothing.
            if (m_device != null && !m_fDevicePropertyChangedRegistered)
            {
                m_device.PropertyChanged += OnDevice_PropertyChanged;
                m_fDevicePropertyChangedRegistered = true;
            }
        }

        public void UnregisterEventHandlerDevicePropertyChanged()
        {
            if (m_device != null && m_fDevicePropertyChangedRegistered)
            {
                m_device.PropertyChanged -= OnDevice_PropertyChanged;
                m_fDevicePropertyChangedRegistered = false;
            }
        }
        #endregion

        #region Private methods

        protected override void Dispose(bool _fDisposing)
        {
            // A second Dispose returns here.
            if (Disposed)
            {
                return;
            }

            if (_fDisposing)
            {
                UnregisterEventHandlerDevicePropertyChanged();
                // The device parameter manager is disposed before the parameter manager it was
                // built on.
                m_deviceParameters?.Dispose();
                m_parameters?.Dispose();
                m_accessMutex.Dispose();
            }

            base.Dispose(_fDisposing);
        }

        private void SetDevice(IDevice _device)
        {
            if (_device == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_device)));
            }

            // Unhooks from the old device before m_device is replaced. Done afterwards, the
            // handler would be removed from the new device while the old device kept calling it.
            UnregisterEventHandlerDevicePropertyChanged();
            m_deviceParameters?.Dispose();
            m_parameters?.Dispose();

            m_device = _device;
            m_parameters = new ParameterManager(m_log, _device);
            m_deviceParameters = new DeviceParameterManager(m_parameters);
            // Passes debug messages of the device parameters on, with this manager as sender.
            m_deviceParameters.DebugMessageEvent += (_sender, _e) => DebugMessageEvent?.Invoke(this, _e);

            // Init needs the new m_device, because the add-in data entry name contains its
            // persisted identifier.
            Init();
            RegisterEventHandlerDevicePropertyChanged();
        }

        private IDeviceParameterDaliSystem GetDaliSystem(EnumDaliSystem _eDaliSystem)
        {
            return m_deviceParameters.GetDaliSystem(_eDaliSystem);
        }

        private string GetAddinDataName()
        {
            // One entry per device: 'DeviceLastModified_' followed by the device's persisted
            // unique identifier.
            return string.Format(sADDIN_DATA_LAST_MODIFIED, m_device.PersistedUniqueIdentifier);
        }

        private void WriteLastModified(DateTime _dtLastModified)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Stores the time in the round-trip 'o' format as the text of a single LastModified
            // element.
            xmlDoc.AppendChild(xmlDoc.CreateElement("LastModified")).InnerText = _dtLastModified.ToString("o", CultureInfo.InvariantCulture);
            m_persister.WriteXmlDocument(GetAddinDataName(), xmlDoc);
        }

        //! Hands the changes of the ETS programming flags and of the last modification of the device on.
        private void OnDevice_PropertyChanged(object _sender, PropertyChangedEventArgs _e)
        {
            switch (_e.PropertyName)
            {
                case nameof(IDevice.ApplicationProgramLoaded):
                case nameof(IDevice.CommunicationPartLoaded):
                case nameof(IDevice.IndividualAddressLoaded):
                case nameof(IDevice.MediumConfigLoaded):
                case nameof(IDevice.ParametersLoaded):
                    // Reads the changed flag by name through reflection, which works because each
                    // of the five names is a bool property of IDevice.
                    bool fValue = (bool)typeof(IDevice).GetProperty(_e.PropertyName).GetValue(m_device);
                    EtsProgFlagChanged?.Invoke(this, new EtsProgFlagChangedEventArgs(_e.PropertyName, fValue));
                    break;

                case nameof(IDevice.LastModified):
                    // Fires DeviceLastModifiedChanged only when the time differs from the one last
                    // stored.
                    CheckIfDeviceLastModifiedChangedAndFireChangedEvent();
                    break;
            }
        }
        #endregion
    }
}
