// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities.Inventories
{
    public class InventoryRegister
    {
        public int Id { get; set; }
        public short Flag { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public short Type { get; set; }
        public bool IsActive { get; set; }
    }
}
