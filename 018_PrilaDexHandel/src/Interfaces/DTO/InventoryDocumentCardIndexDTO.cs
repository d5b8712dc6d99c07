/*
 * One row of the inventory document card index, where each property is a column value. Dates are
 * nullable and may be empty for a row. Attributes from PrilaDex.Common mark which column holds the
 * catalog path, which holds the kind name, and which column depends on a named visibility check.
 */
using PrilaDex.Common.Interfaces.Attributes;
using System;

namespace PrilaDex.Handel.Interfaces.DTO
{
    public class InventoryDocumentCardIndexDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Tag { get; set; }
        public string SageConnectStatus { get; set; }
        public string DocumentName { get; set; }
        public string Series { get; set; }
        public string DocumentType { get; set; }
        public DateTime? OperationDate { get; set; }
        /// <summary>
        /// The visibility check is named by a string, so renaming the check method is not caught by
        /// the compiler and silently breaks the link.
        /// </summary>
        [CardIndexColumnVisibilityCheck("CheckCanShowNettoColumn")]
        public double Netto { get; set; }
        public string ContractorCode { get; set; }
        public string ContractorName { get; set; }
        public string KHNip { get; set; }
        public string InventoryCode { get; set; }
        public string LoginName { get; set; }
        public string Description { get; set; }
        public DateTime? DueDate { get; set; }
        public string Exported { get; set; }
        public string Corrected { get; set; }
        public string Buffer { get; set; }
        public string SettlementState { get; set; }
        public bool IsActive { get; set; }
        public bool Cancelled { get; set; }
        /// <summary>
        /// Marked as the catalog-name column of the card index.
        /// </summary>
        [CardIndexCatalogNameProperty]
        public string CatalogPath { get; set; }
        /// <summary>
        /// Marked as the kind-name column of the card index.
        /// </summary>
        [CardIndexKindProperty]
        public string KindName { get; set; }
        public string StatusMig { get; set; }
        public DateTime? IssueDate { get; set; }
    }
}
