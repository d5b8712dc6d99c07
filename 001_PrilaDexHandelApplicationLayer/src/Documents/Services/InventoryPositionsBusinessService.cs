/*
 * Decides two things for inventory document positions. The first is whether a position's value is
 * acceptable against its purchase cost. The second is whether its evidence quantity may change
 * once trade documents are linked. The value check runs only on plain numbers, through a shared
 * private overload fed by both position shapes. The quantity check asks the inventory positions
 * repository for the MZ settlement of the position. It then reports the largest allowed quantity
 * through an out parameter.
 */
using PrilaDex.Handel.BusinessLayer.DTO;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories.Inventories;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class InventoryPositionsBusinessService : IInventoryPositionsBusinessService
    {
        private readonly IInventoryPositionsRepository inventoryPositionsRepository;

        public InventoryPositionsBusinessService(IInventoryPositionsRepository inventoryPositionsRepository)
        {
            this.inventoryPositionsRepository = inventoryPositionsRepository;
        }

        public bool IsPositionValueValid(InventoryDocument doc, InventoryPosition position)
            => IsPositionValueValid(doc, position.Value.Value, position.PurchaseCost.Value);

        public bool IsPositionValueValid(InventoryDocument doc, InventoryPositionLight position)
            => IsPositionValueValid(doc, position.Value, position.PurchaseCost);

        /// <summary>
        /// Valid for release documents, for a missing cost, or when the value does not exceed the
        /// cost; for example value 120 against cost 100 is invalid.
        /// </summary>
        private bool IsPositionValueValid(InventoryDocument doc, decimal value, decimal? cost)
        {
            if (doc.IsRelease.Value)
            {
                return true;
            }

            if (!cost.HasValue)
            {
                return true;
            }

            if (value <= cost)
            {
                return true;
            }

            return false;
        }

        public bool TryChangePositionQuantity(InventoryDocument inventoryDocument, InventoryPosition position, out decimal maxAllowedQuantity)
            => TryChangePositionQuantity(inventoryDocument.HasRelatedTradeDocuments.Value, position.Id.Value, position.EvidenceQuantity.Value, out maxAllowedQuantity);
        /// <summary>
        /// maxAllowedQuantity starts as the current evidence quantity, so every early return
        /// reports that value.
        /// </summary>
        public bool TryChangePositionQuantity(bool hasRelatedTradeDocuments, int positionId, decimal positionEvidenceQuantity, out decimal maxAllowedQuantity)
        {
            maxAllowedQuantity = positionEvidenceQuantity;

            // Without related trade documents, for an unsaved position (id 0), or with zero
            // quantity, no settlement is looked up.
            if (!hasRelatedTradeDocuments
                || positionId == 0
                || positionEvidenceQuantity == decimal.Zero)
            {
                return true;
            }

            var posSettlement = inventoryPositionsRepository.GetInventoryPositionSettlement(positionId, Tables.MZ);

            if (posSettlement != null)
            {
                // Allowed when the quantity does not exceed settled plus remaining. For example,
                // with 10 against 4 settled and 3 remaining, 10-4-3=3>0 fails and the maximum
                // becomes 7. With 6 the check passes and the maximum stays 6.
                var result = positionEvidenceQuantity - posSettlement.Quantity - posSettlement.RemainingQuantity <= decimal.Zero;
                maxAllowedQuantity = result ? positionEvidenceQuantity : posSettlement.RemainingQuantity + posSettlement.Quantity;
                return result;
            }

            // With no settlement record for the position, the change is allowed.
            return true;
        }
    }
}
