/*
 * Declares the SelectedTreeViewItemChanged event, which carries
 * SelectedTreeViewItemChangedEventArgs to subscribers.
 */
using System;

namespace Dratalix.CS.DaliGwDca.Events
{
  public interface ICanFireSelectedTreeViewItemChanged
  {
    event EventHandler<SelectedTreeViewItemChangedEventArgs> SelectedTreeViewItemChanged;
  }
}
