/*
 * Carries the settings for one company database backup and its connection details. These are the
 * short and full company names, server and database, admin and user logins, the save folder and
 * the last backup name. SetValues fills the backup-related subset in one call.
 */
using PrilaDex.Administration.Interfaces;
using System.ComponentModel.DataAnnotations;
using System.Security;

namespace PrilaDex.Administration.ApplicationLayer
{
    public class BackupData : IBackupData
    {
        public string ShortCompanyName { get; set; }
        public string DefaultSaveLocation { get; set; }
        public string LastBackupName { get; set; }

        public string CompanyName { get; set; }
        public string CompanyNIP { get; set; }
        public string CompanyFullName { get; set; }

        public string DatabaseName { get; set; }
        public string ServerName { get; set; }
        public CompanyStatus Status { get; set; }
        public string DatabaseVersion { get; set; }
        public string DbAdminName { get; set; }
        public string DbUserName { get; set; }
        public string DbAdminPasswordString { get; set; }
        public SecureString DbAdminPassword { get; set; }
        public SecureString DbUserPassword { get; set; }
        public bool CanConvert { get; set; }

        /// <summary>
        /// Copies arguments to properties by position. The admin password goes only into
        /// DbAdminPasswordString, so the SecureString passwords, user name, company names, status,
        /// version and CanConvert keep their earlier values.
        /// </summary>
        public void SetValues(string ShortCompanyName, string dbServer, string dbLogin, string dbPass, string dbName, string backupDirectory, string lastBackupName)
        {
            this.ShortCompanyName = ShortCompanyName;
            ServerName = dbServer;
            DbAdminName = dbLogin;
            DbAdminPasswordString = dbPass;
            DatabaseName = dbName;
            DefaultSaveLocation = backupDirectory;
            LastBackupName = lastBackupName;            
        }               
    }
}
