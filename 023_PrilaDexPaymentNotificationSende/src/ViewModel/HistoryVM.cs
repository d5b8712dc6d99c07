/*
 * Backs the history screen of sent payment notifications. The constructor reads the notification
 * configuration once and sets a default range of one day. LoadHistoryRecordsAsync then asks the
 * payment notification service for the history of every configured profile within StartDate and
 * EndDate for the logged-in user. It gathers the rows on a background task and only then publishes
 * them to the bound collection. ShowCommand opens the selected notification in a message view,
 * decoding its stored Base64 content on first use. ShowDocumentCommand opens the sales or purchase
 * document that a row refers to.
 */
using DevExpress.Mvvm;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Styles.Generic.Behaviors;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.PaymentNotificationSender.Common;
using PrilaDex.PaymentNotificationSender.Interfaces;
using PrilaDex.PaymentNotificationSender.Model;
using PrilaDex.PaymentNotificationSender.View;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;
using Unity;

namespace PrilaDex.PaymentNotificationSender.ViewModel
{
    public class HistoryVM : BasePropertyChanged
    {
        public DelegateCommand ShowCommand { get; set; }
        public DelegateCommand<object> ShowDocumentCommand { get; set; }

        #region Fields

        private string reportTitle;
        private string waitIndicatorText;
        private bool showLoadingPanel;
        /// <summary>
        /// Bound to the grid's current row; ShowMessage reads it and may fill in its Content in
        /// place.
        /// </summary>
        private Notification selectedNotification;
        private DateTime startDate;
        private DateTime endDate;

        public ICommonLayoutSettingsService commonLayoutSettingsService;
        public ILoginService loginService;
        public IShowMessage showMessageService;

        private IUnityContainer container;
        private IShellNavigator shellNavigator;
        private IHmfNavigator hmfNavigator;
        private IPaymentNotificationService paymentNotificationService;
        /// <summary>
        /// Read only in the constructor, and its profile list decides which profiles
        /// LoadHistoryRecordsAsync queries, so profiles added later are queried only by a newly
        /// built instance.
        /// </summary>
        private NotificationConfig NotificationConfig;

        #endregion




        #region Public props


        public string ReportTitle
        {
            get
            {
                return this.reportTitle;
            }

            set
            {
                this.reportTitle = value;
                OnPropertyChanged();
            }
        }

        public string WaitIndicatorText
        {
            get
            {
                return this.waitIndicatorText;
            }
            set
            {
                this.waitIndicatorText = value;
                OnPropertyChanged();
            }
        }

        public bool ShowLoadingPanel
        {
            get
            {
                return this.showLoadingPanel;
            }

            set
            {
                this.showLoadingPanel = value;
                OnPropertyChanged();
            }
        }

