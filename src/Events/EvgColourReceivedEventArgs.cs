/*
 * Event data for a colour received for an EVG. The DALI system is held in the base class, and the
 * EVG number, colour type and raw 32-bit colour are kept in read-only fields.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class EvgColourReceivedEventArgs : DaliSystemEventArgsBase
    {
        #region Member variables.
        private readonly byte m_bEvgNumber;
        private readonly EnumColourType m_eColourType;
        /// <summary>
        /// The colour is kept unchanged as an unsigned 32-bit value. Nothing here decodes or
        /// validates it, so handlers read it alongside ColourType.
        /// </summary>
        private readonly UInt32 m_nColour;
        #endregion

        #region Properties.
        public byte EvgNumber
        {
            get
            {
                return this.m_bEvgNumber;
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
        public EvgColourReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bEvgNumber, EnumColourType _eColourType, UInt32 _nColour)
            : base(_eDaliSystem)
        {
            this.m_bEvgNumber = _bEvgNumber;
            this.m_eColourType = _eColourType;
            this.m_nColour = _nColour;
        }
        #endregion
    }
}
