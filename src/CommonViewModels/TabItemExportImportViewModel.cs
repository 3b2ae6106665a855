using Dratalix.CS.DaliGwDca.Events;
using Dratalix.CS.DaliGwDca.Properties;
using Microsoft.Win32;
using Mvvm.Framework;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
    public class TabItemExportImportViewModel : ViewModelBase, ITabItemExportImportViewModel, ICanFireDebugMsgEvent
    {
        #region Member variables.
        protected ILogger m_log = null;
        protected IExportImportManager m_exportImportManager = null;
        private bool m_fCanBeApplyedConfigExport = false;
        private bool m_fCanBeApplyedConfigImport = false;
        private bool m_fIsVisibleImportProgress = false;
        private string m_sTextImportProgress = string.Empty;
        #endregion

        #region Properties.
        public bool CanBeApplyedConfigExport
        {
            get
            {
                return this.m_fCanBeApplyedConfigExport;
            }
            set
            {
                if (this.m_fCanBeApplyedConfigExport != value)
                {
                    this.m_fCanBeApplyedConfigExport = value;
                    this.RaisePropertyChanged("CanBeApplyedConfigExport");
                }
            }
        }
        public bool CanBeApplyedConfigImport
        {
            get
            {
                return this.m_fCanBeApplyedConfigImport;
            }
            set
            {
                if (this.m_fCanBeApplyedConfigImport != value)
                {
                    this.m_fCanBeApplyedConfigImport = value;
                    this.RaisePropertyChanged("CanBeApplyedConfigImport");
                }
            }
        }
        public bool IsVisibleImportProgress
        {
            get
            {
                return this.m_fIsVisibleImportProgress;
            }
            set
            {
                if (this.m_fIsVisibleImportProgress != value)
                {
                    this.m_fIsVisibleImportProgress = value;
                    this.RaisePropertyChanged("IsVisibleImportProgress");
                }
            }
        }
        public string TextImportProgress
        {
            get
            {
                return this.m_sTextImportProgress;
            }
            set
            {
                if (this.m_sTextImportProgress != value)
                {
                    this.m_sTextImportProgress = value;
                    this.RaisePropertyChanged("TextImportProgress");
                }
            }
        }
        public ICommand CommandConfigExport { get; private set; }
        public ICommand CommandConfigImport { get; private set; }
        #endregion

        #region Events.
        public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;
        #endregion

        #region Constructors / destructor.
        public TabItemExportImportViewModel(ILogger _log, IExportImportManager _exportImportManager)
        {
            //
            // Check parameters ...
            //
            if (_log == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
            }
            if (_exportImportManager == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_exportImportManager)));
            }

            this.m_log = _log;
            this.m_log.Debug("Function '{0}.{1}(...)' Start", base.GetType().Name, new StackFrame().GetMethod().Name);

            this.m_exportImportManager = _exportImportManager;
            this.m_fCanBeApplyedConfigExport = true;
            this.m_fCanBeApplyedConfigImport = true;
            this.m_fIsVisibleImportProgress = false;
            this.m_sTextImportProgress = string.Empty;

            this.m_exportImportManager.Init();
            this.RegisterEventHandlerOfExportImportManager(this.m_exportImportManager);

            this.CommandConfigExport = new RelayCommand(exec => this.OnConfigExport_Clicked(), can => this.CanBeApplyedConfigExport);
            this.CommandConfigImport = new RelayCommand(exec => this.OnConfigImport_Clicked(), can => this.CanBeApplyedConfigImport);

            this.m_log.Debug("Function '{0}.{1}(...)' End", base.GetType().Name, new StackFrame().GetMethod().Name);

        }

        // ~TabItemExportImportViewModel is not defined as there is nothing to finalize.
        #endregion

        #region Methods.
        private void RegisterEventHandlerOfExportImportManager(IExportImportManager _exportImportManager)
        {
            if (_exportImportManager == null) { return; }

            this.UnregisterEventHandlerOfMembers(_exportImportManager);

            _exportImportManager.ImportDataCompleteEvent += this.OnExportImportManager_ImportDataComplete;
            _exportImportManager.ImportDataProgressChangedEvent += this.OnExportImportManager_ImportDataProgressChanged;
        }
        private void UnregisterEventHandlerOfMembers(IExportImportManager _exportImportManager)
        {
            if (_exportImportManager == null) { return; }

            _exportImportManager.ImportDataCompleteEvent -= this.OnExportImportManager_ImportDataComplete;
            _exportImportManager.ImportDataProgressChangedEvent -= this.OnExportImportManager_ImportDataProgressChanged;
        }
        private void OnConfigExport_Clicked()
        {
            if (this.CanBeApplyedConfigExport)
            {
                this.ShowDebugMsg("Config export clicked!", new object[0]);

                SaveFileDialog dialog = new SaveFileDialog();
                dialog.FileName = this.m_exportImportManager.GetDefaultFileName();
                dialog.DefaultExt = ExportImportConstants.sEXTENSION_PARAMETER_EXPORT;
                dialog.Filter = this.m_exportImportManager.GetFileFilter();
                bool? fResult = dialog.ShowDialog();
                if (fResult == true)
                {
                    string sFileName = dialog.FileName;
                    this.m_exportImportManager.ExportToXml(sFileName);
                }
            }
        }
        private void OnConfigImport_Clicked()
        {
            if (this.CanBeApplyedConfigImport)
            {
                this.ShowDebugMsg("Config import clicked!", new object[0]);

                OpenFileDialog dialog = new OpenFileDialog();
                dialog.DefaultExt = ExportImportConstants.sEXTENSION_PARAMETER_EXPORT;
                dialog.Filter = this.m_exportImportManager.GetFileFilter();
                bool? fResult = dialog.ShowDialog();
                if (fResult == true)
                {
                    this.CanBeApplyedConfigExport = false;
                    this.CanBeApplyedConfigImport = false;
                    this.IsVisibleImportProgress = true;

                    string sFileName = dialog.FileName;
                    this.m_exportImportManager.ImportFromXml(sFileName);
                }
            }
        }
        private void OnExportImportManager_ImportDataComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            this.IsVisibleImportProgress = false;
            this.CanBeApplyedConfigExport = true;
            this.CanBeApplyedConfigImport = true;
        }
        private void OnExportImportManager_ImportDataProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ImportDataWorkerProgress workerProgress = e.UserState as ImportDataWorkerProgress;
            string sMsg = string.Empty;
            string sHintProgressPercent = "\r\n{0} %";
            if (workerProgress != null)
            {
                if (workerProgress.NumberOfActualChannel == 0)
                {
                    sMsg = Resources.sHintImportGlobalParameter + string.Format(sHintProgressPercent, e.ProgressPercentage);
                }
                else
                {
                    string sHintModuleParameter = Resources.sHintImportModuleParameter;
                    string sHintModule = Resources.sHintImportModule;
                    string sHintModuleProgress = " {0} / {1}\r\n{2} %";
                    sMsg = sHintModuleParameter + "\r\n" + sHintModule + string.Format(sHintModuleProgress, workerProgress.NumberOfActualChannel, workerProgress.NumberOfAllChannels, e.ProgressPercentage);
                }
            }
            else
            {
                if (e.ProgressPercentage >= 0)
                {
                    sMsg = string.Format(sHintProgressPercent, e.ProgressPercentage);
                }
                else
                {
                    sMsg = Resources.sHintImportStartInitialization;
                }
            }
            this.TextImportProgress = sMsg;
        }
        protected void RaisePropertyChanged(string _sPropertyName)
        {
            base.NotifyPropertyChanged(this, new PropertyChangedEventArgs(_sPropertyName));
        }
        private void FireDebugMessageEvent(DebugMessageEventArgs e)
        {
            this.DebugMessageEvent?.Invoke(this, e);
        }
        private void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
        {
            this.ShowDebugMsg(e.Format, e.Obj);
        }
        public void ShowDebugMsg(string _sFormat, params object[] _obj)
        {
#if DEBUG
            DebugMessageEventArgs e = new DebugMessageEventArgs(_sFormat, _obj);
            this.FireDebugMessageEvent(e);
#endif
        }
        #endregion
    }
}
