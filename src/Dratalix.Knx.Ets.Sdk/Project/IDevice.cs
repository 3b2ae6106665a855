/*
 * Central description of a device in a project: its identity and addressing, product and
 * hardware-to-program link, parameter instances and modules, security data and load state.
 * Load-state flags such as ApplicationProgramLoaded and ParametersLoaded are settable, while most
 * security values are read-only. It raises property change notifications.
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

using Product;
using System;
using System.ComponentModel;

public interface IDevice : IDomObject, INotifyPropertyChanged
{
    /// <summary>
    /// Address and IndividualAddress are both nullable, so a device may have no address, and only
    /// Address can be set.
    /// </summary>
    ushort? Address { get; set; }

    IRefParameterInstanceRefCollection ActiveParameterInstanceRefs { get; }

    IAdditionalDeviceAddressInfoCollection AdditionalAddressInfos { get; }

    [Obsolete("Please use AdditionalAddressInfos instead")]
    IAdditionalDeviceAddressCollection AdditionalAddresses { get; }

    bool ApplicationProgramLoaded { get; set; }
    bool Broken { get; }
    string Comment { get; set; }
    bool CommunicationPartLoaded { get; set; }
    string Description { get; set; }
    /// <summary>
    /// The authentication code and the management password appear both as a string and as hash
    /// bytes, and only the password string is settable.
    /// </summary>
    string DeviceAuthenticationCode { get; }
    byte[] DeviceAuthenticationCodeHash { get; }
    byte[] DeviceManagementPasswordHash { get; }
    string DeviceManagementPassword { get; set; }

    bool DeviceSecurityMode { get; set; }

    uint DownloadCounter { get; set; }
    IHardware2Program Hardware2Program { get; }
    bool HasActiveCommunicationObjects { get; }
    bool HasAnyActivityChangedSinceLastCall { get; }
    bool HasContextMenuItems { get; }
    bool HasEtsLegacyPlugins { get; }
    bool HasIndividualAddress { get; }
    bool HasParameterDialog { get; }
    bool HasPropertyPages { get; }
    bool HasTransferParametersImplementation { get; }
    ushort? IndividualAddress { get; }
    bool IndividualAddressLoaded { get; set; }
    string IndividualAddressString { get; }
    string InstallationHints { get; set; }
    bool IsBrokenForEditing { get; }
    bool IsCoupler { get; }
    bool IsPlRepeater { get; }
    bool IsRFRetransmitter { get; }

    bool IsSecurityUsed { get; }
    bool IsSecureEnabled { get; }
    bool IsToolKeyLoaded { get; }
    DateTime LastDownload { get; }
    DateTime LastModified { get; }
    ushort LastUsedApduLength { get; }
    ILine Line { get; }

    [Obsolete("Please use LoadedDeviceAuthenticationCodeHash")]
    string LoadedDeviceAuthenticationCode { get; }

    byte[] LoadedDeviceAuthenticationCodeHash { get; }

    [Obsolete("Please use LoadedDeviceManagementPasswordHash")]
    string LoadedDeviceManagementPassword { get; }

    byte[] LoadedDeviceManagementPasswordHash { get; }
    bool LockedForEditing { get; }
    uint MaxAddresses { get; }
    uint MaxAssociations { get; }
    ushort MaxRoutingApduLength { get; }
    bool MediumConfigLoaded { get; set; }
    IModuleInstanceCollection ModuleInstances { get; }
    string Name { get; set; }
    IParameterInstanceRefCollection ParameterInstanceRefs { get; }
    bool ParametersLoaded { get; set; }
    /// <summary>
    /// Parent is the installation, while ParentCollection is the device collection that holds this
    /// device.
    /// </summary>
    IInstallation Parent { get; }
    IDeviceCollection ParentCollection { get; }
    Guid PersistedUniqueIdentifier { get; }
    IProduct Product { get; }
    ushort ReadMaxApduLength { get; }
    /// <summary>
    /// RoleAddress, SequenceNumber and SequenceNumberTimestamp are nullable and may be absent.
    /// </summary>
    byte? RoleAddress { get; }
    string RoleRefId { get; }
    ulong? SequenceNumber { get; }
    DateTime? SequenceNumberTimestamp { get; }
    /// <summary>
    /// SerialNumber is a settable byte array, while ToolKey is read-only.
    /// </summary>
    byte[] SerialNumber { get; set; }
    byte[] ToolKey { get; }
}
