using System.Data.Common;
using System.Data.Entity;
using System.Data.SqlClient;

namespace PrilaDex.Common.SQL.DAL
{
    /// <summary>
    /// The base of the program's Entity Framework contexts, and a context of its own for raw SQL:
    /// without a connection string or a connection of its own a context opens the company database
    /// with the connection string that ConnectionStringSupplier holds.
    /// </summary>
    public class BaseDbContext : DbContext
    {
        static BaseDbContext()
        {
            // The database is the company's; Entity Framework never creates or checks it.
            System.Data.Entity.Database.SetInitializer<BaseDbContext>(null);
        }

        public BaseDbContext()
            : this((string)null)
        {
        }

        public BaseDbContext(string nameOrConnectionString)
            : base(nameOrConnectionString ?? ConnectionStringSupplier.ConnectionString)
        {
        }

        public BaseDbContext(bool startInitialization, DbConnection connection)
            : this(startInitialization, null, connection)
        {
        }

        /// <summary>
        /// Uses the connection given (disposed with the context when contextOwnsConnection), or a new
        /// connection to the company database, owned by the context.
        /// </summary>
        public BaseDbContext(bool startInitialization, bool? contextOwnsConnection, DbConnection connection)
            : base(connection ?? new SqlConnection(ConnectionStringSupplier.ConnectionString), connection == null || (contextOwnsConnection ?? false))
        {
            StartInitialization = startInitialization;
        }

        /// <summary>Whether the context was asked to initialize its model when it was created.</summary>
        protected bool StartInitialization { get; }
    }
}
