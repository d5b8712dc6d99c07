/*
 * Code-behind for a message control. On load, its parent window sizes its height to the content. A
 * close handler shuts the hosting window, and a hyperlink click opens the link's target through
 * the operating system.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace PrilaDex.Administration.ViewLayer.Controls.DatabaseBackup
{
    /// <summary>
    /// Interaction logic for BackupCloudMessage.xaml
    /// </summary>
    public partial class BackupCloudMessage : UserControl
    {
        #region Public Constructors

        public BackupCloudMessage()
        {
            this.InitializeComponent();
        }

        #endregion Public Constructors

        #region Private Methods

        /// <summary>
        /// The cast requires the control to be the window's direct content. Only the height follows
        /// the content; the width stays as set.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ((Window)this.Parent).SizeToContent = SizeToContent.Height;
        }

        private void CloseWindow(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(((Hyperlink)sender).NavigateUri.ToString()));
            // Marking the click handled stops it from bubbling further up the element tree.
            e.Handled = true;
        }

        #endregion Private Methods
    }
}
