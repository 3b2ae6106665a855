namespace Dratalix.Knx.Ets.Sdk
{
  /// <summary>
  /// Represents the interface of a ETS object. 
  /// </summary>
  public interface IProjectRelatedObjectWithPuid : IProjectRelatedObject
  {
    /// <summary>
    /// Gets the unique identifier of the object.
    /// </summary>
    int Puid { get; }
  }
}
