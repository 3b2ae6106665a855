namespace Mvvm.Framework
{
    //! A command with a typed parameter.
    public interface ICommand<in T>
    {
        bool CanExecute(T _parameter);
        void Execute(T _parameter);
    }
}
