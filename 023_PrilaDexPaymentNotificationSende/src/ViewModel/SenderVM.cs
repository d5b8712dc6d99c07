/*
 * Builds the list of payment notifications for the current user, lets the user choose which to
 * send, and sends them by email. LoadNotificationRecordsAsync reads settlements and
 * sent-notification info, builds one NotificationData per notification from each active profile,
 * and marks items that lack an email address or a required PDF as errors. SendNotificationsAsync
 * then generates, sends and saves each chosen item on a background thread, removes the sent ones
 * from both lists, and reloads only when no errors remain. The notification config and register
 * bank accounts are read once in the constructor and reused by every later load, preview and send.
 */
using DevExpress.Mvvm;
using PrilaDex.Common.Controls.PopupWindow;
using PrilaDex.Common.Interfaces;
using PrilaDex.PaymentNotificationSender.Common;
using PrilaDex.PaymentNotificationSender.Model;
using PrilaDex.PaymentNotificationSender.View;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PrilaDex.App.Interfaces;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.PaymentNotificationSender.Interfaces;
using System.Data;
using PrilaDex.Common.Metadata.API.Services;
using Symfonia.PL.Vindication.ApplicationLayer.Interfaces;
using System.Windows.Forms;
using Symfonia.Common.Clasifications;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using Unity;
using PrilaDex.Common.Styles.Generic.Behaviors;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using PrilaDex.Common.Business.Interfaces.ChargingInterest;
using MessageResult = PrilaDex.Common.Interfaces.MessageResult;

namespace PrilaDex.PaymentNotificationSender.ViewModel
{
    public class SenderVM : BasePropertyChanged
    {
        string waitIndicatorText;
        /// <summary>
        /// Text shown by the busy indicator; SendNotificationsAsync swaps it for the duration of a
        /// send and then restores it.
        /// </summary>
        public string WaitIndicatorText
        {

            get => waitIndicatorText;
            set
            {
                waitIndicatorText = value;
                OnPropertyChanged(nameof(WaitIndicatorText));
            }
        }

        private bool showLoadingPanel;
        public bool ShowLoadingPanel 
        { 
            get => showLoadingPanel;
            set
            {
                showLoadingPanel = value;
                OnPropertyChanged(nameof(ShowLoadingPanel));
            }
            
        }

        bool sendMode;
        /// <summary>
        /// True while a send is running; the send loop reads it after each item and stops once it
        /// turns false. Setting it also raises a change for ViewMode, its inverse.
        /// </summary>
        public bool SendMode
        {
            get => sendMode;
            set
            {
                sendMode = value;
                OnPropertyChanged(nameof(SendMode));
                OnPropertyChanged(nameof(ViewMode));
            }
        }
        public bool ViewMode { get => !SendMode; }

        string reportTitle;
        public string ReportTitle
        {
            get => reportTitle;
            set
            {
                reportTitle = value;
                OnPropertyChanged(nameof(ReportTitle));
            }
        }

        NotificationData selectedNotification;
        public NotificationData SelectedNotification
        {
            get => selectedNotification;
            set
            {
                selectedNotification = value;
                OnPropertyChanged(nameof(SelectedNotification));
            }
        }
        /// <summary>
        /// Both lists are replaced, not cleared, on each load, so their setters raise no
        /// notification and the loader raises the property changes itself.
        /// </summary>
        public ObservableCollection<NotificationData> Notifications { get; set; }
        public ObservableCollection<NotificationData> NotificationsToSend { get; set; }
        public DelegateCommand RefreshCommand { get; set; }
        public DelegateCommand SendCommand { get; set; }
        public DelegateCommand ShowMessageCommand { get; set; }
        public DelegateCommand<object> ShowDocumentCommand { get; set; }
        public DelegateCommand EvictionCommand { get; set; }
        public DelegateCommand InterestsCommand { get; set; }

        private Unity.IUnityContainer container;
        private IShellNavigator shellNavigator;
        public IShowMessage showMessageService;
        public ICommonLayoutSettingsService commonLayoutSettingsService;
        public PrilaDex.Users.Interfaces.Services.ILoginService loginService;
        IHmfNavigator hmfNavigator;
        IPaymentNotificationService paymentNotificationService;
        IPopupUIService popupUIService;
        IDataMetadataService dataMetadataService;
        IVindicationService vindicationService;
        IServiceFactory serviceFactory;
        IUIMetadataRepository uIMetadataRepository;


