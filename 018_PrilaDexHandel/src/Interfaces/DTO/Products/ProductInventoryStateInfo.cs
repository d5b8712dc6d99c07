/*
 * Summarizes a product's stock in one inventory: its identity, the quantities in store and for
 * sale as doubles, the unit used, and the default unit with its multiplier.
 */
namespace PrilaDex.Handel.Interfaces.DTO.Products
{
    public class ProductInventoryStateInfo
    {
        public int Id { get; set; } // Product Id
        public string Tag { get; set; }

        public string Shortcut { get; set; }

        public string Name { get; set; }

        public string ItemType { get; set; }

        public string BarCode { get; set; }

        public double AmountInStore { get; set; }

        public double AmountToSale { get; set; }

        public int InventoryId { get; set; }

        public string InventoryShortcut { get; set; }

        public bool IsActive { get; set; }

        public string Unit { get; set; }

        public string DefaultUnit { get; set; }

        public double DefaultUnitMultiplier { get; set; }
    }
}
