/*
 * An area holds lines and has an editable address, name, comment and description, plus a link to
 * its parent collection.
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

public interface IArea
{
    ushort Address { get; set; }
    string Comment { get; set; }
    string Description { get; set; }
    ILineCollection Lines { get; }
    string Name { get; set; }
    IAreaCollection ParentCollection { get; }
}
