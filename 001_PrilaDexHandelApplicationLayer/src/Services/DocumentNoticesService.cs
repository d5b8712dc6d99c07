/*
 * Reads and writes a document's note, identified by document id and table id, by handing each call
 * unchanged to the notes repository.
 */
using PrilaDex.Handel.Core.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class DocumentNoticesService : IDocumentNoticesService
    {
        private readonly IDocumentNoticesRepository noticesRepository;

        public DocumentNoticesService(IDocumentNoticesRepository noticesRepository)
        {
            this.noticesRepository = noticesRepository;
        }

        /// <summary>
        /// Nothing is validated here, so null or empty content goes to the repository exactly as
        /// given.
        /// </summary>
        public void UpdateDocumentNote(int documentId, int tableId, string content)
        {
            noticesRepository.UpdateDocumentNote(documentId, tableId, content);
        }

        public string GetNoteForDocument(int documentId, int tableId)
        {
            return noticesRepository.GetNoteForDocument(documentId, tableId);
        }
    }
}
