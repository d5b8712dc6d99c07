/*
 * The data a backup or restore works with: company names and tax number, server and database,
 * status and version, accounts, and the last backup's location and name.
 */
using PrilaDex.Administration.Interfaces;
using System.ComponentModel.DataAnnotations;
using System.Security;

namespace PrilaDex.Administration.Interfaces
{
    public interface IBackupData
    {
        string ShortCompanyName { get; set; }
        string DefaultSaveLocation { get; set; }
        string LastBackupName { get; set; }
        string CompanyName { get; set; }
        string CompanyNIP { get; set; }
        string CompanyFullName { get; set; }
        string DatabaseName { get; set; }
        string ServerName { get; set; }
        CompanyStatus Status { get; set; }
        string DatabaseVersion { get; set; }
        string DbAdminName { get; set; }
        string DbUserName { get; set; }
        string DbAdminPasswordString { get; set; }
        SecureString DbAdminPassword { get; set; }
        SecureString DbUserPassword { get; set; }
        bool CanConvert { get; set; }
        /// <summary>
        /// Fills the connection and backup values in one call, in this order: short name, server,
        /// login, password, database, backup folder, last backup name.
        /// </summary>
        void SetValues(string ShortCompanyName, string dbServer, string dbLogin, string dbPass, string dbName, string backupDirectory, string lastBackupName);
    }
}
