namespace Symfonia.PL.Common.eArchive.DTO
{
    /// <summary>The side of an invoice sent to KSeF. Synonyms share one value.</summary>
    public enum InvoiceBoundEnumType
    {
        Sale = 0, Sell = Sale, SaleInvoice = Sale, SellInvoice = Sale, SprzedażA = Sale,
        Purchase = 1, PurchaseInvoice = Purchase, ZakupA = Purchase, Buyer = Purchase
    }

    /// <summary>What an entry of the KSeF sending history is about.</summary>
    public enum KSeFSendingHistoryType
    {
        Document,
        Send,
        Authorization,
        FileHub,
        FileHubAttachments,
        FileHubNotification
    }

    /// <summary>The kind of an entry of the KSeF sending history.</summary>
    public enum KSeFSendingHistoryKind
    {
        Warning,
        Error,
        Customization,
        OwnXMLSchema,
        FileHub,
        SendingOfAttachmentForFileHub
    }
}

namespace Symfonia.PL.Common.eArchive.DTO
{
    /// <summary>The state of an invoice in KSeF, stored with the document as a number (0: never sent).</summary>
    public enum KSeFInvoiceState
    {
        None = 0,
        Unknown,
        SendingPreconditionsWarningOccured,
        CancellingPreconditionsWarningOccured,
        RectifyPreconditionsWarningOccured,
        OccuredErrorKSeF
    }

    /// <summary>The KSeF status of one invoice as the e-archive service answers it.</summary>
    public class InvoiceStatusTypeBaseDTO
    {
        public System.Guid Id { get; set; }
        public object KSeFStatus { get; set; }
        public System.DateTime? KsefDate { get; set; }
        public string KsefNumber { get; set; }
    }
}
