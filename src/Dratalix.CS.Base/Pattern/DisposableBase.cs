using System;

namespace Dratalix.CS.Base.Pattern
{
    //! The dispose pattern: subclasses override Dispose(bool), free their resources unless 'Disposed'
    //! and call base.Dispose(bool) at last, which marks the object as disposed.
    public abstract class DisposableBase : IDisposableObject
    {
        #region Properties
        //! True once the object has been disposed.
        protected bool Disposed { get; private set; }
        #endregion

        #region Destruction
        ~DisposableBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        //! _fDisposing: true when called by Dispose(), false when called by the finalizer (then only unmanaged resources may be freed).
        protected virtual void Dispose(bool _fDisposing)
        {
            Disposed = true;
        }
        #endregion
    }
}
