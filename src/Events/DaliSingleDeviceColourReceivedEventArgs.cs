/*
 * Event data for a colour received for a single DALI device. The DALI system stays in the base
 * class, and the device number, colour type and raw 32-bit colour sit in read-only fields set once
 * by the constructor.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class DaliSingleDeviceColourReceivedEventArgs : DaliSystemEventArgsBase
    {
        #region Member variables.
        private readonly byte m_bSingleDeviceNumber;
        private readonly EnumColourType m_eColourType;
        /// <summary>
        /// Kept as an unsigned 32-bit value without any check or conversion; handlers read it
        /// together with ColourType.
        /// </summary>
        private readonly UInt32 m_nColour;
        #endregion

        #region Properties.
        public byte SingleDeviceNumber
        {
            get
            {
                return this.m_bSingleDeviceNumber;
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
        public DaliSingleDeviceColourReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bSingleDeviceNumber, EnumColourType _eColourType, UInt32 _nColour)
            : base(_eDaliSystem)
        {
            this.m_bSingleDeviceNumber = _bSingleDeviceNumber;
            this.m_eColourType = _eColourType;
            this.m_nColour = _nColour;
        }
        #endregion
    }
}
