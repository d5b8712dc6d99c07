/*
 * Declares a single lookup of the documents related to a given document, identified by its id and
 * a Tables value.
 */
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Enums;
using System.Collections.Generic;

namespace PrilaDex.Handel.Core.Interfaces.Services.Documents
{
    public interface IRelatedDocumentsService
    {
        List<RelatedDocuments> GetRelatedDocumentsForDocument(int id, Tables tableid);
    }
}
