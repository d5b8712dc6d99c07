/*
 * Declares reading of document attachments and bulk updating of them. A single attachment is read
 * with its binary content by id, or all attachments for a document are read by element id and
 * table id.
 */
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Enums;
using System.Collections.Generic;

namespace PrilaDex.Handel.Core.Interfaces.Services.Documents
{
    public interface IDocumentAttachmentsService
    {
        DocumentAttachment GetAttachmentWithBinaryById(int id);

        List<DocumentAttachment> GetAttachmentsForDocument(int id, int tableId);


        void UpdateDocumentAttachments(List<DocumentAttachment> attachments);
    }
}
