using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.DTO.InventoryDocuments;
using PrilaDex.Handel.Interfaces.DTO.Sale;
using PrilaDex.Handel.BusinessLayer.Enums;

namespace PrilaDex.Handel.Core.Interfaces.Services.Inventories
{
    /// <summary>
    /// Read access to stock levels, deliveries and settlements for product positions.
    /// </summary>
    public interface IInventorySettlementsService
    {
        /// <summary>
        /// Pobiera stan w magazynie i do sprzedaży.
        /// </summary>
        /// <param name="productId">Id towaru.</param>
        /// <param name="inventoryId">Id magazynu.</param>
        /// <param name="amountInStore">Stan w magazynie.</param>
        /// <param name="amountToSale">Stan do sprzedaży.</param>
        void GetInventoryState(int productId, int inventoryId, out decimal amountInStore, out decimal amountToSale);

        /// <summary>
        /// Pobiera łączny stan magazynowy i do sprzedaży z wszystkich magazynów.
        /// </summary>
        /// <param name="productId">Id towaru.</param>
        /// <param name="amountInStore">Stan w magazynie.</param>
        /// <param name="amountToSale">Stan do sprzedaży.</param>
        void GetTotalInventoryState(int productId, out decimal amountInStore, out decimal amountToSale);

        /// <summary>
        /// Lista dostaw towaru dla magazynu.
        /// </summary>
        /// <param name="productId">Id towaru.</param>
        /// <param name="inventoryId">Id magazynu.</param>
        /// <param name="loadExhaustedDeliveries">Czy ładować wyczerpane dostawy?</param>
        /// <returns>Lista dostaw towaru dla magazynu.</returns>
        IList<WarehouseDeliveryDTO> LoadProductDeliveriesFromInventory(int productId, int inventoryId, bool loadExhaustedDeliveries = false);

        /// <summary>
        /// Metoda do wczytywania dostaw dla pozycji dokumentu.
        /// </summary>
        /// <param name="documentBaseType">Typ dokumentu.</param>
        /// <param name="documentPositionId">Id pozycji dokumentu.</param>
        /// <returns>Lista rozliczeń pozycji dokumentu.</returns>
        IList<ISalePositionSettlementDTO> LoadPositionSettlements(DocumentBaseTypeEnum documentBaseType, int documentPositionId);

        /// <summary>
        /// Metoda do wczytywania rozliczeń rezerwacji dla pozycji dokumentu.
        /// </summary>
        /// <param name="documentBaseType">Typ dokumentu.</param>
        /// <param name="documentPositionId">Id pozycji dokumentu.</param>
        /// <param name="documentPositionGuid">GUID pozycji dokumentu.</param>
        /// <returns>Lista rezerwacji dla pozycji dokumentu.</returns>
        IList<ISalePositionSettlementDTO> LoadPositionReservationSettlements(DocumentBaseTypeEnum documentBaseType, int documentPositionId, System.Guid documentPositionGuid);
    }
}
