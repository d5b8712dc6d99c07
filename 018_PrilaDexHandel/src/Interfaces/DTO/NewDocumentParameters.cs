/*
 * Optional document type, catalog and kind ids for creating a new document; each one may be null.
 */
namespace PrilaDex.Handel.Interfaces.DTO
{
    public class NewDocumentParameters
    {
        public int? DocumentTypeId { get; set; }
        public int? CatalogId { get; set; }
        public int? KindId { get; set; }
    }
}
