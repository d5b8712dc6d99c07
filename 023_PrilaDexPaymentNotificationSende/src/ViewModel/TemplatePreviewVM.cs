/*
 * Backs a template preview dialog that holds the NotificationProfile being previewed. CloseCommand
 * sets DialogResult to true, and both properties raise change notifications only when their value
 * actually changes.
 */
using DevExpress.Mvvm;
using PrilaDex.Common.Interfaces;
using PrilaDex.PaymentNotificationSender.Interfaces;
using PrilaDex.PaymentNotificationSender.Model;

namespace PrilaDex.PaymentNotificationSender.ViewModel
{
    public class TemplatePreviewVM : BasePropertyChanged
    {
        public IShowMessage showMessage;
        public IPaymentNotificationService paymentNotificationService;

        bool? dialogResult;
		public bool? DialogResult
		{
			get => dialogResult;
			set
			{
				if (dialogResult != value)
				{
					dialogResult = value;
					OnPropertyChanged(nameof(DialogResult));
				}
			}
		}

		NotificationProfile notificationProfile;
		public NotificationProfile NotificationProfile
		{
			get => notificationProfile;
			set
			{
				if (notificationProfile != value)
				{
					notificationProfile = value;
					OnPropertyChanged(nameof(NotificationProfile));
				}
			}
		}

		public DelegateCommand CloseCommand { get; set; }

		public TemplatePreviewVM(IShowMessage showMessage, IPaymentNotificationService paymentNotificationService)
		{
			this.showMessage = showMessage;
			this.paymentNotificationService = paymentNotificationService;
            
            // Closing always reports true; no code path here sets false.
            CloseCommand = new DelegateCommand(() =>
			{
				DialogResult = true;
			});
        }

    }
}
