/*
 * Project-level data of an ETS project: installation, name, numbers, dates and comments, some of
 * them settable, plus the add-in data.
 */
namespace Dratalix.Knx.Ets.Sdk.Project;

using System;

/// <summary>
/// An ETS project.
/// </summary>
public interface IProject : IProjectRelatedObject
{
    IInstallation DefaultInstallation { get; }
    IRoot Parent { get; }
    DateTime ProjectStart { get; set; }
    /// <summary>
    /// Read-only; this interface offers no way to change the password.
    /// </summary>
    string ProjectPassword { get; }
    string ProjectNumber { get; set; }
    ushort ProjectId { get; set; }
    DateTime ProjectEnd { get; set; }
    string Name { get; set; }
    DateTime LastModified { get; }
    DateTime ImportDate { get; }
    bool Hide16BitGroupsFromLegacyPlugins { get; set; }
    string ContractNumber { get; set; }
    string Comment { get; set; }
    IAddinDataCollection AddinData { get; }
}
