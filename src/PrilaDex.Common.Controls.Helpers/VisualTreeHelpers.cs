using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>
    /// Walks the visual tree (and the logical tree where an element has no visual parent) to find
    /// a child or an ancestor of a given type, optionally by name.
    /// </summary>
    public static class VisualTreeHelpers
    {
        /// <summary>First descendant of type T (depth first); with a name, only one of that Name.</summary>
        public static T FindChild<T>(this DependencyObject parent, string childName = null) where T : DependencyObject
        {
            if (parent == null)
                return null;

            int count = (parent is Visual || parent is System.Windows.Media.Media3D.Visual3D)
                ? VisualTreeHelper.GetChildrenCount(parent) : 0;
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T typed && (string.IsNullOrEmpty(childName) || (child as FrameworkElement)?.Name == childName))
                    return typed;

                var found = FindChild<T>(child, childName);
                if (found != null)
                    return found;
            }

            if (count == 0)
            {
                foreach (var logical in LogicalTreeHelper.GetChildren(parent))
                {
                    if (!(logical is DependencyObject child))
                        continue;
                    if (child is T typed && (string.IsNullOrEmpty(childName) || (child as FrameworkElement)?.Name == childName))
                        return typed;
                    var found = FindChild<T>(child, childName);
                    if (found != null)
                        return found;
                }
            }

            return null;
        }

        /// <summary>Nearest ancestor of type T, or null.</summary>
        public static T FindAncestor<T>(DependencyObject element) where T : DependencyObject
        {
            var current = GetParent(element);
            while (current != null)
            {
                if (current is T typed)
                    return typed;
                current = GetParent(current);
            }
            return null;
        }

        /// <summary>Nearest element of type T up the tree (the element itself first when includeSelf), or null.</summary>
        public static T WalkUp<T>(this DependencyObject element, bool includeSelf) where T : DependencyObject =>
            includeSelf && element is T self ? self : FindAncestor<T>(element);

        /// <summary>Every element of type T below the element (and the element itself when includeSelf), depth first.</summary>
        public static IEnumerable<T> GetDescendants<T>(this DependencyObject element, bool includeSelf) where T : DependencyObject
        {
            var seen = new HashSet<DependencyObject>();
            var stack = new Stack<DependencyObject>();
            if (element != null) stack.Push(element);
            while (stack.Count > 0)
            {
                var current = stack.Pop();
                if (!seen.Add(current)) continue;
                if (current is T typed && (includeSelf || current != element)) yield return typed;
                var children = new List<DependencyObject>();
                if (current is Visual || current is System.Windows.Media.Media3D.Visual3D)
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(current); i++) children.Add(VisualTreeHelper.GetChild(current, i));
                children.AddRange(LogicalTreeHelper.GetChildren(current).OfType<DependencyObject>());
                for (int i = children.Count - 1; i >= 0; i--) stack.Push(children[i]);
            }
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element == null)
                return null;
            DependencyObject parent = null;
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
                parent = VisualTreeHelper.GetParent(element);
            if (parent == null)
                parent = LogicalTreeHelper.GetParent(element);
            if (parent == null && element is FrameworkElement fe)
                parent = fe.TemplatedParent;
            return parent;
        }
    }
}
