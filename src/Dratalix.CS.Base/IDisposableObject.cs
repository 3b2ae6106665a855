using System;

namespace Dratalix.CS.Base
{
    //! An object that frees its resources on Dispose() (implemented by Pattern.DisposableBase).
    public interface IDisposableObject : IDisposable
    {
    }
}
