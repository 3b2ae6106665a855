/*
 * Hosts a debug user control, ucDebug, and routes output to it. The constructor checks its five
 * dependencies, keeps them, builds the XAML component and wires ucDebug through InitDebug.
 * Messages go to ucDebug via ShowDebugMsg, and LogInfoMsg also sends them to the logger. ucDebug's
 * close button is re-raised as DebugControlBtnCloseClick with this control as sender.
 * ShowDeviceParamsWithoutSdkAdapter reads the device's active parameters from the database
 * manager, lists those carrying a tag ID, and reports which IDs occur more than once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Dratalix.CS.DaliGwDca.Controls;
using Dratalix.Knx.Ets.Common.Types.Enumerations;
using Dratalix.Knx.Ets.Sdk.Network;
using Dratalix.Knx.Ets.Sdk.Project;
using Knx.Ets.Sdk.Project;

namespace Dratalix.CS.DaliGwDca
{
    /// <summary>
    /// Interaction logic for view DaliGwDcaUIDebug.xaml
    /// </summary>
    public partial class DaliGwDcaUIDebug : UserControl
    {
        private const string sUSERDATA_DL_APP_SUBFOLDER = "DaliGwDca";
        public event EventHandler<RoutedEventArgs> DebugControlBtnCloseClick;

        /// <summary>
        /// Resolves to the user's Personal folder plus the subfolder name, e.g. a Documents path
        /// ending in DaliGwDca.
        /// </summary>
        private readonly string sINITIAL_DIRECTORY = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                                                                , sUSERDATA_DL_APP_SUBFOLDER);
        /// <summary>
        /// Set once Dispose runs, so later Dispose calls return early.
        /// </summary>
        private bool m_fDisposed;
        private ILogger m_log;
        private IEtsInfo m_etsInfo;
        private IProject m_project;
        private IDatabaseManager m_databaseManager;
        private IDeviceManager m_deviceManager;

        public DaliGwDcaUIDebug(ILogger _log, IEtsInfo _etsInfo, IProject _project, IDatabaseManager _databaseManager,
                                IDeviceManager _deviceManager)
        {
            if (_log == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_log"));
            }
            if (_etsInfo == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_etsInfo"));
            }
            if (_project == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_project"));
            }
            if (_databaseManager == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_databaseManager"));
            }
            if (_deviceManager == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_deviceManager"));
            }

            // m_log must be assigned before the Debug call below and before LogInfoMsg, which both
            // use it.
            m_fDisposed = false;
            m_log = _log;
            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            InitializeComponent();

            // Must follow InitializeComponent, which sets up ucDebug, the control that
            // ShowDebugMsg writes to.
            LogInfoMsg("App loaded");

            m_etsInfo = _etsInfo;
            m_project = _project;
            m_databaseManager = _databaseManager;
            m_deviceManager = _deviceManager;

            InitDebug(m_etsInfo, m_project, m_databaseManager);
            
            m_log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);
        }

        private void ShowDeviceParamsWithoutSdkAdapter()
        {

            m_log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new System.Diagnostics.StackFrame().GetMethod().Name);

            // With no database manager, the method returns without printing anything.
            if (m_databaseManager == null)
            {
                return;
            }

            ShowDebugMsg("Device Parameters");
            ShowDebugMsg("-----------------");

            // Only parameters whose tag yields a non-zero ID are included, so untagged ones never
            // reach the duplicate check.
            List<ParameterInstanceRef> paraInstRefList = GetAllActiveParameterInstanceRefsWithTag();
            ShowDebugMsg("{0} Params", paraInstRefList.Count);

            List<UInt32> listAllParaIds = new List<UInt32>();
            List<UInt32> listDuplicateParaIds = new List<UInt32>();
            List<ParameterInstanceRef> listParaInstRefsWithDuplicateIds = new List<ParameterInstanceRef>();

            foreach (ParameterInstanceRef para in paraInstRefList)
            {
                ShowDebugMsgForParameterInstanceRef(para);

                // Given tag IDs 5, 7, 5, 5, listAllParaIds ends as {5, 7}.
                // listParaInstRefsWithDuplicateIds gets the second and third 5, but not the first.
                // listDuplicateParaIds ends as {5}.
                UInt32 nParaId = ParameterManager.GetParaIdFromTag(para.ParameterRef.Tag);
                if (!listAllParaIds.Contains(nParaId))
                {
                    listAllParaIds.Add(nParaId);
                }
                else
                {
                    listParaInstRefsWithDuplicateIds.Add(para);
                    // Keeps each duplicated ID once, however many further copies appear.
                    if (!listDuplicateParaIds.Contains(nParaId))
                    {
                        listDuplicateParaIds.Add(nParaId);
                    }
                }

            }

            ShowDebugMsg("-----------------");
            ShowDebugMsgNewLine();

            ShowDebugMsg("------------------------------------");
            ShowDebugMsg("Device Parameters with duplicate IDs");
            ShowDebugMsg("------------------------------------");
            ShowDebugMsg("{0} Params", listParaInstRefsWithDuplicateIds.Count);
            // The count line above is printed even when it is zero, and then a "none found" line
            // follows.
            if (listParaInstRefsWithDuplicateIds.Count > 0)
            {
                foreach (ParameterInstanceRef paraIR in listParaInstRefsWithDuplicateIds)
                {
                    ShowDebugMsgForParameterInstanceRef(paraIR);
                }
            }
            else
            {
                ShowDebugMsg("No device parameters with duplicate IDs found!");
            }
            ShowDebugMsg("------------------------------------");
            ShowDebugMsgNewLine();

            ShowDebugMsg("-------------");
            ShowDebugMsg("Duplicate IDs");
            ShowDebugMsg("-------------");
            ShowDebugMsg("{0} Param IDs", listDuplicateParaIds.Count);
            if (listDuplicateParaIds.Count > 0)
            {
                foreach (UInt32 nParaId in listDuplicateParaIds)
                {
                    ShowDebugMsg("Para ID: {0,6}", nParaId);
                }
            }
            else
            {
                ShowDebugMsg("No duplicate IDs found!");
            }
            ShowDebugMsg("-------------");
            ShowDebugMsgNewLine();
        }

        public List<ParameterInstanceRef> GetAllActiveParameterInstanceRefsWithTag()
        {
            // The database manager's Device must be a DeviceAdapter. Otherwise the as-cast yields
            // null and reading RawObject throws.
            Device device = (m_databaseManager.Device as DeviceAdapter).RawObject;
            List<ParameterInstanceRef> listParaInstRefsWithTag = new List<ParameterInstanceRef>();
            foreach (ParameterInstanceRef paraInstRef in device.ActiveParameterInstanceRefs)
            {
                // A tag ID of 0 is treated as "no ID", and that parameter is skipped.
                if (ParameterManager.GetParaIdFromTag(paraInstRef.ParameterRef.Tag) != 0)
                {
                    listParaInstRefsWithTag.Add(paraInstRef);
                }
            }
            return listParaInstRefsWithTag;
        }

        /// <summary>
        /// see IDisposable
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// see IDisposable
        /// </summary>
        protected virtual void Dispose(bool _fDisposing)
        {
            // Returns early on repeat calls. The flag is the only state changed, whatever
            // _fDisposing is.
            if (m_fDisposed)
            {
                return;
            }
            m_fDisposed = true;
        }

        /// <summary>
        /// Init debug.
        /// </summary>
        public void InitDebug(IEtsInfo _etsInfo, IProject _project, IDatabaseManager _databaseManager)
        {
            // Validated again here because this method is public and can be called apart from the
            // constructor.
            if (_etsInfo == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_etsInfo"));
            }
            if (_project == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_project"));
            }
            if (_databaseManager == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_databaseManager"));
            }

            // The control is initialised before the event is wired, so it has its data before any
            // close click is handled.
            ucDebug.Init(_etsInfo, _project, _databaseManager);
            // Removing before adding keeps a single subscription when InitDebug runs more than
            // once. Removing a handler that was never added does nothing, and delegates with the
            // same target and method compare equal.
            ucDebug.BtnCloseClick -= new EventHandler<RoutedEventArgs>(OnDebugControlBtnClose_Click);
            ucDebug.BtnCloseClick += new EventHandler<RoutedEventArgs>(OnDebugControlBtnClose_Click);
        }

        private void FireEventDebugControlBtnCloseClick(RoutedEventArgs _eventArgs)
        {
            // With no subscribers the event is null and nothing is raised.
            DebugControlBtnCloseClick?.Invoke(this, _eventArgs);
        }

        /// <summary>
        /// Passes ucDebug's event arguments on unchanged, but the sender becomes this control
        /// rather than ucDebug.
        /// </summary>
        private void OnDebugControlBtnClose_Click(object sender, RoutedEventArgs e)
        {
            FireEventDebugControlBtnCloseClick(e);
        }

        public void EnableDebugControls(bool _fIsEnabled)
        {
            ucDebug.Enable(_fIsEnabled);
        }

        public bool AreDebugControlsVisible()
        {
            return ucDebug.IsVisible;
        }

        /// <summary>
        /// Sends the same format and arguments both to the logger at Info level and to the debug
        /// view.
        /// </summary>
        private void LogInfoMsg(string _sFormat, params object[] _obj)   
        {
            m_log.Info(_sFormat, _obj);
            ShowDebugMsg(_sFormat, _obj);
        }

        public void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
            ucDebug.ShowDebugMsg(_sFormat, _obj);
        }

        public void ShowDebugMsgNewLine()
        {
            // Passes an empty format with no arguments, which ucDebug shows as an empty message
            // line.
            ShowDebugMsg(string.Empty);
        }

        /// <summary>
        /// Shows debug messages for a parameter instance
        /// </summary>
        /// <param name="_pir">Parameter instance reference</param>
        private void ShowDebugMsgForParameterInstanceRef(ParameterInstanceRef _pir)
        {
            UInt32 nParaId = 0;
            string sParaName = "-";
            string sParaId = "-";
            // Without a ParameterRef the row still prints, with ID 0 and "-" for the name and
            // object ID.
            if (_pir.ParameterRef != null)
            {
                nParaId = ParameterManager.GetParaIdFromTag(_pir.ParameterRef.Tag);
                sParaName = _pir.ParameterRef.Name;
                // The cast to DomObject is what exposes the Id string of the parameter reference.
                sParaId = ((global::Knx.Ets.Sdk.DomObject)_pir.ParameterRef).Id;
            }
            // Pads into fixed columns: the ID is right-aligned in 6 characters, and value, name
            // and object ID are left-aligned in 20, 60 and 30. Longer values are not cut, so they
            // shift the following columns.
            ShowDebugMsg("Para ID: {0,6}; Value: {1,-20}; Name: {2,-60}; ID: {3,-30}", nParaId, _pir.Value.ToString(), sParaName, sParaId);
        }
    }
}
