/*
 * Reports one step of commissioning DALI EVGs as a state value plus the EVG number that the step
 * concerns. Both are set in the constructor, and since there are no setters they cannot change
 * after that.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class CommissionDaliDevicesProgressEventArgs : System.EventArgs
    {
        #region Member Fields

        private EnumCommissionDaliEvgsState m_eState;
        private byte m_bEvgNumber;

        #endregion

        #region Properties

        public EnumCommissionDaliEvgsState State
        {
            get { return m_eState; }
        }

        public byte EvgNumber
        {
            get { return m_bEvgNumber; }
        }

        #endregion

        #region Constructor + Destructor

        /// <summary>
        /// The byte type limits the EVG number to 0–255; the value is stored without any range
        /// check.
        /// </summary>
        public CommissionDaliDevicesProgressEventArgs(EnumCommissionDaliEvgsState _eState, byte _bEvgNumber)
        {
            m_eState = _eState;
            m_bEvgNumber = _bEvgNumber;
        }

        #endregion

        #region Methods

        #endregion
    }
}
