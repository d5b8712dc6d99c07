using System;
using System.Collections.Generic;
using System.Drawing;
using PrilaDex.Tools;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.UI.Plugins
{
    /// <summary>
    /// The application-line plugin of a program that hosts the documents system: its product line, splash
    /// name and presentation, what the line allows (plugin search, electronic documents only, sending to and
    /// hosting the tax office, visualisation only), the client identifier it uses with the document exchange
    /// portal and what opening a database does with documents-system plugins. A product line derives from it
    /// and fills the resources, modules, menus and parameters it brings.
    /// </summary>
    public abstract class DocumentsSystemApplicationPlugin : IApplicationPlugin, IDocumentsSystemApplicationPlugin
    {
        protected DocumentsSystemApplicationPlugin(string splashProductName, EConfigurationProductLine productLine, IControlPresentation presentation,
            string betweenCompaniesClientId, bool allowPluginSearch, bool electronicDocumentsOnly, bool allowTaxOfficeSend, bool allowTaxOfficeHost,
            bool visualisationOnly, DocumentsSystemApplicationPluginDatabaseOpenBehaviour documentsSystemPluginDatabaseOpenBehaviour)
        {
            SplashApplicationName = splashProductName;
            Line = productLine;
            ControlPresentation = presentation;
            BetweenCompaniesClientIdentifier = betweenCompaniesClientId;
            AllowDocumentsPluginSearch = allowPluginSearch;
            AllowElectronicDocumentsOnly = electronicDocumentsOnly;
            AllowTaxOfficeSend = allowTaxOfficeSend;
            AllowTaxOfficeHost = allowTaxOfficeHost;
            AllowVisualisationOnly = visualisationOnly;
            DatabaseOpenBehaviour = documentsSystemPluginDatabaseOpenBehaviour;
        }

        public EConfigurationProductLine Line { get; }
        public string SplashApplicationName { get; }
        public IControlPresentation ControlPresentation { get; }
        public virtual IEnumerable<ApplicationVersion> ApplicationVersionsCompatibility { get; } = new List<ApplicationVersion>();

        public bool AllowDocumentsPluginSearch { get; }
        public bool AllowElectronicDocumentsOnly { get; }
        public bool AllowTaxOfficeSend { get; }
        public bool AllowTaxOfficeHost { get; }
        public bool AllowVisualisationOnly { get; }
        public string BetweenCompaniesClientIdentifier { get; }

        /// <summary>What opening a database does with plugins missing or older in it.</summary>
        public DocumentsSystemApplicationPluginDatabaseOpenBehaviour DatabaseOpenBehaviour { get; }

        public virtual IDictionary<string, string> TextResources { get; } = new Dictionary<string, string>();
        public virtual IDictionary<string, Image> ImageResource { get; } = new Dictionary<string, Image>();
        public virtual IList<IModuleToLoadSpecific> CommonModuleList { get; } = new List<IModuleToLoadSpecific>();
        public virtual IList<ILicenceableModuleToConnect> LicencingModuleList { get; } = new List<ILicenceableModuleToConnect>();
        public virtual IList<IMenuDefinition> CustomMenuList { get; } = new List<IMenuDefinition>();
        public virtual IList<IMenuItemToConnect> MenuItemList { get; } = new List<IMenuItemToConnect>();
        public virtual IList<INavigationElement> SettingsNavigationElements { get; } = new List<INavigationElement>();
        public virtual IList<ParametersGroupDefinition> ParameterGroupDefinitions { get; } = new List<ParametersGroupDefinition>();
        public virtual IDictionary<Guid, IList<ParameterDefinition>> ParameterDefinitions { get; } = new Dictionary<Guid, IList<ParameterDefinition>>();
    }
}
