namespace Dratalix.Knx.Ets.Sdk.Project;

using System.ComponentModel;

/// <summary>
/// Represents a data set associated with an add-in.
/// </summary>
public interface IAddinData : IProjectRelatedObject, INotifyPropertyChanged
{
    /// <summary>
    /// Gets the unique id of the parent add-in.
    /// </summary>
    string AddinId { get; }

    /// <summary>
    /// Gets or sets the name of the data set.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    /// Gets or sets the associated data.
    /// </summary>
    byte[] Data { get; set; }
}
