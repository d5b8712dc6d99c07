using System;
using System.Collections.Generic;
using PrilaDex.Common.Business.Interfaces.Attachments.DTO;
using Symfonia.Common.DAL;

namespace PrilaDex.Common.Business.Interfaces.Attachments
{
    /// <summary>
    /// The common attachments of the company database by their owner (a table name and a record id), with the e-mail
    /// recipients they were sent to through the file hub: SSCommon.STAttachments, created when missing (no file of
    /// the first commit names the store). The program reads the attachments of an owner; the other requests (adding,
    /// changing and removing attachments, their content and links) have no caller in the program and are not written.
    /// </summary>
    public class AttachmentsRepository : IAttachmentsRepository
    {
        public IEnumerable<AttachmentMetadata> GetAttachmentsByOwner(string ownerName, int ownerId)
        {
            DALSql.Ensure(typeof(AttachmentsRepository).FullName,
                "IF SCHEMA_ID('SSCommon') IS NULL EXEC('CREATE SCHEMA SSCommon');" +
                "IF OBJECT_ID('SSCommon.STAttachments') IS NULL CREATE TABLE SSCommon.STAttachments (Id int IDENTITY PRIMARY KEY," +
                " OwnerName nvarchar(100) NOT NULL, OwnerId int NOT NULL, EmailRecipients nvarchar(max) NULL)");
            return DALSql.Query("SELECT EmailRecipients FROM SSCommon.STAttachments WHERE OwnerName = @p0 AND OwnerId = @p1 ORDER BY Id",
                r => new AttachmentMetadata { EmailRecipients = r["EmailRecipients"] as string }, ownerName ?? string.Empty, ownerId);
        }

        public byte[] GetAttachmentContent(int attachmentId) => throw NotWritten();
        public string GetAttachmentUrlLink(int attachmentId) => throw NotWritten();
        public bool IsLinkAttachment(AttachmentMetadata attachment) => throw NotWritten();
        public bool IsLinkAttachment(int attachmentId) => throw NotWritten();
        public bool IsContentAttachment(AttachmentMetadata attachment) => throw NotWritten();
        public bool IsContentAttachment(int attachmentId) => throw NotWritten();
        public int CreateAttachment(AttachmentMetadata metadata, byte[] content) => throw NotWritten();
        public bool DeleteAttachment(int attachmentId) => throw NotWritten();
        public bool DeleteAttachmentsForOwner(string ownerType, int ownerId) => throw NotWritten();
        public bool UpdateAttachment(AttachmentUpdate metadata) => throw NotWritten();
        public bool UpdateAttachmentUrlLink(int id, string urlLink) => throw NotWritten();
        public bool UpdateAttachmentFileHubStatus(int id, int sentByUserId, DateTime? sentDateTime, Guid? fileHubAttachmentId, string emailRecipients) => throw NotWritten();

        private static NotSupportedException NotWritten() =>
            new NotSupportedException("Ta operacja na załącznikach bazy firmy nie ma w programie wywołania i nie jest napisana.");
    }
}
