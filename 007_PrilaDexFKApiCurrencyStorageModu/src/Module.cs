/*
 * Plugs the currency storage feature into the host application: it chooses and registers its
 * services, adds four navigation entries, and opens the matching view when one is chosen. Each
 * view request passes a licence check, then a check or creation of the "Magazyn walut" dictionary
 * once per session, then a per-year configuration check before the view is shown. Login events
 * drive shared state: logging on resolves the singleton FElementsService and hooks it to the
 * static FElements and FDicts change events, and logging off unhooks it and clears the dictionary
 * flag. OnInitialized must run before any view opens, because it registers services resolved here
 * later, such as IITGService.
 */
using Microsoft.Practices.Prism.Logging;
using Prism.Commands;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Prism.Services.Dialogs;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Models;
using PrilaDex.Database.Interfaces;
using PrilaDex.FK.Api.CurrencyStorageModule.Helpers;
using PrilaDex.FK.Api.CurrencyStorageModule.Model;
using PrilaDex.FK.Api.CurrencyStorageModule.Services;
using PrilaDex.FK.Api.CurrencyStorageModule.View;
using PrilaDex.FK.Api.CurrencyStorageModule.ViewModel;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Models;
using PrilaDex.FK.Api.Interfaces.Services;
using PrilaDex.FK.Api.ViewLayer.Interfaces.Services;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.OnlineLicencing.Interfaces;
using PrilaDex.Users.Interfaces.Services;
using Symfonia.Common.Defs;
using IModule = Prism.Modularity.IModule;
using IModuleLicenceCodeProvider = PrilaDex.Handel.Interfaces.IModuleLicenceCodeProvider;
using Symfonia.Common.Dictionaries;
using Symfonia.Common.StructTree.Struct;
using Symfonia.Common.Users;
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using Unity.Lifetime;

namespace PrilaDex.FK.Api.CurrencyStorageModule
{
    /// <summary>
    /// Loaded at startup (OnDemand = false) and ordered after NavigationModule by the dependency
    /// attribute.
    /// </summary>
    [Module(ModuleName = "PrilaDex.FK.Api.CurrencyStorageModule", OnDemand = false)]
    [ModuleDependency("NavigationModule")]
    public class Module : IModule, IPostInitializableModule, IModuleDatabaseInstaller2, IModuleDatabaseUpgrader2
    {
        private IShellNavigator2 shellNavigator;
        private IUnityContainer container;
        private IShowMessage showMessage;
        private IFkNavigator fkNavigator;
        private IDateProvider dateProvider;
        private ILoginService loginService;
        private ICheckErrorsUIService checkErrorsUIService;
        /// <summary>
        /// Set by CreateDictionary unless a dictionary save fails. It is cleared on logoff so the
        /// next session checks the dictionary again, and it stays false after a failed save so the
        /// next view request retries.
        /// </summary>
        private bool isDictionaryChecked = false;
        private IFunctionalitiesService functionalitiesService;
        private IModuleLicenceCodeProvider moduleLicenceCodeProvider;
        /// <summary>
        /// FElementsService whose handlers are attached to static events. It is reassigned on each
        /// logon, and because the type is registered with a container-controlled lifetime, the
        /// instance that is unsubscribed is the same one that was subscribed.
        /// </summary>
        private FElementsService es;
        /// <summary>
        /// Guards UnsubscribeEvents on logoff, so handlers are removed only after a logon has
        /// attached them and es is set.
        /// </summary>
        private bool loggedOn = false;

        /// <summary>
        /// Registers itself with the modules container and subscribes to login events during
        /// construction, before OnInitialized runs, so later logons and logoffs reach the handlers
        /// below.
        /// </summary>
        public Module(IUnityContainer container, IModulesContainer modulesContainer, IShellNavigator2 shellNavigator,
            IShowMessage showMessage, ILoginService loginService, IFkNavigator fkNavigator, IDateProvider dateProvider,
            IFunctionalitiesService functionalitiesService, IModuleLicenceCodeProvider moduleLicenceCodeProvider,
            ICheckErrorsUIService checkErrorsUIService)
        {
            this.shellNavigator = shellNavigator;
            this.container = container;
            this.showMessage = showMessage;
            this.loginService = loginService;
            this.fkNavigator = fkNavigator;
            this.dateProvider = dateProvider;
            this.checkErrorsUIService = checkErrorsUIService;
            this.functionalitiesService = functionalitiesService;
            this.moduleLicenceCodeProvider = moduleLicenceCodeProvider;
            modulesContainer.Register(this);
            loginService.UserLoggedOn += LoginService_UserLoggedOn;
            loginService.UserLoggedOff += LoginService_UserLoggedOff;
        }


