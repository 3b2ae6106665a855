/*
 * Event data reporting, for one DALI system, whether projected names are to be used.
 */
namespace Dratalix.CS.DaliGwDca.Events
{
    public class UseProjectedNameChangedEventArgs : DaliSystemEventArgsBase
    {
        #region Member variables.
        private readonly bool m_fUseProjectedName;
        #endregion

        #region Properties.
        /// <summary>
        /// Shares its name with the base property. Code holding this type gets a plain
        /// EnumDaliSystem, made by casting the base class's DaliSystem. Code holding the base type
        /// still reads the base property.
        /// </summary>
        public EnumDaliSystem DaliSystem
        {
            get
            {
                return (EnumDaliSystem)base.DaliSystem;
            }
        }
        public bool UseProjectedName
        {
            get
            {
                return this.m_fUseProjectedName;
            }
        }
        #endregion

        #region Constructors / destructor.
        public UseProjectedNameChangedEventArgs(EnumDaliSystem _eDaliSystem, bool _fUseProjectedName)
            : base(_eDaliSystem)
        {
            this.m_fUseProjectedName = _fUseProjectedName;
        }
        #endregion
    }
}
