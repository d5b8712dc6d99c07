/*
 * Entity Framework context configured with the card-index visibility mapping, with automatic
 * database creation and schema checks turned off.
 */
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Handel.Dal.Mappings;
using PrilaDex.Handel.Dal.Repositories;
using System.Data.Entity;

namespace PrilaDex.Handel.Dal
{
    public class CardIndexVisibilityDbContext : BaseDbContext
    {
        static CardIndexVisibilityDbContext()
        {
            // With a null initializer, Entity Framework never creates or validates the database
            // for this context, so the mapped table must already exist.
            System.Data.Entity.Database.SetInitializer(new NullDatabaseInitializer<CardIndexVisibilityDbContext>());
        }

        public CardIndexVisibilityDbContext() : base(null)
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Configurations.Add(new CardIndexVisibilityMap());
        }
    }
}
