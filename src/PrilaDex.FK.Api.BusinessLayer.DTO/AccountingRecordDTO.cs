/*
 * Carries one posting line's data: year and document links, the account split into a synthetic
 * part and five positions, amount, description, period and optional settlement.
 */
using System;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>An accounting record (posting line) of a document.</summary>
    public class AccountingRecordDTO
    {
        public int Id { get; set; }
        public short YearId { get; set; }
        public int DocumentId { get; set; }
        public Guid UniqueDocumentId { get; set; }
        public string Synthetic { get; set; }
        public string Position1 { get; set; }
        public string Position2 { get; set; }
        public string Position3 { get; set; }
        public string Position4 { get; set; }
        public string Position5 { get; set; }
        public decimal Amount { get; set; }
        public string Description { get; set; }
        public DateTime? PeriodDate { get; set; }
        /// <summary>
        /// Null when the record has no settlement.
        /// </summary>
        public int? SettlementId { get; set; }
    }
}
