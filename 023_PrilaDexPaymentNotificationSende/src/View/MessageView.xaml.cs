/*
 * Displays a MessageVM's notification in an embedded browser: the view model becomes the data
 * context, and its property change events drive the rendering.
 */
using PrilaDex.PaymentNotificationSender.ViewModel;
using System.ComponentModel;
using System.Windows.Controls;

namespace PrilaDex.PaymentNotificationSender.View
{
    /// <summary>
    /// Interaction logic for MessageView.xaml
    /// </summary>
    public partial class MessageView : UserControl
    {
        public MessageVM VM;

        public MessageView(MessageVM VM)
        {
            InitializeComponent();
            this.VM = VM;
            this.DataContext = VM;
            VM.PropertyChanged += VM_PropertyChanged;
        }

        private void VM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a non-null Notification is rendered, so setting it to null leaves the
            // previously shown page in place.
            if(e.PropertyName == "Notification" && VM.Notification != null)
            {
                WebBrowser.NavigateToString(VM.Notification?.Content);
            }
        }
    }
}
