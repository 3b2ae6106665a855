/*
 * Wraps the slider view in a control whose dependency properties feed its view model and mirror
 * part of it back. Values set on the control for Value, MinValue, MaxValue, TextBoxWidth, Unit and
 * IsReadOnly are copied into the view model by static change callbacks. The view model's
 * PropertyChanged notifications for Value and CanBeApplyed are written back to the control's
 * properties by the handler attached in the constructor. Each change of Value also raises the
 * ValueChanged routed event with the old and new value.
 */
using System.Windows;
using Dratalix.CS.Controls.SliderBox.Models;
using Dratalix.CS.Controls.SliderBox.Views;


namespace Dratalix.CS.Controls.SliderBox
{
    public class SliderBox : SliderBoxView
    {
        #region PropertyNames
        /// <summary>
        /// These are the names the view model raises in PropertyChanged; the handler below matches
        /// only the Value and CanBeApplyed names.
        /// </summary>
        private const string sPROPERTY_NAME_VALUE = "Value";
        private const string sPROPERTY_NAME_MIN_VALUE = "MinValue";
        private const string sPROPERTY_NAME_MAX_VALUE = "MaxValue";
        private const string sPROPERTY_NAME_UNIT = "Unit";
        private const string sPROPERTY_NAME_TEXT_BOX_WIDTH = "TextBoxWidth";
        private const string sPROPERTY_NAME_IS_READ_ONLY = "IsReadOnly";
        private const string sPROPERTY_NAME_CAN_BE_APPLYED = "CanBeApplyed";
        #endregion

        #region Event names
        /// <summary>
        /// The ValueChanged routed event is registered under this name.
        /// </summary>
        private const string sEVENT_NAME_VALUE_CHANGED = "ValueChanged";
        #endregion


        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// The default comes from the model's constant. WPF calls OnValueChanged only when the
        /// effective value differs, and that is what ends the round trip in which the view model
        /// writes Value back here and the callback hands it to the view model again.
        /// </summary>
        private static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(double), typeof(SliderBox), new FrameworkPropertyMetadata(SliderBoxModel.dDEFAULT_VALUE, OnValueChanged));

        /// <summary>
        /// Hands a new Value to the view model through InitValue, not through its setter. It then
        /// builds routed args with the old and new value (for example 10 to 15) and raises them
        /// through the overridable instance method.
        /// </summary>
        private static void OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            SliderBox oSliderBox = o as SliderBox;

            double dNewValue = (double)e.NewValue;
            double dOldValue = (double)e.OldValue;

            oSliderBox.GetViewModel().InitValue(dNewValue);

