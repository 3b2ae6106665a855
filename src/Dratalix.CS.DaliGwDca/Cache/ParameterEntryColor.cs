/*
 * Stores a color parameter as a packed ARGB integer so it can be written as a plain XML attribute.
 * The constructor that takes an object packs a Color into that integer, and every DatabaseValue
 * read unpacks it into a Color again.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Dratalix.CS.DaliGwDca
{
	public class ParameterEntryColor : ParameterEntryBase
	{
		//===[Constants]=========================
		public const int nDEFAULT_PARAMETER_VALUE = 0;
		//=======================================

		//===[Private Fields]=========
		private int m_nValue;
		//============================

		//===[Declarations]==================================================
		[XmlAttribute]
		public int Value { get { return m_nValue; } set { m_nValue = value; } }

		[XmlIgnore]
		public object DatabaseValue { get { return GetDatabaseValue(); } }
		//===================================================================

		//===[Constructors]==============================================================================================
		public ParameterEntryColor()
		{
			m_nValue = nDEFAULT_PARAMETER_VALUE;
		}

		public ParameterEntryColor(string _sParameterId, int _Value) : base(_sParameterId)
		{
			m_nValue = _Value;
		}

		public ParameterEntryColor(string _sParameterId, object _value) : base(_sParameterId)
		{
			try
			{
				// Only a boxed Color unboxes here; any other type throws, and the catch rethrows
				// it as an ArgumentException. Alpha goes in the top byte, so opaque red (alpha
				// 255, red 255, green 0, blue 0) packs to -65536.
				m_nValue = ((Color)_value).ToArgb();
			}
			catch (Exception ex)
			{
				throw new ArgumentException("Could not create " + GetType().Name + " for parameter: " +
										    "[Parameter id: '" + _sParameterId + "'; Type: '" + _value.GetType().Name + "'; Value: '" + _value + "']", ex);
			}
		}
		//================================================================================================================

		//===[Private Functions]===================================
		private object GetDatabaseValue()
		{
			// Builds a new Color from the stored int on each call, so -65536 comes back as alpha
			// 255, red 255, green 0, blue 0.
			return Color.FromArgb(m_nValue);
		}

		private Color GetColorValue()
		{
			return Color.FromArgb(m_nValue);
		}
		//=========================================================
	}
}
