using System.Windows.Media;
using System.ComponentModel;
using Mvvm.Framework;

namespace Dratalix.CS.Controls.ColorPicker.Models
{
    /// <summary>
    /// Color is its only member; change notification comes through INotifyPropertyChanged.
    /// </summary>
    public interface IColorPicker : IModifyable, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>
        /// The color.
        /// </value>
        Color Color { get; set; }
    }
}
