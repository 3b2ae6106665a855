/*
 * A node in a building tree that can contain child building parts and linked devices, and knows
 * its parent part, type and current line. Link and Unlink each accept one device or a sequence of
 * devices, and Move accepts one source part or many.
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

using Common.Types.Enumerations;
using System.Collections.Generic;

public interface IBuildingPart
{
    string Comment { get; set; }
    IBuildingPart ParentBuildingPart { get; }
    string Number { get; set; }
    string Name { get; set; }
    IRefDeviceCollection Devices { get; }
    string Description { get; set; }
    ILine CurrentLine { get; set; }
    IBuildingPartCollection BuildingParts { get; }
    BuildingPartType Type { get; }

    void Link(IDevice device);
    void Link(IEnumerable<IDevice> devices);
    void Move(IBuildingPart sourceBuildingPart);
    void Move(IEnumerable<IBuildingPart> sourceBuildingParts);
    void Unlink(IEnumerable<IDevice> devices);
    void Unlink(IDevice device);
}
