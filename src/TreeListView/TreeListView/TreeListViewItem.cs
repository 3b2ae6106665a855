/*
 * Tree item container that reports its nesting depth and generates its children as the same type,
 * so every level of the tree uses TreeListViewItem.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dratalix.CS.Controls
{
    public class TreeListViewItem : MultiSelectCheckableTreeViewItem
    {
        private int m_nLevel = -1;

        public int Level
        {
            get
            {
                if (m_nLevel == -1)
                {
                    // For a top-level item the owning control is not a TreeListViewItem, so the
                    // cast yields null and the level is 0; a grandchild gets 2 by recursing
                    // through its parent.
                    TreeListViewItem parent = ItemsControl.ItemsControlFromItemContainer(this) as TreeListViewItem;
                    m_nLevel = (parent != null) ? (parent.Level + 1) : 0;
                }
                return m_nLevel;
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object _item)
        {
            return (_item is TreeListViewItem);
        }
    }
}
