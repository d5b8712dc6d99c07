/*
 * Reads and adds document-type description entries, each tagged with a
 * DocumentsTypesDescriptionsEnum value. Reads use LINQ over the DocumentsTypesDescriptionss set,
 * with a factory-made context or, in GetQueryable, a context from the WorkingContext. Inserts
 * bypass the set and call the stored procedure HM.InsertDocumentDescriptionTypes.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class DocumentsTypesDescriptionsRepository : IDocumentsTypesDescriptionsRepository
    {
        private readonly ITradeDbContextFactory tradeDbContextFactory;

        public DocumentsTypesDescriptionsRepository(ITradeDbContextFactory tradeDbContextFactory)
        {
            this.tradeDbContextFactory = tradeDbContextFactory;
        }

        public IQueryable<DocumentsTypesDescriptions> GetQueryable(WorkingContext ctx)
        {
            var context = ctx.Resolve<TradeDbContext>(() => new TradeDbContext());
            // The query is deferred and runs only when enumerated, against the context held by the
            // WorkingContext. Unlike the attachments query it keeps change tracking on.
            return context.DocumentsTypesDescriptionss.AsQueryable();
        }

        public List<DocumentsTypesDescriptions> GetAll()
        {
            // The empty list is replaced by the query result. ToList inside the using makes the
            // query run before the context is disposed.
            var list = new List<DocumentsTypesDescriptions>();
            using (var ctx = tradeDbContextFactory.Create())
            {
                list = ctx.DocumentsTypesDescriptionss.ToList();
            }
            return list;
        }
        public List<DocumentsTypesDescriptions> GetByCharacter(DocumentsTypesDescriptionsEnum character)
        {
            var list = new List<DocumentsTypesDescriptions>();
            using (var ctx = tradeDbContextFactory.Create())
            {
                // Filters in SQL on IdDocumentType against the given enum value.
                list = ctx.DocumentsTypesDescriptionss.Where(dt => dt.IdDocumentType == character).ToList();
            }
            return list;
        }

        public void SaveDocumentsTypesDescriptions(String description, DocumentsTypesDescriptionsEnum character)
        {
            using (var ctx = new TradeDbContext())
            {
                // The enum is passed to the procedure as its int value.
                var sqlparameters = new SqlParameter[]
                {
                    new SqlParameter("@description", description),
                    new SqlParameter("@descriptionTypeId", (int)character)
                };

                // The insert runs as raw SQL, so change tracking plays no part and nothing is
                // returned to the caller.
                ctx.Database.ExecuteSqlCommand("exec HM.InsertDocumentDescriptionTypes @description, @descriptionTypeId", sqlparameters);
            }
        }
    }
}
