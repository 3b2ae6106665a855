/*
 * Creates a document and saves it to the given path, and supplies a default file name and a file
 * filter. InitSecondDaliSystem takes the virtual and real device managers of a second DALI system.
 */
namespace Dratalix.CS.DaliGwDca
{
    using System;

    public interface IDocumentManager : IDisposable, ICanFireDebugMsgEvent
    {
        #region Methods

        String GetDefaultFileName();
        String GetFileFilter();
        void CreateAndSaveDocument(String _sFileNameWithPath);
        void Init();
        void InitSecondDaliSystem(
            IDaliVirtualDeviceManager _virtualDaliDeviceManager2,
            IDaliRealDeviceManager _realDaliDeviceManager2);
        #endregion
    }
}
