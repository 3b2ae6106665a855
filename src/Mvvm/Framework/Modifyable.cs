using System.ComponentModel;

namespace Mvvm.Framework
{
    //! Base of the models: announces the changes of its properties.
    public abstract class Modifyable : IModifyable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(object _sender, PropertyChangedEventArgs _e)
        {
            PropertyChanged?.Invoke(_sender, _e);
        }
    }
}
