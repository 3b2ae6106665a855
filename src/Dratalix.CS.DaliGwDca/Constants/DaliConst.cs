using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Ranges here are one-based and inclusive, for example groups 1..32 and EVG numbers 1..64. A
    /// zero-based index therefore maps index 0 to number 1. Invalid markers sit outside each range:
    /// 0 for the byte addresses, UInt32.MaxValue for instance numbers, and 0xFFFFFF, the largest
    /// 24-bit value, for long addresses. Project and device ids use 0 as the default and
    /// UInt64.MaxValue as unknown, so these two values must stay distinct.
    /// </summary>
    public static class DaliConst
    {
        /// <summary>
        /// DALI systems amout max.
        /// </summary>
        public const UInt32 nDALI_SYSTEMS_MAX = 2;

        /// <summary>
        /// DALI real devices amout max.
        /// </summary>
        public const UInt32 nDALI_EVGS_MAX = 64;

        /// <summary>
        /// DALI groups amount max.
        /// </summary>
        public const UInt32 nDALI_GROUPS_MAX = 32;

        /// <summary>
        /// DALI single devices amount max. (virtual)
        /// </summary>
        public const UInt32 nDALI_SINGLE_DEVICES_MAX = 64;

        /// <summary>
        /// Offset der Instanz-Nummer innerhalb der DALI-Gruppen wenn diese reduziert werden.
        /// </summary>
        public const UInt32 nINSTANCE_NUMBER_OFFSET_OF_DALI_GROUPS_WITH_REDUCED_DALI_DEVICES = 17;

        /// <summary>
        /// DALI real devices per DALI group max. (Gesamtanzahl)
        /// </summary>
        public const UInt32 nDALI_DEVICES_PER_DALI_GROUP_MAX = 64;

        /// <summary>
        /// DALI real devices per DALI group reduced max. (reduzierter/aktiver Bereich)
        /// </summary>
        public const UInt32 nDALI_DEVICES_PER_DALI_GROUP_MAX_REDUCED = 5;

        /// <summary>
        /// Instance number invalid.
        /// </summary>
        public const UInt32 nINSTANCE_NUMBER_INVALID = UInt32.MaxValue;

        /// <summary>
        /// Instance number min.
        /// </summary>
        public const UInt32 nINSTANCE_NUMBER_MIN = 1;

        /// <summary>
        /// Instance number max.
        /// </summary>
        public const UInt32 nINSTANCE_NUMBER_MAX = 64;

        /// <summary>
        /// Long address invalid.
        /// </summary>
        public const UInt32 nLONG_ADDRESS_INVALID = 0xFFFFFF;

        /// <summary>
        /// ETS-Short address invalid.
        /// </summary>
        public const Byte bETS_SHORT_ADDRESS_INVALID = 0;

        /// <summary>
        /// ETS-Short address min.
        /// </summary>
        public const Byte bETS_SHORT_ADDRESS_MIN = 1;

        /// <summary>
        /// ETS-Short address max.
        /// </summary>
        public const Byte bETS_SHORT_ADDRESS_MAX = 64;

        /// <summary>
        /// DALI address invalid.
        /// </summary>
        public const Byte bEVG_NO_INVALID = 0;

        /// <summary>
        /// DALI address min.
        /// </summary>
        public const Byte bEVG_NO_MIN = 1;

        /// <summary>
        /// DALI address max.
        /// </summary>
        public const Byte bEVG_NO_MAX = 64;

        /// <summary>
        /// All(!) DALI address.
        /// </summary>
        public const Byte bALL_EVGS = 0xFF;

        /// <summary>
        /// DALI group No. min.
        /// </summary>
        public const Byte bGROUP_NO_MIN = 1;

        /// <summary>
        /// DALI group No. max.
        /// </summary>
        public const Byte bGROUP_NO_MAX = 32;

        /// <summary>
        /// DALI single device No. min.
        /// </summary>
        public const Byte bSINGLE_DEVICE_NO_MIN = 1;

        /// <summary>
        /// DALI single device No. max.
        /// </summary>
        public const Byte bSINGLE_DEVICE_NO_MAX = 64;

        /// <summary>
        /// ANDing with this keeps only the low byte: 0x1A3 &amp; 0xFF gives 0xA3.
        /// </summary>
        public const Byte bMASK = 0xFF;

        #region DALI-2 ArcPowerLevel, Colour Tempreture (Canal Colour)

        /// <summary>
        /// DALI ARC POWER LEVEL min.
        /// </summary>
        public const Byte bARC_POWER_LEVEL_MIN = 0x00;

        /// <summary>
        /// DALI ARC POWER LEVEL max.
        /// </summary>
        public const Byte bARC_POWER_LEVEL_MAX = 0xFE;

        /// <summary>
        /// Masking can still yield 0xFF, one above bARC_POWER_LEVEL_MAX (0xFE), so a masked level
        /// still needs a range check.
        /// </summary>
        public const Byte bARC_POWER_LEVEL_MASK = 0xFF;

        /// <summary>
        /// DALI Colour Temp. min. [K]
        /// </summary>
        public const UInt16 wCOLOUR_TEMP_K_MIN = 0;

        /// <summary>
        /// DALI Colour Temp. max. [K]
        /// </summary>
        public const UInt16 wCOLOUR_TEMP_K_MAX = 10000;

        #endregion

        #region KNX - Project and Device Id
        /// <summary>
        /// Default value of unique Id for Project and Device
        /// </summary>
        public const UInt64 lPROJECT_DEVICE_ID_DEFAULT = 0x0000000000000000;

        /// <summary>
        /// Value of unique Id for project and device.
        /// The unknow value is also the maximum value of UInt64
        /// </summary>
        public const UInt64 lPROJECT_DEVICE_ID_UNKNOWN = 0xFFFFFFFFFFFFFFFF;
        #endregion
    }
}
