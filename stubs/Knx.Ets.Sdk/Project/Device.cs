// Stand-in for the ETS SDK (Knx.Ets.Sdk.Project): a device of the in-memory ETS project with its
// parameter instances, module instances and additional addresses. ETS is the host and is not here.
using System;
using System.Collections.Generic;
using System.Linq;
using Knx.Ets.Sdk.Product;
using Knx.Ets.Sdk.Simulation;

namespace Knx.Ets.Sdk.Project
{
    public class Device : ProjectRelatedObjectWithPuid
    {
        private string m_sName;
        private string m_sComment;
        private string m_sDescription;
        private ushort? m_nnAddress;
        //! ETS tells its subscribers when these change (the programming flags and the last change of a parameter).
        private bool m_fApplicationProgramLoaded;
        private bool m_fCommunicationPartLoaded;
        private bool m_fIndividualAddressLoaded;
        private bool m_fMediumConfigLoaded;
        private bool m_fParametersLoaded;
        private DateTime m_dtLastModified;

        internal Device(Installation _installation, Line _line, Product.Product _product)
        {
            Parent = _installation;
            Line = _line;
            Product = _product;
            Hardware2Program = _product?.Hardware2Program;
            m_sName = _product?.Text;
            ParameterInstanceRefs = new ParameterInstanceRefCollection();
            ModuleInstances = new ModuleInstanceCollection();
            //! The active parameters of the device are its own and those of its module instances.
            ActiveParameterInstanceRefs = new RefParameterInstanceRefCollection(
                () => ParameterInstanceRefs.Concat(ModuleInstances.SelectMany(m => m.ParameterInstanceRefs)).Where(p => p.IsActive));
            AdditionalAddressInfos = new AdditionalDeviceAddressInfoCollection(this);
            AdditionalAddresses = new AdditionalDeviceAddressCollection(AdditionalAddressInfos);
            ApplicationProgram application = Hardware2Program?.ApplicationProgram;
            if (application != null)
            {
                foreach (ParameterRef parameterRef in application.ParameterRefs)
                    ParameterInstanceRefs.AddItem(new ParameterInstanceRef(this, parameterRef));
                foreach (ModuleDefinition module in application.Modules)
                    ModuleInstances.AddItem(new ModuleInstance(this, ModuleInstances, module));
                if (application.HardwareType != null)
                    Gateway = new SimulatedGateway(application.HardwareType, this);
            }
            LastModified = DateTime.Now;
        }

        //! The simulated device that answers at this device's address; null: no device answers.
        public SimulatedGateway Gateway { get; set; }

