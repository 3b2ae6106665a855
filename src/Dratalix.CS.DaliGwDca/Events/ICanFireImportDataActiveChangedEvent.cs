/*
 * Declares the ImportDataActiveChanged event, which carries ImportDataActiveChangedEventArgs to
 * its subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireImportDataActiveChangedEvent
  {
    event EventHandler<ImportDataActiveChangedEventArgs> ImportDataActiveChanged;
  }
}
