using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Colour of channel output device.
    /// </summary>
    public class ChannelColourData : RawDataBase
    {
        private const int nSIZEOF_RAW_DATA = 8;

        private EnumChannelType m_eChannelType;
        private byte m_bChannelNumber;

        private IColourData m_colourData;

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
        /// The colour data of the channel.
        /// </summary>
        /// <returns>Colour data of the channel.</returns>
        public IColourData ColourData { get => m_colourData; }

        /// <inheritdoc />
        public EnumFunctionState FunctionState { get => m_eFunctionState; }

        /// <summary>
        /// Initializes a new instance of the ChannelColourData class.
        /// </summary>
        /// <param name="_baRawData">Colour of channel output device.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <i>_baRawData</i> is null.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <i>_baRawData</i> doesn't have the required length of 8 bytes.
        /// </exception>
        public ChannelColourData(byte[] _baRawData) : base(_baRawData, nSIZEOF_RAW_DATA)
        {
            m_eChannelType = (EnumChannelType)RawData[0];
            m_bChannelNumber = RawData[1];

            m_colourData = new ColourData((EnumColourType)RawData[2], RawData[3], RawData[4], RawData[5], RawData[6]);

            m_eFunctionState = (EnumFunctionState)RawData[7];
        }
    }
}
