using Symfonia.MF.Reports.Models.Site;

namespace PrilaDex.Reports.Services.Services.Inventory
{
    /// <summary>
    /// The warehouses and sites as the services of the Symfonia.MF.Reports contracts ask for them, with an
    /// optional id: the part's InventoryService answers.
    /// </summary>
    public partial class InventoryService : Symfonia.MF.Reports.Interface.IServices.IInventoryService
    {
        bool Symfonia.MF.Reports.Interface.IServices.IInventoryService.IsInventoryValid(int? inventoryId) => IsInventoryValid(inventoryId.GetValueOrDefault());

        Site Symfonia.MF.Reports.Interface.IServices.IInventoryService.GetSiteById(int? siteId) => GetSiteById(siteId.GetValueOrDefault());
    }
}
