using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Entity
{
    /// <summary>
    /// The raw SQL access of an Entity Framework context behind an interface (so that it can be
    /// replaced).
    /// </summary>
    public interface IDatabaseWrapper
    {
        DbConnection Connection { get; }

        DbRawSqlQuery<TElement> SqlQuery<TElement>(string sql, params object[] parameters);

        int ExecuteSqlCommand(string sql, params object[] parameters);
    }
}
