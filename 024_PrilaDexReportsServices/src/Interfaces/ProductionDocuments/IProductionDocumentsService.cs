using System.Collections.Generic;
using PrilaDex.Reports.Model.ErpObjects;

namespace PrilaDex.Reports.Services.Interfaces.ProductionDocuments
{
    public interface IProductionDocumentsService
    {
        /// <summary>
        /// Saves the inventory documents; the result tells whether they were stored.
        /// </summary>
        bool AddDocumentToDatabase(List<InventoryDocument> documentPositions);
    }
}
