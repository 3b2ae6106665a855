namespace Dratalix.Knx.Ets.Common.Types.Enumerations
{
  /// <summary>
  /// Defines a horizontal alignment for Label property.
  /// </summary>
  public enum HorizontalAlignment
  {
    /// <summary>
    /// Stretches the text to Width of text
    /// </summary>
    Left,

    /// <summary>
    /// Stretches the text to Width of the control
    /// </summary>
    Middle,

    /// <summary>
    /// Align to right to Width of the control
    /// </summary>
    Right,

    /// <summary>
    /// Stretches text to Width of the control
    /// </summary>
    Stretch,

    /// <summary>
    /// Stretches text to Width of the control by repeating
    /// </summary>
    Repeat
  }
}
