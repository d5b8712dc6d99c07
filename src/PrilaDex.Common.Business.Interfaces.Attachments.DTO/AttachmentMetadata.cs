namespace PrilaDex.Common.Business.Interfaces.Attachments.DTO
{
    public class AttachmentMetadata
    {
        /// <summary>The e-mail addresses the attachment was sent to, separated by commas.</summary>
        public string EmailRecipients { get; set; }
    }
}