        /// <summary>
        /// Read once in the constructor; every later load and send uses these values until the view
        /// model is created again.
        /// </summary>
        NotificationConfig NotificationConfig;
        Dictionary<string, string> RegisterBankAccounts;

        public SenderVM(Unity.IUnityContainer container,
            IShellNavigator shellNavigator,
            IShowMessage showMessage,
            ICommonLayoutSettingsService commonLayoutSettingsService,
            PrilaDex.Users.Interfaces.Services.ILoginService loginService,
            IHmfNavigator hmfNavigator,
            IPaymentNotificationService paymentNotificationService,
            IPopupUIService popupUIService,
            IDataMetadataService dataMetadataService,
            IVindicationService vindicationService,
            IServiceFactory serviceFactory,
            IUIMetadataRepository uIMetadataRepository)
        {
            this.container = container;
            this.shellNavigator = shellNavigator;
            this.showMessageService = showMessage;
            this.commonLayoutSettingsService = commonLayoutSettingsService;
            this.loginService = loginService;
            this.hmfNavigator = hmfNavigator;
            this.paymentNotificationService = paymentNotificationService;
            this.popupUIService = popupUIService;
            this.dataMetadataService = dataMetadataService;
            this.serviceFactory = serviceFactory;
            this.uIMetadataRepository = uIMetadataRepository;
            this.vindicationService = vindicationService;

            SendMode = false;

            Notifications = new ObservableCollection<NotificationData>();
            NotificationsToSend = new ObservableCollection<NotificationData>();

            WaitIndicatorText = "Trwa ładowanie danych...";
            // The title ends with today's date, for example " na dzień 2024-03-15", and is fixed
            // when the view model is built, not when data is refreshed.
            ReportTitle = Consts.SENDER_TITLE + " na dzień " + DateTime.Today.ToString("yyyy-MM-dd");

            // SendCommand can run only while NotificationsToSend has at least one item.
            SendCommand = new DelegateCommand(() => SendNotificationsAsync(), () => NotificationsToSend.Count > 0);
            RefreshCommand = new DelegateCommand(() => RefreshData(), () => true);
            ShowMessageCommand = new DelegateCommand(ShowMessage, () => SelectedNotification != null);
            ShowDocumentCommand = new DelegateCommand<object>(ShowDocument);
            EvictionCommand = new DelegateCommand(ExecuteEviction);

            NotificationConfig = paymentNotificationService.GetNotificationConfig();

            RegisterBankAccounts = paymentNotificationService.GetRegisterBankAccounts();
        }

