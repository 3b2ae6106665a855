/*
 * A view model for one DALI scene that exposes the scene's name, its KNX scene number, and
 * commands to activate and learn the scene through the gateway functions. The constructor copies
 * the scene values, builds both commands, and subscribes to FunctionCallIsActiveChanged. When a
 * gateway call ends, WPF is asked to re-query the commands' CanExecute. Dispose unsubscribes the
 * handler once.
 */
using Dratalix.CS.DaliGwDca.Events;
using System;
using System.Windows.Input;

namespace Dratalix.CS.DaliGwDca.ViewModels
{
    public class TestDaliSceneViewModel : TestViewModelBase, ITestDaliSceneViewModel
    {
        private bool m_fDisposed;
        private IDaliScene m_daliScene;
        private string m_sDaliSceneName;
        private byte m_bKnxSceneNumber;
        private ICommand m_cmdActivateDaliScene;
        private ICommand m_cmdLearnDaliScene;

        public string DaliSceneName
        {
            get { return m_sDaliSceneName; }
        }

        public byte KnxSceneNumber
        {
            get { return m_bKnxSceneNumber; }
        }

        public ICommand CommandActivateDaliScene
        {
            get { return m_cmdActivateDaliScene; }
        }

        public ICommand CommandLearnDaliScene
        {
            get { return m_cmdLearnDaliScene; }
        }

        public TestDaliSceneViewModel(ILogger _log, IGatewayFunctions _gatewayFunctions, EnumDaliSystem _eDaliSystem, IDaliScene _daliScene)
            :base(_log, _gatewayFunctions, _eDaliSystem)            
        {
            if (_daliScene == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_daliScene)));
            };

            m_fDisposed = false;

            m_daliScene = _daliScene;
            // Name and number are copied once here, so later changes to the scene object are not
            // reflected.
            m_sDaliSceneName = _daliScene.Name;
            m_bKnxSceneNumber = _daliScene.KnxSceneNumber;

            // m_daliScene must be set before this call because both commands receive it.
            InitControls();
            RegisterEventHandler();
        }

        #region IDisposable

        public void Dispose()
        {
            if (m_fDisposed)
            {
                return;
            };

            // The flag is checked again inside Dispose(bool), so repeat calls do nothing.
            Dispose(true);
        }

        protected void Dispose(bool _fDisposing)
        {
            if (m_fDisposed)
            {
                return;
            };

            if (_fDisposing)
            {
                UnregisterEventHandler();
            };

            m_fDisposed = true;
        }

        #endregion IDisposable

        private void InitControls()
        {
            // Both commands share the gateway functions, DALI system and scene held by this view
            // model.
            m_cmdActivateDaliScene = new CallActivateDaliSceneCommand(this.GatewayFunctions, DaliSystem, m_daliScene);
            m_cmdLearnDaliScene = new CallLearnDaliSceneCommand(this.GatewayFunctions, DaliSystem, m_daliScene);
        }

        private void RegisterEventHandler()
        {
            // Removing the handler first prevents a second registration from adding it twice.
            // Removing an absent delegate does nothing.
            UnregisterEventHandler();
            m_gatewayFunctions.FunctionCallIsActiveChanged += new EventHandler<FunctionCallIsActiveChangedEventArgs>(OnGatewayFunctions_FunctionCallIsActiveChanged);
        }

        private void UnregisterEventHandler()
        {
            // A new delegate for the same method on the same instance compares equal, so this
            // removes the one added earlier.
            m_gatewayFunctions.FunctionCallIsActiveChanged -= new EventHandler<FunctionCallIsActiveChangedEventArgs>(OnGatewayFunctions_FunctionCallIsActiveChanged);
        }

        private void OnGatewayFunctions_FunctionCallIsActiveChanged(Object sender, FunctionCallIsActiveChangedEventArgs e)
        {
            // Only the end of a call triggers a re-query, so bound controls re-check CanExecute
            // once the gateway is idle.
            if (!e.IsActive)
            {
                CommandManager.InvalidateRequerySuggested();
            };
        }
    }
}
