/*
 * Event data for a colour temperature received for a single DALI device. The DALI system goes to
 * the base class, and the device number and a 16-bit colour temperature are stored read-only.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class DaliSingleDeviceColourTempReceivedEventArgs : DaliSystemEventArgsBase
    {
        #region Member variables.
        private readonly byte m_bSingleDeviceNumber;
        /// <summary>
        /// The 16-bit value is stored as passed, with no unit conversion or range check, so it can
        /// be anything from 0 to 65535.
        /// </summary>
        private readonly UInt16 m_wColourTemp;
        #endregion

        #region Properties.
        public byte SingleDeviceNumber
        {
            get
            {
                return this.m_bSingleDeviceNumber;
            }
        }
        public UInt16 ColourTemp
        {
            get
            {
                return this.m_wColourTemp;
            }
        }
        #endregion

        #region Constructors / destructor.
        public DaliSingleDeviceColourTempReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bSingleDeviceNumber, UInt16 _wColourTemp)
            : base(_eDaliSystem)
        {
            this.m_bSingleDeviceNumber = _bSingleDeviceNumber;
            this.m_wColourTemp = _wColourTemp;
        }
        #endregion
    }
}
