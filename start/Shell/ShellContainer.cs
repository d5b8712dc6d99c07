using System;
using System.Linq;
using System.Reflection;
using PrilaDex.Administration.ApplicationLayer;
using PrilaDex.Administration.ApplicationLayer.Services;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.Administration.ViewLayer.Services;
using PrilaDex.App.Interfaces;
using PrilaDex.Common.Controls;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.Events;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Filtering;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Services;
using PrilaDex.Database.Interfaces;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.ViewLayer.Interfaces.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons;
using PrilaDex.Handel.ApplicationLayer.Providers;
using PrilaDex.Handel.ApplicationLayer.Services.EArchive;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Providers;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.Users.Interfaces.Services;
using Prism.Ioc;
using Prism.Modularity;
using Unity;

namespace PrilaDex.Shell
{
    /// <summary>
    /// The shell's container set-up and module list: the host contracts with the program's own
    /// classes, the parts' own X : IX classes, and the modules in the order of their dependencies.
    /// Kept apart from the window so that it runs without WPF.
    /// </summary>
    public static class ShellContainer
    {
        public static void RegisterTypes(IUnityContainer c)
        {
            // The host contracts, one instance each where the class keeps state.
            Single<ILoginService, LoginService>(c);
            Single<IModulesContainer, ModulesContainer>(c);
            Single<IApplicationInfo, ApplicationInfo>(c);
            Single<IPermissionsManager, PermissionsManager>(c);
            Single<ILicencingManager, LicencingManager>(c);
            Single<IFunctionalitiesService, FunctionalitiesService>(c);
            Single<IDateProvider, DateProvider>(c);
            Single<IServiceFactory, ServiceFactory>(c);
            Single<ICardIndexMenuOperationsRegister, CardIndexMenuOperationsRegister>(c);
            Single<ICardIndexFormsNavigator, CardIndexFormsNavigator>(c);
            Single<IDBAdmin, DBAdmin>(c);
            Single<IHelpOnline, HelpOnline>(c);
            Single<IDatabaseManager, DatabaseManager>(c);
            Single<IJoinedCompaniesManager, JoinedCompaniesManager>(c);
            Single<IHmfViewRegistry, HmfViewRegistry>(c);
            Single<IHmfNavigator, HmfNavigator>(c);
            foreach (var factory in new[] { typeof(IHmfSaleDocFactory), typeof(IHmfPurchaseDocumentFactory), typeof(IHmfInventoryDocumentFactory), typeof(IHmfOrderFactory) })
                c.RegisterType(factory, typeof(HmfDocumentFactory));
            Single<IXFactoryResolver, XFactoryResolver>(c);
            Single<PrilaDex.Common.Metadata.API.Interfaces.IXFactoryResolver, PrilaDex.Handel.ApplicationLayer.Adapters.XFactoryResolverAdapter>(c);
            Single<ISessionWithGUI, SessionWithGUI>(c);
            Single<ITelemetryService, TelemetryService>(c);
            c.RegisterType<ITelemetryLimitedService, TelemetryService>();
            Single<IMainWindowHandleProvider, MainWindowHandleProvider>(c);
            Single<IModuleLicenceCodeProvider, ModuleLicenceCodeProvider>(c);
            Single<IFkNavigator, FkNavigator>(c);
            Single<ICheckErrorsUIService, CheckErrorsUIService>(c);
            Single<ICompanyDataListService, CompanyDataListService>(c);
            Single<PrilaDex.Handel.Interfaces.Repositories.WorkParameters.IWorkParameterDefinitionsRepository, PrilaDex.Handel.Dal.Repositories.WorkParameterDefinitionsRepository>(c);
            c.RegisterType<global::Accountancies.Interfaces.Services.ITaskServiceERP, AccountanciesWebServiceERP.AccServiceERP>();
            RegisterNavigation(c);

            // The parts' own implementations that keep state or that their callers share.
            Single<IAdministrationStateManager, AdministrationStateManager>(c);
            Single<ICompanyService, CompanyListService>(c);
            c.RegisterType<PrilaDex.Handel.Interfaces.Services.Documents.IContractorService, PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons.ContractorServiceWithUI>();
            Single<ICompanyListUIService, CompanyListUIService>(c);
            RegisterAddCompanyWizard(c);
            c.RegisterType<PrilaDex.Company.Interfaces.Services.ICurrentUserSymfoniaIdUIController, PrilaDex.Company.ViewLayer.Services.CurrentUserLorvomexIdUIController>();
            c.RegisterType<IDBAdministrator, CompanyDBAdministrator>();
            c.RegisterType<IOnlineBackupUIProvider, CompanyBackupUIForCMN>();
            Single<IShowMessage, MessageService>(c);
            Single<IHMFCardIndexFeaturesSwitch, HMFCardIndexFeaturesSwitch>(c);
            Single<IDataNotificationsService, DataNotificationsService>(c);
            Single<PrilaDex.Company.Interfaces.Repositories.ICompanyDataRepository, PrilaDex.Company.Interfaces.Repositories.CompanyDataRepository>(c);
            c.RegisterType<PrilaDex.Company.Interfaces.Services.IPrintContextDataSource, PrilaDex.Company.ApplicationLayer.PrintContextDataSourceAdapter>();
            Single<PrilaDex.App.Interfaces.BasUpdate.IBasUpdateSubscription, PrilaDex.App.Interfaces.BasUpdate.BasUpdateSubscription>(c);
            c.RegisterType<ICardIndexFeaturesSwitch, HMFCardIndexFeaturesSwitch>();
            Single<ICardIndexViewSelector, PrilaDex.Handel.Dal.Repositories.CardIndexViewSelectorRepository>(c);
            c.RegisterType<PrilaDex.Handel.BusinessLayer.Interfaces.Navigators.IContractorsNavigator, PrilaDex.Handel.Dal.Repositories.ContractorRepository>();
            c.RegisterType<PrilaDex.Handel.Core.Interfaces.Repositories.Contractors.IContractorKindRepository, PrilaDex.Handel.Dal.Repositories.ContractorTypeRepository>();
            // 017's data access classes that serve a contract of another name.
            Single<PrilaDex.Handel.Core.Interfaces.Repositories.Contractors.ICashRegistryRepository, PrilaDex.Handel.Dal.Repositories.RegistryRepository>(c);
            c.RegisterType<PrilaDex.Handel.Interfaces.Repositories.Pricing.IProductPricingRepository, PrilaDex.Handel.Dal.Repositories.Pricing.ProductPricingInfoRepository>();
            c.RegisterType<PrilaDex.Handel.Interfaces.Repositories.Sales.IKsefSaleDocumentRepository, PrilaDex.Handel.Dal.Repositories.SaleDocumentKsefElementsRepository>();
            c.RegisterType<PrilaDex.Handel.Core.Interfaces.Repositories.VatRegisters.IVatRegistersRepository, PrilaDex.Handel.Dal.Repositories.SaleVatRegistersRepository>();
            c.RegisterType<PrilaDex.Handel.Core.Interfaces.Repositories.Products.IUoMRepository, PrilaDex.Handel.Dal.Repositories.UnitOfMeasurementRepository>();
            c.RegisterType<PrilaDex.Handel.BusinessLayer.Interfaces.Documents.IDeliveryNumeration, PrilaDex.Handel.Dal.Repositories.DeliveryRepository>();
            c.RegisterType<ISettingsRepository, PrilaDex.Handel.Dal.Repositories.UserSettingsRepository>();
            c.RegisterType<ILayoutSettingsRepository, PrilaDex.Handel.Dal.Repositories.UserSettingsRepository>();
            c.RegisterType<PrilaDex.App.Interfaces.Transactions.IDbTransactionFactory, PrilaDex.Handel.Dal.Transactions.AdoDbContextWrapper>();
            c.RegisterType<PrilaDex.Common.Metadata.API.Repositories.ITradeDictionaryElementsRepository, PrilaDex.Handel.Dal.Repositories.HMFTradeDictionaryElementsRepository>();
            c.RegisterType<PrilaDex.Handel.Dal.Repositories.Dispatch.IBasUpdateDispatcher, PrilaDex.Handel.Dal.Repositories.Dispatch.BasUpdateReloadDispatcher>();
            foreach (var plugin in new[]
            {
                typeof(PrilaDex.Handel.ApplicationLayer.Services.WorkParametersNotificationServicePlugin),
                typeof(PrilaDex.Handel.ApplicationLayer.Services.ClasificationDefinitionNotificationServicePlugin),
                typeof(PrilaDex.FK.Api.ApplicationLayer.Server.Services.WorkParametersNotificationServicePlugin),
                typeof(PrilaDex.FK.Api.ApplicationLayer.Server.Services.FKDictionaryDataNotificationsServicePlugin),
                typeof(PrilaDex.Common.Business.ApplicationLayer.Server.Classifications.ClasificationDefinitionNotificationServicePlugin),
            })
                c.RegisterType(typeof(IDataNotificationsServicePlugin), plugin, plugin.FullName);
            RegisterFKApiServices(c);
            RegisterCommonBusinessServices(c);
            RegisterMetadataServices(c);
            RegisterTradeHostServices(c);
            RegisterTradeServices(c);
            RegisterCommonHostServices(c);
            RegisterCommonBusinessRepositories(c);
            RegisterTradeDataOperations(c);
            RegisterTradeInfrastructure(c);
            RegisterLicencingListsAndLayouts(c);
            RegisterRecordOperations(c);
            RegisterChangeLog(c);
            RegisterAccountancyUsersRoles(c);
            RegisterCommonBusinessForms(c);
            RegisterCompanyChangeAccountsAndCloudUser(c);
            RegisterFKDataLayer(c);

            RegisterByConvention(c);
        }

