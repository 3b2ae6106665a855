/*
 * Immutable pair of a colour and a brightness, set only by the constructor, so that both can
 * travel together as one command parameter.
 */
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class CommandParameterColourAndBrightness : ICommandParameterColourAndBrightness
    {
        private UInt32 m_nColour;
        private Byte m_bBrightness;

        public UInt32 Colour
        {
            get { return m_nColour; }
        }
        public Byte Brightness
        {
            get { return m_bBrightness; }
        }

        public CommandParameterColourAndBrightness(UInt32 _nColour, Byte _bBrightness)
        {
            m_nColour = _nColour;
            m_bBrightness = _bBrightness;
        }
    }
}
