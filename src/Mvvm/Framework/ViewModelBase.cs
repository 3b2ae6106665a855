using System.ComponentModel;

namespace Mvvm.Framework
{
    //! Base of the view models: announces the changes of its properties to the view.
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(object _sender, PropertyChangedEventArgs _e)
        {
            PropertyChanged?.Invoke(_sender, _e);
        }
    }
}
