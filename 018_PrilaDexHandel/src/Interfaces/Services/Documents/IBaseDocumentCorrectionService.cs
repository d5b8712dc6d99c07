/*
 * Declares opening a correction document by id in a named trade view. It also checks whether a
 * document has related published documents in the buffer, filtered by table and by related type
 * ids.
 */
namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    using System.Collections.Generic;
    using PrilaDex.Common.Interfaces.CardIndex;
    using PrilaDex.Handel.Interfaces.Enums;

    public interface IBaseDocumentCorrectionService
    {
        CardIndexViewOpenResult OpenCorrectionDoc(int correctionId, string tradeViewName);

        bool HasRelatedPublishedDocsInBuffer(int docId, Tables table, List<int> relatedTypes);
    }
}
