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
    }
}
