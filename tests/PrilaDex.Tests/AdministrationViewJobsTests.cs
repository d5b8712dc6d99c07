/*
 * Resolves the administration services from a headless shell's container and logs on to company
 * databases on this machine, where no SQL Server answers. Each backup, restore and attachments
 * entry point is then checked to stop at its first database step with a known exception, before it
 * opens any window. The shell is built once and shared by every test. Each test that logs on wraps
 * its work in Run, so the static connection strings touched by the log-on are put back afterwards.
 * Two tests need no log-on: the connection editor's test and save rules, and the results dialog's
 * sizing.
 */
using System;
using System.Windows;
using DevExpress.Mvvm.POCO;
using PrilaDex.Administration.ApplicationLayer;
using PrilaDex.Administration.ApplicationLayer.ViewModels;
using PrilaDex.Administration.BusinessLayer.Models;
using PrilaDex.Administration.Interfaces.Services;
using PrilaDex.Administration.ViewLayer.Services;
using PrilaDex.BackupOnline.Service;
using PrilaDex.Navigation.Interfaces;
using PrilaDex.Shell;
using Prism.Ioc;
using Prism.Unity;
using Symfonia.Common.DAL;
using Symfonia.Common.Defs;
using Unity;
using Xunit;

namespace PrilaDex.Tests
{
    /// <summary>
    /// Part 010's jobs below its views, as the shell (start/Shell) joins them: the backup, restore and
    /// attachments dialogs' services stop at the company database (no SQL Server here) before any window.
    /// </summary>
    public class AdministrationViewJobsTests
    {
        /// <summary>
        /// Built on first use and shared by all the class's tests, so the shell runs once; Lazy's
        /// default thread-safe mode builds it only once even if two tests reach it together.
        /// </summary>
        static readonly Lazy<IUnityContainer> Shell = new Lazy<IUnityContainer>(() =>
        {
            var shell = new HeadlessShell();
            shell.Run();
            return shell.Container.GetContainer();
        });

        /// <summary>
        /// The message of the plain Exception each backup entry point throws when its check of the
        /// database's service provider cannot reach the server.
        /// </summary>
        const string CloudCheckFailed = "Nie można sprawdzić dostawcy usług bazy danych.";

        /// <summary>The log-on's parameters (LaunchFlow sets them) for a company database on this machine, where no SQL Server runs.</summary>
        static void LogOnTo(string database, bool integratedAdministrator)
        {
            var parameters = new DALPluginParameterHolderList();
            parameters.HoldOnStringValue("SQLServer", "localhost");
            parameters.HoldOnStringValue("Database", database);
            // With the integrated administrator set, the administrator resolved afterwards reports
            // an empty login, as the second log-on in the backup test checks.
            parameters.HoldOnBoolValue("SAIntegrated", integratedAdministrator);
            parameters.HoldOnStringValue("SAUser", "sa");
            parameters.HoldOnStringValue("SAPwd", "haslo");
            parameters.HoldOnStringValue("UserName", "handel");
            parameters.HoldOnStringValue("Password", "haslo");
            CResult.Verify(DALFInitialization.InitializeMainDALPlugins(parameters));
        }

        /// <summary>SQL Server's own error (none runs here).</summary>
        static void AtTheServer(Exception x) => Assert.IsType<System.Data.SqlClient.SqlException>(x.GetBaseException());

        /// <summary>
        /// Keeps the two static connection strings and restores them in finally, even when the job
        /// throws, so a company logged on by one test does not carry over to the next test reading
        /// the same static state.
        /// </summary>
        static void Run(Action job)
        {
            string connection = DALFInitialization.ConnectionString, sa = DALFInitialization.SAConnectionString;
            try { job(); }
            finally
            {
                DALFInitialization.ConnectionString = connection;
                DALFInitialization.SAConnectionString = sa;
            }
        }

        [Fact]
        public void Backup_EveryWayInAsksTheCompanyServerWhetherItIsInTheCloudFirst()
        {
            Run(() =>
            {
                var c = Shell.Value;
                // The concrete type is asserted so the checks below exercise this implementation,
                // not some other registration.
                var backup = Assert.IsType<CompanyBackupUIService>(c.Resolve<ICompanyBackupUIService>());

                // The company of the log-on, with its administrator; an integrated one has no login.
                LogOnTo("PrilaDexFirmaA", false);
                // Resolved after the log-on, so it carries the parameters just set; resolving
                // again after the second log-on gives the second company's values.
                var administrator = c.Resolve<IDBAdministrator>();
                Assert.Equal(new[] { "localhost", "PrilaDexFirmaA", "sa", "haslo" },
                    new[] { administrator.ServerName, administrator.DBName, administrator.Login, administrator.Password });
                // The no-argument overload already reaches the cloud check; the exact message
                // shows it failed there and not in some later window step.
                Assert.Equal(CloudCheckFailed, Assert.Throws<Exception>(() => backup.OpenBackupWindow()).Message);

                LogOnTo("PrilaDexFirmaB", true);
                administrator = c.Resolve<IDBAdministrator>();
                Assert.Equal(new[] { "PrilaDexFirmaB", "" }, new[] { administrator.DBName, administrator.Login });
                Assert.Equal(CloudCheckFailed, Assert.Throws<Exception>(() =>
                    backup.OpenBackupWindow("FIRMA B", "localhost", "sa", "haslo", "PrilaDexFirmaB", "ADMIN", "/tmp", null)).Message);
                Assert.Equal(CloudCheckFailed, Assert.Throws<Exception>(() => backup.OpenBackupSettingsWindow()).Message);
                Assert.Equal(CloudCheckFailed, Assert.Throws<Exception>(() => backup.OpenOnlineBackupSettingsWindow()).Message);
                // The bridge for the company program starts a backup through the same cloud check.
                Assert.Equal(CloudCheckFailed, Assert.Throws<Exception>(() => c.Resolve<ICompanyBackupUIForCMN>().StartBackupProcess()).Message);
            });
        }

