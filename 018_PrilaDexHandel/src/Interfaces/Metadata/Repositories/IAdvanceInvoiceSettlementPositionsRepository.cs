/*
 * Updates settlement positions from a document XML string together with a DataTable of positions.
 */
using System.Data;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public interface IAdvanceInvoiceSettlementPositionsRepository
    {
        void UpdateAdvanceInvoiceSettlementPositions(string docXml, DataTable positionsTable);
    }
}
