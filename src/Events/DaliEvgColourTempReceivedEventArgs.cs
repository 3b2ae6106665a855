/*
 * Carries a colour temperature reading for one numbered EVG of a DALI system. The system goes to
 * the base class, and the values are set once and only read afterwards.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class EvgColourTempReceivedEventArgs : DaliSystemEventArgsBase
    {
        #region Member Fields

        private readonly byte m_bEvgNumber;
        private readonly UInt16 m_wColourTemp;

        #endregion

        #region Properties

        public byte EvgNumber
        {
            get { return m_bEvgNumber; }
        }

        public UInt16 ColourTemp
        {
            get { return m_wColourTemp; }
        }

        #endregion

        #region Constructor + Destructor

        /// <summary>
        /// The UInt16 range bounds the reading to 0–65535; it is passed through without conversion
        /// or a check.
        /// </summary>
        public EvgColourTempReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bEvgNumber, UInt16 _wColourTemp)
            : base(_eDaliSystem)
        {
            m_bEvgNumber = _bEvgNumber;
            m_wColourTemp = _wColourTemp;
        }

        #endregion

        #region Methods

        #endregion
    }
}
