using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Colour of EVG output device.
    /// </summary>
    public class EvgColourData : RawDataBase
    {
        private const int nSIZEOF_RAW_DATA = 7;

        private byte m_bEvgNumber;

        private IColourData m_colourData;

        private EnumFunctionState m_eFunctionState;

        /// <summary>
        /// The EVG number.
        /// </summary>
        /// <returns>EVG number.</returns>
        public byte EvgNumber { get => m_bEvgNumber; }

        /// <summary>
        /// The colour data of the EVG.
        /// </summary>
        /// <returns>Colour data of the EVG.</returns>
        public IColourData ColourData { get => m_colourData; }

        /// <inheritdoc />
        public EnumFunctionState FunctionState { get => m_eFunctionState; }

        /// <summary>
        /// Initializes a new instance of the EvgColourData class.
        /// </summary>
        /// <param name="_baRawData">Colour of EVG output device.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <i>_baRawData</i> is null.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <i>_baRawData</i> doesn't have the required length of 7 bytes.
        /// </exception>
        public EvgColourData(byte[] _baRawData) : base(_baRawData, nSIZEOF_RAW_DATA)
        {
            m_bEvgNumber = RawData[0];

            m_colourData = new ColourData((EnumColourType)RawData[1], RawData[2], RawData[3], RawData[4], RawData[5]);

            m_eFunctionState = (EnumFunctionState)RawData[6];
        }
    }
}
