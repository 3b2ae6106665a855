/*
 * Code-behind for the tooltip view. It hands callers the view model taken from the DataContext of
 * its brdComfyToolTip element.
 */
using System;
using System.Windows.Controls;
using Dratalix.CS.DaliGwDca.Controls.StateControls;

namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    /// <summary>
    /// Interaction logic for GatewayFunctionStateComfyToolTipView.xaml
    /// </summary>
    public partial class GatewayFunctionStateComfyToolTipView : UserControl
    {
        public const string sEXCEPTION_MESSAGE_NO_DATA_CONTEXT = "No data context";

        public GatewayFunctionStateComfyToolTipView()
        {
            InitializeComponent();
        }

        private object GetDataContext()
        {
            // Reads the named element's DataContext, not the control's own. The view model must
            // therefore be set on that element or inherited by it.
            return brdComfyToolTip.DataContext;
        }

        public IGatewayFunctionStateComfyToolTipViewModel GetViewModel()
        {
            IGatewayFunctionStateComfyToolTipViewModel vm = GetDataContext() as IGatewayFunctionStateComfyToolTipViewModel;

            // Throws when no context is set yet, or when the context is of another type.
            if (vm == null)
            {
                throw new InvalidOperationException(sEXCEPTION_MESSAGE_NO_DATA_CONTEXT);
            }

            return vm;
        }
    }
}