        /// <summary>
        /// 006's declaration forms' operations for the metadata engine (MainDataOperationsService takes
        /// them all), the EDP entry rules that EDPEntriesService takes lazily, and the posting date's
        /// year changes for the FK dictionaries (the one DateProvider). The forms' services on the FK
        /// database's repositories join them in RegisterFKDataLayer.
        /// </summary>
        public static void RegisterFKApiServices(IUnityContainer c)
        {
            foreach (var service in new[]
            {
                typeof(PrilaDex.FK.Api.ApplicationLayer.Server.Services.CIT8_Section_E_DeclarationDataOperationsService),
                typeof(PrilaDex.FK.Api.ApplicationLayer.Server.Services.CIT_WZ_DeclarationDataOperationsService),
                typeof(PrilaDex.FK.Api.ApplicationLayer.Server.Services.DeclarationNoteDataOperationsService),
                typeof(PrilaDex.FK.Api.ApplicationLayer.Services.DeclarationEventsDataOperationsService),
            })
                c.RegisterType(typeof(IDataOperationsService), service, service.FullName);
            c.RegisterType<IDateChangedProvider, DateProvider>();
            c.RegisterType<FluentValidation.IValidator<PrilaDex.FK.Api.BusinessLayer.Entities.EDPEntryDTO>, PrilaDex.FK.Api.ApplicationLayer.Server.Validators.EDPEntryValidator>();
        }

