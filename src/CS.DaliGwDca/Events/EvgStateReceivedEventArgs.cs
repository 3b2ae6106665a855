/*
 * Carries a state report for one numbered EVG device of a DALI system: the device number, its
 * state flags and a validity flag. All three are set once in the constructor and only read
 * afterwards.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class EvgStateReceivedEventArgs : DaliSystemEventArgsBase
    {
        #region Member Fields

        private readonly byte m_bEvgNumber;
        private readonly EnumEvgStateFlags m_eStateFlags;
        /// <summary>
        /// This field has no setter, so it keeps the value the constructor gave it.
        /// </summary>
        private Boolean m_fStateValid;

        #endregion

        #region Properties

        public byte EvgNumber
        {
            get { return m_bEvgNumber; }
        }

        public EnumEvgStateFlags StateFlags
        {
            get { return m_eStateFlags; }
        }

        public bool StateValid
        {
            get { return m_fStateValid; }
        }

        #endregion

        #region Constructor + Destructor

        /// <summary>
        /// Callers that omit the last argument get a report marked valid, because _fStateValid
        /// defaults to true.
        /// </summary>
        public EvgStateReceivedEventArgs(EnumDaliSystem _eDaliSystem, byte _bEvgNumber, EnumEvgStateFlags _eStateFlags, Boolean _fStateValid = true)
            : base(_eDaliSystem)
        {
            m_bEvgNumber = _bEvgNumber;
            m_eStateFlags = _eStateFlags;
            m_fStateValid = _fStateValid;
        }

        #endregion

        #region Methods

        #endregion
    }
}
