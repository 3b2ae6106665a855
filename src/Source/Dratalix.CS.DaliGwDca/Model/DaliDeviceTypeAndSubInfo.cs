
namespace Dratalix.CS.DaliGwDca
{
	// An object of the class 'DaliDeviceTypeAndSubInfo' describes a DALI device type
	// by its 'IEC 62386 device type' and its 'sub info'
	//
	public class DaliDeviceTypeAndSubInfo : IDaliDeviceTypeAndSubInfo
	{
		private EnumDaliDeviceType				m_eDaliDeviceType;	// IEC 62386 device type
		private SubInformationOfDaliDeviceType	m_subInfo;			// sub info of DALI device type

		public EnumDaliDeviceType DaliDeviceType
		{
			get
			{
				return m_eDaliDeviceType;
			}
		}

		public SubInformationOfDaliDeviceType SubInfo
		{
			get
			{
				return m_subInfo;
			}
		}

		public DaliDeviceTypeAndSubInfo(EnumDaliDeviceType _eDaliDeviceType,
										SubInformationOfDaliDeviceType _subInfo)
		{
			m_eDaliDeviceType = _eDaliDeviceType;
			m_subInfo = _subInfo;
		}
	}
}
