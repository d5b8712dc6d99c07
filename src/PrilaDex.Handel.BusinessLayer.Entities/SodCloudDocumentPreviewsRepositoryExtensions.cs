// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Linq;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// Removal of a stored preview, which 001 SodCloudDocumentPreviewsService asks of its repository
    /// and 017 SodCloudDocumentPreviewsRepository does not hold: done the way that repository does
    /// its other work, in a short-lived trade context.
    /// </summary>
    public static class SodCloudDocumentPreviewsRepositoryExtensions
    {
        /// <summary>False when nothing was stored under the guid.</summary>
        public static bool Remove(this ISodCloudDocumentPreviewsRepository repository, Guid documentGuid)
        {
            if (documentGuid == Guid.Empty)
                return false;

            using (var context = new PrilaDex.Handel.Dal.TradeDbContext())
            {
                var previews = context.SodCloudDocumentPreview.Where(m => m.DocumentGuid == documentGuid).ToList();
                if (previews.Count == 0)
                    return false;

                context.SodCloudDocumentPreview.RemoveRange(previews);
                context.SaveChanges();
                return true;
            }
        }
    }
}
