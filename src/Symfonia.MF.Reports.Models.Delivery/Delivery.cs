namespace Symfonia.MF.Reports.Models.Delivery
{
    /// <summary>A delivery (lot) of a product in a warehouse, with the quantity left of it.</summary>
    public class Delivery
    {
        public int Id { get; set; }

        public int InventoryId { get; set; }

        public int ProductId { get; set; }

        public decimal ProductState { get; set; }

        /// <summary>The delivery's code (HM.DW.kod), kept on the issue line.</summary>
        public string Code { get; set; }

        /// <summary>The quantity the worker issues from this delivery.</summary>
        public double QuantityToRelease { get; set; }
    }
}
