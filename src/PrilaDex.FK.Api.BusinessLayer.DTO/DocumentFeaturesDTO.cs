namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>Features of a document, attached to it by Parent (the document id).</summary>
    public class DocumentFeaturesDTO
    {
        public short YearId { get; set; }
        public int Parent { get; set; }
    }
}
