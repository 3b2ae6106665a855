using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Dratalix.CS.Controls.ColorPicker;
using Dratalix.CS.DaliGwDca.ViewModels;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// Interaction logic for TestDaliRealDeviceView.xaml
    /// </summary>
    public partial class TestDaliRealDeviceView : TestViewBase
    {
        #region constants
        public const string sEXCEPTION_MESSAGE_NO_DATA_CONTEXT = "No data context";
        #endregion

        #region constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public TestDaliRealDeviceView()
        {
            this.InitializeComponent();
            this.DataContext = null;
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
        /// Gets the <see cref="ITestDaliRealDeviceViewModel"/> of this view.
        /// </summary>.
        ///  <returns>A <see cref="ITestDaliRealDeviceViewModel"/> that represents the <see cref="DataContext"/> of this instance</returns>
        private ITestDaliRealDeviceViewModel GetViewModel()
        {
            if (!(GetDataContext() is ITestDaliRealDeviceViewModel viewModel))
            {
                throw new InvalidOperationException(sEXCEPTION_MESSAGE_NO_DATA_CONTEXT);
            }
            return viewModel;
        }
        #endregion
    }
}
