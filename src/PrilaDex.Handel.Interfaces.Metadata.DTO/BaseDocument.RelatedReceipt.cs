// The receipt a document was issued from: its related documents carry it in the group captioned "Paragon"
// (RelatedDocumentsTypes.Receipt of the application layer), as the other groups are found by caption.
using System.Linq;

namespace PrilaDex.Handel.Interfaces.Metadata.DTO
{
    public partial class BaseDocument
    {
        /// <summary>The related receipt of the document, or null when it was not issued from a receipt.</summary>
        public RelatedDocument GetRelatedReceipt()
        {
            return RelatedDocuments.GetItems<RelatedDocument>().FirstOrDefault(d => d.DocumentType.Value == "Paragon");
        }
    }
}
