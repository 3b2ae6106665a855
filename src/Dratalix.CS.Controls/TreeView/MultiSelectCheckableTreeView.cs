/*
 * Keeps selection on the items themselves through IsItemSelected rather than in the tree view.
 * SelectedTreeViewItems walks the whole item tree on each read and gathers the selected items
 * depth-first. Select and Deselect change item flags through SetItemSelected, which raises
 * SelectedItemChanged once per changed item. They then raise SelectionChanged once, unless the
 * caller suppresses it. MultiSelectCheckableTreeViewItem calls these methods from its mouse
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Dratalix.CS.Controls
{
    //! Tree view whose items (MultiSelectCheckableTreeViewItem) can be selected several at a time.
    public class MultiSelectCheckableTreeView : TreeView
    {
        //! Fired for each item whose selection changed (OldValue: deselected item, NewValue: selected item).
        public new event EventHandler<RoutedPropertyChangedEventArgs<object>> SelectedItemChanged;

        //! Fired once a Select/Deselect is done (NewValue: the item selected or deselected).
        public event EventHandler<RoutedPropertyChangedEventArgs<object>> SelectionChanged;

        /// <summary>
        /// A new list is built on every read, so a caller can change the selection while looping
        /// over it, as Select does.
        /// </summary>
        public IList<MultiSelectCheckableTreeViewItem> SelectedTreeViewItems
        {
            get
            {
                List<MultiSelectCheckableTreeViewItem> liSelected = new List<MultiSelectCheckableTreeViewItem>();
                AddSelectedItems(this, liSelected);
                return liSelected;
            }
        }

        public void Select(MultiSelectCheckableTreeViewItem _tvi, bool _fAllowMultiSelection, bool _fDontFireEventSelectionChanged)
        {
            if (_tvi == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_tvi)));
            }

            // In single selection, every other selected item is deselected first, each raising
            // SelectedItemChanged. The target item itself is skipped, so it is not switched off
            // and on again.
            if (!_fAllowMultiSelection)
            {
                foreach (MultiSelectCheckableTreeViewItem tvi in SelectedTreeViewItems)
                {
                    if (tvi != _tvi)
                    {
                        SetItemSelected(tvi, false);
                    }
                }
            }

            // An item that is already selected is not set again, so no SelectedItemChanged fires
            // for it; SelectionChanged below still fires.
            if (!_tvi.IsItemSelected)
            {
                SetItemSelected(_tvi, true);
            }

            if (!_fDontFireEventSelectionChanged)
            {
                SelectionChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<object>(null, _tvi));
            }
        }

        public void Deselect(MultiSelectCheckableTreeViewItem _tvi, bool _fDontFireEventSelectionChanged)
        {
            if (_tvi == null)
            {
                throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", nameof(_tvi)));
            }

            // Deselecting an item that is not selected changes nothing, and unlike Select it then
            // raises no SelectionChanged either.
            if (_tvi.IsItemSelected)
            {
                SetItemSelected(_tvi, false);

                if (!_fDontFireEventSelectionChanged)
                {
                    SelectionChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<object>(null, _tvi));
                }
            }
        }

        private void SetItemSelected(MultiSelectCheckableTreeViewItem _tvi, bool _fSelected)
        {
            _tvi.IsItemSelected = _fSelected;
            SelectedItemChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<object>(_fSelected ? null : _tvi, _fSelected ? _tvi : null));
        }

        private static void AddSelectedItems(ItemsControl _parent, List<MultiSelectCheckableTreeViewItem> _liSelected)
        {
            // Only entries of Items that are themselves MultiSelectCheckableTreeViewItem objects
            // are counted and descended into. Any other entries, and everything below them, are
            // skipped.
            foreach (object o in _parent.Items)
            {
                if (o is MultiSelectCheckableTreeViewItem tvi)
                {
                    if (tvi.IsItemSelected)
                    {
                        _liSelected.Add(tvi);
                    }
                    AddSelectedItems(tvi, _liSelected);
                }
            }
        }
    }
}
