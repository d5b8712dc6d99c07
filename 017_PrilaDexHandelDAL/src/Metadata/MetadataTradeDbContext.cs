/*
 * Entity Framework context over the metadata trade tables. It exposes DbSets for products, prices,
 * inventory, reservations, release info, bar codes and packages, and registers their mappings in
 * ConfigureMaping, which OnModelCreating calls. A static constructor turns off database
 * initialization for the type. The parameterless and connection-taking constructors install a
 * file-backed mapping-view cache, only when ViewsCacheFilePath was set beforehand and at most
 * once, by the first instance that gets through the lock. The Database property hands out an
 * IDatabaseWrapper around the base Entity Framework Database, created on first access.
 */
using System.Data.Common;
using System.Data.Entity;
using InteractivePreGeneratedViews;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Pricing;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Release;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations;
using PrilaDex.Handel.Dal.Metadata.Mappings.Inventory;
using PrilaDex.Handel.Dal.Metadata.Mappings.Products;
using PrilaDex.Handel.Dal.Metadata.Mappings.Release;
using PrilaDex.Handel.Dal.Mappings.Products;
using PrilaDex.Handel.Dal.Mappings.Reservations;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.Common.Interfaces.StaticDependenciesWrappers.Entity;
using PrilaDex.Common.Tools.StaticDependenciesWrappers.Entity;
using System.Data.Entity.Infrastructure.MappingViews;

namespace PrilaDex.Handel.Dal.Metadata
{
    /// <summary>
    /// MetadataTradeDbContext
    /// </summary>
    public class MetadataTradeDbContext : BaseDbContext, IMetadataTradeDbContext
    {
        #region Private members
        /// <summary>
        /// Set by the first constructor that installs the view cache. Once true, every later
        /// constructor skips the cache setup, so the factory is registered at most once.
        /// </summary>
        private static bool _dbViewsCacheInitializationStarted = false;
        /// <summary>
        /// Guards the check-and-set of the flag, so two contexts built at the same time cannot both
        /// register the cache factory.
        /// </summary>
        private static object _dbViewsCacheLock = new object();

        /// <summary>
        /// Ścieżka pliku cache widoków
        /// </summary>
        public static string ViewsCacheFilePath;
        /// <summary>
        /// Backing field for the Database property. It stays null until the first read and is then
        /// reused for the life of this context instance.
        /// </summary>
        private IDatabaseWrapper database;
        #endregion

        #region Ctors
        /// <summary>
        /// Runs once, before the type is first used. NullDatabaseInitializer makes Entity Framework
        /// skip creating, migrating or checking the database for this context, so the schema must
        /// already exist.
        /// </summary>
        static MetadataTradeDbContext()
        {
            // If testing, you should prevent this initializing if test code creates fresh database.
            System.Data.Entity.Database.SetInitializer<MetadataTradeDbContext>(
                new NullDatabaseInitializer<MetadataTradeDbContext>());
        }


        /// <summary>
        /// MetadataTradeDbContext
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="contextOwnsConnection"></param>
        public MetadataTradeDbContext(DbConnection connection, bool contextOwnsConnection)
            : base(true, contextOwnsConnection, connection)
        {
            // With no path configured, no view cache is installed and the flag stays false. A
            // later instance, created after ViewsCacheFilePath is assigned, can then still install
            // it.
            if (ViewsCacheFilePath == null) return;
            // Cheap check outside the lock. After the first setup, every constructor returns here
            // without taking the lock.
            if (_dbViewsCacheInitializationStarted) return;

            lock (_dbViewsCacheLock)
            {
                // Checked again under the lock, because another thread may have set the flag
                // between the unlocked check and getting the lock.
                if (_dbViewsCacheInitializationStarted) return;
                // The flag is set before the factory call. If SetViewCacheFactory throws, no later
                // instance retries the setup.
                _dbViewsCacheInitializationStarted = true;

                // Registers the InteractivePreGeneratedViews file cache through this instance.
                // Later instances skip this block, so they rely on this single registration.
                this.SetViewCacheFactory(new FileViewCacheFactory(ViewsCacheFilePath));
            }

            
        }

        /// <summary>
        /// Konstruktor bez niszczenia połączenia
        /// </summary>
        /// <param name="enlistConnection"></param>
        public MetadataTradeDbContext(bool enlistConnection) : base(true, null, null) { }


