using System.Data.Common;
using System.Data.Entity;
using System.Data.SqlClient;

namespace PrilaDex.Common.SQL.DAL
{
    /// <summary>
    /// The base of the program's Entity Framework contexts: without a connection string or a
    /// connection of its own a context opens the company database with the connection string that
    /// ConnectionStringSupplier holds.
    /// </summary>
    public abstract class BaseDbContext : DbContext
    {
        protected BaseDbContext(string nameOrConnectionString)
            : base(nameOrConnectionString ?? ConnectionStringSupplier.ConnectionString)
        {
        }

        /// <summary>
        /// Uses the connection given (disposed with the context when contextOwnsConnection), or a new
        /// connection to the company database, owned by the context.
        /// </summary>
        protected BaseDbContext(bool startInitialization, bool? contextOwnsConnection, DbConnection connection)
            : base(connection ?? new SqlConnection(ConnectionStringSupplier.ConnectionString), connection == null || (contextOwnsConnection ?? false))
        {
            StartInitialization = startInitialization;
        }

        /// <summary>Whether the context was asked to initialize its model when it was created.</summary>
        protected bool StartInitialization { get; }
    }
}
