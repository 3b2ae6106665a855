/*
 * A picture parameter type that refers to an IBaggage and gives its horizontal alignment.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using Common.Types.Enumerations;

public interface IParameterTypePicture : IParameterType
{
    IBaggage Baggage { get; }
    HorizontalAlignment HorizontalAlignment { get; }
}
