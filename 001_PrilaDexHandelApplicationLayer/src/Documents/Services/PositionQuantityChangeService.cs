/*
 * Decides whether a document position's quantity may be changed and reports the limit that
 * applies. Trade positions in documents tied to an inventory document are checked against the
 * inventory settlement from the repository. Inventory positions are handed to the inventory
 * business service. Any other position type is allowed with a limit of 0.
 */
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories.Inventories;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services;

public class PositionQuantityChangeService : IPositionQuantityChangeService
{
    private readonly IInventoryPositionsRepository inventoryPositionsRepository;
    private readonly IInventoryPositionsBusinessService inventoryPositionsBusinessService;

    public PositionQuantityChangeService(
        IInventoryPositionsRepository inventoryPositionsRepository,
        IInventoryPositionsBusinessService inventoryPositionsBusinessService)
    {
        this.inventoryPositionsRepository = inventoryPositionsRepository;
        this.inventoryPositionsBusinessService = inventoryPositionsBusinessService;
    }

    public bool CanChangePositionQuantity(BaseDocument baseDocument, BasePosition position, out decimal quantityLimit)
    {
        // The out parameter must be assigned before the fall-through return for position types
        // that match no case.
        quantityLimit = 0;

        switch (position)
        {
            case TradeBasePosition p:
                return CanChangeTradeBasePositionQuantity(baseDocument as TradeBaseDocument, p, out quantityLimit);
            case InventoryPosition p:
                return inventoryPositionsBusinessService.TryChangePositionQuantity(baseDocument as InventoryDocument, p, out quantityLimit);
        }

        // Position types other than the two handled kinds are never blocked.
        return true;
    }

    private bool CanChangeTradeBasePositionQuantity(TradeBaseDocument? doc, TradeBasePosition position, out decimal quantityLimit)
    {
        quantityLimit = 0;
        // When the document is not tied to an inventory document, no settlement check is made and
        // the limit stays 0.
        if (!doc!.RelatedToInventoryDocument!.Value)
            return true;

        // Looks up the settlement by the position's Id within the document's own positions table.
        var settlement = inventoryPositionsRepository.GetInventoryPositionSettlement(position.Id!.Value, doc.GetDocumentPositionsTable());
        if (settlement == null)
            return true;

        quantityLimit = settlement.CompletedQuantity;
        // The quantity may not drop below what is already completed. Example: CompletedQuantity 4
        // with EvidenceQuantity 3 returns false and a limit of 4.
        return position.EvidenceQuantity!.Value >= settlement.CompletedQuantity;
    }
}