        /// <summary>
        /// 011's services that the Shell can build: the engine's bank-account lookup (under each form's
        /// BankAccounts) and the FK dictionary without the FK program, the contractor code's length from the
        /// trade work parameters, the preceding business day, and one interest-settings change notifier. Its contractor and interest-settings forms
        /// are in RegisterCommonBusinessForms, its grid layout form in RegisterLicencingListsAndLayouts.
        /// </summary>
        public static void RegisterCommonBusinessServices(IUnityContainer c)
        {
            foreach (var service in new[]
            {
                typeof(PrilaDex.Common.Business.ApplicationLayer.Server.BankAccounts.Services.BankAccountsDataOperationsService),
            })
                c.RegisterType(typeof(IDataOperationsService), service, service.FullName);
            c.RegisterType<PrilaDex.Common.Metadata.API.Repositories.IParametersRepository, PrilaDex.Handel.Dal.Repositories.WorkParametersRepository>();
            c.RegisterType<PrilaDex.Common.Business.Interfaces.BusinessDay.Services.IBusinessDaysService, PrilaDex.Common.Business.ApplicationLayer.Server.BusinessDay.Services.BusinessDayService>();
            Single<PrilaDex.Common.Business.Interfaces.ChargingInterest.IChargingInterestChangeService, PrilaDex.Common.Business.ApplicationLayer.Server.ChargingInterest.Services.ChargingInterestChangeService>(c);
        }

        /// <summary>
        /// The metadata framework's services that the convention does not cover: the dictionaries that forms
        /// fill in memory, kept for the run and served among the trade dictionaries. The others of the group
        /// (popups, permissions, form opener, validation box, custom fields, records read by procedure,
        /// customization switches) are X : IX classes.
        /// </summary>
        public static void RegisterMetadataServices(IUnityContainer c)
        {
            Single<PrilaDex.Common.Metadata.API.Repositories.IMemoryElementsRepository, PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories.MemoryElementsRepository>(c);
            c.RegisterFactory<PrilaDex.Common.Metadata.API.Repositories.ITradeDictionaryElementsRepository>(nameof(PrilaDex.Common.Metadata.API.Repositories.IMemoryElementsRepository),
                x => x.Resolve<PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories.MemoryElementsRepository>());
        }

        /// <summary>
        /// The trade program's side of 001's document handlers: its current department and warehouse (one
        /// for the shell), and its document calculator, which the sale positions take by the name
        /// "DocumentCalculatorMetadata" and the VAT calculation as ICalculateVat. Its currency rates and
        /// internal invoices, the eArchive mappings, quantity discounts, prices and stock settlements are
        /// X : IX classes (RegisterByConvention).
        /// </summary>
        public static void RegisterTradeHostServices(IUnityContainer c)
        {
            Single<IHmfContextManager, HmfContextManager>(c);
            c.RegisterType<IHmfDocumentCalculator, HmfDocumentCalculator>("DocumentCalculatorMetadata");
            c.RegisterType<ICalculateVat, HmfDocumentCalculator>();
        }

