using System;
using System.Diagnostics;
using System.Windows.Controls;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// Base view class which should be derived by all DALI test views.
    /// </summary>
    public abstract class TestViewBase : UserControl, ITestViewBase
    {
        #region Fields

        /// <summary>
        /// The m f disposed
        /// </summary>
        private bool m_fDisposed;

        #endregion Fields

        #region Events

        /// <summary>
        /// Debug message handler 
        /// </summary>
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TestViewBase"/> is disposed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if disposed; otherwise, <c>false</c>.
        /// </value>
        public bool Disposed
        {
            get{ return m_fDisposed; }
            set
            {
                if (m_fDisposed != value)
                {
                    m_fDisposed = value;
                }
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TestViewBase"/> class.
        /// </summary>
        public TestViewBase()
        {
            // Be prepared
            m_fDisposed = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TestViewBase"/> class.
        /// </summary>
        /// <param name="_log">The _log.</param>
        /// <param name="_gatewayFunctions">The _gateway functions.</param>
        /// <param name="_eDaliSystem">The _e dali system.</param>
        /// <exception cref="System.ArgumentNullException">
        /// '{nameof(_log)}'
        /// or
        /// '{nameof(_gatewayFunctions)}'
        /// </exception>
        public TestViewBase
        (
              ILogger                           _log
            , IGatewayFunctions                 _gatewayFunctions
            , EnumDaliSystem                    _eDaliSystem
        ) : this()
        {
            if (null == _log)
            {
                throw new ArgumentNullException(string.Format(@"Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            }

            if (null == _gatewayFunctions)
            {
                throw new ArgumentNullException(string.Format(@"Argument is not valid. ['{0}' must not be 'null']", nameof(_gatewayFunctions)));
            }

            // Member
            _log.Debug(@"Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            _log.Debug(@"Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        #endregion Constructors

        #region Method

        #region Public Methods

        /// <summary>
        /// Called when [debug message event].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DebugMessageEventArgs"/> instance containing the event data.</param>
        public void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            // Notify other.
            FireDebugMessageEvent(e);
        }

        /// <summary>
        /// Shows the debug message.
        /// </summary>
        /// <param name="_sFormat">The _s format.</param>
        /// <param name="_obj">The _OBJ.</param>
        public void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Fires the debug message event.
        /// </summary>
        /// <param name="e">The <see cref="DebugMessageEventArgs"/> instance containing the event data.</param>
        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            // Looking for handle a event
            DebugMessageEvent?.Invoke(this, e);
        }

        public abstract void Dispose();

        #endregion Private Methods

        #endregion Method
    }
}
