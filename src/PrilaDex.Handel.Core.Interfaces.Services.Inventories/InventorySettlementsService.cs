// Part of the trade business layer (PrilaDex.Handel.*) that no part of the first commit holds;
// written from its callers, over 017's stock and settlement repositories.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Core.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO.InventoryDocuments;
using PrilaDex.Handel.Interfaces.DTO.Sale;
using PrilaDex.Handel.Interfaces.Repositories.Inventories;

namespace PrilaDex.Handel.Core.Interfaces.Services.Inventories
{
    /// <summary>
    /// Stock levels, deliveries and settlements of product positions, read through the stock and
    /// settlement repositories (a list the repository could not read comes back empty).
    /// </summary>
    public class InventorySettlementsService : IInventorySettlementsService
    {
        /// <summary>
        /// Read for per-inventory and total stock levels; settlement reads go through the second
        /// repository.
        /// </summary>
        private readonly IInventoryStateRepository inventoryStateRepository;
        private readonly IInventorySettlementsRepository inventorySettlementsRepository;

        public InventorySettlementsService(IInventoryStateRepository inventoryStateRepository, IInventorySettlementsRepository inventorySettlementsRepository)
        {
            this.inventoryStateRepository = inventoryStateRepository;
            this.inventorySettlementsRepository = inventorySettlementsRepository;
        }

        /// <summary>
        /// Reads one product's stock in one inventory; a missing state row gives 0 for both amounts
        /// rather than an error, so callers need no null check.
        /// </summary>
        public void GetInventoryState(int productId, int inventoryId, out decimal amountInStore, out decimal amountToSale)
        {
            var state = inventoryStateRepository.GetInventoryState(productId, inventoryId);
            // The stored amounts are double and are converted to decimal for the caller, so 12.5
            // in the row comes out as 12.5m.
            amountInStore = (decimal)(state?.AmountInStore ?? 0);
            amountToSale = (decimal)(state?.AmountToSale ?? 0);
        }

        public void GetTotalInventoryState(int productId, out decimal amountInStore, out decimal amountToSale)
        {
            // Passes straight through: here the repository itself sets both out values, with no
            // fallback added by this class.
            inventoryStateRepository.GetTotalInventoryState(productId, out amountInStore, out amountToSale);
        }

        public IList<WarehouseDeliveryDTO> LoadProductDeliveriesFromInventory(int productId, int inventoryId, bool loadExhaustedDeliveries = false)
        {
            // With the default false only the repository's narrower delivery list is read; true
            // switches to its all-deliveries query, which the parameter name ties to exhausted
            // deliveries.
            var deliveries = loadExhaustedDeliveries
                ? inventorySettlementsRepository.GetAllProductDeliveriesFromInventory(productId, inventoryId)
                : inventorySettlementsRepository.GetProductDeliveriesFromInventory(productId, inventoryId);
            // A null list from the repository becomes an empty result; ToList builds a new list of
            // DTOs, one per row, so the caller never holds the repository's list.
            return (deliveries ?? new List<WarehouseDeliveryDBO>()).Select(d => new WarehouseDeliveryDTO(d)).ToList();
        }

        /// <summary>Settlements of a foreign order position (ForeignOrderPosition), else of a sale position.</summary>
        public IList<ISalePositionSettlementDTO> LoadPositionSettlements(DocumentBaseTypeEnum documentBaseType, int documentPositionId)
        {
            // Only ForeignOrderPosition reads the foreign order settlements; every other base type
            // falls through to the sale position settlements below.
            if (documentBaseType == DocumentBaseTypeEnum.ForeignOrderPosition)
                return (inventorySettlementsRepository.GetForeignOrderPositionSettlements(documentPositionId) ?? new List<ForeignOrderPositionSettlementDBO>())
                    .Select(s => (ISalePositionSettlementDTO)new SalePositionSettlementDTO(s)).ToList();
            // Each row is cast to the interface so both branches return the same list type.
            return (inventorySettlementsRepository.GetSalePositionSettlements(documentPositionId) ?? new List<SalePositionSettlementDBO>())
                .Select(s => (ISalePositionSettlementDTO)new SalePositionSettlementDTO(s)).ToList();
        }

        public IList<ISalePositionSettlementDTO> LoadPositionReservationSettlements(DocumentBaseTypeEnum documentBaseType, int documentPositionId, Guid documentPositionGuid)
        {
            // Both the position id and its Guid are handed on; a null result again becomes an
            // empty list.
            return (inventorySettlementsRepository.GetPositionReservationSettlements(documentBaseType, documentPositionId, documentPositionGuid) ?? new List<DocumentReservationSettlementDBO>())
                .Select(s => (ISalePositionSettlementDTO)new SalePositionSettlementDTO(s)).ToList();
        }
    }
}
