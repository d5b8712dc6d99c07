using System;
using System.Collections.Generic;
using PrilaDex.Common.Business.Interfaces.Attachments.DTO;

namespace PrilaDex.Common.Business.Interfaces.Attachments
{
    /// <summary>
    /// Stand-in for the common attachment store of the company database, whose tables no file of the first
    /// commit gives: each request says so.
    /// </summary>
    public class AttachmentsRepository : IAttachmentsRepository
    {
        public IEnumerable<AttachmentMetadata> GetAttachmentsByOwner(string ownerName, int ownerId) => throw NotHere();
        public byte[] GetAttachmentContent(int attachmentId) => throw NotHere();
        public string GetAttachmentUrlLink(int attachmentId) => throw NotHere();
        public bool IsLinkAttachment(AttachmentMetadata attachment) => throw NotHere();
        public bool IsLinkAttachment(int attachmentId) => throw NotHere();
        public bool IsContentAttachment(AttachmentMetadata attachment) => throw NotHere();
        public bool IsContentAttachment(int attachmentId) => throw NotHere();
        public int CreateAttachment(AttachmentMetadata metadata, byte[] content) => throw NotHere();
        public bool DeleteAttachment(int attachmentId) => throw NotHere();
        public bool DeleteAttachmentsForOwner(string ownerType, int ownerId) => throw NotHere();
        public bool UpdateAttachment(AttachmentUpdate metadata) => throw NotHere();
        public bool UpdateAttachmentUrlLink(int id, string urlLink) => throw NotHere();
        public bool UpdateAttachmentFileHubStatus(int id, int sentByUserId, DateTime? sentDateTime, Guid? fileHubAttachmentId, string emailRecipients) => throw NotHere();

        private static NotSupportedException NotHere() =>
            new NotSupportedException("Magazyn załączników bazy firmy nie jest tu opisany: nie ma go w tym programie.");
    }
}
