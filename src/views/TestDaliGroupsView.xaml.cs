using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Dratalix.CS.DaliGwDca.ViewModels;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// Interaction logic for TestDaliGroupsView.xaml
    /// </summary>
    public partial class TestDaliGroupsView : TestViewBase
    {
        #region constants
        public const string sEXCEPTION_MESSAGE_NO_DATA_CONTEXT = "No data context";
        #endregion

        #region constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public TestDaliGroupsView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="_log">Reference to an instance that implements the <see cref="ILogger"/> Interface. [Mandatory]</param>
        /// <param name="_gatewayFunctions">Reference to an instance that implements the <see cref="IGatewayFunctions"/> Interface. [Mandatory]</param>
        /// <param name="_eDaliSystem">The <see cref="EnumDaliSystem"/> that can be used by the dali test. [Mandatory]</param>
        /// <param name="_daliVirtualDeviceManager">Reference to an instance that implements the <see cref="IDaliVirtualDeviceManager"/> Interface. [Mandatory]</param>
        public TestDaliGroupsView(ILogger _log, IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliVirtualDeviceManager _daliVirtualDeviceManager) : base(_log, _gatewayFunctions, _eDaliSystem)
        {
            if (_log == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            }
            if (_gatewayFunctions == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_gatewayFunctions)));
            }
            if (_daliVirtualDeviceManager == null)
            {
                throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliVirtualDeviceManager)));
            }
            _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

            this.InitializeComponent();

            ITestDaliGroupsViewModel viewModel = new TestDaliGroupsViewModel(_log, _gatewayFunctions, _eDaliSystem, _daliVirtualDeviceManager);
            this.DataContext = viewModel;

            _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
        }
        #endregion 

        #region methods
        /// <summary>
        /// Triggers all that needs to be done before this instance looses scope
        /// </summary>
        public override void Dispose()
        {
            if (this.Disposed)
            {
                return;
            }

            GetViewModel().Dispose();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Triggere all the action that needs to be taken in order to perpare for
        /// disposing this instance.
        /// </summary>
        private void Dispose(bool _fDisposing)
        {
            if (Disposed)
            {
                return;
            }

            Disposed = true;

        }

        /// <summary>
        /// Gets <see cref="DataContext"/>
        /// </summary>.
        ///  <returns>A <see cref="Object"/> that represents the <see cref="DataContext"/> of this instance</returns>
        private Object GetDataContext()
        {
            return this.DataContext;
        }

        /// <summary>
        /// Gets the <see cref="ITestDaliGroupsViewModel"/> of this view.
        /// </summary>.
        ///  <returns>A <see cref="ITestDaliGroupsViewModel"/> that represents the <see cref="DataContext"/> of this instance</returns>
        private ITestDaliGroupsViewModel GetViewModel()
        {
            if (!(GetDataContext() is ITestDaliGroupsViewModel viewModel))
            {
                throw new InvalidOperationException(sEXCEPTION_MESSAGE_NO_DATA_CONTEXT);
            }
            return viewModel;
        }
        #endregion
    }
}
