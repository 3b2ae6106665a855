using System.ComponentModel;

namespace Mvvm.Framework
{
    //! An object whose changes are announced by 'PropertyChanged'.
    public interface IModifyable : INotifyPropertyChanged
    {
    }
}
