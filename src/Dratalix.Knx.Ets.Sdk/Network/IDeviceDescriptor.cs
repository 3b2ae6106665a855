/*
 * Reports a device's mask version, as an object and as an id, and its association table format,
 * which is the only settable member.
 */
namespace Dratalix.Knx.Ets.Sdk.Network;

using MasterData;
using System;

public interface IDeviceDescriptor
{
    IMaskVersion MaskVersion { get; }
    string MaskVersionId { get; }

    [Obsolete("Please use BigAssociationTableFormat instead")]
    bool Has4ByteAssociationTableEntries { get; }

    bool BigAssociationTableFormat { get; set; }
}
