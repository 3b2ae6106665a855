using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dratalix.CS.Controls
{
    //! Tree view item that can be one of several selected items and carries a check state.
    public class MultiSelectCheckableTreeViewItem : TreeViewItem
    {
        public static readonly DependencyProperty IsItemSelectedProperty = DependencyProperty.Register(nameof(IsItemSelected), typeof(bool), typeof(MultiSelectCheckableTreeViewItem), new FrameworkPropertyMetadata(false));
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

        //! A click selects this item; with Ctrl held it is added to or removed from the selection.
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            MultiSelectCheckableTreeView tv = GetTreeView();
            if ((tv != null) && !e.Handled)
            {
                bool fCtrl = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
                if (fCtrl && IsItemSelected)
                {
                    tv.Deselect(this, false);
                }
                else
                {
                    tv.Select(this, fCtrl, false);
                }
            }
            base.OnMouseLeftButtonDown(e);
        }

        private MultiSelectCheckableTreeView GetTreeView()
        {
            ItemsControl parent = ItemsControl.ItemsControlFromItemContainer(this);
            while (parent is TreeViewItem)
            {
                parent = ItemsControl.ItemsControlFromItemContainer(parent);
            }
            return parent as MultiSelectCheckableTreeView;
        }
    }
}
