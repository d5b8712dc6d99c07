/*
 * Sets up Entity Framework migrations for TradeDbContext: migrations must be added explicitly,
 * data loss is allowed, and seeding does nothing.
 */
using System.Data.Entity.Migrations;

namespace PrilaDex.Handel.Dal.Migrations
{
    public sealed class Configuration : DbMigrationsConfiguration<TradeDbContext>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;
            AutomaticMigrationDataLossAllowed = true;
        }

        protected override void Seed(TradeDbContext context)
        {
        }      
    }
}
