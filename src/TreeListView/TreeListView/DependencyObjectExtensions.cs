/*
 * Lazily walks a WPF visual tree through VisualTreeHelper: GetChildren yields a node's direct
 * children in index order, and GetDescendants recurses depth-first, yielding each child before its
 * subtree.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Dratalix.CS.Controls
{
    internal static class DependencyObjectExtensions
    {
        public static IEnumerable<DependencyObject> GetChildren(this DependencyObject _parent)
        {
            // The child count is read once, before the loop starts.
            var nCount = VisualTreeHelper.GetChildrenCount(_parent);
            for (int nIndex = 0; nIndex < nCount; nIndex++)
            {
                yield return VisualTreeHelper.GetChild(_parent, nIndex);
            } 
        }

        public static IEnumerable<DependencyObject> GetDescendants(this DependencyObject _obj)
        {
            foreach (var child in _obj.GetChildren())
            {
                yield return child;

                // Recursion depth grows with the tree's depth.
                foreach (var descendant in GetDescendants(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
