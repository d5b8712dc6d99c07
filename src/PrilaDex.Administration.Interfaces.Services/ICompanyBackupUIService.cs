namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// Opens the windows of the company database backup, restore and their settings.
    /// </summary>
    public interface ICompanyBackupUIService
    {
        bool? OpenBackupWindow();

        bool? OpenRestoreWindow(IDBAdministrator dbAdmin, string shortCompanyName, string companyNIP, string lastSaveLocation, string lastBackupName);

        bool? OpenBackupSettingsWindow();

        bool? OpenOnlineBackupSettingsWindow();

        /// <summary>Shows that a database on a cloud server is not backed up here.</summary>
        bool? GetCloudBackupMessageWindowRestore();

        /// <summary>True when the database server is a cloud one (Azure, AWS).</summary>
        bool IsDbServerExternal();
    }
}
