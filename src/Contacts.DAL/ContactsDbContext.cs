using System.Data.Entity;
using Contacts.BusinessLayer.Model;
using InteractivePreGeneratedViews;
using PrilaDex.Common.SQL.DAL;

namespace Contacts.DAL
{
    /// <summary>
    /// The Contact Manager's Entity Framework context over its tables in the CM schema of the company database.
    /// </summary>
    public class ContactsDbContext : UserDbContext
    {
        private static readonly object viewsCacheLock = new object();
        private static bool viewsCacheInitializationStarted;

        /// <summary>
        /// The file of the mapping views cache; set by ContactManagerBaseModule once an instance is entered.
        /// Read by the first context built after it is set.
        /// </summary>
        public static string ViewsCacheFilePath;

        public ContactsDbContext()
            : base(startInitialization: true)
        {
            if (ViewsCacheFilePath == null || viewsCacheInitializationStarted)
                return;

            lock (viewsCacheLock)
            {
                if (viewsCacheInitializationStarted)
                    return;

                viewsCacheInitializationStarted = true;
                InteractiveViews.SetViewCacheFactory(this, new FileViewCacheFactory(ViewsCacheFilePath));
            }
        }

        public DbSet<Contact> Contacts { get; set; }

        public DbSet<OfferEntity> Offers { get; set; }

        public DbSet<OfferArticle> OfferArticles { get; set; }

        public DbSet<OfferOrder> OfferOrders { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            modelBuilder.Entity<Contact>().ToTable("Contacts", "CM").HasKey(c => c.ContactId);
            modelBuilder.Entity<OfferEntity>().ToTable("Offers", "CM").HasKey(o => o.Id);
            modelBuilder.Entity<OfferArticle>().ToTable("OfferArticles", "CM").HasKey(a => a.Id);
            modelBuilder.Entity<OfferOrder>().ToTable("OfferOrders", "CM").HasKey(o => o.Id);
        }
    }
}
