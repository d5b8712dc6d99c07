// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds; written from
// its caller (001 SaleDocumentDataOperationsService refuses to share an attachment marked so) and from 017's
// InvoiceTemplateEmailSendingOption dictionary, whose element 1 is "Nie wysyłaj" (0 default, 2 send).
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    /// <summary>Values of an attachment's ShouldSend.</summary>
    public enum AttachmentsShouldSend
    {
        Default = 0,
        DoNotSend = 1,
        Send = 2
    }

    public static class LoyaltyCardConsts
    {
        /// <summary>Bits of an attachment's ContentType.</summary>
        public enum AttachentType
        {
            /// <summary>The attachment holds a file. The bit is not shown by the code; 1 chosen.</summary>
            File = 1
        }
    }
}
