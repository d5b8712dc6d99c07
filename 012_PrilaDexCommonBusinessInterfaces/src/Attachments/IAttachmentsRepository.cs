/*
 * Defines storage for attachments that belong to an owner given by a name and an integer id. Each
 * attachment is either stored content bytes or a URL link, and most members take the attachment's
 * integer id.
 */
using PrilaDex.Common.Business.Interfaces.Attachments.DTO;
using System;
using System.Collections.Generic;

namespace PrilaDex.Common.Business.Interfaces.Attachments
{
    public interface IAttachmentsRepository
    {
        IEnumerable<AttachmentMetadata> GetAttachmentsByOwner(string ownerName, int ownerId);

        byte[] GetAttachmentContent(int attachmentId);

        string GetAttachmentUrlLink(int attachmentId);

        /// <summary>
        /// Each kind check has two overloads: one takes metadata the caller has already loaded, the
        /// other takes only the id.
        /// </summary>
        bool IsLinkAttachment(AttachmentMetadata attachment);

        bool IsLinkAttachment(int attachmentId);

        bool IsContentAttachment(AttachmentMetadata attachment);

        bool IsContentAttachment(int attachmentId);

        /// <summary>
        /// Returns the new attachment's integer id, which the id-based members below take.
        /// </summary>
        int CreateAttachment(AttachmentMetadata metadata, byte[] content);

        bool DeleteAttachment(int attachmentId);

        bool DeleteAttachmentsForOwner(string ownerType, int ownerId);

        /// <summary>
        /// Metadata changes take an AttachmentUpdate rather than AttachmentMetadata, and link
        /// changes go through UpdateAttachmentUrlLink.
        /// </summary>
        bool UpdateAttachment(AttachmentUpdate metadata);

        bool UpdateAttachmentUrlLink(int id, string urlLink);

        /// <summary>
        /// Aktualizuje na serwerze status wysłania załącznika na serwer FileHub.
        /// </summary>
        bool UpdateAttachmentFileHubStatus(int id,
                                              int sentByUserId,
                                              DateTime? sentDateTime,
                                              Guid? fileHubAttachmentId,
                                              string emailRecipients);     
    }
   
}