        /// <summary>
        /// MetadataTradeDbContext
        /// </summary>
        public MetadataTradeDbContext()
            : base(true, null)
        {
            // Same one-time view cache setup as the connection-taking constructor. The
            // enlistConnection constructor does not run it, so contexts built that way never
            // trigger the setup.
            if (ViewsCacheFilePath == null) return;
            if (_dbViewsCacheInitializationStarted) return;

            lock (_dbViewsCacheLock)
            {
                if (_dbViewsCacheInitializationStarted) return;
                _dbViewsCacheInitializationStarted = true;

                this.SetViewCacheFactory(new FileViewCacheFactory(ViewsCacheFilePath));
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Database
        /// </summary>
        public IDatabaseWrapper Database
        {
            get
            {
                if (this.database == null)
                {
                    // Wraps the base Entity Framework Database of this context. This property
                    // hides base.Database, so code holding a MetadataTradeDbContext reference gets
                    // the wrapper instead of the raw object.
                    this.database = new DatabaseWrapper(base.Database);
                }
                return this.database;
            }
        }

        #endregion

        #region DB collections
        /// <summary>
        /// Lista produktów
        /// </summary>
        public DbSet<Product> Products { get; set; }

        /// <summary>
        /// Lista wersji produktów
        /// </summary>
        public DbSet<ProductElement> ProductElements { get; set; }

        /// <summary>
        /// Lista cen bazowych
        /// </summary>
        public DbSet<BasePrice> BasePrices { get; set; }

        /// <summary>
        /// Stan magazynowy
        /// </summary>
        public DbSet<InventoryState> InventoryStates { get; set; }

        /// <summary>
        /// Lista Rezerwacji
        /// </summary>
        public DbSet<Reservation> Reservations { get; set; }

        /// <summary>
        /// Informacje o wydaniu towaru
        /// </summary>
        public DbSet<ReleaseInfo> ReleaseInfos { get; set; }

        /// <summary>
        /// Informacje o zasobach magazynowych
        /// </summary>
        public DbSet<DepartmentInventoryInfo> DepartmentInventoryInfos { get; set; }

        /// <summary>
        /// Szczegóły informacji o zasobach magazynowych
        /// </summary>
        public DbSet<InventoryStateElement> InventoryStateElements { get; set; }

        /// <summary>
        /// Uprawnienia do magazynów
        /// </summary>
        public DbSet<DepartmentInventoryPermission> DepartmentInventoryPermissions { get; set; }

        /// <summary>
        /// Kody kreskowe
        /// </summary>
        public DbSet<ProductBarCode> ProductBarCodes { get; set; }

        /// <summary>
        /// Rezerwacje do dostaw
        /// </summary>
        public DbSet<DeliveryReservation> DeliveryReservations { get; set; }

        /// <summary>
        /// Paczki
        /// </summary>
        public DbSet<ProductPackage> ProductPackages { get; set; }

        #endregion

        #region Overrides
        /// <summary>
        /// OnModelCreating
        /// </summary>
        /// <param name="modelBuilder"></param>
        protected override void OnModelCreating(DbModelBuilder modelBuilder) => ConfigureMaping(modelBuilder);
        #endregion

        /// <summary>
        /// Konfiguracja odwzorowania
        /// </summary>
        /// <param name="modelBuilder"></param>
        public static void ConfigureMaping(DbModelBuilder modelBuilder)
        {
            //Products
            modelBuilder.Configurations.Add(new ProductMap());
            // Together with the ProductMap line above, these are twelve map registrations,
            // matching the twelve DbSets declared on the context by name.
            modelBuilder.Configurations.Add(new ProductElementMap());
            modelBuilder.Configurations.Add(new BasePriceMap());

            //Inventory
            modelBuilder.Configurations.Add(new InventoryStateMap());

            //Reservations
            modelBuilder.Configurations.Add(new Mappings.Products.ReservationMap());

            //Release
            modelBuilder.Configurations.Add(new ReleaseInfoMap());

            //Inventory
            modelBuilder.Configurations.Add(new DepartmentInventoryInfoMap());
            // The method is static and uses only its argument, so it can configure any
            // DbModelBuilder, not just the one passed to OnModelCreating.
            modelBuilder.Configurations.Add(new InventoryStateElementMap());
            modelBuilder.Configurations.Add(new DepartmentInventoryPermissionMap());

            //Produkt - kod kreskowy
            modelBuilder.Configurations.Add(new ProductBarCodesMap());
            //Rezerwacje do dostawy
            modelBuilder.Configurations.Add(new DeliveryReservationMap());
            //Produkt - paczki
            modelBuilder.Configurations.Add(new ProductPackageMap());
        }

    }
}
