// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds; written from
// 017 InventoryStateElementRepository: accepted stock elements of Type 1 are the deliveries (the stock a line
// is released from), those of Type 2 hold the reserved amounts.
namespace PrilaDex.Handel.BusinessLayer.Enums
{
    public enum InventoryStateType
    {
        Entry = 1
    }
}
