using System;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Colour temperature of EVG output device.
    /// </summary>
    public class EvgColourTempData : RawDataBase
    {
        private const int nSIZEOF_RAW_DATA = 4;

        private byte m_bEvgNumber;

        private UInt16 m_wColourTemp;

        private EnumFunctionState m_eFunctionState;

        /// <summary>
        /// The EVG number.
        /// </summary>
        /// <returns>EVG number.</returns>
        public byte EvgNumber { get => m_bEvgNumber; }

        /// <summary>
        /// The colour temperature of the EVG output device.
        /// </summary>
        /// <returns>The colour temperature in Kelvins.</returns>
        public UInt16 ColourTemp { get => m_wColourTemp; }

        /// <inheritdoc />
        public EnumFunctionState FunctionState { get => m_eFunctionState; }

        /// <summary>
        /// Initializes a new instance of the EvgColourTempData class.
        /// </summary>
        /// <param name="_baRawData">Colour temperature of EVG output device.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <i>_baRawData</i> is null.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <i>_baRawData</i> doesn't have the required length of 4 bytes.
        /// </exception>
        public EvgColourTempData(byte[] _baRawData) : base(_baRawData, nSIZEOF_RAW_DATA)
        {
            m_bEvgNumber = RawData[0];

            byte bColourTempHi = RawData[1];
            byte bColourTempLo = RawData[2];

            m_eFunctionState = (EnumFunctionState)RawData[3];

            m_wColourTemp = (UInt16)(bColourTempHi << 8);
            m_wColourTemp = (UInt16)(m_wColourTemp | bColourTempLo);
        }
    }
}
