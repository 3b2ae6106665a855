using System;
using System.ComponentModel;
using Mvvm.Framework;

namespace Dratalix.CS.Controls.SpinBox.Models
{
    /// <summary>
    /// Integer variant of the box: Value, MinValue and MaxValue are all Int32, so no fractional
    /// value can be held. The interface does not keep Value inside the bounds itself. A candidate
    /// is checked with IsValidValue.
    /// </summary>
    public interface ISpinBox : IModifyable, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the value for <see cref="Slider"/> and <see cref="TextBox"/>.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        Int32 Value { get; set; }

        /// <summary>
        /// Gets or sets the minimum value for the <see cref="Slider"/>.
        /// </summary>
        /// <value>
        /// The minimum value.
        /// </value>
        Int32 MinValue { get; set; }

        /// <summary>
        /// Gets or sets the maximum value for the <see cref="Slider"/>.
        /// </summary>
        /// <value>
        /// The maximum value.
        /// </value>
        Int32 MaxValue { get; set; }

        /// <summary>
        /// Gets or sets the unit to display.
        /// </summary>
        /// <value>
        /// The unit.
        /// </value>
        String Unit { get; set; }

        /// <summary>
        /// Determines whether the specified value is correct.
        /// </summary>
        /// <param name="_nValue">The value.</param>
        /// <returns>
        ///   <c>true</c> if the specified value is correct; otherwise, <c>false</c>.
        /// </returns>
        Boolean IsValidValue(Int32 _nValue);
    }
}
