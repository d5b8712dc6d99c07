/*
 * Maps the header of an inventory document and its positions: numbering, dates, warehouse,
 * contractor, settlement and status flags, with a net value only. It follows the sale and order
 * headers but uses NumerationInventoryId and InventoryId in place of the department fields. It has
 * no VAT or currency fields and keeps the issuer both as IssuerId and as an Issuer text.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.DBO.Documents
{
    public class InventoryDocumentDBO
    {    
        public int Id { get; set; }

        public Guid Guid { get; set; }

        public bool IsActive { get; set; }

        public short BaseType { get; set; }

        public string DocumentTypeShortcut { get; set; }

        public string NumerationShortcut { get; set; }

        public int NumberInNumeration { get; set; }

        public short Period { get; set; }

        public int NumerationInventoryId { get; set; }

        public int? KindId { get; set; }

        public int? CatalogId { get; set; }

        public short Tag { get; set; }

        public string DocumentNumber { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string RecipientName { get; set; }

        public int? InventoryId { get; set; }

        public DateTime? IssueDate { get; set; }

        public DateTime? OperationDate { get; set; }

        public DateTime? Deadline { get; set; }

        public int? ContractorId { get; set; }

        public int? ContractorAddressId { get; set; }

        public bool IsSettled { get; set; }

        public bool IsStoreSettled { get; set; }

        public short ReservationType { get; set; }

        /// <summary>
        /// The only money total on this header. Positions carry their own ValueNet, and nothing
        /// here sums them.
        /// </summary>
        public decimal ValueNet { get; set; }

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

        public string AccountingPattern { get; set; }

        public int? IssuerId { get; set; }

        /// <summary>
        /// Text form of the issuer beside IssuerId; the two are set independently.
        /// </summary>
        public string Issuer { get; set; }

        public int? CreatedBy { get; set; }

        public DateTime? CreationDate { get; set; }

        public int? ModifiedBy { get; set; }

        public DateTime? ModificationDate { get; set; }

        public short RdfState { get; set; }

        /// <summary>
        /// Positive sense, unlike IsNotIssued on the order and sale headers.
        /// </summary>
        public bool IsIssued { get; set; }

        public short Canceled { get; set; }

        public short statusMig { get; set; }

        public short DocumentStatus { get; set; }

        public string DocumentStatusDescription { get; set; }

        public DocumentContractorInfoDBO Contractor { get; set; }

        /// <summary>
        /// This header has only a contractor address and no receiver address.
        /// </summary>
        public DocumentContractorAddressInfoDBO ContractorAddress { get; set; }

        /// <summary>
        /// Null until assigned, since there is no initializer.
        /// </summary>
        public IList<InventoryPositionDBO> Positions { get; set; }
    }
}
