using System.ComponentModel;

namespace Dratalix.Knx.Ets.Common.Types.Enumerations
{
  /// <summary>
  /// Defines a number type.
  /// </summary>
  public enum NumberTypes
  {
    /// <summary>
    /// Number type is signed integer (DPT 6, 7, 8) using two's complement
    /// </summary>
    SignedInt,

    /// <summary>
    /// Number type is unsigned integer (DPT 5, 7, 12, 13)
    /// </summary>
    UnsignedInt
  }

  /// <summary>
  /// Defines a time unit.
  /// </summary>
  public enum TimeUnits
  {
    /// <summary>
    /// Time unit is hours (DPT 3.x)
    /// </summary>
    Hours,

    /// <summary>
    /// Time unit is minutes (DPT 4.001)
    /// </summary>
    Minutes,

    /// <summary>
    /// Time unit is seconds (DPT 4.007, 5.003)
    /// </summary>
    Seconds,

    /// <summary>
    /// Time unit is multiple of 100ms (DPT 5.004)
    /// </summary>
    HundredMilliseconds,
    /// <summary>
    /// Time unit is multiple of 10ms (DPT 5.005)
    /// </summary>
    TenMilliseconds,

    /// <summary>
    /// Time unit is multiple of 1ms (DPT 4.005, 6.010, 8.003, 13.012, 13.013)
    /// </summary>
    Milliseconds,

    /// <summary>
    /// Time unit is packed seconds and milliseconds (DPT 17.001)
    /// </summary>
    PackedSecondsAndMilliseconds,
    /// <summary>
    /// Time unit is packed days, hours, minutes and seconds (DPT 16.020, 13.100)
    /// </summary>
    PackedDaysHoursMinutesAndSeconds,

    /// <summary>
    /// Time unit is packed minutes, seconds and milliseconds (DPT 17.002)
    /// </summary>
    PackedMinutesSecondsAndMilliseconds
  }
  
  
  /// <summary>
  /// Defines a parameter date encoding.
  /// </summary>
  public enum ParameterTypeDateEncoding
  {
    /// <summary>
    /// DPT 11.001
    /// </summary>
    DPT_11
  }

  /// <summary>
  /// Defines a parameter float encoding.
  /// </summary>
  public enum ParameterTypeFloatEncoding
  {
    /// <summary>
    /// DPT 9.x
    /// </summary>
    DPT_9,
    
    /// <summary>
    /// IEEE 754 single precision
    /// </summary>
    IEEE_754_Single,

    /// <summary>
    /// IEEE 754 double precision
    /// </summary>
    IEEE_754_Double
  }

  /// <summary>
  /// Defines a color space.
  /// </summary>
  public enum ColorSpace
  {
    /// <summary>
    /// Values are red, green, blue
    /// </summary>
    RGB,

    /// <summary>
    /// Values are hue, saturation, brightness
    /// </summary>
    HSV
  }

  /// <summary>
  /// Defines the select operation for a text parameter's encoding.
  /// </summary>
  public enum TextParameterEncodingSelector
  {
    /// <summary>
    /// Use Windows-ANSI codepage for parameter
    /// </summary>
    UseWindowsAnsiCodePage,

    /// <summary>
    /// Use project codepage for parameter
    /// </summary>
    UseProjectCodePage,

    /// <summary>
    /// Use codepage defined by 'TextParameterEncoding' in 'manufacturer.xml'
    /// </summary>
    UseTextParameterEncodingCodePage
  }
  
  /// <summary>
  /// Defines the access of a group object.
  /// </summary>
  [TypeConverter(typeof(AccessTypeConverter))]
  public enum Access : byte
  {
    /// <summary>
    /// None method for communication is enabled
    /// </summary>
    None = 0x00,

    /// <summary>
    /// Read method for communication is enabled
    /// </summary>
    Read = 0x01,

    /// <summary>
    /// Read and write methods for communication are enabled
    /// </summary>
    ReadWrite = 0x02
  }

  /// <summary>
  /// Defines the IP address types.
  /// </summary>
  public enum IPAddressTypes : byte
  {
    /// <summary>
    /// Host address
    /// </summary>
    HostAddress = 0,

    /// <summary>
    /// Gateway address
    /// </summary>
    GatewayAddress,

    /// <summary>
    /// Unicast address
    /// </summary>
    UnicastAddress,

    /// <summary>
    /// Broadcast address
    /// </summary>
    BroadcastAddress,

    /// <summary>
    /// Multicast address
    /// </summary>
    MulticastAddress,

    /// <summary>
    /// Subnet mask address
    /// </summary>
    SubnetMask
  }

  /// <summary>
  /// Defines the IP address versions.
  /// </summary>
  public enum IPAddressVersions : byte
  {
    /// <summary>
    /// Internet Protocol version v4
    /// </summary>
    IPv4 = 0,

    /// <summary>
    /// Internet Protocol version v6
    /// </summary>
    IPv6
  }
}
