/*
 * Describes a product of a hardware item: text, order number, rail mounting, width in millimetres,
 * description, default language and a data version.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using System.Globalization;

public interface IProduct
{
    IHardware Parent { get; }
    string Text { get; }
    string OrderNumber { get; }
    bool IsRailMounted { get; }
    float WidthInMillimeter { get; }
    string VisibleDescription { get; }
    CultureInfo DefaultLanguage { get; }
    ushort NonRegRelevantDataVersion { get; }
}
