/*
 * A floating-point parameter type with inclusive bounds, an encoding, and an increment that may be
 * null.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using Common.Types.Enumerations;

public interface IParameterTypeFloat : IParameterType
{
    double? Increment { get; }
    double MaxInclusive { get; }
    double MinInclusive { get; }
    ParameterTypeFloatEncoding Encoding { get; }
}
