/*
 * One additional device address with an editable name, comment and description, linked to the
 * collection that holds it.
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

public interface IAdditionalDeviceAddressInfo
{
    ushort Address { get; set; }

    string Comment { get; set; }

    string Description { get; set; }
    string Name { get; set; }
    IAdditionalDeviceAddressInfoCollection ParentCollection { get; }
}