        /// <summary>
        /// 001's trade document services that serve a contract of another name. Cancelling: the trade documents'
        /// rules by default, the sale and stock documents' own under the names their handlers ask for
        /// ([Dependency("SaleDocument")], [Dependency("InventoryDocument")]); issuing likewise by the stock and
        /// purchase names (the sale handlers take IIssueSaleDocumentService). The sale document's fiscalization check,
        /// the sale positions' product change, the stock document's remaining quantities, the new offer's defaults and
        /// the e-documents viewer have one implementation each. The host's viewers are stand-ins (src/, by convention).
        /// The KSeF invoice builders of the FA(2) and FA(3) structures for their factory, and the e-archive service's
        /// invoice data from them. FA(1)'s builder too, with its related documents (RelatedDocumentService).
        /// </summary>
        public static void RegisterTradeServices(IUnityContainer c)
        {
            c.RegisterType<ICancelDocService, CancelTradeDocumentService>();
            c.RegisterType<ICancelDocService, CancelSaleDocumentService>(nameof(PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument));
            c.RegisterType<ICancelDocService, CancelInventoryDocumentService>("InventoryDocument");
            c.RegisterType<IIssueDocumentService, IssueInventoryDocumentService>("InventoryDocument");
            c.RegisterType<IIssueDocumentService, IssuePurchaseDocumentService>("PurchaseDocument");
            c.RegisterType<IFiscalizedDocumentHelperService, CancelSaleDocumentService>();
            c.RegisterType<IPositionProductIdService, SaleBasePositionProductIdService>();
            c.RegisterType<IInventoryDocumentRemainingQuantityService, InventoryDocumentRemainingQuantityServiceWithGui>();
            c.RegisterType<INewDocumentDefaultDataService, NewOfferDefaultDataService>();
            c.RegisterType<ILorvomexEDocumentsShowService, PrilaDex.Handel.ApplicationLayer.Services.SymfoniaEDocumentsShowService>();
            foreach (var invoice in new[] { typeof(EArchiveInvoiceV2Service), typeof(EArchiveInvoiceV3Service) })
                c.RegisterType(typeof(PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive.IEArchiveInvoiceService), invoice, invoice.Name);
            c.RegisterType<Symfonia.PL.Common.eArchive.API.Interfaces.IInvoiceDataService, SaleDocumentToEArchiveInvoiceService>();
            c.RegisterType<PrilaDex.Handel.Core.Interfaces.Services.Documents.IRelatedDocumentsService, PrilaDex.Handel.ApplicationLayer.Services.RelatedDocumentService>();
            c.RegisterType(typeof(PrilaDex.Handel.ApplicationLayer.Interfaces.EArchive.IEArchiveInvoiceService), typeof(EArchiveInvoiceV1Service), nameof(EArchiveInvoiceV1Service));
            // The KSeF status refresh maps the e-archive service's status to KSeFInvoiceState: AutoMapper's own
            // conversions do that (an enum by name, else its number; a name as text), no map of the program's.
            c.RegisterInstance<AutoMapper.IMapper>(new AutoMapper.MapperConfiguration(m => { }).CreateMapper());
        }

        /// <summary>
        /// The common services that the trade handlers take: the loggers (Microsoft.Extensions.Logging's
        /// NullLogger: the program configures no logging), the company database's locks (one lock
        /// session for the program, on the supplied connection), the user's settings under the trade
        /// program's root and the e-archive service's stand-in. The rest are X : IX (by convention).
        /// </summary>
        public static void RegisterCommonHostServices(IUnityContainer c)
        {
            c.RegisterType(typeof(Microsoft.Extensions.Logging.ILogger<>), typeof(Microsoft.Extensions.Logging.Abstractions.NullLogger<>));
            c.RegisterType<IConnectionStringProvider, PrilaDex.Common.SQL.DAL.SuppliedConnectionStringProvider>();
            c.RegisterSingleton<PrilaDex.LockService.Infrastructure.DAL.SqlLockManager>(new Unity.Injection.InjectionConstructor(
                new Unity.Injection.ResolvedParameter<IConnectionStringProvider>(), new Unity.Injection.InjectionParameter<string>(null)));
            c.RegisterType<PrilaDex.LockService.Interfaces.ILockService, PrilaDex.LockService.ApplicationLayer.SqlLockService>();
            c.RegisterType<PrilaDex.Common.Interfaces.UserSettings.IApplicationRootUserSettings, PrilaDex.Handel.ApplicationLayer.UserSettings.HmUserSettings>();
            c.RegisterType<Symfonia.PL.Common.eArchive.API.Interfaces.IeArchiveOperationService, Symfonia.PL.Common.eArchive.API.Interfaces.EArchiveOperationService>();
        }

        /// <summary>
        /// The common dictionaries' elements (one repository, which keeps the dictionaries it watches for
        /// changes) and the permissions repository served by the one permissions manager. The rest of the
        /// common business, subjects and users contracts that 001's handlers take are served by convention:
        /// the common dictionaries and contractors, the contact persons (the Contact Manager's contacts),
        /// the operations, and the stand-ins for the public registries, the dictionary dialogs and the KSeF
        /// preview.
        /// </summary>
        public static void RegisterCommonBusinessRepositories(IUnityContainer c)
        {
            Single<PrilaDex.Common.Business.Interfaces.Dictionaries.Repositories.IDictionaryElementsRepository, PrilaDex.Common.Business.Infrastructure.Dictionaries.Repositories.DictionaryElementsRepository>(c);
            c.RegisterType<PrilaDex.Users.Interfaces.Repositories.IPermissionsRepository, PermissionsManager>();
        }

