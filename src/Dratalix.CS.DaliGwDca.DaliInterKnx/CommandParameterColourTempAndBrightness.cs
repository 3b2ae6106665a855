/*
 * Immutable pair of a colour temperature and a brightness, set only by the constructor, so that
 * one Execute parameter can carry both values.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class CommandParameterColourTempAndBrightness : ICommandParameterColourTempAndBrightness
    {
        private ushort m_nColourTemp;
        private Byte m_bBrightness;

        public ushort ColourTemp
        {
            get { return m_nColourTemp; }
        }
        public Byte Brightness
        {
            get { return m_bBrightness; }
        }

        public CommandParameterColourTempAndBrightness(ushort _nColourTemp, Byte _bBrightness)
        {
            m_nColourTemp = _nColourTemp;
            m_bBrightness = _bBrightness;
        }
    }
}
