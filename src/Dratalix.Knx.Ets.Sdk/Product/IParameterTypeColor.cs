/*
 * A parameter type that adds the color space its values use.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using Common.Types.Enumerations;

public interface IParameterTypeColor : IParameterType
{
    ColorSpace Space { get; }
}
