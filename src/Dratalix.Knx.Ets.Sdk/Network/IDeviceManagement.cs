/*
 * Declares a disposable session for managing one device: connecting and disconnecting, restarting,
 * reading and writing properties and memory, invoking function properties and changing
 * authorization. Property calls address data by object index and property id, and startElement
 * with count selects a range of elements. Writes take a mask array and a WriteOptions value that
 * picks the verification mode.
 */
namespace Dratalix.Knx.Ets.Sdk.Network;

using Common.Types.Enumerations;
using System;

public interface IDeviceManagement : IDisposable
{
    byte AccessLevel { get; }
    int MaxApduLength { get; }
    bool IsDirectConnection { get; }
    /// <summary>
    /// Unlike MaxApduLength, which is read-only, MaxUsedApduLength can be set by the caller.
    /// </summary>
    int MaxUsedApduLength { get; set; }

    void CompareProperty(byte objectIndex, byte propertyId, PropType propertyType, ushort startElement, ushort count, byte[] data, byte[] mask);

    void Connect();

    void Disconnect();

    IDeviceDescriptor GetDeviceDescriptor();

    /// <summary>
    /// The result byte is returned directly, and returnedBytes is passed by ref, so the method can
    /// replace the caller's array.
    /// </summary>
    byte InvokeFunctionProperty(byte objectIndex, byte propertyId, byte[] data, ref byte[] returnedBytes);

    byte LocateObject(ushort objectType, byte occurrence);

    byte ReadFunctionProperty(byte objectIndex, byte propertyId, byte[] data, ref byte[] returnedBytes);

    byte[] ReadProperty(byte objectIndex, byte propertyId, PropType propertyType, ushort startElement, ushort count, uint size);

    IPropertyDescriptor ReadPropertyDescriptorById(byte objectIndex, byte propertyId);
    void Restart();
    void TryChangeAuthorization(uint newBcuKey, byte maxAccessLevel);

    byte WriteControlProperty(byte objectIndex, byte propertyId, byte[] data);

    void WriteMemory(ResourceAddressSpace addressSpace, uint startAddress, byte[] data, byte[] mask, WriteOptions writeOptions);

    void WriteProperty(byte objectIndex, byte propertyId, PropType propertyType, ushort startElement, ushort count, byte[] data, byte[] mask, WriteOptions writeOptions);
}
