/*
 * Keeps the Value dependency property, a colour packed as 0xRRGGBB, in step with the view model's
 * CurrentColor in both directions. It also copies the view model's CanBeApplyed into a dependency
 * property of the same name. The constructor subscribes to the view model so that colour changes
 * made in the view reach Value.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using Dratalix.CS.Controls.ColorPicker.ViewModels;
using Dratalix.CS.Controls.ColorPicker.Views;

namespace Dratalix.CS.Controls.ColorPicker
{
	//! The colour picker control over its view (as SpinBox and SliderBox over theirs): Value is the colour as RGB value 0xRRGGBB.
	public class ColorPicker : ColorPickerView
	{
		#region Dependency properties

		public static readonly DependencyProperty	ValueProperty			= DependencyProperty.Register(nameof(Value), typeof(uint), typeof(ColorPicker), new FrameworkPropertyMetadata(0u, OnValueChanged));
		/// <summary>
		/// Has no change callback, so it only reports the view model's state, as set from
		/// OnViewModel_PropertyChanged.
		/// </summary>
		public static readonly DependencyProperty	CanBeApplyedProperty	= DependencyProperty.Register(nameof(CanBeApplyed), typeof(bool), typeof(ColorPicker), new FrameworkPropertyMetadata(ColorPickerViewModel.fDEFAULT_CAN_BE_APPLYED));

		public uint Value
		{
			get { return (uint)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		public bool CanBeApplyed
		{
			get { return (bool)GetValue(CanBeApplyedProperty); }
			set { SetValue(CanBeApplyedProperty, value); }
		}

		private static void OnValueChanged(DependencyObject _o, DependencyPropertyChangedEventArgs _e)
		{
			// Unpacks 0xFF8000 to R 255, G 128, B 0, and the byte casts keep only the low 24 bits.
			// If the view model reports the colour back, Value gets the same number, and WPF
			// raises no second change for an equal value.
			uint	nRgb	= (uint)_e.NewValue;

			(_o as ColorPicker).GetViewModel().CurrentColor	= Color.FromRgb((byte)(nRgb >> 16), (byte)(nRgb >> 8), (byte)nRgb);
		}

		#endregion Dependency properties


		public ColorPicker()
		{
			GetViewModel().PropertyChanged	+= OnViewModel_PropertyChanged;
		}

		private void OnViewModel_PropertyChanged(object _sender, PropertyChangedEventArgs _e)
		{
			ColorPickerViewModel	vm	= GetViewModel();

			switch (_e.PropertyName)
			{
				case ColorPickerViewModel.sPROPERTY_NAME_CURRENT_COLOR:
					Value	= ((uint)vm.CurrentColor.R << 16) | ((uint)vm.CurrentColor.G << 8) | vm.CurrentColor.B;
					break;
				case ColorPickerViewModel.sPROPERTY_NAME_CAN_BE_APPLYED:
					CanBeApplyed	= vm.CanBeApplyed;
					break;
			}
		}
	}
}
