using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Application;
using PrilaDex.Handel.Interfaces.DTO;

namespace PrilaDex.Handel.Interfaces.Repositories.Orders
{
    /// <summary>
    /// Repozytorium dla załączników dokumentów
    /// </summary>
    public interface IDocumentAttachmentsRepository
    {
        /// <summary>
        /// Zwraca jeden załącznik na podstawie id
        /// </summary>
        DocumentAttachment GetAttachmentWithBinaryById(int id);

        /// <summary>
        /// Zwraca załączniki dla wybranego dokumentu, w zależności od typu związanego dokumentu
        /// </summary>
        /// <param name="id">id dokumentu</param>
        /// <param name="tableId">TableId rodzaju dokumentu, ze wszystkich rodzajów</param>
        /// <returns>załączniki</returns>
        List<DocumentAttachment> GetAttachmentsForDocument(int id, int tableId);

        /// <summary>
        /// Saves the whole list of attachments passed in, in one call.
        /// </summary>
        void UpdateDocumentAttachments(List<DocumentAttachment> attachments);

        /// <summary>
        /// Takes the same document id and TableId pair as GetAttachmentsForDocument, but returns
        /// images only.
        /// </summary>
        List<DocumentAttachment> GetImagesForDocument(int id, int tableId);

        /// <summary>
        /// Returns a query that is not yet run, bound to the given context, so filters and
        /// projections are still added before it executes.
        /// </summary>
        IQueryable<DocumentAttachment> GetQueryable(WorkingContext ctx);
    }
}
