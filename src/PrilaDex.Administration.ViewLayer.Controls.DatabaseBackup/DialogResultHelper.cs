/*
 * The handler is added once per view and stays on the model. It reads DialogResult by reflection,
 * so any model with that property works.
 */
using System.ComponentModel;
using System.Windows;

namespace PrilaDex.Administration.ViewLayer.Controls.DatabaseBackup
{
    /// <summary>
    /// Closes the window that hosts a view when its view model sets DialogResult (true/false),
    /// handing the result to the window.
    /// </summary>
    internal static class DialogResultHelper
    {
        public static void CloseOnDialogResult(FrameworkElement view, INotifyPropertyChanged viewModel)
        {
            if (viewModel == null)
            {
                return;
            }

            viewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName != "DialogResult")
                {
                    return;
                }

                // A sender with no public DialogResult property throws here.
                var result = (bool?)s.GetType().GetProperty("DialogResult").GetValue(s, null);
                var window = Window.GetWindow(view);
                // A null result, or a view that is not yet in a window, leaves the window open.
                if (result == null || window == null)
                {
                    return;
                }

                // While a modal loop runs on this thread, setting DialogResult closes the window
                // and hands the value to ShowDialog. Otherwise the window is only closed.
                if (System.Windows.Interop.ComponentDispatcher.IsThreadModal)
                {
                    window.DialogResult = result;
                }
                else
                {
                    window.Close();
                }
            };
        }
    }
}
