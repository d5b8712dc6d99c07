/*
 * Lists positions related to a foreign order, optionally narrowed by position and sale document,
 * and returns a string for a related document in the buffer.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public interface IRelatedForeignOrderRepository
    {
        IList<ReleatedForeignOrderPositionDto> GetRelatedForeignOrderPositions(int foreignOrderDocumentId, int? foreignOrderPositionId, int? saleDocumentId = null);
        string GetForeignOrderRelatedDocumentInBuffer(bool foreignOrder, int documentId);
    }
}
