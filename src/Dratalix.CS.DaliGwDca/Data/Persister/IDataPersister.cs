/*
 * Writes one IDataEntry, told whether to overwrite an existing one, and returns a bool.
 */
namespace Dratalix.CS.DaliGwDca.Data.Persister
{
  public interface IDataPersister
  {
    bool WriteDataEntry(
      IDataEntry _dataEntry,
      bool _fOverwriteExisting
      );
  }
}
