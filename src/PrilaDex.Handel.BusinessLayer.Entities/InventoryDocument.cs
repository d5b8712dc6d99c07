// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities.Documents;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    /// <summary>
    /// An inventory document record whose fields largely match AccountingDocument, but with
    /// differences in type and name. Here Net and the value fields are decimal, ContractorAddress
    /// is text, and the creation date is named CreatedDate.
    /// </summary>
    public class InventoryDocument : IDocumentBase
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }
        public short Flag { get; set; }
        public int SubType { get; set; }
        public short Type { get; set; }
        public string Tag { get; set; }
        public int Kind { get; set; }
        public int Catalog { get; set; }
        public string Info { get; set; }
        public string DocumentNumber { get; set; }
        public string NumerationShortcut { get; set; }
        public int NumberInNumeration { get; set; }
        public short Period { get; set; }
        public int NumerationDepartmentId { get; set; }
        public DateTime? IssueDate { get; set; }
        public DateTime? OperationDate { get; set; }
        public int? ContractorId { get; set; }
        /// <summary>
        /// ContractorAddress and ContractorDepartment are plain text rather than Address
        /// references, so no Address object is reachable from this document.
        /// </summary>
        public string ContractorAddress { get; set; }
        public string ContractorDepartment { get; set; }
        public bool IsSettled { get; set; }
        public int SettlementKind { get; set; }
        /// <summary>
        /// Term is not nullable, so an unset term reads as 0.
        /// </summary>
        public int Term { get; set; }
        public decimal Net { get; set; }
        public string RecipientName { get; set; }
        public string DocumentSubtypeShortcut { get; set; }
        public int PricesGroup { get; set; }
        public int? VatRegister { get; set; }
        public int? CorrectedDocumentId { get; set; }
        public int FkFlag { get; set; }
        public decimal ValueWZ { get; set; }
        public int? StoreId { get; set; }
        public decimal Income { get; set; }
        public decimal Expenditure { get; set; }
        public decimal ValueCorrection { get; set; }
        public string AccountingPattern { get; set; }
        /// <summary>
        /// IsNotIssued and Canceled are short, while AccountingPosition.IsNotIssued is bool, so
        /// moving the value between them needs a conversion.
        /// </summary>
        public short IsNotIssued { get; set; }
        public int StoreReckoningFlag { get; set; }
        public int Super { get; set; }
        public short Canceled { get; set; }
        public int? IssuerId { get; set; }
        public int? CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public int? ModifiedBy { get; set; }
        public DateTime? ModificationDate { get; set; }
        public short RdfState { get; set; }
        /// <summary>
        /// Guid is not nullable, so a new instance holds the default Guid until one is assigned.
        /// </summary>
        public Guid Guid { get; set; }
        /// <summary>
        /// Like AccountingDocument.SetCatalogId, this writes catalogId into Catalog unchecked.
        /// </summary>
        public void SetCatalogId(int catalogId) => Catalog = catalogId;
    }
}