        /// <summary>
        /// 001's infrastructure: the database access that customization scripts get (the raw SQL of a new context of
        /// the trade database, kept by the compiled customization). The customization definitions' store (the company
        /// database) and the change log's stand-in that BasUpdateService polls are X : IX (by convention).
        /// </summary>
        public static void RegisterTradeInfrastructure(IUnityContainer c)
        {
            c.RegisterFactory<PrilaDex.Common.Metadata.API.Interfaces.IDatabaseService>(x => (PrilaDex.Common.Metadata.API.Interfaces.IDatabaseService)x.Resolve<PrilaDex.Handel.Dal.ITradeDbContextFactory>().Create().Database);
        }

        /// <summary>
        /// What several parts take from the program: the administration-application question (the one ApplicationInfo:
        /// the shell is not the administration), the licensed functionalities' use and the operations they give (the one
        /// PermissionsManager, which also reads an operation id for the running product), the tags kept for the program and
        /// 011's grid layout form for the engine. (The grids' descriptions from the company database, the users' settings and
        /// layouts, and the trade work parameters for the accounting parts are X : IX.)
        /// </summary>
        public static void RegisterLicencingListsAndLayouts(IUnityContainer c)
        {
            c.RegisterType<Symfonia.Common.Application.ILicencesAdminApp, PrilaDex.App.Interfaces.ApplicationInfo>();
            Single<PrilaDex.OnlineLicencing.Interfaces.Entities.IFunctionalitiesUseManager, PrilaDex.OnlineLicencing.Interfaces.Entities.FunctionalitiesUseManager>(c);
            c.RegisterType<PrilaDex.OnlineLicencing.Interfaces.Entities.IFunctionalityPermissionsProvider, PermissionsManager>();
            c.RegisterType<PrilaDex.OnlineLicencing.Interfaces.Entities.IOperationIdFromStringDecoder, PermissionsManager>();
            Single<PrilaDex.Common.Business.Interfaces.Tags.Repositories.ICachedTagsRepository, PrilaDex.Common.Business.Infrastructure.DAL.Repositories.CachedTagsRepository>(c);
            var layouts = typeof(PrilaDex.Common.Business.ApplicationLayer.Server.UserSettings.Services.UserSettingsDataOperationsService);
            c.RegisterType(typeof(IDataOperationsService), layouts, layouts.FullName);
        }

        /// <summary>
        /// 009's add-company wizard (AddCompanyWindowViewModel takes every WizardPageViewModel): its pages in the
        /// order of the wizard's page list, each made as the POCO view model it is written for (its checks run as
        /// its fields change); the pages of one wizard (one scope of the container) share one AddCompanyData.
        /// The licence page's registration form (RegistrationDataViewModel), which it takes when it is registered.
        /// </summary>
        public static void RegisterAddCompanyWizard(IUnityContainer c)
        {
            c.RegisterType<PrilaDex.Administration.BusinessLayer.Models.AddCompanyData>(new Unity.Lifetime.HierarchicalLifetimeManager());
            c.RegisterType<PrilaDex.Administration.Interfaces.Models.IAddCompanyData, PrilaDex.Administration.BusinessLayer.Models.AddCompanyData>();
            c.RegisterType<PrilaDex.Common.Styles.Generic.Services.ISageMessageBoxService, PrilaDex.Common.Styles.Generic.Services.SageMessageBoxServiceBase>();
            foreach (var page in new[] { typeof(AddCompanyStartViewModel), typeof(ServerDataViewModel), typeof(CompanyDataViewModel), typeof(CompanyLicenseRegistrationViewModel), typeof(BackupDataViewModel), typeof(DatabaseNamesViewModel), typeof(DemoDatabaseNameViewModel), typeof(CompanySummaryViewModel) })
                c.RegisterFactory(typeof(PrilaDex.Common.Styles.Generic.ViewModels.WizardPageViewModel), page.FullName, x => x.Resolve(DevExpress.Mvvm.POCO.ViewModelSource.GetPOCOType(page)));
            c.RegisterType<PrilaDex.OnlineLicencing.SQL.ApplicationLayer.ViewModels.RegistrationDataViewModel>();
        }

        /// <summary>
        /// The engine's record operations that no part's namespace of 001 holds: the edit locks of every form's record
        /// (the lock service) and the contractor's record (the common contractors; 011's contractor form is
        /// RegisterCommonBusinessForms'). The trade documents' records are 001's (RegisterTradeDataOperations).
        /// </summary>
        public static void RegisterRecordOperations(IUnityContainer c)
        {
            foreach (var service in new[]
            {
                typeof(PrilaDex.Common.Metadata.ApplicationLayer.Server.DataOperations.RecordLockDataOperationsService),
                typeof(PrilaDex.Common.Business.ApplicationLayer.Server.Contractors.Services.ContractorRecordDataOperationsService),
            })
                c.RegisterType(typeof(IDataOperationsService), service, service.FullName);
        }

