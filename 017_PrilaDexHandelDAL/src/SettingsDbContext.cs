/*
 * Entity Framework context mapping user settings, with database initialization off. It can use the
 * base class's own connection or a caller-supplied one.
 */
using System.Data.Entity;
using System.Data.Common;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.Dal.Mappings;

namespace PrilaDex.Handel.Dal
{
    public class SettingsDbContext : BaseDbContext
    {
        static SettingsDbContext()
        {
            System.Data.Entity.Database.SetInitializer(new NullDatabaseInitializer<SettingsDbContext>());
        }

        public SettingsDbContext()
            : base(null)
        {

        }

        /// <summary>
        /// Uses the caller's connection; contextOwnsConnection is passed through to the base class
        /// with true.
        /// </summary>
        public SettingsDbContext(DbConnection connection, bool contextOwnsConnection)
                : base(true, contextOwnsConnection, connection)
        {

        }


        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Configurations.Add(new UserSettingMap());
        }
    }
}
