// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.DTO
{
    /// <summary>
    /// Settlement of an inventory position's operation, as GetInventoryPositionSettlement reads it
    /// (the columns of its query).
    /// </summary>
    public class InventoryPositionSettlementDTO
    {
        public decimal Quantity { get; set; }
        public decimal CompletedQuantity { get; set; }
        public decimal RemainingQuantity { get; set; }
    }
}
