// Stand-in for DevExpress.Xpf.Core: the themed window (a WPF Window) and the small helpers the parts use.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class DXWindow : Window
    {
        /// <summary>The names of the caption buttons in the window's template.</summary>
        public enum ButtonParts { Minimize, Maximize, Restore, Close }

        /// <summary>Shows or hides a named part of the window's template, such as a caption button.</summary>
        public void SetElementVisibility(string elementName, Visibility visibility)
        {
            ApplyTemplate();
            if (GetTemplateChild(elementName) is UIElement element) element.Visibility = visibility;
        }
    }
}

namespace DevExpress.Xpf.Core
{
    using System;
    using System.Windows.Controls;

    /// <summary>Shows a message box (the WPF one), owned by the window of the given element when there is one.</summary>
    public static class DXMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText) => Show(null, messageBoxText, string.Empty);
        public static MessageBoxResult Show(string messageBoxText, string caption) => Show(null, messageBoxText, caption);
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button) =>
            Show(null, messageBoxText, caption, button);
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) =>
            Show(null, messageBoxText, caption, button, icon);
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult) =>
            Show(null, messageBoxText, caption, button, icon, defaultResult);

        public static MessageBoxResult Show(FrameworkElement owner, string messageBoxText, string caption = "", MessageBoxButton button = MessageBoxButton.OK,
            MessageBoxImage icon = MessageBoxImage.None, MessageBoxResult defaultResult = MessageBoxResult.None)
        {
            var window = owner == null ? null : owner as Window ?? Window.GetWindow(owner);
            return window == null ? MessageBox.Show(messageBoxText, caption, button, icon, defaultResult)
                : MessageBox.Show(window, messageBoxText, caption, button, icon, defaultResult);
        }
    }

    /// <summary>A floating panel (a WPF popup) that shows its content while open.</summary>
    public class FloatingContainer : ContentControl
    {
        private readonly System.Windows.Controls.Primitives.Popup popup = new System.Windows.Controls.Primitives.Popup { StaysOpen = true };

        public FloatingContainer() { popup.Child = this; popup.Closed += (s, e) => Hidden?.Invoke(this, EventArgs.Empty); }

        public bool IsOpen { get => popup.IsOpen; set => popup.IsOpen = value; }

        public event EventHandler Hidden;

        public void Close() => IsOpen = false;
    }

    public class DXTabItem : TabItem
    {
    }

    /// <summary>Counts nested Lock calls; IsLocked while any is open.</summary>
    public class Locker
    {
        private int count;
        public bool IsLocked => count > 0;
        public void Lock() => count++;
        public void Unlock() => count--;
        public static implicit operator bool(Locker locker) => locker.IsLocked;

        public void DoLockedAction(Action action)
        {
            Lock();
            try { action(); }
            finally { Unlock(); }
        }

        public void DoLockedActionIfNotLocked(Action action)
        {
            if (!IsLocked) DoLockedAction(action);
        }

        public void DoIfNotLocked(Action action)
        {
            if (!IsLocked) action();
        }
    }
}

namespace DevExpress.Xpf.Core.Serialization
{
    using System.Windows;

    public class AllowPropertyEventArgs : RoutedEventArgs
    {
        public AllowPropertyEventArgs(RoutedEvent routedEvent, object source, string propertyName, DependencyProperty dependencyProperty) : base(routedEvent, source)
        {
            PropertyName = propertyName;
            DependencyProperty = dependencyProperty;
            Allow = true;
        }

        public string PropertyName { get; }
        public DependencyProperty DependencyProperty { get; }
        public bool Allow { get; set; }
    }

    public delegate void AllowPropertyEventHandler(object sender, AllowPropertyEventArgs e);

    public static class DXSerializer
    {
        /// <summary>Raised on an element for each property that layout saving is about to store.</summary>
        public static readonly RoutedEvent AllowPropertyEvent = EventManager.RegisterRoutedEvent("AllowProperty", RoutingStrategy.Direct,
            typeof(AllowPropertyEventHandler), typeof(DXSerializer));
    }
}

namespace DevExpress.Xpf.Core.Native
{
    /// <summary>Images embedded in the core assembly.</summary>
    public static class ImageHelper
    {
        /// <summary>The image of the core assembly's resource whose name ends with the path (folders as dots); null when the assembly holds none.</summary>
        public static System.Windows.Media.ImageSource CreateImageFromCoreEmbeddedResource(string path)
        {
            var assembly = typeof(ImageHelper).Assembly;
            var name = System.Linq.Enumerable.FirstOrDefault(assembly.GetManifestResourceNames(), n => n.EndsWith(path, System.StringComparison.OrdinalIgnoreCase));
            if (name == null) return null;
            using (var stream = assembly.GetManifestResourceStream(name))
                return System.Windows.Media.Imaging.BitmapFrame.Create(stream, System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.OnLoad);
        }
    }
}
