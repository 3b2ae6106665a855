/*
 * Base for parameter types, with a name, a plugin string and an internal description, which
 * subtypes extend with their own details.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using System.ComponentModel;

public interface IParameterType : IDomObject, INotifyPropertyChanged
{
    string Name { get; }
    string Plugin { get; }
    string InternalDescription { get; }
}
