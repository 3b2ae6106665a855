/*
 * Decodes and encodes the DT8 colour sub-information byte: bit 0 means XY coordinates are
 * supported, bit 1 means colour temperature is supported, bits 2–4 hold the number of primary
 * colours, and bits 5–7 hold the number of RGBWAF channels. The byte constructor unpacks the raw
 * value into the fields. The field constructor packs fields back into the raw byte through
 * UpdateRawValue, so both views stay in step after construction. The decoded fields are set only
 * in constructors, so assigning RawValue later leaves them unchanged.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;

    ////////////////////////////////////////////////////////////////////////////////
    public class SubInformationOfDaliDeviceType8 : SubInformationOfDaliDeviceType
    {
        /// <summary>
        /// This has the same value as the base bNO_SUBINFOS, so a "no sub-information" byte cannot
        /// be decoded by this type.
        /// </summary>
        public const byte bINVALID_SUBINFOS = 0xFF;

        private const byte bMASK_FOR_SUPPORTS_XY_COORDINATES = 0b00000001;
        private const byte bMASK_FOR_SUPPORTS_COLOURTEMP = 0b00000010;
        /// <summary>
        /// A 3-bit field, so a decoded count is always between 0 and 7.
        /// </summary>
        private const byte bMASK_FOR_COUNT_PRIMAR_COLOURS = 0b00011100;
        private const byte bMASK_FOR_COUNT_RGBWAF_CHANNELS = 0b11100000;

        private const int nSHIFT_FOR_SUPPORTS_COLOURTEMP = 1;
        private const int nSHIFT_FOR_COUNT_PRIMAR_COLOURS = 2;
        private const int nSHIFT_FOR_COUNT_RGBWAF_CHANNELS = 5;

        private bool m_fSupports_XY_Coordinates = false;
        public bool Supports_XY_Coordinates
        {
            get { return m_fSupports_XY_Coordinates; }
        }

        private bool m_fSupports_ColourTemperature = false;
        public bool Supports_ColourTemperature
        {
            get { return m_fSupports_ColourTemperature; }
        }

        private uint m_nCountPrimaryColours;
        public uint CountPrimaryColours
        {
            get { return m_nCountPrimaryColours; }
        }

        private uint m_nCountRGBWAFChannels = 0;
        public uint CountRGBWAFChannels
        {
            get { return m_nCountRGBWAFChannels; }
        }

        public bool Supports_RGB
        {
            // This is true for 3 or more channels, and Supports_RGBW below needs 4 or more. For
            // example, raw 0x62 (0b01100010) decodes to colour temperature support, 0 primaries
            // and 3 channels, so it supports RGB but not RGBW.
            get { return ((m_nCountRGBWAFChannels >= 3) ? true : false); }
        }

        public bool Supports_RGBW
        {
            get { return ((m_nCountRGBWAFChannels >= 4) ? true : false); }
        }

        ////////////////////////////////////////////////////////////////////////////////
        public SubInformationOfDaliDeviceType8() : this(false, false, 0, 0)
        {
        }

        ////////////////////////////////////////////////////////////////////////////////
        public SubInformationOfDaliDeviceType8(byte _bRawValue) : base(_bRawValue)
        {
            // The check runs after the base constructor has stored the byte, but the exception
            // stops the object from being returned.
            if (bINVALID_SUBINFOS == _bRawValue)
            {
                throw new ArgumentOutOfRangeException(String.Format("Argument is out of range. [{0} = {1}]",
                    nameof(_bRawValue), _bRawValue));
            }

            m_fSupports_XY_Coordinates = Convert.ToBoolean(_bRawValue & bMASK_FOR_SUPPORTS_XY_COORDINATES);
            m_fSupports_ColourTemperature = Convert.ToBoolean((_bRawValue & bMASK_FOR_SUPPORTS_COLOURTEMP) >> nSHIFT_FOR_SUPPORTS_COLOURTEMP);
            m_nCountPrimaryColours = (uint)((_bRawValue & bMASK_FOR_COUNT_PRIMAR_COLOURS) >> nSHIFT_FOR_COUNT_PRIMAR_COLOURS);
            // The shift after masking moves the 3-bit field down to bit 0, so 0b01100000 becomes
            // 3.
            m_nCountRGBWAFChannels = (uint)((_bRawValue & bMASK_FOR_COUNT_RGBWAF_CHANNELS) >> nSHIFT_FOR_COUNT_RGBWAF_CHANNELS);
        }

        ////////////////////////////////////////////////////////////////////////////////
        public SubInformationOfDaliDeviceType8(bool _fSupports_XY_Coordinates, bool _fSupports_ColourTemperature, 
            uint _nCountPrimaryColours, uint _nCountRGBWAFChannels)
        {
            m_fSupports_XY_Coordinates = _fSupports_XY_Coordinates;
            m_fSupports_ColourTemperature = _fSupports_ColourTemperature;
            m_nCountPrimaryColours = _nCountPrimaryColours;
            m_nCountRGBWAFChannels = _nCountRGBWAFChannels;

            UpdateRawValue();
        }

        ////////////////////////////////////////////////////////////////////////////////
        public SubInformationOfDaliDeviceType8(SubInformationOfDaliDeviceType8 _subInformationOfDevice) : 
            base(_subInformationOfDevice)
        {
            m_fSupports_XY_Coordinates = _subInformationOfDevice.m_fSupports_XY_Coordinates;
            m_fSupports_ColourTemperature = _subInformationOfDevice.m_fSupports_ColourTemperature;
            m_nCountPrimaryColours = _subInformationOfDevice.m_nCountPrimaryColours;
            m_nCountRGBWAFChannels = _subInformationOfDevice.m_nCountRGBWAFChannels;

            // The raw value is rebuilt from the copied fields, replacing the byte the base copy
            // constructor took.
            UpdateRawValue();
        }

        ////////////////////////////////////////////////////////////////////////////////
        private void UpdateRawValue()
        {
            int nBit0_SupportsXY = Convert.ToInt32(m_fSupports_XY_Coordinates);
            int nBit1_SupportsTc = (Convert.ToInt32(m_fSupports_ColourTemperature) << nSHIFT_FOR_SUPPORTS_COLOURTEMP);
            int nBit2To4 = (Convert.ToInt32(m_nCountPrimaryColours) << nSHIFT_FOR_COUNT_PRIMAR_COLOURS);
            int nBit5To7 = (Convert.ToInt32(m_nCountRGBWAFChannels) << nSHIFT_FOR_COUNT_RGBWAF_CHANNELS);

            // The parts are combined with OR, so they must not overlap; each part is built by
            // shifting to its bit position, the same positions the byte constructor masks.
            m_bRawValue = (byte)(nBit0_SupportsXY | nBit1_SupportsTc | nBit2To4 | nBit5To7);
        }
    }
}
