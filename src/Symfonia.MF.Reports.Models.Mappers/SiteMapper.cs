using Symfonia.MF.Reports.Entities;

namespace Symfonia.MF.Reports.Models.Mappers
{
    /// <summary>Turns the warehouse and stock rows into the terminal's warehouses and stock states.</summary>
    public static class SiteMapper
    {
        /// <summary>The warehouse by the ERP's code and name (its description when the ERP row was not loaded).</summary>
        public static Site.Site ToSite(this ProductionSite entity) =>
            entity == null ? null : new Site.Site
            {
                Id = entity.Id,
                Code = entity.KH?.Code,
                Name = entity.KH?.Name ?? entity.Description
            };

        /// <summary>The stock of a product in a warehouse; the warehouse's code is looked up by the caller.</summary>
        public static InventoryState ToInventoryState(this VExtItemsQTY entity) =>
            entity == null ? null : new InventoryState
            {
                InventoryID = entity.SiteID,
                ItemID = entity.ItemID,
                State = entity.QTY
            };
    }
}
