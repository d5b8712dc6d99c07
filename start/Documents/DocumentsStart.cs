using System;
using System.Configuration;
using Microsoft.Practices.Prism.Logging;
using PrilaDex.App.Interfaces;
using PrilaDex.DocumentsSystem.Services;
using PrilaDex.DocumentsSystem.Services.Facades;
using PrilaDex.DocumentsSystem.UI;
using PrilaDex.DocumentsSystem.UI.Plugins;
using PrilaDex.Tools;
using Symfonia.Common.Application;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Company;
using Symfonia.Common.Users;
using Unity;

namespace PrilaDex.Start.Documents
{
    /// <summary>The host's business line (the "ProductBusinessLine" setting), as the service locator hands it on.</summary>
    public class BusinessLine : IBusinessLine
    {
        public string Line
        {
            get { return FApplication.ProductBusinessLine; }
        }
    }

    /// <summary>
    /// Sets the documents system going in the main window: the service locator (the log, the business line), the messenger and status bar on the window,
    /// the product line's plugin, the kernel's registries, the documents system and its entities, the
    /// company log-on, then the UI and its navigation. Each step's result is gathered and a failed step does not
    /// stop the ones after it; the steps on the company database run only once it is joined.
    /// </summary>
    public static class DocumentsStart
    {
        public static IResult SetUp(DocumentsMainWindow window)
        {
            CResult result = new CResult("DocumentsStart.SetUp");
            try
            {
                FServiceLocator.Current = new UnityContainer()
                    .RegisterInstance<ILoggerFacade>(new TextLogger())
                    .RegisterInstance<IBusinessLine>(new BusinessLine());
                result.Add(Messenger.Initialize(window, true));
                result.Add(ApplicationStarter.RegisterStatusSetNotifier(window.SetStatus));
                result.Add(ApplicationStarter.RegisterSpaceNotifier(window.AddStatusSpace));
                result.Add(ApplicationStarter.Initialize());

                ApplicationLineResourcesManager.RegisterApplicationPlugin(ApplicationFuncionality.Undefined, new DocumentsProApplicationLinePlugin());
                result.Add(LicencingManager.Initialize());
                result.Add(SecurityManager.Initialize());
                result.Add(HomePageService.Initialize());
                result.Add(UserFilterService.Initialize());
                result.Add(FApplication.EnterInstance());

                result.Add(DocumentsSystemManager.PerformInitialization(null));
                result.Add(ContractorService.Initialize());
                result.Add(FSigns.Initialize());
                result.Add(ListedUserService.Initialize());
                result.Add(PoohDocumentsService.Initialize());
                result.Add(FortePoohService.Initialize());

                // The company database: its tables (RegisterEntities), its data and the user's log-on.
                IResult logOn = LogOnCompany();
                result.Add(logOn);
                if (logOn.Success)
                {
                    result.Add(DocumentsSystemManager.RegisterEntities());
                    result.Add(TemplateService.RegisterEntities());
                    result.Add(PoohDocumentsService.RegisterEntities());
                    result.Add(FClientDocuments.RegisterEntities());
                    result.Add(FSigns.RegisterEntities());
                    result.Add(ContractorService.RegisterEntities());
                    result.Add(FDocumentsSymfonia.Initialize());
                    result.Add(TemplateService.Initialize());
                    result.Add(CommonDataService.Initialize());
                    result.Add(DocumentsSystemManager.PerformDatabaseOpen(((DocumentsSystemApplicationPlugin)DocumentsSystemManager.DocumentsSystemPlugin).DatabaseOpenBehaviour,
                        ApplicationUIManager.PerformObsoleteDocumentsSystemPluginAsk, null));
                    IIdentifier userId;
                    result.Add(FLoginService.GetCurrentUserId(out userId));
                }

                // The program works in the one company App.config names: its home page is the company's.
                HomePageService.UseHomePage = true;
                result.Add(ApplicationUIManager.InitializeNavigation());
            }
            catch (Exception e)
            {
                result.Add(e);
            }
            window.ShowHomePage();
            return result;
        }

        /// <summary>
        /// Joins the company database that App.config names (SQLServer, Database, Integrated, UserName,
        /// Password; the same parameters serve the administrator).
        /// </summary>
        public static IResult LogOnCompany()
        {
            DALPluginParameterHolderList parameters = new DALPluginParameterHolderList();
            foreach (string name in new[] { "SQLServer", "Database", "UserName", "Password" })
                parameters.HoldOnStringValue(name, ConfigurationManager.AppSettings[name]);
            parameters.HoldOnBoolValue("Integrated", string.Equals(ConfigurationManager.AppSettings["Integrated"], "true", StringComparison.OrdinalIgnoreCase));
            parameters.HoldOnStringValue("SAUser", ConfigurationManager.AppSettings["UserName"]);
            parameters.HoldOnStringValue("SAPwd", ConfigurationManager.AppSettings["Password"]);
            parameters.HoldOnBoolValue("SAIntegrated", parameters.GetHoldedBoolValue("Integrated"));
            return FCompany.JoinCompany(parameters, parameters, false);
        }
    }
}
