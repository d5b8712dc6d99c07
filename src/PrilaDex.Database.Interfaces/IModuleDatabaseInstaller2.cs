namespace PrilaDex.Database.Interfaces
{
    /// <summary>
    /// A module that creates its database objects and its predefined data in a company database,
    /// with or without the parameters of the installation.
    /// </summary>
    public interface IModuleDatabaseInstaller2
    {
        void InstallDatabase();

        void InstallCurrentPredefinedData();

        void InstallDatabase(ModuleDatabaseInstallParams moduleDatabaseInstallParams);

        void InstallData(ModuleDatabaseInstallParams moduleDatabaseInstallParams);
    }
}
