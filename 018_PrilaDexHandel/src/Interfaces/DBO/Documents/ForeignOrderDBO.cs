/*
 * Maps the header of a foreign order: numbering, dates, parties, payment, net and VAT totals in
 * base and document currency, export and status flags, and its positions. Ids such as ContractorId
 * sit next to the loaded Contractor, ContractorAddress and ReceiverAddress objects, and nothing
 * here keeps the ids and objects in step. OwnOrderDBO has almost the same shape and reuses
 * ForeignOrderPositionDBO for its lines.
 */
using System;
using System.Collections.Generic;
using Symfonia.PL.Common.eArchive.DTO;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    public class ForeignOrderDBO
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

        /// <summary>
        /// The full number text is stored beside its parts (series shortcut, number in series,
        /// period), and nothing in this class derives one from the others.
        /// </summary>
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

        public bool IsSettled { get; set; }

        public bool IsStoreSettled { get; set; }

        public short ReservationType { get; set; }

        public decimal Discount { get; set; }

        public int? PaymentRegisterId { get; set; }

        public int? PaymentFormId { get; set; }

        public DateTime? Deadline { get; set; }

        /// <summary>
        /// Only net and VAT are kept in base currency, while the currency side keeps net and gross
        /// instead.
        /// </summary>
        public decimal ValueNet { get; set; }

        public decimal ValueVat { get; set; }

        public decimal ValueNetInCurrency { get; set; }

        public decimal ValueGrossInCurrency { get; set; }

        /// <summary>
        /// A raw short here, while DocumentContractorInfoDBO exposes PriceKind as an enum, so
        /// moving a value between them needs a cast.
        /// </summary>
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

        public int Receipt { get; set; }

        public string Currency { get; set; }

        public decimal CurrencyRateVAT { get; set; }

        public string AccountingPattern { get; set; }

        public int? IssuerId { get; set; }

        public int? CreatedBy { get; set; }

        public DateTime? CreationDate { get; set; }

        public int? ModifiedBy { get; set; }

        public DateTime? ModificationDate { get; set; }

        public short RdfState { get; set; }

        /// <summary>
        /// Named in the negative: true means not issued, the reverse of
        /// InventoryDocumentDBO.IsIssued.
        /// </summary>
        public bool IsNotIssued { get; set; }

        public short Canceled { get; set; }

        public short statusMig { get; set; }

        public short CalculateVatMethod { get; set; }

        public short DocumentStatus { get; set; }

        public string DocumentStatusDescription { get; set; }

        public Guid Guid { get; set; }

        public DocumentContractorInfoDBO Contractor { get; set; }

        public DocumentContractorAddressInfoDBO ContractorAddress { get; set; }

        public DocumentContractorAddressInfoDBO ReceiverAddress { get; set; }

        /// <summary>
        /// Has no initializer, so it is null until a caller assigns a list.
        /// </summary>
        public IList<ForeignOrderPositionDBO> Positions { get; set; }

        /// <summary>
        /// A bool here, whereas the contractor info keeps SplitPayment as a nullable short.
        /// </summary>
        public bool SplitPayment { get; set; }

        public bool ZeroVatRate { get; set; }
    }
}
