/*
 * Code-behind for a WPF DALI test view that loads its markup and then clears the design-time
 * DataContext. On disposal it disposes the ITestDaliSingleDeviceViewModel found in DataContext,
 * then sets the base class's Disposed flag so that later calls return at once. Dispose therefore
 * needs a matching view model in DataContext, and the constructor leaves none there.
 */
using System;
using Dratalix.CS.DaliGwDca.ViewModels;

namespace Dratalix.CS.DaliGwDca.Views
{
    /// <summary>
    /// Interaction logic for TestDaliSingleDeviceView.xaml
    /// </summary>
    public partial class TestDaliSingleDeviceView : TestViewBase
    {
        #region Constants

        public const string sEXCEPTION_MESSAGE_NO_DATA_CONTEXT = @"No data context";

        #endregion Constants

        #region Constructors

        public TestDaliSingleDeviceView()
        {
            this.InitializeComponent();

            // Delete the dataContext from design time
            this.DataContext = null;
        }

        #endregion Constructors

        #region Method

        #region Public Methods

        public override void Dispose()
        {
            if (Disposed)
            { return; }

            // This runs before the flag is set, so if GetViewModel throws, Disposed stays false
            // and a later call goes through the same steps again.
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

        private ITestDaliSingleDeviceViewModel GetViewModel()
        {
            // The as cast gives null both when DataContext is empty and when it holds some other
            // type, so both cases end in the same exception.
            ITestDaliSingleDeviceViewModel vm = GetDataContext() as ITestDaliSingleDeviceViewModel;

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
