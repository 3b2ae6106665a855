namespace Dratalix.Knx.Ets.Sdk.Network;

using MasterData;

/// <summary>
/// Read-only view of the local gateway's settings; every member is get-only.
/// </summary>
public interface ILocalGatewayConfiguration
{
    int RepeaterFlag { get; }
    IMaskVersion MaskVersion { get; }
    ushort IndividualAddress { get; }
    byte[] DomainAddressAsByteArray { get; }
    int DomainAddress { get; }
    int ApduLength { get; }
    IMediumType MediumType { get; }
}
