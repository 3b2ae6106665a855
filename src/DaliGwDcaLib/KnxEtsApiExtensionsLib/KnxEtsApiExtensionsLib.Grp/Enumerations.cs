using System;

namespace Dratalix.Knx.Ets.Common.Types.Enumerations
{
  /// <summary>
  /// Type to identify the basic type of a inserted text object
  /// (value or binary value)
  /// </summary>
  public enum BaseTypes
  {
    /// <summary>
    /// Value
    /// </summary>
    Value,

    /// <summary>
    /// Binary value
    /// </summary>
    BinaryValue
  }
}
