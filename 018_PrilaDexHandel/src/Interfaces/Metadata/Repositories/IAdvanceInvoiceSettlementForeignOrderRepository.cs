/*
 * Reads and writes links between advance invoice settlements and foreign order positions, keyed
 * mostly by foreign order position id. Add and Update report success as bool. The Is... checks
 * answer whether any advance invoice for a position has been issued or corrected, or whether one
 * is fiscal; the fiscal check takes its own key, described on it.
 */
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.Interfaces.Metadata.Repositories
{
    public interface IAdvanceInvoiceSettlementForeignOrderRepository
    {
        bool AddAdvanceInvoiceSettlementForeignOrder(int docId, int nodeId, int foreignOrderPositionId);
        /// <summary>
        /// Keyed by sale position id, unlike the add call, which takes a document id and a node id.
        /// </summary>
        bool UpdateAdvanceInvoiceSettlementForeignOrder(int salePositionId, int foreignOrderPositionId);
        List<AdvanceInvoiceSettlementForeignOrderDTO> GetAdvanceInvoiceSettlementForeignOrder(int foreignOrderPositionId);
        IEnumerable<AdvanceInvoicePositionsDTO> GetForeignOrderPositionAdvanceInvoices(int foreignOrderPositionId);
        bool IsAnyForeignOrderPositionAdvanceInvoiceIssued(int foreignOrderPositionId);
        bool IsAnyForeignOrderPositionAdvanceInvoiceCorrected(int foreignOrderPositionId);

        /// <summary>
        /// Checks if for given ZP, there is an issued/settled foreign advance reference.
        /// </summary>
        /// <param name="zpId">IdDeklaracji for ZPto check</param>
        bool IsAnyForeignOrderPositionAdvanceInvoiceFiscal(int zpId);
    }
}
