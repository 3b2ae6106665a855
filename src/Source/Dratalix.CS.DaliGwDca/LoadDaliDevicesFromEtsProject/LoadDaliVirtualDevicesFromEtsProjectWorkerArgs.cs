
/*
 * Holds a database manager and a DALI system value, both set once in the constructor and read
 * through get-only properties, so the values cannot be replaced after creation.
 */
namespace Dratalix.CS.DaliGwDca
{
	public class LoadDaliVirtualDevicesFromEtsProjectWorkerArgs
	{
		private IDatabaseManager	m_databaseManager;
		private EnumDaliSystem		m_eDaliSystem;

		public IDatabaseManager DatabaseManager
		{
			get
			{
				return m_databaseManager;
			}
		}

		public EnumDaliSystem DaliSystem
		{
			get
			{
				return m_eDaliSystem;
			}
		}

		public LoadDaliVirtualDevicesFromEtsProjectWorkerArgs(IDatabaseManager _databaseManager,
															  EnumDaliSystem _eDaliSystem)
		{
			//
			// Store properties
			// 
			m_databaseManager = _databaseManager;
			m_eDaliSystem = _eDaliSystem;
		}
	}
}
