/*
 * Carries the tree list item that became selected, which is null when the parameterless
 * constructor is used.
 */
using System;
using Dratalix.CS.Controls;

namespace Dratalix.CS.DaliGwDca.Events
{
    public class SelectedTreeViewItemChangedEventArgs : EventArgs
    {
        #region members
        private TreeListViewItem m_tvi;
        #endregion

        #region properties
        public TreeListViewItem TreeViewItem
        {
            get { return m_tvi; }
        }
        #endregion

        #region constructor/destructor

        /// <summary>
        /// Chains with null, so handlers must allow that no item is selected.
        /// </summary>
        public SelectedTreeViewItemChangedEventArgs() : this(null) { }
        public SelectedTreeViewItemChangedEventArgs(TreeListViewItem _tvi)
        {
            m_tvi = _tvi;
        }
        #endregion
    }
}
