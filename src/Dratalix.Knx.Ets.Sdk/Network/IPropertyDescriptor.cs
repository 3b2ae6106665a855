/*
 * Describes one device property: its id, maximum element count, access byte, whether it is
 * writable, and its property type.
 */
namespace Dratalix.Knx.Ets.Sdk.Network;

using Common.Types.Enumerations;

public interface IPropertyDescriptor
{
    byte PropertyId { get; }
    ushort MaxElements { get; }
    byte Access { get; }
    bool Writable { get; }
    PropType PropertyType { get; }
}
