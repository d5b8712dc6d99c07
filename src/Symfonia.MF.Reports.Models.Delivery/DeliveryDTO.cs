namespace Symfonia.MF.Reports.Models.Delivery
{
    /// <summary>A delivery (lot) taken in by a receipt document, with the order it was made for.</summary>
    public class DeliveryDTO
    {
        public int DeliveryID { get; set; }

        public string DocumentNumber { get; set; }

        public int? OrderType { get; set; }

        public int? OrderExtID { get; set; }

        public string OrderDocNumber { get; set; }

        /// <summary>The line of the receipt document the delivery came in with.</summary>
        public int IncGroupID { get; set; }

        public string ItemCode { get; set; }

        public decimal? QTY { get; set; }

        public string ProdOrders { get; set; }

        public int? SalesOrderLineId { get; set; }

        /// <summary>The delivery's key: <see cref="DeliveryID"/>.</summary>
        public int? Id { get => DeliveryID; set => DeliveryID = value ?? 0; }

        /// <summary>The delivery's code and number, as the ERP keeps them.</summary>
        public string Code { get; set; }

        public string Number { get; set; }

        public int? InventoryId { get; set; }

        /// <summary>The quantity of the delivery released to the document line.</summary>
        public decimal? ReleasedQuantity { get; set; }

        /// <summary>The document line the delivery is listed under.</summary>
        public Document.InventoryDocumentDTO Document { get; set; }

        public bool IsSelected { get; set; }
    }
}
