/*
 * Reads the DALI groups and single devices configured for one DALI system from a database
 * manager's device parameters on a background thread and returns them as a result object. The
 * constructor registers OnDoWork as the worker's DoWork handler, and Dispose unregisters it. A
 * caller starts a run through DoLoadDaliVirtualDevicesFromEtsProjectAsync. OnDoWork takes the
 * database manager's access mutex when one is set, calls the static
 * CreateDaliVirtualDevicesFromDatabase, logs the device count or the collected errors and sets
 * e.Result. The static builder fills lists passed by reference, groups first and then single
 * devices, and polls the worker's CancellationPending between items.
 */
using Dratalix.CS.DaliGwDca.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Dratalix.CS.DaliGwDca
{
	public class LoadDaliVirtualDevicesFromEtsProjectWorker : BackgroundWorkerBase,
		ILoadDaliVirtualDevicesFromEtsProjectWorker,
		IBackgroundWorker,
		IDisposable,
		ICanFireDebugMsgEvent
	{
		/// <summary>
		/// Receives every Debug, Info and Error message written by this worker.
		/// </summary>
		private ILogger m_log;

		public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

		public LoadDaliVirtualDevicesFromEtsProjectWorker(ILogger _log) :
			base()
		{
			m_log = _log;
			// Registering here pairs with the unregistration in Dispose, so a disposed worker no
			// longer runs OnDoWork.
			InitWorker();
		}

		#region "IDisposable"

		protected override void Dispose(bool _fDisposing)
		{
			// A second Dispose call returns at once, so the handler is not unregistered twice and
			// the base class is not disposed twice.
			if (Disposed)
			{
				return;
			}

			if (_fDisposing)
			{
				//
				// Unregister Event Handlers
				//
				UnregisterEventHandlerDoWork(OnDoWork);
			}

			base.Dispose(_fDisposing);
		}

		#endregion "IDisposable"

		private void InitWorker()
		{
			RegisterEventHandlerDoWork(OnDoWork);
		}

		//
		// Function to start the asynchronous loading of the Dali devices from the ETS Projects
		//
		public void DoLoadDaliVirtualDevicesFromEtsProjectAsync(LoadDaliVirtualDevicesFromEtsProjectWorkerArgs _args)
		{
			// The args object reaches OnDoWork as e.Argument.
			RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(_args);
		}

		private void OnDoWork(object sender, DoWorkEventArgs e)
		{
			m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, (new StackFrame()).GetMethod().Name);

			// The worker is passed down to the item loops so they can stop as soon as cancellation
			// is requested.
			var worker = sender as BackgroundWorker;
			// The argument must be a LoadDaliVirtualDevicesFromEtsProjectWorkerArgs; any other
			// type yields null here and the next line throws.
			var args = e.Argument as LoadDaliVirtualDevicesFromEtsProjectWorkerArgs;

			IDatabaseManager dbMng = args.DatabaseManager;

			EnumDaliSystem eDaliSystem = args.DaliSystem;

			string sFormatInfo = GetFormatStringWithDaliSystemPrefix("Reading virtual DALI devices from database - ", eDaliSystem);

			LogInfoMsg(sFormatInfo + "Started");

			// The mutex is optional. When it is present, the whole read is serialized with other
			// users of the same database manager, and the finally block releases it even if
			// reading throws.
			if (dbMng.AccessMutex != null)
			{
				dbMng.AccessMutex.WaitOne();
			}

			try
			{

			// If cancellation was already requested, no result is set and the mutex is released
			// straight away.
			if (CancellationPending == false)
			{
				LogDebugMsg(sFormatInfo + "Do work");

				bool fSuccess = false;
				string sLastError = string.Empty;

				List<IDaliVirtualDevice> liDaliDevices = new List<IDaliVirtualDevice>();
				// CreateDaliVirtualDevicesFromDatabase returns true when errors were collected, so
				// the "== false" branch below is the success path.
				List<string> liErrors = new List<string>();

				//
				// Create a new 'DALI virtual device' list from the database
				//
				if (CreateDaliVirtualDevicesFromDatabase(dbMng,
														 eDaliSystem,
														 worker,
														 ref liDaliDevices,
														 ref liErrors) == false)
				{
					string sLogInfo;

					// No error occurs
					fSuccess = true;

					//
					// Log information about the DALI virtual devices found in database
					//
					if (liDaliDevices.Count > 0)
					{
						// For example, with 5 devices found the line reads "DALI system N> Reading
						// virtual DALI devices from database - 5 virtual DALI devices found in
						// database".
						sLogInfo = sFormatInfo + string.Format("{0} virtual DALI devices found in database", liDaliDevices.Count);
						LogInfoMsg(sLogInfo);
					}
					else
					{
						sLogInfo = sFormatInfo + DaliGwConst.sLOG_INFO_NO_VIRTUAL_DALI_DEVICES_FOUND;
						LogInfoMsg(sLogInfo);
					}
					sLogInfo = sFormatInfo + "Reading virtual DALI devices from database successful";
					LogInfoMsg(sLogInfo);
				}
				else
				{
					string sLogError;

					// The builder returns true only when this list is non-empty, so at least one
					// message is present here.
					int iErrorCounter = liErrors.Count;

					if (iErrorCounter > 0)
					{
						sLogError = sFormatInfo + string.Format("{0} errors occurred while reading virtual DALI devices from database", iErrorCounter);
						LogErrorMsg(sLogError);

						foreach (string sError in liErrors)
						{
							sLogError = sFormatInfo + string.Format("{0} errors occurred while reading virtual DALI devices from database", sError);
							LogErrorMsg(sLogError);
						}

						// Only the most recent message is reported in the result. With three
						// errors, the third is returned.
						sLastError = liErrors.ElementAt(liErrors.Count - 1);
					}
				}

				// A result is produced on failure too, with fSuccess false, whatever devices were
				// read before the error and the last error text.
				LogDebugMsg(sFormatInfo + "Work done");

				//
				// Create result to return
				//
				e.Result = new LoadDaliVirtualDevicesFromEtsProjectWorkerResult(eDaliSystem,
																				fSuccess,
																				liDaliDevices,
																				sLastError);
			}

			}
			finally
			{
				if (dbMng.AccessMutex != null)
				{
					dbMng.AccessMutex.ReleaseMutex();
				}
			}



			// Cancellation is checked again after the mutex is released, so a stop requested
			// during reading marks the run cancelled even though e.Result was already set.
			// BackgroundWorker's completion args throw on Result when Cancelled is true, so
			// handlers must check Cancelled first.
			if (CancellationPending == true)
			{
				e.Cancel = true;
				LogInfoMsg(sFormatInfo + "Cancelled");
			}
			else
			{
				LogInfoMsg(sFormatInfo + "Finished");
				ShowDebugMsgNewLine();
			}

			m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, (new StackFrame()).GetMethod().Name);
		}



		#region "Function to create DALI Devices from ETS Projects"

		//
		// Get DALI virtual devices from 'ETS Project'
		//
		// Note: The function allocates a list of DALI virtual devices
		//		 The function returns 'true' if errors occurred
		//
		public static bool CreateDaliVirtualDevicesFromDatabase(IDatabaseManager _databaseManager,
																EnumDaliSystem _eDaliSystem,
																BackgroundWorker _worker,
																ref List<IDaliVirtualDevice> _liDaliVirtualDevices,
																ref List<string> _liErrors)
		{
			if (_databaseManager == null)
			{
				throw new ArgumentNullException(string.Format(
					"Argument is not valid. ['{0}' must not be 'null']",
					"_databaseManager"));
			}

			if (_databaseManager.Device == null)
			{
				throw new ArgumentNullException(string.Format(
					"Argument is not valid. ['{0}' must not be 'null']",
					"Device"));
			}

			//
			// Create a new 'ETS DALI Device' list
			//
			CSHelper.CreateOrClearList<IDaliVirtualDevice>(ref _liDaliVirtualDevices);
			CSHelper.CreateOrClearList<string>(ref _liErrors);

			// True means errors occurred; the method keeps no separate success flag.
			bool fResult = false;

			// Exceptions from the parameter manager become error messages instead of propagating
			// to the caller. The two helper methods catch their own exceptions, so a failure while
			// reading groups still lets single devices be read.
			try
			{
				IDeviceParameterManager deviceParamMng = _databaseManager.DeviceParameters;

				// Get information whether the DALI System has DALI groups and DALI single devices
				deviceParamMng.GetHasAddressingFlags(_eDaliSystem,
													 out bool fHasDaliGroups,
													 out bool fHasDaliSingleDevices);

				IDeviceParameterDaliSystem parameterDaliSystem = deviceParamMng.GetDaliSystem(_eDaliSystem);

				// Groups are added before single devices, so the resulting list always holds any
				// groups first.
				if (fHasDaliGroups == true)
				{
					IDeviceParameterDaliGroups parameterDaliGroups = parameterDaliSystem.DaliGroups;

					//
					//	Read parameters and create DALI groups
					//
					ReadParametersFromEtsAndCreateDaliGroups(_worker,
															 parameterDaliGroups,
															 ref _liDaliVirtualDevices,
															 ref _liErrors);
				}

				if (fHasDaliSingleDevices == true)
				{
					IDeviceParameterDaliSingleDevices parameterDaliSingleDevices = parameterDaliSystem.DaliSingleDevices;

					//
					//	Read parameters and create DALI single devices
					//
					ReadParametersFromEtsAndCreateDaliSingleDevices(_worker,
																	parameterDaliSingleDevices,
																	ref _liDaliVirtualDevices,
																	ref _liErrors);
				}
			}
			catch (Exception e)
			{
				_liErrors.Add(e.Message);
			}

			finally
			{
				// The result comes from the error count, which includes messages added by the
				// helper methods, not only by the catch above.
				if (_liErrors.Count > 0)
				{
					fResult = true;
				}

			}

			//
			// Function returns
			//
			return fResult;
		}

		private static void ReadParametersFromEtsAndCreateDaliGroups(BackgroundWorker _worker,
																	 IDeviceParameterDaliGroups _parameterDaliGroups,
																	 ref List<IDaliVirtualDevice> _liDaliVirtualDevices,
																	 ref List<string> _liErrors)
		{
			try
			{
				IDeviceParameterDaliGroups parameterDaliGroups = _parameterDaliGroups;

				// Get amount of 'DALI groups'
				uint unNoOfDaliGroups = parameterDaliGroups.Count;

				// Indices are one-based and inclusive of Count. A Count of 3 requests groups 1, 2
				// and 3, and a Count of 0 skips the loop.
				for (uint unIndex = 1; unIndex <= unNoOfDaliGroups; ++unIndex)
				{
					// Stopping on cancellation leaves the groups read so far in the list and
					// records no error.
					if (_worker.CancellationPending == true)
					{
						break;
					}

					IDaliGroup daliGroup =
						ReadParametersFromEtsAndCreateDaliGroup(parameterDaliGroups.GetDaliGroup(unIndex));

					//
					// Add DALI group to list
					//
					_liDaliVirtualDevices.Add(daliGroup);
				}
			}
			catch (Exception e)
			{
				// An exception ends reading the remaining groups. Groups already added stay in the
				// list.
				_liErrors.Add(e.Message);
			}
		}

		private static void ReadParametersFromEtsAndCreateDaliSingleDevices(BackgroundWorker _worker,
																			IDeviceParameterDaliSingleDevices _parameterDaliSingleDevices,
																			ref List<IDaliVirtualDevice> _liDaliVirtualDevices,
																			ref List<string> _liErrors)
		{
			try
			{
				IDeviceParameterDaliSingleDevices parameterDaliSingleDevices = _parameterDaliSingleDevices;

				// Get amount of 'DALI single devices'
				uint unNoOfDaliSingleDevices = parameterDaliSingleDevices.Count;

				// Same one-based, inclusive range as for groups. A Count of 2 requests single
				// devices 1 and 2.
				for (uint unIndex = 1; unIndex <= unNoOfDaliSingleDevices; ++unIndex)
				{
					if (_worker.CancellationPending == true)
					{
						break;
					}

					IDaliSingleDevice singleDevice =
						ReadParametersFromEtsAndCreateDaliSingleDevice(parameterDaliSingleDevices.GetSingleDevice(unIndex));

					//
					// Add single device to list
					//
					_liDaliVirtualDevices.Add(singleDevice);
				}
			}
			catch (Exception e)
			{
				// An exception ends reading the remaining single devices. Items already added,
				// including any groups, stay in the list.
				_liErrors.Add(e.Message);
			}
		}

		//
		// Read 'DALI group' parameters from ETS project and create 'DALI group'
		//
		private static IDaliGroup ReadParametersFromEtsAndCreateDaliGroup(IDeviceParameterDaliGroup _parameterDaliGroup)
		{
			IDeviceParameterDaliGroup parameterDaliGroup = _parameterDaliGroup;

			// Get 'DALI group type'
			EnumDaliGroupType eDaliGroupType = parameterDaliGroup.DaliGroupType;

			// Get 'DALI group name'
			string sName = parameterDaliGroup.Name;

			// Get 'DALI group number'
			uint unNumber = parameterDaliGroup.Number;

			//
			// Create 'DALI group' agerate
			//
			IDaliGroup daliGroup;

			// Only name, number and group type come from the parameters. Every group starts as not
			// assigned and not commissioned, with both boolean flags false.
			daliGroup = new DaliGroup(sName,
									  false,
									  unNumber,
									  eDaliGroupType,
									  EnumDaliDeviceState.dsNotAssigned,
									  EnumDaliDeviceCommissioningState.dcsNotCommissioned,
									  false);

			return daliGroup;
		}

		//
		// Read 'DALI single device' parameters from ETS project and create 'DALI single device'
		//
		private static IDaliSingleDevice ReadParametersFromEtsAndCreateDaliSingleDevice(IDeviceParameterDaliSingleDevice _parameterDaliSingleDevice)
		{
			IDeviceParameterDaliSingleDevice parameterDaliSingleDevice = _parameterDaliSingleDevice;

			// Get 'DALI short address' of 'DALI single device'
			byte byShortAddress = parameterDaliSingleDevice.ShortAddress;

			// Get 'device type' of 'DALI single device'
			EnumDaliDeviceType eDeviceType = parameterDaliSingleDevice.DeviceType;

			// Get 'subtype' of 'DALI single device'
			byte bySubType = parameterDaliSingleDevice.SubType;

			// Get 'name' of 'DALI single device
			string sName = parameterDaliSingleDevice.Name;

			// Get 'assignment state' of 'DALI single device'
			EnumDaliDeviceState eDeviceState =
				GetDaliDeviceStateFromAssignmentState(parameterDaliSingleDevice.IsAssigned);

			// Get 'commissioning state' of 'DALI single device'
			EnumDaliDeviceCommissioningState eDeviceCommState =
				parameterDaliSingleDevice.CommissioningState;


			// Get 'DALI device number' of 'DALI single device'
			uint unNumber = parameterDaliSingleDevice.Number;

			//
			// Create 'DALI single device' agerate
			//
			IDaliSingleDevice daliSingleDevice;

			// Unlike groups, single devices take their assignment and commissioning state from the
			// parameters, together with short address, device type and subtype.
			daliSingleDevice = new DaliSingleDevice(sName,
													false,
													unNumber,
													byShortAddress,
													eDeviceType,
													bySubType,
													eDeviceState,
													eDeviceCommState,
													false);

			return daliSingleDevice;
		}

		/// <summary>
		/// Maps true to dsAssigned and false to dsNotAssigned.
		/// </summary>
		private static EnumDaliDeviceState GetDaliDeviceStateFromAssignmentState(bool _fIsAssigned)
		{
			EnumDaliDeviceState eDaliDeviceState;

			eDaliDeviceState = EnumDaliDeviceState.dsNotAssigned;

			if (_fIsAssigned == true)
			{
				eDaliDeviceState = EnumDaliDeviceState.dsAssigned;
			}

			return eDaliDeviceState;
		}
		#endregion "Function to create Dali Devices from ETS Projects"

		#region "Log Functions"

		private string GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
		{
			// Uses the enum's numeric value. A system with value 2 gives the prefix "DALI system
			// 2> ".
			return string.Format("DALI system {0}> ", (int)_eDaliSystem);
		}

		private string GetFormatStringWithDaliSystemPrefix(string _sFormat, EnumDaliSystem _eDaliSystem)
		{
			// The prefix always comes first, so every message of one run starts with the same DALI
			// system tag.
			return GetDaliSystemPrefix(_eDaliSystem) +
				   _sFormat;
		}

		private void FireDebugMessageEvent(DebugMessageEventArgs e)
		{
			// Signal to all subscribers that the event occured
			DebugMessageEvent?.Invoke(this, e);
		}

		/// <summary>
		/// Each message goes to the logger at the matching level and also to ShowDebugMsg. The same
		/// pattern holds for LogErrorMsg and LogInfoMsg.
		/// </summary>
		protected void LogDebugMsg(string _sFormat, params object[] _obj)
		{
			m_log.Debug(_sFormat, _obj);
			ShowDebugMsg(_sFormat, _obj);
		}

		private void LogErrorMsg(string _sFormat, params object[] _obj)
		{
			m_log.Error(_sFormat, _obj);
			ShowDebugMsg(_sFormat, _obj);
		}

		private void LogInfoMsg(string _sFormat, params object[] _obj)
		{
			m_log.Info(_sFormat, _obj);
			ShowDebugMsg(_sFormat, _obj);
		}

		private void ShowDebugMsg(string _sFormat, params object[] _obj)
		{
		}

		private void ShowDebugMsgNewLine()
		{
			ShowDebugMsg(string.Empty);
		}
		#endregion "Log Functions"

	}
}
