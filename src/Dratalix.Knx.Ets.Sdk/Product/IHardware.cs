/*
 * Describes a manufacturer's hardware item: name, serial number, version numbers and bus current.
 * A set of flags classifies it, for example as coupler, power supply, cable or accessory, and
 * shows whether it has an individual address or application programs.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using System.ComponentModel;

public interface IHardware : IDomObject, INotifyPropertyChanged
{
    bool IsIpEnabled { get; }
    ushort NonRegRelevantDataVersion { get; }
    bool NoDownloadWithoutPlugIn { get; }
    bool IsPowerSupply { get; }
    bool IsPowerLineSignalFilter { get; }
    bool RuntimeUnidirectional { get; }
    bool IsRFRetransmitter { get; }
    bool IsPowerLineRepeater { get; }
    ushort VersionNumber { get; }
    bool IsCoupler { get; }
    bool IsChoke { get; }
    bool IsCable { get; }
    bool IsAccessory { get; }
    bool HasIndividualAddress { get; }
    bool HasApplicationProgram2 { get; }
    bool HasApplicationProgram { get; }
    float BusCurrent { get; }
    string Name { get; }
    IManufacturer Parent { get; }
    string SerialNumber { get; }
}
