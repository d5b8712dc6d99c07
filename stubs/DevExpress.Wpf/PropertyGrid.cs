// Stand-in for DevExpress.Xpf.PropertyGrid: a control that shows the properties of its SelectedObject.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.PropertyGrid
{
    public class PropertyGridControl : Control
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register(nameof(SelectedObject), typeof(object), typeof(PropertyGridControl));
        public object SelectedObject { get => GetValue(SelectedObjectProperty); set => SetValue(SelectedObjectProperty, value); }

        private readonly System.Collections.Generic.HashSet<string> expanded = new System.Collections.Generic.HashSet<string>();

        /// <summary>The category or property paths shown expanded.</summary>
        public System.Collections.Generic.IReadOnlyCollection<string> ExpandedPaths => expanded;

        public void Expand(string path) => expanded.Add(path);
        public void Collapse(string path) => expanded.Remove(path);
    }
}
