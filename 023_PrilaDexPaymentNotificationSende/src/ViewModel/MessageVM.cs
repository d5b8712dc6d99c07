/*
 * Holds the notification shown in the message view and a nullable dialog result that the close
 * command sets to true.
 */
using DevExpress.Mvvm;

namespace PrilaDex.PaymentNotificationSender.ViewModel
{
    public class MessageVM : BasePropertyChanged
    {

        #region Public props

        public bool? DialogResult
        {
            get { return dialogResult; }
            set
            {
                // Notifies only on a real change, so closing again while DialogResult is already
                // true raises nothing.
                if (value != this.dialogResult)
                {
                    dialogResult = value;
                    OnPropertyChanged();
                }
            }
        }

        public Model.Notification Notification
        {
            get
            {
                return this.notification;
            }

            set
            {
                this.notification = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Fields

        private bool? dialogResult;
        private Model.Notification notification;

        #endregion

        public DelegateCommand CloseCommand { get; set; }

        public MessageVM()
        {
            CloseCommand = new DelegateCommand(() => { this.DialogResult = true; });
        }
    }
}
