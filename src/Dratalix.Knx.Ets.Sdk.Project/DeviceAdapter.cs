using System;
using System.ComponentModel;
using Dratalix.Knx.Ets.Sdk.eXtensions;
using Dratalix.Knx.Ets.Sdk.MasterData;
using Dratalix.Knx.Ets.Sdk.Product;
using Knx.Ets.Sdk;


namespace Dratalix.Knx.Ets.Sdk.Project
{
    /// <summary> eXtensions Project API Adapter for a <c>Device</c> instance.
    /// </summary>
    /// <remarks>
    /// Use this type if you need backward compatibility with the earlier API version.
    /// </remarks>
    public class DeviceAdapter :
        ProjectRelatedObjectWithPuidAdapter,
        IDevice
    {
        /// <summary>The underlying instance which gets exposed by the extensible API.</summary>
        private global::Knx.Ets.Sdk.Project.Device m_device;

        /// <summary> Initializes a new instance of the <see cref="DeviceAdapter"/> class.
        /// </summary>
        /// <param name="_device">The raw <c>global::Knx.Ets.Sdk.Project.Device</c> object.</param>
        public DeviceAdapter(global::Knx.Ets.Sdk.Project.Device _device)
            : base(_device)
        {
            m_device = _device;
            RegisterEvents();
        }

        /// <summary>Sets the event listeners.</summary>
        private void RegisterEvents()
        {
            UnregisterEvents();
            ((global::Knx.Ets.Sdk.DomObject)m_device).PropertyChanged += OnDevice_PropertyChanged;
        }

        /// <summary>Unsubscribes all previously subscribed event handlers from the raised events.</summary>
        private void UnregisterEvents()
        {
            ((global::Knx.Ets.Sdk.DomObject)m_device).PropertyChanged -= OnDevice_PropertyChanged;
        }

    // EVENT: PropertyChanged

        /// <summary>Event handler for the <see cref="global::Knx.Ets.Sdk.DomObject.PropertyChanged">DomObject PropertyChanged</see> event.
    /// </summary>
    /// <param name="sender">Sender of the DomObject event.</param>
    /// <param name="e">event arguments.</param>
        private void OnDevice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(e);
        }

        /// <summary> Gets the raw <c>Device</c> object instance.
        /// </summary>
        public global::Knx.Ets.Sdk.Project.Device RawObject { get { return m_device; } }


        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        public Nullable<ushort> Address
        {
            get
            {
                return m_device.Address;
            }
            set
            {
                m_device.Address = value;
            }
        }

        /// <summary>
        /// Gets the active parameter instance references.
        /// </summary>
        /// <value>
        /// The active parameter instance references.
        /// </value>
        public IRefParameterInstanceRefCollection ActiveParameterInstanceRefs
        {
            get
            {
                if (m_device.ActiveParameterInstanceRefs == null)
                {
                    return null;
                }

                return new RefParameterInstanceRefCollectionAdapter(m_device.ActiveParameterInstanceRefs);
            }
        }

        /// <summary>
        /// Gets the additional address infos.
        /// </summary>
        /// <value>
        /// The additional address infos.
        /// </value>
        public IAdditionalDeviceAddressInfoCollection AdditionalAddressInfos
        {
            get
            {
                if (m_device.AdditionalAddressInfos == null)
                {
                    return null;
                }

                return new AdditionalDeviceAddressInfoCollectionAdapter(m_device.AdditionalAddressInfos);
            }
        }

