namespace Symfonia.MF.Reports.Models.Delivery
{
    /// <summary>A delivery (lot) of a product in a warehouse, with the quantity left of it.</summary>
    public class Delivery
    {
        public int Id { get; set; }

        public int InventoryId { get; set; }

        public int ProductId { get; set; }

        public decimal ProductState { get; set; }
    }
}
