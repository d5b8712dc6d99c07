/*
 * Provides cash registries. GetAll and GetRegisterById read from a RepositoryCache filled by
 * loading every registry, while GetAllForUser and GetDefaultRegistry query the database on each
 * call. The cache is cleared on user log-off and refreshed by notifications on the 'KH' table that
 * match the tracked predicate. While the cache loads, each registry's current payment form is
 * copied into its default payment form.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Users.Interfaces.Services;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.Dal.Entities;
using System.Data.SqlClient;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class RegistryRepository : ICashRegistryRepository
    {
        /// <summary>
        /// Cache of all registries; its contents come only from CachingFunc.
        /// </summary>
        private readonly RepositoryCache<CashRegistry> cachedRegistry;
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public RegistryRepository(ITradeDbContextFactory tradeDbContextFactory, ILoginService loginService, BasUpdateHelper basUpdateHelper)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;

            cachedRegistry = new RepositoryCache<CashRegistry>(loginService, basUpdateHelper)
            {
                CachingFunc = () => 
                { 
                    using (var dbContext = new TradeDbContext())
                    {
                        // The loader reads and materializes every registry row before the context
                        // it creates is disposed.
                        var registries = dbContext.Registries.ToList();
                        foreach (var cr in registries)
                        {
                            cr.DefaultIdPaymentForm = cr.IdPaymentForm; // Musimy przypisać domyślną, bo na niej się będziemy opierali zawsze a nie na używanej
                        }
                        return registries;
                    }
                },
                
                ClearOnUserLogOff = true,
                TrackedTables = new List<RepositoryCache<CashRegistry>.TrackedTable>
                {
                    new RepositoryCache<CashRegistry>.TrackedTable(
                        "KH",
                        // jeżeli typ kontrahenta jest równy POSa dokonaj odświeżenia cache
                        basInfo => basInfo.FieldToInt("typ").Value == 104)
                }
            };
        }

        /// <summary>
        /// Meotda zwraca wszystkie kasy
        /// </summary>
        /// <returns>Lista kas</returns>
        public List<CashRegistry> GetAll()
        {
            // Returns a new list built from the cached values, so adding items to it or removing
            // items from it leaves the cache unchanged.
            return cachedRegistry.Values.ToList();
        }

        /// <summary>
        /// Metoda zwraca kasę po Id
        /// </summary>
        /// <param name="id">Id-kasy</param>
        /// <returns>Instancja Encji CashRegistry</returns>
        public CashRegistry GetRegisterById(int id)
        {
            // Searches the cached list in order and returns the first registry with the id, or the
            // default value when none matches.
            return cachedRegistry.Values.Find(cr => cr.Id == id);
        }

        /// <summary>
        /// Metoda zwraca wszystkie kasy dostępne dla danego operatora
        /// </summary>
        /// <param name="userId">Użytkownik</param>
        /// <returns>Lista kas</returns>
        public IList<CashRegistry> GetAllForUser(int userId)
        {
            List<CashRegistry> registries = new List<CashRegistry>();

            using (var dbContext = tradeDbContextFactory.Create())
            {
                // Registries are reached through the user's CashRegistries navigation and
                // flattened; an unknown user id yields an empty list, and this read does not use
                // the cache.
                registries = dbContext.UserInfos
                                     .Where(user => user.Id == userId)
                                     .SelectMany(u => u.CashRegistries, (u, d) => d)
                                     .ToList();
            }

            return registries;
        }


        public int? GetDefaultRegistry(int userId)
        {
            using (var dbContext = new TradeDbContext())
            {
                var pUserId = new SqlParameter("@userId", userId);
                // Returns the first value the procedure selects; when it selects no rows,
                // FirstOrDefault yields 0, so callers receive 0 rather than null.
                return dbContext.Database.SqlQuery<int>("HM.GetDefaultPaymentRegistry @userId", pUserId).FirstOrDefault();
            }
        }
    }
}
