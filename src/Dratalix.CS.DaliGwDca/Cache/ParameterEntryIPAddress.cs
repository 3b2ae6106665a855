/*
 * Holds an address parameter as a raw byte array, which is written to XML as a hexBinary attribute
 * and returned unchanged through DatabaseValue.
 */
using System;
using System.Xml.Serialization;

namespace Dratalix.CS.DaliGwDca
{
	public class ParameterEntryIPAddress : ParameterEntryBase
	{
		//===[Public Constants]======================================
		public static readonly byte[] baDEFAULT_PARAMETER_VALUE = new byte[] { 0, 1 };
		//===========================================================

		//===[Private Fields]=============
		private byte[] m_baValue;
		//================================

		//===[Declarations]===============================================================
		[XmlAttribute(DataType = "hexBinary")]
		public byte[] Value { get { return m_baValue; } set { m_baValue = value; } }

		[XmlIgnore]
		public object DatabaseValue { get { return GetDatabaseValue(); } }
		//================================================================================

		//===[Constructors]==================================================================================================
		public ParameterEntryIPAddress()
		{
			// Assigns the static default array itself, not a copy, so every entry built this way
			// refers to the same two-byte array until Value is replaced.
			m_baValue = baDEFAULT_PARAMETER_VALUE;
		}

		public ParameterEntryIPAddress(string _sParameterId, object _value) : base(_sParameterId)
		{
			try
			{
				// The as operator gives null for any input that is not a byte array instead of
				// throwing, so such input leaves Value null.
				m_baValue = _value as byte[];
			}
			catch (Exception ex)
			{
				throw new ArgumentException("Could not create " + GetType().Name + " for parameter: " +
											"[Parameter id: '" + _sParameterId + "'; Type: '" + _value.GetType().Name + "'; Value: '" + _value + "']", ex);
			}
		}
		//===================================================================================================================

		//===[Private Functions]===================================
		private object GetDatabaseValue()
		{
			// Returns the stored array reference, so changes made through the returned array also
			// show up in Value.
			return m_baValue;
		}
		//=========================================================
	}
}
