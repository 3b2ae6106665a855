using Dratalix.Knx.Ets.Sdk.Project;

namespace Dratalix.Knx.Ets.Sdk
{
  /// <summary>
  /// Represents the interface of a ETS object. All objects, which are accessible by the user interface of the ETS application, are
  /// projected related.
  /// </summary>
  public interface IProjectRelatedObject : IDomObject
  {
    /// <summary>
    /// Gets the identifier of the parent installation.
    /// </summary>
    IInstallation ParentInstallation { get; }

    /// <summary>
    /// Gets the identifier of the parent project.
    /// </summary>
    IProject ParentProject { get; }
  }
}
