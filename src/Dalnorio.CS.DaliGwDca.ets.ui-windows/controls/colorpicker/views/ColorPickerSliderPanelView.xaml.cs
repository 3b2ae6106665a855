/*
 * Supplies the view model bound to the panel's inner grid, which the popup view's InitViewModel
 * collects from each slider panel.
 */
using System;
using System.Windows.Controls;

namespace Dratalix.CS.Controls.ColorPicker.Views
{
    public partial class ColorPickerSliderPanelView : UserControl
    {
        public const string sEXCEPTION_MESSAGE_NO_DATA_CONTEXT = "No data context";

        /// <summary>
        /// constructor
        /// </summary>
        public ColorPickerSliderPanelView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// get ViewModel
        /// </summary>
        /// <returns>view model</returns>
        public ViewModels.ColorPickerSliderPanelViewModel GetViewModel()
        {
            // The context is read from the inner grid, not the control itself; a missing or
            // differently typed context gives null here.
            ViewModels.ColorPickerSliderPanelViewModel vm = this.grid.DataContext as ViewModels.ColorPickerSliderPanelViewModel;
            if (vm == null)
            {
                // Throwing stops InitViewModel, and so the popup constructor, when a panel has no
                // matching view model.
                throw new InvalidOperationException(sEXCEPTION_MESSAGE_NO_DATA_CONTEXT);
            }
            return vm;
        }
    }
}
