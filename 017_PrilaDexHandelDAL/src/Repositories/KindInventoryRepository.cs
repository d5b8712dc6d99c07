/*
 * Loads the inventory kinds from one table with raw SQL into an in-memory list the first time they
 * are needed, and answers every lookup from that list. The constructor subscribes to updates
 * published under the "MG" key, and each such update sets the list to null. The next read then
 * reloads it from the database. Dispose removes the subscription and drops the list.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class KindInventoryRepository : IKindInventoryRepository, IDisposable
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly BasUpdateHelper basUpdate;
        /// <summary>
        /// Null means the list has not been loaded or has been invalidated. KindSource reloads
        /// whenever it finds null here.
        /// </summary>
        private List<Kind> cashedKinds;

        public KindInventoryRepository(ITradeDbContextFactory tradeDbContextFactory, BasUpdateHelper basUpdate)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.basUpdate = basUpdate;
            // Invalidation is tied to this object's lifetime: it starts here and ends when Dispose
            // calls UnSubscribe.
            basUpdate.Subscribe(ClearKindsCache, "MG");
        }

        private IEnumerable<Kind> KindSource
        {
            get
            {
                if (cashedKinds == null)
                    CacheKinds();
                return cashedKinds;
            }
        }

        private void CacheKinds()
        {
            using (var dbContext = tradeDbContextFactory.Create())
            {
                // The columns are aliased so that SqlQuery can map them to Kind properties by
                // name. Shortcut and Title are both filled from Kod.
                var result = dbContext.Database.SqlQuery<Kind>(
                    "SELECT Id, Kod as Shortcut, Kod as Title, Typ as Type, Rodzaj as KindID, Subtyp as Subtype FROM HM.MG where typ = 110").ToList();
                cashedKinds = result;
            }
        }

        public IEnumerable<Kind> GetAll()
        {
            return KindSource;
        }

        public IEnumerable<Kind> GetAll(Predicate<Kind> predicate)
        {
            // The Predicate is adapted through its Invoke method group. Filtering is lazy and runs
            // over the list that KindSource returned when this method was called.
            return KindSource.Where(predicate.Invoke);
        }

        public Kind GetById(int id)
        {
            // Returns default for Kind when no cached kind has this id.
            return KindSource.FirstOrDefault(k => k.Id == id);
        }

        public IEnumerable<Kind> GetByOwner(KindOwner.OwnerName ownerName)
        {
            // Type is cast to the OwnerName enum, so the match compares raw numeric values.
            return KindSource.Where(k => (KindOwner.OwnerName)k.Type == ownerName);
        }


        private void ClearKindsCache(BasUpdateInfoEx obj)
        {
            cashedKinds = null;
        }


        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes a second Dispose call do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    basUpdate.UnSubscribe();
                    // ClearKindsCache never reads its argument, so null is passed.
                    ClearKindsCache(null);
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
