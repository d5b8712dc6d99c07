using System.Windows;

namespace PrilaDex.Common.Styles.Generic.Services
{
    /// <summary>
    /// Message boxes of the <see cref="ISageMessageBoxService"/>; a derived service decides how a box is
    /// shown (owner window, title, thread) in <see cref="Show"/>.
    /// </summary>
    public class SageMessageBoxServiceBase : ISageMessageBoxService
    {
        public void ShowError(string message)
        {
            Show(message, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>The caption is the product's name given by <see cref="Show"/>; <paramref name="caption"/> heads the text.</summary>
        public void ShowWarning(string message, string caption)
        {
            Show(string.IsNullOrEmpty(caption) ? message : caption + "\n\n" + message, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        protected virtual MessageBoxResult Show(string messageBoxText, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult = MessageBoxResult.None)
        {
            return MessageBox.Show(messageBoxText, string.Empty, button, icon, defaultResult);
        }
    }
}
