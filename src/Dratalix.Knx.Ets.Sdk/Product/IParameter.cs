/*
 * Base description of a device parameter: name, texts, access, parameter type, and a current value
 * typed only as object.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using Common.Types.Enumerations;
using System.ComponentModel;

public interface IParameter : IDomObject, INotifyPropertyChanged
{
    string Name { get; }
    bool LegacyPatchAlways { get; }
    string Text { get; }
    string SuffixText { get; }
    IParameterType ParameterType { get; }
    Access Access { get; }

    object Value { get; }
}
