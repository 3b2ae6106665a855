/*
 * Adapts two delegates to a WPF command; CanExecuteChanged comes from CommandBase.
 */
using System;

namespace Mvvm.Framework
{
    //! A command that relays 'Execute' and 'CanExecute' to the given delegates.
    public class RelayCommand : CommandBase
    {
        private readonly Action<object> m_actExecute;
        private readonly Func<object, bool> m_fnCanExecute;

        /// <summary>
        /// Neither delegate is checked for null here, so a null delegate throws
        /// NullReferenceException when its method is called.
        /// </summary>
        public RelayCommand(Action<object> _actExecute, Func<object, bool> _fnCanExecute)
        {
            m_actExecute = _actExecute;
            m_fnCanExecute = _fnCanExecute;
        }

        public override bool CanExecute(object _parameter)
        {
            return m_fnCanExecute(_parameter);
        }

        public override void Execute(object _parameter)
        {
            m_actExecute(_parameter);
        }
    }
}
