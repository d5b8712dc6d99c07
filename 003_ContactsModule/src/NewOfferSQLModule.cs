/*
 * Adds the offers feature to a Prism/Unity desktop shell. Initialize registers the offer
 * repositories, services and command plugins in the Unity container, binds routed commands to
 * handlers, and adds the navigation entry and the File menu item. The constructor attaches the
 * form handler and the logon/logoff handlers. On logon, the permission check and a work parameter
 * decide whether the offers entry is shown and enabled. Card-index commands, related-document
 * links, order lookups and menu operations all end in OpenForm with the form name "Dokument
 * Oferty". CardIndexOpenFormExecuted then opens the offer details view in new, copy, open or edit
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Contacts.ApplicationLayer.Managers;
using Contacts.ApplicationLayer.Managers.Interfaces;
using Contacts.ApplicationLayer.ViewModels.NewOffers;
using Contacts.BusinessLayer.DTOs.NewOffer;
using Contacts.BusinessLayer.DTOs.NewOffer.Report;
using Contacts.BusinessLayer.Helpers;
using Contacts.BusinessLayer.Model;
using Contacts.DAL.Repositories;
using Contacts.DAL.Repositories.NewOffer;
using Contacts.Interfaces.ApplicationServices;
using Contacts.Interfaces.ApplicationServices.NewOffer;
using Contacts.Interfaces.Commands;
using Contacts.Interfaces.Consts;
using Contacts.Interfaces.DTO;
using Contacts.Interfaces.Managers;
using Contacts.Interfaces.Plugins.NewOffer;
using Contacts.Interfaces.Repositories;
using Contacts.Interfaces.Repositories.NewOffer;
using Contacts.Interfaces.ViewModelsInterfaces;
using Contacts.Module.Sources;
using PrilaDex.ContactManager.Services;
using Contacts.ViewLayer.NewOffers;
using Contacts.ViewLayer.NewOffers.CardIndex;
using Contacts.ViewLayer.NewOffers.Reports;
using Contacts.ViewLayer.Offers;
using Contacts.ViewLayer.Offers.Orders;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Unity;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Common.Application;
using PrilaDex.Common.Application.ViewModels.CardIndex;
using PrilaDex.Common.Controls.Commands;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Controls.Views;
using PrilaDex.Common.Controls.Views.CardIndex;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Interfaces.ViewModels;
using PrilaDex.Common.Module.Helpers;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Handel.ApplicationLayer.Interfaces.Reports;
using PrilaDex.Handel.ApplicationLayer.Services.Reports;
using PrilaDex.Handel.ApplicationLayer.ViewModels;
using PrilaDex.Handel.ApplicationLayer.ViewModels.Reports;
using PrilaDex.Handel.BusinessLayer.DTO.Report;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.ViewModels.Documents;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.Users.Interfaces.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Consts = PrilaDex.Handel.Interfaces.Consts.Clasifications;

namespace Contacts.Module
{
    /// <summary>
    /// Prism loads this module only after the module named ContactManagerBaseModule. All
    /// constructor arguments are supplied by the Unity container when the module is created.
    /// </summary>
    [ModuleDependency("ContactManagerBaseModule")]
    [Module(ModuleName = "NewOfferModule")]
    public class NewOfferSQLModule : IModule
    {
        private readonly IShellNavigator shellNavigator;
        private readonly IAppNavigator appNavigator;
        private readonly IUnityContainer container;
        private readonly ICardIndexFormsNavigator cardIndexFormsNavigator;
        private readonly ICardIndexMenuOperationsRegister menuOperationsRegister;
        private readonly IHmfContextManager hmfContextManager;
        private readonly IShowMessage showMessageService;
        private readonly ILoginService loginService;
        /// <summary>
        /// Initialized in Initialize with the offers card-index view name, a fixed Guid and a
        /// number. Those values are passed through as given.
        /// </summary>
        private readonly CardIndexSQLViewRefresher cardIndexSQLViewRefresher;
        private readonly IModulePermissionManager modulePermissionManager;
        private readonly IHmfViewRegistry hmfViewRegistry;
        private readonly ICurrenciesRepository currenciesRepository;
        private readonly IWorkParametersRepository workParametersRepository;
        /// <summary>
        /// Set from ModernOffersVisible on logon and cleared on logoff. The navigation item, the
        /// menu command and CanNavigateToOffers all read it, so it alone gates opening the offers
        /// card index.
        /// </summary>
        private bool canNavigateToModernOffers;
        /// <summary>
        /// Created in RegisterFileControls and used as the File menu item's command. The logon and
        /// logoff handlers call RaiseCanExecuteChanged on it, so it must exist before any logon
        /// event arrives.
        /// </summary>
        private DelegateCommand navigateToOffersCommand;
        /// <summary>
        /// Starts collapsed. Its visibility is switched only by the logon handler.
        /// </summary>
        private MenuItem newOffersMenuItem;

        /// <summary>
        /// Only stores dependencies and hooks events. Container registrations wait for Initialize,
        /// which Prism calls after construction.
        /// </summary>
        public NewOfferSQLModule(IShellNavigator shellNavigator, IAppNavigator appNavigator,
    IUnityContainer container, ICardIndexFormsNavigator cardIndexFormsNavigator,
    ICardIndexMenuOperationsRegister menuOperationsRegister, IHmfContextManager hmfContextManager,
    IShowMessage showMessageService, ILoginService loginService, CardIndexSQLViewRefresher cardIndexSQLViewRefresher,
    IModulePermissionManager modulePermissionManager, IHmfViewRegistry hmfViewRegistry,
    ICurrenciesRepository currenciesRepository, IWorkParametersRepository workParametersRepository)
        {
            this.shellNavigator = shellNavigator;
            this.appNavigator = appNavigator;
            this.container = container;
            this.cardIndexFormsNavigator = cardIndexFormsNavigator;
            this.menuOperationsRegister = menuOperationsRegister;
            this.loginService = loginService;
            this.cardIndexSQLViewRefresher = cardIndexSQLViewRefresher;
            this.modulePermissionManager = modulePermissionManager;
            this.hmfViewRegistry = hmfViewRegistry;
            this.currenciesRepository = currenciesRepository;
            this.workParametersRepository = workParametersRepository;
            this.hmfContextManager = hmfContextManager;
            this.showMessageService = showMessageService;
            // Registers the form handler early, so OpenForm requests for the offer form are
            // answered as soon as the module exists.
            RegisterCardIndexFormsNavigatorHandler();

            // The logon handler touches navigateToOffersCommand and newOffersMenuItem, which are
            // assigned in Initialize. Logon events are therefore expected only after Initialize
            // has run.
            loginService.UserLoggedOn += LoginService_UserLoggedOn;
            loginService.UserLoggedOff += LoginService_UserLoggedOff;
        }

        /// <summary>
        /// On logoff the flag is cleared and CanExecuteChanged is raised. The menu command then
        /// reports false, but the menu item keeps whatever visibility it had.
        /// </summary>
        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            this.canNavigateToModernOffers = false;
            navigateToOffersCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Recomputes access for the new user. It shows or collapses the File menu item, refreshes
        /// the command state and, when the module permission holds, adds the embedded settings view
        /// and order command.
        /// </summary>
        private void LoginService_UserLoggedOn(object sender, EventArgs e)
        {
            // ModernOffersVisible already includes the module permission check. A user without
            // permission therefore gets false here, whatever the work parameter says.
            this.canNavigateToModernOffers = ModernOffersVisible();
            if (!canNavigateToModernOffers)
            {
                newOffersMenuItem.Visibility = Visibility.Collapsed;
            }
            else
            {
                newOffersMenuItem.Visibility = Visibility.Visible;
            }
            navigateToOffersCommand.RaiseCanExecuteChanged();
            // This runs on every logon where the permission holds, so each such logon repeats the
            // registrations with hmfViewRegistry.
            if (modulePermissionManager.HasModulePermission())
            {
                RegisterEmbeddedControls();
            }
        }

        /// <summary>
        /// Adds the offer print-template view under the settings tree path "Oferty" &gt; "Szablon
        /// wydruku". It also adds an order command that calls ShowOfferForOrder.
        /// </summary>
        private void RegisterEmbeddedControls()
        {
            hmfViewRegistry.AddSettingsView(typeof(OfferEditReportTemplateView), new TreeNode("Oferty"), new TreeNode("Szablon wydruku"));
            hmfViewRegistry.AddOrderCommand(new MenuCommand(ShowOfferForOrder), "Pokaż ofertę związaną z zamówieniem");
        }

        /// <summary>
        /// Callback used in two modes. With test set, it only reports whether the order has a
        /// linked offer (any non-zero id counts), for example to enable the command. Otherwise it
        /// opens the linked offer, or shows an error and returns false.
        /// </summary>
        private bool ShowOfferForOrder(int orderId, bool test)
        {
            // Test mode resolves IOrderService only when orderId is non-zero. An order id of 0
            // returns false without a lookup.
            if (test)
            {
                var offerId = 0;
                if (orderId != 0)
                {
                    offerId = this.container.Resolve<IOrderService>().GetOfferId(orderId);
                }
                return offerId != 0;
            }

            // Open mode needs a positive offer id. An orderId of 0, or an offer id of 0 or below,
            // falls through to the error message.
            if (orderId != 0)
            {
                var orderService = container.Resolve<IOrderService>();
                var offerId = orderService.GetOfferId(orderId);
                if (offerId > 0)
                {
                    // The modern/classic choice is re-checked on each call through
                    // ModernOffersVisible, not read from the cached canNavigateToModernOffers
                    // flag.
                    if (ModernOffersVisible())
                    {
                        appNavigator.ShowViewAsync<OfferDocumentDetailsMasterView>(() =>
                        {
                            var view = container.Resolve<OfferDocumentDetailsMasterView>();
                            ((OfferDocumentDetailsMasterViewModel)view.DataContext).Open(offerId);
                            return view;
                        },
                        new OpenViewParams()
                        {
                            OpenNewIfExists = false,
                            ViewType = typeof(OfferDocumentDetailsMasterView).ToString(),
                            ContentId = offerId,
                            OpenUsingLastFrameParams = true,
                            Size = new Size(815, 645),
                            Position = new Point(0, 0),
                            ProgressDelay = 0,
                            ShowProgressControl = true,
                        });                        
                    }
                    else
                    {
                        // Classic path: the view is resolved and given the offer id before
                        // ShowViewAsync runs. The factory lambda just returns that prepared
                        // instance, and default OpenViewParams are used.
                        var offerDetailsMasterView = container.Resolve<OfferDetailsMasterView>();
                        offerDetailsMasterView.SetOffer(offerId);
                        appNavigator.ShowViewAsync<OfferDetailsMasterView>(
                        () =>
                        {
                            return offerDetailsMasterView;
                        }, new OpenViewParams());
                    }
                    return true;
                }
            }
            // Reached both when orderId is 0 and when no positive offer id is found.
            showMessageService.ShowError("Nie znaleziono oferty związanej ze wskazanym zamówieniem.");
            return false;
        }

        /// <summary>
        /// Notification that the module has been initialized and can do essential init stuff now.
        /// </summary>
        public void Initialize()
        {
            // Order matters here. Services and command plugins are registered before handlers and
            // navigation, and RegisterFileControls creates the command and menu item that the
            // logon handlers later use.
            RegisterServicesInContainer();
            RegisterRoutedUICommands();
            RegisterRoutedUICommandsHandlers();
            InitializeNavigation();
            RegisterFileControls();
            // Lets the shared related-documents list open offers. CanOpenRealtedOffer chooses the
            // entries and OpenRealtedOffer opens them.
            RegisterOfferAsRelatedDocument();

            cardIndexSQLViewRefresher.Init("OffersCardIndexView", new Guid("EE404B8A-9B48-4A8F-8DA7-AA744A5EAAD8"), 1);
            // The card-index menu asks modules for extra operations through this event. The
            // handler answers only for the card index named "Oferty".
            menuOperationsRegister.MenuOperationsNeeded += MenuOperationsRegister_MenuOperationsNeeded;
        }

        /// <summary>
        /// Hands a pair of callbacks to ICustomRelatedDocumentsOpener: a predicate that picks the
        /// documents and an action that opens them.
        /// </summary>
        private void RegisterOfferAsRelatedDocument()
        {
            var openOfferService = container.Resolve<ICustomRelatedDocumentsOpener>();
            openOfferService.RegisterRelatedDocument(OpenRealtedOffer, CanOpenRealtedOffer);
        }

        /// <summary>
        /// A related document counts as an offer only when its GroupDescription is exactly
        /// "Oferta". The comparison is case-sensitive.
        /// </summary>
        private bool CanOpenRealtedOffer(RelatedDocuments arg)
        {
            if (arg.GroupDescription != "Oferta")
                return false;

            return true;
        }

        /// <summary>
        /// Opens the offer form in Open state with the related document's Id.
        /// CardIndexOpenFormExecuted turns that into viewModel.Open(Id).
        /// </summary>
        private void OpenRealtedOffer(RelatedDocuments obj)
        {
            var openEditFormArgs = new OpenEditFormArgs("Dokument Oferty", FormState.Open, obj.Id);
            cardIndexFormsNavigator.OpenForm(openEditFormArgs); 
        }

        /// <summary>
        /// ContainerControlledLifetimeManager makes those registrations single instances for the
        /// container. The others without a lifetime manager get a new instance on each Resolve.
        /// </summary>
        private void RegisterServicesInContainer()
        {
            // OfferKindsRepository is registered under two interfaces, each with its own lifetime
            // manager.
            container.RegisterType<ICardIndexKindRepository<OfferKind>, OfferKindsRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<IOfferKindsRepository, OfferKindsRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<INewOfferRepository, NewOfferRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<INewOfferService, Contacts.ApplicationLayer.ApplicationServices.NewOffer.NewOfferService>();
            // Every resolved additional-fields view model for offer documents gets its
            // ClasificationGuid property set to the offer additional-fields classification
            // constant.
            container.RegisterType<IDocumentAdditionalFieldsViewModel<IOfferDocumentDTO>, DocumentAdditionalFieldsViewModel<IOfferDocumentDTO>>(new InjectionProperty("ClasificationGuid", Consts.OfferAdditionalFieldsClasificationGuid));
            container.RegisterTypeWithOurPolicy<ICardIndexQueryableSource<OfferCardIndexDTO>, OffersCardIndexQueryableSource>();
            // Unity resolves an array type to all named registrations of the element type. The
            // three named form commands added in RegisterFormCommands therefore reach anyone who
            // asks for the IEnumerable of plugins.
            container.RegisterType<IEnumerable<ICommandPlugin<OfferDocumentDTO>>, ICommandPlugin<OfferDocumentDTO>[]>();
            container.RegisterType<IEnumerable<IOfferDocumentServicePlugin>, IOfferDocumentServicePlugin[]>();
            container.RegisterType<ICardIndexTagRepository<OfferCardIndexDTO>, OfferTagsRepository>();
            container.RegisterType<IOffersCardIndexCustomFiltersService, OffersCardIndexCustomFiltersService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IOfferDataSourceService, OfferDocumentDataSourceService>();
            container.RegisterType<IPrintReportObjectsGenerator<OfferRootDtoForReport, PositionDtoForReport>, PrintReportObjectsGenerator<OfferRootDtoForReport, PositionDtoForReport>>();

            // Adds the filter sidebar and the kinds sidebar to the offers card index. The kinds
            // sidebar is wired to the kind callbacks in the SideBar region and to the "Offers"
            // name.
            container.RegisterFiltersSideBar<OfferCardIndexDTO>();
            container.RegisterKindsSideBar<OfferCardIndexDTO, OfferKind>(CheckCanSaveKinds, OpenNewKindView, OpenEditKindView, CheckCanSetKinds, "Offers");

            // The tag chooser uses the same "Offers" name and the named column template for tag
            // display in the grid.
            container.RegisterQuickTagChooser<OfferCardIndexDTO>("Offers", "OffersCardIndexTagColumnTemplate");
            container.RegisterType<IOfferArticleQuantityCompletedService, OfferArticleQuantityCompletedService>();
        }

        /// <summary>
        /// Plugin registration (what the UI shows) and handler registration (what runs) are
        /// separate steps. Both are needed before a command does anything.
        /// </summary>
        private void RegisterRoutedUICommands()
        {
            RegisterCardIndexCommands();
            RegisterFormCommands();
        }

        private void RegisterRoutedUICommandsHandlers()
        {
            RegisterCardIndexCommandHandlers();
            RegisterFormCommandHanddlers();
        }

        #region SideBar

        /// <summary>
        /// Kinds sidebar callback. Setting kinds on offers is always allowed.
        /// </summary>
        private bool CheckCanSetKinds()
        {
            return true;
        }

        /// <summary>
        /// Opens the kind editor for an existing kind id in a dialog. The view is disposed when the
        /// using block ends, after ShowDialog returns.
        /// </summary>
        private void OpenEditKindView(int obj)
        {
            using (var view = container.Resolve<OfferKindView>())
            {
                view.InitializeView(obj);
                shellNavigator.ShowDialog(view, "Rodzaje ofert", WindowLayoutType.General);
            }
        }

        /// <summary>
        /// Same dialog as OpenEditKindView, but InitializeView is not called, so the view starts
        /// without an existing kind.
        /// </summary>
        private void OpenNewKindView()
        {
            using (var view = container.Resolve<OfferKindView>())
            {
                shellNavigator.ShowDialog(view, "Rodzaje ofert", WindowLayoutType.General);
            }
        }

        /// <summary>
        /// Kinds sidebar callback. Saving kinds is always allowed.
        /// </summary>
        private bool CheckCanSaveKinds()
        {
            return true;
        }
        #endregion SideBar

        #region Navigation
        /// <summary>
        /// Adds the "Oferty" entry under "Contact Manager". Both its can-execute callback and its
        /// visibility lambda read canNavigateToModernOffers, so it stays hidden and disabled until
        /// a logon sets the flag.
        /// </summary>
        private void InitializeNavigation()
        {           
            shellNavigator.AddNavigationItem("ContactManager_NewOffers",
                    "Contact Manager",
                    "Oferty",
                    NavigateToOffers,
                    CanNavigateToOffers,
                    () => canNavigateToModernOffers,
                    1000);
        }

        /// <summary>
        /// Creates the File menu entry for the offers card index. It starts collapsed, and only the
        /// logon handler shows it.
        /// </summary>
        public void RegisterFileControls()
        {
            // NavigateToOffers and CanNavigateToOffers are shared with the navigation item, so
            // both entry points behave the same.
            navigateToOffersCommand = new DelegateCommand(NavigateToOffers, CanNavigateToOffers);
            newOffersMenuItem = new MenuItem()
            {
                Header = "Oferty",
                Command = navigateToOffersCommand,
                Visibility = Visibility.Collapsed
            };
            shellNavigator.AddMenuItem("MenuFile", newOffersMenuItem);
        }

        /// <summary>
        /// Reads work parameter 1286. Access is granted only when the parameter exists, its
        /// NumericValue is 0 or 1, and the user has the module permission.
        /// </summary>
        private bool ModernOffersVisible()
        {
            var wp = workParametersRepository.GetParameterById(1286);
            // && binds tighter than ||, so this reads (wp != null && value == 0) || (wp != null &&
            // value == 1). Traced: null gives false, 0 gives true, 1 gives true, 2 gives false.
            var workParamValue = wp != null && wp.NumericValue == 0 || wp != null && wp.NumericValue == 1 ? true : false;
            // The permission check is applied last and overrides the parameter value.
            if (!modulePermissionManager.HasModulePermission())
                return false;

            return workParamValue;
        }

        private bool CanNavigateToOffers()
        {
            return canNavigateToModernOffers;
        }

        /// <summary>
        /// Opens the offers card index full screen with a progress control shown immediately. The
        /// container builds the view inside the factory lambda.
        /// </summary>
        private void NavigateToOffers()
        {
            appNavigator.ShowViewAsync<OffersCardIndexView>(
            () =>
            {
                return container.Resolve<OffersCardIndexView>();
            }, new OpenViewParams
            {
                ViewType = typeof(OffersCardIndexView).ToString(),
                OpenFullScreen = true,
                Title = "Oferty",
                ShowProgressControl = true,
                ProgressDelay = 0
            });
        }
        #endregion Navigation

        #region Form Commands

        /// <summary>
        /// Registers three named toolbar plugins for the offer details view. Each wraps a routed
        /// command, two Func&lt;bool&gt; callbacks, a key gesture, a header text and an icon name.
        /// The handlers are bound separately in RegisterFormCommandHanddlers.
        /// </summary>
        private void RegisterFormCommands()
        {
            // The registration name keeps this plugin distinct from the other two. Unity's array
            // resolution then returns all three.
            container.RegisterType<ICommandPlugin<OfferDocumentDTO>, DetailsViewCommandWrapperPlugin<OfferDocumentDTO>>("CreateOrderCommand",
                new InjectionConstructor(NewOfferUICommands.CreateOrder,
                    new Func<bool>(() =>
                    {
                        return true;
                    }),
                    new Func<bool>(() =>
                    {
                        return false;
                    }), new KeyGesture(Key.W, ModifierKeys.Alt)),
                    new InjectionProperty("HeaderInfo", "Utwórz zamówienie"),
                    new InjectionProperty("ImageSourceName", "PublishDocumentIcon"));
                        // Same shape as the create-order plugin, but it wraps the copy-offer
                        // command with its own header and icon.
                        container.RegisterType<ICommandPlugin<OfferDocumentDTO>, DetailsViewCommandWrapperPlugin<OfferDocumentDTO>>("CopyOfferCommand",
                new InjectionConstructor(NewOfferUICommands.CopyOffer,
                    new Func<bool>(() =>
                    {
                        return true;
                    }),
                    new Func<bool>(() =>
                    {
                        return false;
                    }), new KeyGesture(Key.W, ModifierKeys.Alt)),
                    new InjectionProperty("HeaderInfo", "Kopiuj ofertę"),
                    new InjectionProperty("ImageSourceName", "CopyDocumentIcon"));
            // Same shape again, for printing the offer, with the print icon.
            container.RegisterType<ICommandPlugin<OfferDocumentDTO>, DetailsViewCommandWrapperPlugin<OfferDocumentDTO>>("PrintOfferCommand",
                new InjectionConstructor(NewOfferUICommands.PrintOffer,
                    new Func<bool>(() =>
                    {
                        return true;
                    }),
                    new Func<bool>(() =>
                    {
                        return false;
                    }), new KeyGesture(Key.W, ModifierKeys.Alt)),
                    new InjectionProperty("HeaderInfo", "Drukuj ofertę"),
                    new InjectionProperty("ImageSourceName", "PrintIcon"));
        }

        /// <summary>
        /// Binds execute and can-execute handlers to the three form commands. The print command is
        /// also used by the card-index "Wydruki" plugin, so PrintOffer must handle both parameter
        /// kinds.
        /// </summary>
        private void RegisterFormCommandHanddlers()
        {
            shellNavigator.RegisterCommand(NewOfferUICommands.CreateOrder, CreateOrder, CanCreateOrder);
            shellNavigator.RegisterCommand(NewOfferUICommands.CopyOffer, CopyOffer, CanCopyOffer);
            shellNavigator.RegisterCommand(NewOfferUICommands.PrintOffer, PrintOffer, CanPrintOffer);
        }

        /// <summary>
        /// From the details view, print is enabled only when the form tracks a current item id, so
        /// an unsaved document cannot print. Any other parameter, such as the card index one,
        /// leaves printing enabled.
        /// </summary>
        private void CanPrintOffer(object sender, CanExecuteRoutedEventArgs e)
        {
            if (!(e.Parameter is DetailsViewCommandParam p))
            {
                e.CanExecute = true;
                return;
            }

            var id = p.GetInterface<ICurrentItemTracking>().GetCurrentItemId();
            e.CanExecute = id != null;
        }

        /// <summary>
        /// Opens the print dialog for one offer and takes the document id from whichever parameter
        /// kind arrived.
        /// </summary>
        private void PrintOffer(object sender, ExecutedRoutedEventArgs e)
        {
            var view = container.Resolve<OfferPrintReportInstanceView>();
            PrintReportInstanceViewModel vm = view.GetViewModel();
            // A details-view parameter supplies the tracked current item id. Anything else is
            // treated as a card-index parameter, whose CurrentItemId must have a value.
            if (e.Parameter is DetailsViewCommandParam)
            {
                var p = e.Parameter as DetailsViewCommandParam;
                vm.DocumentId = (int)p.GetInterface<ICurrentItemTracking>().GetCurrentItemId();
            }
            else
            {
                var p = e.Parameter as CardIndexCommandParam;
                vm.DocumentId = p.CurrentItemId.Value;
            }

            shellNavigator.ShowDialog(view, "Wydruk dokumentu", WindowLayoutType.Dialog);
        }

        /// <summary>
        /// Copy is enabled only from the details view, and only when the current item id is set and
        /// not 0.
        /// </summary>
        private void CanCopyOffer(object sender, CanExecuteRoutedEventArgs e)
        {
            var cmd = e.Parameter as DetailsViewCommandParam;
            if (cmd == null)
            {
                e.CanExecute = false;
                return;
            }

            var id = cmd.GetInterface<ICurrentItemTracking>().GetCurrentItemId();
            // Example: an unsaved document with id 0 gives false, and an id of 15 gives true.
            e.CanExecute = id != null && (id as int?) != 0;
        }

        /// <summary>
        /// Closes the source details view first when it allows closing, then copies by its tracked
        /// id through CopyOffer(int). The copy runs even when CanClose returns false.
        /// </summary>
        private void CopyOffer(object sender, ExecutedRoutedEventArgs e)
        {
            var cmd = e.Parameter as DetailsViewCommandParam;
            if (cmd == null)
                return;

            var viewModel = cmd.GetInterface<DocumentBaseViewModel<IOfferDocumentDTO>>();
            // Setting DialogResult to true is how this view model is closed here. It happens only
            // after CanClose agrees.
            if (viewModel.CanClose())
            {
                viewModel.DialogResult = true;
            }

            // The id is read from the tracking interface after the close attempt. CanCopyOffer has
            // already ensured it is non-null and non-zero.
            var documentTracking = cmd.GetInterface<ICurrentItemTracking>();
            CopyOffer((int)documentTracking.GetCurrentItemId());
        }

        /// <summary>
        /// Create Order needs all of the following: a details-view parameter, a current offer id,
        /// at least one selected article, and no order already generated when the parent is the
        /// master view model.
        /// </summary>
        private void CanCreateOrder(object sender, CanExecuteRoutedEventArgs e)
        {
            var cmd = e.Parameter as DetailsViewCommandParam;
            if (cmd == null)
            {
                e.CanExecute = false;
                return;
            }

            var id = cmd.GetInterface<ICurrentItemTracking>().GetCurrentItemId();
            if (id == null)
            {
                e.CanExecute = false;
                return;
            }

            // An empty selection disables the command. CreateOrder builds order lines only from
            // the selected articles.
            var selectedArticles = cmd.GetInterface<ISelectedItemsTracking<OfferArticle>>().GetSelectedItems();
            if (!selectedArticles.Any())
            {
                e.CanExecute = false;
                return;
            }

            // A parent of any other type skips the IsOrderGenerated check, and the command is
            // enabled.
            var parent = cmd.Parent as OfferDocumentDetailsMasterViewModel;
            var detailsMasterViewModel = parent as OfferDocumentDetailsMasterViewModel;
            if (parent != null && detailsMasterViewModel.IsOrderGenerated)
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = true;

        }

        /// <summary>
        /// Builds a list of OfferArticle copies for the selected articles, reduced by the
        /// quantities already completed. It maps the offer into an entity with its currency id
        /// resolved, then opens the order-generation dialog with both.
        /// </summary>
        private void CreateOrder(object sender, ExecutedRoutedEventArgs e)
        {
            var cmd = e.Parameter as DetailsViewCommandParam;
            if (cmd == null)
                return;

            var articleTracking = cmd.GetInterface<ISelectedItemsTracking<OfferArticle>>();
            var offerDocumentViewModel = cmd.GetInterface<IDocumentBaseViewModel<IOfferDocumentDTO>>();

            //Oferta dla której został zaznaczony artykuł
            var articleOffers = articleTracking.GetSelectedItems().ToList();
            // Reports how much of each offer article has already been completed, looked up by
            // offer id, article line id, unit and catalog article id.
            var quantityCompletedService = container.Resolve<IOfferArticleQuantityCompletedService>();

            //Następna kopia listy artykułów oferty i wypełnienei informacji z frameworka o ofercie
            var converted = new List<OfferArticle>();
            // Order lines follow the selection order. Articles that are not selected never reach
            // the order dialog.
            foreach (var article in articleOffers)
            {
                // offerDocumentViewModel.Id.Value assumes a saved offer. CanCreateOrder already
                // requires a current item id.
                var quantity = quantityCompletedService.GetQuantityCompleted(offerDocumentViewModel.Id.Value, article.Id, article.UnitOfMeasurement, article.ArticleId);
                var actualQuantity = article.Quantity;

                // The remaining quantity is clamped at zero. Example: quantity 10 with 4 completed
                // gives 6, and 10 with 12 completed gives 0. When nothing is completed, the full
                // quantity stays.
                if (quantity > 0)
                {
                    if (actualQuantity - quantity > 0)
                    {
                        actualQuantity = actualQuantity - quantity;

                    }
                    else
                    {
                        actualQuantity = 0;
                    }
                }
                // Net, gross and VAT values are kept when the quantity is unchanged, and otherwise
                // scaled by unit value times the remaining quantity. Example: net 100 for 10 units
                // with 6 remaining gives 100/10*6 = 60. The name falls back from ArticleName to
                // ProductDescription to empty, and IsFromCatalog needs a positive ArticleId.
                var convertedArticle = new OfferArticle()
                {
                    Id = article.Id,
                    OfferId = offerDocumentViewModel.Id.Value,
                    ArticleId = article.ArticleId ?? 0,
                    ArticleName = !string.IsNullOrEmpty(article.ArticleName)
                    ? article.ArticleName : !string.IsNullOrEmpty(article.ProductDescription)
                    ? article.ProductDescription : string.Empty,
                    ArticleCode = article.ArticleCode != null ? article.ArticleCode : string.Empty,
                    UnitOfMeasurement = article.UnitOfMeasurement,
                    VatRateId = article.VatRateId,
                    IsCustomDiscount = article.IsCustomDiscount,
                    DiscountAmount = article.DiscountAmount,
                    DiscountPercent = article.DiscountPercent,
                    StartPrice = article.StartPrice,
                    PriceListPrice = article.PriceListPrice,
                    Price = article.Price,
                    NonCatalogArticleName = article.NonCatalogArticleName,
                    Quantity = actualQuantity,
                    ValueAfterDiscount = article.ValueAfterDiscount,
                    ValueBeforDiscount = article.ValueBeforDiscount,                    
                    IsFromCatalog = article.ArticleId.HasValue && article.ArticleId.Value > 0,
                    PriceType = article.PriceType,
                    ValueNet = actualQuantity == article.Quantity ? article.ValueNet : (article.ValueNet / article.Quantity) * actualQuantity,
                    ValueGross = actualQuantity == article.Quantity ? article.ValueGross : (article.ValueGross / article.Quantity) * actualQuantity,
                    ValueVAT = actualQuantity == article.Quantity ? article.ValueVAT : (article.ValueVAT / article.Quantity) * actualQuantity,
                    OrdinalNumber = article.OrdinalNumber,
                    PlannedCompletionDate = article.PlannedCompletionDate
                };
                converted.Add(convertedArticle);
            }

            //Dane o ofercie, potrzeba walutę
            var offer = OfferAndOfferDtoMapHelper.MaptOfferDtoToOfferEntity(offerDocumentViewModel.GetData(), null);
            // The mapped entity carries the currency as a shortcut. The id is looked up only for a
            // non-empty shortcut and stays null when no currency matches.
            if (!string.IsNullOrEmpty(offer.Currency))
            {
                offer.CurrencyId = currenciesRepository.GetByShortcut(offer.Currency)?.Id;
            }

            //Zaznaczone artykuły, obsługa zaznaczonych artykułów
            var view = container.Resolve<CreateOrderView>();
            // The view receives the recalculated lines and the offer entity before the dialog is
            // shown.
            view.SetContext(converted, offer);
            shellNavigator.ShowDialog(view, "Generowanie zamówienia", WindowLayoutType.Dialog);
        }

        #endregion Form Commands

        #region CardIndex Commands

        /// <summary>
        /// Defines the offers card-index toolbar and menu. In each entry, the two lambdas and
        /// optional gestures are passed as-is to RegisterCommandPlugin. An underscore in a header
        /// marks the WPF access key.
        /// </summary>
        void RegisterCardIndexCommands()
        {
            // Edit is bound to double-click and Enter. Its handler ignores rows without a positive
            // current id.
            container.RegisterCommandPlugin<OfferCardIndexDTO>(
                        "_Edytuj",
                        "",
                        NewOfferUICommands.EditOffer,
                        () => false,
                        () => true,
                        new MouseGesture(MouseAction.LeftDoubleClick), new KeyGesture(Key.Return));

            container.RegisterCommandPlugin<OfferCardIndexDTO>(
                        "_Nowy",
                        "AddIcon2",
                        NewOfferUICommands.NewOffer,
                        () => true,
                        () => false,
                        new KeyGesture(Key.N, ModifierKeys.Control));
            // Adds the "Operacje" menu. MenuOperationsRegister_MenuOperationsNeeded supplies its
            // entries, which use the "Operacje~/!" prefix.
            container.RegisterCommandPluginWithMenu<OfferCardIndexDTO>("Operacje", "OperationsIcon", "Oferty", "Operacje");

            container.RegisterCommandPlugin<OfferCardIndexDTO>(
                        "_Filtr na towar",
                        "FilterIcon",
                        NewOfferUICommands.ArticleFilter,
                        () => true,
                        () => false, new KeyGesture(Key.F, ModifierKeys.Control));

            container.RegisterCommandPluginSeparator<OfferCardIndexDTO>("Separator1", "-", "",
                NewOfferUICommands.Separator, () => false, () => true);

            container.RegisterCommandPlugin<OfferCardIndexDTO>(
                        "Z_aznacz wszystkie",
                        "",
                        NewOfferUICommands.SelectAllOffers,
                        () => false,
                        () => true, new KeyGesture(Key.A, ModifierKeys.Control));

            container.RegisterCommandPlugin<OfferCardIndexDTO>(
                        "Odwróć selekcję",
                        "",
                        NewOfferUICommands.ReverseSelection,
                        () => false,
                        () => true, new KeyGesture(Key.I, ModifierKeys.Control));

            container.RegisterCommandPluginSeparator<OfferCardIndexDTO>("Separator2", "-", "",
                NewOfferUICommands.Separator, () => false, () => true);

            container.RegisterCommandPlugin<OfferCardIndexDTO>(
                        "Ekspor_t",
                        "ExportIcon",
                        NewOfferUICommands.ExportToExcel,
                        () => true,
                        () => false);

            // This entry reuses the details-view print command, so PrintOffer's card-index branch
            // serves it.
            container.RegisterCommandPlugin<OfferCardIndexDTO>(
                       "Wydruki",
                       "PrintIcon",
                       Contacts.Interfaces.Commands.NewOfferUICommands.PrintOffer);

            // A second plugin for the same NewOffer command and Ctrl+N, with a different header
            // and reversed lambdas. Both run NewOfferExecuted.
            container.RegisterCommandPlugin<OfferCardIndexDTO>(
                 "_Nowa oferta",
                 "",
                 NewOfferUICommands.NewOffer,
                 () => false,
                 () => true, new KeyGesture(Key.N, ModifierKeys.Control));
            container.RegisterCommandPlugin<OfferCardIndexDTO>(
                         "Kopiuj do s_chowka",
                         "",
                         NewOfferUICommands.CopyOfferToClipboard,
                         () => false,
                         () => true, new KeyGesture(Key.C, ModifierKeys.Control));

            // Refresh uses the shared grid command, so no handler is registered here.
            container.RegisterCommandPlugin<OfferCardIndexDTO>("Odśwież", "RefreshIcon", CardIndexGridControlCommands.Refresh);

            container.RegisterCommandPluginSeparator<OfferCardIndexDTO>("Separator3", "-", "",
                NewOfferUICommands.Separator, () => false, () => true);

            container.RegisterCommandPlugin<OfferCardIndexDTO>(
                        "Usuwanie ofert",
                        "",
                        NewOfferUICommands.RemoveOffer,
                        () => false,
                        () => true);
        }

        /// <summary>
        /// Binds the card-index routed commands to their handlers. Separator has no handler, and
        /// Refresh and PrintOffer are bound elsewhere.
        /// </summary>
        private void RegisterCardIndexCommandHandlers()
        {
            shellNavigator.RegisterCommand(NewOfferUICommands.NewOffer, NewOfferExecuted, CanExecuteNewOffer);
            shellNavigator.RegisterCommand(NewOfferUICommands.EditOffer, EditOfferExecuted, CanExecuteEditOffer);
            shellNavigator.RegisterCommand(NewOfferUICommands.ExportToExcel, ExportToExcelExecuted, CanExecuteExportToExcel);
            shellNavigator.RegisterCommand(NewOfferUICommands.SelectAllOffers, SelectAllOffersExecuted, CanExecuteSelectAllOffers);
            shellNavigator.RegisterCommand(NewOfferUICommands.ReverseSelection, ReverseSelectionExecuted, CanExecuteReverseSelection);
            shellNavigator.RegisterCommand(NewOfferUICommands.RemoveOffer, RemoveOfferExecuted, CanExecuteRemoveOffer);
            shellNavigator.RegisterCommand(NewOfferUICommands.CopyOfferToClipboard, CopyOfferToClipboardExecuted, CanExecuteCopyOfferToClipboard);

            // The article filter command toggles between clearing and choosing a product filter.
            shellNavigator.RegisterCommand(NewOfferUICommands.ArticleFilter, CustomFiltersExecuted, CanExecuteCustomFilters);
        }

        private void CanExecuteCustomFilters(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// When a product filter is active, running the command just clears it. Otherwise it opens
        /// the filter dialog, so the same button switches the filter off and on.
        /// </summary>
        private void CustomFiltersExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var customFilterService = container.Resolve<IOffersCardIndexCustomFiltersService>();
            if (customFilterService.ActiveFilter != OfferProductFilter.Empty)
            {
                customFilterService.ActiveFilter = OfferProductFilter.Empty;
                return;
            }
            var view = container.Resolve<OffersCustomFiltersView>();
            shellNavigator.ShowDialog(view, "Filtrowanie po towarze", WindowLayoutType.General);
        }

        private void CanExecuteCopyOfferToClipboard(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Sender must be the CardIndexControl on which the routed command was raised. The same
        /// holds for the select-all and reverse-selection handlers.
        /// </summary>
        private void CopyOfferToClipboardExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ((CardIndexControl)sender).CopyToClipboard();
        }

        /// <summary>
        /// Remove is enabled for single or multiple selection. When the parameter is not a
        /// CardIndexCommandParam, CanExecute keeps its default value.
        /// </summary>
        private void CanExecuteRemoveOffer(object sender, CanExecuteRoutedEventArgs e)
        {
            var param = e.Parameter as CardIndexCommandParam;
            if (param == null)
                return;

            var listVM = param.GetInterface<IListViewModel>();

            // && binds tighter than ||, so a null list view model gives false, and None selection
            // gives false.
            e.CanExecute = listVM != null && listVM.SelectionStatus == SelectionStatus.Single || listVM != null && listVM.SelectionStatus == SelectionStatus.Multi;
        }

        /// <summary>
        /// Asks for confirmation, then deletes the offers matched by the list's active SQL filter
        /// rather than by a list of ids.
        /// </summary>
        private void RemoveOfferExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (showMessageService.ShowQuestion("Czy na pewno chcesz usunąć ofertę?") == MessageResult.No)
                return;

            var service = container.Resolve<INewOfferService>();
            var param = e.Parameter as CardIndexCommandParam;
                        
            // The filter comes from the list view model's GetActiveSqlFilter(true), which decides
            // which offers the removal covers.
            var filter = param.GetInterface<IListViewModel>().GetActiveSqlFilter(true);

            service.RemoveOffersFor(filter);
        }

        private void CanExecuteReverseSelection(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void ReverseSelectionExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ((CardIndexControl)sender).ReverseSelection();
        }

        private void CanExecuteSelectAllOffers(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void SelectAllOffersExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ((CardIndexControl)sender).SelectAll();
        }

        private void CanExecuteEditOffer(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Opens the offer form in Open state from the parameter's Sources.
        /// CardIndexOpenFormExecuted later reads args.ItemId.
        /// </summary>
        private void EditOfferExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var commandParam = e.Parameter as CardIndexCommandParam;
            // A missing parameter, or a null, zero or negative current id, does nothing.
            if (commandParam == null || (commandParam.CurrentItemId ?? 0) <= 0)
                return;
            var openEditFormArgs = new OpenEditFormArgs("Dokument Oferty", FormState.Open, commandParam.Sources);
            cardIndexFormsNavigator.OpenForm(openEditFormArgs);
        }

        private void CanExecuteExportToExcel(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// The ?. skips the export when the parameter offers no IExport interface.
        /// </summary>
        private void ExportToExcelExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            (e.Parameter as CardIndexCommandParam).GetInterface<IExport>()?.ExportGridDataToExcel();            
        }

        private void CanExecuteNewOffer(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// A new offer needs a selected department above 0. Otherwise a message is shown and no
        /// form opens.
        /// </summary>
        private void NewOfferExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (hmfContextManager.GetSelectedDepartment() <= 0)
            {
                showMessageService.ShowMessage("Nie wybrano działu");
                return;
            }
            // The new document is requested in FormState.Copy without DocumentCopyParams.
            // CardIndexOpenFormExecuted reads that combination as "create new" and calls
            // PrepareNewDocument.
            if (e.Parameter is CardIndexCommandParam)
            {
                var commandParam = (CardIndexCommandParam)e.Parameter;
                var openEditFormArgs = new OpenEditFormArgs("Dokument Oferty", FormState.Copy, commandParam.Sources);
                // The kind chosen in the kinds sidebar is passed as KindId. Without it,
                // PrepareNewDocument defaults the kind to 1.
                var kindId = CardIndexPluginsDataHelper.GetSelectedKindId(e.Parameter as CardIndexCommandParam);
                if (kindId != null)
                    openEditFormArgs.NamedParams.Add("KindId", kindId);
                cardIndexFormsNavigator.OpenForm(openEditFormArgs);
            }
        }

        #endregion CardIndex Commands

        #region CardIndexFormsNavigator

        /// <summary>
        /// Registers the form opener with cardIndexFormsNavigator, together with the given number.
        /// </summary>
        private void RegisterCardIndexFormsNavigatorHandler()
        {
            cardIndexFormsNavigator.RegisterHandler(CardIndexOpenFormExecuted, 90);
        }

        /// <summary>
        /// Handles OpenForm requests named "Dokument Oferty" and reports NotHandled for any other
        /// name. Copy state copies from DocumentCopyParams or creates a new document, Open state
        /// opens read-only, and any other state edits.
        /// </summary>
        private CardIndexViewOpenResult CardIndexOpenFormExecuted(OpenEditFormArgs args)
        {
            if (args.FormName == "Dokument Oferty")
            {
                appNavigator.ShowViewAsync<OfferDocumentDetailsMasterView>(
                                        () =>
                                        {
                                            var offerDocumentDetailsView = container.Resolve<OfferDocumentDetailsMasterView>();
                                            var viewModel = (OfferDocumentDetailsMasterViewModel)offerDocumentDetailsView.DataContext;
                                            // Copy covers two cases. With DocumentCopyParams, the
                                            // given offer is copied. Without them, a new document
                                            // is created (the NewOfferExecuted path).
                                            if (args.FormState == FormState.Copy)
                                            {
                                                // CopyOffer(int) puts the source offer id under this
                                                // key.
                                                if (args.NamedParams.ContainsKey("DocumentCopyParams"))
                                                {
                                                    PrepareOfferCopy(args.NamedParams["DocumentCopyParams"], viewModel);
                                                    return offerDocumentDetailsView;
                                                }
                                                PrepareNewDocument(args, viewModel);      
                                                return offerDocumentDetailsView;
                                            }

                                            // Open state comes from editing, related documents and
                                            // order links, all with args.ItemId set.
                                            if (args.FormState == FormState.Open)
                                            {
                                                viewModel.Open(args.ItemId);                                                
                                                return offerDocumentDetailsView;
                                            }

                                            // Any state other than Copy or Open falls through to
                                            // editing args.ItemId.
                                            viewModel.Edit(args.ItemId);
                                            return offerDocumentDetailsView;
                                        },
                                            new OpenViewParams()
                                            {
                                                OpenNewIfExists = false,
                                                ViewType = typeof(OfferDocumentDetailsMasterView).ToString(),
                                                ContentId = (args.FormState == FormState.Copy) ? (object)Guid.NewGuid() : args.ItemId,
                                                OpenUsingLastFrameParams = true,
                                                Size = new Size(815, 645),
                                                Position = new Point(0, 0),
                                                ProgressDelay = 0,
                                                ShowProgressControl = true,
                                            });
                // Handled is returned as soon as the view is requested, even though ShowViewAsync
                // opens it asynchronously.
                return CardIndexViewOpenResult.Handled;
            }
            return CardIndexViewOpenResult.NotHandled;
        }

        /// <summary>
        /// The copy parameter is unboxed to int, so DocumentCopyParams must hold a boxed int.
        /// </summary>
        private void PrepareOfferCopy(object v, OfferDocumentDetailsMasterViewModel viewModel)
        {
            viewModel.InitializeCopy((int)v);
        }

        /// <summary>
        /// Builds NewDocumentParameters from the optional KindId named parameter. Catalog and
        /// document type are left null.
        /// </summary>
        private static void PrepareNewDocument(OpenEditFormArgs args, OfferDocumentDetailsMasterViewModel viewModel)
        {
            // Example: NamedParams with KindId 3 gives kind 3, and without the key the kind
            // becomes 1.
            int? kindId = args.NamedParams.ContainsKey("KindId") ? (int?)args.NamedParams["KindId"] : null;
            var sourceParams = new NewDocumentParameters()
            {
                KindId = !kindId.HasValue ? 1 : kindId,
                CatalogId = null,
                DocumentTypeId = null
            };
            viewModel.NewDocument(sourceParams);
        }



        #endregion CardIndexFormsNavigator

        #region Menu Operations Register

        /// <summary>
        /// Adds the offers card-index "Operacje" entries: copy, set tag, a separator and remove.
        /// Each entry has a DelegateCommand with its can-execute callback.
        /// </summary>
        private void MenuOperationsRegister_MenuOperationsNeeded(object sender, MenuOperationsNeededEventArgs e)
        {
            // Match by card-index name, so the entries are added only to the card index called
            // "Oferty".
            if (e.CardIndexName == "Oferty")
            {
                e.MenuOperations.Add(new CardIndexMenuOperation("Operacje~/!Kopiuj ofertę", null, new DelegateCommand<CardIndexOperationCommandParam>(CopyOfferExecuted, CanExecuteCopyOffer), 1, "Operacje~/!Kopiuj ofertę", 1));
                e.MenuOperations.Add(new CardIndexMenuOperation("Operacje~/!Ustaw znacznik", null, new DelegateCommand<CardIndexOperationCommandParam>(SetTagExecuted, CanExecuteSetTag), 2, "Operacje~/!Ustaw znacznik", 2));
                e.MenuOperations.Add(new CardIndexMenuOperation("Operacje~/!-", null, null, 3));
                e.MenuOperations.Add(new CardIndexMenuOperation("Operacje~/!Usuń ofertę", null, new DelegateCommand<CardIndexOperationCommandParam>(RemoveOfferExecuted, CanExecuteRemoveOffer), 1, "Operacje~/!Usuń ofertę", 4));
            }
        }

        /// <summary>
        /// Menu-operation variant of remove. It reads the selection status straight from the parent
        /// list view model, which must be an IListViewModel here.
        /// </summary>
        private bool CanExecuteRemoveOffer(CardIndexOperationCommandParam arg)
        {
            var vm = arg.Parent as IListViewModel;
            return vm.SelectionStatus == SelectionStatus.Single || vm.SelectionStatus == SelectionStatus.Multi;
        }

        /// <summary>
        /// Same confirm-then-delete-by-active-filter logic as the routed-command remove, reached
        /// through the Operacje menu.
        /// </summary>
        private void RemoveOfferExecuted(CardIndexOperationCommandParam obj)
        {
            if (showMessageService.ShowQuestion("Czy na pewno chcesz usunąć ofertę?") == MessageResult.No)
                return;

            var service = container.Resolve<INewOfferService>();
            var filter = (obj.Parent as IListViewModel).GetActiveSqlFilter(true);

            service.RemoveOffersFor(filter);
        }

        /// <summary>
        /// Copy from the menu needs a current row. CopyOfferExecuted then reads
        /// CurrentItemId.Value.
        /// </summary>
        private bool CanExecuteCopyOffer(CardIndexOperationCommandParam arg)
        {
            return arg.CurrentItem != null;
        }

        /// <summary>
        /// First shows the status dialog for the source offer. Then it opens the offer form in Copy
        /// state with the source id under DocumentCopyParams, so CardIndexOpenFormExecuted calls
        /// InitializeCopy.
        /// </summary>
        private void CopyOffer(int sourceOfferId)
        {
            var view = container.Resolve<StatusOfCopiedOfferView>();
            view.SetOfferId(sourceOfferId);
            shellNavigator.ShowDialog(view, "Zmiana statusu", WindowLayoutType.Dialog);

            // ItemId 0 does not affect the copy. The view's content id for copies is a new Guid,
            // and the source comes from the named parameter.
            var args = new OpenEditFormArgs("Dokument Oferty", FormState.Copy, 0);
            args.NamedParams.Add("DocumentCopyParams", sourceOfferId);
            cardIndexFormsNavigator.OpenForm(args);
        }

        /// <summary>
        /// Called from the Operacje menu. The details view uses the routed CopyOffer handler, and
        /// both routes end in CopyOffer(int).
        /// </summary>
        private void CopyOfferExecuted(CardIndexOperationCommandParam obj)
        {
            CopyOffer(obj.CurrentItemId.Value);
        }

        /// <summary>
        /// Tagging is enabled whenever any row is selected, whether single or multiple.
        /// </summary>
        private bool CanExecuteSetTag(CardIndexOperationCommandParam arg)
        {
            return arg.SelectionStatus != SelectionStatus.None;
        }

        /// <summary>
        /// Opens the tag dialog over the current list with a new CardIndexSetTagViewModel for offer
        /// rows. The "Offers" name matches the one used for the tag chooser and kinds sidebar.
        /// </summary>
        private void SetTagExecuted(CardIndexOperationCommandParam obj)
        {
            var parent = obj.Parent as IListViewModel;
            var view = container.Resolve<CardIndexSetTagView>();
            var viewModel = container.Resolve<CardIndexSetTagViewModel<OfferCardIndexDTO>>();
            view.InitView(viewModel, parent, "Offers");
            shellNavigator.ShowDialog(view, "Ustawianie znacznika", WindowLayoutType.General);
        }

        private bool CanExecutePrintOffer(CardIndexOperationCommandParam e)
        {
            return true;
        }

        private void PrintOfferExecuted(CardIndexOperationCommandParam obj)
        {
            var view = container.Resolve<OfferPrintReportInstanceView>();
            view.GetViewModel().DocumentId = obj.CurrentItemId.Value;
            shellNavigator.ShowDialog(view, "Wydruk dokumentu", WindowLayoutType.Dialog);
        }

        #endregion
    }
}
