// Stand-in for DevExpress.Xpf.Docking: the dock layout manager with its groups and panels, laid out as
// WPF panels (a group stacks its items in its orientation; a panel shows its content).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Docking
{
    [ContentProperty(nameof(LayoutRoot))]
    public class DockLayoutManager : ContentControl
    {
        public LayoutGroup LayoutRoot { get => Content as LayoutGroup; set => Content = value; }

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
