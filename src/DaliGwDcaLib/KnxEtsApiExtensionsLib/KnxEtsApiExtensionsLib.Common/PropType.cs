using System;
using System.ComponentModel;
using Dratalix.Knx.Ets.Common.Types.Enumerations;

namespace Dratalix.Knx.Ets.Common.Types.Enumerations
{
  /// <summary>
  /// The KNX property data types (PDT) of interface object properties.
  /// </summary>
  public enum PropType : byte
  {
    PDT_UNSIGNED_CHAR = 0x02,
    PDT_UNSIGNED_INT = 0x04,
    PDT_GENERIC_03 = 0x13,
    PDT_GENERIC_04 = 0x14,
    PDT_GENERIC_06 = 0x16,
    PDT_GENERIC_08 = 0x18,
    PDT_GENERIC_10 = 0x1A,
    PDT_VERSION = 0x30
  }

  /// <summary>
  /// Converts the access levels of a parameter to and from their names.
  /// </summary>
  public class AccessTypeConverter : EnumConverter
  {
    public AccessTypeConverter() : base(typeof(Access))
    {
    }
  }
}

namespace Dratalix.Knx.Ets.Common.Types
{
  public static class PropTypeExtension
  {
    /// <summary>
    /// Gets the number of bytes one element of a property of this type takes.
    /// </summary>
    public static byte GetByteCountForReadAccess(this PropType _ePropType)
    {
      switch (_ePropType)
      {
        case PropType.PDT_UNSIGNED_CHAR: return 1;
        case PropType.PDT_UNSIGNED_INT: return 2;
        case PropType.PDT_VERSION: return 2;
        case PropType.PDT_GENERIC_03: return 3;
        case PropType.PDT_GENERIC_04: return 4;
        case PropType.PDT_GENERIC_06: return 6;
        case PropType.PDT_GENERIC_08: return 8;
        case PropType.PDT_GENERIC_10: return 10;
        default: throw new ArgumentOutOfRangeException(nameof(_ePropType), _ePropType, null);
      }
    }
  }
}
