// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers and from the Handel DAL mappings.
using System;
using System.Collections.Generic;

namespace PrilaDex.Handel.BusinessLayer.Entities
{
    public class Inventory
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public short Flag { get; set; }
        public string InventoryCode { get; set; }
        public string InventoryName { get; set; }
        public string InventoryCity { get; set; }
        public string InventoryStreet { get; set; }
        public int InventoryHouseNumber { get; set; }
        public int InventoryApartmentNumber { get; set; }
        public string InventoryPostalCode { get; set; }
        public string InventoryNip { get; set; }
        public string Province { get; set; }
        public string Telephone1 { get; set; }
        public string Telephone2 { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string WWW { get; set; }
        public bool IsActive { get; set; }
        public bool IsSubDepartment { get; set; }
        public bool UseInInventoryDocumentReportsAsReceiver { get; set; }
    }
}
