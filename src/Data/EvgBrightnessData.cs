using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Brightness of EVG output device.
    /// </summary>
    public class EvgBrightnessData : RawDataBase
    {
        private const int nSIZEOF_RAW_DATA = 3;

        private byte m_bEvgNumber;

        private byte m_bBrightness;

        private EnumFunctionState m_eFunctionState;

        /// <summary>
        /// The EVG number.
        /// </summary>
        /// <returns>EVG number.</returns>
        public byte EvgNumber { get => m_bEvgNumber; }

        /// <summary>
        /// The brightness of the EVG output device.
        /// </summary>
        /// <returns>The brightness.</returns>
        public byte Brightness { get => m_bBrightness; }

        /// <inheritdoc />
        public EnumFunctionState FunctionState { get => m_eFunctionState; }

        /// <summary>
        /// Initializes a new instance of the EvgBrightnessData class.
        /// </summary>
        /// <param name="_baRawData">Brightness of EVG output device.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <i>_baRawData</i> is null.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <i>_baRawData</i> doesn't have the required length of 3 bytes.
        /// </exception>
        public EvgBrightnessData(byte[] _baRawData) : base(_baRawData, nSIZEOF_RAW_DATA)
        {
            m_bEvgNumber = RawData[0];
            m_bBrightness = RawData[1];

            m_eFunctionState = (EnumFunctionState)RawData[2];
        }
    }
}
