/*
 * Code-behind for the gateway function state control. After InitializeComponent it builds a view
 * model from the embedded tooltip's view model and from itself, and sets it as DataContext unless
 * one already exists. Update forwards a DALI system and a function state to that view model.
 */
using System;
using System.Windows.Controls;

using Dratalix.CS.DaliGwDca.Controls.StateControls;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    /// <summary>
    /// Interaction logic for GatewayFunctionStateControlView.xaml
    /// </summary>
    public partial class GatewayFunctionStateControlView : UserControl
    {
        public const string sEXCEPTION_MESSAGE_NO_DATA_CONTEXT = "No data context";

        public GatewayFunctionStateControlView()
        {
            InitializeComponent();

            InitDataContext();
        }

        protected IGatewayFunctionStateControlViewModel GetViewModel()
        {
            IGatewayFunctionStateControlViewModel vm = DataContext as IGatewayFunctionStateControlViewModel;

            if (vm == null)
            {
                throw new InvalidOperationException(sEXCEPTION_MESSAGE_NO_DATA_CONTEXT);
            }

            return vm;
        }

        private void InitDataContext()
        {
            // A DataContext that is already set is kept. GetViewModel then succeeds only if it
            // implements IGatewayFunctionStateControlViewModel.
            if (DataContext != null)
            {
                return;
            }

            // comfyToolTip exists only after InitializeComponent, so this must run after it. The
            // tooltip's view model is passed in, so the control view model can reach the tooltip
            // texts.
            IGatewayFunctionStateControlViewModel vmGatewayFunctionState =
                new GatewayFunctionStateControlViewModel(comfyToolTip.GetViewModel(), this);

            DataContext = vmGatewayFunctionState;
        }

        public void Update(EnumDaliSystem _eDaliSystem, EnumDaliSystemFunctionState _eFunctionState)
        {
            // Throws InvalidOperationException if the DataContext is not a gateway function state
            // view model, for example one set in XAML.
            GetViewModel().Update(_eDaliSystem, _eFunctionState);
        }
    }
}
