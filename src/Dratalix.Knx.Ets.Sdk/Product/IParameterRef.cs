/*
 * References an IParameter and adds per-reference data: name, texts, tag, display order, access,
 * default and current values, and whether the customer can adjust it.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using Common.Types.Enumerations;
using System.ComponentModel;

public interface IParameterRef : IDomObject, INotifyPropertyChanged
{
    string Name { get; }
    string SuffixText { get; }
    string Tag { get; }
    int DisplayOrder { get; }

    object DefaultValue { get; }
    IParameter Parameter { get; }
    string Text { get; }
    Access Access { get; }
    bool CustomerAdjustable { get; }

    object Value { get; }
}