        public Notification SelectedNotification
        {
            get
            {
                return this.selectedNotification;
            }

            set
            {
                this.selectedNotification = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<Notification> Notifications { get; set; }

        public DateTime StartDate
        {
            get
            {
                return this.startDate;
            }
            set
            {
                // Raises change notification only when the date actually differs, so rebinding the
                // same value does not notify again.
                if (value != this.startDate)
                {
                    this.startDate = value;
                    OnPropertyChanged();
                }
            }
        }
        public DateTime EndDate
        {
            get
            {
                return this.endDate;
            }
            set
            {
                if (value != this.endDate)
                {
                    this.endDate = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion


        public HistoryVM(
            IUnityContainer container,
            IShellNavigator shellNavigator,
            IShowMessage showMessage,
            ICommonLayoutSettingsService commonLayoutSettingsService,
            ILoginService loginService,
            IHmfNavigator hmfNavigator,
            IPaymentNotificationService paymentNotificationService
            )
        {
            this.container = container;
            this.shellNavigator = shellNavigator;
            this.showMessageService = showMessage;
            this.commonLayoutSettingsService = commonLayoutSettingsService;
            this.loginService = loginService;
            this.hmfNavigator = hmfNavigator;
            this.paymentNotificationService = paymentNotificationService;

            Notifications = new ObservableCollection<Notification>();

            WaitIndicatorText = "Trwa ładowanie danych...";
            ReportTitle = Consts.HISTORY_TITLE;
            NotificationConfig = paymentNotificationService.GetNotificationConfig();

            ShowCommand = new DelegateCommand(ShowMessage);
            ShowDocumentCommand = new DelegateCommand<object>(ShowDocument);

            // Today is midnight, so one second earlier is 23:59:59 of the previous day, and
            // EndDate is 23:59:59 of today; the range covers the whole current day plus the second
            // before it.
            StartDate = DateTime.Today.AddSeconds(-1);
            EndDate = DateTime.Today.AddDays(1).AddSeconds(-1);

        }

        /// <summary>
        /// Clears the grid first, so it stays empty while loading; rows appear only after every
        /// profile has been queried or a failure has ended the loop.
        /// </summary>
        public async Task LoadHistoryRecordsAsync()
        {
            Notifications.Clear();
            // Filled inside the background task and copied into Notifications only after the
            // await, so the bound collection is changed on the calling context, not on the worker.
            List<Notification> data = new List<Notification>();
            ShowLoadingPanel = true;

            try
            {
                await Task.Run(() =>
                {
                    foreach (NotificationProfile np in this.NotificationConfig.NotificationProfiles)
                    {
                        // One service call per profile, in config order, each filtered by the date
                        // range and the logged-in user's Id; StartDate and EndDate are read at
                        // each call, so a change during loading affects later profiles.
                        data.AddRange(paymentNotificationService.GetNotificationHistory(np, StartDate, EndDate, this.loginService.CurrentUser.Id));
                    }
                });
            }
            catch (Exception ex)
            {
                // The awaited task rethrows here; the text is cut to its first 500 characters, so
                // a 1,200-character trace shows only characters 0 to 499.
                string msg = ex.ToString();
                int len = 500;
                msg = (msg.Length > len) ? msg.Substring(0, len) : msg;
                showMessageService.ShowError(string.Format("Błąd przy pobieraniu danych:\n{0}", msg));
            }


            // Runs after a failure too: if the third profile's query throws, the rows already
            // gathered from the first two are still shown.
            foreach (Notification item in data)
            {
                this.Notifications.Add(item);
            }
            ShowLoadingPanel = false;
        }

        /// <summary>
        /// Starts a load without awaiting it, so this returns while the load is still running.
        /// </summary>
        public void RefreshData()
        {
            LoadHistoryRecordsAsync();
        }

        public void ShowMessage()
        {
            // Warns and stops when no row is selected.
            if (this.SelectedNotification == null)
            {
                this.showMessageService.ShowWarning("Wybierz wiadomość do pokazania");
                return;
            }

            MessageView msgControl = container.Resolve<MessageView>();
            // ContentEnc holds Base64 of UTF-8 text; the decoded text is stored back into Content,
            // so later openings of the same notification skip decoding.
            if (string.IsNullOrEmpty(SelectedNotification.Content))
            {
                SelectedNotification.Content = Encoding.UTF8.GetString(Convert.FromBase64String(SelectedNotification.ContentEnc));
            }

            // The view model gets the notification before the view is handed to the shell.
            msgControl.VM.Notification = SelectedNotification;
            this.shellNavigator.ShowView(() => msgControl);
            ViewHelper.SetTitle(msgControl, "Treść wiadomości");
        }

        private void ShowDocument(object o)
        {
            // The command parameter is expected to be a Notification row; a null parameter does
            // nothing.
            if (o != null)
            {
                Notification n = o as Notification;
                // Only the exact code "S" opens a sales document; any other value, null included,
                // opens a purchase document.
                if (n.DocumentType == "S")
                {
                    hmfNavigator.OpenSalesDocument(n.DocumentId, false);
                }
                else
                {
                    hmfNavigator.OpenPurchaseDocument(n.DocumentId, false);
                }
            }
        }
    }
}
