/*
 * A module instance within a device, identified by module and submodule ids, with its own
 * parameter instance refs and active refs, and a link to its parent collection.
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

using System.ComponentModel;

public interface IModuleInstance : IProjectRelatedObjectWithPuid, IProjectRelatedObject, IDomObject,
    INotifyPropertyChanged
{
    IDevice Parent { get; }
    string ModuleId { get; }
    string SubModuleId { get; }
    IModuleInstanceCollection ParentCollection { get; }
    IParameterInstanceRefCollection ParameterInstanceRefs { get; }
    IRefParameterInstanceRefCollection ActiveParameterInstanceRefs { get; }
}
