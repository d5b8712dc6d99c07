/*
 * Finds the documents linked to a trade document and takes exclusive application locks on that
 * document together with its linked documents. Linked documents are read through a database
 * function chosen per document type, or through a stored procedure.
 * LockDocumentWithRelatedDocuments locks the given document first, then reads its related rows
 * through GetRelatedDocumentsForDocument and locks each row whose type id maps to a Tables value.
 * It collects the resulting IAppLock objects, which the caller later passes to
 * ReleaseDocumentsLocks. Locks are created and released through a LockContext resolved from the
 * WorkingContext, and LockDocument turns a successful lock into the lock object for that document
 * type.
 */
using PrilaDex.Common.Application;
using PrilaDex.Handel.Dal.Entities;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Enums.DbLocks;
using PrilaDex.Handel.Interfaces.Exceptions;
using PrilaDex.Handel.Interfaces.Repositories;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class RelatedDocumentsRepository : IRelatedDocumentsRepository
    {
        /// <summary>
        /// Creates a new database context for each query, and each query disposes its context once
        /// the results are read.
        /// </summary>
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public RelatedDocumentsRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public List<RelatedDocuments> GetRelatedDocumentsForDocument(int id, Tables table)
        {
            // Each supported table has its own database function, except WB, which runs a stored
            // procedure; all of them take the document id as @docId. Any other table, PN included,
            // returns null rather than an empty list, so callers must check for null.
            string query;
            switch (table)
            {                
                case Tables.MG:
                    query = "SELECT * FROM [HM].[ft_InventoryRelatedDocuments](@docId)";
                    break;                
                case Tables.ZO:
                    query = "SELECT * FROM [HM].[ft_GetRelatedDocumentsForZMO](@docId)";
                    break;
                case Tables.DK:
                    query = "SELECT * FROM [HM].[ft_GetRelatedDocumentsForFVS](@docId)";
                    break;
                case Tables.OF:
                    query = "SELECT * FROM [HM].[ft_OfferRelatedDocuments](@docId)";
                    break;
                case Tables.WB:
                    query = "EXEC hm.GetRelatedDocumentsToWaybills @docId";
                    break;
                case Tables.ZK:
                    query = "SELECT * FROM [HM].[ft_PurchaseRelatedDocuments](@docId)";
                    break;
                default:
                    return null;
            }

            var parameters = new object[]
            {
                new SqlParameter(@"docId", id),
            };

            using (var context = tradeDbContextFactory.Create())
            {
                // ToList reads every row before the using block disposes the context, so the
                // returned list is still usable afterwards.
                var documents = context.Database.SqlQuery<RelatedDocuments>(query, parameters).ToList();

                return documents;
            }
        }

        public List<IAppLock> LockDocumentWithRelatedDocuments(int id, Tables table, WorkingContext workingContext)
        {
            var appLocks = new List<IAppLock>();
            var lockContext = workingContext.Resolve(() => new LockContext());

            // The main document is locked first; if that fails, no lock is held yet, so the
            // exception is thrown without releasing anything.
            var lockedDocument = LockDocument(table, id, lockContext);
            if (lockedDocument != null)
            {
                appLocks.Add(lockedDocument);
            }
            else
            {
                throw new CreateLockException(table, id, LockModes.Exclusive);
            }

            var relatedDocuments = GetRelatedDocumentsForDocument(id, table);
            if (relatedDocuments != null && relatedDocuments.Count > 0)
            {
                foreach (var item in relatedDocuments)
                {
                    Tables? documentTable = null;
                    // A related row whose DocumentTypeId is not a defined Tables value is skipped,
                    // so it stays unlocked and raises no error.
                    if (Tables.IsDefined(typeof(Tables), item.DocumentTypeId))
                    {
                        documentTable = (Tables)item.DocumentTypeId;
                    }

                    if (documentTable.HasValue)
                    {
                        var lockedRelated = LockDocument(documentTable.Value, item.Id, lockContext);
                        if (lockedRelated != null)
                        {
                            appLocks.Add(lockedRelated);
                        }
                        else
                        {
                            // When a related lock fails, every lock gathered so far, including the
                            // main document's lock, is released before the exception is thrown.
                            ReleaseDocumentsLocks(workingContext, appLocks);
                            throw new CreateLockException(documentTable.Value, item.Id, LockModes.Exclusive);
                        }
                    }
                }
            }

            return appLocks;
        }

        public void ReleaseDocumentsLocks(WorkingContext workingContext, IEnumerable<IAppLock> appLocks)
        {
            var lockContext = workingContext.Resolve(() => new LockContext());

            foreach (var item in appLocks)
            {
                // Null entries in the sequence are ignored, and each other lock is released by its
                // resource type, id and mode.
                if (item != null)
                {
                    lockContext.ReleaseAppLock(item.ResourceType, item.ResourceId, item.LockMode);
                }
            }
        }

        private IAppLock LockDocument(Tables table, int documentId, LockContext lockContext)
        {
            // A lock object is built only when CreateAppLock reports success; a failed attempt
            // returns null, which the caller treats as a lock conflict.
            if (lockContext.CreateAppLock(table, documentId, LockModes.Exclusive))
            {
                if (table == Tables.DK)
                {
                    // Every lock type is built with 1 as its second argument and Exclusive mode.
                    return new SaleDocumentLock(documentId, 1, LockModes.Exclusive);
                }
                else if (table == Tables.ZO)
                {
                    return new OrderLock(documentId, 1, LockModes.Exclusive);
                }
                else if (table == Tables.MG)
                {
                    return new InventoryDocumentLock(documentId, 1, LockModes.Exclusive);
                }

                else if (table == Tables.PN)
                {
                    return new PaymentDocumentLock(documentId, 1, LockModes.Exclusive);
                }
                else if (table == Tables.OF)
                {
                    return new OfferDocumentLock(documentId, 1, LockModes.Exclusive);
                }

                // Only DK, ZO, MG, PN and OF have a lock type; a successful lock on any other
                // table ends in NotSupportedException.
                throw new System.NotSupportedException();
            }

            return null;
        }
    }
}
