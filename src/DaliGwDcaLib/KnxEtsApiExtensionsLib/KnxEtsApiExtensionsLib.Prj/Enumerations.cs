namespace Dratalix.Knx.Ets.Common.Types.Enumerations
{
  /// <summary>
  /// Defines the building part type.
  /// </summary>
  public enum BuildingPartType : byte
  {
    /// <summary>
    /// Building
    /// </summary>
    Building = 0,

    /// <summary>
    /// Building part
    /// </summary>
    BuildingPart = 1,

    /// <summary>
    /// Floor
    /// </summary>
    Floor = 2,

    /// <summary>
    /// Stairway
    /// </summary>
    Stairway = 3,

    /// <summary>
    /// Room
    /// </summary>
    Room = 4,

    /// <summary>
    /// Corridor
    /// </summary>
    Corridor = 5,

    /// <summary>
    /// Distribution board
    /// </summary>
    DistributionBoard = 6
  }
}
