/*
 * Serves accounting schemes from an in-memory list that one raw SQL query fills on first access,
 * so later lookups filter that list without going back to the database. The constructor subscribes
 * to base-update notifications under "SK", and each notification drops the list so the next read
 * reloads it. Dispose unsubscribes and drops the list too.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class AccountingSchemeRepository : IAccountingSchemeRepository, IDisposable
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        /// <summary>
        /// Null means not loaded yet. CacheAccountingSchemes sets it and
        /// ClearAccountingSchemesCache resets it.
        /// </summary>
        private List<AccountingScheme> cachedAccountingSchemes;
        private readonly BasUpdateHelper basUpdate;
        /// <summary>
        /// Every public query reads through this property, so the first call after construction or
        /// after a cache clear runs the database query.
        /// </summary>
        private IEnumerable<AccountingScheme> AccountingSchemesSource
        {
            get
            {
                if (cachedAccountingSchemes == null)
                {
                    CacheAccountingSchemes();
                }

                return cachedAccountingSchemes;
            }
        }

        public AccountingSchemeRepository(ITradeDbContextFactory tradeDbContextFactory, BasUpdateHelper basUpdate)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.basUpdate = basUpdate;
            basUpdate.Subscribe(ClearAccountingSchemesCache, "SK");
        }

        public AccountingScheme GetById(int id)
        {
            return AccountingSchemesSource.FirstOrDefault(t => t.Id == id);
        }

        public IEnumerable<AccountingScheme> GetAll()
        {
            // Returns the cached list instance itself.
            return AccountingSchemesSource;
        }

        public IEnumerable<AccountingScheme> GetAll(Predicate<AccountingScheme> predicate)
        {
            // Where is deferred, but the list is captured now, so a cache clear before enumeration
            // still filters the old list.
            return AccountingSchemesSource.Where(predicate.Invoke).AsEnumerable();
        }

        public IEnumerable<AccountingScheme> GetByOwner(AccountingSchemeOwner.AccountingSchemeOwnerName ownerName)
        {
            // Compares the owner enum's numeric value to DocumentTypeId. For example, an owner
            // whose value is 3 matches every scheme with DocumentTypeId 3.
            return AccountingSchemesSource.Where(t => t.DocumentTypeId == (int)ownerName);
        }

        private void CacheAccountingSchemes()
        {
            using (var ctx = this.tradeDbContextFactory.Create())
            {
                // SqlQuery maps columns to properties by name, so the aliases must match the
                // AccountingScheme property names.
                var select = @"select AccountingSchemeId as Id, AccountingPattern as Shortcut, Name, DocumentType, DocumentTypeId, Active as IsActive from hm.AccountingScheme";
                var schemes = ctx.Database.SqlQuery<AccountingScheme>(select).ToList();
                this.cachedAccountingSchemes = schemes;
            }
        }

        /// <summary>
        /// The notification argument is ignored, which lets Dispose pass null.
        /// </summary>
        private void ClearAccountingSchemesCache(BasUpdateInfoEx obj)
        {
            this.cachedAccountingSchemes = null;
        }

        #region IDisposable Support
        private bool disposedValue;

        /// <summary>
        /// disposedValue makes repeated calls do nothing, and the subscription and cache are
        /// released only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.basUpdate.UnSubscribe();
                    this.ClearAccountingSchemesCache(null);
                }

                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
        #endregion
    }
}
