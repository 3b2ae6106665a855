using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Represents a channel or EVG RGBW colour value.
    ///
    /// This is a helper class for dealing with 'byte[]' which represents a pure colour value (e.g. red) or a colour
    /// value with an additional white mix (e.g. pastel red).Access to colour value or a combination of red, green,
    /// blue, and optionally, white.
    ///
    ///   Byte       Bit Offset
    /// [3](MSB) : 24 - 31    White
    /// [2]      : 16 - 23    Red
    /// [1]      :  8 - 15    Green
    /// [0](LSB) :  0 -  7    Blue
    /// </summary>
    public class RgbwColour
    {
        /// <summary>
        /// Each offset is the array index times 8, so the byte at index i becomes bits 8*i to 8*i+7
        /// of the composite value.
        /// </summary>
        private const int nBIT_OFFSET_BLUE = 0;
        private const int nBIT_OFFSET_GREEN = 8;
        private const int nBIT_OFFSET_RED = 16;
        private const int nBIT_OFFSET_WHITE = 24;

        private byte[] m_baColourData;

        /// <summary>
        /// Gets the blue value.
        /// </summary>
        /// <returns>The blue value.</returns>
        public byte B { get => m_baColourData[0]; }

        /// <summary>
        /// Gets the green value.
        /// </summary>
        /// <returns>The green value.</returns>
        public byte G { get => m_baColourData[1]; }
        
        /// <summary>
        /// Gets the red value.
        /// </summary>
        /// <returns>The red value.</returns>
        public byte R { get => m_baColourData[2]; }
        
        /// <summary>
        /// Gets the white value.
        /// </summary>
        /// <returns>The white value.</returns>
        public byte W { get => m_baColourData[3]; }

        /// <summary>
        /// Gets the composite RGB colour value.
        /// </summary>
        /// <returns>The composite RGB colour value.</returns>
        public UInt32 RgbColourValue { get => GetRgbColour(); }

        /// <summary>
        /// Gets the composite RGBW colour value.
        /// </summary>
        /// <returns>The composite RGBW colour value.</returns>
        public UInt32 RgbwColourValue { get => GetRgbwColour(); }

        /// <summary>
        /// Initializes a new instance of the RgbwColour class and initializes it to <i>_baColourData</i>.
        /// </summary>
        /// <param name="_baColourData"> The colour data array which will be used to initialize the object.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <i>_baColourData</i> is null
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <i>_baColourData</i> does not contain 4 elements
        /// </exception>
        public RgbwColour(byte[] _baColourData)
        {
            if (_baColourData == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_baColourData"));
            }
            if (_baColourData.Length != 4)
            {
                throw new ArgumentOutOfRangeException(
                    string.Format("Argument is out of range. [{0} = {1}]", "Length", _baColourData.Length));
            }

            // The array is stored, not copied, so later changes to the caller's array change this
            // colour.
            m_baColourData = _baColourData;
        }

        /// <summary>
        /// Initializes a quartet value. <i>_nRgbwColour</i> is converted into a 4-byte array.
        /// </summary>
        /// <param name="_nRgbwColour"> The quartet value which will used to initialize the RGBW object.</param>
        public RgbwColour(UInt32 _nRgbwColour) : this(BitConverter.GetBytes(_nRgbwColour)) { }

        /// <summary>
        /// Initializes a new instance of the RgbwColour class by specified colour components.
        /// </summary>
        /// <param name="_bRed"> Red component.</param>
        /// <param name="_bGreen"> Green component.</param>
        /// <param name="_bBlue"> Blue component.</param>
        public RgbwColour(byte _bRed, byte _bGreen, byte _bBlue) : this(_bRed, _bGreen, _bBlue, 0) { }

        /// <summary>
        /// Constructs a new instance of the RgbwColour class by specified colour components.
        /// </summary>
        /// <param name="_bRed"> Red component.</param>
        /// <param name="_bGreen"> Green component.</param>
        /// <param name="_bBlue"> Blue component.</param>
        /// <param name="_bWhite"> White component.</param>
        public RgbwColour(byte _bRed, byte _bGreen, byte _bBlue, byte _bWhite)
        {
            // Same layout as the array constructor: blue at index 0 up to white at index 3.
            m_baColourData = new byte[4];
            m_baColourData[0] = _bBlue;
            m_baColourData[1] = _bGreen;
            m_baColourData[2] = _bRed;
            m_baColourData[3] = _bWhite;
        }

        /// <summary>
        /// Initializes a new instance of the RgbwColour class by specified RGB colour and white value.
        /// </summary>
        /// <param name="_nRgbColour">The RGB colour.</param>
        /// <param name="_bAdditionalWhite">The value of white.</param>
        public RgbwColour(UInt32 _nRgbColour, byte _bAdditionalWhite)
        {
            m_baColourData = new byte[4];
            // Copies the three low bytes of the GetBytes result, which on a little-endian machine
            // are blue, green and red; the top byte of _nRgbColour is dropped. For example,
            // 0x11223344 with white 0x55 gives bytes 44, 33, 22, 55 and RgbwColourValue
            // 0x55223344.
            Array.Copy(BitConverter.GetBytes(_nRgbColour), m_baColourData, 3);
            m_baColourData[3] = _bAdditionalWhite;
        }

        private UInt32 GetRgbColour()
        {
            // Masks off the white byte: 0x55223344 becomes 0x00223344.
            return GetRgbwColour() & 0x00FFFFFF;
        }

        private UInt32 GetRgbwColour()
        {
            // Built with shifts, so the result does not depend on machine byte order. With B 0x44,
            // G 0x33, R 0x22 and W 0x55 the value is 0x55223344.
            UInt32 nRgbwColour = 0;

            // LSB Byte1
            nRgbwColour = B;

            // Byte2
            UInt32 nShiftedColour = ((UInt32)G << nBIT_OFFSET_GREEN);
            nRgbwColour = nRgbwColour | nShiftedColour;

            // Byte3
            nShiftedColour = ((UInt32)R << nBIT_OFFSET_RED);
            nRgbwColour = nRgbwColour | nShiftedColour;

            // MSB Byte4
            nShiftedColour = ((UInt32)W << nBIT_OFFSET_WHITE);
            nRgbwColour = nRgbwColour | nShiftedColour;

            return nRgbwColour;
        }
    }
}
