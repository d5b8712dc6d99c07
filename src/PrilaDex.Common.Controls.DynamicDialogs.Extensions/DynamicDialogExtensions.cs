using PrilaDex.Common.Interfaces.DynamicDialogs;

namespace PrilaDex.Common.Controls.DynamicDialogs.Extensions
{
    /// <summary>Shows a dynamic dialog and hands back the answer in its own type.</summary>
    public static class DynamicDialogExtensions
    {
        /// <summary>Shows the dialog, disposes it after closing, and gives the button pressed (default when closed without one).</summary>
        public static T ShowDialog<T>(this IDynamicDialog<T> dialog)
        {
            object answer = dialog.ShowDialog(true);
            return answer is T typed ? typed : default(T);
        }
    }
}
