/*
 * Generic repository for card index catalogs. T is the concrete entity created on insert, and the
 * provider supplies the catalog set, entity state changes and the root string. Each operation
 * opens and disposes its own context from the factory. Save and Delete first write through
 * SaveChanges. Then they publish a base-update notification with the record id, the operation and
 * the root so other stations learn of the change.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Entities;
using PrilaDex.Handel.Dal.Providers;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class CardIndexCatalogsRepository<T,R>:ICardIndexCatalogRepository<R>
        where T:CardIndexCatalog,new()
    {
        /// <summary>
        /// Used only to publish changes.
        /// </summary>
        protected readonly IBasUpdateSubscription _basUpdate;
        protected readonly ITradeDbContextFactory _tradeDbContextFactory;
        protected readonly ICatalogProvider<T> _catalogProvider;

        public CardIndexCatalogsRepository(
                ITradeDbContextFactory tradeDbContextFactory,
                IBasUpdateSubscription basUpdate,
                ICatalogProvider<T> catalogProvider
            )
        {
            this._tradeDbContextFactory = tradeDbContextFactory;
            this._basUpdate = basUpdate;
            this._catalogProvider = catalogProvider;
        }

        /// <summary>
        /// ToList runs the query before the context is disposed, since a deferred query could not
        /// run on a closed context.
        /// </summary>
        public IEnumerable<CardIndexCatalog> GetAll()
        {
            using (var context = this._tradeDbContextFactory.Create())
            {
                return this._catalogProvider.GetCatalogs(context).ToList();
            }
        }

        /// <summary>
        /// An Id above 0 that the provider finds is updated in place (ParentId and Name). Anything
        /// else becomes a new T marked Added. For example, Id 0 inserts, and Id 7 with no matching
        /// row also inserts under a new generated id.
        /// </summary>
        public void Save(CardIndexCatalog catalog)
        {
            var recordId = 0;
            var operation = OperationType.Insert;
            string root;

            using (var context = this._tradeDbContextFactory.Create())
            {
                CardIndexCatalog entity = null;

                // modyfikacja
                if (catalog.Id > 0)
                    entity = (CardIndexCatalog)this._catalogProvider.GetCatalogs(context).FirstOrDefault(c => c.Id == catalog.Id);

                // spradzanie czy refencja nie jest nullem, jesli jest nullem to reprezentuje dodawanie 
                if (entity != null)
                {
                    entity.ParentId = catalog.ParentId;
                    entity.Name = catalog.Name;
                    // The provider loaded the entity from this context, so changing its properties
                    // is enough for SaveChanges to write an update.
                    operation = OperationType.Modify;
                }
                else
                {
                    entity = new T()
                    {
                        Name = catalog.Name,
                        ParentId = catalog.ParentId
                    };
                    this._catalogProvider.SetEntryState(context, entity, EntityState.Added);
                }

                // Read while the context is still open so it can go into the notification after
                // the context is disposed.
                root = this._catalogProvider.Root;

                context.SaveChanges();
                // After SaveChanges the entity holds the database key, which on insert is newly
                // generated. It is written back into the caller's catalog and used as the
                // published record id.
                recordId = catalog.Id = entity.Id;
            }

            // Runs only if SaveChanges did not throw, so failed writes are never announced.
            this.PublishBasUpdateChange(recordId, operation, root);
        }

        public void Delete(int catalogId)
        {
            string root;

            using (var context = this._tradeDbContextFactory.Create())
            {
                // Pobranie katalogu
                var catalog = (CardIndexCatalog)this._catalogProvider.GetCatalogs(context).FirstOrDefault(c => c.Id == catalogId);

                // Taken inside the using block, like in Save, because the notification is sent
                // after disposal.
                root = this._catalogProvider.Root;

                // Removal is only marked here and happens when SaveChanges runs on the next line.
                this._catalogProvider.SetEntryState(context, catalog, EntityState.Deleted);
                context.SaveChanges();
            }

            // Bez basupdate'u inne stacje nie uzyskają informacji o zmianach
            this.PublishBasUpdateChange(catalogId, OperationType.Remove, root);

        }

        /// <summary>
        /// Publika informacji o zmianach w kartotekach
        /// </summary>
        /// <param name="id"></param>
        /// <param name="operation"></param>
        /// <param name="root"></param>
        private void PublishBasUpdateChange(int id, OperationType operation, string root)
        {
            // Receivers read the catalog root from the "root" key.
            var basUpdateData = new BasUpdateData();
            basUpdateData["root"] = root;

            // Insert, modify and remove all use the same "XT" table name and differ only in
            // Operation.
            var basUpdateInfo = new BasUpdateInfo()
            {
                TableName = "XT",
                RecordId = id,
                Operation = operation
            };

            this._basUpdate.Publish(basUpdateInfo, basUpdateData);
        }
    }
}