        /// <summary>
        /// Gets the additional addresses.
        /// </summary>
        /// <value>
        /// The additional addresses.
        /// </value>
        [Obsolete("Please use AdditionalAddressInfos instead", false)]
        public IAdditionalDeviceAddressCollection AdditionalAddresses
        {
            get
            {
                if (m_device.AdditionalAddresses == null)
                {
                    return null;
                }

                return new AdditionalDeviceAddressCollectionAdapter(m_device.AdditionalAddresses);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [application program loaded].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [application program loaded]; otherwise, <c>false</c>.
        /// </value>
        public bool ApplicationProgramLoaded
        {
            get
            {
                return m_device.ApplicationProgramLoaded;
            }
            set
            {
                m_device.ApplicationProgramLoaded = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="DeviceAdapter"/> is broken.
        /// </summary>
        /// <value>
        ///   <c>true</c> if broken; otherwise, <c>false</c>.
        /// </value>
        public bool Broken
        {
            get
            {
                return m_device.Broken;
            }
        }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        public string Comment
        {
            get
            {
                return m_device.Comment;
            }
            set
            {
                m_device.Comment = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [communication part loaded].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [communication part loaded]; otherwise, <c>false</c>.
        /// </value>
        public bool CommunicationPartLoaded
        {
            get
            {
                return m_device.CommunicationPartLoaded;
            }
            set
            {
                m_device.CommunicationPartLoaded = value;
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get
            {
                return m_device.Description;
            }
            set
            {
                m_device.Description = value;
            }
        }

        /// <summary>
        /// Gets the device authentication code.
        /// </summary>
        /// <value>
        /// The device authentication code.
        /// </value>
        public string DeviceAuthenticationCode => m_device.DeviceAuthenticationCode;

        /// <summary>
        /// Gets the device authentication code hash.
        /// </summary>
        /// <value>
        /// The device authentication code hash.
        /// </value>
        public byte[] DeviceAuthenticationCodeHash => m_device.DeviceAuthenticationCodeHash;

        /// <summary>
        /// Gets or sets the device management password.
        /// </summary>
        /// <value>
        /// The device management password.
        /// </value>
        public string DeviceManagementPassword
        {
            get
            {
                return m_device.DeviceManagementPassword;
            }
            set
            {
                m_device.DeviceManagementPassword = value;
            }
        }

        /// <summary>
        /// Gets the device management password hash.
        /// </summary>
        /// <value>
        /// The device management password hash.
        /// </value>
        public byte[] DeviceManagementPasswordHash => m_device.DeviceManagementPasswordHash;

        /// <summary>
        /// Gets or sets a value indicating whether [device security mode].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [device security mode]; otherwise, <c>false</c>.
        /// </value>
        public bool DeviceSecurityMode
        {
            get
            {
                return m_device.DeviceSecurityMode;
            }
            set
            {
                m_device.DeviceSecurityMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the download counter.
        /// </summary>
        /// <value>
        /// The download counter.
        /// </value>
        public uint DownloadCounter
        {
            get
            {
                return m_device.DownloadCounter;
            }
            set
            {
                m_device.DownloadCounter = value;
            }
        }

        /// <summary>
        /// Gets the hardware2 program.
        /// </summary>
        /// <value>
        /// The hardware2 program.
        /// </value>
        public IHardware2Program Hardware2Program
        {
            get
            {
                if (m_device.Hardware2Program == null)
                {
                    return null;
                }

                return new Hardware2ProgramAdapter(m_device.Hardware2Program);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has active communications objects.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has active communications objects; otherwise, <c>false</c>.
        /// </value>
        public bool HasActiveCommunicationObjects => m_device.HasActiveCommunicationObjects;

        /// <summary>
        /// Gets a value indicating whether this instance has any activity changed since last call.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has any activity changed since last call; otherwise, <c>false</c>.
        /// </value>
        public bool HasAnyActivityChangedSinceLastCall => m_device.HasAnyActivityChangedSinceLastCall;

        /// <summary>
        /// Gets a value indicating whether this instance has context menu items.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has context menu items; otherwise, <c>false</c>.
        /// </value>
        public bool HasContextMenuItems => m_device.HasContextMenuItems;

        /// <summary>
        /// Gets a value indicating whether this instance has ets legacy plugins.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has ets legacy plugins; otherwise, <c>false</c>.
        /// </value>
        public bool HasEtsLegacyPlugins => m_device.HasEtsLegacyPlugins;

        /// <summary>
        /// Gets a value indicating whether this instance has individual address.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has individual address; otherwise, <c>false</c>.
        /// </value>
        public bool HasIndividualAddress => m_device.HasIndividualAddress;

        /// <summary>
        /// Gets a value indicating whether this instance has parameter dialog.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has parameter dialog; otherwise, <c>false</c>.
        /// </value>
        public bool HasParameterDialog => m_device.HasParameterDialog;

        /// <summary>
        /// Gets a value indicating whether this instance has property pages.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has property pages; otherwise, <c>false</c>.
        /// </value>
        public bool HasPropertyPages => m_device.HasPropertyPages;

        /// <summary>
        /// Gets a value indicating whether this instance has transfer parameters implementation.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has transfer parameters implementation; otherwise, <c>false</c>.
        /// </value>
        public bool HasTransferParametersImplementation => m_device.HasTransferParametersImplementation;

        /// <summary>
        /// Gets the individual address.
        /// </summary>
        /// <value>
        /// The individual address.
        /// </value>
        public Nullable<ushort> IndividualAddress
        {
            get
            {
                return m_device.IndividualAddress;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [individual address loaded].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [individual address loaded]; otherwise, <c>false</c>.
        /// </value>
        public bool IndividualAddressLoaded
        {
            get
            {
                return m_device.IndividualAddressLoaded;
            }
            set
            {
                m_device.IndividualAddressLoaded = value;
            }
        }

        /// <summary>
        /// Gets the individual address string.
        /// </summary>
        /// <value>
        /// The individual address string.
        /// </value>
        public string IndividualAddressString => m_device.IndividualAddressString;

        /// <summary>
        /// Gets or sets the installation hints.
        /// </summary>
        /// <value>
        /// The installation hints.
        /// </value>
        public string InstallationHints
        {
            get
            {
                return m_device.InstallationHints;
            }
            set
            {
                m_device.InstallationHints = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is broken for editing.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is broken for editing; otherwise, <c>false</c>.
        /// </value>
        public bool IsBrokenForEditing => m_device.IsBrokenForEditing;

        /// <summary>
        /// Gets a value indicating whether this instance is coupler.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is coupler; otherwise, <c>false</c>.
        /// </value>
        public bool IsCoupler => m_device.IsCoupler;

        /// <summary>
        /// Gets a value indicating whether this instance is pl repeater.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is pl repeater; otherwise, <c>false</c>.
        /// </value>
        public bool IsPlRepeater => m_device.IsPlRepeater;

        /// <summary>
        /// Gets a value indicating whether this instance is RF retransmitter.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is RF retransmitter; otherwise, <c>false</c>.
        /// </value>
        public bool IsRFRetransmitter => m_device.IsRFRetransmitter;

        /// <summary>
        /// Gets a value indicating whether this instance is secure enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is secure enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsSecureEnabled => m_device.IsSecureEnabled;

        /// <summary>
        /// Gets a value indicating whether this instance is security used.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is security used; otherwise, <c>false</c>.
        /// </value>
        public bool IsSecurityUsed => m_device.IsSecurityUsed;

        /// <summary>
        /// Gets a value indicating whether this instance is tool key loaded.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is tool key loaded; otherwise, <c>false</c>.
        /// </value>
        public bool IsToolKeyLoaded => m_device.IsToolKeyLoaded;

        /// <summary>
        /// Gets the last download.
        /// </summary>
        /// <value>
        /// The last download.
        /// </value>
        public DateTime LastDownload => m_device.LastDownload;

        /// <summary>
        /// Gets the last modified.
        /// </summary>
        /// <value>
        /// The last modified.
        /// </value>
        public DateTime LastModified => m_device.LastModified;

        /// <summary>
        /// Gets the length of the last used APDU.
        /// </summary>
        /// <value>
        /// The length of the last used APDU.
        /// </value>
        public ushort LastUsedApduLength => m_device.LastUsedApduLength;

        /// <summary>
        /// Gets the line.
        /// </summary>
        /// <value>
        /// The line.
        /// </value>
        public ILine Line
        {
            get
            {
                if (m_device.Line == null)
                {
                    return null;
                }

                return new LineAdapter(m_device.Line);
            }
        }

        /// <summary>
        /// Gets a value indicating whether [locked for editing].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [locked for editing]; otherwise, <c>false</c>.
        /// </value>
        public bool LockedForEditing => m_device.LockedForEditing;

        /// <summary>
        /// Gets the loaded device authentication code.
        /// </summary>
        /// <value>
        /// The loaded device authentication code.
        /// </value>
        [Obsolete("Please use LoadedDeviceAuthenticationCodeHash", false)]
        public string LoadedDeviceAuthenticationCode => m_device.LoadedDeviceAuthenticationCode;

        /// <summary>
        /// Gets the loaded device authentication code hash.
        /// </summary>
        /// <value>
        /// The loaded device authentication code hash.
        /// </value>
        public byte[] LoadedDeviceAuthenticationCodeHash => m_device.LoadedDeviceAuthenticationCodeHash;

        /// <summary>
        /// Gets the loaded device management password.
        /// </summary>
        /// <value>
        /// The loaded device management password.
        /// </value>
        [Obsolete("Please use LoadedDeviceManagementPasswordHash", false)]
        public string LoadedDeviceManagementPassword => m_device.LoadedDeviceManagementPassword;

        /// <summary>
        /// Gets the loaded device management password hash.
        /// </summary>
        /// <value>
        /// The loaded device management password hash.
        /// </value>
        public byte[] LoadedDeviceManagementPasswordHash => m_device.LoadedDeviceManagementPasswordHash;

        /// <summary>
        /// Gets the maximum addresses.
        /// </summary>
        /// <value>
        /// The maximum addresses.
        /// </value>
        public uint MaxAddresses => m_device.MaxAddresses;

        /// <summary>
        /// Gets the maximum associations.
        /// </summary>
        /// <value>
        /// The maximum associations.
        /// </value>
        public uint MaxAssociations => m_device.MaxAssociations;

        /// <summary>
        /// Gets the length of the maximum routing APDU.
        /// </summary>
        /// <value>
        /// The length of the maximum routing APDU.
        /// </value>
        public ushort MaxRoutingApduLength => m_device.MaxRoutingApduLength;

        /// <summary>
        /// Gets or sets a value indicating whether [medium configuration loaded].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [medium configuration loaded]; otherwise, <c>false</c>.
        /// </value>
        public bool MediumConfigLoaded
        {
            get
            {
                return m_device.MediumConfigLoaded;
            }
            set
            {
                m_device.MediumConfigLoaded = value;
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return m_device.Name;
            }
            set
            {
                m_device.Name = value;
            }
        }

        /// <summary>
        /// Gets the parameter instance refs.
        /// </summary>
        /// <value>
        /// The parameter instance refs.
        /// </value>
        public IParameterInstanceRefCollection ParameterInstanceRefs
        {
            get
            {
                if (m_device.ParameterInstanceRefs == null)
                {
                    return null;
                }

                return new ParameterInstanceRefCollectionAdapter(m_device.ParameterInstanceRefs);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [parameters loaded].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [parameters loaded]; otherwise, <c>false</c>.
        /// </value>
        public bool ParametersLoaded
        {
            get
            {
                return m_device.ParametersLoaded;
            }
            set
            {
                m_device.ParametersLoaded = value;
            }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public IInstallation Parent
        {
            get
            {
                if (m_device.Parent == null)
                {
                    return null;
                }

                return new InstallationAdapter(m_device.Parent);
            }
        }

        /// <summary>
        /// Gets the parent collection.
        /// </summary>
        /// <value>
        /// The parent collection.
        /// </value>
        public IDeviceCollection ParentCollection
        {
            get
            {
                if (m_device.ParentCollection == null)
                {
                    return null;
                }

                return new DeviceCollectionAdapter(m_device.ParentCollection);
            }
        }

        /// <summary>
        /// Gets the persisted unique identifier.
        /// </summary>
        /// <value>
        /// The persisted unique identifier.
        /// </value>
        public Guid PersistedUniqueIdentifier => m_device.PersistedUniqueIdentifier;

        /// <summary>
        /// Gets the product.
        /// </summary>
        /// <value>
        /// The product.
        /// </value>
        public IProduct Product
        {
            get
            {
                if (m_device.Product == null)
                {
                    return null;
                }

                return new ProductAdapter(m_device.Product);
            }
        }

        /// <summary>
        /// Gets the length of the read maximum APDU.
        /// </summary>
        /// <value>
        /// The length of the read maximum APDU.
        /// </value>
        public ushort ReadMaxApduLength => m_device.ReadMaxApduLength;

        /// <summary>
        /// Gets the role address.
        /// </summary>
        /// <value>
        /// The role address.
        /// </value>
        public byte? RoleAddress => m_device.RoleAddress;

        /// <summary>
        /// Gets the role reference identifier.
        /// </summary>
        /// <value>
        /// The role reference identifier.
        /// </value>
        public string RoleRefId => m_device.RoleRefId;

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        public byte[] SerialNumber
        {
            get
            {
                return m_device.SerialNumber;
            }
            set
            {
                m_device.SerialNumber = value;
            }
        }

        /// <summary>
        /// Gets the sequence number timestamp.
        /// </summary>
        /// <value>
        /// The sequence number timestamp.
        /// </value>
        public Nullable<DateTime> SequenceNumberTimestamp => m_device.SequenceNumberTimestamp;

        /// <summary>
        /// Gets the sequence number.
        /// </summary>
        /// <value>
        /// The sequence number.
        /// </value>
        public Nullable<ulong> SequenceNumber => m_device.SequenceNumber;

        /// <summary>
        /// Gets the tool key.
        /// </summary>
        /// <value>
        /// The tool key.
        /// </value>
        public byte[] ToolKey => m_device.ToolKey;

        /// <summary>
        /// Gets the module instances.
        /// </summary>
        /// <value>
        /// The module instances.
        /// </value>
        public IModuleInstanceCollection ModuleInstances
        {
            get
            {
                if (m_device.ModuleInstances == null)
                {
                    return null;
                }

                return new ModuleInstanceCollectionAdapter(m_device.ModuleInstances);
            }
        }
    }
}