        /// <summary>
        /// Services are registered before the navigation entries exist, so no entry can run a
        /// command that resolves an unregistered service.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
            RegisterServices();
            InitializeNavigation();
        }

        /// <summary>
        /// A logoff without a prior logon changes only the dictionary flag. Otherwise it also
        /// detaches the handlers attached at logon.
        /// </summary>
        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            isDictionaryChecked = false;
            if (loggedOn)
            {
                UnsubscribeEvents();
            }

            loggedOn = false;
        }
        /// <summary>
        /// Since FElementsService is a container singleton, repeated logons receive the same
        /// instance.
        /// </summary>
        private void LoginService_UserLoggedOn(object sender, EventArgs e)
        {
            loggedOn = true;
            es = container.Resolve<FElementsService>();
            SubscribeEvents();
        }

        /// <summary>
        /// Attaches the service to static events on FElements and FDicts, so its handlers run for
        /// every change these events report until UnsubscribeEvents removes them.
        /// </summary>
        private void SubscribeEvents()
        {
            FElements.ElementChanging += es.FElements_ElementChanging;
            FDicts.DictionaryChanging += es.FDicts_DictionaryChanging;
        }

        private void UnsubscribeEvents()
        {
            FElements.ElementChanging -= es.FElements_ElementChanging;
            FDicts.DictionaryChanging -= es.FDicts_DictionaryChanging;
        }

        /// <summary>
        /// Picks the IITGService and IDocumentService implementations by product line: FKPRO gets
        /// the Sage50c variants and any other line gets the default ones. Every registration uses
        /// ContainerControlledLifetimeManager, so each type resolves to one shared instance per
        /// container.
        /// </summary>
        private void RegisterServices()
        {
            var appInfo = container.Resolve<PrilaDex.App.Interfaces.IApplicationInfo>();

            if (appInfo.ProductLine == PrilaDex.App.Interfaces.ProductLineType.FKPRO)
                RegisterSage50cInterfaces();
            else
                RegisterFKFInterfaces();

            container.RegisterType<CurrencyStorageDS>(new ContainerControlledLifetimeManager());
            container.RegisterType<FElementsService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICurrencyStorageAccountsAdapter, CurrencyStorageAccountsAdapter>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICurrencyStorageBalanceValuationService, CurrencyBalanceValuationService>(new ContainerControlledLifetimeManager());
        }

        private void RegisterSage50cInterfaces()
        {
            container.RegisterType<IITGService, Services.Sage50c.ITGService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDocumentService, Services.Sage50c.DocumentService>(new ContainerControlledLifetimeManager());
        }

        private void RegisterFKFInterfaces()
        {
            container.RegisterType<IITGService, Services.ITGService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IDocumentService, Services.DocumentService>(new ContainerControlledLifetimeManager());
        }


        /// <summary>
        /// Adds four entries under the same Kartoteki\\Waluty\\ path, all with Order 99 and a
        /// CanExecute that always returns true. Access is decided inside ShowView when an entry is
        /// clicked, not by disabling the entries.
        /// </summary>
        private void InitializeNavigation()
        {
            var navigationService = container.Resolve<IInternalNavigationService>();

            navigationService.RegisterNavigationItem(new InternalNavigationItem(
                "Magazyn walut - ustawienia",
                "Kartoteki\\Waluty\\",
                new DelegateCommand<object>(o => ShowView(CurrencyStorageViewType.Settings), o => true))
            { Order = 99 });

            navigationService.RegisterNavigationItem(new InternalNavigationItem(
               "Magazyn walut - stany walut",
               "Kartoteki\\Waluty\\",
               new DelegateCommand<object>(o => ShowView(CurrencyStorageViewType.Balance), o => true))
            { Order = 99 });

            navigationService.RegisterNavigationItem(new InternalNavigationItem(
               "Magazyn walut - historia",
               "Kartoteki\\Waluty\\",
               new DelegateCommand<object>(o => ShowView(CurrencyStorageViewType.Flow), o => true))
            { Order = 99 });

            navigationService.RegisterNavigationItem(new InternalNavigationItem(
               "Magazyn walut - korekta różnic kursowych",
               "Kartoteki\\Waluty\\",
               new DelegateCommand<object>(o => ShowView(CurrencyStorageViewType.RatesCorrection), o => true))
            { Order = 99 });
        }

        /// <summary>
        /// Gatekeeper for all four entries: without the MAG_WAL functionality it only shows an
        /// error. Otherwise it runs CreateDictionary once per session and dispatches only if the
        /// flag ended up set. After a failed dictionary save nothing opens, and the next click
        /// tries again.
        /// </summary>
        private void ShowView(CurrencyStorageViewType currencyStorageViewType)
        {
            var licenceOK = CheckLicence();

            if (!licenceOK)
            {
                string msg = "Brak aktywnej licencji do modułu Magazyn walut";
                showMessage.ShowMessage(msg, "Błąd", PossibleResults.OK, MessageType.Error, MessageResult.OK, null);
            }
            else
            {
                if (!isDictionaryChecked)
                    CreateDictionary();

                // Re-read after CreateDictionary, because that call can return without setting the
                // flag.
                if (isDictionaryChecked)
                {
                    switch (currencyStorageViewType)
                    {
                        case CurrencyStorageViewType.Settings:
                            ShowCurrencySettings();
                            break;
                        case CurrencyStorageViewType.Balance:
                            ShowCurrencyBalance();
                            break;
                        case CurrencyStorageViewType.Flow:
                            ShowCurrencyFlow();
                            break;
                        case CurrencyStorageViewType.RatesCorrection:
                            ShowRatesCorrection();
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Asks the functionalities service whether the functionality code MAG_WAL is available
        /// under this module's licence code.
        /// </summary>
        private bool CheckLicence()
        {
            return functionalitiesService.IsModuleFunctionalityAvailable(moduleLicenceCodeProvider.ModuleLicenceCode, "MAG_WAL");
        }

        /// <summary>
        /// Refreshes the static SA connection string on DbHelper before any database work, as every
        /// Show method does. If the ITG data for the current year is not valid, it warns that the
        /// company must be reopened and stops. Otherwise it runs the account configuration UI. Any
        /// exception is logged at high priority and shown with its full text.
        /// </summary>
        private void ShowCurrencySettings()
        {
            DbHelper.SAConnectionString = PrilaDex.Common.SQL.DAL.ConnectionStringSupplier.SAConnectionString;
            try
            {
                if (!CheckITGData())
                {
                    string message = "Wprowadzone zmiany w konfiguracji wymagają ponownego otwarcia firmy";
                    showMessage.ShowWarning(message, null);
                    return;
                }

                var accountConfigUiService = container.Resolve<AccountConfigurationUIService>();
                accountConfigUiService.Configure();
            }
            catch (Exception ex)
            {
                var log = container.Resolve<ILoggerFacade>();
                log.Log($"{ex}", Category.Exception, Priority.High);
                showMessage.ShowError($"{ex}", null);
            }
        }


        /// <summary>
        /// Checks the year id supplied by the date provider, using whichever IITGService
        /// implementation RegisterServices chose.
        /// </summary>
        private bool CheckITGData()
        {
            var itgService = container.Resolve<IITGService>();
            short yearId = dateProvider.GetCurrentYearId();
            return itgService.IsITGYearDataValid(yearId);
        }


        /// <summary>
        /// When the current year lacks configuration, it warns and opens the settings flow instead
        /// of the balance view. The view is built by the factory passed to ShowViewAsync, telemetry
        /// uses the view title, and errors show only the exception message.
        /// </summary>
        private void ShowCurrencyBalance()
        {
            DbHelper.SAConnectionString = PrilaDex.Common.SQL.DAL.ConnectionStringSupplier.SAConnectionString;

            if (!CheckConfig())
            {
                showMessage.ShowWarning("Moduł nie jest skonfigurowany dla tego roku. Proszę uzupełnić dane.", this);
                ShowCurrencySettings();
            }
            else
            {
                try
                {
                    shellNavigator.ShowViewAsync<BalanceView>(
                        () => container.Resolve<BalanceView>(),
                        new FkOpenViewParams() { Title = "Magazyn walut - stany walut" });

                    SaveTelemetryTrack("Magazyn walut - stany walut");
                }
                catch (Exception ex)
                {
                    showMessage.ShowError(ex.Message, null);
                }
            }
        }

        /// <summary>
        /// Same sequence as ShowCurrencyBalance, opening HistoryView under the history title.
        /// </summary>
        private void ShowCurrencyFlow()
        {
            DbHelper.SAConnectionString = PrilaDex.Common.SQL.DAL.ConnectionStringSupplier.SAConnectionString;

            if (!CheckConfig())
            {
                showMessage.ShowWarning("Moduł nie jest skonfigurowany dla tego roku. Proszę uzupełnić dane.", this);
                ShowCurrencySettings();
            }
            else
            {
                try
                {
                    shellNavigator.ShowViewAsync<HistoryView>(
                        () => container.Resolve<HistoryView>(),
                        new FkOpenViewParams() { Title = "Magazyn walut - historia" });

                    SaveTelemetryTrack("Magazyn walut - historia");
                }
                catch (Exception ex)
                {
                    showMessage.ShowError(ex.Message, null);
                }
            }
        }

        /// <summary>
        /// Same sequence as ShowCurrencyBalance, opening RatesCorrectionView under the
        /// exchange-rate correction title.
        /// </summary>
        private void ShowRatesCorrection()
        {
            DbHelper.SAConnectionString = PrilaDex.Common.SQL.DAL.ConnectionStringSupplier.SAConnectionString;

            if (!CheckConfig())
            {
                showMessage.ShowWarning("Moduł nie jest skonfigurowany dla tego roku. Proszę uzupełnić dane.", this);
                ShowCurrencySettings();
            }
            else
            {
                try
                {
                    shellNavigator.ShowViewAsync<RatesCorrectionView>(
                        () => container.Resolve<RatesCorrectionView>(),
                        new FkOpenViewParams() { Title = "Magazyn walut - korekta różnic kursowych" });

                    SaveTelemetryTrack("Magazyn walut - korekta różnic kursowych");
                }
                catch (Exception ex)
                {
                    showMessage.ShowError(ex.Message, null);
                }
            }
        }

        /// <summary>
        /// Records a page view named by the given title with a single property, Operation=Open. The
        /// third argument is passed as null.
        /// </summary>
        private void SaveTelemetryTrack(string message)
        {
            var telemetryService = container.Resolve<PrilaDex.Common.Interfaces.ITelemetryService>();

            IDictionary<string, string> properties = new Dictionary<string, string>
                {
                    { "Operation", "Open" },
                };

            telemetryService.TrackPageView(message, properties, null);
        }

        /// <summary>
        /// Treats the year's configuration as complete only when a correction document type is set;
        /// no other field of the model is inspected. For example, a current-year config with
        /// CorrectionDocumentType null returns false, which sends the user to settings.
        /// </summary>
        private bool CheckConfig()
        {
            bool result = true;
            var configModel = ERPHelper.GetWarehouseStorageConfig(dateProvider.GetCurrentYearId());

            if (configModel.CorrectionDocumentType is null)
            {
                result = false;
            }

            return result;
        }



        /// <summary>
        /// Ensures the dictionary with shortcut "Magazyn walut" exists at version 2. A lookup that
        /// returns warnings and no dictionary leads to creation. An existing dictionary whose
        /// Wersja attribute reads "1" is upgraded in place, and one at any other version is left
        /// unchanged.
        /// </summary>
        private void CreateDictionary()
        {
            string name = "Magazyn walut";
            IDict myDict;
            IResult myDictResult = FDicts.GetDictByShortcut(name, out myDict);



            if ((myDictResult.Warnings.Length > 0) & (myDict == null))
            {
                CIdentifier partnerEditPermissionIdentifier = new CIdentifier("{73707092-0039-4e3f-8885-83C81D02812C}");
                bool hasPermission;
                // Both the call's success and the granted flag must be true. Without the
                // permission nothing is created, no message is shown, and control falls through to
                // setting the flag.
                bool ret = (FPermissions.VerifyAccess(new PermissionRequest(partnerEditPermissionIdentifier), out hasPermission).Success & hasPermission);

                if (ret)
                {
                    // The scope requests the identifier's permission together with
                    // FDicts.AddDictPermissionRequest while the dictionary is built and saved.
                    using (PermissionScope permissionScope = new PermissionScope(new PermissionRequest(partnerEditPermissionIdentifier, new List<PermissionRequest> { FDicts.AddDictPermissionRequest }.ToList())))
                    {
                        // New dictionaries start at Wersja 2 and already carry the two attributes
                        // that the upgrade branch adds to version 1 dictionaries, so both paths
                        // end with those attributes present.
                        myDict = new CDict(name, name, "FKF");

                        bool ress = myDict.AddExtendedAttribute("", "Wersja", 2, true, false);
                        ress = myDict.AddExtendedAttribute("", "Id roku", "", true, true);
                        ress = myDict.AddExtendedAttribute("", "Wartość", "", true, true);
                        ress = myDict.AddExtendedAttribute("", "BO", "", true, true);
                        ress = myDict.AddExtendedAttribute("", "Typ kursu referencyjnego", 1, true, false);
                        ress = myDict.AddExtendedAttribute("", "Poprawna strona", "", true, true);

                        myDictResult = myDict.Save();
                        // A failed save returns before the flag is set, so ShowView opens nothing.
                        if (!myDictResult.Success)
                        {
                            showMessage.ShowError("Błąd tworzenia słownika z konfiguracją modułu.\nWymagane nadanie uprawnień dla użytkownika do słownika 'Magazyn walut'.\nNastępnie należy ponownie uruchomić okno.", null);
                            return;
                        }
                    }

                }
            }
            else
            {
                // A dictionary without a Wersja attribute yields null here and skips the upgrade.
                if (myDict.ExtendedAttributes.FirstOrDefault(x => x.Name == "Wersja")?.Value.ToString() == "1")
                {
                    // The handlers on es are detached during this save, so they are not called for
                    // the module's own update. They are reattached before the result is checked,
                    // so they come back even when the save fails.
                    UnsubscribeEvents();

                    if (myDict.ExtendedAttributes.FirstOrDefault(x => x.Name == "Poprawna strona") == null)
                    {
                        bool ret = myDict.AddExtendedAttribute("", "Poprawna strona", "", true, true);
                    }

                    if (myDict.ExtendedAttributes.FirstOrDefault(x => x.Name == "Typ kursu referencyjnego") == null)
                    {
                        bool ret = myDict.AddExtendedAttribute("", "Typ kursu referencyjnego", 1, true, false);
                    }

                    // Stored as the string "2", while creation stores the number 2. The version
                    // check above compares through ToString, so both read as "2".
                    myDict.ExtendedAttributes.First(x => x.Name == "Wersja").Value = "2";

                    myDictResult = myDict.Save();

                    SubscribeEvents();

                    if (!myDictResult.Success)
                    {
                        showMessage.ShowError("Błąd aktualizacji słownika z konfiguracją modułu.\nWymagane nadanie uprawnień dla użytkownika do słownika 'Magazyn walut'.\nNastępnie należy ponownie uruchomić okno.", null);
                        return;
                    }
                }


            }
            // Reached after creation, after an upgrade, for a dictionary at another version, or
            // after a denied permission. Only the two failed-save paths skip it.
            isDictionaryChecked = true;
        }

        /// <summary>
        /// Required by IPostInitializableModule; the body is empty.
        /// </summary>
        public void PostInitialize()
        {

        }

        /// <summary>
        /// The installer and upgrader members and RegisterTypes have empty bodies. Container
        /// registration happens in RegisterServices instead.
        /// </summary>
        public void InstallDatabase(ModuleDatabaseInstallParams moduleDatabaseInstallParams)
        {
        }

        public void InstallData(ModuleDatabaseInstallParams moduleDatabaseInstallParams)
        {
        }

        public void InstallDatabase()
        {
        }

        public void InstallCurrentPredefinedData()
        {
        }

        public void UpgradeDatabase(Version fromVersion, Version toVersion)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }
    }
}
