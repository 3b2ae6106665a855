/*
 * Links hardware to its application program and reports download and re-import flags, checksums
 * and the loaded image as bytes.
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

using System.ComponentModel;

public interface IHardware2Program : IDomObject, INotifyPropertyChanged
{
    IApplicationProgram ApplicationProgram { get; }
    bool NoDownloadWithoutPlugin { get; }
    bool RequiresReImport { get; }
    bool IsBrokenForEditing { get; }
    byte[] CheckSums { get; }
    byte[] LoadedImage { get; }

    string ToString();
}
