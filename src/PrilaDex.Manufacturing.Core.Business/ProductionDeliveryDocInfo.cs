namespace PrilaDex.Manufacturing.Core.Business
{
    /// <summary>One delivery of a stock document line: the delivery, its code, the quantity taken and its price.</summary>
    public class ProductionDeliveryDocInfo
    {
        public struct DeliveryDocKey
        {
            public int DocID { get; set; }
            public int DeliveryID { get; set; }
        }

        public DeliveryDocKey Key { get; set; }
        public string DeliveryCode { get; set; }
        public decimal Qty { get; set; }
        public decimal Price { get; set; }
    }
}
