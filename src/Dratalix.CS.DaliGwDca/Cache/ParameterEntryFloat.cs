/*
 * Holds a floating-point parameter as a double, which is written as an XML attribute and handed
 * back boxed through DatabaseValue.
 */
using System;
using System.Xml.Serialization;

namespace Dratalix.CS.DaliGwDca
{
	public class ParameterEntryFloat : ParameterEntryBase
	{
		//===[Constants]=========================
		public const double dDEFAULT_PARAMETER_VALUE = 0;
		//=======================================

		//===[Private Fields]=========
		private double m_dValue;
		//============================

		//===[Declarations]==================================================
		[XmlAttribute]
		public double Value { get { return m_dValue; } set { m_dValue = value; } }

		/// <summary>
		/// Kept out of the XML so that only Value is written; each read boxes the current double.
		/// </summary>
		[XmlIgnore]
		public object DatabaseValue { get { return GetDatabaseValue(); } }
		//===================================================================

		//===[Constructors]====================================================================================
		public ParameterEntryFloat()
		{
			m_dValue = dDEFAULT_PARAMETER_VALUE;
		}

		public ParameterEntryFloat(string _sParameterId, object _value) : base(_sParameterId)
		{
			try
			{
				// This is an unbox, not a numeric conversion: only a boxed double passes. A boxed
				// float such as 1.5f or an int such as 2 throws InvalidCastException, and the
				// catch wraps it in an ArgumentException that names the id, type and value.
				m_dValue = (double)_value;
			}
			catch (Exception ex)
			{
				throw new ArgumentException("Could not create " + GetType().Name + " for parameter: " +
											"[Parameter id: '" + _sParameterId + "'; Type: '" + _value.GetType().Name + "'; Value: '" + _value + "']", ex);
			}
		}
		//=====================================================================================================

		//===[Private Functions]===================================
		private object GetDatabaseValue()
		{
			return m_dValue;
		}
		//=========================================================
	}
}
