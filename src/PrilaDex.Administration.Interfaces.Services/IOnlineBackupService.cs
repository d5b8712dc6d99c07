namespace PrilaDex.Administration.Interfaces.Services
{
    /// <summary>
    /// Sends database backups to the online backup service (implemented by OnlineBackupService).
    /// </summary>
    public interface IOnlineBackupService
    {
        bool IsServiceConfigured { get; }

        bool UseOnlineBackup { get; }

        void TurnOn();

        void TurnOff();

        bool CheckParameters(string login, string password, out string errorMessage);

        bool PerformBackupOperation(string companyNIP, string databaseName, string fileName, string sourcePath, out string errorMessage);
    }
}
