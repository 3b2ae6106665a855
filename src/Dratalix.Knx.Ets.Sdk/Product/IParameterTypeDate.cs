/*
 * A date parameter type that states its encoding and whether the year is displayed.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using Common.Types.Enumerations;

public interface IParameterTypeDate : IParameterType
{
    bool DisplayTheYear { get; }
    ParameterTypeDateEncoding Encoding { get; }
}
