namespace Dratalix.CS.Controls.ColorPicker.Utilities
{
	/// <summary>
	/// Colour in the HSV colour space: hue 0 - 360, saturation and value 0.0 - 1.0.
	/// </summary>
	public class HsvColor
	{
		public double H { get; set; }

		public double S { get; set; }

		public double V { get; set; }
	}
}
