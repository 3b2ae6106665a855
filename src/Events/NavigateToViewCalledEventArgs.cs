/*
 * Event data asking for navigation to a view, optionally tied to a DALI system.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class NavigateToViewCalledEventArgs : EventArgs
    {
        #region Member variables.
        private readonly EnumView m_eView;
        /// <summary>
        /// Nullable: null means no DALI system was given with the request.
        /// </summary>
        private readonly EnumDaliSystem? m_neDaliSystem;
        #endregion

        #region Properties.
        public EnumView View
        {
            get
            {
                return this.m_eView;
            }
        }
        public EnumDaliSystem? DaliSystem
        {
            get
            {
                return this.m_neDaliSystem;
            }
        }
        #endregion

        #region Constructors / destructor.
        /// <summary>
        /// By chaining to the other constructor, this defaults to the DaliCommissioning view with
        /// no DALI system.
        /// </summary>
        public NavigateToViewCalledEventArgs()
            : this(EnumView.DaliCommissioning)
        {
        }
        public NavigateToViewCalledEventArgs(EnumView _eView, EnumDaliSystem? _neDaliSystem = null)
        {
            this.m_eView = _eView;
            this.m_neDaliSystem = _neDaliSystem;
        }
        #endregion
    }
}
