/*
 * Exposes two commands that switch all DALI devices of one DALI system on or off through the
 * gateway functions. The constructor checks its arguments, builds both commands and subscribes to
 * the gateway's function-call-active event. Whenever a call reports it is no longer active, WPF is
 * asked to requery command state so the commands' enabled state can refresh. Dispose removes that
 * subscription once, guarded by the disposed flag.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;

using Dratalix.CS.DaliGwDca.Events;


namespace Dratalix.CS.DaliGwDca.ViewModels
{
  public class TestAllDaliDevicesViewModel : TestViewModelBase, ITestAllDaliDevicesViewModel
  {
    /// <summary>
    /// Becomes true after the first Dispose(bool) call, so any later Dispose call returns at once.
    /// </summary>
    private bool m_fDisposed;

    private ICommand m_cmdSwitchAllDaliDevicesOn;
    private ICommand m_cmdSwitchAllDaliDevicesOff;

    public ICommand CommandSwitchAllDaliDevicesOn
    {
      get
      {
        return m_cmdSwitchAllDaliDevicesOn;
      }
    }

    public ICommand CommandSwitchAllDaliDevicesOff
    {
      get
      {
        return m_cmdSwitchAllDaliDevicesOff;
      }
    }  // CommandSwitchAllDaliDevicesOff


    public TestAllDaliDevicesViewModel(ILogger _log, IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem)
      :base(_log, _gatewayFunctions, _eDaliSystem)
    {
      if (_log == null)
      {
        throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_log)));
      }  // if

      if (_gatewayFunctions == null)
      {
        throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_gatewayFunctions)));
      }  // if

      _log.Debug("Function '{0}.{1}(...)' Start", new object[] { GetType().Name, new StackFrame().GetMethod().Name });

      m_fDisposed = false;

      // Both commands get the same gateway and DALI system and differ only in the switch state
      // passed.
      m_cmdSwitchAllDaliDevicesOn = new CallSwitchAllDaliDevicesCommand(_gatewayFunctions, _eDaliSystem, EnumSwitch.On);
      m_cmdSwitchAllDaliDevicesOff = new CallSwitchAllDaliDevicesCommand(_gatewayFunctions, _eDaliSystem, EnumSwitch.Off);

      RegisterEventHandler();

      _log.Debug("Function '{0}.{1}(...)' End", new object[] { GetType().Name, new StackFrame().GetMethod().Name });
    }  // TestAllDaliDevicesViewModel


    public void Dispose()
    {
      if (m_fDisposed)
      {
        return;
      }
      // if

      Dispose(true);
    }  // Dispose


    protected void Dispose(bool _fDisposing)
    {
      if (m_fDisposed)
      {
        return;
      }  // if

      // The event is unsubscribed only on the disposing path, but the disposed flag is set either
      // way.
      if (_fDisposing)
      {
        UnregisterEventHandler();
      }  // if

      m_fDisposed = true;
    }  // Dispose


    private void RegisterEventHandler()
    {
      // Removing the handler first stops it from being attached twice, since removing a handler
      // that is not attached has no effect on a C# event.
      UnregisterEventHandler();

      m_gatewayFunctions.FunctionCallIsActiveChanged += OnGatewayFunctions_FunctionCallIsActiveChanged;
    }  // RegisterEventHandler


    private void UnregisterEventHandler()
    {
      m_gatewayFunctions.FunctionCallIsActiveChanged -= OnGatewayFunctions_FunctionCallIsActiveChanged;
    }  // UnregisterEventHandler


    private void OnGatewayFunctions_FunctionCallIsActiveChanged(object sender, FunctionCallIsActiveChangedEventArgs e)
    {
      // Only the transition to inactive triggers a requery; activation events are ignored.
      if (!e.IsActive)
      {
        // Makes WPF re-evaluate CanExecute for its commands.
        CommandManager.InvalidateRequerySuggested();
      }  // if
    }  // OnGatewayFunctions_FunctionCallIsActiveChanged
  }  // class TestAllDaliDevicesViewModel
}  // namespace Dratalix.CS.DaliGwDca.ViewModels
