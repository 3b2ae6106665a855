/*
 * Holds four device counters reported as progress while devices are loaded from a project, with
 * the same shape as LoadDaliDevicesFromEtsProjectProgressEventArgs. The values are set once in the
 * constructor and only read afterwards.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
	public class LoadDevicesFromEtsProjectProgressEventArgs : System.EventArgs
	{
		#region Member Fields

		private int m_nNumberOfTotalDevices;
		private int m_nNumberOfProcessedDevices;
		private int m_nNumberOfSkippedDevices;
		private int m_nNumberOfDevices;

		#endregion

		#region Properties

		public int NumberOfTotalDevices
		{
			get { return m_nNumberOfTotalDevices; }
		}

		public int NumberOfProcessedDevices
		{
			get { return m_nNumberOfProcessedDevices; }
		}

		public int NumberOfSkippedDevices
		{
			get { return m_nNumberOfSkippedDevices; }
		}

		public int NumberOfDevices
		{
			get { return m_nNumberOfDevices; }
		}

		#endregion

		#region Constructor + Destructor

		/// <summary>
		/// No validation is done, so a zero total or inconsistent counts reach handlers unchanged.
		/// </summary>
		public LoadDevicesFromEtsProjectProgressEventArgs(int _nNumberOfTotalDevices, int _nNumberOfProcessedDevices, int _nNumberOfSkippedDevices, int _nNumberOfDevices
		)
		{
			m_nNumberOfTotalDevices = _nNumberOfTotalDevices;
			m_nNumberOfProcessedDevices = _nNumberOfProcessedDevices;
			m_nNumberOfSkippedDevices = _nNumberOfSkippedDevices;
			m_nNumberOfDevices = _nNumberOfDevices;
		}

		#endregion
	}
}
