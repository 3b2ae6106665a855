/*
 * Selects the verification mode used by device memory and property writes.
 */
namespace Dratalix.Knx.Ets.Sdk.Network;

public enum WriteOptions
{
    NoVerify = 0,

    AutoVerify = 1,

    Optimistic = 2,

    Verify = 3,
}
