/*
 * Moves document attachments between the application and the disk: it saves a collection, reads
 * attachments back and opens one in the default application.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.DTO;


namespace PrilaDex.Handel.ApplicationLayer.Interfaces
{
    public interface IDocumentAttachmentFileService
    {
        void SaveAttachmentsToDisk(ICollection<DocumentAttachment> attachments);

        void OpenAttachmentWithDefaultApp(DocumentAttachment attachment);

        IEnumerable<DocumentAttachment> GetAttachmentsFromDisk();
    }
}
