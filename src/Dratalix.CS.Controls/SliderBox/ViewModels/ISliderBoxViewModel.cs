using System;
using System.ComponentModel;
using Mvvm.Framework;

using Dratalix.CS.Controls.SliderBox.Models;

namespace Dratalix.CS.Controls.SliderBox.ViewModels
{
    /// <summary>
    /// View-model side of the slider box. It adds members the model lacks: TextBoxWidth for layout,
    /// a read-only CanBeApplyed, and RestoreLastValidValue to bring back the previous value after
    /// an incorrect entry. CanBeApplyed has no setter, so the view reads it and cannot force it.
    /// IsValidValue here takes an Int32, not the Double that the model's version takes.
    /// </summary>
    public interface ISliderBoxViewModel : IModifyable, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the value of the slider and the text box.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        Double Value { get; set; }

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        /// <value>
        /// The minimum value.
        /// </value>
        Double MinValue { get; set; }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        /// <value>
        /// The maximum value.
        /// </value>
        Double MaxValue { get; set; }

        /// <summary>
        /// Gets or sets the unit to display.
        /// </summary>
        /// <value>
        /// The unit.
        /// </value>
        String Unit { get; set; }

        /// <summary>
        /// Gets or sets the width for the text box.
        /// </summary>
        /// <value>
        /// The width for the text box.
        /// </value>
        Double TextBoxWidth { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance can be applyed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can be applyed; otherwise, <c>false</c>.
        /// </value>
        Boolean CanBeApplyed { get; }

        /// <summary>
        /// Determines whether the specified value is correct.
        /// </summary>
        /// <param name="_nValue">The value.</param>
        /// <returns>
        ///   <c>true</c> if the specified value is correct; otherwise, <c>false</c>.
        /// </returns>
        Boolean IsValidValue(Int32 _nValue);

        /// <summary>
        /// Restores the last valid <see cref="AbstractSpinBox.Value"/>.
        /// </summary>
        /// <example>The function restores the last value in case if you typed an incorrect value into a TextField of the SpinBox.
        /// You usually bind your function to OnValueChanged event to do it.
        /// </example>
        void RestoreLastValidValue();
    }
}
