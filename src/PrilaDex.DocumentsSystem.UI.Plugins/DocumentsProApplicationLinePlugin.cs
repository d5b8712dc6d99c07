using System;
using PrilaDex.Tools;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.UI.Plugins
{
    /// <summary>
    /// The documents system's own product line (EConfigurationProductLine.DocumentsPro, the line whose
    /// document tree DocumentsUIManager reads flat): the documents-system plugin a host registers through
    /// ApplicationLineResourcesManager (under ApplicationFuncionality.Undefined, where
    /// DocumentsSystemManager looks for it). It brings the line's licensing scope and one licenceable
    /// module that needs a licence to run; when the module's licence is found missing, the line's own
    /// licence check (_LicenceConfigurationNeeded) reports it.
    /// </summary>
    public class DocumentsProApplicationLinePlugin : LicenceableDocumentsSystemApplicationLinePlugin
    {
        public DocumentsProApplicationLinePlugin()
            : base("Dokumenty", EConfigurationProductLine.DocumentsPro, null, "DocumentsPro", true, false, true, false, false,
                  DocumentsSystemApplicationPluginDatabaseOpenBehaviour.Ask)
        {
            TextResources[ApplicationLineResourcesManager.APP_LicencingScopeId] = "DocumentsPro";
            TextResources[ApplicationLineResourcesManager.APP_SessionClientId] = "DocumentsPro";
            LicencingModuleList.Add(new SingleFuncionalityLicenceableModuleToConnect(
                new FunctionalityOperationPair(ApplicationFuncionality.None, null), new DocumentsProModule(this)));
        }

        /// <summary>The line's licence data: the module's identifier, version and name.</summary>
        private class DocumentsProLicensingInfo : BaseLicensingInfo
        {
            public DocumentsProLicensingInfo() : base("DOCPRO", "100", "Dokumenty") { }
        }

        /// <summary>The line's licenceable module: needs a licence to run; a missing one goes to the line's check.</summary>
        private class DocumentsProModule : BaseLicenceableModule
        {
            private readonly DocumentsProApplicationLinePlugin _line;

            public DocumentsProModule(DocumentsProApplicationLinePlugin line)
                : base(new DocumentsProLicensingInfo(), new Guid("{3c1d8e52-7a4f-4b09-9f6e-2d5a0c8b71e4}"), false, true, true)
            {
                _line = line;
            }

            public override void ConfigurationNeeded()
            {
                _line._LicenceConfigurationNeeded(LicensingInfo.Licence);
            }
        }
    }
}
