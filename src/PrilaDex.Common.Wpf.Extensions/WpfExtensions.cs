using System;
using System.Windows;
using System.Windows.Media;
using PrilaDex.Common.Wpf.Helpers;

namespace PrilaDex.Common.Wpf.Extensions
{
    /// <summary>Extensions of WPF elements and of the objects views keep.</summary>
    public static class WpfExtensions
    {
        /// <summary>The nearest element of type T above the element (visual tree, else logical tree); null when there is none.</summary>
        public static T FindParent<T>(this DependencyObject element) where T : class
        {
            var current = element == null ? null : GetParent(element);
            while (current != null)
            {
                if (current is T found)
                {
                    return found;
                }

                current = GetParent(current);
            }

            return null;
        }

        /// <summary>
        /// Places the window in the middle of the screen rectangle given in device pixels (a native
        /// owner window's place and size).
        /// </summary>
        public static void Center(this Window window, System.Drawing.Point location, System.Drawing.Size size)
        {
            double scaleX, scaleY;
            var source = PresentationSource.FromVisual(window);
            if (source?.CompositionTarget != null)
            {
                var toDevice = source.CompositionTarget.TransformToDevice;
                scaleX = toDevice.M11;
                scaleY = toDevice.M22;
            }
            else
            {
                scaleX = scaleY = WindowHelper.GetSystemScaleDpi();
            }

            double width = Extent(window.ActualWidth, window.Width);
            double height = Extent(window.ActualHeight, window.Height);

            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = location.X / scaleX + (size.Width / scaleX - width) / 2;
            window.Top = location.Y / scaleY + (size.Height / scaleY - height) / 2;
        }

        /// <summary>Disposes the lazy value if it has been created.</summary>
        public static void TryDispose<T>(this Lazy<T> lazy) where T : IDisposable
        {
            if (lazy != null && lazy.IsValueCreated)
            {
                lazy.Value?.Dispose();
            }
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                return VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);
            }

            return LogicalTreeHelper.GetParent(element);
        }

        private static double Extent(double actual, double set)
        {
            if (actual > 0)
            {
                return actual;
            }

            return double.IsNaN(set) ? 0 : set;
        }
    }
}