        [Fact]
        public void RestoreFromTheCompanyProgram_ReadsTheBackupSettingsOfTheCompanyDatabaseBeforeItClosesTheCompany()
        {
            Run(() =>
            {
                var c = Shell.Value;
                LogOnTo("PrilaDexFirmaA", false);
                var bridge = Assert.IsType<CompanyBackupUIForCMN>(c.Resolve<ICompanyBackupUIForCMN>());
                // The innermost exception being SQL Server's shows the restore got as far as
                // reading the company database's backup settings.
                AtTheServer(Assert.Throws<BadResultException>(() => bridge.StartRestoreProcess()));

                // 004's online backup asks the bridge for its settings dialog.
                var online = Assert.IsType<OnlineBackupService>(c.Resolve<IOnlineBackupService>());
                // Reads the private _ui field by reflection to show the online backup service was
                // given this bridge as its UI.
                Assert.IsType<CompanyBackupUIForCMN>(typeof(OnlineBackupService)
                    .GetField("_ui", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(online));
            });
        }

        [Fact]
        public void AttachmentsFromTheCompanyProgram_ReadTheOpenCompanyAndKeepTheirSettingsInItsDatabase()
        {
            Run(() =>
            {
                var c = Shell.Value;
                LogOnTo("PrilaDexFirmaA", false);
                // Showing the attachments configuration first reads the open company, so it fails
                // at the server before any dialog.
                AtTheServer(Assert.Throws<BadResultException>(() => c.Resolve<IAttachmentsConfigUIServiceCMN>().AttachmentsConfigShow()));

                var settings = Assert.IsType<AttachmentsConfigSettingsService>(c.Resolve<IAttachmentsConfigSettingsService>());
                // Both the read of the attachments location and the write of the key go to the
                // company database and fail there.
                AtTheServer(Assert.Throws<BadResultException>(() => settings.GetAttachmentsUri()));
                AtTheServer(Assert.Throws<BadResultException>(() => settings.SetAttachmentsSymmetricKey(new byte[64])));
            });
        }

        [Fact]
        public void EditConnection_TestsAndJoinsOnlyACompleteConnectionAndKeepsTheCompanyWhenTheJoinFails()
        {
            // No Run wrapper here: this test does not log on, and the view model works only on
            // this CompanyInfo.
            var company = new CompanyInfo { CompanyName = "Firma A", ServerName = "localhost", DatabaseName = "PrilaDexFirmaA", DbAdminName = "sa", DbUserName = "handel" };
            var edit = ViewModelSource.Create(() => new ConfigurationEditViewModel(Shell.Value, company));
            Assert.True(edit.CanTest());
            Assert.True(edit.CanSave());

            // Nothing listens on localhost, so the test connection fails and its message is kept
            // on the view model.
            edit.Test();
            Assert.Equal("Nie udało się połączyć z bazą danych.", edit.Message);

            edit.DatabaseName = "PrilaDexFirmaB";
            // The failed join leaves DialogResult null, so the dialog stays open, and the edited
            // database name is not copied into the CompanyInfo.
            edit.Save();
            Assert.NotNull(edit.Message);
            Assert.Null(edit.DialogResult);
            Assert.Equal("PrilaDexFirmaA", company.DatabaseName);

            // A connection without its user or administrator is neither tested nor joined.
            edit.DbUserName = " ";
            // A user name of only a space counts as missing for testing.
            Assert.False(edit.CanTest());
            edit.DbUserName = "handel";
            edit.DbAdminName = "";
            // An empty administrator name still allows a test but blocks saving, which also needs
            // the administrator.
            Assert.True(edit.CanTest());
            Assert.False(edit.CanSave());
        }

        [Fact]
        public void ResultsDialog_SizesItselfOnlyWithDetailsOrCompanies()
        {
            var bare = ViewModelSource.Create(() => new DialogForResultsViewModel("info.png", "Odłączono firmę."));
            // With only an icon and a message, width and height stay 0; with a details text they
            // become 500 by 400.
            Assert.Equal((0, 0), (bare.Width, bare.Height));
            var details = ViewModelSource.Create(() => new DialogForResultsViewModel("error.png", "Nie odłączono firm.", null, "Firma A\nFirma B"));
            Assert.Equal((500, 400), (details.Width, details.Height));
            // Closing sets DialogResult to true.
            details.Close();
            Assert.True(details.DialogResult);
        }
    }
}
