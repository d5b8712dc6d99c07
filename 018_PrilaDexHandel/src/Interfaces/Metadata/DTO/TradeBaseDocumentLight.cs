/*
 * Describes a trade document in light form. It extends the base light document with receiver,
 * non-payer contractor, payment, value, currency, KSeF, correction and external-id fields, plus
 * nested positions, payments and VAT rates. A static array names the scalar properties this level
 * adds. The Props accessor combines that array with the base class list through
 * LightDataRow.MergeProps, so a caller asking this type for its property names gets both levels.
 * Apart from that merged name list, the class holds data only.
 */
using PrilaDex.Common.Metadata.API.Services;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public class TradeBaseDocumentLight : BaseDocumentLight
    {
        /// <summary>
        /// Names are taken with nameof, so renaming a property updates its entry here. Only scalar
        /// properties appear: ReceiverData, NonPayerContractorData, DocumentPositions, Payments and
        /// VatRates are not listed. Because the array is protected, a derived class can reach it to
        /// build its own list the same way.
        /// </summary>
        protected static readonly string[] LocalProps =
        {
            nameof(ReceiverId),
            nameof(ReceiverAddressName),
            nameof(NonPayerContractorId),
            nameof(NonPayerContractorAddressName),
            nameof(IsNonPayerContractorDocument),
            nameof(PayRegistryId),
            nameof(PaymentFormClientId),
            nameof(PaymentDeadline),
            nameof(ValueVat),
            nameof(ValueGross),
            nameof(ValuePLN),
            nameof(ValueVatPLN),
            nameof(ValueGrossPLN),
            nameof(PriceKind),
            nameof(JPK_V7),
            nameof(JPK),
            nameof(Currency),
            nameof(ExchangeRate),
            nameof(CalculateVatMethod),
            nameof(InventorySettlementStatus),
            nameof(InRegisterDate),
            nameof(RegisterMethod),
            nameof(CashSettled),
            nameof(PublishInventoryDocumentMode),
            nameof(SplitPayment),
            nameof(CorrectionCause),
            nameof(StatusKsef),
            nameof(NumberKsef),
            nameof(DataWystawieniaKsef),
            nameof(IsGuidEarchFilled),
            nameof(DigitalInvoice),
            nameof(IsGroupCorrection),
            nameof(IsBonusCorrection),
            nameof(RDFStatus),
            nameof(ExchangeRatePIT),
            nameof(ToPay),
            nameof(PaymentsSum),
            nameof(RelatedToInventoryDocument),
            nameof(IsVatModifiedManually),
            nameof(TypeExternal),
            nameof(IdExternal),
            nameof(Id2External),
            nameof(IsSmeProcedure)
        };

        /// <summary>
        /// Nullable, so a document may carry no receiver id. The non-payer contractor id follows
        /// the same rule.
        /// </summary>
        public int? ReceiverId { get; set; }
        public string ReceiverAddressName { get; set; }
        public DocumentContractorDataLight ReceiverData { get; set; }
        public int? NonPayerContractorId { get; set; }
        public string NonPayerContractorAddressName { get; set; }
        public DocumentContractorDataLight NonPayerContractorData { get; set; }
        public bool IsNonPayerContractorDocument { get; set; }
        public int PayRegistryId { get; set; }
        public int PaymentFormClientId { get; set; }
        public DateTime? PaymentDeadline { get; set; }
        public decimal ValueVat { get; set; }
        public decimal ValueGross { get; set; }
        /// <summary>
        /// The PLN amounts sit beside the amounts in the document currency. Nothing here converts
        /// one into the other, so whoever fills the object sets both.
        /// </summary>
        public decimal ValuePLN { get; set; }
        public decimal ValueVatPLN { get; set; }
        public decimal ValueGrossPLN { get; set; }
        public int PriceKind { get; set; }
        public string JPK_V7 { get; set; }
        public short JPK { get; set; }
        public string Currency { get; set; }
        public decimal? ExchangeRate { get; set; }
        public int CalculateVatMethod { get; set; }
        public short InventorySettlementStatus { get; set; }
        public DateTime? InRegisterDate { get; set; }
        public int RegisterMethod { get; set; }
        public short CashSettled { get; set; }
        public short PublishInventoryDocumentMode { get; set; }
        public bool SplitPayment { get; set; }
        public string CorrectionCause { get; set; }
        /// <summary>
        /// Positions, payments and VAT rates start as null. Nothing in this class allocates these
        /// lists, so code that reads them must handle null.
        /// </summary>
        public List<TradeBasePositionLight> DocumentPositions { get; set; }
        public List<PaymentLight> Payments { get; set; }
        public List<VatRateLight> VatRates { get; set; }
        public int? StatusKsef { get; set; }
        public string NumberKsef { get; set; }
        public DateTime? DataWystawieniaKsef { get; set; }
        public bool IsGuidEarchFilled { get; set; }
        public short DigitalInvoice { get; set; }
        public bool IsGroupCorrection { get; set; }
        public bool IsBonusCorrection { get; set; }
        public short RDFStatus { get; set; }
        public decimal? ExchangeRatePIT { get; set; }
        public decimal ToPay { get; set; }
        public decimal PaymentsSum { get; set; }
        public bool RelatedToInventoryDocument { get; set; }
        public bool IsVatModifiedManually { get; set; }
        public int TypeExternal { get; set; }
        public int? IdExternal { get; set; }
        public string Id2External { get; set; }
        public bool IsSmeProcedure { get; set; }

        /// <summary>
        /// The new modifier hides BaseDocumentLight.Props, so the list a caller gets depends on the
        /// static type named. TradeBaseDocumentLight.Props includes LocalProps;
        /// BaseDocumentLight.Props does not. The expression body runs MergeProps on every access
        /// rather than caching the result.
        /// </summary>
        public static new string[] Props => LightDataRow.MergeProps(LocalProps, BaseDocumentLight.Props);
    }
}
