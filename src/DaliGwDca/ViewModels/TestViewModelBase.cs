using System.Diagnostics;
using System.ComponentModel;
using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
  /// <summary>
  /// Class <see cref="TestViewModelBase"/>
  /// <para>Values explanation:</para>
  /// <para>Title: TestViewModelBase : TSTV01 : Dalnorio  Test ViewModel Base</para>
  /// <para>Description: Base test view model</para>
  /// </summary>
  public abstract class TestViewModelBase : ViewModelBase, ITestViewModelBase
  {
    #region PROPERTIES
    /// <summary>
    /// Gets <see cref="Logger"/>
    /// </summary>
    public ILogger Logger { get { return this.m_log; } }

    /// <summary>
    /// Gets <see cref="GatewayFunctions"/>
    /// </summary>
    public IGatewayFunctions GatewayFunctions { get { return this.m_gatewayFunctions; } }

    /// <summary>
    /// Gets <see cref="DaliSystem"/>
    /// </summary>
    public EnumDaliSystem DaliSystem { get { return m_eDaliSystem; } }
    #endregion // PROPERTIES



    #region MEMBER VARIABLES
    protected ILogger m_log;
    protected IGatewayFunctions m_gatewayFunctions;
    protected EnumDaliSystem m_eDaliSystem;
    #endregion // MEMBER VARIABLES



    #region CONSTRUCTOR/DESTRUCTOR
    /// <summary>
    /// Initializes a new instance of the <see cref="TestViewModelBase"/> class.
    /// </summary>
    /// <param name="_log">The <see cref="ILogger"/>.</param>
    /// <param name="_gatewayFunctions">The <see cref="IGatewayFunctions"/>.</param>
    /// <param name="_eDaliSystem">The <see cref="EnumDaliSystem"/>.</param>
    public TestViewModelBase(ILogger _log, IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem)
    {
      if (_log == null)
        throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_log"));
      if (_gatewayFunctions == null)
        throw new System.ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_gatewayFunctions"));

      _log.Debug("Function '{0}.{1}(...)' Start", GetType().Name, new StackFrame().GetMethod().Name);



      this.m_log = _log;

      this.m_gatewayFunctions = _gatewayFunctions;

      this.m_eDaliSystem = _eDaliSystem;



      _log.Debug("Function '{0}.{1}(...)' End", GetType().Name, new StackFrame().GetMethod().Name);
    }
    #endregion // CONSTRUCTOR/DESTRUCTOR



    #region METHODS
    protected void RaisePropertyChanged(string _sPropertyName)
    {
      NotifyPropertyChanged(this, new PropertyChangedEventArgs(_sPropertyName));
    }
    #endregion // METHODS
  }
}
