/*
 * Reports that a function sequence of the type and ID given turned active or inactive. The system
 * goes to the base class and may be null.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
    /// <summary>
    /// EventArgs for event <see cref="DaliEventHandler.FunctionSequenceIsActiveChanged"/>.
    /// </summary>
    public class FunctionSequenceIsActiveChangedEventArgs : DaliSystemEventArgsBase
    {
        #region Member Fields

        /// <summary>
        /// Type and ID are plain integers taken from the caller with no mapping or validation.
        /// </summary>
        private readonly int m_nFunctionType;
        private readonly int m_nFunctionId;
        private readonly bool m_fIsActive;

        #endregion

        #region Properties

        public int FunctionType
        {
            get { return m_nFunctionType; }
        }

        public int FunctionId
        {
            get { return m_nFunctionId; }
        }

        public bool IsActive
        {
            get { return m_fIsActive; }
        }

        #endregion

        #region Constructor + Destructor

        /// <summary>
        /// This constructor takes a nullable system, unlike the EVG args, so handlers must check
        /// DaliSystem for null before use.
        /// </summary>
        public FunctionSequenceIsActiveChangedEventArgs(EnumDaliSystem? _eDaliSystem, int _nFunctionType, int _nFunctionId, bool _fIsActive)
            : base(_eDaliSystem)
        {
            m_nFunctionType = _nFunctionType;
            m_nFunctionId = _nFunctionId;
            m_fIsActive = _fIsActive;
        }

        #endregion

        #region Methods

        #endregion
    }
}
