/*
 * Exposes backup, restore and backup-settings actions through ICompanyBackupUIForCMN and
 * IOnlineBackupUIProvider. Each action resolves an ICompanyBackupUIService from the container on
 * every call and delegates to it. Restore first collects the saved network location, the last
 * backup name, and the company short name and NIP. It then shows the cloud notice when the
 * database server is external, or else closes the company and opens the restore window.
 * GetOnlineSettings runs the online settings dialog on the application dispatcher.
 */
using Symfonia.Modules.Company;
using PrilaDex.Administration.Interfaces.Services;
using Unity;
using System.Windows;
using PrilaDex.App.Interfaces;
using PrilaDex.Administration.Interfaces;
using Symfonia.Common.Subjects.Company;
using Symfonia.Common.Defs;

namespace PrilaDex.Administration.ViewLayer.Services
{
    public class CompanyBackupUIForCMN : ICompanyBackupUIForCMN, IOnlineBackupUIProvider
    {
        private IUnityContainer container;
        private IShellNavigator shellNavigator;

        public CompanyBackupUIForCMN(IUnityContainer container, IShellNavigator shellNavigator)
        {
            this.container = container;
            this.shellNavigator = shellNavigator;
        }

        public void StartBackupProcess()
        {
            ICompanyBackupUIService backupService = container.Resolve<ICompanyBackupUIService>();
            backupService.OpenBackupWindow();

        }

        public void StartRestoreProcess()
        {
            IDBAdministrator dbAdmin = container.Resolve<IDBAdministrator>();
            IBackupSettingsService backupSettingsService = container.Resolve<IBackupSettingsService>();

            string lastSaveLocation = backupSettingsService.GetBackupNetworkLocation();
            string lastBackupName = backupSettingsService.GetLastBackupName();

            ICompany company;
            CResult.Verify(FCompany.GetCompany(out company));
            string shortName = company.ShortName;
            string nip = company.NIP;

            ICompanyBackupUIService backupService = container.Resolve<ICompanyBackupUIService>();
            // For an external server only the restore-titled cloud notice is shown, and the
            // company stays open.
            if (backupService.IsDbServerExternal())
            {
                backupService.GetCloudBackupMessageWindowRestore();
                return;
            }

            // The company is closed before the restore dialog opens, which is why its short name
            // and NIP are read above, beforehand.
            CResult.Verify(FCompany.CloseCompany());

            backupService.OpenRestoreWindow(dbAdmin, shortName, nip, lastSaveLocation, lastBackupName);
        }

        public void ShowSettings()
        {
            ICompanyBackupUIService backupService = container.Resolve<ICompanyBackupUIService>();
            backupService.OpenBackupSettingsWindow();
        }

        public void ShowOnlineSettings()
        {
            ICompanyBackupUIService backupService = container.Resolve<ICompanyBackupUIService>();
            backupService.OpenOnlineBackupSettingsWindow();
        }


        /// <summary>
        /// Dispatcher.Invoke runs the dialog on the UI thread and blocks the caller until the
        /// dialog closes. A background thread can therefore call this and still receive the
        /// dialog's result.
        /// </summary>
        public bool? GetOnlineSettings()
        {
            return Application.Current.Dispatcher.Invoke<bool?>(
                            () =>
                            {
                                ICompanyBackupUIService backupService = container.Resolve<ICompanyBackupUIService>();
                                return backupService.OpenOnlineBackupSettingsWindow();
                            }
                        );
        }
    }
}
