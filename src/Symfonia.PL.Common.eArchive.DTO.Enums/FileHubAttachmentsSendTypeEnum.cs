namespace Symfonia.PL.Common.eArchive.DTO.Enums
{
    /// <summary>Which attachments of a document go to the file hub.</summary>
    public enum FileHubAttachmentsSendTypeEnum
    {
        Blocked = 0,
        Both = 1
    }
}
