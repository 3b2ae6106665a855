/*
 * Hosts the commissioning state display and creates its own CommissioningStateControlViewModel as
 * DataContext during construction. It passes itself to the view model so that image resources can
 * be resolved from this control. Callers report state through Update, which reaches the view
 * model's CommissioningState property via GetViewModel.
 */
using System;

using System.Windows;
using System.Windows.Controls;


namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    /// <summary cref="CommissioningStateControlView">
    /// This class represents the CommissioningStateControl. It displays the current EnumCommissioningState by
    /// text &amp; image.
    /// </summary>
    public partial class CommissioningStateControlView : UserControl
    {
        #region public constants
        public const string sEXCEPTION_MESSAGE_NO_DATA_CONTEXT      = "No data context";
        #endregion
        public CommissioningStateControlView()
        {
            InitializeComponent();

            // Runs after InitializeComponent, so resources loaded from the XAML are available when
            // the view model's constructor looks up its first image.
            InitDataContext();
        }

        #region private helper methods
        /// <summary>
        /// Throws InvalidOperationException when the DataContext is not this view model, for
        /// example when one was already present and InitDataContext skipped creation.
        /// </summary>
        protected CommissioningStateControlViewModel GetViewModel()
        {
            CommissioningStateControlViewModel vm = this.DataContext as CommissioningStateControlViewModel;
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

            var vm = new CommissioningStateControlViewModel(this);
            // Finally, we set the DataContext
            this.DataContext = vm;
        }

        private void Commissioned()
        {
            GetViewModel().CommissioningState = EnumCommissioningState.Commissioned;
        }

        private void NotCommissioned()
        {
            GetViewModel().CommissioningState = EnumCommissioningState.NotCommissioned;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Maps the flag inversely: Update(true) means commissioning is still required and shows
        /// NotCommissioned, while Update(false) shows Commissioned.
        /// </summary>
        public void Update(Boolean _fIsCommissioningRequired)
        {
            if (_fIsCommissioningRequired)
            {
                NotCommissioned();
            }
            else
            {
                Commissioned();
            }
        }
        #endregion

    }

}