        /// <summary>
        /// The change log of the company database: one BasUpdateService for the program (the start creates it, and it
        /// polls the log while a company database is open), which hands each change to the program's change
        /// notifications (the one BasUpdateSubscription, its plug-in).
        /// </summary>
        public static void RegisterChangeLog(IUnityContainer c)
        {
            c.RegisterSingleton<PrilaDex.Handel.ApplicationLayer.Services.BasUpdateService>();
            c.RegisterFactory<PrilaDex.App.Interfaces.BasUpdate.IBasUpdatePlugin>(nameof(PrilaDex.App.Interfaces.BasUpdate.BasUpdateSubscription),
                x => x.Resolve<PrilaDex.App.Interfaces.BasUpdate.BasUpdateSubscription>());
        }

        /// <summary>
        /// 002's permission check: the accountancy users' roles, the operations the roles grant and the
        /// operations of the product lines, from one repository of the program's database. The other
        /// classes of 002 and 007 that this issue wrote are X : IX (the process check of the modules'
        /// versions, the e-Audytor log-on kept, the company-module list, the FK document definitions).
        /// </summary>
        public static void RegisterAccountancyUsersRoles(IUnityContainer c)
        {
            c.RegisterType<UsersAcc.Interfaces.Repositories.IUserRolesViewRepository, global::Accountancies.DAL.Repositories.UsersAccRepository>();
            c.RegisterType<UsersAcc.Interfaces.Repositories.IOperationsRoleViewRepository, global::Accountancies.DAL.Repositories.UsersAccRepository>();
            c.RegisterType<UsersAcc.Interfaces.Repositories.IOperationAccRepository, global::Accountancies.DAL.Repositories.UsersAccRepository>();
        }

        /// <summary>
        /// 011's contractor form (its defaults and checks, its field rules, its fields' visibility) and interest settings form
        /// for the engine, and 013's message store (one for the program). (The stores the forms take, the contractors' checks on
        /// the company database, the NRB check, the statutory interest rates, 017's daily currency rates, the users' import schemes,
        /// and 013's search-column filter, SearchColumnFilter, with 011's check of its form, are X : IX.)
        /// </summary>
        public static void RegisterCommonBusinessForms(IUnityContainer c)
        {
            foreach (var service in new[]
            {
                typeof(PrilaDex.Common.Business.ApplicationLayer.Server.Contractors.Services.ContractorDataOperationsService),
                typeof(PrilaDex.Common.Business.ApplicationLayer.Server.Contractors.Services.ContractorEventsDataOperationsService),
                typeof(PrilaDex.Common.Business.ApplicationLayer.Server.ChargingInterest.Services.ChargingInterestDataOperationsService),
            })
                c.RegisterType(typeof(IDataOperationsService), service, service.FullName);
            var visibility = typeof(PrilaDex.Common.Business.ApplicationLayer.Server.Contractors.Services.ContractorUIMetadataService);
            c.RegisterType(typeof(IUIMetadataService), visibility, visibility.FullName);
            Single<IMessageStore, MessageStore>(c);
        }

        /// <summary>
        /// 014/015's company services: the company change's log-on (the one LoginService, which logs the user on to the
        /// company the change opened through the launch flow's log-on) and the program's state (the company's bank
        /// accounts and currency list are X : IX), and the cloud user of the e-archive key screen (014's adapter on one cloud-user
        /// service; the company-key verifier is a cloud service that is not here, optional as on that screen), and the
        /// product line that the company screens read (the one ApplicationInfo).
        /// </summary>
        public static void RegisterCompanyChangeAccountsAndCloudUser(IUnityContainer c)
        {
            c.RegisterType<IProductLineInfo, ApplicationInfo>();
            c.RegisterType<ILoginService2, LoginService>();
            Single<IAppStateManager, AppStateManager>(c);
            c.RegisterSingleton<PrilaDex.Company.Interfaces.Services.ICurrentUserSymfoniaIdService, PrilaDex.Company.ApplicationLayer.Services.CurrentUserSymfoniaIdService>(
                new Unity.Injection.InjectionConstructor(new Unity.Injection.OptionalParameter<PrilaDex.Company.Interfaces.Services.IArchCompanyIdVerifierService>(),
                    new Unity.Injection.ResolvedParameter<PrilaDex.Company.Interfaces.Services.ICompanyDataService>(),
                    new Unity.Injection.ResolvedParameter<Lazy<Symfonia.Authorization.Application.Interfaces.IAuthSessionManager>>()));
            Single<PrilaDex.Company.Interfaces.Services.ICurrentUserSymfoniaIdController, PrilaDex.Company.ApplicationLayer.Services.CurrentUserSymfoniaIdController>(c);
            Single<Symfonia.Common.Subjects.Interfaces.ICurrentUserSymfoniaIdControllerCMN, PrilaDex.Company.ApplicationLayer.Services.CurrentUserSymfoniaIdControllerAdapter>(c);
        }

