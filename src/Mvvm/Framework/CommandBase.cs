using System;
using System.Windows.Input;

namespace Mvvm.Framework
{
    //! Base of the commands; 'CanExecuteChanged' is raised when WPF requeries the commands (CommandManager.InvalidateRequerySuggested).
    public abstract class CommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public virtual bool CanExecute(object _parameter)
        {
            return true;
        }

        public abstract void Execute(object _parameter);
    }
}
