/*
 * An IP address parameter type that gives the address type and IP version.
 */
namespace Dratalix.Knx.Ets.Sdk.Product;

using Common.Types.Enumerations;

public interface IParameterTypeIPAddress : IParameterType
{
    IPAddressTypes AddressType { get; }
    IPAddressVersions Version { get; }
}
