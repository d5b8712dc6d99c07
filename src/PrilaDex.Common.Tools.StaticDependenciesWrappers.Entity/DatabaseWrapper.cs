using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Entity;
using PrilaDex.Common.Metadata.API.Interfaces;

namespace PrilaDex.Common.Tools.StaticDependenciesWrappers.Entity
{
    /// <summary>
    /// Passes the raw SQL access on to the Entity Framework database of a context; also the database access
    /// handed to customization scripts (IDatabaseService).
    /// </summary>
    public class DatabaseWrapper : IDatabaseWrapper, IDatabaseService
    {
        private readonly System.Data.Entity.Database database;

        public DatabaseWrapper(System.Data.Entity.Database database)
        {
            this.database = database ?? throw new ArgumentNullException(nameof(database));
        }

        public DbConnection Connection => database.Connection;

        public DbRawSqlQuery<TElement> SqlQuery<TElement>(string sql, params object[] parameters) => database.SqlQuery<TElement>(sql, parameters);

        public int ExecuteSqlCommand(string sql, params object[] parameters) => database.ExecuteSqlCommand(sql, parameters);
    }
}
