using System.Collections.Generic;
using Symfonia.MF.Reports.Models;
using Symfonia.MF.Reports.Models.Bom;
using Symfonia.MF.Reports.Models.Utils;
using Symfonia.MF.Reports.Models.Site;
using PrilaDex.Manufacturing.Integration.Utils.Result;

namespace PrilaDex.Reports.Services.Interfaces.Inventory
{
    /// <summary>
    /// Checks inventories and looks up sites.
    /// </summary>
    public interface IInventoryService
    {
        bool IsInventoryValid(int inventoryId);
        bool AreInventoriesValid(IEnumerable<int> inventoriesId);
        /// <summary>
        /// Validates stock states of the BOM items against a single inventory.
        /// </summary>
        IResult ValidInventoryStates(IEnumerable<BomItem> bomItems, int inventoryId);

        Site GetSiteById(int siteId);
        IEnumerable<Site> GetSites();
        /// <summary>
        /// Identifiers only, without loading whole sites.
        /// </summary>
        IEnumerable<int> GetSiteIds();

        /// <summary>
        /// Pobiera krótki kod magazynu dla wybranego magazynu. Kod magazynu przechodzi pomiędzy tabelami w formie tekstu.
        /// </summary>
        /// <param name="id">Identyfikator magazynu.</param>
        /// <returns>Kod magazynu lub pusty ciąg znaków gdy magazyn o danym identyfikatorze nie istnieje.</returns>
        string GetProductionSiteCodeById(int? id);

        /// <summary>
        /// Pobiera krótki kod magazynu dla wybranego magazynu. Kod magazynu przechodzi pomiędzy tabelami w formie tekstu.
        /// </summary>
        /// <param name="inventoryId">Identyfikator magazynu.</param>
        /// <returns>Kod magazynu lub pusty ciąg znaków gdy magazyn o danym identyfikatorze nie istnieje.</returns>
        string GetErpSiteCodeById(int? inventoryId);
    }
}
