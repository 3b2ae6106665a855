/*
 * Describes a manufacturer by name, numeric id and default language, plus an order number
 * formatting script string.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using System.ComponentModel;
using System.Globalization;

public interface IManufacturer : IDomObject, INotifyPropertyChanged
{
    string Name { get; }
    ushort KnxManufacturerId { get; }
    CultureInfo DefaultLanguage { get; }
    string OrderNumberFormattingScript { get; }
}
