namespace PrilaDex.Common.Business.Interfaces.Attachments.DTO
{
    public class AttachmentMetadata
    {
    }
}
