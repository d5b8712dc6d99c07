/*
 * Stores and queries SodCloud document previews keyed by GUID. Each method opens and disposes its
 * own TradeDbContext, so returned entities are not attached to any live context.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.Dal.Repositories
{
    public class SodCloudDocumentPreviewsRepository : ISodCloudDocumentPreviewsRepository
    {
        public void Add(SodCloudDocumentPreview sodCloudDocumentPreview)
        {
            if (sodCloudDocumentPreview == null)
                throw new ArgumentNullException("sodCloudDocumentPreview");

            try
            {
                using (var context = new TradeDbContext())
                {
                    context.SodCloudDocumentPreview.Add(sodCloudDocumentPreview);
                    context.SaveChanges();
                }
            }
            catch (DbUpdateException ex)
            {
                // Only DbUpdateException, such as one from inserting a duplicate DocumentGuid, is
                // wrapped with the GUID in the message. Other failures propagate unchanged.
                throw new InvalidOperationException(String.Format("An error occurred while saving the document {0} preview.", sodCloudDocumentPreview.DocumentGuid), ex);
            }
        }

        public SodCloudDocumentPreview GetById(Guid documentGuid)
        {
            // Guid.Empty returns null without a database query.
            if (documentGuid == Guid.Empty)
                return null;

            using (var context = new TradeDbContext())
            {
                return context.SodCloudDocumentPreview.FirstOrDefault(m => m.DocumentGuid == documentGuid);
            }
        }

        public IList<SodCloudDocumentPreview> GetByList(IList<Guid> documentIds)
        {
            // Null or empty input returns an empty list instead of querying.
            if (documentIds == null || documentIds.Count == 0)
                return new List<SodCloudDocumentPreview>();

            using (var context = new TradeDbContext())
            {
                // Contains over the GUID list becomes an IN filter in SQL. AsNoTracking skips
                // change tracking, since the context is disposed right afterwards.
                return context.SodCloudDocumentPreview.AsNoTracking().Where(m => documentIds.Contains(m.DocumentGuid)).ToList();
            }
        }

        public bool IsExist(Guid documentGuid)
        {
            // Guid.Empty is treated as absent without querying.
            if (documentGuid == Guid.Empty)
                return false;

            using (var context = new TradeDbContext())
            {
                return context.SodCloudDocumentPreview.Where(s => s.DocumentGuid == documentGuid).Any();
            }
        }
    }
}
