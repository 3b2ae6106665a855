using Dratalix.CS.Controls.ColorPicker.Views;

namespace Dratalix.CS.Controls.ColorPicker
{
	//! The colour picker control over its view (as SpinBox and SliderBox over theirs).
	public class ColorPicker : ColorPickerView
	{
	}
}
