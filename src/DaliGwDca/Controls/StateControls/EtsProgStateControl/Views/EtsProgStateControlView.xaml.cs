/*
 * Code-behind for the ETS programming state control. After the XAML is built, it creates a view
 * model that uses this control as its resource source and sets it as DataContext, unless one
 * already exists. Its one public entry, Update, maps a boolean onto the two states.
 */
using System;
using System.Windows.Controls;
using Dratalix.CS.DaliGwDca.Controls.StateControls;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    /// <summary>
    /// Interaction logic for EtsProgStateControlView.xaml
    /// </summary>
    public partial class EtsProgStateControlView : UserControl
    {
        public const string sEXCEPTION_MESSAGE_NO_DATA_CONTEXT = "No data context";

        public EtsProgStateControlView()
        {
            InitializeComponent();

            InitDataContext();
        }

        /// <summary>
        /// Throws InvalidOperationException when the DataContext is not this view model type, for
        /// example one set in XAML or inherited from a parent.
        /// </summary>
        protected EtsProgStateControlViewModel GetViewModel()
        {
            EtsProgStateControlViewModel vm = DataContext as EtsProgStateControlViewModel;

            if (vm == null)
            {
                throw new InvalidOperationException(sEXCEPTION_MESSAGE_NO_DATA_CONTEXT);
            }

            return vm;
        }

        private void InitDataContext()
        {
            // An existing DataContext is kept as it is, so Update later depends on that context
            // being an EtsProgStateControlViewModel.
            if (DataContext != null)
            {
                return;
            }

            EtsProgStateControlViewModel vmEtsProgState = new EtsProgStateControlViewModel(this);

            DataContext = vmEtsProgState;
        }

        private void EtsProgOk()
        {
            GetViewModel().EtsProgState = EnumEtsProgState.EtsProgOk;
        }

        private void EtsProgRequired()
        {
            GetViewModel().EtsProgState = EnumEtsProgState.EtsProgRequired;
        }

        /// <summary>
        /// true selects EtsProgRequired and false selects EtsProgOk; the view model then swaps
        /// image and text.
        /// </summary>
        public void Update(bool _fIsEtsProgRequired)
        {
            if (_fIsEtsProgRequired)
            {
                EtsProgRequired();
            }
            else
            {
                EtsProgOk();
            }
        }
    }
}
