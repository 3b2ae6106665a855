/*
 * Abstract base that keeps a required parameter manager, which subclasses read through Parameters,
 * and lets them raise DebugMessageEvent to listeners. Debug text output goes through ShowDebugMsg,
 * which prints nothing unless a subclass overrides it.
 */
using System;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk;

namespace Dratalix.CS.DaliGwDca
{
    public abstract class DeviceParameterBase : ICanFireDebugMsgEvent
    {
        #region Fields

        protected IParameterManager m_parameterManager;
        #endregion


        #region Properties

        protected IParameterManager Parameters
        {
            get { return m_parameterManager; }
        }

        #endregion

        #region Events

        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        #endregion


        #region Constructors

        public DeviceParameterBase(IParameterManager _parameterManager)
            :base()
        {
            // Rejecting null here means Parameters is non-null right after construction.
            if (_parameterManager == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_parameterManager"));
            }
            m_parameterManager = _parameterManager;
        }

        #endregion


        #region Protected methods

        protected void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            // The null-conditional call makes raising with no subscribers a no-op.
            DebugMessageEvent?.Invoke(this, e);
        }

		protected void OnDebugMessageEvent(Object sender, DebugMessageEventArgs e)
		{
		}

		/// <summary>
		/// The base version is empty, so any output comes from a subclass override.
		/// </summary>
		protected virtual void ShowDebugMsg(String _sFormat, params Object[] _obj)
		{
		}

        protected void ShowDebugMsgNewLine()
        {
            // An empty format with no arguments asks the override for a blank line.
            ShowDebugMsg(String.Empty);
        }
        #endregion
    }
}
