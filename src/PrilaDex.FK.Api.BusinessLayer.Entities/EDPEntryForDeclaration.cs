namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>An EDP entry as a declaration check sums it: amount and the document it comes from.</summary>
    public class EDPEntryForDeclaration
    {
        public int Id { get; set; }
        public int DocumentID { get; set; }
        public int DocumentYearID { get; set; }
        public decimal Amount { get; set; }
        /// <summary>1 when the entry is settled after the end of the accounting year.</summary>
        public int SettledAfterAccYear { get; set; }
    }
}
