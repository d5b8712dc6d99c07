// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using PrilaDex.Handel.BusinessLayer.Enums;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// Settings of one document type: its registers, linked types and numerations, tax procedure
    /// flags, and the numerations attached to it. It holds no logic of its own.
    /// </summary>
    public class DocumentType
    {
        public int Id { get; set; }
        public short Flag { get; set; }
        public bool Active { get; set; }
        public short BaseType { get; set; }
        /// <summary>
        /// This DocumentTypeEnum comes through the Enums using directive. The DocumentTypeEnum
        /// nested inside EntityEnum, with codes 33 and 45, cannot be reached by this simple name.
        /// </summary>
        public DocumentTypeEnum Type { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Every register id here is nullable, so a type may leave any of RegisterId,
        /// RegisterIdAccured, RegisterIdNp, RegisterIdOO and RegisterIdSme unset.
        /// </summary>
        public int? RegisterId { get; set; }
        public int? RegisterIdAccured { get; set; }
        public int? RegisterIdNp { get; set; }
        public int? RegisterIdOO { get; set; }
        public short DeadlineDays { get; set; }
        public int? AccountingSchemaId { get; set; }
        public string JpkV7Initial { get; set; }
        public PrilaDex.Handel.BusinessLayer.Enums.DocumentTypeInRegisterDateEnum? InRegisterDate { get; set; }
        /// <summary>
        /// The associated ids form two independent pairs, each a document id with its numeration
        /// id.
        /// </summary>
        public int? AssociatedDocId { get; set; }
        public int? AssociatedDocumentNumerationId { get; set; }
        public int? AssociatedDocId2 { get; set; }
        public int? AssociatedDocumentNumerationId2 { get; set; }
        public int? BillingPeriod { get; set; }
        public int? BillingPeriodType { get; set; }
        public int? BillingPeriodTypeSeries { get; set; }
        public int? AdvanceInvoiceTypeId { get; set; }
        public int? FinalAdvanceInvoiceTypeId { get; set; }
        public int? CorrectionTypeId { get; set; }
        public int? CorrectionDocumentNumerationId { get; set; }
        public bool IsOssProcedure { get; set; }
        public bool IsSmeProcedure { get; set; }
        public bool IsNonPayerContractorDocument { get; set; }
        public int? RegisterIdSme { get; set; }
        public int? NpTaxCategoryId { get; set; }
        public short jpkRodzaj { get; set; }
        public bool IsIssuedByBuyer { get; set; }
        public bool SelfTaxation { get; set; }
        public bool ZeroVatRate { get; set; }
        public bool IsFiscal { get; set; }
        public int? ZeroTaxCategoryId { get; set; }
        /// <summary>
        /// The list is created along with the object, so a new DocumentType starts with an empty,
        /// non-null collection; it becomes null only if null is assigned.
        /// </summary>
        public virtual ICollection<DocumentNumeration> DocumentNumerations { get; set; } = new List<DocumentNumeration>();
    }
}
