using System.Data.Common;

namespace PrilaDex.Common.SQL.DAL
{
    /// <summary>
    /// An Entity Framework context that works on the company database as the logged-on user.
    /// </summary>
    public abstract class UserDbContext : BaseDbContext
    {
        protected UserDbContext(bool startInitialization)
            : base(startInitialization, null, null)
        {
        }

        protected UserDbContext(bool startInitialization, bool? contextOwnsConnection, DbConnection connection)
            : base(startInitialization, contextOwnsConnection, connection)
        {
        }

        protected UserDbContext(DbConnection connection, bool? contextOwnsConnection)
            : base(false, contextOwnsConnection, connection)
        {
        }
    }
}
