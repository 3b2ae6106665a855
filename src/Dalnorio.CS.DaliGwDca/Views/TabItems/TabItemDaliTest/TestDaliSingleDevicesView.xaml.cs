/*
 * Builds a test view for single DALI devices: the full constructor checks the injected services,
 * creates a view model from them and makes it the DataContext. Dispose later reads that view model
 * back from the DataContext and disposes it before marking the view as disposed.
 */
using System;
using System.Diagnostics;
using Dratalix.CS.DaliGwDca.ViewModels;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// Interaction logic for TestDaliSingleDevicesView.xaml
    /// </summary>
    public partial class TestDaliSingleDevicesView : TestViewBase, ITestViewBase
    {
        #region Constants

        /// <summary>
        /// Used when the DataContext is missing or is not the expected view model.
        /// </summary>
        public const string sEXCEPTION_MESSAGE_NO_DATA_CONTEXT = @"No data context";

        #endregion Constants

        #region Constructors

        /// <summary>
        /// This constructor sets no DataContext, so calling Dispose on such an instance throws
        /// InvalidOperationException from GetViewModel.
        /// </summary>
        public TestDaliSingleDevicesView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TestDaliSingleDevicesView"/> class.
        /// </summary>
        public TestDaliSingleDevicesView
        (
              ILogger                               _log
            , IGatewayFunctions                     _gatewayFunctions
            , EnumDaliSystem                        _eDaliSystem
            , IDaliVirtualDeviceManager             _daliVirtualDeviceManager
        )
        : base
            (
                _log
              , _gatewayFunctions
              , _eDaliSystem
        )
        {
            // These checks run only after the base constructor has already received the arguments;
            // the enum argument needs no null check.
            if (null == _log)
            {
                throw new ArgumentNullException(string.Format(@"Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            }

            if (null == _gatewayFunctions)
            {
                throw new ArgumentNullException(string.Format(@"Argument is not valid. ['{0}' must not be 'null']", nameof(_gatewayFunctions)));
            }

            if (null == _daliVirtualDeviceManager)
            {
                throw new ArgumentNullException(string.Format(@"Argument is not valid. ['{0}' must not be 'null']", nameof(_daliVirtualDeviceManager)));
            }

            _log.Debug(@"Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);
            this.InitializeComponent();

            // The view model is created after the XAML is loaded and is stored only in the
            // DataContext, which is where GetViewModel looks for it.
            ITestDaliSingleDevicesViewModel vm = new TestDaliSingleDevicesViewModel
            (
                  _log
                , _gatewayFunctions
                , _eDaliSystem
                , _daliVirtualDeviceManager
            );

            this.DataContext = vm;
            _log.Debug(@"Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }

        #endregion Constructors

        #region Method

        #region Public Methods

        public override void Dispose()
        {
            // Repeated calls return early, so the view model is disposed at most once. If its
            // Dispose throws, the flag stays unset and a later call tries again.
            if (Disposed)
            { return; }

            GetViewModel().Dispose();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion Public Methods

        #region Private Methods

        private void Dispose(bool _fDisposing)
        {
            if (Disposed)
            { return; }

            Disposed = true;
        }

        private object GetDataContext()
        {
            return this.DataContext;
        }

        private ITestDaliSingleDevicesViewModel GetViewModel()
        {
            // The `as` cast yields null both for a missing DataContext and for one of another
            // type, so both cases throw.
            ITestDaliSingleDevicesViewModel vm = GetDataContext() as ITestDaliSingleDevicesViewModel;

            if (null == vm)
            {
                throw new InvalidOperationException(sEXCEPTION_MESSAGE_NO_DATA_CONTEXT);
            }

            return vm;
        }

        #endregion Private Methods

        #endregion Methods
    }
}