        public ushort? Address { get => m_nnAddress; set => Set(ref m_nnAddress, value); }
        public RefParameterInstanceRefCollection ActiveParameterInstanceRefs { get; }
        public AdditionalDeviceAddressInfoCollection AdditionalAddressInfos { get; }
        public AdditionalDeviceAddressCollection AdditionalAddresses { get; }
        public bool ApplicationProgramLoaded { get => m_fApplicationProgramLoaded; set => Set(ref m_fApplicationProgramLoaded, value); }
        public bool Broken { get; set; }
        public string Comment { get => m_sComment; set => Set(ref m_sComment, value); }
        public bool CommunicationPartLoaded { get => m_fCommunicationPartLoaded; set => Set(ref m_fCommunicationPartLoaded, value); }
        public string Description { get => m_sDescription; set => Set(ref m_sDescription, value); }
        public string DeviceAuthenticationCode { get; set; }
        public byte[] DeviceAuthenticationCodeHash { get; set; }
        public string DeviceManagementPassword { get; set; }
        public byte[] DeviceManagementPasswordHash { get; set; }
        public bool DeviceSecurityMode { get; set; }
        public uint DownloadCounter { get; set; }
        public Hardware2Program Hardware2Program { get; }
        public bool HasActiveCommunicationObjects { get; set; }
        public bool HasAnyActivityChangedSinceLastCall { get; set; }
        public bool HasContextMenuItems { get; set; }
        public bool HasEtsLegacyPlugins { get; set; }
        public bool HasIndividualAddress => Address != null;
        public bool HasParameterDialog { get; set; } = true;
        public bool HasPropertyPages { get; set; }
        public bool HasTransferParametersImplementation { get; set; }
        public ushort? IndividualAddress => (Address == null || Line == null) ? (ushort?)null : (ushort)((Line.Area.Address << 12) | (Line.Address << 8) | (Address.Value & 0xFF));
        public bool IndividualAddressLoaded { get => m_fIndividualAddressLoaded; set => Set(ref m_fIndividualAddressLoaded, value); }
        public string IndividualAddressString => (Line == null || Address == null) ? null : Line.AddressString + "." + Address;
        public string InstallationHints { get; set; }
        public bool IsBrokenForEditing { get; set; }
        public bool IsCoupler { get; set; }
        public bool IsPlRepeater { get; set; }
        public bool IsRFRetransmitter { get; set; }
        public bool IsSecureEnabled { get; set; }
        public bool IsSecurityUsed { get; set; }
        public bool IsToolKeyLoaded { get; set; }
        public DateTime LastDownload { get; set; }
        public DateTime LastModified { get => m_dtLastModified; set => Set(ref m_dtLastModified, value); }
        public ushort LastUsedApduLength { get; set; }
        public Line Line { get; set; }
        public bool LockedForEditing { get; set; }
        public string LoadedDeviceAuthenticationCode { get; set; }
        public byte[] LoadedDeviceAuthenticationCodeHash { get; set; }
        public string LoadedDeviceManagementPassword { get; set; }
        public byte[] LoadedDeviceManagementPasswordHash { get; set; }
        public uint MaxAddresses { get; set; } = 255;
        public uint MaxAssociations { get; set; } = 255;
        public ushort MaxRoutingApduLength { get; set; } = 15;
        public bool MediumConfigLoaded { get => m_fMediumConfigLoaded; set => Set(ref m_fMediumConfigLoaded, value); }
        public ModuleInstanceCollection ModuleInstances { get; }
        public string Name { get => m_sName; set => Set(ref m_sName, value); }
        public ParameterInstanceRefCollection ParameterInstanceRefs { get; }
        public bool ParametersLoaded { get => m_fParametersLoaded; set => Set(ref m_fParametersLoaded, value); }
        public Installation Parent { get; }
        public DeviceCollection ParentCollection => Parent.AllDevices;
        public Guid PersistedUniqueIdentifier { get; } = Guid.NewGuid();
        public Product.Product Product { get; }
        public ushort ReadMaxApduLength { get; set; } = 15;
        public byte? RoleAddress { get; set; }
        public string RoleRefId { get; set; }
        public ulong? SequenceNumber { get; set; }
        public DateTime? SequenceNumberTimestamp { get; set; }
        public byte[] SerialNumber { get; set; }
        public byte[] ToolKey { get; set; }

        public override Installation ParentInstallation => Parent;
    }

    public class DeviceCollection : DomCollection<Device>
    {
        public DeviceCollection(Installation _installation)
        {
            Parent = _installation;
        }

        public Installation Parent { get; }

        public Device this[ushort _nIndividualAddress] => m_liItems.FirstOrDefault(d => d.IndividualAddress == _nIndividualAddress);

        internal Device Add(Device _device) => AddItem(_device);

        public void Delete(Device _device)
        {
            foreach (BuildingPart buildingPart in Parent.Buildings)
                buildingPart.Unlink(_device);
            RemoveItem(_device);
        }
    }

    public class RefDeviceCollection : RefCollection<Device>
    {
        public RefDeviceCollection(Func<IEnumerable<Device>> _fnItems) : base(_fnItems) { }

        public Device this[ushort _nIndividualAddress] => this.FirstOrDefault(d => d.IndividualAddress == _nIndividualAddress);
    }

    public class AdditionalDeviceAddressInfo
    {
        public ushort Address { get; set; }
        public string Comment { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public AdditionalDeviceAddressInfoCollection ParentCollection { get; internal set; }
    }

    public class AdditionalDeviceAddressInfoCollection : DomCollection<AdditionalDeviceAddressInfo>
    {
        public AdditionalDeviceAddressInfoCollection(Device _device)
        {
            Parent = _device;
        }

        public Device Parent { get; }

        public void Add(IEnumerable<ushort> _additionalAddresses)
        {
            foreach (ushort nAddress in _additionalAddresses)
                AddItem(new AdditionalDeviceAddressInfo { Address = nAddress, ParentCollection = this });
        }
    }

    //! The older view of the additional addresses: the addresses alone.
    public class AdditionalDeviceAddressCollection : IEnumerable<ushort>
    {
        private readonly AdditionalDeviceAddressInfoCollection m_infos;

        public AdditionalDeviceAddressCollection(AdditionalDeviceAddressInfoCollection _infos)
        {
            m_infos = _infos;
        }

        public ushort this[int _nIndex] => m_infos[_nIndex].Address;
        public int Count => m_infos.Count;
        public Device Parent => m_infos.Parent;

