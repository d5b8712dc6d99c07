using System.Windows;

namespace PrilaDex.Company.ViewLayer.Helpers
{
    /// <summary>
    /// Extension methods for reaching the Window that hosts an element, walking up logical parents.
    /// </summary>
    public static class WindowHelper
    {
        /// <summary>
        /// Pobiera Window, do którego należy przekazany element
        /// </summary>
        /// <param name="control">Element należący do limitu okna</param>
        public static Window FindParentWindow(this FrameworkElement control)
        {
            var element = control;
            // Follows only the logical Parent chain and skips the control itself. An element whose
            // parent is null or not a FrameworkElement ends the walk with null.
            while ((element = element.Parent as FrameworkElement) != null)
            {
                if (element is Window)
                {
                    return (Window)element;
                }
            }
            return null;
        }

        /// <summary>
        /// Zamyka okno, w którym znajduje się przekazany element
        /// </summary>
        /// <param name="control">Element należący do limitu okna</param>
        /// <param name="dialogResult">Wartość przesypany do okna w razie wywołania metody ShowDialog</param>
        public static void CloseParentWindow(this FrameworkElement control, bool dialogResult = true)
        {
            // The direct parent is checked first because FindParentWindow starts at the parent
            // too.
            var window = control.Parent as Window ?? control.FindParentWindow();
            if (window != null)
            {
                // Setting DialogResult closes the window and throws if it was not opened with
                // ShowDialog.
                window.DialogResult = dialogResult;
                window.Close();
            }
        }
    }
}
