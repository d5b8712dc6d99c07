/*
 * Builds the full sale-document contract from shared document, contractor, delivery, payment,
 * attachment, notice and additional-field interfaces plus the position list, and adds sale-only
 * header fields such as amount to pay, settlement, fiscalization state and split payment. A
 * separate interface holds the document's KSeF status, KSeF issue date, GUID and number.
 */
using System;
using PrilaDex.Handel.Interfaces.DTO.AdditionalFields;
using PrilaDex.Handel.Interfaces.DTO.Attachments;
using PrilaDex.Handel.Interfaces.DTO.Notices;
using PrilaDex.Handel.Interfaces.DTO.Positions;

namespace PrilaDex.Handel.Interfaces.DTO.Sale
{
    public interface ISaleDocumentDTO : ICommonSaleDocumentDTO, IDocumentDTO, IAttachmentsDTO, INoticeDTO, IAdditionalFieldsDTO, IExtraData, IContractorData, IDeliveryData, ISalePositionsDTO, IPaymentDataDTO
    {
        decimal? AmountToPay { get; set; }
        bool IsSettled { get; set; }
        bool FromFiscalReceipt { get; set; }
        string AccountingPattern { get; set; }
        int ReservationType { get; set; }

        short FiscalizationState { get; set; }
        short PublishInventoryDocumentMode { get; set; }
        bool SplitPayment { get; set; }
        string JpkV7 { get; set; }

    }

    public interface ISaleDocumentKsefDTO
    {

        int statusKsef { get; set; }
        DateTime? dataWystawieniaKsef { get; set; }
        Guid guidEarch { get; set; }

        string numberKsef { get; set; }
    }
}
