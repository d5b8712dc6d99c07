/*
 * Assigns one catalog to many card-index entities of a single kind, then passes the changed table
 * name to the injected dispatcher. The catalog provider supplies the table name, the column name
 * and the entity set, and the base class supplies the context factory. One overload runs a single
 * set-based UPDATE built from a card-index filter. The obsolete overload loads the matching
 * entities in batches, sets their catalog and saves each batch through its own context.
 */
using System;
using System.Linq;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.App.Interfaces.Lists;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Dal.Providers;
using PrilaDex.Common.Interfaces;
using PrilaDex.Handel.Dal.Repositories.Dispatch;

namespace PrilaDex.Handel.Dal.Repositories {
    public class CardIndexCatalogsRepositoryWithCatalogs<T, R>: CardIndexCatalogsRepository<T, R>, IRepositoryWithCatalogs<R>
        where T : Common.Interfaces.Entities.CardIndexCatalog, new() {

        /// <summary>
        /// Both overloads call this after their database work and pass it the provider's table
        /// name.
        /// </summary>
        private readonly IBasUpdateDispatcher _strategy;

        public CardIndexCatalogsRepositoryWithCatalogs(ITradeDbContextFactory tradeDbContextFactory, IBasUpdateSubscription basUpdate, ICatalogProvider<T> catalogProvider, IBasUpdateDispatcher strategy)
            : base(tradeDbContextFactory, basUpdate, catalogProvider)
        {
            _strategy = strategy;
        }

        public void SetEntitiesCatalog(ICardIndexQueryFilter query, int catalogId)
        {
            using (ITradeDbContext tradeDb = _tradeDbContextFactory.Create()) {
                string tableName = _catalogProvider.TableName;
                string columnName = _catalogProvider.ColumnName;

                // The filter's SQL becomes the WHERE clause. When it is empty no UPDATE runs, so
                // the whole table is never rewritten, but the dispatch below still happens.
                var querySql = query.PrepareSqlSubquery(null);
                if(!string.IsNullOrEmpty(querySql))
                {
                    var updateSql = $"UPDATE [HM].[{tableName}] SET [{columnName}] = @catalogId WHERE {querySql}";
                    // catalogId goes in as a SQL parameter; the table and column names are spliced
                    // into the text from the provider.
                    tradeDb.Database.ExecuteSqlCommand(updateSql, new System.Data.SqlClient.SqlParameter("@catalogId", catalogId));
                }
            }
            _strategy.Dispatch(_catalogProvider.TableName);
        }

        [Obsolete]
        public void SetEntitiesCatalog(System.Collections.Generic.IEnumerable<int> ids, int catalogId)
        {
            var idsToUpdate = ids;
            string tableName = null;
            while(true)
            {
                // Each pass takes the next 2048 ids and saves them in its own context. For 5000
                // ids the batches are 2048, 2048 and 904, and the fourth pass finds an empty batch
                // and leaves the loop.
                var batch = idsToUpdate.Take(2048);
                idsToUpdate = idsToUpdate.Skip(2048);
                if (batch.Count() == 0)
                    break;
                using (ITradeDbContext tradeDb = _tradeDbContextFactory.Create()) {
                    foreach (var document in _catalogProvider.GetDocuments(tradeDb).Where(x=>batch.Contains(x.Id))) {
                        document.SetCatalogId(catalogId);
                    }
                    if (tableName == null)
                        tableName = _catalogProvider.TableName;

                    tradeDb.SaveChanges();
                }
            }
            _strategy.Dispatch(tableName);
        }

    }
}
