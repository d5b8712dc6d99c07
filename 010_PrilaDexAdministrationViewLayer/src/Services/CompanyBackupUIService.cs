/*
 * Opens the backup, restore and backup-settings dialogs through the shell navigator. When the
 * database runs on an external cloud server, the backup and settings paths show a notice dialog
 * instead. All backup overloads funnel into ShowBackupWindow, using either a SimpleDBAdmin built
 * from explicit credentials or the container's IDBAdministrator with the current company and user.
 * Restore dialogs take either explicit arguments or the values in BackUpDataSet, which must hold
 * them before the parameterless OpenRestoreWindow runs. The external-server check queries the data
 * layer for Azure and then AWS, and throws if a query reports an error.
 */
using System;
using System.Data;
using System.Windows.Controls;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Symfonia.Common.Subjects.Company;
using Symfonia.Common.Users;
using PrilaDex.Administration.Interfaces;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.Administration.ViewLayer.Controls.DatabaseBackup;
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.Administration.ApplicationLayer;
using Unity;

namespace PrilaDex.Administration.ViewLayer.Services
{
    public class CompanyBackupUIService : ICompanyBackupUIService
    {
        private IUnityContainer _container;
        private IShellNavigator _shellNavigator;
        /// <summary>
        /// These are the titles for the cloud notice on the backup and restore paths. The restore
        /// title also heads the restore window itself.
        /// </summary>
        private const string _cloudBackupTitle = "Tworzenie kopii bezpieczeństwa";
        private const string _cloudRestoreBackupTitle = "Odtwarzanie kopii bezpieczeństwa";

        /// <summary>
        /// Holds the server, credentials, company name, save location and last backup name read by
        /// the parameterless OpenRestoreWindow. It starts as a new BackupData.
        /// </summary>
        public IBackupData BackUpDataSet { get; set; }

        public CompanyBackupUIService(IUnityContainer container, IShellNavigator shellNavigator)
        {
            _container = container;
            _shellNavigator = shellNavigator;
            BackUpDataSet = new BackupData();
        }

        /// <summary>
        /// Uses null for both success callbacks and allows online backup, by chaining through the
        /// overloads below to the full one.
        /// </summary>
        public bool? OpenBackupWindow(string shortCompanyName, string dbServer, string dbLogin, string dbPass, string dbName, string currentUser, string backupDirectory)
        {
            return OpenBackupWindow(shortCompanyName, dbServer, dbLogin, dbPass, dbName, currentUser, backupDirectory, null);
        }

        public bool? OpenBackupWindow(string shortCompanyName, string dbServer, string dbLogin, string dbPass, string dbName, string currentUser, string backupDirectory, Action runOnBackupSucceded)
        {
            return OpenBackupWindow(shortCompanyName, dbServer, dbLogin, dbPass, dbName, currentUser, backupDirectory, runOnBackupSucceded, true, null);
        }

        /// <summary>
        /// Same as the previous overload, but it also forwards a callback for a successful online
        /// backup.
        /// </summary>
        public bool? OpenBackupWindow(string shortCompanyName, string dbServer, string dbLogin, string dbPass, string dbName, string currentUser, string backupDirectory, Action runOnBackupSucceded, Action runOnBackupOnlineSucceded)
        {
            return OpenBackupWindow(shortCompanyName, dbServer, dbLogin, dbPass, dbName, currentUser, backupDirectory, runOnBackupSucceded, true, runOnBackupOnlineSucceded);
        }

        /// <summary>
        /// Builds the administrator from the explicit connection values instead of resolving
        /// IDBAdministrator. When online backup is allowed, the NIP comes from the current company
        /// in FCompany, so a company must be available. When it is not allowed, both the online
        /// provider and the NIP stay null.
        /// </summary>
        public bool? OpenBackupWindow(string shortCompanyName, 
                                      string dbServer, 
                                      string dbLogin, 
                                      string dbPass, 
                                      string dbName, 
                                      string currentUser, 
                                      string backupDirectory, 
                                      Action runOnBackupSucceded, 
                                      bool allowOnlineBackup, 
                                      Action runOnBackupOnlineSucceded)
        {
            // The external check runs here and again in ShowBackupWindow. Each check issues at
            // most two data-layer commands.
            if (IsDbServerExternal())
            {
                return GetCloudBackupMessageWindow(_cloudBackupTitle);
            }

            IDBAdministrator dbAdmin = new SimpleDBAdmin()
            {
                DBName = dbName,
                ServerName = dbServer,
                Login = dbLogin,
                Password = dbPass
            };

            IOnlineBackupService onlineProvider = null;
            string companyNIP = null;

            if (allowOnlineBackup)
            {
                onlineProvider = _container.Resolve<IOnlineBackupService>();
                ICompany company;
                CResult.Verify(FCompany.GetCompany(out company));
                companyNIP = company.NIP;
            }

            return ShowBackupWindow(dbAdmin, onlineProvider, shortCompanyName, companyNIP, currentUser, backupDirectory, runOnBackupSucceded, runOnBackupOnlineSucceded);
        }

