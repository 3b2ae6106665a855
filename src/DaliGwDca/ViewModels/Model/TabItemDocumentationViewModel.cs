/*
 * Lets the user pick a target path in a save dialog and passes it to a document manager, which
 * builds and saves the document. The constructor checks both dependencies for null, stores them
 * and calls the manager's Init. It then wires a single command whose can-execute reads the
 * CanBeApplyedCreateConfigDocumentation flag, which starts as true. On execute, the click handler
 * checks the flag again and fills the dialog from the manager's default name and filter. It calls
 * CreateAndSaveDocument only when the user confirms the dialog.
 */
using Dratalix.CS.DaliGwDca.Events;
using Microsoft.Win32;
using Mvvm.Framework;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
  /// <summary>
  /// Class <see cref="TabItemDocumentationViewModel"/>
  /// <para>Values explanation:</para>
  /// <para>Title: TabItemDocumentationViewModel : TISD01 : Dalnorio  Tab Item Support Data Documentation ViewModel</para>
  /// <para>Description: Tab item documentation view model</para>
  /// </summary>
  public class TabItemDocumentationViewModel : ViewModelBase,
                                               ITabItemDocumentationViewModel,
                                               ICanFireDebugMsgEvent
  {
    #region PROPERTIES
    /// <summary>
    /// Gets/Sets <see cref="CanBeApplyedCreateConfigDocumentation"/>
    /// </summary>
    public bool CanBeApplyedCreateConfigDocumentation
    {
      get { return m_fCanBeApplyedCreateConfigDocumentation; }
      set
      {
        // PropertyChanged is raised only on a real change, so assigning the current value again
        // does not refresh bindings.
        if (m_fCanBeApplyedCreateConfigDocumentation != value)
        {
          m_fCanBeApplyedCreateConfigDocumentation = value;
          RaisePropertyChanged("CanBeApplyedCreateConfigDocumentation");
        }
      }
    }

    public ICommand CommandCreateConfigDocumentation { get; private set; }
    #endregion // PROPERTIES



    #region MEMBER VARIABLES

    protected ILogger m_log;
    protected IDocumentManager m_documentManager;

    private bool m_fCanBeApplyedCreateConfigDocumentation;
    #endregion // MEMBER VARIABLES



    #region CONSTRUCTOR/DESTRUCTOR

    /// <summary>
    /// Initializes a new instance of the <see cref="TabItemDocumentationViewModel"/> class.
    /// </summary>
    /// <param name="_log">The <see cref="ILogger"/>.</param>
    /// <param name="_documentManager">The <see cref="IDocumentManager"/>.</param>
    public TabItemDocumentationViewModel(ILogger _log, IDocumentManager _documentManager)
    {
      if (_log == null)
        throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_log"));
      if (_documentManager == null)
        throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_documentManager"));

      // new StackFrame().GetMethod().Name is evaluated inside the constructor, so the logged
      // method name is the constructor's own ".ctor".
      _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);



      this.m_log = _log;
      this.m_documentManager = _documentManager;

      // The backing field is set directly, so no change notification is raised while the object is
      // still being built, and the command starts out executable.
      this.m_fCanBeApplyedCreateConfigDocumentation = true;



      // The manager is initialised before the command exists, so no click can reach
      // GetDefaultFileName or CreateAndSaveDocument on an uninitialised manager.
      this.m_documentManager.Init();

      this.CommandCreateConfigDocumentation = new RelayCommand(
      (exec) =>
      {
        OnCreateConfigDocumentation_Clicked();
      },
      (can) =>
      {
        return this.CanBeApplyedCreateConfigDocumentation;
      });



      _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
    }
    #endregion // CONSTRUCTOR/DESTRUCTOR



    #region EVENTS
    public event EventHandler<DebugMessageEventArgs> DebugMessageEvent;

    private void FireDebugMessageEvent(DebugMessageEventArgs e) => DebugMessageEvent?.Invoke(this, e);

    private void OnDebugMessageEvent(object sender, DebugMessageEventArgs e)
    {
      ShowDebugMsg(e.Format, e.Obj);
    }
    #endregion // EVENTS



    #region METHODS
    protected void RaisePropertyChanged(string _sPropertyName)
    {
      NotifyPropertyChanged(this, new PropertyChangedEventArgs(_sPropertyName));
    }

    public void ShowDebugMsg(string _sFormat, params object[] _obj)
    {
    }
    #endregion // METHODS



    #region CLICKED METHODS
    private void OnCreateConfigDocumentation_Clicked()
    {
      // This repeats the can-execute test, so a call that bypasses the command's CanExecute still
      // does nothing while the flag is false.
      if (!this.CanBeApplyedCreateConfigDocumentation) return;

      ShowDebugMsg("Create config documentation clicked!");

      SaveFileDialog pdfFileDialog = new SaveFileDialog();
      pdfFileDialog.FileName = m_documentManager.GetDefaultFileName();
      // With the dialog's default AddExtension behaviour, a name typed without an extension gets
      // ".pdf" appended.
      pdfFileDialog.DefaultExt = ".pdf";
      pdfFileDialog.Filter = m_documentManager.GetFileFilter();

      // ShowDialog returns a nullable bool; false or null means the user cancelled, and in that
      // case nothing is written.
      bool? fResult = pdfFileDialog.ShowDialog();

      if (fResult == true)
      {
        string filename = pdfFileDialog.FileName;
        m_documentManager.CreateAndSaveDocument(filename);
      }
    }
    #endregion // CLICKED METHODS
  }
}
