/*
 * Reads the real DALI devices of one DALI system from the database on a BackgroundWorker thread
 * and returns them as a LoadDaliRealDevicesFromEtsProjectWorkerResult. The caller passes a
 * LoadDaliRealDevicesFromEtsProjectWorkerArgs to DoLoadDaliRealDevicesFromEtsProjectAsync.
 * OnDoWork, attached at construction, takes the database manager's access mutex.
 * GetAllDaliRealDevicesFromDatabase and CreateDaliRealDevicesFromDatabase then walk every device
 * slot, and the outcome goes into e.Result. Cancellation is checked before the read, on each slot
 * of the loop and once more after the mutex is released.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;  //for BackgroundWorker, DoWorkEventArgs, ReportProgressEventArgs
using System.Diagnostics;

using Dratalix.CS.DaliGwDca.Events;


namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// Worker bound to a single DoWork handler, OnDoWork: the constructor attaches it and Dispose
  /// detaches the same delegate.
  /// </summary>
  public class LoadDaliRealDevicesFromEtsProjectWorker : BackgroundWorkerBase, ILoadDaliRealDevicesFromEtsProjectWorker
  {
    #region Events

    /// <summary>
    /// Raised only through FireDebugMessageEvent, with this instance as sender.
    /// </summary>
    public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

    #endregion Events

    #region Constants

    /// <summary>
    /// Logged with the system prefix when GetAllDaliRealDevicesFromDatabase finds cancellation
    /// pending before the device walk starts.
    /// </summary>
    private const string sLOG_MESSAGE_DO_WORK_CANCELED_BY_USER = "Loading daliRealDevices from ETS project was candled by user";

    #endregion Constants

    #region Private Fields

    /// <summary>
    /// Set once in the constructor and used by every Log helper and by the start and end trace of
    /// OnDoWork, so a null logger makes OnDoWork throw on its first statement.
    /// </summary>
    private ILogger m_log = null;

    #endregion Private Fields

    #region Constructor - Destructor

    public LoadDaliRealDevicesFromEtsProjectWorker(ILogger _log)
    {
      m_log = _log;


      // OnDoWork has to be attached here, before any DoLoadDaliRealDevicesFromEtsProjectAsync call
      // can start the worker.
      InitWorker();
    }

    #endregion Constructor - Destructor

    #region Overridden Destructor

    protected override void Dispose(Boolean _fDisposing)
    {
      // A second Dispose call returns here, so OnDoWork is not detached twice.
      if (Disposed == true) 
      {
        return;
      }

      if (_fDisposing == true)
      {
        // The handler is detached only on the explicit-dispose path; the base class then releases
        // its own state.
        UnregisterEventHandlerDoWork(OnDoWork);
      }

      base.Dispose(_fDisposing);
    }

    #endregion Overridden Destructor

    #region Private Methods for initialization

    private void InitWorker()
    {
      RegisterEventHandlerDoWork(OnDoWork);
    }

    #endregion Private Methods for initialization

    #region Public Methods for create, load, read and get information

    public void DoLoadDaliRealDevicesFromEtsProjectAsync(LoadDaliRealDevicesFromEtsProjectWorkerArgs _args)
    {
      // The args object reaches OnDoWork as e.Argument. It must be a
      // LoadDaliRealDevicesFromEtsProjectWorkerArgs with a non-null DatabaseManager, or OnDoWork
      // throws a NullReferenceException when it reads the fields.
      RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(_args);
    }

    #endregion Public Methods for create, load, read and get information

    #region Private Event handling

    #region BackgroundWorker for loading

    private void OnDoWork(Object sender, DoWorkEventArgs e)
    {
      m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

      BackgroundWorker worker = sender as BackgroundWorker;
      LoadDaliRealDevicesFromEtsProjectWorkerArgs args = e.Argument as LoadDaliRealDevicesFromEtsProjectWorkerArgs;

      IDatabaseManager databaseManager = args.DatabaseManager;
      EnumDaliSystem eDaliSystem = args.DaliSystem;

      // For a system whose numeric value is 1 this yields "DALI system 1> Reading real DALI
      // devices from database - ", and "Started", "Do work" and the other status words are
      // appended to it.
      String sDaliSystemPrefix = GetFormatStringWithDaliSystemPrefix("Reading real DALI devices from database - ", eDaliSystem);

      LogInfoMsg(sDaliSystemPrefix + "Started");

      // Get access to the database manager (shared resource) exclusive for the main task. This operation will wait if necessary
      if (databaseManager.AccessMutex != null)
      {
        // The wait happens before the try, so the finally only releases a mutex this thread holds.
        // When AccessMutex is null the read runs without any locking.
        databaseManager.AccessMutex.WaitOne();
      }

      try
      {
      // If cancellation was requested while waiting for the mutex, nothing is read and e.Result
      // stays unset.
      if (CancellationPending == false)
      {
        Boolean fSuccess = false;
        String sLastError = String.Empty;
      
        ShowDebugMsg(sDaliSystemPrefix + "Do work");

        List<IDaliRealDevice> liAllDaliRealDevices = GetAllDaliRealDevicesFromDatabase(databaseManager, eDaliSystem, worker);

        // Success only means at least one device came back. An empty database, a system with
        // central-control addressing, or a walk in which every slot threw all give false. A walk
        // in which only some slots threw still gives true. sLastError stays empty in every case.
        if (liAllDaliRealDevices.Count > 0)
        {
          fSuccess = true;
        }

        ShowDebugMsg(sDaliSystemPrefix + "Work done");

        // Build result
        e.Result = new LoadDaliRealDevicesFromEtsProjectWorkerResult(eDaliSystem, fSuccess, liAllDaliRealDevices, sLastError);
      }
      }
      finally
      {
      // Release access to the database manager (shared resource) exclusive for the main task
      if (databaseManager.AccessMutex != null)
      {
        // Released in finally so an exception from the read still frees the mutex. ReleaseMutex
        // expects the thread that called WaitOne, which is why both calls stay inside this one
        // handler.
        databaseManager.AccessMutex.ReleaseMutex();
      }
      }

      // Checked again because the slot loop stops early on cancellation. e.Cancel marks the run as
      // cancelled even when a partial e.Result has already been stored.
      if (CancellationPending == true)
      {
        e.Cancel = true;

        LogInfoMsg(sDaliSystemPrefix + "Candled");
      }
      else
      {
        ShowDebugMsg(sDaliSystemPrefix + "Finished");
        ShowDebugMsgNewLine();
      }

      m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
    }

    /// <summary>
    /// Always returns a new list. It is empty when the system has central-control addressing, when
    /// cancellation is pending, or when no slot holds a valid short address. Read errors are only
    /// logged here, never returned. The optional _eventArgs, when given, gets Cancel set on a
    /// pending cancellation.
    /// </summary>
    private List<IDaliRealDevice> GetAllDaliRealDevicesFromDatabase(IDatabaseManager _databaseManager, EnumDaliSystem _eDaliSystem, BackgroundWorker _worker, DoWorkEventArgs _eventArgs = null)
    {
      if (_databaseManager == null)
      {
        throw new ArgumentNullException($"Argument is not valid. ['{nameof(_databaseManager)}' must not be 'null']");
      }

      List<IDaliRealDevice> liDaliRealDevices = new List<IDaliRealDevice>();
      List<String> liErrors = new List<String>();

      // Devices are read only when HasAddressingForCentralControl is false for this system.
      // Otherwise the empty list is returned and nothing is logged.
      Boolean fDaliSystemCommunication = _databaseManager.DeviceParameters.HasAddressingForCentralControl(_eDaliSystem);
      if (fDaliSystemCommunication == false)
      {
        String sDaliSystemPrefix = GetDaliSystemPrefix(_eDaliSystem);

        if (_worker.CancellationPending == false)
        {
          ShowDebugMsg(sDaliSystemPrefix + "Reading found real DALI devices from database...");

          // Both lists go in by ref and the callee creates or clears them, so anything they held
          // before is discarded.
          Boolean fSuccess = CreateDaliRealDevicesFromDatabase(_databaseManager, _eDaliSystem, _worker, ref liDaliRealDevices, ref liErrors);


          String sLogMsg = String.Empty;
          // On success the log gives the device count, or the shared no-devices message, followed
          // by a success line. On failure only the collected exception messages are logged, at
          // error level.
          if (fSuccess == true)
          {
            if (liDaliRealDevices.Count > 0)
            {
              sLogMsg = sDaliSystemPrefix + String.Format("{0} real DALI devices found in database", liDaliRealDevices.Count);
              LogInfoMsg(sLogMsg);
            }
            else
            {
              sLogMsg = sDaliSystemPrefix + DaliGwConst.sLOG_INFO_NO_REAL_DALI_DEVICES_FOUND;
              LogInfoMsg(sLogMsg);
            }

            sLogMsg = sDaliSystemPrefix + "Reading real DALI devices from database successful";
            LogInfoMsg(sLogMsg);
          }
          else
          {
            Int32 nCount = liErrors.Count;
            if (nCount > 0)
            {
              sLogMsg = sDaliSystemPrefix + String.Format("{0} errors occurred while reading real DALI devices from database", nCount);
              LogErrorMsg(sLogMsg);

              foreach (String sError in liErrors)
              {
                sLogMsg = sDaliSystemPrefix + String.Format("{0} errors occurred while reading real DALI devices from database", sError);
                LogErrorMsg(sLogMsg);
              }
            }
          }
        }
        else
        {
          String sLogMsg = sDaliSystemPrefix + sLOG_MESSAGE_DO_WORK_CANCELED_BY_USER;
          LogInfoMsg(sLogMsg);

          // Set Cancel property in argument (work will be cancelled)
          if (_eventArgs != null)
          {
            _eventArgs.Cancel = true;
          }
        }
      }

      return liDaliRealDevices;
    }

    /// <summary>
    /// Builds a DaliRealDevice for each slot number from bEVG_NO_MIN to bEVG_NO_MAX whose stored
    /// short address is valid, and collects one exception message per failing slot. The method
    /// returns false if any slot threw. Example: if slot 3 throws and slots 1, 2 and 4 are valid,
    /// those three devices are still in the list and the result is false.
    /// </summary>
    private static Boolean CreateDaliRealDevicesFromDatabase(IDatabaseManager _databaseManager, EnumDaliSystem _eDaliSystem, BackgroundWorker _worker, ref List<IDaliRealDevice> _liDaliRealDevices, ref List<String> _liErrors)
    {
      CSHelper.CreateOrClearList<IDaliRealDevice>(ref _liDaliRealDevices);
      CSHelper.CreateOrClearList<String>(ref _liErrors);

      Boolean fResult = true;  // Set to false in case of an exception

      //Device address 1 to 64
      for (UInt32 i = DaliConst.bEVG_NO_MIN; i <= DaliConst.bEVG_NO_MAX; i++)
      {
        // Cancellation ends the walk but keeps the devices read so far. The result stays true
        // unless an earlier slot already failed.
        if (_worker.CancellationPending == true)
        {
          break;
        }

        try
        {
          // The lookup chain sits inside the try, so a missing or broken slot only adds its
          // message to _liErrors and the loop goes on to the next number.
          IDeviceParameterDaliRealDevice realDeviceParam = _databaseManager.DeviceParameters.GetDaliSystem(_eDaliSystem).DaliRealDevices.GetRealDevice(i);
          Byte nShortAddress = realDeviceParam.ShortAddress;

          // Slots with an invalid short address are skipped silently and count neither as a device
          // nor as an error.
          if (DaliHelper.IsValidShortAddress(nShortAddress) == true)
          {
            List<EnumDaliDeviceType> liDeviceTypes = realDeviceParam.DeviceTypes;
            List<SubInformationOfDaliDeviceType> liSubInfos = realDeviceParam.SubInfos;
            // Device types and sub-infos are merged into one list here before they reach the
            // DaliRealDevice constructor.
            List<IDaliDeviceTypeAndSubInfo> liDaliDeviceTypesAndSubInfos = DaliRealDevice.CreateListDaliDeviceTypeAndSubInfos(liDeviceTypes, liSubInfos);

            String sName = realDeviceParam.Name;
            UInt32 nLongAddress = realDeviceParam.LongAddress;
            EnumDaliDeviceCommissioningState eCommissioningState = realDeviceParam.CommissioningState;
            String sAssignedName = realDeviceParam.AssignedName;
            Byte nAssignedShortAddress = realDeviceParam.AssignedShortAddress;
            UInt32 nNumber = realDeviceParam.Number;

            IDaliRealDevice daliRealDevice = new DaliRealDevice(sName, false, nNumber, nShortAddress, nLongAddress, eCommissioningState, sAssignedName, nAssignedShortAddress, liDaliDeviceTypesAndSubInfos, false);

            _liDaliRealDevices.Add(daliRealDevice);
          }
        }
        catch (Exception ex)
        {
          fResult = false;
          _liErrors.Add(ex.Message);
        }
      }

      return fResult;
    }
    #endregion BackgroundWorker for loading

    #region Private Methods

    private String GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
    {
      // Casts the enum to its numeric value, so a system with value 3 yields "DALI system 3> ".
      // Every log line of this worker starts with this prefix.
      return $"DALI system {(Int32)_eDaliSystem}> ";
    }

    private String GetFormatStringWithDaliSystemPrefix(String _sFormat, EnumDaliSystem _eDaliSystem)
    {
      // Plain concatenation with the prefix first; nothing is formatted at this point.
      String sDaliSystemPrefix = GetDaliSystemPrefix(_eDaliSystem);

      return sDaliSystemPrefix + _sFormat;
    }

    #endregion Private Methods

    #region Event Handler, that invokes the DebugMessage event

    private void FireDebugMessageEvent(DebugMessageEventArgs e)
    {
      // The null-conditional invoke makes a call with no subscribers do nothing.
      DebugMessageEvent?.Invoke(this, e);
    }

    #endregion Event Handler, that invokes the DebugMessage event

    #endregion Private Event handling

    #region Private Logging and Informing

    /// <summary>
    /// Each Log helper writes to m_log at its own level and then forwards the same format and
    /// arguments to ShowDebugMsg.
    /// </summary>
    private void LogDebugMsg(String _sFormat, params Object[] _obj)
    {
      m_log.Debug(_sFormat, _obj);
      ShowDebugMsg(_sFormat, _obj);
    }

    private void LogErrorMsg(String _sFormat, params Object[] _obj)
    {
      m_log.Error(_sFormat, _obj);
      ShowDebugMsg(_sFormat, _obj);
    }

    private void LogInfoMsg(String _sFormat, params Object[] _obj)
    {
      m_log.Info(_sFormat, _obj);
      ShowDebugMsg(_sFormat, _obj);
    }

    private void ShowDebugMsg(String _sFormat, params Object[] _obj)
    {
    }

    /// <summary>
    /// Emits the caption, then the entry count and each entry, or a "&lt; List == null &gt;" marker
    /// when the list is null.
    /// </summary>
    private void ShowDebugList(String _sCaption, List<String> _liMessages)
    {
      ShowDebugMsg(_sCaption);
      if (_liMessages != null)
      {
        ShowDebugMsg("{0} entries in List", _liMessages.Count);
        foreach (String msg in _liMessages)
        {
          ShowDebugMsg("{0}", msg);
        }
      }
      else
      {
        ShowDebugMsg("< List == null >");
      }

      return;
    }

    private void ShowDebugMsgNewLine()
    {
      ShowDebugMsg(String.Empty);
    }

    #endregion Private Logging and Informing
  }  // class

  /// <summary>
  /// Input for one run. The constructor fixes both values, and the properties have no setters.
  /// </summary>
  public class LoadDaliRealDevicesFromEtsProjectWorkerArgs
  {
    #region Private Fields

    private IDatabaseManager m_databaseManager = null;
    private EnumDaliSystem m_eDaliSystem = EnumDaliSystem.Undefined;

    #endregion Private Fields

    #region Public Properties

    public IDatabaseManager DatabaseManager
    { get { return m_databaseManager; } }

    public EnumDaliSystem DaliSystem
    { get { return m_eDaliSystem; } }

    #endregion Public Properties

    #region Constructor - Destructor

    public LoadDaliRealDevicesFromEtsProjectWorkerArgs(IDatabaseManager _databaseManager, EnumDaliSystem _eDaliSystem)
    {
      m_databaseManager = _databaseManager;

      m_eDaliSystem = _eDaliSystem;
    }

    #endregion Constructor - Destructor
  }

  /// <summary>
  /// Output of one run. The device list is kept as the reference passed in, so the receiver gets
  /// the worker's own list object.
  /// </summary>
  public class LoadDaliRealDevicesFromEtsProjectWorkerResult
  {
    #region Private Fields

    private EnumDaliSystem m_eDaliSystem = EnumDaliSystem.Undefined;
    private Boolean m_fSuccess = false;
    private List<IDaliRealDevice> m_liDaliRealDevices = null;
    private String m_sLastError = String.Empty;

    #endregion Private Fields

    #region Public Properties

    public EnumDaliSystem DaliSystem
    { get { return m_eDaliSystem; } }

    public Boolean Success
    { get { return m_fSuccess; } }

    public List<IDaliRealDevice> DaliRealDevices
    { get { return m_liDaliRealDevices; } }

    public String LastError
    { get { return m_sLastError; } }

    #endregion Public Properties

    #region Constructor - Destructor

    public LoadDaliRealDevicesFromEtsProjectWorkerResult(EnumDaliSystem _eDaliSystem, Boolean _fSuccess, List<IDaliRealDevice> _liDaliRealDevices, String _sLastError)
    {
      m_eDaliSystem = _eDaliSystem;
      m_fSuccess = _fSuccess;
      m_liDaliRealDevices = _liDaliRealDevices;
      m_sLastError = _sLastError;
    }

    #endregion Constructor - Destructor
  }

}  // namespace