        /// <summary>
        /// Allows online backup, passes no callback, and lets the directory come from the saved
        /// settings.
        /// </summary>
        public bool? OpenBackupWindow()
        {
            return OpenBackupWindow(null, null);
        }
        public bool? OpenBackupWindow(string backupDirectory, Action runOnBackupSucceded)
        {
            return this.OpenBackupWindow(backupDirectory, runOnBackupSucceded, true);
        }

        public bool? OpenBackupWindow(string backupDirectory, Action runOnBackupSucceded, bool allowOnlineBackup)
        {
            IDBAdministrator dbAdmin = _container.Resolve<IDBAdministrator>();

            if (IsDbServerExternal())
            {
                return GetCloudBackupMessageWindow(_cloudBackupTitle);
            }

            IOnlineBackupService onlineProvider = null;

            if (allowOnlineBackup)
            {
                onlineProvider = _container.Resolve<IOnlineBackupService>();

                // With no directory given, the saved network location is used. If none is saved,
                // the settings dialog opens first, and the location read afterwards is used
                // whatever the dialog returned. When online backup is not allowed, backupDirectory
                // stays as passed in.
                if (string.IsNullOrWhiteSpace(backupDirectory))
                {
                    IBackupSettingsService backupSettingsService = _container.Resolve<IBackupSettingsService>();
                    {
                        if (String.IsNullOrWhiteSpace(backupSettingsService.GetBackupNetworkLocation()))
                        {
                            OpenBackupSettingsWindow();
                        }
                        backupDirectory = backupSettingsService.GetBackupNetworkLocation();
                    }
                }
            }

            ICompany company;
            CResult.Verify(FCompany.GetCompany(out company));
            IIdentifier userId;
            string userLogin;
            // Only the current user's login is passed on to the window.
            CResult.Verify(FLoginService.GetCurrentUserNameAndId(out userId, out userLogin));
            return ShowBackupWindow(dbAdmin, onlineProvider, company.ShortName, company.NIP, userLogin, backupDirectory, runOnBackupSucceded, null);
        }

        /// <summary>
        /// Creates the BackupNavigation wizard with the resolved application info, help and backup
        /// settings, and shows it modally in the extended layout. online and companyNIP are null
        /// when online backup was not allowed.
        /// </summary>
        private bool? ShowBackupWindow(IDBAdministrator adm, IOnlineBackupService online, string companyShortName, string companyNIP, string userLogin, string backupDirectory, Action runOnBackupSucceded, Action runOnBackupOnlineSucceded)
        {
            if (IsDbServerExternal())
            {
                return GetCloudBackupMessageWindow(_cloudBackupTitle);
            }

            IApplicationInfo applicationInfo = _container.Resolve<IApplicationInfo>();
            IHelpOnline helpOnline = _container.Resolve<IHelpOnline>();
            IBackupSettingsService backupSettings = _container.Resolve<IBackupSettingsService>();
            BackupNavigation backupNavigation = new BackupNavigation(adm, online, helpOnline, backupSettings, companyShortName, companyNIP, userLogin, backupDirectory, applicationInfo.ProductName, runOnBackupSucceded, runOnBackupOnlineSucceded);
            return _shellNavigator.ShowDialog(backupNavigation, "Kopia bezpieczeństwa", WindowLayoutType.Extended);
        }

        /// <summary>
        /// Takes credentials and names from BackUpDataSet and passes the NIP as null. Neither
        /// restore path checks for an external server; CompanyBackupUIForCMN performs that check
        /// before it calls here.
        /// </summary>
        public bool? OpenRestoreWindow()
        {
            IDBAdministrator dbAdmin = new SimpleDBAdmin()
            {
                ServerName = BackUpDataSet.ServerName,
                DBName = BackUpDataSet.DatabaseName,
                Login = BackUpDataSet.DbAdminName,
                Password = BackUpDataSet.DbAdminPasswordString
            };

            return ShowRestoreWindow(dbAdmin, BackUpDataSet.ShortCompanyName, null, BackUpDataSet.DefaultSaveLocation, BackUpDataSet.LastBackupName);
        }

        public bool? OpenRestoreWindow(IDBAdministrator dbAdmin, string shortCompanyName, string companyNIP, string lastSaveLocation, string lastBackupName)
        {
            return ShowRestoreWindow(dbAdmin, shortCompanyName, companyNIP, lastSaveLocation, lastBackupName);
        }

