/*
 * Holds one document header as settable properties: identity (Id within YearId, plus a Guid),
 * shortcut and pattern, numbering, dates, flags, contractor links and KSeF data.
 */
using System;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>An accounting document's header as read from and written to the FK database.</summary>
    public class DocumentDTO
    {
        public int Id { get; set; }
        /// <summary>
        /// YearId plus a YearIterator step gives the target year that
        /// DocumentDefinitionValidationService checks.
        /// </summary>
        public short YearId { get; set; }
        public Guid UniqueDocumentId { get; set; }
        /// <summary>
        /// Holds a DocumentSource value as its underlying byte: 0 journal, 1 buffer, 2 definitions.
        /// </summary>
        public byte Source { get; set; }
        public string Shortcut { get; set; }
        public DocumentPattern Pattern { get; set; }
        public string Name { get; set; }
        public int Number { get; set; }
        public short? Period { get; set; }
        public DateTime? PeriodDate { get; set; }
        public DateTime? DocumentDate { get; set; }
        public DateTime? OperationDate { get; set; }
        public DateTime? PayDate { get; set; }
        public int? PaymentTerm { get; set; }
        public int Flag { get; set; }
        public int Errors { get; set; }
        public int Automatical { get; set; }
        public int DocumentRepositoryStatus { get; set; }
        public int? ContractorId { get; set; }
        public int? ContractorDataId { get; set; }
        public string Nip { get; set; }
        public int KsefStatus { get; set; }
        public string KsefNumber { get; set; }
        public DateTime? KsefDate { get; set; }
        public string KsefCorrectionNumber { get; set; }
    }
}
