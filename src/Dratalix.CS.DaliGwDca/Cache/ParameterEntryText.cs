/*
 * Holds a text parameter as a string, which is written as an XML attribute and returned as is
 * through DatabaseValue.
 */
using System;
using System.Xml.Serialization;

namespace Dratalix.CS.DaliGwDca
{
	public class ParameterEntryText : ParameterEntryBase
	{
		//===[Constants]=========================
		public const string sDEFAULT_PARAMETER_VALUE = "0";
		//=======================================

		//===[Private Fields]=========
		private string m_sValue;
		//============================

		//===[Declarations]==================================================
		[XmlAttribute]
		public string Value { get { return m_sValue; } set { m_sValue = value; } }
		
		[XmlIgnore]
		public object DatabaseValue { get { return GetDatabaseValue(); } }
		//===================================================================

		//===[Constructors]===================================================================================
		public ParameterEntryText()
		{
			// Entries created by XmlSerializer start at "0" and keep that value only when the XML
			// has no Value attribute.
			m_sValue = sDEFAULT_PARAMETER_VALUE;
		}

		public ParameterEntryText(string _sParameterId, object _value) : base(_sParameterId)
		{
			try
			{
				// The as operator does not throw on a type mismatch: a non-string input such as a
				// boxed 5 leaves Value null, and a null input does the same.
				m_sValue = _value as string;
			}
			catch (Exception ex)
			{
				throw new ArgumentException("Could not create " + GetType().Name + " for parameter: " +
										    "[Parameter id: '" + _sParameterId + "'; Type: '" + _value.GetType().Name + "'; Value: '" + _value + "']", ex);
			}
		}
		//====================================================================================================

		//===[Private Functions]===================================
		private object GetDatabaseValue()
		{
			// Returns the same string reference, which is null when the constructor received a
			// non-string or null.
			return m_sValue;
		}
		//=========================================================
	}
}
