/*
 * Keeps the spin box's settings as WPF dependency properties in step with the view model held in
 * the base view's data context. Static change callbacks push Value, MinValue, MaxValue, StepWidth,
 * Unit and IsReadOnly into the view model. PropertyChanged notifications for Value and
 * CanBeApplyed are copied back the other way. A change of Value also raises the direct routed
 * ValueChanged event. Every callback and the constructor reach the view model through
 * GetViewModel, which throws if the data context is not a SpinBoxViewModel.
 */
using Dratalix.CS.Controls.SpinBox.Models;
using Dratalix.CS.Controls.SpinBox.ViewModels;
using System.Windows;
using System.ComponentModel;
using Dratalix.CS.Controls.SpinBox.Views;

namespace Dratalix.CS.Controls.SpinBox
{
    public class SpinBox : SpinBoxView
    {
        #region Dependency properties
        /// <summary>
        /// The same string is the dependency property name and the view model property name matched
        /// in OnViewModel_PropertyChanged, so both sides must use identical spelling.
        /// </summary>
        private const string sPROPERTY_NAME_VALUE = "Value";

        /// <summary>
        /// WPF runs OnValueChanged only when the effective value really changes, so assigning the
        /// current number again neither updates the view model nor raises ValueChanged.
        /// </summary>
        private static readonly DependencyProperty ValueProperty = DependencyProperty.Register(sPROPERTY_NAME_VALUE, typeof(int), typeof(SpinBox), new FrameworkPropertyMetadata(0, OnValueChanged));

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        /// <summary>
        /// Hands the new number to the view model first, then raises ValueChanged with both
        /// numbers; going from 5 to 6 yields args with OldValue 5 and NewValue 6.
        /// </summary>
        private static void OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            SpinBox spinBox = o as SpinBox;
            var newValue = (int)e.NewValue;
            var oldValue = (int)e.OldValue;
            spinBox.GetViewModel().InitValue(newValue);
            var oEvent = new RoutedPropertyChangedEventArgs<int>(oldValue, newValue, ValueChangedEvent);
            spinBox.OnValueChanged(oEvent);
        }

        /// <summary>
        /// A subclass that overrides this without calling the base keeps ValueChanged from reaching
        /// any handler.
        /// </summary>
        protected virtual void OnValueChanged(RoutedPropertyChangedEventArgs<int> _args)
        {
            RaiseEvent(_args);
        }
        private const string sPROPERTY_NAME_MIN_VALUE = "MinValue";

        private static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(sPROPERTY_NAME_MIN_VALUE, typeof(int), typeof(SpinBox), new FrameworkPropertyMetadata(0, OnMinValueChanged));

        public int MinValue
        {
            get { return (int)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }
        private static void OnMinValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as SpinBox).GetViewModel().InitMinValue((int)e.NewValue);
        }
        private const string sPROPERTY_NAME_MAX_VALUE = "MaxValue";

        private static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(sPROPERTY_NAME_MAX_VALUE, typeof(int), typeof(SpinBox), new FrameworkPropertyMetadata(100, OnMaxValueChanged));

        public int MaxValue
        {
            get { return (int)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }
        private static void OnMaxValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as SpinBox).GetViewModel().InitMaxValue((int)e.NewValue);
        }
        private const string sPROPERTY_NAME_STEP_WIDTH = "StepWidth";

        private static readonly DependencyProperty StepWidthProperty = DependencyProperty.Register(sPROPERTY_NAME_STEP_WIDTH, typeof(int), typeof(SpinBox), new FrameworkPropertyMetadata(1, OnStepWidthChanged));

        public int StepWidth
        {
            get { return (int)GetValue(StepWidthProperty); }
            set { SetValue(StepWidthProperty, value); }
        }
        private static void OnStepWidthChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as SpinBox).GetViewModel().InitStepWidth((int)e.NewValue);
        }
        private const string sPROPERTY_NAME_UNIT = "Unit";

        /// <summary>
        /// The default comes from the model constant, so the control and the model start with the
        /// same unit text.
        /// </summary>
        private static readonly DependencyProperty UnitProperty = DependencyProperty.Register(sPROPERTY_NAME_UNIT, typeof(string), typeof(SpinBox), new FrameworkPropertyMetadata(SpinBoxModel.sDEFAULT_UNIT, OnUnitChanged));

        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }
        private static void OnUnitChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as SpinBox).GetViewModel().Unit = (string)e.NewValue;
        }
        private const string sPROPERTY_NAME_IS_READ_ONLY = "IsReadOnly";

        private static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(sPROPERTY_NAME_IS_READ_ONLY, typeof(bool), typeof(SpinBox), new FrameworkPropertyMetadata(false, OnIsReadOnlyChanged));

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        private static void OnIsReadOnlyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as SpinBox).GetViewModel().IsReadOnly = (bool)e.NewValue;
        }
        /// <summary>
        /// Registered without a change callback: it only mirrors the view model's flag, copied in
        /// by OnViewModel_PropertyChanged, so setting it from outside never reaches the view model.
        /// </summary>
        private const string sPROPERTY_NAME_CAN_BE_APPLYED = "CanBeApplyed";

        private static readonly DependencyProperty CanBeApplyedProperty = DependencyProperty.Register(sPROPERTY_NAME_CAN_BE_APPLYED, typeof(bool), typeof(SpinBox), new FrameworkPropertyMetadata(true));

        public bool CanBeApplyed
        {
            get { return (bool)GetValue(CanBeApplyedProperty); }
            set { SetValue(CanBeApplyedProperty, value); }
        }
        #endregion
        #region Routed events
        private const string sEVENT_NAME_VALUE_CHANGED = "ValueChanged";

        /// <summary>
        /// Direct routing means handlers are invoked only on this control; the event does not
        /// bubble to ancestors.
        /// </summary>
        private static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(sEVENT_NAME_VALUE_CHANGED, RoutingStrategy.Direct, typeof(RoutedPropertyChangedEventHandler<int>), typeof(SpinBox));

        public event RoutedPropertyChangedEventHandler<int> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }



        #endregion

        /// <summary>
        /// The base constructor runs first and loads the markup, so the grid's data context must
        /// already be a SpinBoxViewModel here or GetViewModel throws InvalidOperationException.
        /// </summary>
        public SpinBox()
        {
            GetViewModel().PropertyChanged += OnViewModel_PropertyChanged;
        }

        /// <summary>
        /// Other property names are ignored. Assigning Value here goes through OnValueChanged,
        /// which passes the number back via InitValue and raises ValueChanged.
        /// </summary>
        private void OnViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var viewModel = GetViewModel();

            switch(e.PropertyName)
            {
                case sPROPERTY_NAME_VALUE:
                    Value = viewModel.Value;
                    break;
                case sPROPERTY_NAME_CAN_BE_APPLYED:
                    CanBeApplyed = viewModel.CanBeApplyed;
                    break;
            }
        }
    }
}