        /// <summary>
        /// 006's FK data layer (PrilaDex.FK.Api.DAL.Repositories, on the FK tables of the company database: here the classes that
        /// serve contracts of other names; the X : IX ones, with 017's CountryRepository, the users' operations history and the
        /// copy's year and document type checks, by convention) and what stands on it: the e-declarations' models (one
        /// provider for the program) and data plug-ins by the key of the declaration's type and form variant, as their definitions' files are named (CIT-8E_4, VIU-DO_2); the
        /// declaration forms' operations for the metadata engine (CIT-ST copy and import, VAT-UE corrections, the
        /// declaration parameters, the JPK_KR_PD settings), the VAT-UE form's part F grid and the FK dictionaries, which serve FKDictionaryElement in
        /// place of 011's stand-in for a program without FK; 006's arrangement watch (BasUpdateService), one for the program.
        /// </summary>
        public static void RegisterFKDataLayer(IUnityContainer c)
        {
            c.RegisterType<PrilaDex.FK.Api.Interfaces.Repositories.IGenericRepository<PrilaDex.FK.Api.Interfaces.DTO.AccountMarkersDTO>, PrilaDex.FK.Api.DAL.Repositories.AccountMarkersRepository>();
            c.RegisterType<PrilaDex.FK.Api.Interfaces.Repositories.IGenericRepository<PrilaDex.FK.Api.Interfaces.DTO.AccountingArrangementDTO>, PrilaDex.FK.Api.DAL.Repositories.AccountingArrangementsRepository>();
            foreach (var contract in new[] { typeof(PrilaDex.FK.Api.Interfaces.Repositories.IDeclarationsRepository), typeof(PrilaDex.FK.Api.Interfaces.Repositories.IDeclarationRepository),
                typeof(PrilaDex.FK.Api.Interfaces.Repositories.IDeclarationDataRepository), typeof(PrilaDex.FK.Api.Interfaces.Repositories.IVAT_UEDeclarationRepository) })
                c.RegisterType(contract, typeof(PrilaDex.FK.Api.DAL.Repositories.DeclarationsRepository));
            foreach (var contract in new[] { typeof(PrilaDex.FK.Api.Interfaces.Repositories.IEDPEntriesRepository), typeof(PrilaDex.FK.Api.Interfaces.Repositories.IEDPCategoriesRepository) })
                c.RegisterType(contract, typeof(PrilaDex.FK.Api.DAL.Repositories.EDPEntriesRepository));
            foreach (var contract in new[] { typeof(PrilaDex.FK.Api.Interfaces.Repositories.IVatRegisterRepository), typeof(PrilaDex.FK.Api.Interfaces.Repositories.IVatRegisterServiceAndExchangeRateRepository),
                typeof(PrilaDex.FK.Api.Interfaces.Repositories.IVatRegisterDefinitionRepository), typeof(PrilaDex.FK.Api.Interfaces.Repositories.IDocumentGroupByRegisterTypeCountRepository) })
                c.RegisterType(contract, typeof(PrilaDex.FK.Api.DAL.Repositories.VatRegisterRepository));
            foreach (var contract in new[] { typeof(PrilaDex.FK.Api.Interfaces.Repositories.Contractors.IContractorRepository), typeof(PrilaDex.FK.Api.Interfaces.Repositories.IOneTimeContractorRepository),
                typeof(PrilaDex.FK.Api.Interfaces.Repositories.IDocumentContractorDataRepository) })
                c.RegisterType(contract, typeof(PrilaDex.FK.Api.DAL.Repositories.ContractorsRepository));

            var models = new PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Services.DeclarationModelProvider();
            models.RegisterDeclarationModel<PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.CIT8E.v4.CIT8E_4_Declaration>("CIT-8E_4");
            models.RegisterDeclarationModel<PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.VIU_DO.VIU_DO_Declaration>("VIU-DO_2");
            c.RegisterInstance<PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces.IDeclarationModelProvider>(models);
            c.RegisterType<PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces.IDeclarationDataPlugin, PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.CIT8E.v4.CIT8E_4_DataPlugin>("CIT-8E_4");
            c.RegisterType<PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Interfaces.IDeclarationDataPlugin, PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.VIU_DO.VIU_DO_DataPlugin>("VIU-DO_2");

            foreach (var service in new[]
            {
                typeof(PrilaDex.FK.Api.ApplicationLayer.Server.Services.CIT_ST_DeclarationDataOperationsService),
                typeof(PrilaDex.FK.Api.ApplicationLayer.Server.Services.DeclarationDataOperationsService),
                typeof(PrilaDex.FK.Api.ApplicationLayer.Server.Services.DeclarationParametersDataOperationsService),
                typeof(PrilaDex.FK.Api.ApplicationLayer.Server.Services.JPK_KR_PD_SettingsDataOperationsService),
                typeof(PrilaDex.FK.Api.ApplicationLayer.Server.Services.FKDictionaryDataOperationsService),
            })
                c.RegisterType(typeof(IDataOperationsService), service, service.FullName);
            var partF = typeof(PrilaDex.FK.Api.ApplicationLayer.Services.DeclarationUIMetadataService);
            c.RegisterType(typeof(IUIMetadataService), partF, partF.FullName);
            c.RegisterSingleton<PrilaDex.FK.Api.Interfaces.Services.IBasUpdateService, PrilaDex.FK.Api.ApplicationLayer.Server.Services.BasUpdateService>();
        }

