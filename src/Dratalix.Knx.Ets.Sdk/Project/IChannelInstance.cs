namespace Dratalix.Knx.Ets.Sdk.Project;

/// <summary>
/// A channel instance of a device.
/// </summary>
public interface IChannelInstance : IProjectRelatedObject
{
}
