/*
 * Event data for a change of a named ETS programming flag, carrying the flag's name and its
 * boolean value.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class EtsProgFlagChangedEventArgs : EventArgs
    {
        #region Member variables.
        private readonly string m_sName;
        private readonly bool m_fValue;
        #endregion

        #region Properties.
        public string Name
        {
            get
            {
                return this.m_sName;
            }
        }
        public bool Value
        {
            get
            {
                return this.m_fValue;
            }
        }
        #endregion

        #region Constructors / destructor.
        /// <summary>
        /// The name is stored without any check, so a null or empty name reaches handlers
        /// unchanged.
        /// </summary>
        public EtsProgFlagChangedEventArgs(string _sName, bool _fValue)
        {
            this.m_sName = _sName;
            this.m_fValue = _fValue;
        }
        #endregion
    }
}