        /// <summary>The shell's navigation: one navigator for the shell, app and navigation-tree contracts.</summary>
        public static void RegisterNavigation(IUnityContainer c)
        {
            Single<IInternalNavigationService, InternalNavigationService>(c);
            Single<IShellNavigator2, ShellNavigator>(c);
            c.RegisterType<IShellNavigator, ShellNavigator>();
            c.RegisterType<IAppNavigator, ShellNavigator>();
        }

        /// <summary>
        /// The shell's modules, in the order their dependencies give (the module manager sorts them):
        /// the shell's navigation, 007's currency storage, 023's payment notifications, 022's online licencing and 003's Contact Manager.
        /// </summary>
        public static void ConfigureModules(IModuleCatalog catalog)
        {
            AddShellModules(catalog);
            AddContactManagerModules(catalog);
        }

        /// <summary>The shell's navigation and the Prism 7 modules (007, 023, 022).</summary>
        public static void AddShellModules(IModuleCatalog catalog)
        {
            catalog.AddModule(typeof(NavigationModule));
            catalog.AddModule(typeof(PrilaDex.FK.Api.CurrencyStorageModule.Module));
            catalog.AddModule(typeof(PrilaDex.PaymentNotificationSender.Module));
            catalog.AddModule(typeof(PrilaDex.OnlineLicencing.SQL.Module.OnlineLicencingSQLModule));
        }

        /// <summary>003's Contact Manager modules (Prism 4 style).</summary>
        public static void AddContactManagerModules(IModuleCatalog catalog)
        {
            catalog.AddModule(typeof(Contacts.Module.ContactManagerLicencingModule));
            catalog.AddModule(typeof(Contacts.Module.ContactManagerBaseModule));
            catalog.AddModule(typeof(Contacts.Module.ContactsSQLModule));
            catalog.AddModule(typeof(Contacts.Module.CalendarSQLModule));
            catalog.AddModule(typeof(Contacts.Module.OfferSQLModule));
            catalog.AddModule(typeof(Contacts.Module.NewOfferSQLModule));
            catalog.AddModule(typeof(Contacts.Module.ContactManagerRegistrationModule));
        }

        /// <summary>
        /// Each class of the parts that implements the interface of its own name (X : IX) serves that
        /// interface, unless it is registered above or another class of the same name implements it too.
        /// </summary>
        public static void RegisterByConvention(IUnityContainer c)
        {
            var pairs = ProgramTypes()
                .Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && t.IsPublic)
                .SelectMany(t => InterfacesOf(t).Where(i => i.Name == "I" + t.Name && !i.IsGenericTypeDefinition).Select(i => new { Interface = i, Class = t }))
                .GroupBy(p => p.Interface)
                .Where(g => g.Count() == 1 && !c.IsRegistered(g.Key));
            foreach (var pair in pairs.Select(g => g.Single()))
                c.RegisterType(pair.Interface, pair.Class);
        }

        /// <summary>
        /// 001's data operations and UI metadata services (the classes of PrilaDex.Handel.ApplicationLayer that
        /// serve them), each under its name, for the engine's MainDataOperationsService (one for the shell: many of
        /// them take it) and MainUIMetadataService.
        /// </summary>
        public static void RegisterTradeDataOperations(IUnityContainer c)
        {
            Single<IMainDataOperationsService, PrilaDex.Common.Metadata.ApplicationLayer.Server.DataOperations.MainDataOperationsService>(c);
            var contracts = new[] { typeof(IDataOperationsService), typeof(IUIMetadataService) };
            foreach (var type in ProgramTypes().Where(t => t.IsClass && !t.IsAbstract && t.IsPublic && !t.IsGenericTypeDefinition
                && (t.Namespace ?? "").StartsWith("PrilaDex.Handel.ApplicationLayer")))
                foreach (var contract in contracts.Intersect(InterfacesOf(type)))
                    c.RegisterType(contract, type, type.FullName);
        }

        private static Type[] ProgramTypes()
        {
            try { return typeof(AdministrationStateManager).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        private static Type[] InterfacesOf(Type type)
        {
            try { return type.GetInterfaces(); }
            catch (TypeLoadException) { return Type.EmptyTypes; }
        }

        private static void Single<TFrom, TTo>(IUnityContainer c) where TTo : TFrom
        {
            c.RegisterSingleton<TTo>();
            c.RegisterType<TFrom, TTo>();
        }
    }

    /// <summary>
    /// The shell's navigation module ("NavigationModule", on which 007 depends). The navigators it
    /// stands for are registered with the container (ShellContainer.RegisterNavigation) before any
    /// module is initialised, so it adds nothing of its own.
    /// </summary>
    [Module(ModuleName = "NavigationModule")]
    public class NavigationModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
