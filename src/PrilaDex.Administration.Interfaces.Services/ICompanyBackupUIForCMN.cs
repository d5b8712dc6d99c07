namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// The backup and restore dialogs of the opened company, as the company module starts them.
    /// </summary>
    public interface ICompanyBackupUIForCMN
    {
        void StartBackupProcess();

        void StartRestoreProcess();

        void ShowSettings();

        void ShowOnlineSettings();
    }
}
