/*
 * Tree-view item object that is itself IComparable and also exposes a separate IComparable through
 * ObjectToCompare.
 */
using System;

using Dratalix.CS.Controls;

namespace Dratalix.CS.DaliGwDca.Helper
{
  public interface IComparableCustomTreeViewItemObject : Dratalix.CS.Controls.ICustomTreeViewItemObject, IComparable
  {
    IComparable ObjectToCompare { get; }
  }
}
