/*
 * Bundles a DALI system, a success flag, a list of DALI virtual devices and an error text, all
 * assigned once by the constructor and read through get-only properties.
 */
using System.Collections.Generic;


namespace Dratalix.CS.DaliGwDca
{
	public class LoadDaliVirtualDevicesFromEtsProjectWorkerResult
	{
		private EnumDaliSystem			m_eDaliSystem;
		private bool					m_fSuccess;
		private List<IDaliVirtualDevice>	m_liDaliVirtualDevices;
		private string					m_sLastError;

		public EnumDaliSystem DaliSystem
		{
			get
			{
				return m_eDaliSystem;
			}
		}

		public bool Success
		{
			get
			{
				return m_fSuccess;
			}
		}

		public List<IDaliVirtualDevice> DaliVirtualDevices
		{
			get
			{
				return m_liDaliVirtualDevices;
			}
		}

		public string LastError
		{
			get
			{
				return m_sLastError;
			}
		}

		public LoadDaliVirtualDevicesFromEtsProjectWorkerResult(EnumDaliSystem _eDaliSystem,
															bool _fSuccess,
															List<IDaliVirtualDevice> _liDaliVirtualDevices,
															string _sLastError)
		{
			m_eDaliSystem = _eDaliSystem;
			m_fSuccess = _fSuccess;
			// The list reference is stored as given, not copied, so later changes to the caller's
			// list show through DaliVirtualDevices; null is also accepted.
			m_liDaliVirtualDevices = _liDaliVirtualDevices;
			m_sLastError = _sLastError;
		}
	}
}
