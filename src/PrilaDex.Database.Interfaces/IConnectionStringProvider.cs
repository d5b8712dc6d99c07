namespace PrilaDex.Database.Interfaces
{
    /// <summary>
    /// The connection strings of the open company database: the user's and the administrator's.
    /// </summary>
    public interface IConnectionStringProvider
    {
        string ConnectionString { get; }

        string AdministrationConnectionString { get; }
    }
}
