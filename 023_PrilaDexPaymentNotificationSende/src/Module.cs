/*
 * Plugs the payment notification feature into the host application as a Prism module. The
 * constructor registers the instance with the modules container and subscribes to login events.
 * Each logon sets the loggedOn flag, marks the shared payment notification service as
 * uninitialized and adds a settings view. OnInitialized subscribes to the card index menu request,
 * which adds three entries to the "Płatności" card index when the feature switch allows. The two
 * view operations initialize the service through InitializeDataObjects before the navigator opens
 * their view.
 */
using Prism.Ioc;
using Prism.Modularity;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Providers;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.PaymentNotificationSender.Interfaces;
using PrilaDex.PaymentNotificationSender.Services;
using PrilaDex.PaymentNotificationSender.View;
using PrilaDex.Users.Interfaces.Services;
using System;
using PrilaDex.PaymentNotificationSender.Common;

namespace PrilaDex.PaymentNotificationSender
{
    [Module(ModuleName = "PaymentNotificationsModule", OnDemand = false)]
    public class Module : IModule
    {
        private readonly IContainerExtension _containerExtension;
        private readonly ICardIndexMenuOperationsRegister cardIndexMenuOperationsRegister;
        /// <summary>
        /// The Lazy wrappers defer resolving these services until the first .Value access, so
        /// constructing the module does not create them.
        /// </summary>
        private readonly Lazy<IAppNavigator> appNavigator;
        private readonly Lazy<IShowMessage> showMessage;
        private readonly Lazy<IHmfViewRegistry> hmfViewRegistry;
        private readonly Lazy<IHMFCardIndexFeaturesSwitch> cardIndexFeaturesSwitch;
        private readonly Lazy<IPaymentNotificationService> paymentNotificationService;

        /// <summary>
        /// Set on logon and cleared on logoff; the can-execute checks of both menu commands return
        /// it, so the operations are disabled while no user is logged on.
        /// </summary>
        bool loggedOn;

        public Module(IContainerExtension containerExtension,
            IModulesContainer modulesContainer,
            ICardIndexMenuOperationsRegister cardIndexMenuOperationsRegister,
            ILoginService loginService,
            Lazy<IAppNavigator> appNavigator,
            Lazy<IShowMessage> showMessage,
            Lazy<IHmfViewRegistry> hmfViewRegistry,
            Lazy<IHMFCardIndexFeaturesSwitch> cardIndexFeaturesSwitch,
            Lazy<IPaymentNotificationService> paymentNotificationService)
        {
            _containerExtension = containerExtension;
            this.cardIndexMenuOperationsRegister = cardIndexMenuOperationsRegister;
            this.appNavigator = appNavigator;
            this.showMessage = showMessage;
            this.hmfViewRegistry = hmfViewRegistry;
            this.cardIndexFeaturesSwitch = cardIndexFeaturesSwitch;
            this.paymentNotificationService = paymentNotificationService;
            modulesContainer.Register(this);
            loginService.UserLoggedOn += LoginService_UserLoggedOn;
            loginService.UserLoggedOff += LoginService_UserLoggedOff;
        }

        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            loggedOn = false;
        }

        private void LoginService_UserLoggedOn(object sender, EventArgs e)
        {
            loggedOn = true;
            // Resetting the flag makes the next menu operation rerun InitializeDataObjects, so the
            // data objects are rebuilt after each logon rather than kept from an earlier session.
            paymentNotificationService.Value.IsInitialized = false;
            AddModuleSettings();
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Singleton registration gives one shared service, whose IsInitialized flag is the one
            // the logon handler resets and InitializeDataObjects checks.
            containerRegistry.RegisterSingleton<IPaymentNotificationService, PaymentNotificationService>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            RegisterMenuOperations();
        }

        private void RegisterMenuOperations()
        {
            cardIndexMenuOperationsRegister.MenuOperationsNeeded += CardIndexMenuOperationsRegister_MenuOperationsNeeded;
        }

