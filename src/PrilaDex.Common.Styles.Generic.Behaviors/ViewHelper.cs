using System;
using System.Windows;

namespace PrilaDex.Common.Styles.Generic.Behaviors
{
    /// <summary>
    /// What the shell knows of a view it shows (its title, its type and the parameters it was opened
    /// with, kept as attached properties), and the operations on the window that shows a view on
    /// its own: bring it forward, put it behind its owner, minimize it, close it.
    /// </summary>
    public static class ViewHelper
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.RegisterAttached("Title", typeof(string), typeof(ViewHelper));

        public static readonly DependencyProperty ViewTypeProperty =
            DependencyProperty.RegisterAttached("ViewType", typeof(string), typeof(ViewHelper));

        public static readonly DependencyProperty OpenViewParametersProperty =
            DependencyProperty.RegisterAttached("OpenViewParameters", typeof(object), typeof(ViewHelper));

        public static string GetTitle(DependencyObject view) => (string)view.GetValue(TitleProperty);

        public static void SetTitle(DependencyObject view, string title) => view.SetValue(TitleProperty, title);

        /// <summary>The kind of the view; the frame of a view of a kind already shown is reused.</summary>
        public static string GetViewType(DependencyObject view) => (string)view.GetValue(ViewTypeProperty);

        public static void SetViewType(DependencyObject view, string viewType) => view.SetValue(ViewTypeProperty, viewType);

        /// <summary>The parameters the view was opened with (OpenViewParams).</summary>
        public static object GetOpenViewParameters(DependencyObject view) => view.GetValue(OpenViewParametersProperty);

        public static void SetOpenViewParameters(DependencyObject view, object parameters) => view.SetValue(OpenViewParametersProperty, parameters);

        /// <summary>Drops what the shell keeps on the view.</summary>
        public static void ClearAll(DependencyObject view)
        {
            view.ClearValue(TitleProperty);
            view.ClearValue(ViewTypeProperty);
            view.ClearValue(OpenViewParametersProperty);
        }

        public static void ActivateView(DependencyObject view)
        {
            var window = OwnWindow(view);
            if (window != null)
            {
                if (window.WindowState == WindowState.Minimized)
                {
                    window.WindowState = WindowState.Normal;
                }

                window.Activate();
            }
        }

        /// <summary>Puts the view's window behind the window it belongs to.</summary>
        public static void BuryView(DependencyObject view)
        {
            var window = OwnWindow(view);
            var front = window?.Owner ?? System.Windows.Application.Current?.MainWindow;
            if (window != null && front != null && front != window)
            {
                front.Activate();
            }
        }

        public static void MinimizeView(DependencyObject view)
        {
            var window = OwnWindow(view);
            if (window != null)
            {
                window.WindowState = WindowState.Minimized;
            }
        }

        /// <summary>Closes the view's window; a dialog closes with <paramref name="result"/> as its result.</summary>
        public static void CloseView(DependencyObject view, bool result)
        {
            var window = OwnWindow(view);
            if (window == null)
            {
                return;
            }

            try
            {
                window.DialogResult = result;
            }
            catch (InvalidOperationException)
            {
                // Not shown as a dialog: it has no result to give.
                window.Close();
            }
        }

        /// <summary>The window that shows the view on its own (not the main window that hosts the others).</summary>
        private static Window OwnWindow(DependencyObject view)
        {
            var window = view as Window ?? Window.GetWindow(view);
            return window != null && window != System.Windows.Application.Current?.MainWindow ? window : null;
        }
    }
}
