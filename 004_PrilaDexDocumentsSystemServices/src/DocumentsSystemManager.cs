/*
 * Keeps, for each server session, the document-system plugins, their installation rows in the
 * database and the table of document types they authorize, and answers permission and
 * attachment-preview questions from that state. PerformInitialization registers forced plugins and
 * loads plugin assemblies from disk into AllPlugins. PerformDatabaseOpen then compares each
 * plugin's version with its stored row, installs or upgrades plugins as the chosen behaviour
 * allows, and moves the ready ones into WorkingPlugins after they register their resources.
 * PerformDatabaseClose and PerformDeInitialization undo these steps. Forced upgrades switch the
 * session's upgrade kind for the length of a disposable scope, and all state sits in one
 * ServiceData object held by the current session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;
using System.IO;
using PrilaDex.DocumentsSystem.Services.DataSet;
using PrilaDex.DocumentsSystem.Services.BO;
using Symfonia.Common.Defs.Tracing;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Application;
using PrilaDex.Tools;
using PrilaDex.Defs;
using PrilaDex.Documents;
using PrilaDex.Documents.Search;
using PrilaDex.Documents.Services;
using PrilaDex.OnDemand;
using System.Configuration;
namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Static facade whose members all read and write the ServiceData of
    /// FCommonServer.CurrentSession, so what each call sees depends on the session that is current
    /// when it runs, even though the class itself holds no fields.
    /// </summary>
    public static class DocumentsSystemManager
    {
        /// <summary>
        /// Selects how PrepareDocumentSystemPlugins treats plugins. Versioned is the session
        /// default and compares each plugin with its stored row. VersioningStart and Classical skip
        /// that lookup, so every plugin is handled as unregistered and goes through the
        /// classical-upgrade branch. Only the forced-upgrade entry points set those two values.
        /// </summary>
        public enum UpgradeToKind
        {
            /// <summary>
            /// Aktualizacja modułów z wersjonowaniem
            /// </summary>
            Versioned,
            /// <summary>
            /// Rozpoczęcie wersjonowania
            /// </summary>
            VersioningStart,
            /// <summary>
            /// Klasyczna aktualizacja (klasyczna)
            /// </summary>
            Classical
        }

        /// <summary>
        /// Autoryzacja wykonuje się na podstawie typu dokumentu. Można też jawnie ustalid kiedy dokument można zapisać
        /// </summary>
        /// <param name="docTypeId"></param>
        /// <returns></returns>
        public static string GetSaveDocumentPermissionCheckByDocumentType(Guid docTypeId)
        {
            //Przechodzimy po zarejestrowanych komponentach. wierdzimy który zwróci nam perm
            foreach (ReturnEventHandler<string, Guid> handler in SessionData.SaveDocumentPermissionCheckByDocumentTypeHandlers)
            {
                // Handlers are asked in registration order; the first non-null permission name
                // wins and the remaining handlers are not called.
                string ret = handler(docTypeId);
                if (ret != null)
                    return ret;
            }
            // Null means no registered handler claims this document type, which includes the case
            // where no handler is registered at all.
            return null;
        }

        /// <summary>
        /// Przekazujemy slownik z kluczami i wartosciami. tak aby sprawdzic czy dla danego dokumentu mozna go zapisac. status blokowany
        /// Jesli ma uprawnienie "Blokowanie dokumentów do edycji - zapis" itp. nie musi sprawdzac jakie ma status i czy moze go zapisac
        /// </summary>
        /// <returns></returns>
        public static List<string> GetSaveDocumentPermissionOverride(string overridingPermission)
        {
            //Zwracany slownik zawiera np w ketu "Blokowanie dokumentów do edycji - zapis"
            if (SessionData.SaveDocumentPermissionOverride.ContainsKey(overridingPermission))
                return SessionData.SaveDocumentPermissionOverride[overridingPermission];
            // An unknown key yields a new empty list. A known key returns the stored list itself,
            // so a caller that adds to it changes the session's override table.
            return new List<string>();
        }

       
        /// <summary>
        /// Looks up the plugin for ApplicationFuncionality.Undefined on every access. When that
        /// lookup yields nothing of type IDocumentsSystemApplicationPlugin, the as-cast gives null,
        /// and members that dereference it, such as AllowElectronicDocumentsOnly and the search
        /// check in PerformInitialization, throw NullReferenceException.
        /// </summary>
        public static IDocumentsSystemApplicationPlugin DocumentsSystemPlugin
            => ApplicationLineResourcesManager.GetPlugin(ApplicationFuncionality.Undefined) as IDocumentsSystemApplicationPlugin;

        public static bool AllowElectronicDocumentsOnly
            => DocumentsSystemPlugin.AllowElectronicDocumentsOnly;


        #region Service data handling

        /// <summary>
        /// Dane sesji
        /// </summary>
        private class ServiceData
        {
            /// <summary>
            /// Session key under which SessionData stores the single ServiceData instance and finds
            /// it again.
            /// </summary>
            public static readonly string Key = "D5C75330-31F1-4015-90F1-919B1AAF305E";


            /// <summary>
            /// Every registered plugin keyed by its Identifier; RegisterPlugin rejects a second
            /// plugin with the same key. The dictionary also serves as the lock for registration
            /// and preparation.
            /// </summary>
            private Dictionary<Guid, IDocumentsSystemPlugin> plugins = new Dictionary<Guid, IDocumentsSystemPlugin>();
            /// <summary>
            /// Plugins that passed preparation and registered their resources for the open
            /// database; emptied on close and before each open.
            /// </summary>
            private List<IDocumentsSystemPlugin> work = new List<IDocumentsSystemPlugin>();
            /// <summary>
            /// Maps a document type Guid to the functionality that grants it and, optionally, the
            /// identifier of an operation the user must also have. A null second element means the
            /// functionality alone decides.
            /// </summary>
            private Dictionary<Guid, SimpleTwoElementContainer<ApplicationFuncionality, IIdentifier>> docTypes = new Dictionary<Guid, SimpleTwoElementContainer<ApplicationFuncionality, IIdentifier>>();
            /// <summary>
            /// Versioned is the starting kind, so an ordinary database open looks up the stored
            /// plugin rows.
            /// </summary>
            private UpgradeToKind upgradeKind = UpgradeToKind.Versioned;
            /// <summary>
            /// Source version passed to UpgradeResources in the non-versioned branches; null until
            /// a forced upgrade supplies one.
            /// </summary>
            private ApplicationVersion classic = null;
            /// <summary>
            /// Maps an overriding permission name to the permission names it overrides; filled by
            /// RegisterSaveDocumentPermissionOverride.
            /// </summary>
            private Dictionary<string, List<string>> _override = new Dictionary<string, List<string>>();
            /// <summary>
            /// Permission handlers in registration order, asked in turn by
            /// GetSaveDocumentPermissionCheckByDocumentType.
            /// </summary>
            private List<ReturnEventHandler<string, Guid>> _perms = new List<ReturnEventHandler<string, Guid>>();
            /// <summary>
            /// Identifiers of plugins that a Classical upgrade marked. A later non-versioned pass
            /// over the same plugin runs FinalUpgradePerform and removes the mark.
            /// </summary>
            private List<Guid> _toInstall = new List<Guid>();

            public Dictionary<Guid, IDocumentsSystemPlugin> AllPlugins { get { return this.plugins; } }
            public List<IDocumentsSystemPlugin> WorkingPlugins { get { return this.work; } }
            public Dictionary<Guid, SimpleTwoElementContainer<ApplicationFuncionality, IIdentifier>> AuthorizedDocumentTypes { get { return this.docTypes; } }
            public UpgradeToKind UpgradeKind { get { return this.upgradeKind; } set { this.upgradeKind = value; } }
            public ApplicationVersion ClassicUpgradeVersion { get { return this.classic; } set { this.classic = value; } }
            public Dictionary<string, List<string>> SaveDocumentPermissionOverride { get { return _override; } }
            public List<ReturnEventHandler<string, Guid>> SaveDocumentPermissionCheckByDocumentTypeHandlers { get { return _perms; } }
            public List<Guid> DocumentsSystemPluginToInstall { get => _toInstall; }
        }

        /// <summary>
        /// Zakres wymuszonej aktualizacji - po zakończeniu przywraca poprzedni rodzaj i wersję aktualizacji
        /// </summary>
        private class ForcedDatabaseUpgradeScope : IDisposable
        {
            /// <summary>
            /// Kind and version that were active before the scope was created, held so Dispose can
            /// put them back.
            /// </summary>
            private UpgradeToKind _kind;
            private ApplicationVersion _version;

            /// <summary>
            /// Saves the session's current kind and version before applying the new ones. Because
            /// Dispose writes the saved pair back, the previous settings return even when the using
            /// block throws or returns early.
            /// </summary>
            internal ForcedDatabaseUpgradeScope(UpgradeToKind upgradeKind, ApplicationVersion classicalUpgradeVersion)
            {
                // Reads and writes go through the outer static properties, so they act on whatever
                // session is current at construction and again at Dispose.
                _kind = UpgradeKind;
                _version = ClassicUpgradeVersion;
                UpgradeKind = upgradeKind;
                ClassicUpgradeVersion = classicalUpgradeVersion;
            }

            /// <summary>
            /// Restores the saved kind and version.
            /// </summary>
            public void Dispose()
            {
                UpgradeKind = _kind;
                ClassicUpgradeVersion = _version;
            }
        }

        /// <summary>
        /// Creates the ServiceData for the current session on first use and stores it under Key;
        /// later reads in the same session return that same instance.
        /// </summary>
        private static ServiceData SessionData
        {
            get
            {
                ServiceData ret = FCommonServer.CurrentSession.GetData<ServiceData>(ServiceData.Key);
                // Null here means this session has not used the manager yet.
                if (ret == null)
                {
                    ret = new ServiceData();
                    FCommonServer.CurrentSession[ServiceData.Key] = ret;
                }
                return ret;
            }
        }


        /// <summary>
        /// These shortcut properties forward to the current session's ServiceData, repeating the
        /// session lookup on each access.
        /// </summary>
        private static Dictionary<Guid, IDocumentsSystemPlugin> AllPlugins => SessionData.AllPlugins;


        private static List<IDocumentsSystemPlugin> WorkingPlugins => SessionData.WorkingPlugins;


        private static Dictionary<Guid, SimpleTwoElementContainer<ApplicationFuncionality, IIdentifier>> AuthorizedDocumentTypes => SessionData.AuthorizedDocumentTypes;


        private static UpgradeToKind UpgradeKind { get { return SessionData.UpgradeKind; } set { SessionData.UpgradeKind = value; } }
        private static ApplicationVersion ClassicUpgradeVersion { get { return SessionData.ClassicUpgradeVersion; } set { SessionData.ClassicUpgradeVersion = value; } }

        
        #endregion


        /// <summary>
        /// Wyszukanie folderu Dependencies w katalogu programu lub w katalogach nadrzędnych
        /// </summary>
        /// <param name="pathExe"></param>
        /// <returns></returns>
        private static DirectoryInfo GetDependenciesDirectoryInfo(string pathExe)
        {
            // Walks from the given folder up through its parents until one contains a direct
            // subfolder named exactly "Dependencies". The trailing separator is trimmed before the
            // walk starts. For a base path ending in app\bin it checks bin, then app, then each
            // ancestor up to the drive root, whose Parent is null and ends the loop.
            for (DirectoryInfo dir = new DirectoryInfo(pathExe.TrimEnd(Path.DirectorySeparatorChar)); dir != null; dir = dir.Parent)
            {
                //Szukamy folderu -> Dependencies
                var dependencies = dir.GetDirectories().FirstOrDefault(el => el.Name == "Dependencies");
                if (dependencies != null)
                    return dependencies;
            }
            // Null when no folder between the start and the root has a Dependencies child.
            return null;
        }

        /// <summary>
        /// Wyszukanie podfolderów pluginów w folderze Dependencies
        /// </summary>
        /// <param name="pathExe"></param>
        /// <returns></returns>
        private static List<string> GetPluginsPaths(string pathExe, string pluginSubfolderName)
        {
            //Szukamy w naszym programie (wersjonowanym) podkatalogu dla pluginu. Jeśli jakiś plugin będzie aktualizowany to w tym katalogu będzie umieszczony w celu przechowania obecnej wersji
            List<DirectoryInfo> dependenciesList = new List<DirectoryInfo>();

            //Zależności w nagłówku, w głównym folderze Dependencies. W nagłówku powinny być tylko takie zależności jakie są niezbędne do zdefiniowania interfejsu programu i pluginu.
            //Definicje samych pluginów wykorzystywane są przez program z wykorzystaniem reflection.
            //Definicje są supplementarnymi bibliotekami.
            var dependenciesRoot = GetDependenciesDirectoryInfo(pathExe);
            if (dependenciesRoot != null)
            {
                // Every folder named "Plugins" at any depth under Dependencies is searched, but
                // only its direct child named pluginSubfolderName is taken.
                // Dependencies\X\Plugins\DocPlugins is found, while Plugins\Y\DocPlugins is not.
                var pluginsFolders = dependenciesRoot.GetDirectories("Plugins", SearchOption.AllDirectories);
                foreach (var pluginFolder in pluginsFolders)
                {
                    dependenciesList.AddRange(pluginFolder.GetDirectories(pluginSubfolderName, SearchOption.TopDirectoryOnly));
                }
            }

            // Empty when there is no Dependencies folder or no matching subfolder; the order
            // follows the GetDirectories results.
            return dependenciesList.Select(p => p.FullName).ToList();
        }

        /// <summary>
        /// Registers forced plugins first, then scans plugin folders if the application plugin
        /// allows it, and finally registers licences and parameters. Failures while loading
        /// individual files are only warned about inside LoadExtensionPlugins. Any exception that
        /// escapes, such as a duplicate identifier among the forced plugins, ends the method, is
        /// recorded in the result and skips the licence and parameter registration.
        /// </summary>
        public static IResult PerformInitialization(IEnumerable<IDocumentsSystemPlugin> forcedPlugins)
        {
            CResult ret = new CResult("DocumentsSystemManager.PerformInitialization");
            try
            {
                using (new PerformanceMeterScope(ret.FinishedOperationDescription))
                {
                    // A null collection just means there are no forced plugins.
                    if (forcedPlugins != null)
                    {
                        foreach (IDocumentsSystemPlugin plugin in forcedPlugins)
                            RegisterPlugin(plugin);
                    }

                    // For one specific product business line, the plugin folder next to the
                    // executable is used, and the versioned DocPlugins folder only when that
                    // folder is absent. Every other line builds an ordered list of folders
                    // instead.
                    if (DocumentsSystemPlugin.AllowDocumentsPluginSearch)
                    {
                        //Jeśli jest Kadry i Płace to odczytujemy uruchamiany plik exe
                        if (FApplication.ProductBusinessLine == "Symfonia Kadry i Płace")
                        {
                            //Odczyt uruchionego pliku exe. pod nim szukamy katalogu ze zdefiniowanymi pluginami
                            string p = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", "DocPlugins");
                            if (Directory.Exists(p))
                            {
                                LoadExtensionPlugins(p);
                            }

                            //Odczyt z katalogu wersjonowanego programu
                            if (!Directory.Exists(p))
                            {
                                // Reached only when the folder next to the executable does not
                                // exist, so the two sources are never both loaded on this path.
                                LoadExtensionPlugins(ApplicationLineResourcesManager.GetFolderSpecializedVersionedPath("DocPlugins_{0}"));
                            }
                        }
                        else
                        {
                            // The presence of AssemblyResolver.xml in the base directory selects
                            // the Dependencies-based search instead of the versioned folder.
                            bool usageOldMethod = File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AssemblyResolver.xml"));

                            //Przygotowanie sprawdzenia folderów w jakich będą szukane pluginy
                            List<string> docPluginsPaths = new List<string>();

                            //Dodanie aktualnego folderu wykonywalnego programu (.exe)
                            string currentDocPluginPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", "DocPlugins");
                            // When the folder next to the executable exists it is first in the
                            // list, so LoadExtensionPlugins(List) loads its copy of a file in
                            // preference to same-named copies found later.
                            if (Directory.Exists(currentDocPluginPath))
                            {
                                docPluginsPaths.Add(currentDocPluginPath);
                            }
                            else
                            {
                                // Set to the empty string so the IndexOf below finds nothing
                                // unless the list holds an empty path.
                                currentDocPluginPath = string.Empty;
                            }

                            //Dodamy Dependencies i szukamy w nich plguina dokumentów                         
                            if (usageOldMethod)
                            {
                                // Dependencies plugin folders are appended after the executable
                                // folder.
                                docPluginsPaths.AddRange(GetPluginsPaths(AppDomain.CurrentDomain.BaseDirectory, "DocPlugins"));

                                //Jeżeli w dependencies istnieje ścieżka do folderu bieżącego programu (.exe) to należy ją usunąc ponieważ biblioteki beda tam wykorzystywane premiarowo a to może być niepewne ze względu na wymóg pojawienia się nowych.
                                //Dependencies powinny istnieć jako starsza wersja i listę sprawdzania powinny zawierać na pierwszym i ewentualnie na drugim miejscu
                                int idx = docPluginsPaths.IndexOf(currentDocPluginPath, Math.Min(1, docPluginsPaths.Count));
                                // The search starts at index 1 (at 0 for an empty list), so the
                                // copy at index 0 stays and only a later repeat of the executable
                                // folder is removed. For example [exe, dep1, exe] gives idx 2 and
                                // leaves [exe, dep1].
                                if (idx > 0)
                                {
                                    docPluginsPaths.RemoveAt(idx);
                                }
                            }
                            else
                            {
                                // Without AssemblyResolver.xml the only extra source is the
                                // versioned folder, whose "DocPlugins_{0}" pattern is filled in by
                                // ApplicationLineResourcesManager.
                                docPluginsPaths.Add(ApplicationLineResourcesManager.GetFolderSpecializedVersionedPath("DocPlugins_{0}"));
                            }

                            //Odczyt pluginów z położenia wskazanego w docPluginsPaths;
                            LoadExtensionPlugins(docPluginsPaths);
                        }
                    }

                    // Licences and parameters are registered only after all plugins, and the
                    // extensions RegisterPlugin registers for them, are in place.
                    ApplicationLineResourcesManager.RegisterLicences(ApplicationFuncionality.Undefined);
                    ApplicationLineResourcesManager.RegisterParameters();
                }
            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }

        /// <summary>
        /// Clears the working and registered plugins without calling UnregisterResources, which
        /// PerformDatabaseClose does for working plugins, then unregisters licences. An exception
        /// from either step is recorded and returned instead of thrown.
        /// </summary>
        public static IResult PerformDeInitialization()
        {
            CResult ret = new CResult("DocumentsSystemManager.PerformDeInitialization");
            try
            {
                UnregisterPlugins();
                ApplicationLineResourcesManager.UnegisterLicences(ApplicationFuncionality.Undefined);
            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }


        /// <summary>
        /// Registers the entities of each dataset that GetDataSetsForUpgradeByVersion returns for a
        /// null version, and stops at the first failing registration.
        /// </summary>
        public static IResult RegisterEntities()
        {
            CResult ret = new CResult("DocumentsSystemManager.RegisterEntities");
            try
            {
                foreach (System.Data.DataSet dataSet in GetDataSetsForUpgradeByVersion(null))
                {
                    if (ret.Check(DALFRegistration.RegisterEntitiesDefault(dataSet, false)).Error) return ret;
                }
            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }



        /// <summary>
        /// A null version, which asks for the current schema, and the EDS_2013 upgrade version both
        /// yield the plugins dataset. Any other version returns an empty list, leaving callers
        /// nothing to upgrade for it.
        /// </summary>
        public static IList<System.Data.DataSet> GetDataSetsForUpgradeByVersion(SystemVersion upgradeVersion)
        {
            List<System.Data.DataSet> ret = new List<System.Data.DataSet>();
            if (upgradeVersion == null)
            {
                ret.Add(new DocumentsSystemPluginsDataSet());
            }
            else if (upgradeVersion.Equals(UpgradeVersionManager.SystemVersionEDS_2013))
            {
                ret.Add(new DocumentsSystemPluginsDataSet());
            }
            return ret;
        }


        /// <summary>
        /// Prepares plugins according to behaviour, then rebuilds the session's working set.
        /// Authorized document types are emptied, and the prepared plugins register resources and
        /// subject kinds before joining WorkingPlugins. A failure in preparation returns before
        /// anything is cleared.
        /// </summary>
        public static IResult PerformDatabaseOpen(DocumentsSystemApplicationPluginDatabaseOpenBehaviour behaviour, ReturnEventHandler<ICollection<InstalledPlugin>, ICollection<InstalledPlugin>> obsoletePluginAskCallbackHandler, NotifyEventHandler<ICollection<InstalledPlugin>> obsoletePluginNotifyHandler)
        {
            CResult ret = new CResult("DocumentsSystemManager.PerformDatabaseOpen");
            try
            {
                ICollection<IDocumentsSystemPlugin> validResult = null;
                bool upgraded;

                // validResult holds the plugins whose stored version already matches plus those
                // installed or upgraded in this call. A plugin left out because it was declined,
                // ignored or not upgradable takes no part in the open database.
                if (ret.Check(PrepareDocumentSystemPlugins(behaviour, out validResult, obsoletePluginAskCallbackHandler, obsoletePluginNotifyHandler, out upgraded)).Error) return ret;

                // Emptied so that authorization entries from a previously opened database do not
                // carry over.
                lock (AuthorizedDocumentTypes)
                {
                    AuthorizedDocumentTypes.Clear();
                }

                lock (WorkingPlugins)
                {
                    WorkingPlugins.Clear();

                    // There are two separate passes: every plugin registers its resources before
                    // any of them sets subject kinds. The first error returns at once and leaves
                    // WorkingPlugins empty, even though earlier plugins already registered
                    // resources.
                    foreach (IDocumentsSystemPlugin plugin in validResult) if (ret.Check(plugin.RegisterResources()).Error) return ret;
                    foreach (IDocumentsSystemPlugin plugin in validResult) if (ret.Check(plugin.SetSubjectKinds()).Error) return ret;

                    // Added only after both passes succeed for every plugin.
                    WorkingPlugins.AddRange(validResult);
                }
            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }


        /// <summary>
        /// Przygotowanie aktualizacji pluginów DMS. Metoda używana przy wersjonowaniu wstecz (kiedy nie używano usługi KIP dla PC lub KIP dla PC nie jest uruchamiane na typie pracy operatora)
        /// </summary>
        /// <param name="obsoletePluginAskCallbackHandler"></param>
        /// <returns></returns>
        public static IResult PerformPluginUpgrade(ReturnEventHandler<ICollection<InstalledPlugin>, ICollection<InstalledPlugin>> obsoletePluginAskCallbackHandler)
        {
            // Calls preparation with ShowForm again and again while the previous pass handled at
            // least one plugin. The loop ends once the callback returns an empty selection or a
            // pass fails. A null callback makes preparation throw, and that exception is recorded
            // in its result, which stops the loop.
            CResult ret = new CResult("DocumentsSystemManager.PerformPluginUpgrade");

            try
            {
                ICollection<IDocumentsSystemPlugin> validResult;
                bool upgraded = true;

                // upgraded starts true so that the first pass always runs.
                while (upgraded)
                {
                    //Musi być petla bo trzeba przygotować aktualizację dla każdego pluginu. PrepareDocumentSystemPlugins przyjmiue 1 plugin.
                    if (ret.Check(PrepareDocumentSystemPlugins(DocumentsSystemApplicationPluginDatabaseOpenBehaviour.ShowForm, out validResult, obsoletePluginAskCallbackHandler, null, out upgraded)).Error) return ret;
                }
            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }

        /// <summary>
        /// The first registration of a document type wins; later calls for the same Guid are
        /// ignored whatever functionality or operation they carry. This overload requires only the
        /// functionality.
        /// </summary>
        public static void AuthorizeDocumentType(Guid dtIdentifier, ApplicationFuncionality functionality)
        {
            lock (AuthorizedDocumentTypes)
            {
                if (!AuthorizedDocumentTypes.ContainsKey(dtIdentifier)) AuthorizedDocumentTypes.Add(dtIdentifier, new SimpleTwoElementContainer<ApplicationFuncionality, IIdentifier>(functionality, null));
            }
        }

        /// <summary>
        /// Like the overload above, but also stores the Id of the operation found through
        /// SecurityManager by its Guid. The lookup runs only when the type is not yet registered.
        /// </summary>
        public static void AuthorizeDocumentType(Guid dtIdentifier, ApplicationFuncionality functionality, Guid operationIdentifier)
        {
            lock (AuthorizedDocumentTypes)
            {
                if (!AuthorizedDocumentTypes.ContainsKey(dtIdentifier))
                {
                    AuthorizedDocumentTypes.Add(dtIdentifier, new SimpleTwoElementContainer<ApplicationFuncionality, IIdentifier>(functionality, SecurityManager.GetOperation(operationIdentifier).Id));
                }
            }
        }

        public static void AuthorizeDocumentType(Guid dtIdentifier, ApplicationFuncionality functionality, string operationShortcut)
        {
            lock (AuthorizedDocumentTypes)
            {
                if (!AuthorizedDocumentTypes.ContainsKey(dtIdentifier))
                {
                    // Same as the Guid overload, except that the operation is found by its
                    // shortcut with the two further lookup arguments left null.
                    AuthorizedDocumentTypes.Add(dtIdentifier, new SimpleTwoElementContainer<ApplicationFuncionality, IIdentifier>(functionality, SecurityManager.GetOperation(operationShortcut, null, null).Id));
                }
            }
        }

        /// <summary>
        /// Unknown types are denied. For a registered type the user needs the functionality
        /// permission and, when an operation was stored, the current user's right to that operation
        /// too. For example, an entry (F, null) depends on F alone.
        /// </summary>
        public static bool CheckDocumentTypeAuthorization(Guid dtIdentifier)
        {
            lock (AuthorizedDocumentTypes)
            {
                if (AuthorizedDocumentTypes.ContainsKey(dtIdentifier))
                {
                    if (AuthorizedDocumentTypes[dtIdentifier].Parameter2 == null)
                    {
                        return SecurityManager.HasFunctionalityPermission(AuthorizedDocumentTypes[dtIdentifier].Parameter1);
                    }
                    else
                    {
                        return SecurityManager.HasFunctionalityPermission(AuthorizedDocumentTypes[dtIdentifier].Parameter1) && SecurityManager.GetCurrentUserOperationRight(AuthorizedDocumentTypes[dtIdentifier].Parameter2);
                    }
                }
                else
                {
                    return false;
                }
            }
        }


        /// <summary>
        /// Efektywne sprawdzanie autoryzacji wielu typów dokumentu
        /// </summary>
        /// <param name="dtIdentifiers"></param>
        public static void CheckDocumentsTypesAuthorization(IEnumerable<ISimpleDocumentsType> dtIdentifiers, out Dictionary<ISimpleDocumentsType, bool> verifiedDocumentsTypes)
        {
            // Batched form of CheckDocumentTypeAuthorization. Types missing from the table are
            // marked false at once. The functionality permissions of the rest are checked in one
            // call over their distinct functionalities. Each remaining type is then true only if
            // its functionality is allowed and it either has no operation or the user holds that
            // operation right. A type listed twice in dtIdentifiers makes Dictionary.Add throw.
            verifiedDocumentsTypes = new Dictionary<ISimpleDocumentsType, bool>();

            lock (AuthorizedDocumentTypes)
            {
                List<ISimpleDocumentsType> authorizedDocumentsTypes = new List<ISimpleDocumentsType>();
                foreach (var documentType in dtIdentifiers)
                {
                    if (AuthorizedDocumentTypes.ContainsKey(documentType.Id.GuidId))
                        authorizedDocumentsTypes.Add(documentType);
                    else
                        verifiedDocumentsTypes.Add(documentType, false);
                }

                // Projects the table entries that match an authorized type into Guid,
                // functionality and optional operation id; this lazy query is enumerated again for
                // each lookup below.
                var documentTypesAuthorizations = AuthorizedDocumentTypes.Where(d => authorizedDocumentsTypes.Any(a => a.Id.GuidId.Equals(d.Key))).Select(d => new { Guid = d.Key, ApplicationFuncionality = d.Value.Parameter1, Id = d.Value.Parameter2 });


                SecurityManager.CheckFunctionalitiesPermissions(documentTypesAuthorizations.Select(f => f.ApplicationFuncionality).Distinct(), out var permissionResult);
                foreach (var docType in authorizedDocumentsTypes)
                {
                    var dt = documentTypesAuthorizations.FirstOrDefault(a => a.Guid.Equals(docType.Id.GuidId));
                    // While the lock is held the earlier ContainsKey check guarantees a matching
                    // entry, so dt is found for every type in this list.
                    verifiedDocumentsTypes.Add(docType, (dt != null && permissionResult[dt.ApplicationFuncionality] && (dt.Id == null || SecurityManager.GetCurrentUserOperationRight(dt.Id))) ? true : false);
                }
            }
        }


        /// <summary>
        /// Usprawniona metoda sprawdzania autoryzacji rodzica
        /// </summary>
        /// <param name="dtIdentifier"></param>
        /// <returns></returns>
        public static IResult TestDocumentTypeAuthorization(Guid dtIdentifier)
        {
            // Unlike CheckDocumentTypeAuthorization, reports the reason as errors in the result.
            // The root type is not checked itself; instead the search looks for any authorized
            // descendant. For an unknown type the error names the type when FDocumentsTypes can
            // resolve it, and otherwise shows its Guid.
            CResult ret = new CResult("DocumentsSystemManager.TestDocumentTypeAuthorization");

            try
            {
                lock (AuthorizedDocumentTypes)
                {
                    if (AuthorizedDocumentTypes.ContainsKey(dtIdentifier))
                    {
                        // The root counts as accessible when at least one descendant passes.
                        if (dtIdentifier == Documents.PredefinedResources.Dictionaries.DocumentsTypes.Elements.Root.Guid)
                        {
                            //Skoro to root to tylko indywidualnie może sprawdzić czy do jakiegoś dzecka ma prawo dostęp
                            return _TestChildDocumentTypeAuthorization(dtIdentifier);
                        }
                        else
                        {
                            // Both branches check the functionality; the second also requires the
                            // operation right, and each returns on its first failure.
                            if (AuthorizedDocumentTypes[dtIdentifier].Parameter2 == null)
                            {
                                if (ret.Check(SecurityManager.CheckFunctionalityPermission(AuthorizedDocumentTypes[dtIdentifier].Parameter1)).Error) return ret;
                            }
                            else
                            {
                                if (ret.Check(SecurityManager.CheckFunctionalityPermission(AuthorizedDocumentTypes[dtIdentifier].Parameter1)).Error) return ret;
                                if (ret.Check(SecurityManager.CheckCurrentUserOperationRight(AuthorizedDocumentTypes[dtIdentifier].Parameter2)).Error) return ret;
                            }
                        }
                    }
                    else
                    {
                        IDocumentsType dt;
                        // Looked up only to give the error message a readable name.
                        if (FDocumentsTypes.GetDocumentsType(new CIdentifier(dtIdentifier), out dt).Success)
                        {
                            ret.Add(new Exception(string.Format("Typ dokumentu {0} nie został autoryzowany do użycia. Upewnij się, że odpowiedni plugin Systemu Dokumentów został załadowany", dt.Name)));
                        }
                        else
                        {
                            ret.Add(new Exception(string.Format("Typ dokumentu o identyfikatorze {0} nie został autoryzowany do użycia", dtIdentifier.ToString())));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }

        /// <summary>
        /// Sprawdzenie praw do dzieci
        /// </summary>
        /// <param name="parentDocType"></param>
        /// <returns></returns>
        private static IResult _TestChildDocumentTypeAuthorization(Guid parentDocType)
        {
            // Depth-first search under parentDocType inside a ReadOnDemandCache scope. For each
            // child present in the authorization table it first tests the child itself and then,
            // recursively, the child's descendants, returning at the first success with that
            // result merged in. A child missing from the table is skipped together with its whole
            // subtree. An error is added only when the parent is the root and nothing succeeded.
            CResult ret = new CResult("DocumentsSystemManager.TestChildDocumentTypeAuthorization");
            try
            {
                using (new ReadOnDemandCache())
                {
                    IEnumerable<IDocumentsType> childs = null;
                    // A null children collection after a successful call is treated as having no
                    // children.
                    if (ret.Check(FDocumentsTypes.GetNestedDocumentsTypes(new CIdentifier(parentDocType), ref childs)).Error) return ret;
                    if (childs != null)
                    {
                        foreach (var child in childs)
                        {
                            if (AuthorizedDocumentTypes.ContainsKey(child.Id.GuidId))
                            {
                                //Sprawdzanie czy to już koniec drzewa. Jeżeli i niżej nie ma nic to sprawdzimy czy to jest koniec czy ma prawo
                                //Jeżeli do rodzica nie mamy praw to i dalej nie pójdzie. Może to przyspieszyć operację
                                IResult child_ret = TestDocumentTypeAuthorization(child.Id.GuidId);
                                // A failed check is discarded and its errors are not passed on;
                                // only a success is merged into the result.
                                if (child_ret.Success)
                                {
                                    ret.Add(child_ret);
                                    return ret;
                                }

                                child_ret = _TestChildDocumentTypeAuthorization(child.Id.GuidId);
                                if (child_ret.Success)
                                {
                                    ret.Add(child_ret);
                                    return ret;
                                }
                            }
                        }
                    }
                }

                //Jak ze wszystkiego wyszło false to jest powód żeby sprawdzić czy to korzeń
                //Chyba ze info o prawach z bazy wcale nie było wczytane. Wtedy wyrzuci cały słownik prawdopodobnie
                //If root - write error (tebele praw dokumentów mogły być nie wczytane)
                if (parentDocType == Documents.PredefinedResources.Dictionaries.DocumentsTypes.Elements.Root.Guid)
                {
                    // With no authorized descendant, access to the root is refused with this
                    // error.
                    ret.Add(new Exception("Brak prawa do dokumentów"));
                    return ret;

                }
            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }

        /// <summary>
        /// Each working plugin unregisters its resources in turn. The first error returns before
        /// WorkingPlugins and the authorized types are cleared, so the session keeps that state.
        /// </summary>
        public static IResult PerformDatabaseClose()
        {
            CResult ret = new CResult("DocumentsSystemManager.PerformDatabaseClose");
            try
            {
                lock (WorkingPlugins)
                {
                    foreach (IDocumentsSystemPlugin plugin in WorkingPlugins) if (ret.Check(plugin.UnregisterResources()).Error) return ret;
                    WorkingPlugins.Clear();
                }
                lock (AuthorizedDocumentTypes)
                {
                    AuthorizedDocumentTypes.Clear();
                }
            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }

        /// <summary>
        /// Runs the silent install or upgrade with the Versioned kind and no classic source
        /// version.
        /// </summary>
        public static IResult PerformForcedResourcesUpgrade()
        {
            return _PerformForcedResourcesUpgrade(UpgradeToKind.Versioned, null);
        }

        /// <summary>
        /// startVersioning true selects VersioningStart, otherwise Classical; for the length of the
        /// call, upgradeToVersion becomes ClassicUpgradeVersion.
        /// </summary>
        public static IResult PerformForcedResourcesUpgrade(bool startVersioning, ApplicationVersion upgradeToVersion)
        {
            if (startVersioning)
                return _PerformForcedResourcesUpgrade(UpgradeToKind.VersioningStart, upgradeToVersion);
            else
                return _PerformForcedResourcesUpgrade(UpgradeToKind.Classical, upgradeToVersion);
        }

        /// <summary>
        /// Holds the AllPlugins lock and one transaction scope for the whole preparation, with the
        /// upgrade kind switched by ForcedDatabaseUpgradeScope. That scope is disposed before
        /// ts.Complete runs, so the previous kind is back before the transaction scope finishes.
        /// </summary>
        private static IResult _PerformForcedResourcesUpgrade(UpgradeToKind upgradeKind, ApplicationVersion upgradeToVersion)
        {
            CResult ret = new CResult("DocumentsSystemManager.PerformForcedResourcesUpgrade");
            try
            {
                lock (AllPlugins)
                {
                    using (TransScope ts = new TransScope())
                    {
                        using (new ForcedDatabaseUpgradeScope(upgradeKind, upgradeToVersion))
                        {
                            IResult icmRet = AutoPrepareDocumentSystemPlugins();
                            // Only warnings and errors are copied into the result. If adding them
                            // leaves the result in error, the method returns before ts.Complete;
                            // otherwise the transaction is still completed.
                            if (icmRet.State == EResultStatus.Warning || icmRet.State == EResultStatus.Error) //ouch .. something went wrong
                            {
                                if (ret.Add(icmRet).Error) return ret;
                            }
                        }
                        ts.Complete();
                    }
                }
            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }

        /// <summary>
        /// Installs or upgrades every plugin that needs it, without asking, under the session's
        /// current upgrade kind. It does this inside the AllPlugins lock and one transaction scope,
        /// and a failing preparation returns before ts.Complete.
        /// </summary>
        public static IResult PerformResourcesInstall()
        {
            CResult ret = new CResult("DocumentsSystemManager.PerformResourcesInstall");
            try
            {
                lock (AllPlugins)
                {
                    using (TransScope ts = new TransScope())
                    {
                        if (ret.Check(AutoPrepareDocumentSystemPlugins()).Error) return ret;
                        ts.Complete();
                    }
                }
            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }

        /// <summary>
        /// exists becomes true as soon as one attachment qualifies: non-zero size, not of
        /// Electronic type, and one of four content types (signed document, visualisation, original
        /// document or document data). A null attachment collection leaves it false.
        /// </summary>
        public static IResult DocumentAttachmentDataToPreviewExists(IDocument document, out bool exists)
        {
            CResult ret = new CResult("DocumentsSystemManager.DocumentAttachmentDataToPreviewExists");
            exists = false;

            try
            {
                if (document.Attachments == null) return ret;
                foreach (var attachment in document.Attachments)
                {
                    if (attachment.Size == 0)
                        continue;

                    if (attachment.Type == AttachmentType.Electronic)
                        continue;

                    //Attachment type is signed document or document with visualisation or
                    if (attachment.ContentType.Id.GuidId == DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.SignedDocument.Guid ||
                        attachment.ContentType.Id.GuidId == Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid)
                    {
                        exists = true;
                        break;
                    }

                    //Or attachment type is core document
                    if (attachment.ContentType.Id.GuidId == DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid ||
                        attachment.ContentType.Id.GuidId == Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid)
                    {
                        exists = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }


        /// <summary>
        /// Independent version of preview document attachment data
        /// </summary>
        /// <param name="document">Document</param>
        /// <returns>Operation result</returns>
        public static IResult PreviewDocumentAttachmentData(IDocument document)
        {
            // Previews at most one attachment, chosen by content type in a fixed priority: signed
            // document, then visualisation, then original document, then document data. Within one
            // type, the first in collection order wins. The choice ignores size and attachment
            // kind, so a zero-size signed document is picked and leads to the warning rather than
            // to a later type. Outcomes reach the user through Messenger; the returned result
            // carries only an authorization failure or an exception.
            CResult ret = new CResult("DocumentsSystemManager.PreviewDocumentAttachmentData");
            try
            {
                //Podgląd danych dokumentu może wykonać jedynie osoba nie mająca zabroniony dostęp do danego typu dokumentu.

                if (document.Attachments == null) return ret;
                // Checked only after the null test, so a document without attachments returns
                // success without any authorization check.
                var tst = TestDocumentTypeAuthorization(document.DocumentsType.Id.GuidId);
                if (!tst.Success)
                {
                    return tst;
                }

                IAttachment attachment = null;
                foreach (var item in document.Attachments)
                {
                    if (item.ContentType.Id.GuidId == DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.SignedDocument.Guid)
                    {
                        attachment = item;
                        break;
                    }
                }

                if (attachment == null)
                {
                    foreach (var item in document.Attachments)
                        if (item.ContentType.Id.GuidId == Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentVisualisation.Guid)
                        {
                            attachment = item;
                            break;
                        }
                }

                if (attachment == null)
                {
                    foreach (var item in document.Attachments)
                    {
                        if (item.ContentType.Id.GuidId == DocumentsHierarchy.Dictionaries.AttachmentContentTypes.Elements.OriginalDocument.Guid)
                        {
                            attachment = item;
                            break;
                        }
                    }
                }

                if (attachment == null)
                {
                    foreach (var item in document.Attachments)
                    {
                        if (item.ContentType.Id.GuidId == Documents.PredefinedResources.Dictionaries.AttachmentContentTypes.Elements.DocumentData.Guid)
                        {
                            attachment = item;
                            break;
                        }
                    }
                }

                if (attachment != null && attachment.Size > 0)
                {
                    Messenger.ShowResult(FDocuments.PreviewAttachment(attachment));
                }
                else
                {
                    Messenger.ShowWarning("Brak załącznika dokumentu odpowiedniego typu");
                }
            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }

        /// <summary>
        /// Picks the first attachment of Link type. A missing link, or one of zero size, shows a
        /// warning instead of a preview, and the result stays successful.
        /// </summary>
        public static IResult PreviewDocumentLink(IDocument document)
        {
            CResult ret = new CResult("DocumentsSystemManager.PreviewDocumentLink");
            try
            {
                if (document.Attachments == null) return ret;
                IAttachment attachment = null;
                foreach (var item in document.Attachments)
                {
                    if (item.Type == AttachmentType.Link)
                    {
                        attachment = item;
                        break;
                    }
                }

                if (attachment != null && attachment.Size > 0)
                {
                    Messenger.ShowResult(FDocuments.PreviewAttachment(attachment));
                }
                else
                {
                    Messenger.ShowWarning("Dokument nie zawiera linków.");
                }
            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }

        #region Private methods

        /// <summary>
        /// Drops both plugin collections; no plugin is asked to unregister resources here.
        /// </summary>
        private static void UnregisterPlugins()
        {
            lock (WorkingPlugins) { WorkingPlugins.Clear(); }
            lock (AllPlugins) { AllPlugins.Clear(); }
        }

        private static void LoadExtensionPlugins(string pathToSearch)
        {
            if (Directory.Exists(pathToSearch))
            {
                var assemblyFiles = Directory.GetFiles(pathToSearch, "*.dll");
                foreach (string plugin in assemblyFiles)
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(plugin);
                    // For example, the key "SkipPlugin_A.dll" excludes A.dll; only the key's
                    // presence counts, not its value.
                    if (ConfigurationManager.AppSettings.AllKeys.FirstOrDefault(k => k == $"SkipPlugin_{fi.Name}") != null)
                        continue;

                    try
                    {
                        // The resolver is attached only while one file is loaded and instantiated,
                        // and is detached in finally whatever happens.
                        AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

                        Assembly pluginAssembly = Assembly.LoadFrom(plugin);

                        foreach (Type ObjType in pluginAssembly.GetExportedTypes())
                        {
                            if (ObjType != null && ObjType.GetInterface(typeof(IDocumentsSystemPlugin).FullName) != null)
                            {
                                ConstructorInfo info = ObjType.GetConstructor(new Type[0]);
                                if (info != null)
                                    RegisterPlugin(info.Invoke(new object[0]) as IDocumentsSystemPlugin);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The inner exception's message is appended only when it differs from the
                        // outer one, so the warning does not repeat the same text.
                        string ex_inner = ex.InnerException?.Message ?? "";
                        if (ex.Message.Equals(ex_inner))
                        {
                            ex_inner = "";
                        }
                        Messenger.ShowWarning(string.Format("Podczas ładowania biblioteki '{0}' wystąpił problem:\r\n{1}\r\n{2}", Path.GetFileName(plugin), ex.Message, ex_inner));
                    }
                    finally
                    {
                        AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
                    }
                }
            }
        }

        /// <summary>
        /// Walks the folders in list order. When two files share a name, the one in the earlier
        /// folder is loaded and later copies only raise a warning naming both locations. Some files
        /// are skipped by fixed name, depending on whether the configuration product line is FK,
        /// and any file named in a "SkipPlugin_&lt;name&gt;" appSettings key is skipped as well.
        /// </summary>
        private static void LoadExtensionPlugins(List<string> docPluginsPaths)
        {
            // Maps a file name to the full path it was first loaded from; it lives for one call
            // only, so separate calls do not see each other's entries.
            Dictionary<string, string> LoadedPlugins = new Dictionary<string, string>();
            string SearchPattern = "*.dll";

            foreach (string pathToSearch in docPluginsPaths)
            {
                if (Directory.Exists(pathToSearch))
                {
                    var assemblyFiles = Directory.GetFiles(pathToSearch, SearchPattern, SearchOption.TopDirectoryOnly);
                    foreach (string item in assemblyFiles)
                    {
                        System.IO.FileInfo fi = new System.IO.FileInfo(item);
                        // The fixed names skipped differ between the FK product line and every
                        // other line.
                        if (FConfig.ConfigurationProductLine != EConfigurationProductLine.FK)
                        {
                            //w Płacach może być działający stary plugin BankTransfer, nowszy ale należy pominąc
                            if ((fi.Name == $"PrilaDex.Forte.DocumentSystemPlugin.BankTransfer.dll") ||
                             (fi.Name == $"PrilaDex.Forte.DocumentSystem.Plugin.SageConnect.dll"))
                            {
                                continue;
                            }
                        }
                        else
                        {
                            //w KF może być działający stary plugin BankTransfer, nowszy ale należy pominąc
                            if ((fi.Name == $"PrilaDex.Symfonia.DocumentSystemPlugin.BankTransfer.dll"))
                            {
                                continue;
                            }
                        }

                        if (ConfigurationManager.AppSettings.AllKeys.FirstOrDefault(k => k == $"SkipPlugin_{fi.Name}") != null)
                            continue;

                        try
                        {
                            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

                            var fileName = Path.GetFileName(item);
                            // Copies are recognized by file name alone, regardless of path or
                            // assembly version.
                            if (LoadedPlugins.TryGetValue(fileName, out var pluginFullPath))
                            {
                                Messenger.ShowWarning(string.Format("Próba załadowania kopii biblioteki:\r\n'{0}' \r\nTa biblioteka została już załadowana z lokacji: \r\n'{1}'", item, pluginFullPath));
                            }
                            else
                            {
                                Assembly pluginAssembly = null;
                                try
                                {
                                    // A load failure is reported on its own and leaves
                                    // pluginAssembly null. The file is then not recorded, so a
                                    // later copy with the same name may still load.
                                    pluginAssembly = Assembly.LoadFrom(item);
                                }
                                catch (Exception ex_load)
                                {
                                    Messenger.ShowWarning(string.Format("Nie można załadować biblioteki:\r\n'{0}' \r\n{1}", item, ex_load.Message));
                                }

                                if (pluginAssembly != null)
                                {
                                    // Recorded only after a successful load.
                                    LoadedPlugins.Add(fileName, item);
                                    Type[] types = new Type[0];
                                    try
                                    {
                                        // If the exported types cannot be read, the assembly
                                        // contributes no plugins and no warning is shown.
                                        types = pluginAssembly.GetExportedTypes();
                                    }
                                    catch { }
                                    foreach (Type ObjType in types)
                                    {
                                        if (ObjType != null && ObjType.GetInterface(typeof(IDocumentsSystemPlugin).FullName) != null)
                                        {
                                            ConstructorInfo info = ObjType.GetConstructor(new Type[0]);
                                            if (info != null)
                                                RegisterPlugin(info.Invoke(new object[0]) as IDocumentsSystemPlugin);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            string ex_inner = ex.InnerException?.Message ?? "";
                            if (ex.Message.Equals(ex_inner))
                            {
                                ex_inner = "";
                            }
                            Messenger.ShowWarning(string.Format("Podczas ładowania biblioteki \r\n'{0}' \r\nwystąpił problem:\r\n{1}\r\n{2}", item, ex.Message, ex_inner));
                        }
                        finally
                        {
                            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves a missing dependency by passing the requested name to Assembly.Load. The
        /// handler detaches itself for that call, so a nested resolve request raised during the
        /// load does not re-enter it, and re-attaches in finally. A missing satellite assembly,
        /// recognized by ".resources," in the file name, resolves to null; any other missing file
        /// is rethrown.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            using (new PerformanceMeterScope(Assembly.GetExecutingAssembly().GetName().Name + "_CurrentDomain_AssemblyResolve"))
            {
                try
                {
                    AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
                    return Assembly.Load(args.Name);
                }
                catch (FileNotFoundException ex)
                {
                    if (ex.FileName.ToLower().Contains(".resources,"))
                        return null;
                    throw;
                }
                finally
                {
                    AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
                }
            }
        }

        /// <summary>
        /// Runs preparation in Silent mode and discards both the list of ready plugins and the
        /// upgrade flag; used by the forced-upgrade and resource-install paths.
        /// </summary>
        private static IResult AutoPrepareDocumentSystemPlugins()
        {
            ICollection<IDocumentsSystemPlugin> foo;
            bool upgraded = false;
            return PrepareDocumentSystemPlugins(DocumentsSystemApplicationPluginDatabaseOpenBehaviour.Silent, out foo, null, null, out upgraded);
        }

        /// <summary>
        /// Metoda służy do tworzenia,upgradu i sprawdzania plugina, na podstawie informacji przekazane z parametru
        /// </summary>
        /// <param name="behaviour"></param>
        /// <param name="obsoletePluginAskCallbackHandler"></param>
        /// <param name="actual"></param>
        /// <returns></returns>
        private static IResult PrepareDocumentSystemPlugins(
            DocumentsSystemApplicationPluginDatabaseOpenBehaviour behaviour,
            out ICollection<IDocumentsSystemPlugin> actual,
            ReturnEventHandler<ICollection<InstalledPlugin>, ICollection<InstalledPlugin>> obsoletePluginAskCallbackHandler,
            NotifyEventHandler<ICollection<InstalledPlugin>> obsoletePluginNotifyHandler, out bool upgradePerformed)
        {
            // Sorts each registered plugin into existing (every plugin) and nonexisting (needs
            // install or upgrade), picks the entries to act on according to behaviour, and then
            // installs or upgrades them inside one transaction scope. actual returns the plugins
            // already current plus those changed in this call. upgradePerformed is true whenever
            // the selection was non-empty, even if nothing changed.
            CResult ret = new CResult("PrepareDocumentSystemPlugins");

            actual = new List<IDocumentsSystemPlugin>();
            upgradePerformed = false;
            try
            {
                lock (AllPlugins)
                {
                    //Lista pluginów do instalacji lub aktualizacji
                    List<InstalledPlugin> nonexisting = new List<InstalledPlugin>();
                    //Lista wszystkich pluginów
                    List<InstalledPlugin> existing = new List<InstalledPlugin>();

                    // Runs under the AllPlugins lock, the same lock that RegisterPlugin and the
                    // forced-upgrade methods take.
                    foreach (IDocumentsSystemPlugin plugin in AllPlugins.Values)
                    {
                        InstalledPlugin ip = null;

                        // Only the Versioned kind reads the stored row. For VersioningStart and
                        // Classical, ip stays null and every plugin is handled as unregistered.
                        if (UpgradeKind == UpgradeToKind.Versioned)
                        {
                            //Metoda pobierająca informacje o zarejstrowanych pluginach (plugin.DocumentSystemPlugins).
                            if (ret.Check(GetInstalledPluginData(plugin, out ip)).Error)
                                return ret;
                        }

                        if (ip == null)
                        {
                            //Jeżeli nie było jeszcze żadnych informacji o tym pluginie to oznaczyć do instalacji
                            FTrace.TraceInfo("Znaleziony plugin systemu dokumentów '{0}' nie został zarejestrowany.", "DocumentsSystemManager.PrepareDocumentSystemPlugin", plugin.Name);
                            // A fresh entry built from the plugin alone is added to both lists.
                            InstalledPlugin toInstall = new InstalledPlugin(plugin);
                            nonexisting.Add(toInstall);
                            existing.Add(toInstall);
                        }
                        else
                        {
                            // Equal versions mean the plugin needs nothing. For example, stored
                            // 2.0 against current 2.0 goes straight to actual, while stored 1.0
                            // against current 2.0 joins nonexisting.
                            if (plugin.CurrentVersion.Equals(ip.InstalledVersion))
                            {
                                //Jeżeli właśnie taka wersja jest nastepstwem dla modułu
                                actual.Add(plugin);
                                existing.Add(ip);
                            }
                            else
                            {
                                FTrace.TraceInfo("Znaleziony plugin systemu dokumentów '{0}' jest w wersji {1}, a zarejestrowany w wersji {2}.", "DocumentsSystemManager.PrepareDocumentSystemPlugin", plugin.Name, plugin.CurrentVersion.ToString(), ip.InstalledVersion.ToString());
                                nonexisting.Add(ip);
                                existing.Add(ip);
                            }
                        }
                    }

                    // ShowForm enters even when nothing is outdated, because it shows the full
                    // list for the user to choose from.
                    if (nonexisting.Count > 0 || behaviour == DocumentsSystemApplicationPluginDatabaseOpenBehaviour.ShowForm)
                    {
                        List<InstalledPlugin> toHandle = new List<InstalledPlugin>();
                        // Ask passes only the outdated entries to the callback and handles
                        // whatever it returns; without a callback, those entries are skipped with
                        // a trace warning.
                        if (behaviour == DocumentsSystemApplicationPluginDatabaseOpenBehaviour.Ask)
                        {
                            if (obsoletePluginAskCallbackHandler != null)
                            {
                                /*
                                 * Pluginy do aktualizacji
                                 * Czy chcesz uaktualnić następujące pluginy systemu dokumentów
                                 * Plugin 1 - wersja x - zarejestrowany w wersji n
                                 * Plugin 2 - wersja y - zarejestrowany w wersji m
                                 * 
                                 * Pluginy do instalacji                                
                                 * Czy chcesz zainstalować następujące pluginy systemu dokumentów
                                 * Plugin 3 - wersja a 
                                 * Plugin 4 - wersja c 
                                 */
                                toHandle.AddRange(obsoletePluginAskCallbackHandler(nonexisting));
                            }
                            else
                            {
                                FTrace.TraceWarning("Brak obsługi zapytania o nieaktualne pluginy systemu dokumentów  - zostaną one pominięte.", "DocumentsSystemManager.PrepareDocumentSystemPlugins");
                            }
                        }
                        else if (behaviour == DocumentsSystemApplicationPluginDatabaseOpenBehaviour.ShowForm)
                        {
                            // ShowForm passes every entry, current ones included, and requires a
                            // callback. The exception thrown without one is caught by the outer
                            // catch and recorded in the result.
                            if (obsoletePluginAskCallbackHandler != null)
                            {
                                toHandle.AddRange(obsoletePluginAskCallbackHandler(existing));
                            }
                            else
                                throw new Exception("Brak obsługi pokazywania modułów");
                        }
                        else if (behaviour == DocumentsSystemApplicationPluginDatabaseOpenBehaviour.Silent)
                        {
                            // Silent takes every outdated entry without asking.
                            toHandle.AddRange(nonexisting);
                        }
                        else if (behaviour == DocumentsSystemApplicationPluginDatabaseOpenBehaviour.NotifyAndIgnore)
                        {
                            // NotifyAndIgnore informs the handler when one is given and handles
                            // nothing.
                            if (obsoletePluginNotifyHandler != null)
                            {
                                obsoletePluginNotifyHandler(nonexisting);
                            }
                            FTrace.TraceWarning("Nieaktualne pluginy systemu dokumentów zostały pominięte.", "DocumentsSystemManager.PrepareDocumentSystemPlugins");
                        }

                        // With an empty selection there is no transaction, actual keeps only the
                        // already current plugins, and upgradePerformed stays false.
                        if (toHandle.Count > 0)
                        {
                            List<IDocumentsSystemPlugin> changed = new List<IDocumentsSystemPlugin>();
                            // Any error returns from inside this scope before ts.Complete.
                            using (TransScope ts = new TransScope())
                            {
                                foreach (InstalledPlugin intall in toHandle)
                                {
                                    // A null DataRow means no stored row is attached to the entry.
                                    if (intall.DataRow == null)
                                    {
                                        if (UpgradeKind == UpgradeToKind.Versioned)
                                        {
                                            //INSTALACJA NOWEGO PLUGINU
                                            //Wykonywanie instalacji nowego (nieznanego) pluginu
                                            if (ret.Check(intall.Plugin.InstallResources()).Error) return ret;

                                            //Zapisanie informacji w bazie, że zainstalowany został nowy plugin
                                            if (ret.Check(InstallPluginData(intall.Plugin)).Error) return ret;

                                            changed.Add(intall.Plugin);
                                            FTrace.TraceInfo("Plugin systemu dokumentów '{0}' został zainstalowany w wersji {1}.", "DocumentsSystemManager.PrepareDocumentSystemPlugins", intall.Name, intall.Plugin.CurrentVersion.ToString());
                                        }
                                        else
                                        {
                                            // Non-versioned path. A plugin marked earlier by a
                                            // Classical upgrade is now upgraded from its oldest
                                            // direct source version and registered, and the mark
                                            // is removed.
                                            if (SessionData.DocumentsSystemPluginToInstall.Contains(intall.Id.GuidId))
                                            {
                                                //Próba unaktualnienia. Bo wracamy do pluginu
                                                if (ret.Check(FinalUpgradePerform(intall)).Error) return ret;

                                                //Usuwamy wszystkie informacje o instalacji pluginu skoro w innej wersji już coś było
                                                SessionData.DocumentsSystemPluginToInstall.Remove(intall.Id.GuidId);

                                                changed.Add(intall.Plugin);
                                            }
                                            else
                                            {
                                                //Jeżeli plugin jest w wersji nieznanej - START WERSJONOWANIA UPGRADE
                                                //Wykorzystujemy klasyczny upgrade to start wersjonowania
                                                bool upgraded = false;
                                                // Otherwise UpgradeResources runs from
                                                // ClassicUpgradeVersion and reports whether it did
                                                // anything. When it did not, the plugin is neither
                                                // changed nor marked.
                                                if (ret.Check(intall.Plugin.UpgradeResources(ClassicUpgradeVersion, out upgraded)).Error) return ret;
                                                if (upgraded)
                                                {
                                                    // VersioningStart finishes at once:
                                                    // FinalUpgradePerform upgrades the resources and
                                                    // writes the stored row.
                                                    if (UpgradeKind == UpgradeToKind.VersioningStart) //upgrade to start wersjonowania
                                                    {
                                                        //Upgradujemy do nowszej wersji plugin
                                                        //PerformForcedResourcesUpgrade ustawia UpgradeToKind.VersioningStart
                                                        //ClassicUpgradeVersion powinien mied w tedy jakąś wartość
                                                        //Zaczęliśmy właśnie wersjonować więc instalowanie wykonamy od razu do wersji przekazanej w wywołaniu PerformForcedResourcesUpgrade
                                                        if (ret.Check(FinalUpgradePerform(intall)).Error) return ret;
                                                        changed.Add(intall.Plugin);
                                                    }
                                                    else if (UpgradeKind == UpgradeToKind.Classical) //klasyczny upgrade           
                                                    {
                                                        //Wykonanie klasycznego upgradu PerformForcedResourcesUpgrade
                                                        //upgrade nie byd wykonywany do wersji możliwej
                                                        //Tylko ręczne zaznaczenie ze plugniy systemu dokumentów został juz zaktualizowany do wersji znanej
                                                        SessionData.DocumentsSystemPluginToInstall.Add(intall.Id.GuidId);
                                                        // Classical only marks the plugin in the session
                                                        // list. It adds no row and leaves the plugin out of
                                                        // changed; a later non-versioned pass in the same
                                                        // session completes it through the branch above.
                                                        FTrace.TraceInfo("Plugin systemu dokumentów '{0}' został zaktualizowany do wersji systemu {1}.", "DocumentsSystemManager.PrepareDocumentSystemPlugins", intall.Name, ClassicUpgradeVersion.ToString());
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //Jeżeli był już kiedyś znany plugin i zarejestrowany
                                        if (intall.CanUpgrade)
                                        {
                                            //Jeżeli możliwe jest uaktualnienie tego pluginu
                                            if (ret.Check(intall.Plugin.UpgradeResources(intall.InstalledVersion)).Error) return ret;

                                            //Zmiana w danych pluginu
                                            if (ret.Check(ModifyInstalledPluginData(intall)).Error) return ret;
                                            // For a known plugin whose CanUpgrade held, resources
                                            // were upgraded from the stored version and the
                                            // existing row was rewritten with the new version and
                                            // name.
                                            changed.Add(intall.Plugin);
                                            FTrace.TraceInfo("Plugin systemu dokumentów '{0}' został zaktualizowany do wersji {1}.", "DocumentsSystemManager.PrepareDocumentSystemPlugins", intall.Name, intall.Plugin.CurrentVersion.ToString());
                                        }
                                        else
                                        {
                                            // A plugin that cannot upgrade from its stored version
                                            // is only traced. It stays out of actual and so takes
                                            // no part in PerformDatabaseOpen.
                                            FTrace.TraceWarning("Plugin systemu dokumentów '{0}' w wersji {1} i nie dopuszcza możliwości aktualizacji z wersji {2}.", "DocumentsSystemManager.PrepareDocumentSystemPlugins", intall.Name, intall.Plugin.CurrentVersion.ToString(), intall.InstalledVersion.ToString());
                                        }
                                    }
                                }
                                // Reached only when every selected entry was handled without
                                // error.
                                ts.Complete();
                            }
                            (actual as List<IDocumentsSystemPlugin>).AddRange(changed);

                            // Set for any non-empty selection; PerformPluginUpgrade loops on this
                            // flag.
                            upgradePerformed = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }

        /// <summary>
        /// Metoda do upgradu dokumented systemów. Instalację tylko w przypadku gdyż dokomectów tam nie będzie
        /// Upgrade jest wykonyway jako ostatni
        /// </summary>
        /// <param name="iPlugin"></param>
        /// <returns></returns>
        private static IResult FinalUpgradePerform(InstalledPlugin iPlugin)
        {
            // Follows DirectUpgradeFrom back from the current version to the first version that
            // has none, upgrades the resources from there, and then inserts a new stored row. For
            // example, if 3 comes from 2, 2 from 1 and 1 from nothing, the upgrade starts at 1.
            CResult ret = new CResult("FinalUpgradePerform");
            try
            {
                //Szukamy najstarszej wersji, z której możliwy jest bezpośredni upgrade (PluginVersion.DirectUpgradeFrom)

                PluginVersion pv = iPlugin.Plugin.CurrentVersion;
                while (pv.DirectUpgradeFrom != null)
                    pv = pv.DirectUpgradeFrom;

                //Wykonanie upgradu od znalezionej wersji
                if (ret.Check(iPlugin.Plugin.UpgradeResources(pv)).Error) return ret;

                //instalacja
                if (ret.Check(InstallPluginData(iPlugin.Plugin)).Error) return ret;

                FTrace.TraceInfo("Plugin systemu dokumentów '{0}' został zaktualizowany i zarejestrowany w wersji {1}.", "DocumentsSystemManager.FinalUpgradePerform", iPlugin.Name, iPlugin.Plugin.CurrentVersion.ToString());

            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }

        /// <summary>
        /// Throws when the Identifier is already registered and leaves the existing entry
        /// untouched. Otherwise it stores the plugin and, when the plugin has an Extension,
        /// registers it under ApplicationFuncionality.Undefined.
        /// </summary>
        private static void RegisterPlugin(IDocumentsSystemPlugin pluginToRegister)
        {
            lock (AllPlugins)
            {
                if (AllPlugins.ContainsKey(pluginToRegister.Identifier)) throw new Exception(string.Format("Plugin '{0}' nie może zostać zarejestrowany - istnieje definicja plugina o identycznym identyfikatorze.", pluginToRegister.Name));
                AllPlugins.Add(pluginToRegister.Identifier, pluginToRegister);
                if (pluginToRegister.Extension != null)
                {
                    ApplicationLineResourcesManager.RegisterExtension(ApplicationFuncionality.Undefined, pluginToRegister.Extension);
                }
            }
        }

        /// <summary>
        /// Metoda służy do pobierania informacji o pluginie, wyszukuje plugina na podatwie Guida (identyczne guida w bazie i programie)
        /// </summary>
        /// <param name="plugin"></param>
        /// <returns></returns>
        private static IResult GetInstalledPluginData(IDocumentsSystemPlugin plugin, out InstalledPlugin installedPlugin)
        {
            // Reads the stored row matching the plugin's Identifier and returns a failed read as
            // an error. Exactly one row is needed: zero rows or several leave installedPlugin
            // null, which the caller treats as a plugin never installed.
            CResult ret = new CResult("DocumentsSystemManager.GetInstalledPluginData");
            installedPlugin = null;
            try
            {
                DocumentsSystemPluginsDataSet.DocumentsSystemPluginsDataTable src = new DocumentsSystemPluginsDataSet.DocumentsSystemPluginsDataTable();
                IDALRequest request = DALMaker.MakeReadRequest(src, new CCondition(src.GuidColumn, plugin.Identifier));
                if (ret.Check(DALFExec.ExecuteCmd(request)).Error) return ret;
                // Zero rows and duplicate rows for one Guid are handled the same way.
                if (src == null || src.Rows.Count != 1) return ret;
                DocumentsSystemPluginsDataSet.DocumentsSystemPluginsRow r = src.Rows[0] as DocumentsSystemPluginsDataSet.DocumentsSystemPluginsRow;
                if (r != null)
                {
                    installedPlugin = new InstalledPlugin(r, plugin);
                }
            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }

        /// <summary>
        /// Instalacja danych pluginu w tabeli DocumentsSystemPlugins
        /// </summary>
        /// <param name="plugin">Plugin do zapisu
        /// </param>
        /// <returns>
        /// Wynik operacji
        /// </returns>
        private static IResult InstallPluginData(IDocumentsSystemPlugin plugin)
        {
            // Inserts one new row with the plugin's Guid, name, current version text and local
            // install time, saved through the "SCTReservedCommandSave" command; no lookup for an
            // existing row with the same Guid is made here.
            CResult ret = new CResult("DocumentsSystemManager.InstallPluginData");
            try
            {
                DocumentsSystemPluginsDataSet.DocumentsSystemPluginsDataTable src = new DocumentsSystemPluginsDataSet.DocumentsSystemPluginsDataTable();
                //Dodanie do tablicy informacji o pluginie
                DocumentsSystemPluginsDataSet.DocumentsSystemPluginsRow row = src.NewDocumentsSystemPluginsRow();
                row.Guid = plugin.Identifier;
                row.Name = plugin.Name;
                // The version is stored as text.
                row.Version = plugin.CurrentVersion.CurrentVersion.ToString();
                row.InstallDate = DateTime.Now;
                src.AddDocumentsSystemPluginsRow(row);

                //Zapis do bazy danych informacji o pluginie
                if (ret.Check(DALFExec.ExecuteCmd("SCTReservedCommandSave", src)).Error) return ret;

            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }

        /// <summary>
        /// Sets Guid, Version and Name on each row whose Guid equals guid, so a plugin record can
        /// be moved to newGuid. Passing the same value for both changes only the version and name.
        /// </summary>
        public static IResult ModifyInstalledPluginData(Guid guid, Guid newGuid, string version, string name)
        {
            CResult ret = new CResult("DocumentsSystemManager.ModifyInstalledPluginData");
            try
            {
                DocumentsSystemPluginsDataSet.DocumentsSystemPluginsDataTable src = new DocumentsSystemPluginsDataSet.DocumentsSystemPluginsDataTable();

                List<IUpdateItem> updateItems = new List<IUpdateItem>();

                updateItems.Add(new CUpdateColumn(src.GuidColumn, newGuid));
                updateItems.Add(new CUpdateColumn(src.VersionColumn, version));
                updateItems.Add(new CUpdateColumn(src.NameColumn, name));

                List<ICondition> conditions = new List<ICondition>();
                conditions.Add(new CCondition(src.GuidColumn, SSOperationType.Equal, guid));

                CDALUpdateRequest request = new CDALUpdateRequest(src, updateItems.ToArray(), conditions.ToArray());

                if (ret.Check(DALFExec.ExecuteCmd(request)).Error) return ret;

            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }

        /// <summary>
        /// Updates in memory the row loaded by GetInstalledPluginData, setting ModifyDate to local
        /// time along with the current version and name, and saves that row's whole table through
        /// the same save command.
        /// </summary>
        private static IResult ModifyInstalledPluginData(InstalledPlugin pluginData)
        {
            CResult ret = new CResult("DocumentsSystemManager.ModifyInstalledPluginData");
            try
            {
                pluginData.DataRow.ModifyDate = DateTime.Now;
                pluginData.DataRow.Version = pluginData.Plugin.CurrentVersion.CurrentVersion.ToString();
                pluginData.DataRow.Name = pluginData.Plugin.Name;
                if (ret.Check(DALFExec.ExecuteCmd("SCTReservedCommandSave", pluginData.DataRow.Table)).Error) return ret;
            }
            catch (Exception ex)
            {
                ret.Add(ex);
            }
            return ret;
        }

        /// <summary>
        /// Rejestracja metody wyznaczającej uprawnienie do zapisu dokumentu na podstawie typu dokumentu
        /// </summary>
        /// <param name="handler"></param>
        public static void RegisterSaveDocumentPermissionCheckByDocumentTypeHandlers(ReturnEventHandler<string, Guid> handler)
        {
            // Delegate equality decides duplicates, so the same method on the same target
            // registered twice is kept once.
            if (!SessionData.SaveDocumentPermissionCheckByDocumentTypeHandlers.Contains(handler))
                SessionData.SaveDocumentPermissionCheckByDocumentTypeHandlers.Add(handler);
        }

        /// <summary>
        /// Appends the given names to the list for overridingPermission, creating the list on first
        /// use. No duplicate check is made, so repeated registration repeats names.
        /// </summary>
        public static void RegisterSaveDocumentPermissionOverride(string overridingPermission, IEnumerable<string> overridedPersmissions)
        {
            if (!SessionData.SaveDocumentPermissionOverride.ContainsKey(overridingPermission))
                SessionData.SaveDocumentPermissionOverride.Add(overridingPermission, new List<string>());

            // overridedPersmissions is enumerated once here, and a null sequence makes AddRange
            // throw.
            SessionData.SaveDocumentPermissionOverride[overridingPermission].AddRange(overridedPersmissions);
        }

        #endregion
    }
}
