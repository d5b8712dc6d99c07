/*
 * Holds one EDP entry as settable properties, with two read-only checks of its category.
 */
using System;
using PrilaDex.FK.Api.Interfaces.Enums;

namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>One tax-difference (EDP) entry: its amount, category, period and where it comes from
    /// (document, declaration or settlement).</summary>
    public class EDPEntryDTO
    {
        /// <summary>0 for an entry not saved yet.</summary>
        public int Id { get; set; }
        /// <summary>
        /// The document, declaration and settlement links are all optional, so any combination of
        /// them may be set.
        /// </summary>
        public int? YearId { get; set; }
        public int? DocumentId { get; set; }
        public string DocumentNumber { get; set; }
        public DateTime? DocumentDate { get; set; }
        public DateTime? OperationDate { get; set; }
        public int? DeclarationId { get; set; }
        public int? DeclarationField { get; set; }
        public int? SettlementId { get; set; }
        public int? IdForSettlement { get; set; }
        /// <summary>
        /// Null when no category is chosen; a lifted == against null is false, so both category
        /// checks below then return false.
        /// </summary>
        public EDPCategory? CategoryId { get; set; }
        public EDPStatus StatusId { get; set; }
        public DateTime? PeriodDate { get; set; }
        public DateTime CreationDate { get; set; }
        public string Description { get; set; }
        public double Amount { get; set; }
        public double? AutomaticallyCalculatedAmount { get; set; }
        public string Account { get; set; }
        public int? ContractorId { get; set; }
        public string ContractorName { get; set; }
        public string ContractorNIP { get; set; }
        public int UserId { get; set; }

        public bool IsEDPExchangeDifferencesCategory => CategoryId == EDPCategory.ExchangeDifferences;

        public bool IsEDPEstonianCITCategory => CategoryId == EDPCategory.Podatek_CIT_od_zysków_NFO;
    }
}
