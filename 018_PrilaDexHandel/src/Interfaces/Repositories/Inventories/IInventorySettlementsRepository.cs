using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Collections.Generic;
using PrilaDex.Handel.Interfaces.Enums.DbLocks;
using PrilaDex.Handel.Interfaces.DTO.DbLocks;
using PrilaDex.Common.Application;
using PrilaDex.Handel.BusinessLayer.Entities;

namespace PrilaDex.Handel.Interfaces.Repositories.Inventories
{
    /// <summary>
    /// Repozytorium rozrachunków magazynowych.
    /// </summary>
    public interface IInventorySettlementsRepository
    {
        /// <summary>
        /// Zwraca rezerwacje dla pozycji dokumentu
        /// </summary>
        /// <param name="documentBaseType">Bazowy typ dokumentu</param>
        /// <param name="positionId">Klucz główny pozycji</param>
        /// <param name="positionGuid">Guid pozycji.</param>
        /// <returns>Lista rozrachunków dla zadanej pozycji i typu dokumentu</returns>
        IList<DocumentReservationSettlementDBO> GetPositionReservationSettlements(DocumentBaseTypeEnum documentBaseType, int positionId, Guid positionGuid);

        /// <summary>
        /// Zwraca dostawy magazynowe dla towaru i magazynu.
        /// </summary>
        /// <param name="productId">Key of product.</param>
        /// <param name="inventoryId">Key of inventory.</param>
        /// <returns>Lista dostaw</returns>
        IList<WarehouseDeliveryDBO> GetProductDeliveriesFromInventory(int productId, int inventoryId);

        /// <summary>
        /// Zwraca wszystkie dostawy magazynowe dla towaru i magazynu.
        /// </summary>
        /// <param name="productId">Key of product.</param>
        /// <param name="inventoryId">Key of inventory.</param>
        /// <returns>Lista dostaw</returns>
        IList<WarehouseDeliveryDBO> GetAllProductDeliveriesFromInventory(int productId, int inventoryId);
         
        /// <summary>
        /// Zwraca listę rozrachunków dla  zamówieenia.
        /// </summary>
        /// <param name="foreignOrderPositionId">Klucz główny pozycji</param>
        /// <returns>Lista rozrachunków dla pozycji zamówienia</returns>
        IList<ForeignOrderPositionSettlementDBO> GetForeignOrderPositionSettlements(int foreignOrderPositionId);
        /// <summary>
        /// Zwraca listę rozrachunków dla dokumentu sprzedaży.
        /// </summary>
        /// <param name="salePositionId">Klucz główny pozycji</param>
        /// <returns>Lista rozrachunków dla pozycji dokumentu sprzedaży</returns>
        IList<SalePositionSettlementDBO> GetSalePositionSettlements(int salePositionId);
        /// <summary>
        /// Zwraca rezerwacje dokumenty magazynowego
        /// </summary>
        /// <param name="positionGuid">Id pozycji koszyka</param>
        /// <returns>Lista rezerwacji</returns>
        IList<DocumentReservationSettlementDBO> GetCartPositionReservations(Guid positionGuid);
    }
}
