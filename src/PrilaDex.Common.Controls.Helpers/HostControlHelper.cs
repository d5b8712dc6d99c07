using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PrilaDex.Common.Styles.Generic.Behaviors;

namespace PrilaDex.Common.Controls.Helpers
{
    /// <summary>
    /// Finds the control that hosts a view (the nearest one up the tree the shell opened with
    /// parameters, see ViewHelper.OpenViewParameters) and makes the host's window the owner of
    /// windows the view opens.
    /// </summary>
    public static class HostControlHelper
    {
        public static Control GetHostControl(DependencyObject element)
        {
            for (DependencyObject current = element; current != null; current = Parent(current))
            {
                if (current is Control control && ViewHelper.GetOpenViewParameters(control) != null)
                    return control;
            }
            return null;
        }

        public static void SetOwner(DependencyObject element, Window window)
        {
            if (window == null)
                return;
            Window owner = (element != null ? Window.GetWindow(element) : null) ?? System.Windows.Application.Current?.MainWindow;
            if (owner != null && owner != window && owner.IsLoaded)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
        }

        private static DependencyObject Parent(DependencyObject current)
        {
            if (current is Visual || current is System.Windows.Media.Media3D.Visual3D)
                return VisualTreeHelper.GetParent(current) ?? LogicalTreeHelper.GetParent(current);
            return LogicalTreeHelper.GetParent(current);
        }
    }
}
