/*
 * Identifies an application program by manufacturer, mask version, number, version and
 * fingerprint, lists the versions it replaces as bytes, and exposes its options.
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

using Product;
using Sdk.MasterData;
using System.Collections.Generic;
using System.ComponentModel;

public interface IApplicationProgram : IDomObject, INotifyPropertyChanged
{
    IManufacturer Manufacturer { get; }
    IMaskVersion MaskVersion { get; }

    IEnumerable<byte> ReplacesVersions { get; }
    ushort ApplicationNumber { get; }
    IApplicationOptions ApplicationProgramOptions { get; }
    byte ApplicationVersion { get; }
    string Fingerprint { get; }
}