            RoutedPropertyChangedEventArgs<double> oArgs = new RoutedPropertyChangedEventArgs<double>(dOldValue, dNewValue, ValueChangedEvent);
            oSliderBox.OnValueChanged(oArgs);
        }

        /// <summary>
        /// A derived control can override this to react before raising; if the override leaves out
        /// the base call, ValueChanged is never raised.
        /// </summary>
        protected virtual void OnValueChanged(RoutedPropertyChangedEventArgs<double> _args)
        {
            RaiseEvent(_args);
        }


        public double MinValue
        {
            get => (double)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        private static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(nameof(MinValue), typeof(double), typeof(SliderBox), new FrameworkPropertyMetadata(SliderBoxModel.dDEFAULT_MIN_VALUE, OnMinValueChanged));

        /// <summary>
        /// Copies the new minimum straight into the view model's MinValue; nothing here checks it
        /// against Value or MaxValue.
        /// </summary>
        private static void OnMinValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            SliderBox oSliderBox = o as SliderBox;
            oSliderBox.GetViewModel().MinValue = (double)e.NewValue;
        }


        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        private static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(nameof(MaxValue), typeof(double), typeof(SliderBox), new FrameworkPropertyMetadata(SliderBoxModel.dDEFAULT_MAX_VALUE, OnMaxValueChanged));

        /// <summary>
        /// Works like the minimum: the new maximum goes to the view model unchecked.
        /// </summary>
        private static void OnMaxValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            SliderBox oSliderBox = o as SliderBox;
            oSliderBox.GetViewModel().MaxValue = (double)e.NewValue;
        }


        public double TextBoxWidth
        {
            get => (double)GetValue(TextBoxWidthProperty);
            set => SetValue(TextBoxWidthProperty, value);
        }

        /// <summary>
        /// The default width is taken from the view model's constant, not from the model's.
        /// </summary>
        private static readonly DependencyProperty TextBoxWidthProperty = DependencyProperty.Register(nameof(TextBoxWidth), typeof(double), typeof(SliderBox), new FrameworkPropertyMetadata(Dratalix.CS.Controls.SliderBox.ViewModels.SliderBoxViewModel.dDEFAULT_TEXT_BOX_WIDTH, OnTextBoxWidthChanged));

        private static void OnTextBoxWidthChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            SliderBox oSliderBox = o as SliderBox;
            oSliderBox.GetViewModel().TextBoxWidth = (double)e.NewValue;
        }


        public string Unit
        {
            get => (string)GetValue(UnitProperty);
            set => SetValue(UnitProperty, value);
        }

        private static readonly DependencyProperty UnitProperty = DependencyProperty.Register(nameof(Unit), typeof(string), typeof(SliderBox), new FrameworkPropertyMetadata(SliderBoxModel.sDEFAULT_UNIT, OnUnitChanged));

        /// <summary>
        /// A null Unit is passed on unchanged.
        /// </summary>
        private static void OnUnitChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            SliderBox oSliderBox = o as SliderBox;
            oSliderBox.GetViewModel().Unit = (string)e.NewValue;
        }


        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        private static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(SliderBox), new FrameworkPropertyMetadata(false, OnIsReadOnlyChanged));

        /// <summary>
        /// Values flow only from here to the view model: the handler below does not match
        /// IsReadOnly, so a change made in the view model never reaches this property.
        /// </summary>
        private static void OnIsReadOnlyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            SliderBox oSliderBox = o as SliderBox;
            oSliderBox.GetViewModel().IsReadOnly = (bool)e.NewValue;
        }


        public bool CanBeApplyed
        {
            get => (bool)GetValue(CanBeApplyedProperty);
            set => SetValue(CanBeApplyedProperty, value);
        }

        /// <summary>
        /// This property has no change callback, so a value set on the control is not passed to the
        /// view model. It only mirrors the view model's CanBeApplyed through the handler below, and
        /// it starts as true.
        /// </summary>
        private static readonly DependencyProperty CanBeApplyedProperty = DependencyProperty.Register(nameof(CanBeApplyed), typeof(bool), typeof(SliderBox), new FrameworkPropertyMetadata(true));


        public event RoutedPropertyChangedEventHandler<double> ValueChanged
        {
            add => AddHandler(ValueChangedEvent, value);
            remove => RemoveHandler(ValueChangedEvent, value);
        }

        /// <summary>
        /// With Direct routing the event is raised only on this SliderBox and does not bubble to
        /// parent elements, so handlers must be attached to the control itself.
        /// </summary>
        private static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(sEVENT_NAME_VALUE_CHANGED, RoutingStrategy.Direct, typeof(RoutedPropertyChangedEventHandler<double>), typeof(SliderBox));


        //
        // Constructor
        //
        public SliderBox()
        {
            // This subscription lets changes made in the view model flow back into the dependency
            // properties.
            GetViewModel().PropertyChanged += OnViewModel_PropertyChanged;
        }


        /// <summary>
        /// Writes view model changes back into the dependency properties. Setting Value here runs
        /// OnValueChanged, which raises ValueChanged, so edits made through the view model reach
        /// the control's listeners. Any other property name is ignored.
        /// </summary>
        private void OnViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Dratalix.CS.Controls.SliderBox.ViewModels.SliderBoxViewModel oViewModel = GetViewModel();

            switch (e.PropertyName)
            {
                case sPROPERTY_NAME_VALUE:
                    {
                        Value = oViewModel.Value;
                        break;
                    }
                case sPROPERTY_NAME_CAN_BE_APPLYED:
                    {
                        CanBeApplyed = oViewModel.CanBeApplyed;
                        break;
                    }
            }
        }
    }
}
