/*
 * Reads and writes currencies in the Currencies set of the trade database. Most methods create a
 * context from the injected factory and dispose it before returning. GetIQueryable instead takes a
 * TradeDbContext from the caller's WorkingContext, so its query runs on that context.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class CurrenciesRepository : ICurrenciesRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public CurrenciesRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public Currency GetById(int id)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                // Find looks up the currency by primary key and returns null when no currency has
                // that Id.
                return db.Currencies.Find(id);
            }
        }

        public Currency GetByShortcut(string shortcut)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                return db.Currencies.Where(c => c.Shortcut == shortcut).FirstOrDefault();
            }
        }

        public List<Currency> GetAll()
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                return db.Currencies.ToList();
            }
        }

        public IQueryable<Currency> GetIQueryable(WorkingContext ctx)
        {
            // The lambda creates a TradeDbContext for ctx to use. The returned query is deferred
            // and runs only when enumerated, so enumerate it while that context is still alive.
            return ctx.Resolve<TradeDbContext>(() => new TradeDbContext()).Currencies;
        }

        public void Save(Currency currency)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                // An Id of 0 inserts the currency; any other Id attaches it as Modified, so every
                // mapped column is overwritten on save.
                if (currency.Id != 0)
                {
                    db.Currencies.Attach(currency);
                    db.Entry(currency).State = EntityState.Modified;
                }
                else
                {
                    db.Currencies.Add(currency);
                }
                db.SaveChanges();
            }
        }

        public void Delete(int id)
        {
            using (ITradeDbContext db = tradeDbContextFactory.Create())
            {
                // Deletes by key through a stub entity, without loading the row first.
                Currency currency = new Currency { Id = id };
                db.Currencies.Attach(currency);
                db.Currencies.Remove(currency);
                db.SaveChanges();
            }
        }
    }
}
