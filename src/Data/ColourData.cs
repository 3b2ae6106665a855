using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    ///  Contains the colour data for DaliGwDca
    /// </summary>
    public class ColourData : IColourData
    {
        private EnumColourType m_eColourType;
        private byte m_bColourRed;
        private byte m_bColourGreen;
        private byte m_bColourBlue;
        private byte m_bColourWhite;

        /// <summary>
        /// Gets the colour type.
        /// </summary>
        /// <returns>the colour type.</returns>
        public EnumColourType ColourType { get => m_eColourType; }
        
        /// <summary>
        /// Gets the color red value.
        /// </summary>
        /// <returns>The color red value.</returns>
        public byte R { get => m_bColourRed; }
        
        /// <summary>
        /// Gets the color green value.
        /// </summary>
        /// <returns>The color green value.</returns>
        public byte G { get => m_bColourGreen; }
        
        /// <summary>
        /// Gets the color blue value.
        /// </summary>
        /// <returns>The color blue value.</returns>
        public byte B { get => m_bColourBlue; }
        
        /// <summary>
        /// Gets the color white value.
        /// </summary>
        /// <returns>The color white value.</returns>
        public byte W { get => m_bColourWhite; }

        /// <summary>
        /// Gets the composite color value.
        /// </summary>
        /// <returns>The composite color value.</returns>
        public UInt32 ColorValue
        {
            get
            {
                if (m_eColourType != EnumColourType.RGB)
                    return GetRgbwColor();
                else
                    return GetRgbColor();
            }
        }

        /// <summary>
        /// Initializes a new instance of the ColorData class.
        /// </summary>
        /// <param name="_eColourType">The type of the colour.</param>
        /// <param name="_bColourRed">Red value.</param>
        /// <param name="_bColourGreen">Green value.</param>
        /// <param name="_bColourBlue">Blue value.</param>
        /// <param name="_bColourWhite">White value.</param>
        public ColourData(EnumColourType _eColourType, byte _bColourRed, byte _bColourGreen,
                          byte _bColourBlue, byte _bColourWhite)
        {
            m_eColourType = _eColourType;
            m_bColourRed = _bColourRed;
            m_bColourGreen = _bColourGreen;
            m_bColourBlue = _bColourBlue;
            m_bColourWhite = _bColourWhite;
        }

        private UInt32 GetRgbColor()
        {
            RgbwColour rgbColour = new RgbwColour(R, G, B);
            return rgbColour.RgbColourValue;
        }

        private UInt32 GetRgbwColor()
        {
            RgbwColour rgbColour = new RgbwColour(R, G, B, W);
            return rgbColour.RgbwColourValue;
        }
    }
}
