/*
 * Deletes the empty positions of a document and then has IDocumentPositionsIndexer renumber the
 * remaining ones. The renumbering runs only when at least one position was actually deleted.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class DocumentPositionsRemover : IDocumentPositionsRemover
    {
        private readonly IDocumentPositionsIndexer documentPositionsIndexer;
        
        public DocumentPositionsRemover(IDocumentPositionsIndexer documentPositionsIndexer)
        {
            this.documentPositionsIndexer = documentPositionsIndexer;
        }
        
        public void RemoveEmptyPositions(BaseDocument doc)
        {
            bool positionsRemoved = false;
            // The light list is read once. A null result means there is nothing to check, and no
            // reindexing happens.
            var positions = doc.DocumentPositions.GetItems<BasePositionLight>(BasePositionLightPropertyHelper.GetRemoveOperationProperties);
            if (positions == null) { return; }
            // Walks backwards so each deletion does not shift indexes still to be visited. With
            // empties at 1 and 2 of four positions, index 2 is deleted first and index 1 still
            // points at the right item. This relies on the list matching doc.DocumentPositions
            // index for index.
            for (int i = positions.Count - 1; i >= 0; i--)
            {
                if (positions[i].IsEmpty()) 
                {
                    doc.DocumentPositions.Delete(i);
                    positionsRemoved = true;
                }
            }

            if (!positionsRemoved) { return; }

            documentPositionsIndexer.ReindexPositions(doc);
        }
    }
}
