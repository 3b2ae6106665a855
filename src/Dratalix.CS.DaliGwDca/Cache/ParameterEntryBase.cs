/*
 * Holds the identifier shared by every cached parameter entry. Derived entries add a typed value
 * beside it, and XmlSerializer writes the identifier as an XML attribute.
 */
using System.Xml.Serialization;

namespace Dratalix.CS.DaliGwDca
{
	public abstract class ParameterEntryBase
	{

		//===[Constants]===========================
		public const string sDEFAULT_PARAMETER_ID = "M-000A_A-0000-01-0000_P-0_R-0";
		//=========================================

		//===[Private Fields]==========
		private string m_sParameterId;
		//=============================

		//===[Deklaration]==================================
		[XmlAttribute]
		public string ParameterId { get { return m_sParameterId; } set { m_sParameterId = value; } }
		//==================================================

		//===[Constructors]===============
		public ParameterEntryBase()
		{
			// XmlSerializer builds entries through the parameterless constructor, so the id starts
			// at the default and is replaced when the XML carries one.
			m_sParameterId = sDEFAULT_PARAMETER_ID;
		}

		public ParameterEntryBase(string _sParameterId)
		{
			m_sParameterId = _sParameterId;
		}
		//================================
	}
}
