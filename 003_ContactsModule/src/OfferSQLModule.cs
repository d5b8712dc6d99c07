/*
 * Plugs the classic offers feature into a Prism/Unity shell. Initialize runs once, in a set order:
 * it fills the container with offer services, then adds command plugins and routed command
 * handlers, then the navigation item and the File menu entry. Everything that depends on the user
 * is deferred to the login events. On log-on, a work parameter and the module permission decide
 * whether the classic offers view may be opened. The handler then registers the embedded settings
 * views and contractor command, and starts blocking deletion of contractors that still have
 * offers; log-off undoes all of this. The command handlers accept an offer id either as a plain
 * int or list, or wrapped in CommandParameterWithParent, and open offer views or dialogs through
 * the shell and app navigators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Unity;
using System.Windows.Controls;
using System.Windows;
using Contacts.Interfaces.Commands;
using Contacts.BusinessLayer.Model;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.Common.Interfaces;
using Contacts.Interfaces.Repositories;
using Contacts.ViewLayer.Offers;
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.App.Interfaces.DTO;
using Microsoft.Practices.Prism.Commands;
using Contacts.Interfaces.ApplicationServices;
using PrilaDex.Common.Controls.Commands;
using Contacts.Interfaces.Print.Offers;
using Contacts.ApplicationLayer.ApplicationServices;
using Contacts.Interfaces.Plugins.Offers;
using ContactManager.Services;
using Contacts.ApplicationLayer.Managers;
using Contacts.ApplicationLayer.Managers.Interfaces;
using Contacts.DAL.Repositories;
using Symfonia.Common.Subjects.Contractors;
using Symfonia.Common.Defs;
using IModule = Microsoft.Practices.Prism.Modularity.IModule;
using Contacts.BusinessLayer.DTOs;
using Contacts.ViewLayer.Offers.Reports;
using Contacts.BusinessLayer.Model.Wrappers;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Navigation.Interfaces;
using Contacts.Interfaces.Events;
using Contacts.Interfaces.Sources;
using Contacts.Interfaces.Managers;

namespace Contacts.Module
{
    /// <summary>
    /// Prism loads this module only after the module named ContactManagerBaseModule, so services
    /// registered there can be injected into the constructor.
    /// </summary>
    [ModuleDependency("ContactManagerBaseModule")]
    [Module(ModuleName = "OfferSQLModule")]
    public class OfferSQLModule : IModule
    {
        /// <summary>
        /// Shell services injected by Unity; they are held for the lifetime of the module and used
        /// by the command and login handlers.
        /// </summary>
        private readonly IShellNavigator _shellNavigator;
        private readonly IUnityContainer _unityContainer;
        private readonly IShowMessage _showMessage;
        private readonly IHmfViewRegistry _hmfViewRegistry;
        private readonly ILoginService _loginService;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Department lookup used to refuse creating an offer when the logged-on user has no
        /// department.
        /// </summary>
        private readonly IDepartmentService _depertmentService;
        private readonly IModulePermissionManager _modulePermissionManager;
        /// <summary>
        /// Source of the work parameter read at each log-on to decide whether classic offers are
        /// available.
        /// </summary>
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IAppNavigator _appNavigator;
        /// <summary>
        /// Created in RegisterFileControls; kept so that log-on can raise CanExecuteChanged after
        /// the availability flag changes.
        /// </summary>
        private DelegateCommand _navigateToOffersCommand;
        /// <summary>
        /// Shared availability flag. It is set on log-on, cleared on log-off, and read by both the
        /// shell navigation item and the File menu command.
        /// </summary>
        private bool _canNavigateToClassicOffers;
        /// <summary>
        /// File menu entry. It starts collapsed and its visibility follows
        /// _canNavigateToClassicOffers at each log-on and log-off.
        /// </summary>
        private MenuItem _offersMenuItem;

        /// <summary>
        /// Only stores dependencies and hooks the login events. The handlers use _offersMenuItem
        /// and _navigateToOffersCommand, which are created in Initialize, so Initialize must run
        /// before any user logs on.
        /// </summary>
        public OfferSQLModule(IShellNavigator shellNavigator,
                              IUnityContainer unityContainer,
                              IShowMessage showMessage,
                              ILoginService loginService,
                              IEventAggregator eventAggregator,
                              IDepartmentService depertmentService,
                              IModulePermissionManager modulePermissionManager,
                              IWorkParametersRepository workParametersRepository,
                              IAppNavigator appNavigator)
        {
            _shellNavigator = shellNavigator;
            _unityContainer = unityContainer;
            _showMessage = showMessage;
            _loginService = loginService;
            _eventAggregator = eventAggregator;
            _depertmentService = depertmentService;
            _modulePermissionManager = modulePermissionManager;
            this.workParametersRepository = workParametersRepository;
            _appNavigator = appNavigator;

            // The view registry is optional. When it is not registered the field stays null, and
            // the embedded settings views and contractor command are skipped.
            if (_unityContainer.IsRegistered<IHmfViewRegistry>())
                _hmfViewRegistry = _unityContainer.Resolve<IHmfViewRegistry>();
            else
                _hmfViewRegistry = null;


            // These subscriptions last as long as the login service holds this instance; nothing
            // in this class removes them.
            loginService.UserLoggedOn += LoginService_UserLoggedOn;
            loginService.UserLoggedOff += LoginService_UserLoggedOff;
        }

        /// <summary>
        /// Veto handler for contractor changes. It is attached while a user is logged on and lets
        /// the contractor subsystem cancel a deletion that would orphan offers.
        /// </summary>
        private void FContractors_ContractorChanging(object sender, CancelContractorChangingEventArgs e)
        {
            // Only a deletion started by the user is checked; every other change type passes
            // through untouched.
            if (e.ChangeType == DataChangeType.DeleteByUser)
            {
                // The working context is disposed as soon as the existence query finishes.
                using (var workingContext = new PrilaDex.Common.Application.WorkingContext())
                {
                    var repo = _unityContainer.Resolve<IOfferRepository>();
                    // Any() stops the query at the first matching offer, so only existence is
                    // tested and nothing is loaded. Example: contractor 17 with two offers yields
                    // true and the delete is cancelled.
                    if (repo.GetAllOffersIQueryable(workingContext).Where(o => o.ContractorId == e.ContractorId.IntId).Any())
                    {
                        // Cancelling passes this user-facing message back to the caller of the
                        // change.
                        e.CancelEvent("Do kontrahenta są przypisane oferty");
                    }
                }
            }
        }

        /// <summary>
        /// Prism entry point. The order matters: services and plugins must be in the container
        /// before any view that resolves them is opened, and the File menu item must exist before
        /// the first log-on event.
        /// </summary>
        public void Initialize()
        {
            ConfigureContainer();
            RegisterCommandPlugins();
            RegisterCommands();
            InitializeNavigation();
            RegisterFileControls();
        }
        /// <summary>
        /// Adds the shell navigation entry at position 30. The last lambda lets the shell query
        /// availability through the shared flag, so the entry follows log-on and log-off without
        /// being re-added.
        /// </summary>
        void InitializeNavigation()
        {
            _shellNavigator.AddNavigationItem("ContactManager_Offers", "Contact Manager", "Oferty (klasyczny)", NavigateToOffers, CanNavigateToOffers, () =>
            {
                return _canNavigateToClassicOffers;
            }, 30);
        }

        /// <summary>
        /// Creates the command and the File menu item that the log-on and log-off handlers later
        /// toggle. The item stays collapsed until a log-on enables classic offers.
        /// </summary>
        void RegisterFileControls()
        {
            _navigateToOffersCommand = new DelegateCommand(NavigateToOffers, CanNavigateToOffers);
            _offersMenuItem = new MenuItem()
            {
                Header = "Oferty (klasyczny)",
                Command = _navigateToOffersCommand,
                Visibility = Visibility.Collapsed
            };
            _shellNavigator.AddMenuItem("MenuFile", _offersMenuItem);
        }

        /// <summary>
        /// Adds three settings views under the Contact Manager tree and a contractor context
        /// command to the view registry. It is called at every log-on where the user has module
        /// permission.
        /// </summary>
        void RegisterEmbeddedControls()
        {
            if (_hmfViewRegistry != null)
            {
                _hmfViewRegistry.AddSettingsView(typeof(OfferStatusView), new TreeNode("Definiowanie statusów oferty"), new TreeNode("Contact Manager", "Współpraca z FK", 128));
                _hmfViewRegistry.AddSettingsView(typeof(EditReportTemplateView), new TreeNode("Szablon wydruku oferty"), new TreeNode("Contact Manager"));
                _hmfViewRegistry.AddSettingsView(typeof(OfferNumberTemplateView), new TreeNode("Szablon numeracji oferty"), new TreeNode("Contact Manager"));
                // The registry calls ShowOffersForContractor with test set to true to ask if the
                // command applies, and with test set to false to run it.
                _hmfViewRegistry.AddContractorCommand(new MenuCommand(ShowOffersForContractor), "Pokaż listę ofert dla kontrahenta");
            }
            
        }

        /// <summary>
        /// Clears the whole view registry, not only the entries added here, and does nothing when
        /// no registry is available.
        /// </summary>
        void UnRegisterEmbeddedControls()
        {
            if(_hmfViewRegistry != null)
                _hmfViewRegistry.ClearRegistry();
        }

        /// <summary>
        /// Reverses the log-on work: embedded views go, offers navigation is disabled and hidden,
        /// and the contractor deletion veto is detached.
        /// </summary>
        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            UnRegisterEmbeddedControls();

            // CanExecuteChanged is not raised here. The menu item is hidden directly, and the flag
            // is re-read on the next log-on.
            _canNavigateToClassicOffers = false;
            _offersMenuItem.Visibility = Visibility.Collapsed;

            // Unsubscribe events
            #region Events

            FContractors.ContractorChanging -= FContractors_ContractorChanging;

            #endregion

        }

        /// <summary>
        /// Runs at each log-on and recomputes availability for the new user before exposing any
        /// offer UI.
        /// </summary>
        private void LoginService_UserLoggedOn(object sender, EventArgs e)
        {
            // Determine clasic offers active or not during login
            WorkParameter offersSupported = workParametersRepository.GetParameterById(1286);
            // All three conditions must hold: the parameter exists, its NumericValue is exactly 2,
            // and the user has module permission. A missing parameter or any other value disables
            // classic offers even for permitted users.
            _canNavigateToClassicOffers = offersSupported != null && offersSupported.NumericValue == 2 && _modulePermissionManager.HasModulePermission();
            if (!_canNavigateToClassicOffers)
            {
                _offersMenuItem.Visibility = Visibility.Collapsed;
            }
            else
            {
                _offersMenuItem.Visibility = Visibility.Visible; // refreshh menu
            }

            // CanNavigateToOffers reads the flag, so WPF must be told to re-query it or the
            // command would keep its previous enabled state.
            _navigateToOffersCommand.RaiseCanExecuteChanged(); // refresh menu button

            // Embedded settings views depend only on module permission, not on the work parameter,
            // so they can appear while classic offers navigation is disabled.
            if (_modulePermissionManager.HasModulePermission())
            {
                RegisterEmbeddedControls();
            }

            // Subscribe events
            #region Events

            FContractors.ContractorChanging += FContractors_ContractorChanging;

            #endregion
        }

        /// <summary>
        /// CanExecute delegate for the File menu command; it reflects the flag set at the last
        /// log-on or log-off.
        /// </summary>
        private bool CanNavigateToOffers()
        {
            return _canNavigateToClassicOffers;
        }

        /// <summary>
        /// Opens the offers list. The view is resolved from the container only when the navigator
        /// invokes the factory.
        /// </summary>
        private void NavigateToOffers()
        {
            _appNavigator.ShowViewAsync<OffersCardIndexView>(() => _unityContainer.Resolve<OffersCardIndexView>(),
                                new OpenViewParams());
        }

        /// <summary>
        /// Dual-purpose callback for the view registry. In test mode it only answers whether a
        /// contractor is selected; otherwise it opens that contractor's offers. A contractor id of
        /// 0 means no selection, so both modes return false for it.
        /// </summary>
        bool ShowOffersForContractor(int contractorId, bool test)
        {
            if (test)
                return contractorId != 0;

            if (contractorId != 0)
            {
                // A fresh view is resolved and bound to the contractor before navigation, and the
                // factory returns this already prepared instance.
                ContractorOffersView contractorOffersView = _unityContainer.Resolve<ContractorOffersView>();
                contractorOffersView.SetContractor(contractorId);

                _appNavigator.ShowViewAsync<ContractorOffersView>(() => contractorOffersView,
                                    new OpenViewParams());
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resolves the offer linked to an order through OrderService. Test mode answers whether an
        /// offer exists; run mode opens it or shows an error.
        /// </summary>
        private bool ShowOfferForOrder(int orderId, bool test)
        {
            if (test)
            {
                var offerId = 0;
                // An order id of 0 skips the lookup, so test mode returns false without touching
                // the service.
                if (orderId != 0)
                    offerId = _unityContainer.Resolve<ContactManager.Services.OrderService>().GetOfferId(orderId);

                return offerId != 0;
            } else {
                if (orderId != 0)
                {
                    var offerId = _unityContainer.Resolve<ContactManager.Services.OrderService>().GetOfferId(orderId);

                    if (offerId > 0)
                    {
                        var offerDetailsMasterView = _unityContainer.Resolve<OfferDetailsMasterView>();
                        // A failed SetOffer means the offer could not be loaded. Publishing
                        // OfferRemovedEvent lets subscribers drop the stale entry before false is
                        // returned.
                        if(offerDetailsMasterView.SetOffer(offerId, null, false) == false)
                        {
                            // Try remove offer if not exists
                            _eventAggregator.GetEvent<CompositePresentationEvent<OfferRemovedEvent>>().Publish(new OfferRemovedEvent(offerId));
                            return false;
                        }

                        // Using Ticks in the view type gives every call a distinct view key, so
                        // each opened offer gets its own view instance.
                        _appNavigator.ShowViewAsync<OfferDetailsMasterView>(() => offerDetailsMasterView,
                                            new OpenViewParams()
                                            {
                                                ViewType = string.Format("Offer{0}View", DateTime.Now.Ticks)
                                            });
                        return true;
                    }
                }

                // Reached when the order id is 0 or the lookup returned no positive offer id.
                _showMessage.ShowError("Nie znaleziono oferty związanej ze wskazanym zamówieniem.", null);
                return false;
            }
        }

        /// <summary>
        /// Constant visibility predicates passed as Func&lt;bool&gt; to the plugins below; they
        /// choose whether a plugin shows in the toolbar menu, the context menu, or both.
        /// </summary>
        private bool ShowInMenu()
        {
            return true;
        }

        private bool HideInMenu()
        {
            return false;
        }

        private bool ShowInContextMenu()
        {
            return true;
        }

        private bool HideInContextMenu()
        {
            return false;
        }
        
        /// <summary>
        /// Each plugin is a named registration of ICommandPlugin&lt;T&gt;, so ConfigureContainer's
        /// array mappings can collect every plugin for a given T. The two Func&lt;bool&gt;
        /// arguments set menu and context menu visibility, and the injected properties give the
        /// caption and icon resource name.
        /// </summary>
        private void RegisterCommandPlugins()
        {
            #region Menu

            // Offer list toolbar entries; the wrapper type chosen for each (Dgc, CurrentItemId,
            // SelectedItems) differs by command, as the handlers read different parameter shapes.
            _unityContainer.RegisterType<ICommandPlugin<Offer>, DgcCommandWrapperPlugin<Offer>>("NewOffer",
                   new InjectionConstructor(OfferUICommands.NewOffer, new Func<bool>(() => ShowInMenu()), new Func<bool>(() => ShowInContextMenu())),
                   new InjectionProperty("HeaderInfo", "Nowa oferta"),
                   new InjectionProperty("ImageSourceName", "AddIcon2"));

            _unityContainer.RegisterType<ICommandPlugin<Offer>, DgcCurrentItemIdCommandWrapperPlugin<Offer>>("EditOffer",
                    new InjectionConstructor(OfferUICommands.EditOffer, new Func<bool>(() => ShowInMenu()), new Func<bool>(() => HideInContextMenu())),
                    new InjectionProperty("HeaderInfo", "Edytuj")
                    );

            _unityContainer.RegisterType<ICommandPlugin<Offer>, DgcCurrentItemIdCommandWrapperPlugin<Offer>>("CopyOffer",
                   new InjectionConstructor(OfferUICommands.CopyOffer, new Func<bool>(() => ShowInMenu()), new Func<bool>(() => HideInContextMenu())),
                   new InjectionProperty("HeaderInfo", "Kopiuj ofertę"),
                   new InjectionProperty("ImageSourceName", "CopyDocumentIcon"));


            #region Filter

            _unityContainer.RegisterType<ICommandPlugin<Offer>, DgcCommandWrapperPlugin<Offer>>("SearchOffer",
                   new InjectionConstructor(OfferUICommands.SearchOffer, new Func<bool>(() => ShowInMenu()), new Func<bool>(() => HideInContextMenu())),
                   new InjectionProperty("HeaderInfo", "Filtruj"),
                   new InjectionProperty("ImageSourceName", "FilterIcon2"));
            #endregion


            _unityContainer.RegisterType<ICommandPlugin<Offer>, DgcCurrentItemIdCommandWrapperPlugin<Offer>>("PreviewOffer",
                   new InjectionConstructor(OfferUICommands.PreviewOffer, new Func<bool>(() => ShowInMenu()), new Func<bool>(() => HideInContextMenu())),
                   new InjectionProperty("HeaderInfo", "Podgląd wydruku"),
                   new InjectionProperty("ImageSourceName", "PrintPreviewIcon"));

            _unityContainer.RegisterType<ICommandPlugin<Offer>, DgcSelectedItemsWrapperCommandPlugin<Offer>>("PrintOffer",
                   new InjectionConstructor(OfferUICommands.PrintOffer, new Func<bool>(() => ShowInMenu()), new Func<bool>(() => HideInContextMenu())),
                   new InjectionProperty("HeaderInfo", "Drukuj ofertę"),
                   new InjectionProperty("ImageSourceName", "PrintIcon"));

            #region Context menu

            _unityContainer.RegisterType<ICommandPlugin<Offer>, DgcCurrentItemIdCommandWrapperPlugin<Offer>>("EditOffer",
                    new InjectionConstructor(OfferUICommands.EditOffer, new Func<bool>(() => HideInMenu()), new Func<bool>(() => ShowInContextMenu())),
                    new InjectionProperty("HeaderInfo", "Edytuj"));

            // Delete and Print use a selected-items wrapper, matching CanExecuteChangeOffer and
            // the handlers, which accept id lists or a selected-rows iterator.
            _unityContainer.RegisterType<ICommandPlugin<Offer>, DgcSelectedItemsWrapperCommandPlugin<Offer>>("DeleteOffer",
                   new InjectionConstructor(OfferUICommands.DeleteOffer, new Func<bool>(() => HideInMenu()), new Func<bool>(() => ShowInContextMenu())),
                   new InjectionProperty("HeaderInfo", "Usuń"),
                   new InjectionProperty("ImageSourceName", "DeleteIcon"));

            // The separator plugin gets only a command and a "-" caption, with no visibility
            // predicates.
            _unityContainer.RegisterType<ICommandPlugin<Offer>, CommandWrapperPlugin<Offer>>("Separator1",
                   new InjectionConstructor(OfferUICommands.Separator),
                   new InjectionProperty("HeaderInfo", "-"));

            _unityContainer.RegisterType<ICommandPlugin<Offer>, DgcCommandWrapperPlugin<Offer>>("ExportOffer",
                   new InjectionConstructor(OfferUICommands.ExportOffer, new Func<bool>(() => HideInMenu()), new Func<bool>(() => ShowInContextMenu())),
                   new InjectionProperty("HeaderInfo", "Eksportuj"));

            #endregion
            #endregion


            #region Gestures
            // Gesture plugins are hidden from both menus. A double-click or Enter runs EditOffer
            // with the value of the CurrentItemId property as its parameter.
            _unityContainer.RegisterType<ICommandPlugin<Offer>, GesturedCommandWrapperPlugin<Offer>>("EditOffersGestured",
                  new InjectionConstructor(OfferUICommands.EditOffer, new Func<bool>(() => HideInMenu()), new Func<bool>(() => HideInContextMenu()), new MouseGesture(MouseAction.LeftDoubleClick)),
                  new InjectionProperty("CommandParameterProperyName", "CurrentItemId"));

            _unityContainer.RegisterType<ICommandPlugin<Offer>, GesturedCommandWrapperPlugin<Offer>>("EditOffersGesturedWithEnter",
                 new InjectionConstructor(OfferUICommands.EditOffer, new Func<bool>(() => HideInMenu()), new Func<bool>(() => HideInContextMenu()), new KeyGesture(Key.Enter)),
                 new InjectionProperty("CommandParameterProperyName", "CurrentItemId"));
            #endregion

            #region Folder menu

            // Toolbar commands for offer attachments; these plugins take only the command, not the
            // visibility predicates.
            _unityContainer.RegisterType<ICommandPlugin<OfferAttachment>, DgcCommandToolbarWrapperPlugin<OfferAttachment>>("NewOfferAttachment",
                   new InjectionConstructor(OfferAttachmentUICommands.NewAttachmentOfferCommand),
                   new InjectionProperty("HeaderInfo", "Dodaj"),
                   new InjectionProperty("ImageSourceName", "AddIcon2"));

            _unityContainer.RegisterType<ICommandPlugin<OfferAttachment>, DgcCommandToolbarWrapperPlugin<OfferAttachment>>("DeleteAttachmentOffer",
                   new InjectionConstructor(OfferAttachmentUICommands.DeleteAttachmentOfferCommand),
                   new InjectionProperty("HeaderInfo", "Usuń"),
                   new InjectionProperty("ImageSourceName", "DeleteIcon"));

            _unityContainer.RegisterType<ICommandPlugin<OfferAttachment>, DgcCommandToolbarWrapperPlugin<OfferAttachment>>("SaveAttachmentOffer",
                   new InjectionConstructor(OfferAttachmentUICommands.SaveAttachmentOfferCommand),
                   new InjectionProperty("HeaderInfo", "Zapisz na dysku"),
                   new InjectionProperty("ImageSourceName", "DownloadIcon"));

            _unityContainer.RegisterType<ICommandPlugin<OfferAttachment>, DgcCommandToolbarWrapperPlugin<OfferAttachment>>("OpenAttachmentOffer",
                   new InjectionConstructor(OfferAttachmentUICommands.OpenAttachmentOfferCommand),
                   new InjectionProperty("HeaderInfo", "Otwórz"),
                   new InjectionProperty("ImageSourceName", "OpenIcon"));

            #endregion

            #region GenerateOrder

            // Commands for the generate-order toolbar; DiscountOffer uses its own plugin class
            // under the same generic key.
            _unityContainer.RegisterType<ICommandPlugin<GenerateOrderGeneric>, DgcCommandToolbarWrapperPlugin<GenerateOrderGeneric>>("GenerateOrder",
                  new InjectionConstructor(OfferUICommands.GenerateOrder),
                  new InjectionProperty("HeaderInfo", "Generuj zamówienie"),
                  new InjectionProperty("ImageSourceName", "CreditsReturnsIcon"));

            _unityContainer.RegisterType<ICommandPlugin<GenerateOrderGeneric>, DgcCommandToolbarWrapperPlugin<GenerateOrderGeneric>>("ShowOrders",
                  new InjectionConstructor(OfferUICommands.ShowOrders),
                  new InjectionProperty("HeaderInfo", "Pokaż zamówienia"),
                  new InjectionProperty("ImageSourceName", "ShowDetailsIcon"));

            _unityContainer.RegisterType<ICommandPlugin<GenerateOrderGeneric>, OfferPositionsCommandWrapperPlugin>("DiscountOffer",
                  new InjectionConstructor(OfferUICommands.DiscountOffer),
                  new InjectionProperty("HeaderInfo", "Ustaw rabat"),
                  new InjectionProperty("ImageSourceName", "ShowDetailsIcon"));
            #endregion
            #region ReportTemplate
            // Toolbar commands for report template views.
            _unityContainer.RegisterType<ICommandPlugin<ReportTemplate>, DgcCommandToolbarWrapperPlugin<ReportTemplate>>("OpenTemplate",
                new InjectionConstructor(OfferUICommands.OpenTemplate),
                new InjectionProperty("HeaderInfo", "Otwórz"),
                new InjectionProperty("ImageSourceName", "OpenIcon"));

            _unityContainer.RegisterType<ICommandPlugin<ReportTemplate>, DgcCommandToolbarWrapperPlugin<ReportTemplate>>("NewTemplate",
                new InjectionConstructor(OfferUICommands.NewTemplate),
                new InjectionProperty("HeaderInfo", "Nowy"),
                new InjectionProperty("ImageSourceName", "AddIcon2"));

            _unityContainer.RegisterType<ICommandPlugin<ReportTemplate>, DgcCommandToolbarWrapperPlugin<ReportTemplate>>("LoadTemplate",
                new InjectionConstructor(OfferUICommands.LoadTemplate),
                new InjectionProperty("HeaderInfo", "Wczytaj z dysku"),
                new InjectionProperty("ImageSourceName", "AddIcon2"));
            #endregion

            #region ContractorOffer

            // Toolbar commands for the contractor offers view; their handlers read the contractor
            // id from that view.
            _unityContainer.RegisterType<ICommandPlugin<ContractorOffer>, DgcCommandToolbarWrapperPlugin<ContractorOffer>>("NewOfferForContractor",
                   new InjectionConstructor(OfferUICommands.NewOfferForContractor),
                   new InjectionProperty("HeaderInfo", "Nowa oferta"),
                   new InjectionProperty("ImageSourceName", "AddDocumentIcon"));

            _unityContainer.RegisterType<ICommandPlugin<ContractorOffer>, DgcCommandToolbarWrapperPlugin<ContractorOffer>>("FilterContractorOffers",
                   new InjectionConstructor(OfferUICommands.SearchOfferForContractor),
                   new InjectionProperty("HeaderInfo", "Filtruj"),
                   new InjectionProperty("ImageSourceName", "FilterIcon2"));

            #endregion
        }

        /// <summary>
        /// Binds routed commands to handlers through the shell and registers two DelegateCommands
        /// as named container instances. Edit and Preview share one CanExecute check, and Delete
        /// and Print share another.
        /// </summary>
        private void RegisterCommands()
        {
            _shellNavigator.RegisterCommand(OfferUICommands.NewOffer, new ExecutedRoutedEventHandler(NewOfferExecuted), CanExecuteNewOffer);
            _shellNavigator.RegisterCommand(OfferUICommands.EditOffer, EditOfferExecuted, CanExecuteEditOffer);
            _shellNavigator.RegisterCommand(OfferUICommands.DeleteOffer, DeleteOfferExecuted, CanExecuteChangeOffer);
            _shellNavigator.RegisterCommand(OfferUICommands.CopyOffer, CopyOfferExecuted, CanExecuteCopyOffer);
            _shellNavigator.RegisterCommand(OfferUICommands.PreviewOffer, PreviewOfferExecuted, CanExecuteEditOffer);
            _shellNavigator.RegisterCommand(OfferUICommands.PrintOffer, PrintOfferExecuted, CanExecuteChangeOffer);

            // Commands for contractors
            _shellNavigator.RegisterCommand(OfferUICommands.NewOfferForContractor, NewOfferForExecuted, CanExecuteNewOfferForContractor);
            _shellNavigator.RegisterCommand(OfferUICommands.SearchOfferForContractor, SearchOfferForContractorExecuted, CanExecuteSearchOfferForContractor);

            // Registering commands
            _unityContainer.RegisterInstance<ICommand>("PrintPreviewCommand", new DelegateCommand<int?>(NavigateToPrintView));
            // Both DelegateCommands take a nullable id, and their handlers do nothing on null.
            _unityContainer.RegisterInstance<ICommand>("CopyOfferCommand", new DelegateCommand<int?>(NavigateToCopyOffer));
        }

        /// <summary>
        /// Always enabled; the handler itself skips the dialog when no contractor is set.
        /// </summary>
        private void CanExecuteSearchOfferForContractor(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// The command source must be a ContractorOffersView, because the contractor id is read
        /// from it.
        /// </summary>
        private void SearchOfferForContractorExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ContractorOffersView view = e.Source as ContractorOffersView;

            var contractorId = view.ContractorId;

            // A contractor id of 0 means no contractor, so no filter dialog opens.
            if (contractorId != 0)
            {
                var dialog = _unityContainer.Resolve<SearchContractorOffersView>();
                dialog.SetContractorId(contractorId);
                _shellNavigator.ShowDialog(dialog, "Filtruj");
            }
        }

        /// <summary>
        /// Always enabled; department and contractor checks happen in the handler.
        /// </summary>
        private void CanExecuteNewOfferForContractor(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Creates an offer for the contractor shown in the source ContractorOffersView. The
        /// department check runs first and aborts with an error when the current user has none.
        /// </summary>
        private void NewOfferForExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var departmentList = _depertmentService.GetDepartments(_loginService.CurrentUser.Id);
            if (!departmentList.Any())
            {
                _showMessage.ShowError("Nie można utworzyć nowej oferty. Dział handlowy jest nieokreślony.", null);
                return;
            }
            ContractorOffersView view = e.Source as ContractorOffersView;

            var contractorId = view.ContractorId;

            if (contractorId != 0)
            {
                // The view is prepared with the contractor before the navigator's factory returns
                // it.
                var offerDetailsMasterView = _unityContainer.Resolve<OfferDetailsMasterView>();
                offerDetailsMasterView.CreateOfferWithContractor(contractorId);
                
                _appNavigator.ShowViewAsync<OfferDetailsMasterView>(() => offerDetailsMasterView,
                                    new OpenViewParams());
            }
        }

        /// <summary>
        /// Target of the CopyOfferCommand instance. It follows the same steps as CopyOfferExecuted,
        /// but takes its id from the DelegateCommand argument.
        /// </summary>
        private void NavigateToCopyOffer(int? offerId)
        {
            if (offerId == null)
            {
                return;
            }

            // The status dialog is told the source offer id before it is shown.
            var dialog = _unityContainer.Resolve<StatusOfCopiedOfferView>();
            dialog.SetOfferId(offerId.Value);

            // The offer is loaded before the status dialog is shown, so the status id passed below
            // is the one read at this point.
            var offer = _unityContainer.Resolve<IOfferApplicationService>().GetOfferById(offerId.Value);
            _shellNavigator.ShowDialog(dialog, "Zmiana statusu");

            var offerDetailsMasterView = _unityContainer.Resolve<OfferDetailsMasterView>();
            offerDetailsMasterView.SetOffer(offerId.Value, offer.OfferStatusId, true);
            // A Ticks-based view type opens the copy in a separate view from any already open
            // offer.
            _appNavigator.ShowViewAsync<OfferDetailsMasterView>(() => offerDetailsMasterView,
                                new OpenViewParams()
                                {
                                    OpenNewIfExists = true,
                                    ViewType = string.Format("Offer{0}View", DateTime.Now.Ticks)
                                });
        }

        /// <summary>
        /// Accepts either a raw id list or a wrapper whose parent exposes selected rows. Any other
        /// parameter leaves offerIds null, and no dialog is shown.
        /// </summary>
        private void PrintOfferExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IEnumerable<int> offerIds = null;

            if (e.Parameter is IEnumerable<int>)
            {
                offerIds = (IEnumerable<int>)e.Parameter;
            }
            else if (e.Parameter is CommandParameterWithParent)
            {
                // A wrapper whose parent is not a selected-rows iterator ends the command with no
                // dialog.
                var parameterWithParent = e.Parameter as CommandParameterWithParent;

                if (parameterWithParent.Parent is ISelectedRowsIterator)
                {
                    offerIds = (parameterWithParent.Parent as ISelectedRowsIterator).SelectedRowsId;
                }
                else
                {
                    return;
                }
            }

            if (offerIds != null)
            {
                // All ids are handed to one print dialog, not one dialog per offer.
                var dialog = _unityContainer.Resolve<PrintOfferView>();
                dialog.SetOfferByIds(offerIds);
                _shellNavigator.ShowDialog(dialog, "Wydruk oferty");
            }
        }
        /// <summary>
        /// Expects a CommandParameterWithParent whose Parameter is an int offer id.
        /// </summary>
        private void PreviewOfferExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            int offerId = 0;
            offerId = (int)(e.Parameter as CommandParameterWithParent).Parameter;

            var dialog = _unityContainer.Resolve<PrintPreviewView>();
            dialog.SetOfferById(offerId);
            _shellNavigator.ShowDialog(dialog, "Podgląd wydruku");
        }

        /// <summary>
        /// Accepts a plain int id or a wrapper carrying an int. Anything else leaves the id at 0,
        /// which is then rejected.
        /// </summary>
        private void CopyOfferExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var offerId = 0;
            if (e.Parameter is int)
            {
                offerId = (int)e.Parameter;
            }
            else if (e.Parameter is CommandParameterWithParent)
            {
                var parameterWithParent = e.Parameter as CommandParameterWithParent;
                if (parameterWithParent.Parameter is int)
                {
                    offerId = (int)parameterWithParent.Parameter;
                }
            }

            // Zero or negative ids stop the copy before any dialog or view is created.
            if (offerId <= 0)
            {
                return;
            }

            var dialog = _unityContainer.Resolve<StatusOfCopiedOfferView>();
            dialog.SetOfferId(offerId);

            var offer = _unityContainer.Resolve<IOfferApplicationService>().GetOfferById(offerId);
            _shellNavigator.ShowDialog(dialog, "Zmiana statusu");

            var offerDetailsMasterView = _unityContainer.Resolve<OfferDetailsMasterView>();
            offerDetailsMasterView.SetOffer(offerId, offer.OfferStatusId, true);
            _appNavigator.ShowViewAsync<OfferDetailsMasterView>(() => offerDetailsMasterView,
                                new OpenViewParams()
                                {
                                    OpenNewIfExists = true,
                                    ViewType = string.Format("Offer{0}View", DateTime.Now.Ticks)
                                });
        }

        /// <summary>
        /// Enables copy for a plain int or a wrapper holding an int. A wrapper with any other
        /// parameter leaves CanExecute untouched, and CanExecute is false unless set.
        /// </summary>
        private void CanExecuteCopyOffer(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Parameter is int)
            {
                e.CanExecute = true;
                return;
            }

            var parameterWithParent = e.Parameter as CommandParameterWithParent;
            if (parameterWithParent != null)
            {
                if (parameterWithParent.Parameter is int)
                {
                    e.CanExecute = true;
                    return;
                }
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Starts disabled and enables for a non-empty id list, or for a wrapper whose parent has
        /// at least one selected row. Example: an iterator parent with 3 selected rows gives true,
        /// and a wrapper holding an empty list stays false.
        /// </summary>
        private void CanExecuteChangeOffer(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            IEnumerable<int> ids = null;
            if (e.Parameter is IEnumerable<int>)
            {
                ids = (IEnumerable<int>)e.Parameter;
            }

            if (e.Parameter is CommandParameterWithParent)
            {
               
                var parameterWithParent = e.Parameter as CommandParameterWithParent;

                if (parameterWithParent.Parent is ISelectedRowsIterator)
                {
                    var parent = parameterWithParent.Parent as ISelectedRowsIterator;
                    // When the parent is an iterator, its row count decides, and ids stays null,
                    // so the check below cannot override it.
                    e.CanExecute = parent.SelectedRowsCount > 0;
                }
                else if (parameterWithParent.Parameter is IEnumerable<int>)
                {
                    ids = (IEnumerable<int>)parameterWithParent.Parameter;
                }
            }
            if (ids != null && ids.Any())
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Collects ids from a raw list or from a selected-rows iterator parent, asks for
        /// confirmation, removes the offers through the concrete OfferApplicationService, then
        /// refreshes the parent list if it supports it.
        /// </summary>
        private void DeleteOfferExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IEnumerable<int> ids = null;
            IListRefresh listRefresh = null;
            if (e.Parameter is IEnumerable<int>)
            {
                ids = (IEnumerable<int>)e.Parameter;
            }

            if (e.Parameter is CommandParameterWithParent)
            {
                var parameterWithParent = e.Parameter as CommandParameterWithParent;

                if (parameterWithParent.Parent is ISelectedRowsIterator)
                {
                    ids = (parameterWithParent.Parent as ISelectedRowsIterator).SelectedRowsId;
                }

                // The refresh target is taken from the parent whether or not it supplied the ids.
                listRefresh = parameterWithParent.Parent as IListRefresh;
            }
            if (ids != null)
            {
                StringBuilder message = new StringBuilder();
                // Exactly one id chooses the singular question resource; zero or several choose
                // the plural one.
                if (ids.Count() == 1)
                {
                    message.Append(Contacts.Interfaces.Consts.Resourses.DeleteOfferQuestion);
                }
                else
                {
                    message.Append(Contacts.Interfaces.Consts.Resourses.DeleteOffersQuestion);
                }

                // Only an explicit Yes removes the offers.
                if (_showMessage.ShowQuestion(message.ToString(), "Usuwanie oferty", null) == MessageResult.Yes)
                {
                    _unityContainer.Resolve<OfferApplicationService>().RemoveOffers(ids);
                }

                // The refresh runs after the question whatever the user answered.
                if (listRefresh != null)
                {
                    listRefresh.Refresh();
                }
            }
        }

        /// <summary>
        /// Always enabled; the handler checks departments and whether the view can open.
        /// </summary>
        private void CanExecuteNewOffer(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Creating an offer requires at least one department for the current user, and the detail
        /// view may still refuse through CanOpenView.
        /// </summary>
        private void NewOfferExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var departmentList = _depertmentService.GetDepartments(_loginService.CurrentUser.Id);
            if (!departmentList.Any())
            {
                _showMessage.ShowWarning("Brak działów uzytkownika", null);
                return;
            }

            // The view is resolved first so that CanOpenView can veto the opening before
            // navigation starts.
            var offerDetailsMasterView = _unityContainer.Resolve<OfferDetailsMasterView>();
            if (!offerDetailsMasterView.CanOpenView())
            {
                return;
            }
            _appNavigator.ShowViewAsync<OfferDetailsMasterView>(() => offerDetailsMasterView,
                                new OpenViewParams()
                                {
                                    OpenNewIfExists = true,
                                    ViewType = string.Format("Offer{0}View", DateTime.Now.Ticks)
                                });
        }

        /// <summary>
        /// Same rule as CanExecuteCopyOffer: a plain int or a wrapper holding an int enables it,
        /// and any other wrapper content leaves CanExecute unset.
        /// </summary>
        private void CanExecuteEditOffer(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Parameter is int)
            {
                e.CanExecute = true;
                return;
            }

            var parameterWithParent = e.Parameter as CommandParameterWithParent;
            if (parameterWithParent != null)
            {
                if (parameterWithParent.Parameter is int)
                {
                    e.CanExecute = true;
                    return;
                }
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Opens an existing offer for editing from an int or a wrapped int id. Ids of zero or
        /// below are ignored.
        /// </summary>
        private void EditOfferExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var id = 0;
            if (e.Parameter is int)
            {
                id = (int)e.Parameter;
            }
            else if (e.Parameter is CommandParameterWithParent)
            {
                var parameterWithParent = e.Parameter as CommandParameterWithParent;
                if (parameterWithParent.Parameter is int)
                {
                    id = (int)parameterWithParent.Parameter;
                }
            }

            if (id > 0)
            {
                var offerDetailsMasterView = _unityContainer.Resolve<OfferDetailsMasterView>();
                // Here the view type is built from the offer id, as in "Offer42View" for id 42,
                // not from Ticks. Navigation is requested before SetOffer loads the offer.
                _appNavigator.ShowViewAsync<OfferDetailsMasterView>(() => offerDetailsMasterView,
                                    new OpenViewParams()
                                    {
                                        OpenNewIfExists = true,
                                        ViewType = string.Format("Offer{0}View", id)
                                    });

                // If loading fails, OfferRemovedEvent is published with the id so subscribers can
                // remove the missing offer.
                if(offerDetailsMasterView.SetOffer(id) == false)
                {
                    // Try remove offer if not exists
                    _eventAggregator.GetEvent<CompositePresentationEvent<OfferRemovedEvent>>().Publish(new OfferRemovedEvent(id));
                    return;
                }
            }
        }

        /// <summary>
        /// Target of the PrintPreviewCommand instance; a null id shows nothing.
        /// </summary>
        private void NavigateToPrintView(int? offerId)
        {
            if (offerId == null)
            {
                return;
            }

            var dialog = _unityContainer.Resolve<PrintPreviewView>();
            dialog.SetOfferById(offerId.Value);
            _shellNavigator.ShowDialog(dialog, "Podgląd wydruku");
        }

        /// <summary>
        /// Container setup for the offer feature. Mappings without a lifetime manager are
        /// transient, so each Resolve creates a new instance.
        /// </summary>
        private void ConfigureContainer()
        {
            _unityContainer.RegisterType<IOffersListQueryableSource, Sources.OffersListQueryableSource>();


            // Mapping IEnumerable<T> to T[] makes Unity resolve the array, which gathers all named
            // registrations of T, such as the plugins registered in RegisterCommandPlugins.
            _unityContainer.RegisterType<IEnumerable<ICommandPlugin<Offer>>, ICommandPlugin<Offer>[]>();
            _unityContainer.RegisterType<IEnumerable<IOfferPrintExtension>, IOfferPrintExtension[]>();
            // ContainerControlledLifetimeManager keeps one generator per container, shared by
            // every resolver.
            _unityContainer.RegisterType<OfferPrintObjectsGenerator, OfferPrintObjectsGenerator>(new ContainerControlledLifetimeManager());

            _unityContainer.RegisterType<IOfferStatusService, OfferStatusService>();
            _unityContainer.RegisterType<IOfferApplicationService, OfferApplicationService>();
            _unityContainer.RegisterType<IOfferRepository, OfferRepository>();

            _unityContainer.RegisterType<IOfferArticleService, OfferArticleService>();
            _unityContainer.RegisterType<IOfferArticleCalculatorService, PrilaDex.ContactManager.Services.OfferArticleCalculatorService>();
            _unityContainer.RegisterType<IOfferArticleQuantityCompletedService, PrilaDex.ContactManager.Services.OfferArticleQuantityCompletedService>();


            _unityContainer.RegisterType<IOfferSearchQueryBuilder, OfferSearchQueryBuilder>();
            _unityContainer.RegisterType<IPriceTypeService, PriceTypeService>();

            _unityContainer.RegisterType<IReportTemplateService, ReportTemplateService>();
            _unityContainer.RegisterType<IOrderService, OrderService>();
            _unityContainer.RegisterType<IEnumerable<ICommandPlugin<OfferAttachment>>, ICommandPlugin<OfferAttachment>[]>();
            _unityContainer.RegisterType<IEnumerable<ICommandPlugin<GenerateOrderGeneric>>, ICommandPlugin<GenerateOrderGeneric>[]>();
            _unityContainer.RegisterType<IEnumerable<ICommandPlugin<ReportTemplate>>, ICommandPlugin<ReportTemplate>[]>();

            _unityContainer.RegisterType<IPaymentTypeService, PaymentTypeService>();
            _unityContainer.RegisterType<IPaymentRegisterService, PaymentRegisterService>();

            _unityContainer.RegisterType<IOfferCurrencyDictionaryService, OfferCurrencyDictionaryService>();

            _unityContainer.RegisterType<IOfferHistoryApplicationService, OfferHistoryApplicationService>();
            _unityContainer.RegisterType<IOfferHistoryRepository, OfferHistoryRepository>();
            // This replaces the container's IDepartmentService mapping. The instance injected into
            // this module's constructor was resolved before this line ran.
            _unityContainer.RegisterType<IDepartmentService, DepartmentApplicationService>();

            _unityContainer.RegisterType<IVatCalculator, PrilaDex.ContactManager.Services.VatCalculator>();
            // Gathers the contractor offer plugins, the offer view plugins and the position column
            // definitions registered by name elsewhere in the container.
            _unityContainer.RegisterType<IEnumerable<ICommandPlugin<ContractorOffer>>, ICommandPlugin<ContractorOffer>[]>();
            _unityContainer.RegisterType<IEnumerable<IOfferViewPlugin>, IOfferViewPlugin[]>();
            _unityContainer.RegisterType<IEnumerable<CreateOfferPositionColumn>, CreateOfferPositionColumn[]>();
        }
    }
}
