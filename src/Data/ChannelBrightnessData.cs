using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Brightness of channel output device.
    /// </summary>
    public class ChannelBrightnessData : RawDataBase
    {
        private const int nSIZEOF_RAW_DATA = 4;

        private EnumChannelType m_eChannelType;
        private byte m_bChannelNumber;
        
        private byte m_bBrightness;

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
        /// The brightness of the channel output device.
        /// </summary>
        /// <returns>The brightness.</returns>
        public byte Brightness { get => m_bBrightness; }

        /// <inheritdoc />
        public EnumFunctionState FunctionState { get => m_eFunctionState; }

        /// <summary>
        /// Initializes a new instance of the ChannelBrightnessData class.
        /// </summary>
        /// <param name="_baRawData">Brightness of channel output device.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <i>_baRawData</i> is null.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <i>_baRawData</i> doesn't have the required length of 4 bytes.
        /// </exception>
        public ChannelBrightnessData(byte[] _baRawData) : base(_baRawData, nSIZEOF_RAW_DATA)
        {
            m_eChannelType = (EnumChannelType)RawData[0];
            m_bChannelNumber = RawData[1];
            m_bBrightness = RawData[2];

            m_eFunctionState = (EnumFunctionState)RawData[3];
        }
    }
}
