/*
 * Common base for event args that relate to a DALI system. It holds the system as a nullable value
 * that derived classes set through the constructor.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    /// <summary>
    /// EventArgs for the DALI Touch System events.
    /// </summary>
    public abstract class DaliSystemEventArgsBase : EventArgs
    {
        #region Member Fields

        /// <summary>
        /// The value is nullable, so a derived class may leave the system unset.
        /// </summary>
        private EnumDaliSystem? m_enDaliSystem;

        #endregion

        #region Properties

        public EnumDaliSystem? DaliSystem
        {
            get { return m_enDaliSystem; }
            // Unlike the derived classes' fields, the system stays writable after construction;
            // the comparison only skips assigning an equal value.
            set
            {
                if (m_enDaliSystem != value)
                {
                    m_enDaliSystem = value;
                }
            }
        }

        #endregion

        #region Constructor + Destructor

        public DaliSystemEventArgsBase(EnumDaliSystem? _enDaliSystem)
        {
            m_enDaliSystem = _enDaliSystem;
        }

        #endregion
    }
}
