/*
 * Code-behind for a WPF user control that shows a connection state. After the XAML is built, it
 * installs a connection view model as its DataContext, unless one is already set; that view model
 * is built from the embedded tooltip's view model and from this control. Its public methods pass
 * state changes on to the view model.
 */
using System;
using Dratalix.CS.DaliGwDca.Controls.StateControls;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    /// <summary>
    /// Interaction logic for ConnectionStateControlView.xaml
    /// </summary>
    public partial class ConnectionStateControlView : System.Windows.Controls.UserControl
    {
        public const string sEXCEPTION_MESSAGE_NO_DATA_CONTEXT = "No data context";

        public ConnectionStateControlView()
        {
            InitializeComponent();

            InitDataContext();
        }

        protected IConnectionStateControlViewModel GetViewModel()
        {
            IConnectionStateControlViewModel vm = DataContext as IConnectionStateControlViewModel;

            if (vm == null)
            {
                throw new InvalidOperationException(sEXCEPTION_MESSAGE_NO_DATA_CONTEXT);
            }

            return vm;
        }

        /// <summary>
        /// A DataContext that is already set, for example from XAML, is kept. GetViewModel then
        /// works only if that context implements IConnectionStateControlViewModel.
        /// </summary>
        private void InitDataContext()
        {
            if (DataContext != null)
            {
                return;
            }

            // comfyToolTip is created by InitializeComponent, so this call depends on the
            // constructor running InitializeComponent first.
            IConnectionStateControlViewModel vmConnectionState = new ConnectionStateControlViewModel(comfyToolTip.GetViewModel(), this);

            DataContext = vmConnectionState;
        }

        public void NotConnected()
        {
            GetViewModel().ConnectionState = EnumConnectionState.NotConnected;
        }

        public void Pending()
        {
            // Pending passes true with no exception. Update passes false with the caller's
            // exception, which may be null.
            GetViewModel().Update(true, null);
        }

        public void Update(Exception _ex)
        {
            GetViewModel().Update(false, _ex);
        }
    }
}
