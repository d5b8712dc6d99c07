namespace PrilaDex.Manufacturing.Core.Enums
{
    /// <summary>
    /// Values of an attachment's PictureType column. The attachments window saves every file it keeps
    /// in the database with type 1 (frmAddDocument.PicureType), a generated PDF among them.
    /// </summary>
    public static class ProductionAttachmentPictureType
    {
        public const int Pdf = 1;
    }
}
