namespace PrilaDex.Database.Interfaces
{
    /// <summary>
    /// A module that creates its database objects and its predefined data when it is installed in
    /// a company database.
    /// </summary>
    public interface IModuleDatabaseInstaller2
    {
        void InstallDatabase();

        void InstallCurrentPredefinedData();

        void InstallDatabase(ModuleDatabaseInstallParams moduleDatabaseInstallParams);

        void InstallData(ModuleDatabaseInstallParams moduleDatabaseInstallParams);
    }
}
