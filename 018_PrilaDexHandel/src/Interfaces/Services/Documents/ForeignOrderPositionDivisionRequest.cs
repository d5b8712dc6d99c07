/*
 * Request objects for dividing foreign order positions against advance invoices. The request
 * carries the foreign order positions, the advance invoice sale documents keyed by an integer, one
 * division entry per advance invoice position, the operation arguments and an open dictionary of
 * extra parameters.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
	public class ForeignOrderPositionDivisionRequest
	{
		public List<AdvanceInvoiceDivisionPositionDTO> AdvanceInvoiceDivisionPositions { get; set; }
		public Dictionary<int, SaleDocument> AdvanceInvoiceDocuments { get; set; }
		public List<ForeignOrderPosition> ForeignOrderPositions { get; set; }
		public ExecuteOperationArgs OperationArgs { get; set; }
		public Dictionary<string, object> AdditionalParams { get; set; }
	}

    /// <summary>
    /// Records the old and new state of one advance invoice position's link to a foreign order:
    /// ordinal number, node id and gross value, plus the settled gross value and whether the
    /// position is new.
    /// </summary>
    public class AdvanceInvoiceDivisionPositionDTO
    {
        public int OldForeignOrderOrdinalNumber { get; set; }
        public int NewForeignOrderOrdinalNumber { get; set; }
        public int OldForeignOrderNodeId { get; set; }
        public int NewForeignOrderNodeId { get; set; }
        public int OldForeignOrderPositionId { get; set; }
        public int DocumentId { get; set; }
        public int PositionId { get; set; }
        public bool IsNewPosition { get; set; }
        public decimal SettledValueGross { get; set; }
        public decimal OldValueGross { get; set; }
        public decimal NewValueGross { get; set; }
        public string Description { get; set; }
    }
}
