using System;
using System.Collections.Generic;
using Symfonia.MF.Reports.Models.Document;

namespace Symfonia.MF.Reports.Models
{
    /// <summary>What a stock document of the order (issue, receipt, scrap receipt, their corrections) is made from, and what it gave.</summary>
    public class MakeInventoryDocumentParam
    {
        public int OrderId { get; set; }

        public Order.Order Order { get; set; }

        public StockDocKind StockDocKind { get; set; }

        /// <summary>The materials of the bill of materials the document is for.</summary>
        public IEnumerable<BomItem> BomItems { get; set; }

        public decimal IncomeQuantity { get; set; }

        /// <summary>Whether the document takes in scrap (<see cref="TrashItem"/>).</summary>
        public bool IsTrashIncome { get; set; }

        public Trash.Trash TrashItem { get; set; }

        /// <summary>The document line a correction corrects.</summary>
        public InventoryDocumentDTO InventoryDocumentToCorrection { get; set; }

        /// <summary>The number of the document a new one takes the place of.</summary>
        public string OldDocument { get; set; }

        public string ContractorCode { get; set; }

        public DateTime? DocumentDate { get; set; }

        public string DocumentSerial { get; set; }

        public string DocumentPrefix { get; set; }

        public bool MakeAssemblyInstruction { get; set; }

        /// <summary>What the made document gave (its numbers and lines).</summary>
        public object Result { get; set; }
    }
}
