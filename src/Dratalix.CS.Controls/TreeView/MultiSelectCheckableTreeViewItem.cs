using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dratalix.CS.Controls
{
    //! Tree view item that can be one of several selected items and carries a check state.
    public class MultiSelectCheckableTreeViewItem : TreeViewItem
    {
        /// <summary>
        /// IsItemSelected is separate from TreeViewItem.IsSelected, so that several items can be
        /// marked selected at once.
        /// </summary>
        public static readonly DependencyProperty IsItemSelectedProperty = DependencyProperty.Register(nameof(IsItemSelected), typeof(bool), typeof(MultiSelectCheckableTreeViewItem), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// IsChecked is nullable, so an item can also be in the indeterminate state; it starts
        /// false.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(nameof(IsChecked), typeof(bool?), typeof(MultiSelectCheckableTreeViewItem), new FrameworkPropertyMetadata(false));

        public bool IsItemSelected
        {
            get { return (bool)GetValue(IsItemSelectedProperty); }
            set { SetValue(IsItemSelectedProperty, value); }
        }

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        //! Set when a selected item is pressed without Ctrl: the selection is reduced to it on release, unless a drag started.
        private bool m_fSelectOnlyThisOnRelease = false;

        //! A click selects this item; with Ctrl held it is added to or removed from the selection.
        //! A press on a selected item keeps the selection, so that all selected items can be dragged.
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            MultiSelectCheckableTreeView tv = GetTreeView();
            // The flag is reset on every press, so a state left from an earlier press cannot carry
            // over.
            m_fSelectOnlyThisOnRelease = false;
            // A press already handled, or an item outside a MultiSelectCheckableTreeView, leaves
            // the selection untouched. The base handler still runs.
            if ((tv != null) && !e.Handled)
            {
                bool fCtrl = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
                if (fCtrl && IsItemSelected)
                {
                    tv.Deselect(this, false);
                }
                else if (IsItemSelected)
                {
                    m_fSelectOnlyThisOnRelease = true;
                }
                else
                {
                    // Without Ctrl, Select clears all other items; with Ctrl the item is added.
                    tv.Select(this, fCtrl, false);
                }
            }
            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            MultiSelectCheckableTreeView tv = GetTreeView();
            if ((tv != null) && m_fSelectOnlyThisOnRelease)
            {
                // Select with multi-selection off deselects all other items. SelectionChanged
                // fires even though this item stays selected.
                tv.Select(this, false, false);
            }
            m_fSelectOnlyThisOnRelease = false;
            base.OnMouseLeftButtonUp(e);
        }

        //! A drag started from this item: the selection stays as it is.
        protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
        {
            m_fSelectOnlyThisOnRelease = false;
            base.OnQueryContinueDrag(e);
        }

        private MultiSelectCheckableTreeView GetTreeView()
        {
            // Items nest, so the walk goes up through the containers until the first one that is
            // not a TreeViewItem. The result is null if that is a plain TreeView, and clicks then
            // change nothing.
            ItemsControl parent = ItemsControl.ItemsControlFromItemContainer(this);
            while (parent is TreeViewItem)
            {
                parent = ItemsControl.ItemsControlFromItemContainer(parent);
            }
            return parent as MultiSelectCheckableTreeView;
        }
    }
}
