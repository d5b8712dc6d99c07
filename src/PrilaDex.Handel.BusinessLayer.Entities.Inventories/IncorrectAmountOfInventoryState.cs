// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers (IncorrectAmountOfInventoryStateEvent); no member of it is read.

namespace PrilaDex.Handel.BusinessLayer.Entities.Inventories
{
    /// <summary>
    /// Payload of IncorrectAmountOfInventoryStateEvent: an inventory state whose quantity in group is not 0.
    /// </summary>
    public class IncorrectAmountOfInventoryState
    {
    }
}
