namespace Dratalix.Knx.Ets.Sdk.AddIns.AddInViews;

using Common.Resources;
using Project;
using System.Xml;

/// <summary>
/// Everything an add-in receives at start-up: the project, its resources, two XML configuration
/// documents and the host callbacks.
/// </summary>
public interface IInitializationContext
{
    /// <summary>
    /// Gets the <see cref="IProject"/> currently loaded in ETS.
    /// </summary>
    IProject Project { get; }

    /// <summary>
    /// Gets the resources for the add-in.
    /// </summary>
    IEtsResources Resources { get; }

    XmlDocument Configuration { get; }

    XmlDocument UserConfiguration { get; }

    IHostNotification HostNotification { get; }
}
