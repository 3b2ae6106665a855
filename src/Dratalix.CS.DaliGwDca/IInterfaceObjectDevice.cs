/*
 * Extends an interface object with device identity data. Manufacturer id and schema version are
 * UInt16 values; hardware type, serial number, software version and build id are byte arrays. The
 * two version values are strings.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;
    using System.Runtime.CompilerServices;

    public interface IInterfaceObjectDevice : IInterfaceObject
    {
        #region Properties

        UInt16 ManufacturerId { get; }
        Byte[] HardwareType { get; }
        Byte[] SerialNumber { get; }
        Byte[] SwVersion { get; }
        Byte[] BuildId { get; }
        UInt16 SchemaVersion { get; }
        String UserStackVersion { get; }
        String UserApplicationVersion { get; }
        #endregion
    }
}
