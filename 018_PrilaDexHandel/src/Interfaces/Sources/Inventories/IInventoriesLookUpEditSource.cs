/*
 * Exposes the list of active inventories for the user, for use in a lookup edit.
 */
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;

namespace PrilaDex.Handel.Interfaces.Sources.Inventories
{
    public interface IInventoriesLookUpEditSource
    {
        List<Inventory> AllUserActiveInventories { get; }
    }
}
