/*
 * Shows a WPF welcome tab with the application name and version, and turns clicks on five
 * navigation buttons into a NavigateToViewCalled event that names the target view. After
 * construction, Init must be called with a non-null logger and ETS info. It stores them, switches
 * the calling thread's culture and UI culture to the presentation culture, fills the headline
 * labels, and then attaches the button Click handlers. Dispose detaches those handlers once, and
 * its guard flag makes later calls return at once.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Knx.Ets.Common.Types;
using Dratalix.CS.DaliGwDca.Events;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    ///  Class for instantiate a WelcomeView object.
    /// </summary>
    public partial class TabItemWelcomeView : UserControl, ICanFireNavigateToViewCalledEvent
    {
        #region Fields

        /// <summary>
        /// Set after the first Dispose finishes, so repeated Dispose calls skip unregistering.
        /// </summary>
        private bool m_fDisposed;
        /// <summary>
        /// Stays null from construction until Init stores the validated logger.
        /// </summary>
        private ILogger m_log;
        private IEtsInfo m_etsInfo;

        #endregion

        #region Events

        /// <summary>
        /// Every button handler here passes only a view, so the DALI system carried in the event
        /// arguments is null.
        /// </summary>
        public event EventHandler<NavigateToViewCalledEventArgs> NavigateToViewCalled;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the welcome view.
        /// </summary>
        public TabItemWelcomeView()
        {
            InitializeComponent();

            m_fDisposed = false;
            m_log = null;
            m_etsInfo = null;
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            Dispose(true);

            // Tells the runtime not to finalize this object, since explicit disposal has already
            // run.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool _fDisposing)
        {
            if (m_fDisposed)
            {
                return;
            }

            // Only the public Dispose passes true; with false the object is just marked as
            // disposed and the handlers stay attached.
            if (_fDisposing)
            {
                // Free the other managed objects.
                UnRegisterEventHandler();
            }

            m_fDisposed = true;
        }

        public void Init(ILogger _log, IEtsInfo _etsInfo)
        {
            if (_log == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_log"));
            }

            if (_etsInfo == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_etsInfo"));
            }

            // The new StackFrame inspects the current method, so the log shows the type name
            // together with "Init".
            _log.Debug("Function '{0}.{1}(...)' Start", this.GetType().Name, new StackFrame().GetMethod().Name);

            m_log = _log;
            m_etsInfo = _etsInfo;

            // This runs before InitControls so the resource format strings read there follow the
            // presentation culture. The change applies to the whole calling thread, not just this
            // control.
            Thread.CurrentThread.CurrentCulture = m_etsInfo.PresentationCulture;
            Thread.CurrentThread.CurrentUICulture = m_etsInfo.PresentationCulture;

            InitControls();

            _log.Debug("Function '{0}.{1}(...)' End", this.GetType().Name, new StackFrame().GetMethod().Name);
        }

        #region Methods - Event Invocators

        /// <summary>
        /// The DALI system defaults to null when a caller gives only the view.
        /// </summary>
        private void FireEventNavigateToViewCalled(EnumView _eView, EnumDaliSystem? _neDaliSystem = null)
        {
            NavigateToViewCalledEventArgs eventArgs = new NavigateToViewCalledEventArgs(_eView, _neDaliSystem);
            FireEventNavigateToViewCalled(eventArgs);
        }

        private void FireEventNavigateToViewCalled(NavigateToViewCalledEventArgs _eventArgs)
        {
            // If there are no subscribers, the null-conditional call makes a click do nothing.
            NavigateToViewCalled?.Invoke(this, _eventArgs);
        }

        #endregion

        #region Methods - Init Control
        /// <summary>
        ///     Init the UI controls
        /// </summary>
        private void InitControls()
        {
            // The labels are filled before the handlers are attached, so no navigation can be
            // raised before the texts are set.
            InitNameAndVersionLabels();

            // Register UI event handler
            RegisterEventHandler();
        }

        /// <summary>
        /// Initialize the appname and version labels
        /// </summary>
        private void InitNameAndVersionLabels()
        {
            // Fills the resource format strings with the application name and the executing
            // assembly's version, formatted under the culture set in Init.
            lbHeadline.Text = String.Format(Dratalix.CS.DaliGwDca.Properties.Resources.sFormatWelcome, DaliGwDca.GetAppName());
            lbSubHeadline.Text = String.Format(Dratalix.CS.DaliGwDca.Properties.Resources.sFormatVersion, CSHelper.GetVersionFromExecutingAssembly(false));
        }
        #endregion

        #region Methods - Event Registration

        private void RegisterEventHandler()
        {
            btnNavigateToDaliCommmissioning.Click += OnBtnNavigateToDaliCommmissioning_Click;
            btnNavigateToDaliTest.Click += OnBtnNavigateToDaliTest_Click;
            btnNavigateToConfigDocumentation.Click += OnBtnNavigateToConfigDocumentation_Click;
            btnNavigateToConfigExportImport.Click += OnBtnNavigateToConfigExportImport_Click;
            btnNavigateToHelp.Click += OnBtnNavigateToHelp_Click;
        }

        /// <summary>
        /// Removes exactly the delegates added in RegisterEventHandler. If Dispose runs before
        /// Init, removing handlers that were never added has no effect.
        /// </summary>
        private void UnRegisterEventHandler()
        {
            btnNavigateToDaliCommmissioning.Click -= OnBtnNavigateToDaliCommmissioning_Click;
            btnNavigateToDaliTest.Click -= OnBtnNavigateToDaliTest_Click;
            btnNavigateToConfigDocumentation.Click -= OnBtnNavigateToConfigDocumentation_Click;
            btnNavigateToConfigExportImport.Click -= OnBtnNavigateToConfigExportImport_Click;
            btnNavigateToHelp.Click -= OnBtnNavigateToHelp_Click;
        }

        #endregion

        #region Methods - UI Control Events

        /// <summary>
        /// Each click handler maps one button to one EnumView value and passes no DALI system.
        /// </summary>
        private void OnBtnNavigateToDaliCommmissioning_Click(object sender, RoutedEventArgs e)
        {
            FireEventNavigateToViewCalled(EnumView.DaliCommissioning);
        }

        private void OnBtnNavigateToDaliTest_Click(object sender, RoutedEventArgs e)
        {
            FireEventNavigateToViewCalled(EnumView.DaliTest);
        }

        private void OnBtnNavigateToConfigDocumentation_Click(object sender, RoutedEventArgs e)
        {
            FireEventNavigateToViewCalled(EnumView.ConfigDocumentation);
        }

        private void OnBtnNavigateToConfigExportImport_Click(object sender, RoutedEventArgs e)
        {
            FireEventNavigateToViewCalled(EnumView.ConfigExportImport);
        }

        private void OnBtnNavigateToHelp_Click(object sender, RoutedEventArgs e)
        {
            FireEventNavigateToViewCalled(EnumView.Help);
        }
        #endregion

        #endregion
    }
}
