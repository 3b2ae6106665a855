using System.Windows.Media;

namespace Dratalix.CS.Controls.ColorPicker.Extensions
{
	public static class ColorExtensions
	{
		//! Returns the colour as html colour code '#RRGGBB'.
		public static string ToRgbHexString(this Color _cl)
		{
			return string.Format("#{0:X2}{1:X2}{2:X2}", _cl.R, _cl.G, _cl.B);
		}
	}
}
