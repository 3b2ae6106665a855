using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dratalix.CS.Extensions
{
    public static class ObservableCollectionExtension
    {
        //! Sorts the collection in place by the key (stable; comparer 'null' = default comparer), moving the items so that bound views keep them.
        public static void Sort<T, TKey>(this ObservableCollection<T> _colItems, Func<T, TKey> _fnKeySelector, IComparer<TKey> _comparer = null)
        {
            List<T> liSorted = _colItems.OrderBy(_fnKeySelector, _comparer).ToList();
            for (int n = 0; n < liSorted.Count; n++)
            {
                int nOld = n;
                while (!EqualityComparer<T>.Default.Equals(_colItems[nOld], liSorted[n]))
                {
                    ++nOld;
                }
                if (nOld != n)
                {
                    _colItems.Move(nOld, n);
                }
            }
        }
    }
}
