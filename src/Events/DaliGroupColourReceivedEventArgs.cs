/*
 * Event data for a colour received for a DALI group. It holds the DALI system (in the base class),
 * the group number, the colour type and the colour as a 32-bit value.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class DaliGroupColourReceivedEventArgs : DaliSystemEventArgsBase
    {
        #region Member variables.
        private readonly byte m_bGroupNumber;
        private readonly EnumColourType m_eColourType;
        /// <summary>
        /// Stored unchanged as a raw unsigned 32-bit value. Nothing here splits or checks it, and
        /// handlers get it together with ColourType.
        /// </summary>
        private readonly UInt32 m_nColour;
        #endregion

        #region Properties.
        public byte GroupNumber
        {
            get
            {
                return this.m_bGroupNumber;
            }
        }
        public EnumColourType ColourType
        {
            get
            {
                return this.m_eColourType;
            }
        }
        public UInt32 Colour
        {
            get
            {
                return this.m_nColour;
            }
        }
        #endregion

        #region Constructors / destructor.
        public DaliGroupColourReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bGroupNumber, EnumColourType _eColourType, UInt32 _nColour)
            : base(_eDaliSystem)
        {
            this.m_bGroupNumber = _bGroupNumber;
            this.m_eColourType = _eColourType;
            this.m_nColour = _nColour;
        }
        #endregion
    }
}
