/*
 * Keeps, for each server session, the text and image resources, plugins, licence modules, menus,
 * navigation entries and parameter definitions that application plugins and extensions register,
 * and answers lookups against them. The static class is a thin front: every member goes through
 * SessionData, which fetches or lazily creates one ApplicationLineResourcesManagerSessionData
 * stored in FCommonServer.CurrentSession. Registration has to come first:
 * RegisterApplicationPlugin records a plugin and merges its resources, RegisterExtension merges
 * extension resources, and only then do RegisterLicences, RegisterParameters and the lookups see
 * that data. The functionality-to-licence-module and functionality-to-operation maps are built
 * lazily from the merged licence lists and dropped whenever new licence lists arrive. The folder
 * helpers build paths under system folders, some with the first plugin's assembly version
 * inserted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json;
using PrilaDex.OnlineLicencing.Interfaces;
using Symfonia.Common.Application;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Essets;
using Symfonia.Common.Licencing;
using Symfonia.Common.Resources;
using Symfonia.Common.Users;

namespace PrilaDex.Tools
{
    public static class ApplicationLineResourcesManager
    {
        #region resources identifiers
        /// <summary>
        /// Resource keys that plugins and extensions use in their TextResources or ImageResource
        /// dictionaries and that callers pass to the lookup methods. This one is read by
        /// GetClientId, directly from the plugin before a session is open and through the session
        /// data afterwards.
        /// </summary>
        public static readonly string APP_SessionClientId = "APP_SessionClientId";
        /// <summary>
        /// Text resource whose value becomes the scope passed to LicencingManager in
        /// RegisterLicences and UnregisterLicences. A functionality without it makes both of them
        /// throw, because GetTextResource throws on a missing key.
        /// </summary>
        public static readonly string APP_LicencingScopeId = "APP_LicencingScopeId";

        public static readonly string APP_HelpFileName = "APP_HelpFileName";
        public static readonly string APP_HelpModuleCode = "APP_HelpModuleCode";
        public static readonly string APP_HelpOnline = "APP_HelpOnline";

        public static readonly string APP_UserManualFileName = "APP_UserManualFileName";
        public static readonly string APP_ChangesInNewVersion = "APP_ChangesInNewVersion";
        public static readonly string APP_LicencingAgreement = "APP_LicencingAgreement";

        public static readonly string APP_ProductLogoImage = "APP_ProductLogoImage";
        public static readonly string APP_HomePageBottom = "APP_HomePageBottom";
        public static readonly string APP_HomePageImage = "APP_HomePageImage";
        public static readonly string APP_HomePageExtraImage = "APP_HomePageExtraImage";
        public static readonly string APP_HomePageExtraImageLink = "APP_HomePageExtraImageLink";

        public static readonly string IMG_WizardStepBetween = "IMG_WizardStepBetween";
        public static readonly string IMG_WizardStepCurrentFirst = "IMG_WizardStepCurrentFirst";
        public static readonly string IMG_WizardStepCurrentLast = "IMG_WizardStepCurrentLast";
        public static readonly string IMG_WizardStepCurrentNext = "IMG_WizardStepCurrentNext";
        public static readonly string IMG_WizardStepFutureLast = "IMG_WizardStepFutureLast";
        public static readonly string IMG_WizardStepFutureNext = "IMG_WizardStepFutureNext";
        public static readonly string IMG_WizardStepPastFirst = "IMG_WizardStepPastFirst";
        public static readonly string IMG_WizardStepPastNext = "IMG_WizardStepPastNext";
        #endregion
        #region session data accessor
        /// <summary>
        /// Resolves the per-session store. It is looked up again on every access, so each static
        /// member works against whatever session is current at that moment. The key is the class
        /// name, and the first access in a session creates the store and puts it into the session
        /// under that key, so later calls in the same session share it.
        /// </summary>
        private static ApplicationLineResourcesManagerSessionData SessionData
        {
            get
            {
                string key = typeof(ApplicationLineResourcesManager).Name;
                ApplicationLineResourcesManagerSessionData data = FCommonServer.CurrentSession.GetData<ApplicationLineResourcesManagerSessionData>(key);
                if (data == null)
                {
                    data = new ApplicationLineResourcesManagerSessionData();
                    FCommonServer.CurrentSession[key] = data;
                }
                return data;
            }
        }
        #endregion
        #region class properties
        public static IList<string> ExcludedLicences
        {
            // Wraps the live exclusion list in a read-only view, so callers cannot add to it while
            // still seeing any codes that RegisterExcludedLicences adds later.
            get { return SessionData.ExcludedLicences.AsReadOnly(); }
        }
        public static EConfigurationProductLine Line
        {
            get { return SessionData.Line; }
        }
        public static string MainApplicationWindowHeaderText
        {
            // Joins the resource header and the branch title with a space and trims the result.
            // When BranchName is empty, "Header" plus "" gives "Header " and the Trim removes the
            // trailing space.
            get { return string.Join(" ", FResources.ApplicationWindowHeaderText, SessionData.BranchName).Trim(); }

        }
        public static string ApplicationWindowHeaderText
        {
            get { return FResources.WindowHeaderText; }
        }
        public static string DialogWindowHeaderText
        {
            get { return FResources.DialogWindowHeaderText; }
        }
        public static string WizardHeaderText
        {
            get { return FResources.DialogWindowHeaderText; }
        }
        public static string ClientApplicationName
        {
            get { return FResources.ModuleName; }
        }
        #endregion
        #region registration methods
        /// <summary>
        /// Registers a plugin for one functionality and then merges its resources. RegisterPlugin
        /// runs first because it throws on a duplicate functionality or a different product line,
        /// so a rejected plugin never has its resources merged. Each version the plugin declares as
        /// compatible is then passed to UpgradeVersionManager. The whole call is timed inside a
        /// PerformanceMeterScope.
        /// </summary>
        public static void RegisterApplicationPlugin(ApplicationFuncionality functionality, IApplicationPlugin applicationPlugin)
        {
            using (new PerformanceMeterScope("ApplicationLineResourcesManager.RegisterApplicationPlugin()"))
            {
                SessionData.RegisterPlugin(functionality, applicationPlugin);
                SessionData.ParseResources(functionality, applicationPlugin);
                foreach (ApplicationVersion av in applicationPlugin.ApplicationVersionsCompatibility)
                {
                    UpgradeVersionManager.RegisterApplicationVersion(av);
                }
            }
        }

        /// <summary>
        /// Branch table keyed by the number that BranchName derives from the application build. It
        /// is static, so all session stores share it, and it is filled by the first store
        /// constructed.
        /// </summary>
        private static Dictionary<int, BranchInfo> _branches = new Dictionary<int, BranchInfo>();

        /// <summary>
        /// Overwrites the session's product line. A later first RegisterPlugin also sets the line
        /// from the plugin, so whichever of the two runs last decides the value.
        /// </summary>
        public static void RegisterApplicationLine(EConfigurationProductLine productLine)
        {
            SessionData.RegisterApplicationLine(productLine);
        }
        /// <summary>
        /// A null argument is ignored. Codes are appended without any duplicate check. They only
        /// affect RegisterLicences calls made after they are added.
        /// </summary>
        public static void RegisterExcludedLicences(IEnumerable<string> excludedLicencesCode)
        {
            if (excludedLicencesCode != null)
                SessionData.ExcludedLicences.AddRange(excludedLicencesCode);
        }
        /// <summary>
        /// Merges an extension's resources under the given functionality without registering a
        /// plugin, so no line check or duplicate check applies here. Keys that already exist keep
        /// their first value.
        /// </summary>
        public static void RegisterExtension(ApplicationFuncionality functionality, IApplicationExtension extension)
        {
            SessionData.ParseResources(functionality, extension);
        }
        public static void ParseNavigationResources(IApplicationExtensionNavigation extension)
        {
            SessionData.ParseNavigationResources(extension);
        }
        /// <summary>
        /// Pushes the functionality's non-excluded licence modules to LicencingManager under its
        /// licencing scope. See RegisterLicences in the session data.
        /// </summary>
        public static void RegisterLicences(ApplicationFuncionality functionality)
        {
            SessionData.RegisterLicences(functionality);
        }
        /// <summary>
        /// Removes every module that was registered under the functionality's licencing scope.
        /// </summary>
        public static void UnegisterLicences(ApplicationFuncionality functionality)
        {
            SessionData.UnregisterLicences(functionality);
        }
        public static void RegisterParameters()
        {
            SessionData.RegisterParameters();
        }
        public static IResult ReportWorkingModules()
        {
            return SessionData.ReportWorkingModules();
        }
        #endregion
        #region registration data access methods
        /// <summary>
        /// Searches every functionality's text resources, not only one functionality's.
        /// </summary>
        public static bool CheckGeneralTextResource(string resourceIdentifier)
        {
            return SessionData.CheckGeneralTextResource(resourceIdentifier);
        }
        public static bool CheckGeneralImageResource(string resourceIdentifier)
        {
            return SessionData.CheckGeneralImageResource(resourceIdentifier);
        }
        /// <summary>
        /// Returns the value from the first functionality whose dictionary holds the key, in
        /// dictionary enumeration order, and throws when none does.
        /// </summary>
        public static string GetGeneralTextResource(string resourceIdentifier)
        {
            return SessionData.GetGeneralTextResource(resourceIdentifier);
        }
        public static System.Drawing.Image GetGeneralImageResource(string resourceIdentifier)
        {
            return SessionData.GetGeneralImageResource(resourceIdentifier);
        }
        /// <summary>
        /// Strict lookup within one functionality. It throws if either the functionality or the key
        /// is missing, instead of returning null.
        /// </summary>
        public static string GetTextResource(ApplicationFuncionality functionality, string resourceIdentifier)
        {
            return SessionData.GetTextResource(functionality, resourceIdentifier);
        }
        public static Image GetImageResource(ApplicationFuncionality functionality, string resourceIdentifier)
        {
            return SessionData.GetImageResource(functionality, resourceIdentifier);
        }
        /// <summary>
        /// Returns null when no licence module is mapped to the functionality. The first call after
        /// licence lists change rebuilds the maps.
        /// </summary>
        public static ILicenceableModule GetLicenceableModuleByFunctionality(ApplicationFuncionality funcionality)
        {
            return SessionData.GetLicenceableModuleByFunctionality(funcionality);
        }
        public static IDictionary<ApplicationFuncionality, ILicenceableModule> GetLicenceableModuleByFunctionalities(IEnumerable<ApplicationFuncionality> functionalities)
        {
            return SessionData.GetLicenceableModuleByFunctionalities(functionalities);
        }
        public static IIdentifier GetOperationRightIdentifierByFunctionality(ApplicationFuncionality funcionality)
        {
            return SessionData.GetOperationRightIdentifierByFunctionality(funcionality);
        }
        /// <summary>
        /// Before a session is open, the value comes straight from the plugin's own TextResources,
        /// so plugin must be non-null in that case, and the result is null when the plugin lacks
        /// the key. Once a session is open, the registered resources are used and the plugin is not
        /// read, so a missing key throws there.
        /// </summary>
        public static string GetClientId(ApplicationFuncionality functionality, IApplicationPlugin plugin)
        {
            if (FCommonServer.CurrentSessionOpened)
            {
                return SessionData.GetTextResource(functionality, ApplicationLineResourcesManager.APP_SessionClientId);
            }
            else if (plugin.TextResources != null && plugin.TextResources.ContainsKey(ApplicationLineResourcesManager.APP_SessionClientId))
            {
                return plugin.TextResources[ApplicationLineResourcesManager.APP_SessionClientId];
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Hands back the session's internal lists themselves rather than copies, so menus
        /// registered later still show up through these references.
        /// </summary>
        public static void GetMenuDefinitions(out IEnumerable<IMenuDefinition> menuDefinition, out IEnumerable<IMenuItemToConnect> menuItems)
        {
            SessionData.GetMenuDefinitions(out menuDefinition, out menuItems);
        }
        public static void GetNavigationMenuDefinitions(out IEnumerable<IMainMenuPosition> mainMenuPositions, out IEnumerable<ISubMenuPosition> subMenuPositions)
        {
            SessionData.GetNavigationMenuDefinitions(out mainMenuPositions, out subMenuPositions);
        }
        public static IEnumerable<INavigationElement> GetNavigationElements()
        {
            return SessionData.GetNavigationElements();
        }

        public static IEnumerable<INavigationBarGroup> GetNavigationBarGroups()
        {
            return SessionData.GetNavigationBarGroups();
        }
        /// <summary>
        /// Returns only the elements of extension entries whose location Guid equals the argument,
        /// unwrapped from those entries, in registration order.
        /// </summary>
        public static IEnumerable<INavigationBarElement> GetNavigationBarExtensionElements(Guid locationIdentifier)
        {
            return SessionData.GetNavigationBarExtensionElements(locationIdentifier);
        }
        public static IApplicationPlugin GetPlugin(ApplicationFuncionality functionality)
        {
            return SessionData.GetPlugin(functionality);
        }
        /// <summary>
        /// Returns an empty new list instead of null when the functionality has no common modules.
        /// </summary>
        public static IEnumerable<IModuleToLoadSpecific> GetCommonModules(ApplicationFuncionality functionality)
        {
            return SessionData.GetCommonModules(functionality);
        }
        /// <summary>
        /// The specialization is a format string. {0} is replaced with the first registered
        /// plugin's assembly version, and the result is placed under the common program files
        /// folder. See the session data methods for the exact folders.
        /// </summary>
        public static string GetFolderSpecializedVersionedPath(string specialization)
        {
            return SessionData.GetFolderSpecializedVersionedPath(specialization);
        }
        public static string GetFolderSpecializedPath(string specialization)
        {
            return SessionData.GetFolderSpecializedPath(specialization); }
        public static string GetDataFolderSpecializedVersionedPath(string specialization)
        {
            return SessionData.GetDataFolderSpecializedVersionedPath(specialization);
        }
        public static string GetDataFolderSpecializedPath(string specialization)
        {
            return SessionData.GetDataFolderSpecializedPath(specialization);
        }
        public static string GetUserDataFolderSpecializedVersionedPath(string specialization)
        {
            return SessionData.GetUserDataFolderSpecializedVersionedPath(specialization);
        }
        public static string GetUserDataFolderSpecializedPath(string specialization)
        {
            return SessionData.GetUserDataFolderSpecializedPath(specialization);
        }
        [Obsolete()]
        public static string GetLineObjectName(string objectName)
        {
            // Prefixes the product line name with a space and trims, so an empty line name yields
            // just objectName.
            return string.Join(" ", FResources.ProductLineName, objectName).Trim();
        }
        #endregion
        #region resource manager
        /// <summary>
        /// Per-session store behind the static front. Text, image, module and licence data are
        /// grouped by functionality. Menus, settings, navigation and parameter groups are flat
        /// lists appended in registration order. The modules and operations fields form a cache
        /// that _CheckLicencing derives from _licence.
        /// </summary>
        private class ApplicationLineResourcesManagerSessionData
        {
            /// <summary>
            /// Product line of the session. It is set by RegisterApplicationLine or by the first
            /// registered plugin, and every later plugin must match it.
            /// </summary>
            private EConfigurationProductLine _line;
            private Dictionary<ApplicationFuncionality, IApplicationPlugin> _plugins;
            /// <summary>
            /// Cache from functionality to the licence module that covers it. It is filled by
            /// _CheckLicencing and cleared when new licence lists are parsed.
            /// </summary>
            private Dictionary<ApplicationFuncionality, ILicenceableModule> modules;
            /// <summary>
            /// Cache from functionality to operation shortcut, filled together with modules. Its
            /// being empty is what tells _CheckLicencing that a rebuild is needed.
            /// </summary>
            private Dictionary<ApplicationFuncionality, string> operations;
            private List<string> exclude;
            private Dictionary<ApplicationFuncionality, Dictionary<string, string>> _text;
            private Dictionary<ApplicationFuncionality, Dictionary<string, Image>> _image;
            private Dictionary<ApplicationFuncionality, List<IModuleToLoadSpecific>> _modules;
            private Dictionary<ApplicationFuncionality, List<ILicenceableModuleToConnect>> _licence;
            private List<IMenuDefinition> _menus;
            private List<IMenuItemToConnect> _menuItems;
            private List<INavigationElement> _setting;
            private List<ParametersGroupDefinition> _parGroups;
            /// <summary>
            /// Parameter definitions keyed by group Guid, where Guid.Empty stands for parameters
            /// with no group. Only the first list registered for a given Guid is kept.
            /// </summary>
            private Dictionary<Guid, IList<ParameterDefinition>> _parDefs;
            private List<INavigationBarGroup> _navGroups;
            private List<INavigationBarExtensionElement> _navElems;
            private List<IMainMenuPosition> _navMenus;
            private List<ISubMenuPosition> _navItems;
            /// <summary>
            /// Assembly version of the first registered plugin. It stays null until a plugin is
            /// registered, so the versioned folder methods need a plugin to be registered first.
            /// </summary>
            private Version _version;


            public ApplicationLineResourcesManagerSessionData()
            {
                // Clear creates every collection, so the constructor relies on it for
                // initialization. Clear does not reset _line or _version.
                this.Clear();

                // The table is static, so only the first store constructed in the process fills it
                // and later stores reuse it.
                if (_branches.Count == 0)
                {
                    _branches.Add(1, new BranchInfo(1, "VS2012", "VS2012", "( VS2012 )"));
                    _branches.Add(2, new BranchInfo(2, "Hydrogenium", "HDGNM", null));
                    _branches.Add(4, new BranchInfo(4, "Symfonia Extended", "SymfExt", null));
                    _branches.Add(7, new BranchInfo(7, "Forte_2014", "F_2014", null));
                    _branches.Add(8, new BranchInfo(8, "BI_2014", "BI", "( Forte BI )"));
                    _branches.Add(11, new BranchInfo(11, "ProdLong", "PLNG", "( Produkcja Long Term )"));
                    _branches.Add(12, new BranchInfo(12, "Performance", "PERF_14", "( Wydajność Forte )"));
                }
            }

            #region public
            /// <summary>
            /// Replaces every collection with a new empty one, dropping all registered resources,
            /// plugins, menus, parameters and the licence caches.
            /// </summary>
            public void Clear()
            {
                _plugins = new Dictionary<ApplicationFuncionality, IApplicationPlugin>();
                modules = new Dictionary<ApplicationFuncionality, ILicenceableModule>();
                operations = new Dictionary<ApplicationFuncionality, string>();
                exclude = new List<string>();
                _text = new Dictionary<ApplicationFuncionality, Dictionary<string, string>>();
                _image = new Dictionary<ApplicationFuncionality, Dictionary<string, Image>>();
                _modules = new Dictionary<ApplicationFuncionality, List<IModuleToLoadSpecific>>();
                _licence = new Dictionary<ApplicationFuncionality, List<ILicenceableModuleToConnect>>();
                _menus = new List<IMenuDefinition>();
                _menuItems = new List<IMenuItemToConnect>();
                _setting = new List<INavigationElement>();
                _parGroups = new List<ParametersGroupDefinition>();
                _parDefs = new Dictionary<Guid, IList<ParameterDefinition>>();
                _navGroups = new List<INavigationBarGroup>();
                _navElems = new List<INavigationBarExtensionElement>();
                _navMenus = new List<IMainMenuPosition>();
                _navItems = new List<ISubMenuPosition>();
            }
            public void RegisterApplicationLine(EConfigurationProductLine productLine)
            {
                _line = productLine;
            }
            public void RegisterPlugin(ApplicationFuncionality functionality, IApplicationPlugin plugin)
            {
                // Only one plugin per functionality is allowed. A second registration for the same
                // functionality throws before anything is stored.
                if (_plugins.ContainsKey(functionality))
                {
                    throw new Exception(string.Format("Brak możliwości rejestracji plugina '{0}'", plugin.ToString()));
                }

                // The first plugin fixes the session's line and version. With no plugins yet, for
                // example, a plugin of line Office sets _line to Office, and a later plugin of any
                // other line throws.
                if (_plugins.Count == 0)
                {
                    _line = plugin.Line;
                    _version = plugin.GetType().Assembly.GetName().Version;
                }
                else if (_line != plugin.Line)
                {
                    throw new Exception(string.Format("Brak możliwości rejestracji plugina z linii '{0}'", plugin.Line.ToString()));
                }
                _plugins.Add(functionality, plugin);
            }
            /// <summary>
            /// Merges an extension's resources under one functionality. For text, images and
            /// parameter definitions the first value registered for a key wins and later duplicates
            /// are silently skipped. Module, licence, menu, settings and parameter group lists are
            /// appended as they come, with no duplicate check. Null collections are skipped.
            /// </summary>
            public void ParseResources(ApplicationFuncionality functionality, IApplicationExtension extension)
            {
                #region text resource
                if (extension.TextResources != null)
                {
                    if (!_text.ContainsKey(functionality))
                    {
                        _text.Add(functionality, new Dictionary<string, string>());
                    }

                    foreach (KeyValuePair<string, string> pair in extension.TextResources)
                    {
                        if (!_text[functionality].ContainsKey(pair.Key))
                        {
                            _text[functionality].Add(pair.Key, pair.Value);
                        }
                    }
                }
                #endregion
                #region image resource
                if (extension.ImageResource != null)
                {
                    if (!_image.ContainsKey(functionality))
                    {
                        _image.Add(functionality, new Dictionary<string, Image>());
                    }

                    foreach (KeyValuePair<string, Image> pair in extension.ImageResource)
                    {
                        if (!_image[functionality].ContainsKey(pair.Key))
                        {
                            _image[functionality].Add(pair.Key, pair.Value);
                        }
                    }
                }
                #endregion
                #region common module list
                if (extension.CommonModuleList != null)
                {
                    if (!_modules.ContainsKey(functionality))
                    {
                        _modules.Add(functionality, new List<IModuleToLoadSpecific>());
                    }
                    _modules[functionality].AddRange(extension.CommonModuleList);
                }
                #endregion
                #region licencing module list
                // An empty licence list is treated like a null one, so it does not invalidate the
                // caches.
                if (extension.LicencingModuleList != null && extension.LicencingModuleList.Count > 0)
                {
                    if (!_licence.ContainsKey(functionality))
                    {
                        _licence.Add(functionality, new List<ILicenceableModuleToConnect>());
                    }
                    _licence[functionality].AddRange(extension.LicencingModuleList);

                    // New licence modules make the cached maps stale. Emptying operations makes
                    // the next _CheckLicencing call rebuild both maps from the full _licence
                    // contents.
                    operations.Clear();
                    modules.Clear();
                }
                #endregion
                #region other resources
                if (extension.CustomMenuList != null) _menus.AddRange(extension.CustomMenuList);
                if (extension.MenuItemList != null) _menuItems.AddRange(extension.MenuItemList);
                if (extension.SettingsNavigationElements != null) _setting.AddRange(extension.SettingsNavigationElements);
                if (extension.ParameterGroupDefinitions != null) _parGroups.AddRange(extension.ParameterGroupDefinitions);
                if (extension.ParameterDefinitions != null)
                {
                    foreach (KeyValuePair<Guid, IList<ParameterDefinition>> pair in extension.ParameterDefinitions)
                    {
                        if (!_parDefs.ContainsKey(pair.Key))
                        {
                            _parDefs.Add(pair.Key, pair.Value);
                        }
                    }
                }
                #endregion
            }
            /// <summary>
            /// Appends the extension's navigation bar elements, groups and menu positions in
            /// registration order. Null collections are skipped.
            /// </summary>
            public void ParseNavigationResources(IApplicationExtensionNavigation extension)
            {
                if (extension.NavigationBarExtensionElements != null) _navElems.AddRange(extension.NavigationBarExtensionElements);
                if (extension.NavigationBarGroups != null) _navGroups.AddRange(extension.NavigationBarGroups);
                if (extension.MainMenuPositions != null) _navMenus.AddRange(extension.MainMenuPositions);
                if (extension.SubMenuPositions != null) _navItems.AddRange(extension.SubMenuPositions);
            }
            /// <summary>
            /// Each module whose licensing ID is not in the exclusion list is added under the
            /// functionality's licencing-scope text resource. A functionality with no licence list
            /// does nothing. The scope lookup throws if that resource was never registered.
            /// </summary>
            public void RegisterLicences(ApplicationFuncionality functionality)
            {
                if (_licence.ContainsKey(functionality))
                {
                    foreach (ILicenceableModuleToConnect module in _licence[functionality])
                        if (!exclude.Contains(module.LicenceableModule.LicensingInfo.ID))
                        {
                            LicencingManager.AddModule(this.GetTextResource(functionality, ApplicationLineResourcesManager.APP_LicencingScopeId), module.LicenceableModule);
                        }
                }
            }
            public void UnregisterLicences(ApplicationFuncionality functionality)
            {
                LicencingManager.RemoveModulesByScope(this.GetTextResource(functionality, ApplicationLineResourcesManager.APP_LicencingScopeId));
            }
            /// <summary>
            /// Registers all parameter groups before any parameter, so grouped parameters can refer
            /// to groups that are already known to ParametersService.
            /// </summary>
            public void RegisterParameters()
            {
                foreach (ParametersGroupDefinition parGroup in _parGroups)
                {
                    ParametersService.RegisterGroup(parGroup);
                }

                foreach (KeyValuePair<Guid, IList<ParameterDefinition>> pair in _parDefs)
                {
                    // Guid.Empty marks parameters without a group, which use the overload without
                    // a group Guid. Every other key is passed along as the parameter's group.
                    if (pair.Key == Guid.Empty)
                    {
                        foreach (ParameterDefinition parameter in pair.Value)
                        {
                            ParametersService.RegisterParameter(parameter);
                        }
                    }
                    else
                    {
                        foreach (ParameterDefinition parameter in pair.Value)
                        {
                            ParametersService.RegisterParameter(pair.Key, parameter);
                        }
                    }
                }
            }
            /// <summary>
            /// Reports each licence module with licensing info as loaded. The ID comes from
            /// SecurityInfo when present, otherwise from LicensingInfo. The loop returns at the
            /// first report whose result has an error, so later modules are not reported. An
            /// exception is added to the result instead of propagating.
            /// </summary>
            public IResult ReportWorkingModules()
            {
                CResult res = new CResult("ApplicationLineResourcesManager.ReportWorkingModules");
                try
                {
                    foreach (KeyValuePair<ApplicationFuncionality, List<ILicenceableModuleToConnect>> item in _licence)
                    {
                        foreach (ILicenceableModuleToConnect module in item.Value)
                        {
                            if (module.LicenceableModule != null && module.LicenceableModule.LicensingInfo != null)
                            {
                                string id = module.LicenceableModule.SecurityInfo != null ? module.LicenceableModule.SecurityInfo.ID : module.LicenceableModule.LicensingInfo.ID;
                                if (res.Check(FModulesVersions.ReportModuleState(id, RegisteredModuleState.Loaded)).Error) return res;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    res.Add(ex);
                }
                return res;
            }
            /// <summary>
            /// True if any functionality's text dictionary holds the key. This lets callers avoid
            /// the exception that GetGeneralTextResource throws when no such key exists.
            /// </summary>
            public bool CheckGeneralTextResource(string resourceIdentifier)
            {
                foreach (Dictionary<string, string> application in _text.Values)
                {
                    if (application.ContainsKey(resourceIdentifier)) return true;
                }
                return false;
            }
            public bool CheckGeneralImageResource(string resourceIdentifier)
            {
                foreach (Dictionary<string, Image> application in _image.Values)
                {
                    if (application.ContainsKey(resourceIdentifier)) return true;
                }
                return false;
            }
            /// <summary>
            /// Dictionary enumeration decides which functionality wins when several register the
            /// same key. With no match anywhere, it throws instead of returning null.
            /// </summary>
            public string GetGeneralTextResource(string resourceIdentifier)
            {
                foreach (Dictionary<string, string> application in _text.Values)
                {
                    if (application.ContainsKey(resourceIdentifier)) return application[resourceIdentifier];
                }
                throw new Exception(string.Format("Brak zarejestrowanego zasobu o identifikatorze: '{0}'.", resourceIdentifier));
            }
            public Image GetGeneralImageResource(string resourceIdentifier)
            {
                foreach (Dictionary<string, Image> application in _image.Values)
                {
                    if (application.ContainsKey(resourceIdentifier)) return application[resourceIdentifier];
                }
                throw new Exception(string.Format("Brak zarejestrowanego zasobu o identifikatorze: '{0}'.", resourceIdentifier));
            }
            /// <summary>
            /// _CheckText throws when the functionality or the key is missing, so the indexer on
            /// the next line cannot fail with a less specific KeyNotFoundException.
            /// </summary>
            public string GetTextResource(ApplicationFuncionality functionality, string resourceIdentifier)
            {
                _CheckText(functionality, resourceIdentifier);
                return _text[functionality][resourceIdentifier];
            }

            public Image GetImageResource(ApplicationFuncionality functionality, string resourceIdentifier)
            {
                _CheckImage(functionality, resourceIdentifier);
                return _image[functionality][resourceIdentifier];
            }

            /// <summary>
            /// _CheckLicencing runs first so the modules map reflects every licence list parsed so
            /// far.
            /// </summary>
            public ILicenceableModule GetLicenceableModuleByFunctionality(ApplicationFuncionality funcionality)
            {
                _CheckLicencing();
                if (modules.ContainsKey(funcionality)) return modules[funcionality];
                else return null;
            }

            /// <summary>
            /// Every requested functionality gets an entry, with null when no module covers it. A
            /// functionality repeated in the input makes dict.Add throw.
            /// </summary>
            public IDictionary<ApplicationFuncionality, ILicenceableModule> GetLicenceableModuleByFunctionalities(IEnumerable<ApplicationFuncionality> functionalities)
            {
                _CheckLicencing();
                Dictionary<ApplicationFuncionality, ILicenceableModule> dict = new Dictionary<ApplicationFuncionality, ILicenceableModule>();
                foreach (ApplicationFuncionality functionality in functionalities)
                {
                    ILicenceableModule operation;
                    dict.Add(functionality, modules.TryGetValue(functionality, out operation) ? operation : null);
                }
                return dict;
            }


            /// <summary>
            /// Reads the operations cache. A non-null shortcut is resolved through
            /// SecurityManager's cached operations, and the result goes through CResult.Verify. It
            /// returns the operation's Id, or null if no operation came back. A null shortcut falls
            /// back to the DocumentsRepository functionality's module right, throws when that
            /// module is missing, and returns null when it has no right operation. Functionalities
            /// absent from the cache also give null.
            /// </summary>
            public IIdentifier GetOperationRightIdentifierByFunctionality(ApplicationFuncionality funcionality)
            {
                if (operations.ContainsKey(funcionality))
                {
                    IOperation operation;
                    if (operations[funcionality] != null)
                    {
                        CResult.Verify(SecurityManager.GetCachedOperation(operations[funcionality], out operation));
                        return operation == null ? null : operation.Id;
                    }
                    else
                    {
                        // This call runs _CheckLicencing, so the fallback module is looked up in
                        // the current maps.
                        ILicenceableModule dokRepo = this.GetLicenceableModuleByFunctionality(ApplicationFuncionality.DocumentsRepository);
                        if (dokRepo == null) throw new Exception("Brak możliwości uruchomienia aplikacji.");
                        if (dokRepo.ModuleRightOperation != null) return dokRepo.ModuleRightOperation.Id;
                    }
                }
                return null;
            }
            public void GetMenuDefinitions(out IEnumerable<IMenuDefinition> menuDefinition, out IEnumerable<IMenuItemToConnect> menuItems)
            {
                menuDefinition = _menus;
                menuItems = _menuItems;
            }

            /// <summary>
            /// Returns null when no plugin was registered for the functionality.
            /// </summary>
            public IApplicationPlugin GetPlugin(ApplicationFuncionality functionality)
            {
                if (_plugins.ContainsKey(functionality)) return _plugins[functionality];
                else return null;
            }

            public IEnumerable<IModuleToLoadSpecific> GetCommonModules(ApplicationFuncionality functionality)
            {
                if (_modules.ContainsKey(functionality)) return _modules[functionality];
                else return new List<IModuleToLoadSpecific>();
            }

            public IEnumerable<INavigationElement> GetNavigationElements()
            {
                return _setting;
            }
            public IEnumerable<INavigationBarGroup> GetNavigationBarGroups()
            {
                return _navGroups;
            }
            /// <summary>
            /// Builds a new list on every call, so the caller may change the result without
            /// touching the registered elements.
            /// </summary>
            public IEnumerable<INavigationBarElement> GetNavigationBarExtensionElements(Guid locationIdentifier)
            {
                List<INavigationBarElement> elements = new List<INavigationBarElement>();
                foreach (INavigationBarExtensionElement element in _navElems)
                {
                    if (element.LocationIdentifier.Equals(locationIdentifier))
                    {
                        elements.Add(element.Element);
                    }
                }
                return elements;
            }
            /// <summary>
            /// Like GetMenuDefinitions, it exposes the internal lists themselves rather than
            /// copies.
            /// </summary>
            public void GetNavigationMenuDefinitions(out IEnumerable<IMainMenuPosition> mainMenuPositions, out IEnumerable<ISubMenuPosition> subMenuPositions)
            {
                mainMenuPositions = _navMenus;
                subMenuPositions = _navItems;
            }
            #endregion
            #region private
            private void _CheckText(ApplicationFuncionality functionality, string resourceIdentifier)
            {
                if (!_text.ContainsKey(functionality) || !_text[functionality].ContainsKey(resourceIdentifier))
                    throw new Exception(string.Format("Brak zarejestrowanego zasobu o identifikatorze: '{0}'.", resourceIdentifier));
            }

            private void _CheckImage(ApplicationFuncionality functionality, string resourceIdentifier)
            {
                if (!_image.ContainsKey(functionality) || !_image[functionality].ContainsKey(resourceIdentifier))
                    throw new Exception(string.Format("Brak zarejestrowanego zasobu o identifikatorze: '{0}'.", resourceIdentifier));
            }

            /// <summary>
            /// Rebuilds both caches only when operations is empty. Every functionality named in any
            /// module's FunctionalityOperationPairs must appear once across all licence lists, or
            /// it throws. If _licence yields no pairs, the maps stay empty and the rebuild is
            /// attempted on every call.
            /// </summary>
            private void _CheckLicencing()
            {
                if (operations.Count == 0)
                {
                    foreach (KeyValuePair<ApplicationFuncionality, List<ILicenceableModuleToConnect>> item in _licence)
                    {
                        foreach (ILicenceableModuleToConnect module in item.Value)
                        {
                            foreach (FunctionalityOperationPair pair in module.FuncionalityOperationPairs)
                            {
                                // When a rebuild throws partway through, the maps keep the pairs
                                // added so far, and a non-empty operations map prevents the next
                                // call from rebuilding.
                                if (modules.ContainsKey(pair.Funcionality))
                                    throw new Exception("Zarejestrowany plugin aplikacji posiada zdublowane moduły licencyjne dla rejestrowanej funkcjonalności");
                                modules.Add(pair.Funcionality, module.LicenceableModule);
                                operations.Add(pair.Funcionality, pair.OperationShortcut);
                            }
                        }
                    }
                }
            }
            #endregion
            #region properties
            internal List<string> ExcludedLicences
            {
                get { return exclude; }
            }

            internal EConfigurationProductLine Line
            {
                get { return _line; }
            }

            internal string BranchName
            {
                get
                {
                    // Takes the hundreds part of the build number as the branch ID. For example,
                    // build 1234 gives (1234 - 34) / 100 = 12, so the title of entry 12 is used.
                    int branchId = (FApplication.Info.ApplicationVersion.Build - FApplication.Info.ApplicationVersion.Build % 100) / 100;
                    // Unknown branch IDs and entries with a blank title both give an empty string,
                    // which the header property then trims away.
                    if (_branches.ContainsKey(branchId) && !string.IsNullOrWhiteSpace(_branches[branchId].Title))
                    {
                        return _branches[branchId].Title;
                    }
                    return "";
                }
            }

            internal string DocumentsRepositoryApplicationVersion
            {
                // Throws if no plugin has been registered yet, because _version is only set in
                // RegisterPlugin.
                get { return _version.ToString(); }
            }
            [ObsoleteFrom("20.0.1.0")]
            [Obsolete("Proszę korzystać z metody FApplication.ConfigBusinessLine")]
            internal string PluginLineFolderName
            {
                get
                {
                    string productLine = "Sage";
                    // Maps three product lines to their own folder names. Any other line keeps the
                    // default that productLine starts with.
                    switch (ApplicationLineResourcesManager.SessionData.Line)
                    {
                        case EConfigurationProductLine.Office:
                            productLine = "Symfonia ERP";
                            break;
                        case EConfigurationProductLine.Small:
                            productLine = "Symfonia";
                            break;
                        case EConfigurationProductLine.XLAddOn:
                            productLine = "SymfoniaStart";
                            break;
                    }
                    return productLine;
                }
            }
            #endregion


            internal string GetFolderSpecializedVersionedPath(string specialization)
            {
                return this.GetFolderSpecializedPath(string.Format(specialization, this.DocumentsRepositoryApplicationVersion));
            }
            internal string GetFolderSpecializedPath(string specialization)
            {
                // On a 64-bit operating system it uses the 32-bit common program files folder.
                // Otherwise it uses the plain common program files folder.
                return this.GetFolder( Environment.Is64BitOperatingSystem ? Environment.SpecialFolder.CommonProgramFilesX86 : Environment.SpecialFolder.CommonProgramFiles, specialization);
            }

            internal string GetDataFolderSpecializedVersionedPath(string specialization)
            {
                return this.GetDataFolderSpecializedPath(string.Format(specialization, this.DocumentsRepositoryApplicationVersion));
            }
            /// <summary>
            /// For this folder, GetFolder first tries a configured path and falls back to the
            /// system common application data folder only when no path is configured.
            /// </summary>
            internal string GetDataFolderSpecializedPath(string specialization)
            {
                return this.GetFolder(Environment.SpecialFolder.CommonApplicationData, specialization);
            }

            internal string GetUserDataFolderSpecializedVersionedPath(string specialization)
            {
                return this.GetUserDataFolderSpecializedPath(string.Format(specialization, this.DocumentsRepositoryApplicationVersion));
            }
            /// <summary>
            /// Uses the roaming application data folder of the current user.
            /// </summary>
            internal string GetUserDataFolderSpecializedPath(string specialization)
            {
                return this.GetFolder(Environment.SpecialFolder.ApplicationData, specialization);
            }

            /// <summary>
            /// Every path gets the same layout: base folder, then a fixed vendor folder name, then
            /// FConfig.ConfigBusinessLine, then the specialization. Only the common application
            /// data case can use the configured AppSettings path, and only when it is not empty.
            /// </summary>
            private string GetFolder(Environment.SpecialFolder parent, string specialization)
            {
                string localPath = string.Empty;
                
                if (parent == Environment.SpecialFolder.CommonApplicationData)
                    localPath = FEnvironment.Paths.ConfigurationAppSettingsPath("AppSettings");
                if (string.IsNullOrEmpty(localPath))
                    localPath = Environment.GetFolderPath(parent);

                return Path.Combine(localPath, "Sage", FConfig.ConfigBusinessLine, specialization);
            }
        }
        #endregion
    }
}
