using System;

using System.Windows;
using System.Windows.Controls;


namespace Dratalix.CS.DaliGwDca.Controls.StateControls
{
    /// <summary cref="ComfyToolTipView">
    /// This class represents a ConnectionStatePopup which provides a possibility to open a popup/tooltip to
    /// get additinal information about the current ConnectionState (enum EnumConnectionState).
    /// </summary>
    public partial class ComfyToolTipView : UserControl
    {
        #region public constants
        public const string sEXCEPTION_MESSAGE_NO_DATA_CONTEXT      = "No data context";
        #endregion

        public ComfyToolTipView()
        {
            this.InitializeComponent();
        }

        private object GetDataContext()
        {
            return this.brdComfyToolTip.DataContext;
        }

        public IComfyToolTipViewModel GetViewModel()
        {
            IComfyToolTipViewModel vm = GetDataContext() as IComfyToolTipViewModel;
            if (vm == null)
            {
                throw new InvalidOperationException(sEXCEPTION_MESSAGE_NO_DATA_CONTEXT);
            }
            return vm;
        }

    }
}
