using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Colour temperature of channel output device.
    /// </summary>
    public class ChannelColourTempData : RawDataBase
    {
        private const int nSIZEOF_RAW_DATA = 5;

        private EnumChannelType m_eChannelType;
        private byte m_bChannelNumber;

        private UInt16 m_wColourTemp;

        private EnumFunctionState m_eFunctionState;

        /// <summary>
        /// The channel type.
        /// </summary>
        /// <returns>Channel type.</returns>
        public EnumChannelType ChannelType { get => m_eChannelType; }

        /// <summary>
        /// The channel number.
        /// </summary>
        /// <returns>Channel number.</returns>
        public byte ChannelNumber { get => m_bChannelNumber; }

        /// <summary>
        /// The colour temperature of the channel output device.
        /// </summary>
        /// <returns>The colour temperature in Kelvins.</returns>
        public UInt16 ColourTemp { get => m_wColourTemp; }

        /// <inheritdoc />
        public EnumFunctionState FunctionState { get => m_eFunctionState; }

        /// <summary>
        /// Initializes a new instance of the ChannelColourTempData class.
        /// </summary>
        /// <param name="_baRawData">Colour temperature of channel output device.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <i>_baRawData</i> is null.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <i>_baRawData</i> doesn't have the required length of 5 bytes.
        /// </exception>
        public ChannelColourTempData(byte[] _baRawData) : base(_baRawData, nSIZEOF_RAW_DATA)
        {
            m_eChannelType = (EnumChannelType)RawData[0];
            m_bChannelNumber = RawData[1];

            byte bColourTempHi = RawData[2];
            byte bColourTempLo = RawData[3];

            m_eFunctionState = (EnumFunctionState)RawData[4];

            m_wColourTemp = (UInt16)(bColourTempHi << 8);
            m_wColourTemp = (UInt16)(m_wColourTemp | bColourTempLo);
        }
    }
}
