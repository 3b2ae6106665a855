/*
 * Exports data to an XML file and imports data from one, both at a path given by the caller, and
 * supplies a default file name and a file filter. Import progress and completion arrive as
 * ProgressChangedEventArgs and RunWorkerCompletedEventArgs events. The import-active change event
 * comes from ICanFireImportDataActiveChangedEvent.
 */
namespace Dratalix.CS.DaliGwDca
{
    using Dratalix.CS.DaliGwDca.Events;

    using System;
    using System.ComponentModel;

    public interface IExportImportManager : IDisposable, ICanFireImportDataActiveChangedEvent, ICanFireDebugMsgEvent
    {
        #region Events

        event EventHandler<RunWorkerCompletedEventArgs> ImportDataCompleteEvent;
        event EventHandler<ProgressChangedEventArgs> ImportDataProgressChangedEvent;
        #endregion

        #region Methods

        String GetDefaultFileName();
        String GetFileFilter();
        void ExportToXml(String _sFileNameWithPath);
        void ImportFromXml(String _sFileNameWithPath);
        void Init();
        #endregion
    }
}
