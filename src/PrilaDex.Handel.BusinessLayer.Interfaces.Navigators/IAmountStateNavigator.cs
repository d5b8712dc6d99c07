// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using PrilaDex.Handel.BusinessLayer.Entities.Inventories;
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Interfaces.Navigators
{
    public interface IAmountStateNavigator
    {
        global::PrilaDex.Handel.BusinessLayer.Entities.Inventories.InventoryStateElement GetAmountReservationState(global::PrilaDex.Handel.BusinessLayer.Entities.Inventories.InventoryState inventoryState);
    }
}
