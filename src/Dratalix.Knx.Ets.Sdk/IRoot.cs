/*
 * Declares top-level host operations: product and presentation languages, the licence device
 * limit, project export, navigation to project elements, and device actions such as reading device
 * info, resetting, unloading and overwriting an individual address. It also creates device and
 * network management sessions, both returned as IDisposable objects. Most operations report their
 * outcome as a bool rather than a result object.
 */
namespace Dratalix.Knx.Ets.Sdk;

using Network;
using Project;
using System;
using System.Globalization;
using System.IO;
using System.Xml;

public interface IRoot
{
    uint LicenseDeviceLimit { get; }
    CultureInfo ProductLanguage { get; }
    CultureInfo PresentationLanguage { get; }
    IXmlNamespaceResolver NamespaceResolver { get; }

    /// <summary>
    /// All three BackupDatabase overloads are marked Obsolete.
    /// </summary>
    [Obsolete]
    bool BackupDatabase(string filename);

    [Obsolete]
    bool BackupDatabase(FileInfo file);

    [Obsolete]
    bool BackupDatabase();

    void CancelPendingOperations();
    /// <summary>
    /// The returned session implements IDisposable, so the caller should dispose it when finished.
    /// </summary>
    IDeviceManagement CreateDeviceManagement(IDevice device, bool connectionless);
    INetworkManagement CreateNetworkManagement(ILine line = null);
    bool ExportProject(string filename, bool includeCatalog = true);
    bool ExportProject(FileInfo file, bool includeCatalog = true);
    void InternalizeProductData(string hardwareId);
    void InternalizeProductData(string sourceProjectId, string hardwareId);
    bool IsConnectionAvailable(IDevice device);
    bool NavigateToArea(IArea area);
    bool NavigateToBuildingPart(IBuildingPart buildingPart);
    bool NavigateToDevice(IDevice device);
    bool NavigateToLine(ILine line);
    bool NavigateToParameterDialog(IDevice device);
    bool ReadDeviceInfo(IDevice device, bool includeGroupCommunication);
    void ResetDevice(IDevice device);
    bool StartOverwritingIndividualAddress(IDevice device, ushort currentAddress);
    bool StartUnload(IDevice device, bool fullUnload);
}
