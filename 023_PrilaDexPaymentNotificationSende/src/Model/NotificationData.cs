using PrilaDex.PaymentNotificationSender.ViewModel;
    
namespace PrilaDex.PaymentNotificationSender.Model
{ 
    /// <summary>
    /// Wraps a Notification with the selection and error state a list view binds to. Each setter
    /// raises its change event on every assignment, even when the value is unchanged. The wrapped
    /// Notification is a plain property and raises no event when replaced.
    /// </summary>
    public class NotificationData: BasePropertyChanged
    {
        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set 
            {
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        private bool isError;
        public bool IsError
        {
            get { return isError; }
            set
            {
                isError = value;
                OnPropertyChanged("IsError");
            }
        }
        
        private string errorMsg;
        public string ErrorMsg
        {
            get { return errorMsg; }
            set
            {
                errorMsg = value;
                OnPropertyChanged("ErrorMsg");
            }
        }

        /// <summary>
        /// Replacing this reference does not notify bindings.
        /// </summary>
        public Notification Notification { get; set; }

    }
}
