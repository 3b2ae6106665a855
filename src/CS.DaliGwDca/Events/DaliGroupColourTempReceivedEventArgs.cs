/*
 * Carries a group number and a 16-bit colour temperature value to event handlers, along with the
 * system kept by the base class. Both values are fixed at construction and can only be read
 * afterwards.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class DaliGroupColourTempReceivedEventArgs : DaliSystemEventArgsBase
    {
        #region Member Fields

        private readonly byte m_bGroupNumber;
        private readonly UInt16 m_wColourTemp;

        #endregion

        #region Properties

        public byte GroupNumber
        {
            get { return m_bGroupNumber; }
        }

        public UInt16 ColourTemp
        {
            get { return m_wColourTemp; }
        }

        #endregion

        #region Constructor + Destructor

        /// <summary>
        /// Both values are stored as given, with no range check on the group number or the
        /// temperature.
        /// </summary>
        public DaliGroupColourTempReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bGroupNumber, UInt16 _wColourTemp)
            : base(_eDaliSystem)
        {
            m_bGroupNumber = _bGroupNumber;
            m_wColourTemp = _wColourTemp;
        }

        #endregion

        #region Methods

        #endregion
    }
}
