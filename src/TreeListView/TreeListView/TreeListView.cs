using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Dratalix.CS.Controls
{
    /// <summary>
    /// This class derives from <see cref="MultiSelectCheckableTreeView"/> and represents a TreeListView.
    /// </summary>
    /// <remarks>
    /// In order to provide for a dynamic size the column headers need to have a 'blank' space at the end as described here
    /// '<see href="https://stackoverflow.com/questions/28727015/wpf-listview-gridviewcolumn-width-does-not-match-the-column-header-width"/>'
    /// </remarks>
    public class TreeListView : MultiSelectCheckableTreeView
    {
        /// <summary>
        /// The default is false, so items are not checkable unless this is set.
        /// </summary>
        public static readonly DependencyProperty ItemIsCheckableProperty = DependencyProperty.Register(sPROPERTY_NAME_ITEM_IS_CHECKABLE, typeof(bool), typeof(TreeListView), new FrameworkPropertyMetadata(false));
        public static readonly DependencyProperty ExpanderIsVisibleProperty = DependencyProperty.Register(sPROPERTY_NAME_EXPANDER_IS_VISIBLE, typeof(bool), typeof(TreeListView), new FrameworkPropertyMetadata(true));
        /// <summary>
        /// This must lie within Columns whenever columns exist, or the resize on load and on scroll
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public static readonly DependencyProperty IndexOfResizeableColumnProperty = DependencyProperty.Register(sPROPERTY_NAME_INDEX_OF_RESIZEABLE_COLUMN, typeof(int), typeof(TreeListView), new FrameworkPropertyMetadata(0));
        public const string sSPACE = " ";
        public const string sPROPERTY_NAME_ITEM_IS_CHECKABLE = "ItemIsCheckable";
        public const string sPROPERTY_NAME_EXPANDER_IS_VISIBLE = "ExpanderIsVisible";
        public const string sPROPERTY_NAME_INDEX_OF_RESIZEABLE_COLUMN = "IndexOfResizeableColumn";

        private GridViewColumnCollection m_columns;
        private ScrollViewer m_scrollViewerHeader;
        private ScrollViewer m_scrollViewerBody;

        /// <summary>
        /// The collection is created on first access, so this never returns null.
        /// </summary>
        public GridViewColumnCollection Columns
        {
            get
            {
                if(m_columns == null)
                {
                    m_columns = new GridViewColumnCollection();
                }
                return m_columns;
            }
        }

        /// <summary>
        /// This is the body viewer from the template; it stays null until OnApplyTemplate finds
        /// "scrollViewerBody".
        /// </summary>
        public ScrollViewer ScrollViewer => m_scrollViewerBody;

        public bool ItemIsCheckable
        {
            get { return (bool)this.GetValue(ItemIsCheckableProperty); }
            set { this.SetValue(ItemIsCheckableProperty, value); }
        }

        public bool ExpanderIsVisible
        {
            get { return (bool)this.GetValue(ExpanderIsVisibleProperty); }
            set { SetValue(ExpanderIsVisibleProperty, value); }
        }

        public int IndexOfResizeableColumn
        {
            get{ return (int)this.GetValue(IndexOfResizeableColumnProperty); }
            set { this.SetValue(IndexOfResizeableColumnProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Both parts are looked up by name, so the control template must use exactly these
            // names.
            m_scrollViewerHeader = (ScrollViewer)Template.FindName("scrollViewerHeader", this);
            m_scrollViewerBody = (ScrollViewer)Template.FindName("scrollViewerBody", this);

            // The header is only synced and columns only resized on scroll when the body viewer
            // exists.
            if (m_scrollViewerBody != null)
            {
                m_scrollViewerBody.ScrollChanged += OnScrollViewer_ScrollChanged;
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Every item is wrapped in a TreeListViewItem rather than a plain tree view item.
            return new TreeListViewItem();
        }

        private void OnTreeListView_Loaded(object sender, RoutedEventArgs e)
        {
            OptimizeViewColumnsWidthsForETS6(sender as TreeListView, IndexOfResizeableColumn);
            ResizeGridViewColumnsWidths(sender as TreeListView, IndexOfResizeableColumn);
        }

        private void OnScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The header is sized to the viewport unless the change comes from the ItemsPresenter,
            // whose actual width then wins.
            double offset = e.ViewportWidth;

            if(e.Source is ItemsPresenter itemsPresenter)
            {
                offset = itemsPresenter.ActualWidth;
            }

            m_scrollViewerHeader.Width = offset;
            // This keeps the header scrolled in step with the body so column headers stay over
            // their cells.
            m_scrollViewerHeader.ScrollToHorizontalOffset(e.HorizontalOffset);

            // This runs on every scroll change as well as on load, because a vertical scrollbar
            // appearing or disappearing changes the width left for the resizable column.
            OptimizeViewColumnsWidthsForETS6(this, IndexOfResizeableColumn);
            ResizeGridViewColumnsWidths(this, IndexOfResizeableColumn);
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            base.OnPreviewKeyUp(e);

            // F2 is ignored if an earlier handler already consumed the key.
            if (e.Handled == false)
            {
                if (IsF2Key(e.Key))
                {
                    // The key stays unhandled when no item or several items are selected, so other
                    // handlers can still react.
                    e.Handled = ActivateEditModeOfFirstSelectedItem();
                }
            }
        }

        public TreeListView()
        {
            Loaded += OnTreeListView_Loaded;
        }

        /// <summary>
        /// If there is one selected item return true as well as enable the edit mode
        /// </summary>
        /// <remarks>
        /// The edit mode does not got enabled if more than one item is selected!
        /// </remarks>
        /// <returns></returns>
        private bool ActivateEditModeOfFirstSelectedItem()
        {
            bool fResult = false;
            // Edit mode is entered only for exactly one selected item.
            if (SelectedTreeViewItems.Count == 1)
            {
                MultiSelectCheckableTreeViewItem tvi = SelectedTreeViewItems.ElementAt(0);
                if (tvi != null)
                {
                    (tvi.Header as ICustomTreeViewItemObject).IsEditModeActiveNodeText = true;
                    fResult = true;
                }
            }
            return fResult;
        }

        private static bool IsF2Key(Key _key)
        {
            return _key == Key.F2;
        }

        /// <summary>
        /// Resizes the width of the GridViewColumn at the passed index of the TreeListView while the 
        /// TreeListView itself is resized. 
        /// The available space gets calculated at first by using the TreeListView's width,
        /// subtracting the actual widths of all other GridViewColumns.
        /// 
        /// If the calculated available space is less than the TreeListView's min width, the calculation
        /// stops an the TreeListView's min width is taken as the GridViewColumn's width.
        /// 
        /// Otherwise the calculated value is taken as the new width of the GridViewColumn.
        /// </summary>
        /// <param name="_treeListView"></param>
        /// <param name="_nIndexOfResizeableColumn"></param>
        private static void ResizeGridViewColumnsWidths(TreeListView _treeListView, int _nIndexOfResizeableColumn = 0)
        {
            // With no columns there is nothing to resize, and the index check below would always
            // fail.
            if (_treeListView.Columns.Count == 0)
            {
                return;
            }
            if (_nIndexOfResizeableColumn < 0 || _nIndexOfResizeableColumn >= _treeListView.Columns.Count)
            {
                throw new ArgumentOutOfRangeException($"Argument is out of range. ['{nameof(_nIndexOfResizeableColumn)}' must be valid]");
            }
            if (_treeListView.ScrollViewer == null)
            {
                return;
            }

            double dCutoff = _treeListView.Padding.Left + _treeListView.Padding.Right;
            double dCutoffScroll = _treeListView.ScrollViewer.Padding.Left + _treeListView.ScrollViewer.Padding.Right;

            // For example, ActualWidth 500 with padding 5 + 5 and scroll viewer padding 0 leaves
            // 490 before the scrollbar and the other columns are subtracted.
            double dAvailable = _treeListView.ActualWidth - dCutoff - dCutoffScroll;

            if (IsVerticalScrollBarVisible(_treeListView))
            {
                double dWidth = GetVerticalScrollBarWidth(_treeListView.ScrollViewer);
                // Continuing the example, a 17 wide scrollbar leaves 473; other columns of 100 and
                // 150 then leave 223 for the resizable column.
                dAvailable -= dWidth;
            }

            // ignore the column to resize
            int nIndexOfColumnToResize = _nIndexOfResizeableColumn;
            for (int i = 0; i < _treeListView.Columns.Count; i++)
            {
                if (i != nIndexOfColumnToResize)
                {
                    GridViewColumn column = _treeListView.Columns[i];

                    dAvailable -= column.ActualWidth;

                    // Once the remainder drops below MinWidth it is clamped to MinWidth and the
                    // remaining columns are not subtracted.
                    if (dAvailable < _treeListView.MinWidth)
                    {
                        dAvailable = _treeListView.MinWidth;
                        break;
                    }
                }
            }

            _treeListView.Columns[nIndexOfColumnToResize].Width = dAvailable;
        }

        /// <summary>
        /// Refreshes the width of the listed columns.
        /// </summary>
        public void RefreshColumnsWidth()
        {
            foreach (GridViewColumn column in this.Columns)
            {
                // Only auto-sized columns are touched. Pinning the width to ActualWidth and then
                // restoring NaN makes WPF measure the column again; the order of these two
                // assignments matters.
                if (double.IsNaN(column.Width))
                {
                    column.Width = column.ActualWidth;
                    column.Width = double.NaN;
                }
            }
        }

        /// <summary>
        /// Optimize the View so that HeaderContent fill the width better...
        /// https://stackoverflow.com/questions/28727015/wpf-listview-gridviewcolumn-width-does-not-match-the-column-header-width
        /// </summary>
        private static void OptimizeViewColumnsWidthsForETS6(TreeListView _treeListView, int _nIndexOfResizeableColumn = 0)
        {
            int nIndexOfColumnToResize = _nIndexOfResizeableColumn;
            // The resizable column is skipped, so its header gets no trailing space.
            for (int i = 0; i < _treeListView.Columns.Count; i++)
            {
                if (i != nIndexOfColumnToResize)
                {
                    GridViewColumn gridViewColumn = _treeListView.Columns[i];
                    if(gridViewColumn.Header is GridViewColumnHeader gridViewColumnHeader)
                    {
                        // Only string header content on a GridViewColumnHeader is padded; other
                        // header kinds are left as they are.
                        if(gridViewColumnHeader.Content is string sContent)
                        {
                            // The EndsWith check keeps repeated calls from adding another space
                            // each time.
                            if(sContent.EndsWith(sSPACE) == false)
                            {
                                sContent += sSPACE;
                                gridViewColumnHeader.Content = sContent;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the width of the vertcial scrollbar
        /// </summary>
        /// <param name="_scrollViewer"></param>
        /// <returns></returns>
        private static double GetVerticalScrollBarWidth(ScrollViewer _scrollViewer)
        {
            double dWidth = SystemParameters.VerticalScrollBarWidth;
            // This falls back to the system scrollbar width when the template has no
            // "PART_VerticalScrollBar".
            ScrollBar scrollBar = _scrollViewer.Template.FindName("PART_VerticalScrollBar", _scrollViewer) as ScrollBar;
            if (scrollBar != null)
            {
                dWidth = scrollBar.ActualWidth;
            }
            return dWidth;
        }

        /// <summary>
        /// Gets the bool value indicating if horizontal scroll bar visible.
        /// </summary>
        /// <param name="_treeListView"></param>
        /// <returns></returns>
        private static bool IsHorizontalScrollBarVisible(TreeListView _treeListView)
        {
            return _treeListView.ScrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible;
        }

        /// <summary>
        /// Gets the bool value indicating if vertical scroll bar visible.
        /// </summary>
        /// <param name="_treeListView"></param>
        /// <returns></returns>
        private static bool IsVerticalScrollBarVisible(TreeListView _treeListView)
        {
            return _treeListView.ScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible;
        }
    }
}
