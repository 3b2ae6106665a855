using System;
using System.ComponentModel;
using Mvvm.Framework;

using Dratalix.CS.Controls.SpinBox.Models;

namespace Dratalix.CS.Controls.SpinBox.ViewModels
{
    /// <summary>
    /// Adds stepping to the spin box model. StepWidth sets how far one Increase or Decrease moves
    /// Value: with StepWidth 5, Value 10 becomes 15 or 5. CanIncrease and CanDecrease are methods,
    /// not properties, so no PropertyChanged is raised for them. A view must query them again after
    /// Value, MinValue or MaxValue changes. CanBeApplyed is get-only state.
    /// </summary>
    public interface ISpinBoxViewModel : IModifyable, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        Int32 Value { get; set; }

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        /// <value>
        /// The minimum value.
        /// </value>
        Int32 MinValue { get; set; }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        /// <value>
        /// The maximum value.
        /// </value>
        Int32 MaxValue { get; set; }

        /// <summary>
        /// Gets or sets the step width between two numbers.
        /// </summary>
        /// <value>
        /// The step width.
        /// </value>
        Int32 StepWidth { get; set; }

        /// <summary>
        /// Gets or sets the unit to display.
        /// </summary>
        /// <value>
        /// The unit.
        /// </value>
        String Unit { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance can be applyed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can be applyed; otherwise, <c>false</c>.
        /// </value>
        Boolean CanBeApplyed { get; }

        /// <summary>
        /// Determines if on can decrease the value.
        /// </summary>
        /// <returns></returns>
        Boolean CanDecrease();

        /// <summary>
        /// Determines if on can increase the value.
        /// </summary>
        /// <returns></returns>
        Boolean CanIncrease();

        /// <summary>
        /// Decreases this instance.
        /// </summary>
        void Decrease();

        /// <summary>
        /// Increases this instance.
        /// </summary>
        void Increase();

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
