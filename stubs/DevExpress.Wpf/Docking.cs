// Stand-in for DevExpress.Xpf.Docking: the dock layout manager with its groups and panels, laid out as
// WPF panels (a group stacks its items in its orientation; a panel shows its content).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Docking
{
    [ContentProperty(nameof(LayoutRoot))]
    public class DockLayoutManager : ContentControl
    {
        public DockLayoutManager() { DockController = new DockController(this); }

        public LayoutGroup LayoutRoot { get => Content as LayoutGroup; set => Content = value; }
        public DockController DockController { get; }

        /// <summary>Every layout item under the root, depth first.</summary>
        public IEnumerable<BaseLayoutItem> GetItems()
        {
            var stack = new Stack<BaseLayoutItem>();
            if (LayoutRoot != null) stack.Push(LayoutRoot);
            while (stack.Count > 0)
            {
                var item = stack.Pop();
                yield return item;
                if (item is LayoutGroup g)
                    foreach (var child in g.Items.OfType<BaseLayoutItem>().Reverse()) stack.Push(child);
            }
        }

        /// <summary>Writes the visibility and size of the named layout items as XML.</summary>
        public void SaveLayoutToStream(Stream stream) =>
            new XElement("DockLayout", GetItems().Where(i => !string.IsNullOrEmpty(i.Name)).Select(i => new XElement("Item",
                new XAttribute("Name", i.Name), new XAttribute("Visibility", i.Visibility), new XAttribute("Width", i.Width), new XAttribute("Height", i.Height)))).Save(stream);

        public void RestoreLayoutFromStream(Stream stream)
        {
            var items = GetItems().Where(i => !string.IsNullOrEmpty(i.Name)).ToDictionary(i => i.Name);
            foreach (var e in XElement.Load(stream).Elements("Item"))
                if (items.TryGetValue((string)e.Attribute("Name"), out var item))
                {
                    item.Visibility = (Visibility)Enum.Parse(typeof(Visibility), (string)e.Attribute("Visibility"));
                    item.Width = (double)e.Attribute("Width");
                    item.Height = (double)e.Attribute("Height");
                }
        }

        internal void RaiseDockOperationCompleted(Base.DockOperation operation, BaseLayoutItem item) =>
            DockOperationCompleted?.Invoke(this, new Base.DockOperationCompletedEventArgs(operation, item));

        public event EventHandler<Base.DockOperationCompletedEventArgs> DockOperationCompleted;
    }

    public class BaseLayoutItem : ContentControl
    {
        public bool ShowCaption { get; set; } = true;
        public object Caption { get; set; }
    }

    public class LayoutPanel : BaseLayoutItem
    {
        public bool AllowClose { get; set; } = true;
        public bool AllowHide { get; set; } = true;
        public bool AllowFloat { get; set; } = true;
    }

    [ContentProperty(nameof(Items))]
    public class LayoutGroup : BaseLayoutItem
    {
        private readonly StackPanel panel = new StackPanel();

        public LayoutGroup() { Content = panel; }

        public Orientation Orientation { get => panel.Orientation; set => panel.Orientation = value; }
        public UIElementCollection Items => panel.Children;
    }
}

namespace DevExpress.Xpf.Docking
{
    /// <summary>Docks layout items: moves an item out of an auto-hide group into the root group.</summary>
    public class DockController
    {
        private readonly DockLayoutManager manager;

        public DockController(DockLayoutManager manager) { this.manager = manager; }

        public bool Dock(BaseLayoutItem item)
        {
            if (item == null || manager.LayoutRoot == null) return false;
            var parent = manager.GetItems().OfType<LayoutGroup>().FirstOrDefault(g => g.Items.Contains(item));
            if (parent == manager.LayoutRoot) return false;
            parent?.Items.Remove(item);
            manager.LayoutRoot.Items.Add(item);
            item.Visibility = Visibility.Visible;
            manager.RaiseDockOperationCompleted(Base.DockOperation.Dock, item);
            return true;
        }
    }

    public class AutoHideGroup : LayoutGroup
    {
    }

    /// <summary>Chooses, for an item added to the manager, the name of the layout group that takes it.</summary>
    public interface ILayoutAdapter
    {
        string Resolve(DockLayoutManager owner, object item);
    }
}

namespace DevExpress.Xpf.Docking.Base
{
    public enum DockOperation { Dock, Float, Close, Hide, Restore, Move, Reorder }

    public class DockOperationCompletedEventArgs : EventArgs
    {
        public DockOperationCompletedEventArgs(DockOperation operation, Docking.BaseLayoutItem item) { DockOperation = operation; Item = item; }
        public DockOperation DockOperation { get; }
        public Docking.BaseLayoutItem Item { get; }
    }
}
