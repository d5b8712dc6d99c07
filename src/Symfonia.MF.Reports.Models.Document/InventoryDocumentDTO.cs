using System;
using System.Collections.ObjectModel;
using Symfonia.MF.Reports.Models.Delivery;

namespace Symfonia.MF.Reports.Models.Document
{
    /// <summary>A line of a stock document of an order as the terminal lists it (to correct it or print its labels).</summary>
    public class InventoryDocumentDTO
    {
        public int ID { get; set; }

        public DateTime? DocumentDate { get; set; }

        public string DocumentNumber { get; set; }

        public string InternalDocId { get; set; }

        /// <summary>The warehouse.</summary>
        public int? InventoryId { get; set; }

        /// <summary>The warehouse's code.</summary>
        public string InventoryCode { get; set; }

        public decimal? QTY { get; set; }

        public decimal? QtyAfterCorrection { get; set; }

        public bool IsCorrection { get; set; }

        public StockDocKind StockDocKind { get; set; }

        public int StockDockId { get; set; }

        public int StockDocLineID { get; set; }

        public string CorrectionToNr { get; set; }

        public int CorrectionToId { get; set; }

        public int CorrectionToLineId { get; set; }

        public int? BomLineID { get; set; }

        public int? TrashLine { get; set; }

        public int? DeliveryId { get; set; }

        public int? ItemId { get; set; }

        public string Attribute1 { get; set; }

        public string ContractorCode { get; set; }

        public string ExternalCode { get; set; }

        public ObservableCollection<DeliveryDTO> Deliveries { get; set; }

        /// <summary>Whether the line may be chosen on the screen, and whether it is.</summary>
        public bool IsEnabled { get; set; } = true;

        public bool IsSelected { get; set; }
    }
}