        private void CardIndexMenuOperationsRegister_MenuOperationsNeeded(object sender, MenuOperationsNeededEventArgs e)
        {          
            // Operations are added only for the card index named "Płatności" and only while the
            // feature switch is on; any other card index gets nothing from this module.
            if (e.CardIndexName == "Płatności" && cardIndexFeaturesSwitch.Value.VisibilityPaymentNotification)
            {
                // Each entry takes i as its last argument before i is post-incremented, so the
                // first entry gets 4, the sender operation 5 and the history operation 6.
                double i = 4;
                e.MenuOperations
                   .Add(new CardIndexMenuOperation($@"Operacje~/!-", null, null, i++));
                e.MenuOperations
                    .Add(new CardIndexMenuOperation($@"Operacje~/!{Consts.SENDER_TITLE}", null,
                        new Prism.Commands.DelegateCommand<CardIndexOperationCommandParam>(SenderViewExecuted, (par) => loggedOn), 1, 
                        $@"Operacje~/!{Consts.SENDER_TITLE}", i++));
                e.MenuOperations
                    .Add(new CardIndexMenuOperation($@"Operacje~/!{Consts.HISTORY_TITLE}", null,
                        new Prism.Commands.DelegateCommand<CardIndexOperationCommandParam>(HistoryViewExecuted, (par) => loggedOn), 1,
                        $@"Operacje~/!{Consts.HISTORY_TITLE}", i++));
            }
        }

        /// <summary>
        /// Runs on every logon and registers ProfileConfigurationView as a settings page under two
        /// nested tree nodes, but only if the feature switch is on at that moment.
        /// </summary>
        private void AddModuleSettings()
        {
            if (cardIndexFeaturesSwitch.Value.VisibilityPaymentNotification)
            {
                hmfViewRegistry.Value
                   .AddSettingsView(typeof(ProfileConfigurationView), new TreeNode("Powiadomienia o płatnościach"),
                       new TreeNode("Współpraca z modułami"));
            }
        }

        /// <summary>
        /// Returns without opening the view when initialization fails; the error message is already
        /// shown inside InitializeDataObjects, so nothing more is reported here.
        /// </summary>
        private void SenderViewExecuted(CardIndexOperationCommandParam par)
        {
            if (!CheckLicence())
                return;

            if (!InitializeDataObjects())
                return;

            // The view is passed as a factory that resolves it from the container, with
            // OpenNewIfExists set to false and the sender title as the frame title.
            appNavigator.Value.ShowViewAsync<SenderView>(
                () => _containerExtension.Resolve<SenderView>(),
                    new OpenViewParams()
                    {
                        OpenNewIfExists = false,
                        OpenUsingLastFrameParams = true,
                        Title = Consts.SENDER_TITLE,
                        ShowProgressControl = true
                    });
        }

        private void ProfileConfigurationViewExecuted(CardIndexOperationCommandParam par)
        {
            if (!CheckLicence())
                return;

            if (!InitializeDataObjects())
                return;
            
            appNavigator.Value.ShowViewAsync<ProfileConfigurationView>(
                () => _containerExtension.Resolve<ProfileConfigurationView>(),
                    new OpenViewParams()
                    {
                        OpenNewIfExists = false,
                        OpenUsingLastFrameParams = true,
                        Title = Consts.PROFILE_CONFIG_TITLE,
                        ShowProgressControl = true
                    });
        }

        private bool CheckLicence()
        {
            return true;
        }

        private void HistoryViewExecuted(CardIndexOperationCommandParam par)
        {
            if (!CheckLicence())
                return;

            if (!InitializeDataObjects())
                return;
            
            appNavigator.Value.ShowViewAsync<HistoryView>(
                () => _containerExtension.Resolve<HistoryView>(),
                    new OpenViewParams()
                    {
                        OpenNewIfExists = false,
                        OpenUsingLastFrameParams = true,
                        Title = Consts.HISTORY_TITLE,
                        ShowProgressControl = true
                    });
        }

        /// <summary>
        /// Initializes the shared service until it succeeds and reports whether it is ready.
        /// Example: after a logon IsInitialized is false, so InitializeDataObjects runs; if that
        /// leaves the flag false, an error is shown, false is returned and the next click tries
        /// again. Once the flag is true, later calls return true at once.
        /// </summary>
        private bool InitializeDataObjects()
        {
            if (!paymentNotificationService.Value.IsInitialized)
            {
                paymentNotificationService.Value.InitializeDataObjects();
                if (!paymentNotificationService.Value.IsInitialized)
                {
                    showMessage.Value.ShowError($"Wystąpił błąd przy inicjalizacji modułu.");
                }
            }
            return paymentNotificationService.Value.IsInitialized;
        }
    }
}
