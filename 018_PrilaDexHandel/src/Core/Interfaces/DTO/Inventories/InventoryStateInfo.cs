/*
 * Plain stock record for one product in one inventory, with no logic. AmountInStore and
 * AmountToSale are independent doubles, so nothing here keeps one within the other or rejects
 * negatives.
 */
namespace PrilaDex.Handel.Core.Interfaces.DTO.Inventories
{
    public class InventoryStateInfo
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string ProductShortcut { get; set; }
        public int InventoryId { get; set; }
        public string InventoryName { get; set; }
        public string InventoryShortcut { get; set; }
        public double AmountInStore { get; set; }
        public double AmountToSale { get; set; }
        public double Value { get; set; }
    }
}
