/*
 * Opens the attachments configuration dialog for the current company. OpenConfigWindow takes the
 * database administrator from the Unity container and the company short name from FCompany.
 * ShowConfigWindow then resolves the application info, online help and attachment settings
 * services and builds the AttachmentsConfig control. It hands that control to the shell navigator
 * as a modal dialog and returns the dialog's result.
 */
using System.Windows.Controls;
using Symfonia.Common.Subjects.Company;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.Administration.ViewLayer.Controls.Attachments;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using Symfonia.Common.Defs;
using Unity;

namespace PrilaDex.Administration.ViewLayer.Services
{
    public class AttachmentsConfigUIService : IAttachmentsConfigUIService
    {
        private IUnityContainer container;
        private IShellNavigator shellNavigator;

        public AttachmentsConfigUIService(IUnityContainer container, IShellNavigator shellNavigator)
        {
            this.container = container;
            this.shellNavigator = shellNavigator;
        }

        public bool? OpenConfigWindow()
        {
            IDBAdministrator dbAdmin = this.container.Resolve<IDBAdministrator>();
            ICompany company;
            // GetCompany's result is checked with CResult.Verify before company is read for its
            // short name.
            CResult.Verify(FCompany.GetCompany(out company));
            string companyName = company.ShortName;
            return this.ShowConfigWindow(dbAdmin, companyName);
        }

        /// <summary>
        /// Uruchomienie okna z konfiguracją załączników
        /// <param name="dbAdmin">Upoważnienie do bazy danych</param>
        /// <param name="shortCompanyName">Skrócona nazwa firmy</param>
        /// </summary>
        private bool? ShowConfigWindow(IDBAdministrator dbAdmin, string shortCompanyName)
        {
            IApplicationInfo applicationInfo = container.Resolve<IApplicationInfo>();
            IHelpOnline helpOnline = container.Resolve<IHelpOnline>();
            IAttachmentsConfigSettingsService configSettingsService = container.Resolve<IAttachmentsConfigSettingsService>();
            AttachmentsConfig attachmentsConfig = new AttachmentsConfig(dbAdmin, configSettingsService, helpOnline, shortCompanyName, applicationInfo.ProductName);

            // The nullable dialog result from ShowDialog is passed back unchanged to the caller of
            // OpenConfigWindow.
            return this.shellNavigator.ShowDialog(attachmentsConfig, "Konfiguracja załączników", WindowLayoutType.Normal);
        }
    }
}
