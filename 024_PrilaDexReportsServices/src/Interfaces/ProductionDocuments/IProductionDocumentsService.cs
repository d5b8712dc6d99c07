/*
 * Declares saving a list of production inventory document positions to the database, with a bool
 * for success.
 */
using System.Collections.Generic;
using InventoryDocument = Symfonia.MF.Reports.Entities.ProductionInventory;

namespace PrilaDex.Reports.Services.Interfaces.ProductionDocuments
{
    public interface IProductionDocumentsService
    {
        bool AddDocumentToDatabase(List<InventoryDocument> documentPositions);
    }
}