        /// <summary>
        /// Keeps each item's IsSelected in step with NotificationsToSend: added items become
        /// selected, removed items unselected, and a Reset unselects every item in Notifications.
        /// LoadNotificationRecordsAsync attaches it to each new NotificationsToSend it creates.
        /// </summary>
        private void NotificationsToSend_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (NotificationData item in e.NewItems)
                {
                    item.IsSelected = true;
                }
            }
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (NotificationData item in e.OldItems)
                {
                    item.IsSelected = false;
                }
            }
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (var item in Notifications)
                {
                    item.IsSelected = false;
                }
            }
        }

        public void ShowMessage()
        {
            if (SelectedNotification == null)
            {
                showMessageService.ShowWarning("Wybierz wiadomość do pokazania", null);
                return;
            }


            // The view is resolved before the content is checked, so an early return below
            // discards an unused instance.
            MessageView msgControl = container.Resolve<MessageView>();

            // Message content is generated only when it is still empty and the definition has a
            // template; otherwise the stored content is shown as is.
            if (string.IsNullOrEmpty(SelectedNotification.Notification.Content))
            {
                if (!SelectedNotification.Notification.Definition.HasTemplate)
                {
                    showMessageService.ShowWarning("Brak szablonu do wygenerowania wiadomości", null);
                    return;
                }
                paymentNotificationService.GenerateMessage(SelectedNotification.Notification, RegisterBankAccounts);
            }

            msgControl.VM.Notification = SelectedNotification.Notification;
            shellNavigator.ShowView(() => { return msgControl; });
            ViewHelper.SetTitle(msgControl, "Treść wiadomości");
        }

        //Wysyłka powiadomień
        public async Task SendNotificationsAsync()
        {
            //Sprawdź czy na listach zaznaczone są pozycje, które nie spełniają wymagań do wysyłki
            if (Notifications.Any(x => x.IsError && x.IsSelected))
            {
                string message = "Na liście są zaznaczone pozycje do wysłania, które nie spełniają wymagań do wysyłki.\n" +
                    "Nie zostaną one wysłane. Czy kontynuować?";
                if (showMessageService.ShowQuestion(message) != MessageResult.Yes)
                    return;
            }

            //Sprawdż konfigurację emaila
            if (!paymentNotificationService.CheckSMTPEmailConfiguration())
            {
                string message = "Konfiguracja skrzynki email jest nieprawidłowa.\n" +
                    "Skonfiguruj skrzynkę w Repozytorium Dokumentów w ustawieniach.";
                showMessageService.ShowError(message);
                return;
            }

            //Pokaz informacje o wysyłaniu wiadomości
            var tmp = WaitIndicatorText;
            WaitIndicatorText = "Wysyłanie powiadomień";
            ShowLoadingPanel = true;
            SendMode = true;

            var completed = new List<NotificationData>();
            await Task.Run(() =>
            {
                // ToList takes a snapshot, so changing items inside the loop cannot break the
                // enumeration. Only selected items without errors are sent.
                foreach (var item in NotificationsToSend.Where(x => x.IsSelected && !x.IsError).ToList())
                {

                    // Items with no template or no email are skipped and stay in the lists
                    // unchanged.
                    if (item.Notification.Definition.HasTemplate && !string.IsNullOrEmpty(item.Notification.Email))
                    {
                        try
                        {
                            paymentNotificationService.GenerateMessage(item.Notification, RegisterBankAccounts);
                            // Only a successful send is saved to the repository, unselected and
                            // queued for removal. A false result leaves the item selected and not
                            // flagged as an error.
                            if (paymentNotificationService.SendMessage(item.Notification))
                            {
                                paymentNotificationService.SaveToRepository(item.Notification);
                                item.IsSelected = false;
                                completed.Add(item);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failing item is flagged and keeps its message, and the loop
                            // continues with the next item.
                            item.ErrorMsg = ex.Message ?? "";
                            item.IsError = true;
                        }
                    }
                    // Reading SendMode after every item lets the loop stop after the current item
                    // once SendMode is cleared.
                    if (!SendMode)
                    {
                        break;
                    }
                }
            });
            // Removal runs after the background task finishes, on the awaiting context. Removing
            // from NotificationsToSend also fires the Remove handler.
            foreach (var item in completed)
            {
                Notifications.Remove(item);
                NotificationsToSend.Remove(item);
            }

            ShowLoadingPanel = false;
            SendMode = false;
            WaitIndicatorText = tmp;

            //Odśwież dane z repozytorium
            if (Notifications.FirstOrDefault(x => x.IsError) == null)
                RefreshData();

        }

        //Wczytywanie danych wiadomości i pdf faktur do tabelek
        public async Task LoadNotificationRecordsAsync()
        {

            // The old list is emptied at once, so stale rows disappear while loading runs.
            Notifications.Clear();

            var data = new List<NotificationData>();
            var dataToSend = new List<NotificationData>();

            ShowLoadingPanel = true;
            try
            {
                await Task.Run(() =>
                {
                    // Settlements belong to the logged-in user. Sent-notification info is gathered
                    // once for all active profiles and shared with each profile's GetNotifications
                    // call.
                    var settlements = paymentNotificationService.GetSettlements(loginService.CurrentUser.Id);
                    var notificationsInfo = paymentNotificationService.GetSentNotificationsInfo(NotificationConfig.NotificationProfiles.Where(x => x.IsActive), settlements);

                    foreach (var profile in NotificationConfig.NotificationProfiles)
                    {

                        if (profile.IsActive)
                        {

                            var notifications = paymentNotificationService.GetNotifications(profile, settlements, notificationsInfo, NotificationConfig);

                            foreach (var notification in notifications)
                            {

                                // Every validation failure for this item is collected here and
                                // merged into one message below.
                                List<string> errors = new List<string>();

                                NotificationData item = new NotificationData()
                                {
                                    Notification = notification,
                                    IsError = false,
                                    IsSelected = false
                                };

                                // Items are created unselected, so dataToSend stays empty here and
                                // the send list starts empty after each load.
                                if (string.IsNullOrEmpty(notification.Email))
                                {
                                    errors.Add("brak adresu email");
                                }
                                if (item.Notification.Definition.SendInvoice && string.IsNullOrEmpty(item.Notification.InvoiceName))
                                {
                                    errors.Add("brak wygenerowanego PDF dokumentu");
                                }
                                if (errors.Count > 0)
                                {
                                    item.IsError = true;
                                    var errorReports = string.Join(", ", errors);
                                    // Upper-cases only the first character of the joined list, for
                                    // example "brak adresu email, brak wygenerowanego PDF
                                    // dokumentu" becomes "Brak adresu email, brak wygenerowanego
                                    // PDF dokumentu".
                                    item.ErrorMsg = errorReports.First().ToString().ToUpper() + errorReports.Substring(1);
                                    item.IsSelected = false;
                                }

                                data.Add(item);
                                if (item.IsSelected)
                                    dataToSend.Add(item);
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // The full exception text is cut to its first 500 characters followed by "..."; an
                // 800-character text is shown as 500 characters plus "...".
                string m = ex.ToString();
                int maxLenght = 500;
                m = m.Length > maxLenght ? m.Substring(0, maxLenght) + "..." : m;
                showMessageService.ShowError("Błąd przy pobieraniu danych:\n" + m);
            }

            // This runs after an error too, so items collected before the exception are still
            // shown.
            Notifications = NotificationsToSend = new ObservableCollection<NotificationData>();
            Notifications = new ObservableCollection<NotificationData>(data);
            NotificationsToSend = new ObservableCollection<NotificationData>(dataToSend);
            // The selection handler is attached to each new send list, because the previous list
            // object is no longer used.
            NotificationsToSend.CollectionChanged += NotificationsToSend_CollectionChanged;
            OnPropertyChanged(nameof(Notifications));
            OnPropertyChanged(nameof(NotificationsToSend));
            ShowLoadingPanel = false;
        }

        public void RefreshData()
        {
            // The load task is started and not awaited; its own catch shows load errors.
            _ = LoadNotificationRecordsAsync();
        }

        private void ShowDocument(object o)
        {
            if (o != null)
            {
                Notification n = o as Notification;

                // Documents of type "S" open as sales documents and all others as purchase
                // documents, with a different second argument for each.
                if (n.DocumentType == "S")
                {
                    hmfNavigator.OpenSalesDocument(n.DocumentId, false);
                }
                else
                {
                    hmfNavigator.OpenPurchaseDocument(n.DocumentId, true);
                }
            }
        }

        private void ExecuteEviction()
        {
            // Sends the DocumentId of every selected item in Notifications. The query is lazy and
            // is evaluated only when the vindication service enumerates it.
            var settId = Notifications.Where(n => n.IsSelected).Select(n => n.Notification.DocumentId);

            vindicationService.VindicationSend(settId);
        }

        /// <summary>
        /// Opens the interest-rate settings popup for companies or for natural persons, with
        /// additional settings hidden. The UI service is resolved from the container at call time,
        /// and any failure is shown as an error message.
        /// </summary>
        public void ChargeInterests(bool forCompany)
		{
			try
			{
				var ns = container.Resolve<IChargingInterestUIService>();
				if (forCompany)
					ns.ShowChargingInterestSettingsPopup("Stawki odsetek dla firm",
						PrilaDex.Common.Business.Interfaces.Settings.Enums.ChargingInterestSubject.Company,
						PrilaDex.Common.Business.Interfaces.Settings.Enums.ShowAdditionalSettings.Hide);
				else
					ns.ShowChargingInterestSettingsPopup("Stawki odsetek dla osób fizycznych",
						PrilaDex.Common.Business.Interfaces.Settings.Enums.ChargingInterestSubject.NaturalPerson,
						PrilaDex.Common.Business.Interfaces.Settings.Enums.ShowAdditionalSettings.Hide);
			}
			catch (Exception ex)
			{
				showMessageService.ShowError(ex.Message);
			}
		}
	}
}
