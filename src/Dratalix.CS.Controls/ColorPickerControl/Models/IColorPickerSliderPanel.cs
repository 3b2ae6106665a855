using System.ComponentModel;
using Mvvm.Framework;

namespace Dratalix.CS.Controls.ColorPicker.Models
{
    /// <summary>
    /// One slider row of the color picker. Title labels the row, Text holds the TextBox string, and
    /// Value is a double shared by Slider and TextBox.
    /// </summary>
    public interface IColorPickerSliderPanel : IModifyable, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the title for the slider.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        string Title { get; set; }

        /// <summary>
        /// Gets or sets the text for the TextBox.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        string Text { get; set; }

        /// <summary>
        /// Gets or sets the value of the Slider and TextBox.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        double Value { get; set; }
    }
}
