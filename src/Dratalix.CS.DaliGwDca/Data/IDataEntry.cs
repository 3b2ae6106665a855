/*
 * A named block of bytes with both members read-only, the unit IDataPersister writes.
 */
namespace Dratalix.CS.DaliGwDca.Data
{
  public interface IDataEntry
  {
    string Name { get; }

    byte[] Data { get; }
  }
}
