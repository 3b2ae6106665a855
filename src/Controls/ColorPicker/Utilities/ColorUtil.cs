/*
 * Converts colours between WPF Color and HSV and computes the contrast ratio of two colours from
 * their sRGB relative luminance. It also completes typed fragments to html colour codes, checks
 * them and parses them.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Media;

namespace Dratalix.CS.Controls.ColorPicker.Utilities
{
	public static class ColorUtil
	{
		#region Constants

		/// <summary>
		/// Optional '#' and one to six hex digits: '#ABC' and '12' match, a lone '#' or seven
		/// digits do not.
		/// </summary>
		private const string	sHTML_HEX_PATTERN	= "^#?[0-9A-Fa-f]{1,6}$";

		#endregion Constants


		#region Methods ( HSV )

		public static HsvColor ColorToHsv(Color _cl)
		{
			double	dR		= _cl.R / 255.0;
			double	dG		= _cl.G / 255.0;
			double	dB		= _cl.B / 255.0;
			double	dMax	= Math.Max(dR, Math.Max(dG, dB));
			double	dDelta	= dMax - Math.Min(dR, Math.Min(dG, dB));
			double	dH		= 0;

			if (dDelta > 0)
			{
				if (dMax == dR)
				{
					// The '+ 6' and '% 6' lift a negative result into 0 ... 360: for R 255, G 0, B
					// 128 the term is (0 - 0.502) + 6 = 5.498, so H is about 330.
					dH	= 60 * (((dG - dB) / dDelta + 6) % 6);
				}
				else if (dMax == dG)
				{
					dH	= 60 * ((dB - dR) / dDelta + 2);
				}
				else
				{
					dH	= 60 * ((dR - dG) / dDelta + 4);
				}
			}

			return new HsvColor() { H = dH, S = (dMax > 0) ? dDelta / dMax : 0, V = dMax };
		}

		public static Color HsvToColor(HsvColor _hsv)
		{
			return HsvToColor(_hsv.H, _hsv.S, _hsv.V);
		}

		public static Color HsvToColor(double _dH, double _dS, double _dV)
		{
			double	dC	= _dV * _dS;
			// Brings any hue into the sector index 0 ... below 6: -30 gives 330 and then 5.5, and
			// 360 gives 0.
			double	dH	= ((_dH % 360) + 360) % 360 / 60;
			double	dX	= dC * (1 - Math.Abs(dH % 2 - 1));
			double	dM	= _dV - dC;
			double[]	adRgb;

			// Example: H 120, S 1, V 1 gives dC 1, sector 2 and dX 0, and so RGB (0, 255, 0).
			switch ((int)dH)
			{
				case 0:		adRgb = new[] { dC, dX, 0 };	break;
				case 1:		adRgb = new[] { dX, dC, 0 };	break;
				case 2:		adRgb = new[] { 0, dC, dX };	break;
				case 3:		adRgb = new[] { 0, dX, dC };	break;
				case 4:		adRgb = new[] { dX, 0, dC };	break;
				default:	adRgb = new[] { dC, 0, dX };	break;
			}

			return Color.FromRgb(ToByte(adRgb[0] + dM), ToByte(adRgb[1] + dM), ToByte(adRgb[2] + dM));
		}

		public static double GetHueFromColor(Color _cl)
		{
			return ColorToHsv(_cl).H;
		}

		//! Contrast ratio of two colours (1 ... 21) from their relative luminance.
		public static double CalcContrast(Color _cl1, Color _cl2)
		{
			double	dL1	= GetLuminance(_cl1);
			double	dL2	= GetLuminance(_cl2);

			// White against black gives (1 + 0.05) / (0 + 0.05) = 21, and equal colours give 1.
			return (Math.Max(dL1, dL2) + 0.05) / (Math.Min(dL1, dL2) + 0.05);
		}

		#endregion Methods ( HSV )


		#region Methods ( Html Colour Code )

		//! Completes a typed fragment ('#', '#F', '#ABC', ...) to the six digit code '#RRGGBB'.
		public static string CreateHtmlColorCodeFromFragment(string _sText)
		{
			string	sHex	= (_sText ?? string.Empty).TrimStart('#');

			if (sHex.Length == 3)
			{
				sHex	= string.Concat(sHex[0], sHex[0], sHex[1], sHex[1], sHex[2], sHex[2]);
			}

			// '#F' becomes '#F00000', null or '#' becomes '#000000', and longer input is cut to
			// six digits.
			return "#" + (sHex.Length > 6 ? sHex.Substring(0, 6) : sHex.PadRight(6, '0'));
		}

		public static Color GetColorFromHtmlColorCode(string _sHtmlCode)
		{
			// Reads the digits after the '#' as they are, so '#F' gives blue 15 unless the
			// fragment was completed first; only the low 24 bits reach the colour.
			int	nRgb	= Convert.ToInt32(_sHtmlCode.TrimStart('#'), 16);

			return Color.FromRgb((byte)(nRgb >> 16), (byte)(nRgb >> 8), (byte)nRgb);
		}

		public static bool IsHtmlHexString(string _sText)
		{
			return _sText != null && Regex.IsMatch(_sText, sHTML_HEX_PATTERN);
		}

		#endregion Methods ( Html Colour Code )


		private static byte ToByte(double _d)
		{
			// Clamps to 0 ... 1 before scaling: 0.5 gives 127.5, which Math.Round rounds to the
			// even 128.
			return (byte)Math.Round(Math.Max(0, Math.Min(1, _d)) * 255);
		}

		private static double GetLuminance(Color _cl)
		{
			Func<byte, double>	fnLinear	= b => (b / 255.0 <= 0.03928) ? b / 255.0 / 12.92 : Math.Pow((b / 255.0 + 0.055) / 1.055, 2.4);

			return 0.2126 * fnLinear(_cl.R) + 0.7152 * fnLinear(_cl.G) + 0.0722 * fnLinear(_cl.B);
		}
	}
}