        public void Add(ushort _nAdditionalAddress) => m_infos.Add(new[] { _nAdditionalAddress });
        public void Add(IEnumerable<ushort> _additionalAddresses) => m_infos.Add(_additionalAddresses);

        public IEnumerator<ushort> GetEnumerator() => m_infos.Select(i => i.Address).GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ChannelInstance : ProjectRelatedObject
    {
        public ChannelInstance(Device _device)
        {
            Parent = _device;
        }

        public Device Parent { get; }

        public override Installation ParentInstallation => Parent.Parent;
    }

    public class RefChannelInstanceCollection : RefCollection<ChannelInstance>
    {
        public RefChannelInstanceCollection(Func<IEnumerable<ChannelInstance>> _fnItems) : base(_fnItems) { }
    }

    public class ModuleInstance : ProjectRelatedObjectWithPuid
    {
        public ModuleInstance(Device _device, ModuleInstanceCollection _parentCollection, ModuleDefinition _module)
            : base(CreateId(_device, _parentCollection, _module))
        {
            Parent = _device;
            ParentCollection = _parentCollection;
            ModuleId = _module.Id;
            SubModuleId = _module.SubModuleId;
            ParameterInstanceRefs = new ParameterInstanceRefCollection();
            foreach (ParameterRef parameterRef in _module.ParameterRefs)
                ParameterInstanceRefs.AddItem(new ParameterInstanceRef(_device, parameterRef, this));
            ActiveParameterInstanceRefs = new RefParameterInstanceRefCollection(() => ParameterInstanceRefs.Where(p => p.IsActive));
        }

        public Device Parent { get; }
        public string ModuleId { get; }
        public string SubModuleId { get; }
        public ModuleInstanceCollection ParentCollection { get; }
        public ParameterInstanceRefCollection ParameterInstanceRefs { get; }
        public RefParameterInstanceRefCollection ActiveParameterInstanceRefs { get; }

        public override Installation ParentInstallation => Parent.Parent;

        public override string ToString() => ModuleId;

        //! The id as ETS gives it: project, device, module and the number of the module's instance in the device
        //! (e.g. P-0000-0_DI-7_M-008E_A-01CF-10-0001_MD-Group_M-2_MI-3).
        private static string CreateId(Device _device, ModuleInstanceCollection _parentCollection, ModuleDefinition _module)
        {
            int nInstance = _parentCollection.Count(m => m.ModuleId == _module.Id) + 1;
            return string.Format("P-{0:X4}-0_DI-{1}_{2}_MI-{3}", _device.Parent.Parent.ProjectId, _device.Puid, _module.Id, nInstance);
        }
    }

    public class ModuleInstanceCollection : DomCollection<ModuleInstance>
    {
    }

    //! The value of one parameter of one device (or of one module instance of it).
    public class ParameterInstanceRef : ProjectRelatedObjectWithPuid
    {
        private object m_value;

        public ParameterInstanceRef(Device _device, ParameterRef _parameterRef, ModuleInstance _moduleInstance = null)
        {
            Parent = _device;
            ParameterRef = _parameterRef;
            m_value = _parameterRef.DefaultValue;
            UniqueId = (_moduleInstance == null ? "" : _moduleInstance.ModuleId + "_") + _parameterRef.Id;
        }

        public Device Parent { get; }
        public ParameterRef ParameterRef { get; }
        public string UniqueId { get; }
        public string Name => ParameterRef.Name;

        //! In the stand-in every parameter is visible: no dialog conditions are evaluated.
        public bool IsActive => true;
        public bool IsDefault => Equals(m_value, ParameterRef.DefaultValue)
            || (m_value is byte[] baValue && ParameterRef.DefaultValue is byte[] baDefault && baValue.SequenceEqual(baDefault));

        public object Value
        {
            get => m_value;
            set
            {
                Set(ref m_value, ParameterRef.Parameter.ParameterType.ToValue(value));
                Parent.LastModified = DateTime.Now;
            }
        }

        public override Installation ParentInstallation => Parent.Parent;
    }

    public class ParameterInstanceRefCollection : DomCollection<ParameterInstanceRef>
    {
    }

    public class RefParameterInstanceRefCollection : RefCollection<ParameterInstanceRef>
    {
        public RefParameterInstanceRefCollection(Func<IEnumerable<ParameterInstanceRef>> _fnItems) : base(_fnItems) { }

        public ParameterInstanceRef this[string _sName] => this.FirstOrDefault(p => p.Name == _sName);
    }
}
