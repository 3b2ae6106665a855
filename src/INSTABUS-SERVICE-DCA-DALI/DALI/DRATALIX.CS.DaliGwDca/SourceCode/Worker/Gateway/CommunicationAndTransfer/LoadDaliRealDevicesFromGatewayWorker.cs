/*
 * Asks the gateway for the real DALI devices of one DALI system on a BackgroundWorker thread,
 * sorts them against the known devices and updates the managers, gateway and database.
 * DoLoadDaliRealDevicesFromGateway packs all inputs into a
 * LoadDaliRealDevicesFromGatewayWorkerArgs and starts the worker. OnDoWork checks the device's
 * individual address, and GetFoundDaliDevicesFromGateway reports a first progress step and runs
 * the search through the args' IDeviceCommunication. The real device manager then splits the
 * results into changed, existing and new lists, and UpdateData applies them. A cancelled or failed
 * search ends the run early, through e.Cancel or a default failure object in e.Result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;  //for BackgroundWorker, DoWorkEventArgs, ReportProgressEventArgs
using System.Diagnostics;

using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.Exceptions;
using Dratalix.Knx.Ets.Sdk.Project;


namespace Dratalix.CS.DaliGwDca
{
  /// <summary>
  /// As with the ETS worker, OnDoWork is attached in the constructor and detached in Dispose. No
  /// database mutex is taken on this path.
  /// </summary>
  public class LoadDaliRealDevicesFromGatewayWorker : BackgroundWorkerBase, ILoadDaliRealDevicesFromGatewayWorker
  {
    #region Events

    public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

    #endregion Events

    #region Constants
    
    /// <summary>
    /// Logged with the system prefix when the first progress report finds cancellation pending.
    /// </summary>
    private const string sLOG_MESSAGE_DO_WORK_GATEWAY_CANCELED_BY_USER = "Loading DaliDevices from Gateway was candled by user";

    #endregion Constants

    #region Private Fields

    /// <summary>
    /// Set once in the constructor. A null logger makes OnDoWork throw on its first statement.
    /// </summary>
    private ILogger m_log = null;

    #endregion Private Fields

    #region Constructor - Destructor

    public LoadDaliRealDevicesFromGatewayWorker(ILogger _log)
    {
      m_log = _log;

      // Attaches OnDoWork before any DoLoadDaliRealDevicesFromGateway call can start the worker.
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
        // The handler is detached only when disposing explicitly; the base class then releases its
        // own state.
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

    public void DoLoadDaliRealDevicesFromGateway(
      IDevice _device, 
      IDatabaseManager _databaseManager,
      IDeviceCommunication _deviceCommunication, 
      EnumDaliSystem _eDaliSystem,
      IDaliAssignmentManager _daliAssignmentManager,
      IDaliRealDeviceManager _daliRealDeviceManager,
      Boolean _fCompatibilityMode, 
      Boolean _fPartialCommissioning, 
      Boolean _fAdaptionBrightness)
    {
      // All nine values reach OnDoWork as one args object in e.Argument. Results arrive later
      // through the worker's e.Result and are not returned by this call.
      LoadDaliRealDevicesFromGatewayWorkerArgs args = new LoadDaliRealDevicesFromGatewayWorkerArgs(_device, _databaseManager, _deviceCommunication, _eDaliSystem, _daliAssignmentManager, _daliRealDeviceManager, _fCompatibilityMode, _fPartialCommissioning, _fAdaptionBrightness);
      RunWorkerAsyncOrDoCancelAndRunWorkerAsyncIfBusy(args);
    }

    #endregion Public Methods for create, load, read and get information

    #region Private Event handling

    #region BackgroundWorker for loading

    private void OnDoWork(Object sender, DoWorkEventArgs e)
    {
      m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);

      BackgroundWorker worker = sender as BackgroundWorker;
      LoadDaliRealDevicesFromGatewayWorkerArgs args = e.Argument as LoadDaliRealDevicesFromGatewayWorkerArgs;

      IDevice device = args.Device;
      IDatabaseManager databaseManager = args.DatabaseManager;
      IDeviceCommunication deviceCommunication = args.DeviceCommunication;
      EnumDaliSystem eDaliSystem = args.DaliSystem;
      IDaliAssignmentManager daliAssignmentManager = args.DaliAssignmentManager;
      IDaliRealDeviceManager daliRealDeviceManager = args.DaliRealDeviceManager;
      Boolean fPartialCommissioning = args.PartialCommissioning;
      String sDaliSystemPrefix = GetFormatStringWithDaliSystemPrefix("Reading real DALI devices from gateway - ", eDaliSystem);

      LogInfoMsg(sDaliSystemPrefix + "Started");

      // A device without a usable individual address stops the run at this point. An exception
      // thrown in a DoWork handler is passed by the BackgroundWorker to its completion as the
      // error, not as a result.
      if (DeviceCommunication.CheckIndividualAddressOfDevice(device) == false)
      {
        throw new InvalidIndividualAddressException(device);
      }

      LogDebugMsg(sDaliSystemPrefix + "Do work");

      // fSuccess stays true on this path, so a result built at the end always reports success. The
      // failure object comes only from CreateDaliDevicesFromGateway.
      Boolean fSuccess = true;
      String sLastError = String.Empty;
      List<IDaliRealDevice> liAllDaliRealDevices = new List<IDaliRealDevice>();
      // Starts at zero for all and new devices; the search fills both counts by ref.
      CSCountOfDaliDevices countedDevices = new CSCountOfDaliDevices(0,0);

      // We always search for DALI devices in normal way
      GetFoundDaliDevicesFromGateway(worker, e, ref liAllDaliRealDevices, ref countedDevices);

      // Two ways to stop before filtering. e.Cancel is set when cancellation was pending at the
      // first progress report, and e.Result is set to a failure object when the search fails. In
      // either case the found list is not filtered and nothing is written.
      if (e.Cancel == true || e.Result != null)
      {
        return;
      }

      LogDebugMsg(sDaliSystemPrefix + "Result after searching DALI devices:");
      LogDebugMsg(sDaliSystemPrefix + "Partial commissioning active            : {0}", fPartialCommissioning.ToString());
      LogDebugMsg(sDaliSystemPrefix + "Number of all EVG(s) in list            : {0}", liAllDaliRealDevices.Count);
      LogDebugMsg(sDaliSystemPrefix + "Reported number of all found EVG(s)     : {0}", countedDevices.AllDevices);
      // The existing count is derived: with AllDevices 10 and NewDevices 3 this line shows 7.
      LogDebugMsg(sDaliSystemPrefix + "Reported number of existing found EVG(s): {0}", countedDevices.AllDevices - countedDevices.NewDevices);
      LogDebugMsg(sDaliSystemPrefix + "Reported number of new found EVG(s)     : {0}", countedDevices.NewDevices);
      ShowDebugMsgNewLine();

      List<IDaliRealDevice> liExistingDaliRealDevices = new List<IDaliRealDevice>();
      List<IDaliRealDevice> liNewDaliRealDevices = new List<IDaliRealDevice>();
      List<IDaliRealDevice> liChangedDaliRealDevices = new List<IDaliRealDevice>();

      //in existiering und neue DALI devices teilen:
      daliRealDeviceManager.FilterExistingAndNewDaliRealDevices(liAllDaliRealDevices, countedDevices.NewDevices, ref liChangedDaliRealDevices, ref liExistingDaliRealDevices, ref liNewDaliRealDevices);

      LogDebugMsg(sDaliSystemPrefix + "Result after filtering found DALI devices:");
      LogDebugMsg(sDaliSystemPrefix + "Number of changed EVG(s) in list  : {0}", liChangedDaliRealDevices.Count);
      LogDebugMsg(sDaliSystemPrefix + "Number of existing EVG(s) in list : {0}", liExistingDaliRealDevices.Count);
      LogDebugMsg(sDaliSystemPrefix + "Number of new EVG(s) in list      : {0}", liNewDaliRealDevices.Count);
      ShowDebugMsgNewLine();

      // The existing and new lists go in by ref because UpdateData can move devices between them.
      // The result below is built from their state after the update.
      UpdateData(databaseManager, deviceCommunication, eDaliSystem, daliAssignmentManager, daliRealDeviceManager, countedDevices.AllDevices, countedDevices.NewDevices, fPartialCommissioning, liChangedDaliRealDevices, ref liExistingDaliRealDevices, ref liNewDaliRealDevices);

      LogDebugMsg(sDaliSystemPrefix + "Work done");

      // Build result
      e.Result = new LoadDaliRealDevicesFromGatewayWorkerResult(fSuccess, liAllDaliRealDevices, liExistingDaliRealDevices, liNewDaliRealDevices, sLastError);

      LogInfoMsg(sDaliSystemPrefix + "Finished");

      m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
    }

    /// <summary>
    /// Order matters. Changed devices are checked first because that check can move entries into
    /// the existing and new lists. Unknown devices are then pruned from the existing list, and only
    /// after that are new devices initialised and added. A change reported by any of the three
    /// steps leads to one write of project device ids at the end.
    /// </summary>
    private void UpdateData(IDatabaseManager _databaseManager, IDeviceCommunication _deviceCommunication, EnumDaliSystem _eDaliSystem, IDaliAssignmentManager _daliAssignemtManager, IDaliRealDeviceManager _daliRealDeviceManager, Int32 _nNumberOfAllFoundDaliRealDevices, Int32 _nNumberOfNewFoundDaliRealDevices, Boolean _fPartialCommissioning, List<IDaliRealDevice> _liChangedDaliRealDevices, ref List<IDaliRealDevice> _liExistingDaliRealDevices, ref List<IDaliRealDevice> _liNewDaliRealDevices)
    {
      Boolean fDataChanged = false;
      String sDaliSystemPrefix = GetDaliSystemPrefix(_eDaliSystem);

      if (_liChangedDaliRealDevices.Count > 0)
      {
        // This check runs only when there is at least one changed device.
        if (_daliAssignemtManager.CheckChangedDaliRealDevices(_liChangedDaliRealDevices, _nNumberOfNewFoundDaliRealDevices, ref _liExistingDaliRealDevices, ref _liNewDaliRealDevices) == true)
        {
          fDataChanged = true;
        }
      }

      if (_daliAssignemtManager.CheckAndRemoveUnknownDaliRealDevices(_liExistingDaliRealDevices) == true)
      {
        fDataChanged = true;
      }

      if (_liNewDaliRealDevices.Count > 0)
      {
        LogDebugMsg(sDaliSystemPrefix + "Init new real DALI devices...");
        // Initialisation runs before AddDaliRealDevices, so the manager receives the new devices
        // already initialised.
        _daliRealDeviceManager.InitNewDaliRealDevices(_liNewDaliRealDevices);

        LogDebugMsg(sDaliSystemPrefix + "Add new real DALI devices to real device manager...");
        _daliRealDeviceManager.AddDaliRealDevices(_liNewDaliRealDevices);

        fDataChanged = true;
      }

      if (fDataChanged == true)
      {
        LogDebugMsg(sDaliSystemPrefix + "Data has changed...");

        LogDebugMsg(sDaliSystemPrefix + "Create and write project device ids...");
        // Runs at most once per update, however many of the steps above reported a change.
        CSDeviceDaliGateway.CreateAndWriteProjectDeviceIdToGatewayAndDatabase(_eDaliSystem, _databaseManager, _deviceCommunication);
      }
      else
      {
        LogDebugMsg(sDaliSystemPrefix + "No data changed...");
      }
    }

    private void GetFoundDaliDevicesFromGateway(BackgroundWorker _worker, DoWorkEventArgs _eventArgs, ref List<IDaliRealDevice> _liDaliDevices, ref CSCountOfDaliDevices _countedDevices)
    {
      // The caller's list is cleared first, so a run never mixes old and new entries. With null
      // _eventArgs the prefix stays empty and no search is made, because
      // CreateDaliDevicesFromGateway returns at once without event args.
      _liDaliDevices.Clear();

      String sDaliSystemPrefix = String.Empty;
      if (_eventArgs != null)
      {
        LoadDaliRealDevicesFromGatewayWorkerArgs args = (_eventArgs.Argument as LoadDaliRealDevicesFromGatewayWorkerArgs);

        EnumDaliSystem eDaliSystem = args.DaliSystem;
        sDaliSystemPrefix = GetDaliSystemPrefix(eDaliSystem);
      }

      Int32 nNumberOfFoundDevices = 0;
      Int32 nNumberOfFoundNewDevices = 0;

      // Determine progress value
      Boolean fCancel = ReportProgressForGateway(_worker, EnumSearchDaliEvgsState.SearchDaliEvgs, nNumberOfFoundDevices, nNumberOfFoundNewDevices);
      if (fCancel == false)
      {
        CreateDaliDevicesFromGateway(_worker, _eventArgs, ref _liDaliDevices, ref _countedDevices);
      }
      else
      {
        String sLogMsg = sDaliSystemPrefix + sLOG_MESSAGE_DO_WORK_GATEWAY_CANCELED_BY_USER;
        LogInfoMsg(sLogMsg);

        // Set Cancel property in argument (work will be cancelled)
        if (_eventArgs != null)
        {
          // OnDoWork checks e.Cancel right after this method returns and stops there.
          _eventArgs.Cancel = true;
        }
      }
    }

    /// <summary>
    /// Returns the list's device count after a successful search, 0 otherwise. A null worker,
    /// pending cancellation or null event args return 0 without touching e.Result. The search
    /// belongs to the args' DeviceCommunication, which receives the worker and event args and fills
    /// the list and counts by ref.
    /// </summary>
    private static Int32 CreateDaliDevicesFromGateway(BackgroundWorker _worker, DoWorkEventArgs _eventArgs, ref List<IDaliRealDevice> _liDaliDevices, ref CSCountOfDaliDevices _countedDevices)
    {
      // Set result to initial value for the case of an error
      Int32 nCountDevices = 0;

      if (_worker == null)
      {
        return nCountDevices;
      }

      if (_worker.CancellationPending == true)
      {
        return nCountDevices;
      }

      if (_eventArgs == null)
      {
        return nCountDevices;
      }

      Boolean fDoSearchResult = ((_eventArgs.Argument as LoadDaliRealDevicesFromGatewayWorkerArgs).DeviceCommunication.DoSearchForDaliDevices(_worker, _eventArgs, ref _liDaliDevices, ref _countedDevices));
      
      if (fDoSearchResult == true)
      {
        nCountDevices = _liDaliDevices.Count;
      }
      else
      {
        // A failed search stores a default failure object, which OnDoWork sees as a non-null
        // e.Result and treats as the signal to stop.
        _eventArgs.Result = new LoadDaliRealDevicesFromGatewayWorkerResult();
      }


      return nCountDevices;
    }

    /// <summary>
    /// Reports to a callback, a worker or both. When both are given, both are notified but only the
    /// worker's cancel flag is returned, because it is assigned last.
    /// </summary>
    private static Boolean ReportProgressForGateway(Func<Int32, Object, Boolean> _fncReportProgress, BackgroundWorker _worker, EnumSearchDaliEvgsState _eState, Int32 _nNumberOfFoundDevices, Int32 _nNumberOfFoundNewDevices)
    {
      Boolean fCancel = false;
      
      if (_fncReportProgress != null)
      {
        fCancel = ReportProgressForGateway(_fncReportProgress, _eState, _nNumberOfFoundDevices, _nNumberOfFoundNewDevices);
      }

      if (_worker != null)
      {
        fCancel = ReportProgressForGateway(_worker, _eState, _nNumberOfFoundDevices, _nNumberOfFoundNewDevices);
      }

      return fCancel;
    }

    private static Boolean ReportProgressForGateway(BackgroundWorker _worker, EnumSearchDaliEvgsState _eState, Int32 _nNumberOfAllDevices, Int32 _nNumberOfNewDevices)
    {
      Boolean cancel = false;

      if (_worker != null)
      {
        // The flag is read before ReportProgress, so a cancel requested during the report is seen
        // only at the next check. The percentage is always -1, and state and counts travel as user
        // state. ReportProgress throws InvalidOperationException unless the worker has
        // WorkerReportsProgress enabled.
        cancel = _worker.CancellationPending;
        _worker.ReportProgress(-1, new LoadDaliDevicesFromGatewayProgressEventArgs(_eState, _nNumberOfAllDevices, _nNumberOfNewDevices));
      }

      return cancel;
    }

    private static Boolean ReportProgressForGateway(Func<Int32, Object, Boolean> _fncReportProgress, EnumSearchDaliEvgsState _eState, Int32 _nNumberOfAllDevices, Int32 _nNumberOfNewDevices)
    {
      Boolean cancel = false;

      if (_fncReportProgress != null)
      {
        // The callback's boolean return value is used as the cancel flag.
        cancel = _fncReportProgress(-1, new LoadDaliDevicesFromGatewayProgressEventArgs(_eState, _nNumberOfAllDevices, _nNumberOfNewDevices));
      }

      return cancel;
    }
    #endregion BackgroundWorker for loading

    #region Private Methods

    private String GetDaliSystemPrefix(EnumDaliSystem _eDaliSystem)
    {
      // Casts the enum to its number, so a system with value 2 gives "DALI system 2> ".
      return $"DALI system {(Int32)_eDaliSystem}> ";
    }

    private String GetFormatStringWithDaliSystemPrefix(String _sFormat, EnumDaliSystem _eDaliSystem)
    {
      String sDaliSystemPrefix = GetDaliSystemPrefix(_eDaliSystem);

      // Plain concatenation with the prefix first; nothing is formatted at this point.
      return sDaliSystemPrefix + _sFormat;
    }

    #endregion Private Methods

    #region Event Handler, that delegates event to Event Args

    private void FireDebugMessageEvent(DebugMessageEventArgs e)
    {
      // The null-conditional invoke makes a call with no subscribers do nothing.
      DebugMessageEvent?.Invoke(this, e);
    }

    #endregion Event Handler, that delegates event to Event Args

    #endregion Private Event handling

    #region Private Logging for debug

    /// <summary>
    /// Writes at debug level and forwards the same format and arguments to ShowDebugMsg. It is
    /// protected, while the other helpers are private.
    /// </summary>
    protected void LogDebugMsg(String _sFormat, params Object[] _obj)
    {
      m_log.Debug(_sFormat, _obj);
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

    private void ShowDebugMsgNewLine()
    {
      // Passes an empty string as a separator after each block of counts.
      ShowDebugMsg(String.Empty);
    }

    #endregion Private Logging for debug
  } // class

  /// <summary>
  /// Input bundle for one run. The constructor sets every field, and the properties have no
  /// setters.
  /// </summary>
  public class LoadDaliRealDevicesFromGatewayWorkerArgs
  {
    #region Private Fields

    private IDevice m_device = null;
    private IDatabaseManager m_databaseManager = null;
    private IDeviceCommunication m_deviceCommunication = null;
    private EnumDaliSystem m_eDaliSystem = EnumDaliSystem.Undefined;
    private IDaliAssignmentManager m_daliAssignmentManager = null;
    private IDaliRealDeviceManager m_daliRealDeviceManager = null;
    private Boolean m_fCompatibilityMode = false;
    private Boolean m_fPartialCommissioning = false;
    private Boolean m_fAdaptionBrightness = false;

    #endregion Private Fields

    #region Public Properties

    public IDevice Device
    { get { return m_device; } }

    public IDatabaseManager DatabaseManager
    { get { return m_databaseManager; } }

    public IDeviceCommunication DeviceCommunication
    { get { return m_deviceCommunication; } }

    public EnumDaliSystem DaliSystem
    { get { return m_eDaliSystem; } }

    public IDaliAssignmentManager DaliAssignmentManager
    { get { return m_daliAssignmentManager; } }

    public IDaliRealDeviceManager DaliRealDeviceManager
    { get { return m_daliRealDeviceManager; } }


    public Boolean CompatibilityMode
    { get { return m_fCompatibilityMode; } }

    public Boolean PartialCommissioning
    { get { return m_fPartialCommissioning; } }

    public Boolean AdaptionBrightness
    { get { return m_fAdaptionBrightness; } }

    #endregion Public Properties

    #region Constructor - Destructor

    public LoadDaliRealDevicesFromGatewayWorkerArgs(IDevice _device, IDatabaseManager _databaseManager, IDeviceCommunication _deviceCommunication, EnumDaliSystem _eDaliSystem, IDaliAssignmentManager _daliAssignmentManager, IDaliRealDeviceManager _daliRealDeviceManager, Boolean _fCompatibilityMode, Boolean _fPartialCommissioning, Boolean _fAdaptionBrightness)
    {
      m_device = _device;
      m_databaseManager = _databaseManager;
      m_deviceCommunication = _deviceCommunication;
      m_eDaliSystem = _eDaliSystem;
      m_daliAssignmentManager = _daliAssignmentManager;
      m_daliRealDeviceManager = _daliRealDeviceManager;
      m_fCompatibilityMode = _fCompatibilityMode;
      m_fPartialCommissioning = _fPartialCommissioning;
      m_fAdaptionBrightness = _fAdaptionBrightness;
    }

    #endregion Constructor - Destructor
  }

  /// <summary>
  /// Output of one run. The lists are the references handed to the constructor.
  /// </summary>
  public class LoadDaliRealDevicesFromGatewayWorkerResult
  {
    #region Private Fields

    private Boolean m_fSuccess = false;
    private List<IDaliRealDevice> m_liAllDaliRealDevices = null;
    private List<IDaliRealDevice> m_liExistingDaliRealDevices = null;
    private List<IDaliRealDevice> m_liNewDaliRealDevices = null;
    private String m_sLastError = String.Empty;

    #endregion Private Fields

    #region Public Properties

    public Boolean Success
    { get { return m_fSuccess; } }

    public List<IDaliRealDevice> AllDaliRealDevices
    { get { return m_liAllDaliRealDevices; } }

    public List<IDaliRealDevice> ExistingDaliRealDevices
    { get { return m_liExistingDaliRealDevices; } }

    public List<IDaliRealDevice> NewDaliRealDevices
    { get { return m_liNewDaliRealDevices; } }

    public String LastError
    { get { return m_sLastError; } }

    #endregion Public Properties

    #region Constructor - Destructor

    /// <summary>
    /// Failure object used by CreateDaliDevicesFromGateway: Success false, three separate empty
    /// lists and an empty error, so receivers can read the lists without null checks.
    /// </summary>
    public LoadDaliRealDevicesFromGatewayWorkerResult()
      : this(false, new List<IDaliRealDevice>(), new List<IDaliRealDevice>(), new List<IDaliRealDevice>(), string.Empty)
    {
    }

    public LoadDaliRealDevicesFromGatewayWorkerResult(Boolean _fSuccess, List<IDaliRealDevice> _liAllDaliRealDevices, List<IDaliRealDevice> _liExistingDaliRealDevices, List<IDaliRealDevice> _liNewDaliRealDevices, String _sLastError)
    {
      m_fSuccess = _fSuccess;
      m_liAllDaliRealDevices = _liAllDaliRealDevices;
      m_liExistingDaliRealDevices = _liExistingDaliRealDevices;
      m_liNewDaliRealDevices = _liNewDaliRealDevices;
      m_sLastError = _sLastError;
    }

    #endregion Constructor - Destructor
  }
}  // namespace
