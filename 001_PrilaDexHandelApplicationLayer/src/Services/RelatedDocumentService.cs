/*
 * Passes a request for the documents related to one document, identified by its id and table,
 * straight to the repository and returns the repository's list unchanged.
 */
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Repositories;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Services
{
    public class RelatedDocumentService : Core.Interfaces.Services.Documents.IRelatedDocumentsService
    {
        private readonly IRelatedDocumentsRepository relatedDocumentsRepository;
        public RelatedDocumentService(IRelatedDocumentsRepository relatedDocumentsRepository)
        {
            this.relatedDocumentsRepository = relatedDocumentsRepository;
        }

        public List<RelatedDocuments> GetRelatedDocumentsForDocument(int id, Tables tableid)
        {
            return this.relatedDocumentsRepository.GetRelatedDocumentsForDocument(id, tableid);
        }
    }
}
