namespace Mvvm.Framework
{
    //! A modifyable object whose changes can be grouped into a transaction or an update.
    public interface IModifyableTransaction : IModifyable
    {
        void BeginTransaction();
        void EndTransaction();
        void BeginUpdate();
        void EndUpdate();
    }
}
