/*
 * Base record for a document kind's settings. InventoryDocumentKind and TradeBaseDocumentKind
 * derive from it, so any field added here reaches every kind built on them.
 */
namespace PrilaDex.Handel.Interfaces.DTO
{
    public class DocumentKind
    {
        public int Id { get; set; }
        public short BaseType { get; set; }
        public string DocumentTypeShortcut { get; set; }
        public string NumerationShortcut { get; set; }
        public short Tag { get; set; }
        public int? DepartmentId { get; set; }
        public short PublishInventoryDocumentMode { get; set; }
        /// <summary>
        /// Declared as short here; WaybillDocumentDTO.ReservationType is an int, so copying this
        /// value there widens implicitly.
        /// </summary>
        public short ReservationType { get; set; }
        public short PriceKind { get; set; }
        public string AccountingPattern { get; set; }
    }
}
