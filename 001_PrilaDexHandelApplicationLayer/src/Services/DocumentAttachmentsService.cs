/*
 * Application-level access to document attachments. Each method passes its arguments straight to
 * IDocumentAttachmentsRepository and returns the repository's result unchanged. Attachments are
 * looked up by document id plus table id, or singly by attachment id with their binary content.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Core.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Repositories.Orders;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class DocumentAttachmentsService : IDocumentAttachmentsService
    {
        private readonly IDocumentAttachmentsRepository attachmentsRepository;

        public DocumentAttachmentsService(IDocumentAttachmentsRepository attachmentsRepository)
        {
            this.attachmentsRepository = attachmentsRepository;
        }

        public List<DocumentAttachment> GetAttachmentsForDocument(int id, int tableId)
        {
            return attachmentsRepository.GetAttachmentsForDocument(id, tableId);
        }

        public DocumentAttachment GetAttachmentWithBinaryById(int id)
        {
            return attachmentsRepository.GetAttachmentWithBinaryById(id);
        }

        public void UpdateDocumentAttachments(List<DocumentAttachment> attachments)
        {
            attachmentsRepository.UpdateDocumentAttachments(attachments);
        }
    }
}
