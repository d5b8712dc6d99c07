namespace PrilaDex.OnlineLicencing.Interfaces.Providers
{
    /// <summary>
    /// The connection strings of the database that holds the licences: the user's and the
    /// administrator's.
    /// </summary>
    public interface IConnectionStringProvider
    {
        string ConnectionString { get; }

        string AdministrationConnectionString { get; }
    }
}
