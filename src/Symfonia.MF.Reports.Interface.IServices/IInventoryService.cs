using System.Collections.Generic;
using Symfonia.MF.Reports.Models.Site;

namespace Symfonia.MF.Reports.Interface.IServices
{
    /// <summary>The warehouses the terminal works with.</summary>
    public interface IInventoryService
    {
        /// <summary>Whether the warehouse may be used (it exists and the worker may use it).</summary>
        bool IsInventoryValid(int? inventoryId);

        /// <summary>The warehouse of the key; null when there is none.</summary>
        Site GetSiteById(int? siteId);

        IEnumerable<Site> GetSites();

        /// <summary>The ERP's code of the warehouse.</summary>
        string GetErpSiteCodeById(int? inventoryId);
    }
}
