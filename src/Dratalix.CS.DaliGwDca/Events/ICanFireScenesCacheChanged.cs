/*
 * Declares ScenesCacheChanged, reporting changes with the standard
 * NotifyCollectionChangedEventArgs collection-change arguments.
 */
using System;
using System.Collections.Specialized;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireScenesCacheChanged
  {
    event EventHandler<NotifyCollectionChangedEventArgs> ScenesCacheChanged;
  }
}
