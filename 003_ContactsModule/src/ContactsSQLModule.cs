/*
 * Wires the contacts feature into a Prism/Unity shell. Initialize registers repositories,
 * services, contact-detail tab plugins and command plugins in the container. It also binds routed
 * command handlers and adds a navigation entry and a File-menu item. The constructor subscribes to
 * logon and logoff, which switch the menu item, the navigation flag, the contractor form tab and a
 * contractor-deletion guard on and off for each session. The logon handlers use the command and
 * menu item that RegisterFileControls creates, so Initialize has to finish before the first logon
 * event is raised. Command handlers take contact ids from the routed event parameter, ask the user
 * where needed, call the contacts application service and open detail, offer or calendar views
 * through the app navigator, choosing between two offer view families at run time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Contacts.ApplicationLayer.ApplicationServices;
using Contacts.ApplicationLayer.ViewModels.NewOffers;
using Contacts.BusinessLayer.DTOs;
using Contacts.BusinessLayer.DTOs.NewOffer;
using Contacts.BusinessLayer.Model;
using Contacts.DAL.Repositories;
using Contacts.Interfaces.ApplicationServices;
using Contacts.Interfaces.Commands;
using Contacts.Interfaces.Consts;
using Contacts.Interfaces.Events;
using Contacts.Interfaces.Plugins;
using Contacts.Interfaces.Repositories;
using Contacts.Interfaces.Sources;
using Contacts.Interfaces.ViewsInterfaces;
using Contacts.Module.Sources;
using Contacts.ViewLayer.ContactsDetails;
using Contacts.ViewLayer.NewOffers;
using Contacts.ViewLayer.Offers;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Unity;
using DevExpress.XtraScheduler;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Commands;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Common.Application;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.ContactManager.Services;
using PrilaDex.Handel.ApplicationLayer.ViewModels;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.Users.Interfaces.Services;
using Symfonia.Common.Subjects.Contractors;
using PrilaDex.Common.Controls.Commands;
using PrilaDex.ContactManager.HmfIntegrationServices;
using PrilaDex.Common.Styles.Generic.Behaviors;
using System.Reflection;

namespace Contacts.Module
{
    /// <summary>
    /// Prism loads this module under the name ContactsSQLModule, and only after
    /// ContactManagerBaseModule, because of the declared dependency.
    /// </summary>
    [Module(ModuleName = "ContactsSQLModule")]
    [ModuleDependency("ContactManagerBaseModule")]
    public class ContactsSQLModule : IModule
    {
        /// <summary>
        /// All collaborators come from the container. The constructor only stores them and
        /// subscribes to logon and logoff; no UI objects exist until Initialize runs.
        /// </summary>
        public ContactsSQLModule(IShellNavigator shellNavigator, IUnityContainer unityContainer,
            IShowMessage showMessageService, IHmfViewRegistry hmfViewRegistry, ILoginService loginService, IModulePermissionManager modulePermissionManager, IEventAggregator eventAggregator,
            IDepartmentService depertmentService, IAppNavigator appNavigator,  ICardIndexFormsNavigator cardIndexFormsNavigator, IWorkParametersRepository workParametersRepository)
        {
            _shellNavigator = shellNavigator;
            _unityContainer = unityContainer;
            _showMessageService = showMessageService;
            _hmfViewRegistry = hmfViewRegistry;
            _loginService = loginService;
            _eventAggregator = eventAggregator;
            _depertmentService = depertmentService;
            _appNavigator = appNavigator;
            this.workParametersRepository = workParametersRepository;

            _modulePermissionManager = modulePermissionManager;

            // These subscriptions live as long as the login service holds this module. The
            // handlers use _contactsMenuItem and _navigateToContactsCommand, which are null until
            // RegisterFileControls has run.
            loginService.UserLoggedOn += LoginService_UserLoggedOn;
            loginService.UserLoggedOff += LoginService_UserLoggedOff;
        }

        /// <summary>
        /// The order matters. Types and plugins are registered before any command or view that
        /// resolves them, and the menu item is created last, before any logon handler can touch it.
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
        /// Reverses the logon handler: navigation is refused, the File-menu entry is hidden, and
        /// the contractor-deletion guard is detached so it is not attached twice after the next
        /// logon.
        /// </summary>
        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            _canNavigateToContacts = false;
            _contactsMenuItem.Visibility = Visibility.Collapsed;
            FContractors.ContractorChanging -= FContractors_ContractorChanging;
        }

        private void LoginService_UserLoggedOn(object sender, EventArgs e)
        {
            // The permission is checked again on every logon, so a different user in the same
            // session gets their own answer. RaiseCanExecuteChanged makes bound menu items query
            // CanNavigateToContacts again at once.
            _canNavigateToContacts = _modulePermissionManager.HasModulePermission();
            _navigateToContactsCommand.RaiseCanExecuteChanged();
            if (_canNavigateToContacts)
            {
                // The contacts tab on the contractor form is added only for users with module
                // permission. The call runs on each such logon.
                RegisterEmbeddedControls();
                _contactsMenuItem.Visibility = Visibility.Visible;
            }

            // The guard is attached whatever the permission, because contacts can point at a
            // contractor even if the current user cannot open the contacts module.
            FContractors.ContractorChanging += FContractors_ContractorChanging;
        }

        /// <summary>
        /// ShowInMenu, HideInMenu, ShowInContextMenu and HideInContextMenu are handed to command
        /// plugins as Func&lt;bool&gt; visibility predicates. Plugins call them instead of taking
        /// fixed flags.
        /// </summary>
        private bool ShowInMenu()
        {
            return true;
        }

        private bool HideInMenu()
        {
            return false;
        }

        /// <summary>
        /// With no permission key the item is always shown. Otherwise the module permission manager
        /// decides for the current user, so visibility can change between logons.
        /// </summary>
        private bool ShowInContextMenu(string permission = null)
        {
            if (permission == null)
                return true;

            return _modulePermissionManager.HasOperationPermission(permission);
        }

        private bool HideInContextMenu()
        {
            return false;
        }

        /// <summary>
        /// Runs before a contractor change is applied. Only a removal (RemoveWillRollback) is
        /// checked. If any contact still has this contractor's IntId as its ContractorId, the
        /// removal is cancelled with a message saying contacts are assigned to the contractor.
        /// </summary>
        private void FContractors_ContractorChanging(object sender, Symfonia.Common.Subjects.Contractors.CancelContractorChangingEventArgs e)
        {
            if (e.ChangeType == Symfonia.Common.Defs.DataChangeType.RemoveWillRollback)
            {
                // The working context is scoped to this single query and disposed as soon as the
                // check ends, whatever its result.
                using (var workingContext = new WorkingContext())
                {
                    // Any() stops at the first match, so one linked contact is enough to block the
                    // removal. Example: contractor 12 with contacts 3 and 8 pointing at it is
                    // cancelled; a contractor with no contacts passes.
                    if (_unityContainer.Resolve<IContactsRepository>().GetAllContactsIQueryable(workingContext).Where(c => c.ContractorId == e.ContractorId.IntId).Any())
                        e.CancelEvent("Do kontrahenta są przypisane kontakty");
                }
            }
        }

        private void InitializeNavigation()
        {
            // Registers the Contacts entry under the Contact Manager group. NavigateToContacts
            // runs it, and both the CanNavigateToContacts delegate and the lambda read the same
            // session flag, so the entry follows logon and logoff.
            _shellNavigator.AddNavigationItem("ContactManager_Contacts", "Contact Manager", "Kontakty", NavigateToContacts, CanNavigateToContacts, () => _canNavigateToContacts);
        }

        private bool CanNavigateToContacts()
        {
            return _canNavigateToContacts;
        }

        private void NavigateToContacts()
        {
            // The view factory is a lambda, so ContactsCardIndexView is resolved only when the
            // navigator actually builds the view. It is opened with default OpenViewParams.
            _appNavigator.ShowViewAsync(() => _unityContainer.Resolve<ContactsCardIndexView>(), new OpenViewParams());
        }

        private void RegisterEmbeddedControls()
        {
            // Places ContactContractorsView on the contractor form under the given caption. The
            // numeric arguments go to the registry unchanged.
            _hmfViewRegistry.AddContractorView(typeof(ContactContractorsView), "Kont&akty", 65, 0);
        }

        private void RegisterFileControls()
        {
            // The same command object backs the File-menu item, and LoginService_UserLoggedOn
            // calls RaiseCanExecuteChanged on it, so it must exist before any logon.
            _navigateToContactsCommand = new DelegateCommand(NavigateToContacts, CanNavigateToContacts);
            // Starts collapsed so nothing shows before a permitted user logs on; the logon and
            // logoff handlers toggle Visibility afterwards.
            _contactsMenuItem = new MenuItem()
            {
                Header = "Kontakty",
                Command = _navigateToContactsCommand,
                Visibility = Visibility.Collapsed,
            };

            _shellNavigator.AddMenuItem("MenuFile", _contactsMenuItem);
        }

        /// <summary>
        /// Transient mappings for the data and application layers. The named IContactViewPlugin
        /// registrations become the tabs of the contact details view, keyed by their Polish
        /// captions.
        /// </summary>
        private void ConfigureContainer()
        {
            _unityContainer.RegisterType<IContactsListQueryableSource, ContactsListQueryableSource>();
            // Unity fills arrays from named registrations. Mapping IEnumerable<T> to T[] therefore
            // lets consumers receive every named plugin registered in RegisterCommandPlugins
            // without knowing their names.
            _unityContainer.RegisterType<IEnumerable<ICommandPlugin<Contact>>, ICommandPlugin<Contact>[]>();
            _unityContainer.RegisterType<IContactsRepository, ContactsRepository>();
            _unityContainer.RegisterType<IContactsApplicationService, ContactsApplicationService>();
            _unityContainer.RegisterType<IWorkParametersRepositoryFacade, WorkParametersRepositoryFacade>();
            _unityContainer.RegisterType<IContactViewPlugin, ContactDetailsFormView>("Podstawowe");
            _unityContainer.RegisterType<IContactViewPlugin, ContactDetailsAttachmentsView>("Załączniki");
            _unityContainer.RegisterType<IContactViewPlugin, ContactDetailsActivitiesView>("Czynności");
            _unityContainer.RegisterType<IContactViewPlugin, ContactDetailsOffersView>("Oferty");
            // Collects the four named detail-view plugins above. An unnamed IContactViewPlugin
            // registration would not be part of this array.
            _unityContainer.RegisterType<IEnumerable<IContactViewPlugin>, IContactViewPlugin[]>();
            _unityContainer.RegisterType<IEnumerable<ICommandPlugin<ContactAttachment>>, ICommandPlugin<ContactAttachment>[]>();
            _unityContainer.RegisterType<IEnumerable<ICommandPlugin<SchedulerActivity>>, ICommandPlugin<SchedulerActivity>[]>();
            _unityContainer.RegisterType<IEnumerable<ICommandPlugin<OfferGroupedByContactDTO>>, ICommandPlugin<OfferGroupedByContactDTO>[]>();
            _unityContainer.RegisterType<IEnumerable<ICommandPlugin<ContactDTO>>, ICommandPlugin<ContactDTO>[]>();
            // ContainerControlledLifetimeManager makes the state manager one shared instance for
            // the whole container, unlike the other mappings, which create a new object on each
            // resolve.
            _unityContainer.RegisterType<IContactStateManager, ContactStateManager>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Each plugin pairs a routed command with a header, an optional icon and, where given,
        /// menu and context-menu predicates. Names must stay unique per plugin type, because a
        /// second registration under the same name replaces the first.
        /// </summary>
        private void RegisterCommandPlugins()
        {
            // The first predicate controls the toolbar or menu, the second the context menu. New
            // contact shows in both, while the next three show only in the menu.
            _unityContainer.RegisterType<ICommandPlugin<Contact>, DgcCommandWrapperPlugin<Contact>>(
                "NewContact",
                new InjectionConstructor(ContactUICommands.NewContact, (Func<bool>)(() => ShowInMenu()), (Func<bool>)(() => ShowInContextMenu())),
                new InjectionProperty("HeaderInfo", "Nowy kontakt"),
                new InjectionProperty("ImageSourceName", "AddIcon2"));

            _unityContainer.RegisterType<ICommandPlugin<Contact>, DgcSelectedItemsWrapperCommandPlugin<Contact>>(
                "ChangeOwnerForContacts",
                new InjectionConstructor(ContactUICommands.ChangeOwnerForContacts, (Func<bool>)(() => ShowInMenu()), (Func<bool>)(() => HideInContextMenu())),
                new InjectionProperty("HeaderInfo", "Zmień opiekuna"),
                new InjectionProperty("ImageSourceName", "ChangeUserIcon"));

            _unityContainer.RegisterType<ICommandPlugin<Contact>, DgcSelectedItemsWrapperCommandPlugin<Contact>>(
                "AddActivityContact",
                new InjectionConstructor(ContactUICommands.AddActivityContact, (Func<bool>)(() => ShowInMenu()), (Func<bool>)(() => HideInContextMenu())),
                new InjectionProperty("HeaderInfo", "Zaplanuj czynność"),
                new InjectionProperty("ImageSourceName", "AddEventIcon"));

            // Current-item plugins pass the focused row's id as the command parameter.
            // Selected-items plugins pass the selection, which is what the single-contact and
            // multi-contact CanExecute handlers expect.
            _unityContainer.RegisterType<ICommandPlugin<Contact>, DgcCurrentItemIdCommandWrapperPlugin<Contact>>(
                   "CreateOffer",
                   new InjectionConstructor(ContactUICommands.CreateOfferCommand, (Func<bool>)(() => ShowInMenu()), (Func<bool>)(() => HideInContextMenu())),
                   new InjectionProperty("HeaderInfo", "Utwórz ofertę"),
                   new InjectionProperty("ImageSourceName", "AddDocumentIcon"));

            _unityContainer.RegisterType<ICommandPlugin<Contact>, DgcCurrentItemIdCommandWrapperPlugin<Contact>>(
                "EditContact",
                new InjectionConstructor(ContactUICommands.EditContact, (Func<bool>)(() => HideInMenu()), (Func<bool>)(() => ShowInContextMenu())),
                new InjectionProperty("HeaderInfo", "Edytuj"));

            _unityContainer.RegisterType<ICommandPlugin<Contact>, DgcSelectedItemsWrapperCommandPlugin<Contact>>(
                "RemoveContacts",
                new InjectionConstructor(ContactUICommands.RemoveContacts, (Func<bool>)(() => HideInMenu()), (Func<bool>)(() => ShowInContextMenu())),
                new InjectionProperty("HeaderInfo", "Usuń"),
                new InjectionProperty("ImageSourceName", "DeleteIcon"));

            // Separators reuse one routed command and use "-" as the header. Their position among
            // the named registrations places them between the edit/remove and export groups.
            _unityContainer.RegisterType<ICommandPlugin<Contact>, CommandWrapperPlugin<Contact>>(
                "Separator1",
                new InjectionConstructor(ContactUICommands.Separator),
                new InjectionProperty("HeaderInfo", "-"));

            _unityContainer.RegisterType<ICommandPlugin<Contact>, DgcCommandWrapperPlugin<Contact>>(
                "ExportContacts",
                new InjectionConstructor(ContactUICommands.ExportContacts, (Func<bool>)(() => HideInMenu()), (Func<bool>)(() => ShowInContextMenu())),
                new InjectionProperty("HeaderInfo", "Eksportuj"));

            _unityContainer.RegisterType<ICommandPlugin<Contact>, CommandWrapperPlugin<Contact>>(
                "Separator2",
                new InjectionConstructor(ContactUICommands.Separator),
                new InjectionProperty("HeaderInfo", "-"));

            // Anonymization is hidden from the menu and shown in the context menu only when the
            // user holds the operation permission given by this key string.
            _unityContainer.RegisterType<ICommandPlugin<Contact>, DgcCurrentItemIdCommandWrapperPlugin<Contact>>(
                "MakeContactAnonymous",
                new InjectionConstructor(ContactUICommands.MakeContactAnonymous, (Func<bool>)(() => HideInMenu()), (Func<bool>)(() => ShowInContextMenu("{'Symfonia':'1312','SymfoniaERP':'ab85accf-79c2-4d58-9a8c-95efd1fc9eea'}"))),
                new InjectionProperty("HeaderInfo", "Anonimizacja"));

            // Invisible in both menus, this plugin only binds a left double-click to EditContact.
            // It reads the CurrentItemId property as the parameter, so the handler gets a plain
            // int.
            _unityContainer.RegisterType<ICommandPlugin<Contact>, GesturedCommandWrapperPlugin<Contact>>(
                "EditContactGestured",
                new InjectionConstructor(ContactUICommands.EditContact, (Func<bool>)(() => HideInMenu()), (Func<bool>)(() => HideInContextMenu()), new MouseGesture(MouseAction.LeftDoubleClick)),
                new InjectionProperty("CommandParameterProperyName", "CurrentItemId"));

            // Same as the double-click binding but for the Enter key, so keyboard and mouse open
            // the same contact.
            _unityContainer.RegisterType<ICommandPlugin<Contact>, GesturedCommandWrapperPlugin<Contact>>(
                "EditContactGesturedWithEnter",
                new InjectionConstructor(ContactUICommands.EditContact, (Func<bool>)(() => HideInMenu()), (Func<bool>)(() => HideInContextMenu()), new KeyGesture(Key.Enter)),
                new InjectionProperty("CommandParameterProperyName", "CurrentItemId"));

            // Toolbar plugins for the activities, attachments and offers tabs use a
            // single-argument constructor with no visibility predicates. The attachment
            // registrations share ContactAttachment as their type, so their names must differ.
            _unityContainer.RegisterType<ICommandPlugin<SchedulerActivity>, DgcCommandToolbarWrapperPlugin<SchedulerActivity>>(
                "PlanNewActivityCommand",
                new InjectionConstructor(ContactUICommands.PlanNewActivityCommand),
                new InjectionProperty("HeaderInfo", "Zaplanuj nową czynność"),
                new InjectionProperty("ImageSourceName", "AddEventIcon"));

            _unityContainer.RegisterType<ICommandPlugin<ContactAttachment>, DgcCommandToolbarWrapperPlugin<ContactAttachment>>(
                "NewOfferAttachment",
                new InjectionConstructor(ContactAttachmentUiCommands.NewAttachmentContactCommand),
                new InjectionProperty("HeaderInfo", "Dodaj"),
                new InjectionProperty("ImageSourceName", "AddIcon2"));

            _unityContainer.RegisterType<ICommandPlugin<ContactAttachment>, DgcCommandToolbarWrapperPlugin<ContactAttachment>>(
                "DeleteAttachmentOffer",
                new InjectionConstructor(ContactAttachmentUiCommands.DeleteAttachmentContactCommand),
                new InjectionProperty("HeaderInfo", "Usuń"),
                new InjectionProperty("ImageSourceName", "DeleteIcon"));

            _unityContainer.RegisterType<ICommandPlugin<ContactAttachment>, DgcCommandToolbarWrapperPlugin<ContactAttachment>>(
                "SaveAttachmentOffer",
                new InjectionConstructor(ContactAttachmentUiCommands.SaveAttachmentContactCommand),
                new InjectionProperty("HeaderInfo", "Zapisz na dysku"),
                new InjectionProperty("ImageSourceName", "SaveIcon"));

            _unityContainer.RegisterType<ICommandPlugin<ContactAttachment>, DgcCommandToolbarWrapperPlugin<ContactAttachment>>(
               "OpenAttachmentOffer",
               new InjectionConstructor(ContactAttachmentUiCommands.OpenAttachmentContactCommand),
               new InjectionProperty("HeaderInfo", "Otwórz"),
               new InjectionProperty("ImageSourceName", "OpenIcon"));

            _unityContainer.RegisterType<ICommandPlugin<SchedulerActivity>, DgcCommandToolbarWrapperPlugin<SchedulerActivity>>(
                "RemoveActivityCommand",
                new InjectionConstructor(ContactUICommands.RemoveActivityCommand),
                new InjectionProperty("HeaderInfo", "Usuń"),
                new InjectionProperty("ImageSourceName", "DeleteIcon"));

            _unityContainer.RegisterType<ICommandPlugin<OfferGroupedByContactDTO>, DgcCommandToolbarWrapperPlugin<OfferGroupedByContactDTO>>(
                    "NewOffer",
                    new InjectionConstructor(ContactUICommands.NewOffer),
                    new InjectionProperty("HeaderInfo", "Nowa oferta"),
                    new InjectionProperty("ImageSourceName", "AddDocumentIcon"));

            // Contractor-contact toolbar commands are registered in a separate method but as part
            // of the same plugin pass.
            RegisterCommandsForContractorContacts();
        }

        /// <summary>
        /// Toolbar for the contacts tab on the contractor form. All five items are ContactDTO
        /// plugins, collected through the IEnumerable&lt;ICommandPlugin&lt;ContactDTO&gt;&gt;
        /// mapping.
        /// </summary>
        private void RegisterCommandsForContractorContacts()
        {
            _unityContainer.RegisterType<ICommandPlugin<ContactDTO>, DgcCommandToolbarWrapperPlugin<ContactDTO>>(
                "AddContractorContact",
                new InjectionConstructor(ContractorContactsUiCommands.AddContractorContactCommand),
                new InjectionProperty("HeaderInfo", "Dodaj"),
                new InjectionProperty("ImageSourceName", "AddIcon2"));

            _unityContainer.RegisterType<ICommandPlugin<ContactDTO>, DgcCommandToolbarWrapperPlugin<ContactDTO>>(
                "RemoveContractorContact",
                new InjectionConstructor(ContractorContactsUiCommands.RemoveContractorContactCommand),
                new InjectionProperty("HeaderInfo", "Usuń"),
                new InjectionProperty("ImageSourceName", "DeleteIcon"));

            _unityContainer.RegisterType<ICommandPlugin<ContactDTO>, DgcCommandToolbarWrapperPlugin<ContactDTO>>(
                "EditContractorContactCommand",
                new InjectionConstructor(ContractorContactsUiCommands.EditContractorContactCommand),
                new InjectionProperty("HeaderInfo", "Edytuj"),
                new InjectionProperty("ImageSourceName", "EditIcon"));

            _unityContainer.RegisterType<ICommandPlugin<ContactDTO>, DgcCommandToolbarWrapperPlugin<ContactDTO>>(
                "ScheduleNewActivityForContractorContact",
                new InjectionConstructor(ContractorContactsUiCommands.ScheduleNewActivityForContractorContactCommand),
                new InjectionProperty("HeaderInfo", "Zaplanuj czynność"),
                new InjectionProperty("ImageSourceName", "AddEventIcon"));

            _unityContainer.RegisterType<ICommandPlugin<ContactDTO>, DgcCommandToolbarWrapperPlugin<ContactDTO>>(
                "CreateOfferForContractorContact",
                new InjectionConstructor(ContractorContactsUiCommands.CreateOfferForContractorContactCommand),
                new InjectionProperty("HeaderInfo", "Utwórz ofertę"),
                new InjectionProperty("ImageSourceName", "AddDocumentIcon"));
        }

        /// <summary>
        /// Binds each routed command to an execute handler and a CanExecute handler through the
        /// shell navigator. Plugins only refer to the commands, so without these bindings their
        /// buttons would do nothing.
        /// </summary>
        private void RegisterCommands()
        {
            _shellNavigator.RegisterCommand(ContactUICommands.NewContact, NewContactExecuted, CanExecuteNewContact);
            _shellNavigator.RegisterCommand(ContactUICommands.RemoveContacts, RemoveContactExecuted, CanExecuteMethodForContacts);
            _shellNavigator.RegisterCommand(ContactUICommands.ChangeOwnerForContacts, ChangeOwnerForContactsExecuted, CanExecuteMethodForContacts);
            _shellNavigator.RegisterCommand(ContactUICommands.EditContact, EditContactExecuted, CanExecuteForSingleContact);
            _shellNavigator.RegisterCommand(ContactUICommands.MakeContactAnonymous, MakeContactAnonymousExecuted, CanExecuteForSingleContact);
            _shellNavigator.RegisterCommand(ContactUICommands.AddActivityContact, AddActivityContactExecuted, CanExecuteMethodForContacts);
            _shellNavigator.RegisterCommand(ContactUICommands.CreateOfferCommand, CreateOfferExecuted, CanExecuteForSingleContact);
            _shellNavigator.RegisterCommand(ContactUICommands.NewOffer, NewOfferExecuted, CanExecuteNewOffer);

            // Registered by name as a ready instance, so any component resolving
            // "OpenOfferCommand" gets this same command, with a nullable offer id as its
            // parameter.
            _unityContainer.RegisterInstance(
                "OpenOfferCommand",
                (ICommand)new DelegateCommand<int?>(NavigateToOpenOfferView));
        }

        /// <summary>
        /// Accepts either a bare id or a CommandParameterWithParent. An id of 0 or below, including
        /// any other parameter shape, leaves contactId at 0 and nothing happens.
        /// </summary>
        private void MakeContactAnonymousExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            int contactId = 0;
            IIdListNavigator parent = null;
            if (e.Parameter is int)
            {
                contactId = (int)e.Parameter;
            }
            else if (e.Parameter is CommandParameterWithParent)
            {
                var args = e.Parameter as CommandParameterWithParent;
                if ((args.Parameter is int))
                {
                    contactId = (int)args.Parameter;
                }

                parent = args.Parent as IIdListNavigator;
            }
            if (contactId > 0)
            {
                var message = Resourses.MakeContactAnonymousMessage;

                // The contact is changed only after the user answers Yes. The parent list is
                // refreshed either way once a valid id was given.
                var result = _showMessageService.ShowQuestion(message, null);
                if (result == MessageResult.Yes)
                {
                    // Resolves the concrete ContactsApplicationService class, not the
                    // IContactsApplicationService mapping, so the transient registration in
                    // ConfigureContainer is not used here.
                    var contactsService = _unityContainer.Resolve<ContactsApplicationService>();
                    contactsService.MakeContactAnonymous(contactId);
                }

                if (parent != null)
                {
                    parent.Refresh();
                }
            }
        }

        /// <summary>
        /// A null id is ignored. ShowModernOffers decides at each call which of the two offer views
        /// opens, so a change of the work parameter takes effect without a restart.
        /// </summary>
        private void NavigateToOpenOfferView(int? offerId)
        {
            if (offerId.HasValue)
            {
               if (!ShowModernOffers())
                    {
                        var offerView = _unityContainer.Resolve<OfferDetailsMasterView>();
                        offerView.SetOffer(offerId.Value,null);
                        // The legacy view type includes the offer id, e.g. offer 17 becomes
                        // "Offer17View".
                        _appNavigator.ShowViewAsync(() => offerView, new OpenViewParams() { ViewType = string.Format("Offer{0}View", offerId.Value) });
                    }
                else
                    {
                        // The modern document form opens read-only (FormState.Read). The view
                        // model loads the offer inside the factory lambda, after the view has been
                        // resolved.
                        var args = new OpenEditFormArgs("Dokument Oferty", FormState.Read, offerId.Value);

                        _appNavigator.ShowViewAsync(() => 
                        {
                            var offerView1 = _unityContainer.Resolve<OfferDocumentDetailsMasterView>();

                            var header1 = offerView1.DataContext as OfferDocumentDetailsMasterViewModel;
                            header1.Open(args.ItemId);

                            return offerView1;
                        }, new OpenViewParams()
                        {
                            OpenNewIfExists = false,
                            ViewType = typeof(OfferDocumentDetailsMasterView).ToString(),
                            ContentId = args.FormState == FormState.InsertWithCommit ? (object)Guid.NewGuid() : args.ItemId,
                            OpenUsingLastFrameParams = true,
                            Size = new Size?(new Size(815, 645.0)),
                            Position = new Point?(new Point(0.0, 0.0)),
                            ProgressDelay = new int?(0),
                            ShowProgressControl = true
                        });
                    }
                
            }
        }
        /// <summary>
        /// Always allows the command, so the department and contact checks happen only inside
        /// NewOfferExecuted.
        /// </summary>
        private void CanExecuteNewOffer(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void NewOfferExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            //Sprawdzamy czy zdefiniowano dział handlowy
            if (!this._depertmentService.GetDepartments(this._loginService.CurrentUser.Id).Any())
            {
                this._showMessageService.ShowError("Nie można utworzyć nowej oferty. Dział handlowy jest nieokreślony.");
            }
            else
            {
                // The command is raised from the offers tab, and the contact id comes from that
                // view rather than from the command parameter. A null ContactId opens nothing.
                var contactsDetailsOffersView = e.Source as ContactDetailsOffersView;
                int? contactId = contactsDetailsOffersView.ContactId;
                bool showModernOffers = this.ShowModernOffers();
                if (contactId.HasValue)
                {
                        // Legacy path: the old offer view is prefilled with the contact, shown,
                        // and the method returns before the modern path.
                        if (!showModernOffers)
                        {
                            var offerView = _unityContainer.Resolve<OfferDetailsMasterView>();
                            offerView.CreateOfferWithContact(contactId.Value);
                            _appNavigator.ShowViewAsync(() => offerView, new OpenViewParams());
                            return;
                        }

                        // Because args is created with InsertWithCommit, the lambda below takes
                        // the PrepareNewDocument branch, and ContentId becomes a fresh Guid.
                        var args = new OpenEditFormArgs("Dokument Oferty", FormState.InsertWithCommit);

                        _appNavigator.ShowViewAsync(() =>
                        {
                            var offerView1 = _unityContainer.Resolve<OfferDocumentDetailsMasterView>();

                            var header1 = offerView1.DataContext as OfferDocumentDetailsMasterViewModel;
                            if (args.FormState == FormState.InsertWithCommit)
                            {
                                PrepareNewDocument(args, header1);
                            }
                            else if (args.FormState == FormState.Read)
                            {
                                header1.Open(args.ItemId);
                            }
                            else
                            {
                                header1.Edit(args.ItemId);
                            }

                            // The contact is set after the new document has been prepared, so
                            // NewDocument does not overwrite it.
                            header1.SetContact(contactId.Value);
                            return offerView1;
                        }, new OpenViewParams()
                        {
                            OpenNewIfExists = false,
                            ViewType = typeof(OfferDocumentDetailsMasterView).ToString(),
                            ContentId = args.FormState == FormState.InsertWithCommit ? (object)Guid.NewGuid() : args.ItemId,
                            OpenUsingLastFrameParams = true,
                            Size = new Size?(new Size(815, 645.0)),
                            Position = new Point?(new Point(0.0, 0.0)),
                            ProgressDelay = new int?(0),
                            ShowProgressControl = true
                        });
                    
                }
            }
        }

        /// <summary>
        /// Returns true only when the work parameter exists and its NumericValue is exactly 0 or 1.
        /// Example: 1.0 gives the modern offer form; 2.0, a missing parameter or any exception from
        /// the repository gives the legacy form.
        /// </summary>
        private bool ShowModernOffers()
        {
            bool result = false;
            try
            {
                WorkParameter parameter = this.workParametersRepository.GetParameterById(1286);
                result = parameter != null && (parameter.NumericValue == 0.0 || parameter.NumericValue == 1.0);
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Builds default parameters for a new offer document. KindId comes from the "KindId" named
        /// parameter when present, otherwise it is 1. Catalog and document type stay null.
        /// </summary>
        private static void PrepareNewDocument(OpenEditFormArgs args, OfferDocumentDetailsMasterViewModel viewModel)
        {
            // The stored value is cast straight to int, so a "KindId" entry must hold a boxed int.
            // Example: no such key gives null here and 1 on the next line.
            int? namedKindId = !args.NamedParams.ContainsKey("KindId") ? new int?() : new int?((int)args.NamedParams["KindId"]);
            int? kindId;
                kindId = !namedKindId.HasValue ? new int?(1) : namedKindId;

            NewDocumentParameters newDocumentParameters = new NewDocumentParameters()
            {
                KindId = kindId,
                CatalogId = new int?(),
                DocumentTypeId = new int?()
            };
            viewModel.NewDocument(newDocumentParameters);
        }

        /// <summary>
        /// Three outcomes: an error when the user has no sales department, the legacy offer view,
        /// or the modern offer document form.
        /// </summary>
        private void CreateOfferExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (!this._depertmentService.GetDepartments(this._loginService.CurrentUser.Id).Any())
            {
                this._showMessageService.ShowError("Nie można utworzyć nowej oferty. Dział handlowy jest nieokreślony.");
            }
            else if (!this.ShowModernOffers())
            {
                // Parameter parsing matches MakeContactAnonymousExecuted; only a
                // CommandParameterWithParent provides a parent list to refresh.
                int contactId = 0;
                IIdListNavigator parent = (IIdListNavigator)null;
                if (e.Parameter is int)
                {
                    contactId = (int)e.Parameter;
                }
                else if (e.Parameter is CommandParameterWithParent)
                {
                    CommandParameterWithParent parameter = e.Parameter as CommandParameterWithParent;
                    if (parameter.Parameter is int)
                        contactId = (int)parameter.Parameter;
                    parent = parameter.Parent as IIdListNavigator;
                }

                if (contactId > 0)
                {
                    // The legacy view is prefilled with the contact and marked dirty before it is
                    // shown.
                    OfferDetailsMasterView offerView = this._unityContainer.Resolve<OfferDetailsMasterView>();
                    offerView.CreateOfferWithContact(new int?(contactId));
                    offerView.SetIsDirty(true);
                    this._appNavigator.ShowViewAsync((Func<OfferDetailsMasterView>)(() => offerView), new OpenViewParams());
                    if (parent != null)
                    {
                        // After opening the view, the parent list is reloaded and its focus moved
                        // back to the same contact id.
                        parent.Refresh();
                        parent.Move(contactId);
                    }
                }

                if (parent == null)
                    return;

                // When a parent exists, it is refreshed here too, whether or not an offer view was
                // opened above.
                parent.Refresh();
            }
            else
            {
                // Modern path: the id is read the same way but no parent is kept, so this branch
                // does not refresh the source list.
                int contactId=0;
                if (e.Parameter is int)
                {
                    contactId = (int)e.Parameter;
                }
                else if (e.Parameter is CommandParameterWithParent)
                {
                    CommandParameterWithParent parameter = e.Parameter as CommandParameterWithParent;
                    if (parameter.Parameter is int)
                        contactId = (int)parameter.Parameter;
                }

                var args = new OpenEditFormArgs("Dokument Oferty", FormState.InsertWithCommit);

                _appNavigator.ShowViewAsync(() =>
                {
                    var offerView1 = _unityContainer.Resolve<OfferDocumentDetailsMasterView>();

                    var header1 = offerView1.DataContext as OfferDocumentDetailsMasterViewModel;
                    if (args.FormState == FormState.InsertWithCommit)
                    {
                        PrepareNewDocument(args, header1);
                    }
                    else if (args.FormState == FormState.Read)
                    {
                        header1.Open(args.ItemId);
                    }
                    else
                    {
                        header1.Edit(args.ItemId);
                    }

                    // The contact id parsed above is applied after the new document has been
                    // prepared, inside the lambda, when the navigator builds the view.
                    header1.SetContact(contactId);
                    return offerView1;
                }, new OpenViewParams()
                {
                    OpenNewIfExists = false,
                    ViewType = typeof(OfferDocumentDetailsMasterView).ToString(),
                    ContentId = args.FormState == FormState.InsertWithCommit ? (object)Guid.NewGuid() : args.ItemId,
                    OpenUsingLastFrameParams = true,
                    Size = new Size?(new Size(815, 645.0)),
                    Position = new Point?(new Point(0.0, 0.0)),
                    ProgressDelay = new int?(0),
                    ShowProgressControl = true
                });
            }
        }

        /// <summary>
        /// Opens the calendar's appointment editor prefilled with the selected contacts and their
        /// distinct contractors. The parameter must be a CommandParameterWithParent whose Parameter
        /// is a sequence of contact ids.
        /// </summary>
        private void AddActivityContactExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            CommandParameterWithParent parameter = e.Parameter as CommandParameterWithParent;

            IEnumerable<int> contactIds = parameter.Parameter as IEnumerable<int>;
            IContactsApplicationService service = this._unityContainer.Resolve<IContactsApplicationService>();

            // Select is lazy, so each contact is loaded through GetById once, while the foreach
            // below runs.
            IEnumerable<Contact> contacts = ((IEnumerable<int>)contactIds).Select<int, Contact>((Func<int, Contact>)(x => service.GetById(x)));
            List<object> contractorIds = new List<object>();

            foreach (Contact contact in contacts)
            {
                int? contractorId;
                int addContractor;
                // Contacts without a contractor are skipped, and a contractor id already in the
                // list is not added again. Example: contractors 5, 5, none, 7 give the list [5,
                // 7].
                if (contact.ContractorId.HasValue)
                {
                    contractorId = contact.ContractorId;
                    int currentContractorId = (int)contractorId;

                    addContractor = contractorIds.All<object>((Func<object, bool>)(x => (int)x != currentContractorId)) ? 1 : 0;
                }
                else
                    addContractor = 0;
                if (addContractor != 0)
                {
                    contractorId = contact.ContractorId;
                    // Ids are stored boxed as object because the list goes straight into an
                    // appointment custom field.
                    contractorIds.Add((object)contractorId);
                }
            }

            IGlobalCalendar globalCalendar = _unityContainer.Resolve<IGlobalCalendar>("GlobalCalendar");
            // The appointment starts now and lasts one hour. Both id lists travel in custom
            // fields, and the edit form is shown for the user to finish the entry.
            Appointment appointment = globalCalendar.Control.Storage.AppointmentStorage.CreateAppointment(AppointmentType.Normal);
            appointment.Start = DateTime.Now;
            appointment.Duration = TimeSpan.FromHours(1.0);
            // The contact ids are copied into a List<object> so the custom field holds the same
            // element type as the contractor list.
            appointment.CustomFields["ContactsCustomField"] = (object)Enumerable.ToList<object>(Enumerable.Cast<object>(contactIds));
            appointment.CustomFields["ContractorsCustomField"] = (object)contractorIds;
            globalCalendar.Control.ShowEditAppointmentForm(appointment);
        }

        /// <summary>
        /// Enables single-contact commands when the parameter is an int, or a
        /// CommandParameterWithParent wrapping an int. Any other parameter shape sets CanExecute to
        /// false.
        /// </summary>
        private void CanExecuteForSingleContact(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Parameter is int)
            {
                e.CanExecute = true;
                return;
            }

            if (e.Parameter is CommandParameterWithParent)
            {
                if ((e.Parameter as CommandParameterWithParent).Parameter is int)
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
        /// Opens the details view for one contact. The id comes from a bare int or from a wrapped
        /// int.
        /// </summary>
        private void EditContactExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            int contactId = 0;
            if (e.Parameter is int)
            {
                contactId = (int)e.Parameter;
            }
            else if (e.Parameter is CommandParameterWithParent)
            {
                var args = e.Parameter as CommandParameterWithParent;
                if ((args.Parameter is int))
                {
                    contactId = (int)args.Parameter;
                }
                var parent = args.Parent;
            }
            if (contactId > 0)
            {
                var contactDetailsView = _unityContainer.Resolve<ContactDetailsMasterView>();
                // SetContactId returns false when the contact cannot be loaded. A
                // ContactRemovedEvent is then published with the id so subscribers can react, and
                // no view is opened.
                if (!contactDetailsView.SetContactId(contactId))
                {
                    // kontakt nie istnieje. należy zrobic refresh listy, bo kontakt został prawdopodobnie usunięty.
                    _eventAggregator.GetEvent<CompositePresentationEvent<ContactRemovedEvent>>().Publish(new ContactRemovedEvent(contactId));
                    return;
                }
                // The view type is built from the id, e.g. contact 42 becomes "Contact42View", and
                // OpenNewIfExists is set to true.
                _appNavigator.ShowViewAsync(() => contactDetailsView, new OpenViewParams() { OpenNewIfExists = true, ViewType = string.Format("Contact{0}View", contactId) });
            }
        }

        private void CanExecuteNewContact(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Each new-contact view gets a view type containing a new Guid, so it never shares a type
        /// with another new-contact view.
        /// </summary>
        private void NewContactExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var contactDetailsView = _unityContainer.Resolve<ContactDetailsMasterView>();
            contactDetailsView.SetNewContact();
            ViewHelper.SetViewType(contactDetailsView, string.Format("NewContact{0}", Guid.NewGuid()));
            _appNavigator.ShowViewAsync(() => { return contactDetailsView; }, new OpenViewParams());
        }

        /// <summary>
        /// Enables multi-contact commands. A null parameter, an empty id list or an unrecognised
        /// shape gives false.
        /// </summary>
        private void CanExecuteMethodForContacts(object sender, CanExecuteRoutedEventArgs e)
        {
            IEnumerable<int> ids = null;
            e.CanExecute = false;
            if (e.Parameter == null)
            {
                return;
            }
            if (e.Parameter is IEnumerable<int>)
            {
                ids = (IEnumerable<int>)e.Parameter;
            }
            else if (e.Parameter is CommandParameterWithParent)
            {
                var args = (CommandParameterWithParent)e.Parameter;
                // A selectable list is judged by its selected row count, e.g. three selected rows
                // give true. A wrapped id list is judged by whether it has any element.
                if (args.Parent is ISelectedRowsIterator)
                {
                    var iter = args.Parent as ISelectedRowsIterator;
                    e.CanExecute = iter.SelectedRowsCount > 0;
                }
                else if (args.Parameter is IEnumerable<int>)
                {
                    ids = (IEnumerable<int>)args.Parameter;
                }
            }
            if (ids != null && ids.Any())
            {
                e.CanExecute = true;
            }
        }
        /// <summary>
        /// Ids come either directly from the parameter or from the parent list's selected rows.
        /// Only the wrapped form supplies a parent to refresh.
        /// </summary>
        private void RemoveContactExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IEnumerable<int> ids = null;
            IListRefresh parent = null;
            if (e.Parameter is IEnumerable<int>)
            {
                ids = (IEnumerable<int>)e.Parameter;
            }
            else if (e.Parameter is CommandParameterWithParent)
            {
                var args = (CommandParameterWithParent)e.Parameter;
                if (args.Parent is ISelectedRowsIterator)
                {
                    ids = (args.Parent as ISelectedRowsIterator).SelectedRowsId;
                }
                parent = args.Parent as IListRefresh;
            }
            if (ids != null)
            {
                // One id picks the singular question and anything else the plural one. The same
                // rule is applied to the list of contacts that could not be removed.
                var message = ids.Count() == 1 ? Resourses.DeleteContactQuestion : Resourses.DeleteContactsQuestion;
                var result = _showMessageService.ShowQuestion(message, "Usuwanie kontaktu")
;
                if (result == MessageResult.Yes)
                {
                    var contactsService = _unityContainer.Resolve<ContactsApplicationService>();

                    // RemoveContacts returns the contacts it did not delete. A non-empty result
                    // produces one error message, while the others stay deleted.
                    var notRemovedList = contactsService.RemoveContacts(ids);

                    if (notRemovedList.Count > 0)
                    {
                        var notRemovedMessage = notRemovedList.Count() == 1 ? Resourses.DeleteContactFailMessage : Resourses.DeleteContactsFailMessage;
                        _showMessageService.ShowError(notRemovedMessage, "Usuwanie kontaktu");
                    }
                }

                // The parent list is refreshed even when the user answered No or some contacts
                // were not removed.
                if (parent != null)
                {
                    parent.Refresh();
                }
            }
        }
        /// <summary>
        /// Collects ids the same way as RemoveContactExecuted but keeps no parent. The ids are
        /// copied to a list before the change-owner dialog opens.
        /// </summary>
        private void ChangeOwnerForContactsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IEnumerable<int> ids = null;
            if (e.Parameter is IEnumerable<int>)
            {
                ids = (IEnumerable<int>)e.Parameter;
            }
            else if (e.Parameter is CommandParameterWithParent)
            {
                var args = (CommandParameterWithParent)e.Parameter;
                if (args.Parent is ISelectedRowsIterator)
                {
                    ids = (args.Parent as ISelectedRowsIterator).SelectedRowsId;
                }
            }
            if (ids != null)
            {
                var changeOwnerForContactsView = _unityContainer.Resolve<ChangeOwnerForContactsView>();

                changeOwnerForContactsView.SetContactListByIds(ids.ToList());
              
                // The dialog is shown with the SimpleOk layout and title "Zmiana opiekuna"; this
                // handler does nothing after it.
                _shellNavigator.ShowDialog(changeOwnerForContactsView, "Zmiana opiekuna", WindowLayoutType.SimpleOk);
            }
        }

        private readonly IShellNavigator _shellNavigator;
        private readonly IUnityContainer _unityContainer;
        private readonly IShowMessage _showMessageService;
        private readonly ILoginService _loginService;
        private readonly IModulePermissionManager _modulePermissionManager;
        private readonly IEventAggregator _eventAggregator;
        private readonly IDepartmentService _depertmentService;
        private readonly IAppNavigator _appNavigator;
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IHmfViewRegistry _hmfViewRegistry;
        /// <summary>
        /// Created in RegisterFileControls and shared by the File-menu item and the logon handler,
        /// which raises CanExecuteChanged on it.
        /// </summary>
        private DelegateCommand _navigateToContactsCommand;
        /// <summary>
        /// Set from the module permission on logon and cleared on logoff. The command, the
        /// navigation entry and its visibility lambda all read it.
        /// </summary>
        private bool _canNavigateToContacts;
        /// <summary>
        /// Created collapsed in RegisterFileControls; the logon and logoff handlers switch its
        /// Visibility.
        /// </summary>
        private MenuItem _contactsMenuItem;
    }
}
