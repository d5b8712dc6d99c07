namespace PrilaDex.Database.Interfaces
{
    public class ModuleDatabaseInstallParams
    {
    }
}
