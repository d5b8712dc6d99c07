/*
 * Defines three carriers for sale documents: a validation finding for a correction document, the
 * full sale document header with its lines, and a set of nullable e-invoice flags. SaleDocumentDBO
 * extends the order header shape with a non-payer contractor, a CIT currency rate, and the
 * statusKsef, numberKsef, dataWystawieniaKsef and guidEarch fields. It also adds archive and
 * correction-kind flags and an amount to pay. Its lines are SalePositionDBO objects, and its
 * parties come as DocumentContractorInfoDBO and DocumentContractorAddressInfoDBO next to their
 * ids.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    /// <summary>
    /// One finding per document and rule. Severity, RuleCode and Message are free text, so no fixed
    /// set of levels is enforced here.
    /// </summary>
    [Serializable]
    public class CorrectionDocumentValidationResultDBO
    {
        public int DocumentId { get; set; }
        public string DocumentNumber { get; set; }
        public string Severity { get; set; }
        public string RuleCode { get; set; }
        public string Message { get; set; }
    }

    [Serializable]
    public class SaleDocumentDBO
    {
        public int Id { get; set; }

        public bool IsActive { get; set; }

        public short BaseType { get; set; }

        public string DocumentTypeShortcut { get; set; }

        public string NumerationShortcut { get; set; }

        public int NumberInNumeration { get; set; }

        public short Period { get; set; }

        public int NumerationDepartmentId { get; set; }

        public int? KindId { get; set; }

        public int? CatalogId { get; set; }

        public short Tag { get; set; }

        public string DocumentNumber { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string RecipientName { get; set; }

        public int? DepartmentId { get; set; }

        public DateTime? IssueDate { get; set; }

        public DateTime? OperationDate { get; set; }

        public DateTime? InRegisterDate { get; set; }

        public int? ContractorId { get; set; }

        public int? ContractorAddressId { get; set; }

        public int? ReceiverId { get; set; }

        public int? ReceiverAddressId { get; set; }

        /// <summary>
        /// A second contractor and address beside the payer ones. IsNonPayerContractorDocument
        /// marks the document separately, and nothing here ties that flag to these ids.
        /// </summary>
        public int? NonPayerContractorId { set; get; }

        public int? NonPayerContractorAddressId { set; get; }

        public bool IsSettled { get; set; }

        public bool IsStoreSettled { get; set; }

        public short ReservationType { get; set; }

        public decimal Discount { get; set; }

        public int? PaymentRegisterId { get; set; }

        public int? PaymentFormId { get; set; }

        public DateTime? Deadline { get; set; }

        public decimal ValueNet { get; set; }

        public decimal ValueVat { get; set; }

        public decimal ValueNetInCurrency { get; set; }

        public decimal ValueGrossInCurrency { get; set; }

        public short PriceKind { get; set; }

        public int? PriceTypeId { get; set; }

        /// <summary>
        /// Id korygowanego dokumentu
        /// </summary>
        public int? CorrectedDocumentId { get; set; }

        /// <summary>
        /// Fakenta
        /// </summary>
        public bool FkExported { get; set; }

        /// <summary>
        /// HM
        /// </summary>
        public bool HmImported { get; set; }

        public short FiscalizationState { get; set; }

        public short PublishInventoryDocumentMode { get; set; }

        public int Receipt { get; set; }

        public string Currency { get; set; }

        /// <summary>
        /// Two rates are kept side by side, one named for VAT and one for CIT, and nothing here
        /// relates them.
        /// </summary>
        public decimal CurrencyRateVAT { get; set; }

        public decimal CurrencyRateCIT { get; set; }

        public string AccountingPattern { get; set; }

        public int? IssuerId { get; set; }

        public int? CreatedBy { get; set; }

        public DateTime? CreationDate { get; set; }

        public int? ModifiedBy { get; set; }

        public DateTime? ModificationDate { get; set; }

        public short RdfState { get; set; }

        /// <summary>
        /// eInvoiceState and statusKsef keep lower-camel names, which KsefDocumentInfoDBO writes as
        /// EInvoiceState and StatusKsef.
        /// </summary>
        public short eInvoiceState { get; set; }

        public bool IsNotIssued { get; set; }

        /// <summary>
        /// Canceled is a short rather than a bool, so it can hold more than two states.
        /// </summary>
        public short Canceled { get; set; }

        public short statusMig { get; set; }

        public int? statusKsef { get; set; }

        public DateTime? dataWystawieniaKsef { get; set; }

        public Guid? guidEarch { get; set; }

        public string numberKsef { get; set; }

        public short CalculateVatMethod { get; set; }

        /// <summary>
        /// Nullable, unlike the other money fields, so null here is distinct from an amount of 0.
        /// </summary>
        public decimal? AmountToPay { get; set; }

        public short DocumentStatus { get; set; }

        public string DocumentStatusDescription { get; set; }

        public Guid Guid { get; set; }

        public DocumentContractorInfoDBO Contractor { get; set; }

        public DocumentContractorAddressInfoDBO ContractorAddress { get; set; }

        public DocumentContractorAddressInfoDBO ReceiverAddress { get; set; }

        /// <summary>
        /// Null until assigned, as there is no initializer.
        /// </summary>
        public IList<SalePositionDBO> Positions { get; set; }
        /// <summary>
        /// Private setter: code outside this class can read it but not assign it.
        /// </summary>
        public bool FromFiscalReceipt { get; private set; }
        public bool SplitPayment { get;set; }
        public string JpkV7 { get; set; }
        public bool IsArchived { get; set; }
        public bool IsGroupCorrection { get; set; }
        public bool IsBonusCorrection { get; set; }
        public bool IsContractorAnonimized { get; set; }

        public bool IsNonPayerContractorDocument { get; set; }
    }


    /// <summary>
    /// Each flag is a nullable bool, so a state can be true, false, or null when it was not set.
    /// </summary>
    public class SaleDocumentEInvoiceInformationDBO
    {
        public bool? IsSigned { set; get; }
        public bool? IsSent { set; get; }
        public bool? IsElectronic { set; get; }
        public bool? IsConfirmed { set; get; }
        public bool? IsCanceled { set; get; }
    }
}
