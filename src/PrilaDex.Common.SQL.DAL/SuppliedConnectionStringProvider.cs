using PrilaDex.Database.Interfaces;

namespace PrilaDex.Common.SQL.DAL
{
    /// <summary>
    /// The connection strings of the opened company database as the start supplies them
    /// (ConnectionStringSupplier): the user's and the administrator's.
    /// </summary>
    public class SuppliedConnectionStringProvider : IConnectionStringProvider
    {
        public string ConnectionString => ConnectionStringSupplier.ConnectionString;

        public string AdministrationConnectionString => ConnectionStringSupplier.SAConnectionString;
    }
}
