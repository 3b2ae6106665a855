using System;

using System.Windows;
using System.Windows.Controls;


namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    /// <summary cref="ErrorStateControlView">
    /// This class represents the ErrorStateControl. It displays the current <see cref="EnumErrorState"/> by
    /// text &amp; image.
    /// </summary>
    public partial class ErrorStateControlView : UserControl
    {
        #region public constants
        public const string sEXCEPTION_MESSAGE_NO_DATA_CONTEXT      = "No data context";
        #endregion

        public ErrorStateControlView()
        {
            InitializeComponent();

            InitDataContext();
        }

        #region private helper methods
        protected ErrorStateControlViewModel GetViewModel()
        {
            ErrorStateControlViewModel vm = this.DataContext as ErrorStateControlViewModel;
            if (vm == null)
            {
                throw new InvalidOperationException(sEXCEPTION_MESSAGE_NO_DATA_CONTEXT);
            }
            return vm;
        }

        private void InitDataContext()
        {
            // Data context may only be initialized once
            if (this.DataContext != null)
            {
                return;
            }

            var vm = new ErrorStateControlViewModel(this);
            // Finally, we set the DataContext
            this.DataContext = vm;
        }
        #endregion

        #region public methods
        public void Update(EnumErrorState _eErrorState)
        {
            GetViewModel().ErrorState = _eErrorState;
        }
        #endregion

    }

}