        private bool? ShowRestoreWindow(IDBAdministrator dbAdmin, string shortCompanyName, string companyNIP, string backupDirectory, string backupName)
        {
            IApplicationInfo applicationInfo = _container.Resolve<IApplicationInfo>();
            IHelpOnline helpOnline = _container.Resolve<IHelpOnline>();
            IDBAdmin dbAdminForRestore = _container.Resolve<IDBAdmin>();
            // dbAdmin supplies the connection values, while dbAdminForRestore is resolved
            // separately from the container. The third constructor argument is null.
            RestoreDatabase restoreDatabase = new RestoreDatabase(dbAdmin, dbAdminForRestore, null, helpOnline, shortCompanyName, companyNIP, backupDirectory, backupName, applicationInfo.ProductName);
            return _shellNavigator.ShowDialog(restoreDatabase, _cloudRestoreBackupTitle, WindowLayoutType.Restore);
        }

        /// <summary>
        /// On an external server both settings dialogs are replaced by the cloud notice with the
        /// backup title.
        /// </summary>
        public bool? OpenBackupSettingsWindow()
        {
            if (IsDbServerExternal())
            {
                return GetCloudBackupMessageWindow(_cloudBackupTitle);
            }

            BackupSettings backupSettings = _container.Resolve<BackupSettings>();
            return _shellNavigator.ShowDialog(backupSettings, "Ustawienia kopii bezpieczeństwa", WindowLayoutType.Normal);

        }

        public bool? OpenOnlineBackupSettingsWindow()
        {
            if (IsDbServerExternal())
            {
                return GetCloudBackupMessageWindow(_cloudBackupTitle);
            }

            BackupOnlineConfig backupOnlineConfig = _container.Resolve<BackupOnlineConfig>();
            return _shellNavigator.ShowDialog(backupOnlineConfig, "Ustawienia kopii bezpieczeństwa w Symfonia Między Firmami", WindowLayoutType.Normal);
        }

        /// <summary>
        /// Shows the same cloud notice, but under the restore title.
        /// </summary>
        public bool? GetCloudBackupMessageWindowRestore()
        {
            return GetCloudBackupMessageWindow(_cloudRestoreBackupTitle);
        }

        private bool? GetCloudBackupMessageWindow(string title)
        {
            BackupCloudMessage backupCloudMessage = new BackupCloudMessage();
            return _shellNavigator.ShowDialog(backupCloudMessage, title, WindowLayoutType.Normal);
        }


        /// <summary>
        /// Azure is queried first, and AWS only when Azure returns false; either true result counts
        /// as external. A failed query throws instead of returning false.
        /// </summary>
        public bool IsDbServerExternal()
        {
            bool isAzure = IsAzure();
            if (isAzure)
            {
                return isAzure;
            }

            bool isAWS = IsAws();
            if (isAWS)
            {
                return isAWS;
            }

            return false;
        }

        /// <summary>
        /// Sprawdza czy używamy Azure PAAS
        /// </summary>
        /// <returns>True jeśli to Azure , false jeśli baza lokalna</returns>
        private bool IsAzure()
        {
            // The request uses this command name with an empty DataTable. The answer is read from
            // the result dictionary under CloudCommands.IsAzure and cast to bool, so a missing key
            // or a value of another type throws.
            IDALResult cDalresult = DALFExec.ExecuteCmd(new CDALRequest("SCTReservedCommandIsAzure", new DataTable("SCTReservedAnyEntity")));
            if (cDalresult.Error)
            {
                throw new Exception("Nie można sprawdzić dostawcy usług bazy danych.");
            }
            return (Boolean)((System.Collections.Generic.Dictionary<string, Object>)cDalresult.ResultData)["CloudCommands.IsAzure"];
        }

        /// <summary>
        /// Sprawdza czy używamy Amazon AWS PAAS
        /// </summary>
        /// <returns>True jeśli to Amazon, false jeśli baza lokalna</returns>
        private bool IsAws()
        {
            // Same shape as IsAzure, except that here the command name and the result key are the
            // same string.
            IDALResult cDalresult = DALFExec.ExecuteCmd(new CDALRequest("CloudCommands.IsAws", new DataTable("SCTReservedAnyEntity")));
            if (cDalresult.Error)
            {
                throw new Exception("Nie można sprawdzić dostawcy usług bazy danych.");
            }
            return (Boolean)((System.Collections.Generic.Dictionary<string, Object>)cDalresult.ResultData)["CloudCommands.IsAws"];
        }
    }

    /// <summary>
    /// Plain holder for the connection values handed to the backup and restore windows as an
    /// IDBAdministrator.
    /// </summary>
    class SimpleDBAdmin : IDBAdministrator
    {
        public string ServerName { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string DBName { get; set; }
    }

}
