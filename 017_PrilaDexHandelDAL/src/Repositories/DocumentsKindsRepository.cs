/*
 * Looks up the kind record of a sale, foreign order, inventory or purchase document by id, each
 * from its own view in the hm schema, using a context from the injected factory. All four methods
 * follow one pattern: a parameterised raw SQL query mapped onto the kind type, the first row or
 * null, and any exception written to Trace and swallowed. A caller therefore gets null both for an
 * unknown id and for a failed query.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class DocumentsKindsRepository : IDocumentsKindsRepository
    {
        /// <summary>
        /// Creates a fresh context for each lookup, and each context is disposed before the method
        /// returns.
        /// </summary>
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public DocumentsKindsRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public SaleDocumentKind GetDocumentKindForSaleDocument(int id)
        {
            SaleDocumentKind saleDocumentKind = null;
            try
            {
                using (var ctx = tradeDbContextFactory.Create())
                {
                    // The id is passed as parameter p0 rather than built into the SQL text.
                    // SqlQuery maps columns onto SaleDocumentKind properties by name, and
                    // FirstOrDefault yields null when no row has that id.
                    saleDocumentKind = ctx.Database.SqlQuery<SaleDocumentKind>("Select * from hm.SaleDocumentsKindsView where id = @p0",
                        new SqlParameter("p0", id)).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                // Only the message is traced, and the method goes on to return null.
                Trace.WriteLine(ex.Message);
            }
            return saleDocumentKind;
        }

        public ForeignOrderDocumentKind GetDocumentKindForOrderDocument(int id)
        {
            ForeignOrderDocumentKind orderDocumentKind = null;
            try
            {
                using (var ctx = tradeDbContextFactory.Create())
                {
                    // Same pattern, reading hm.ForeginOrderDocumentsKindsView into
                    // ForeignOrderDocumentKind.
                    orderDocumentKind = ctx.Database.SqlQuery<ForeignOrderDocumentKind>("Select * from hm.ForeginOrderDocumentsKindsView where id = @p0",
                        new SqlParameter("p0", id)).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return orderDocumentKind;
        }

        public InventoryDocumentKind GetDocumentKindForInventoryDocument(int id)
        {
            InventoryDocumentKind inventoryDocumentKind = null;
            try
            {
                using (var ctx = tradeDbContextFactory.Create())
                {
                    // Same pattern for inventory document kinds.
                    inventoryDocumentKind = ctx.Database.SqlQuery<InventoryDocumentKind>("Select * from hm.InventoryDocumentsKindsView where id = @p0",
                        new SqlParameter("p0", id)).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return inventoryDocumentKind;
        }

        public PurchaseDocumentKind GetDocumentKindForPurchaseDocument(int id)
        {
            PurchaseDocumentKind purchaseDocumentKind = null;
            try
            {
                using (var ctx = tradeDbContextFactory.Create())
                {
                    // Same pattern for purchase document kinds.
                    purchaseDocumentKind = ctx.Database.SqlQuery<PurchaseDocumentKind>("Select * from hm.PurchaseDocumentsKindsView where id = @p0",
                        new SqlParameter("p0", id)).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return purchaseDocumentKind;
        }      
    }
}
