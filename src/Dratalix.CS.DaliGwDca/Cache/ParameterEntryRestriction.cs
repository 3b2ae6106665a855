/*
 * Holds a restriction parameter as a 64-bit integer, which is written as an XML attribute and
 * handed back boxed through DatabaseValue.
 */
using System;
using System.Xml.Serialization;

namespace Dratalix.CS.DaliGwDca
{
	public class ParameterEntryRestriction : ParameterEntryBase
	{
		//===[Constants]=========================
		public const long lDEFAULT_PARAMETER_VALUE = 0;
		//=======================================

		//===[Private Fields]=========
		private long m_lValue;
		//============================

		//===[Declarations]==================================================
		[XmlAttribute]
		public long Value { get { return m_lValue; } set { m_lValue = value; } }
		
		[XmlIgnore]
		public object DatabaseValue { get { return GetDatabaseValue(); } }
		//===================================================================

		//===[Constructors]=========================================================================================
		public ParameterEntryRestriction()
		{
			m_lValue = lDEFAULT_PARAMETER_VALUE;
		}

		public ParameterEntryRestriction(string _sParameterId, object _value) : base(_sParameterId)
		{
			try
			{
				// Convert.ToInt64 accepts any IConvertible: the string "42" gives 42, the double
				// 2.5 rounds to even and gives 2, and null gives 0. A non-numeric string or a
				// value outside the long range throws, and the catch turns that into an
				// ArgumentException.
				m_lValue = Convert.ToInt64(_value);
			}
			catch (Exception ex)
			{
				throw new ArgumentException("Could not create " + GetType().Name + " for parameter: " +
										    "[Parameter id: '" + _sParameterId + "'; Type: '" + _value.GetType().Name + "'; Value: '" + _value + "']", ex);

			}
		}
		//==========================================================================================================

		//===[Private Functions]===================================
		private object GetDatabaseValue()
		{
			// Boxes the stored long on each call.
			return m_lValue;
		}
		//=========================================================
	}
}
