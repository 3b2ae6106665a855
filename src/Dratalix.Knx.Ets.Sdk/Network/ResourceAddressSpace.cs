/*
 * Names the resource address spaces as byte values from 0x00 to 0x0c.
 * IDeviceManagement.WriteMemory takes one of them to select the target address space.
 */
namespace Dratalix.Knx.Ets.Sdk.Network;

public enum ResourceAddressSpace : byte
{
    None = 0x00,

    StandardMemory = 0x01,

    UserMemory = 0x02,

    SystemProperty = 0x03,

    AppProperty = 0x04,

    LCSlaveMemory = 0x05,

    LCFilterMemory = 0x06,

    ADC = 0x07,

    Constant = 0x08,

    Pointer = 0x09,

    Property = 0x0a,

    RelativeMemory = 0x0b,

    RelativeMemoryByObjectType = 0x0c
}
