using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.BusinessLayer.Entities;
using System.Collections.Generic;
using InventoryDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.InventoryDocument;

namespace PrilaDex.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// API dla rezerwacji i zwiazanej z nimi obslugi
    /// </summary>
    public interface IReservationsService
    {
        /// <summary>
        /// Zwraca wartosc powiazanego magazynu, jesli dzienik/typ dokumentu nie wymaga inventoryId zwracany jest defaultInventoryId
        /// </summary>
        /// <param name="departmentId"></param>
        /// <param name="defaultInventoryId"></param>
        /// <returns></returns>
        int? CalculateInventoryForReservation(int departmentId, int? defaultInventoryId);

        /// <summary>
        /// Dolacza do pozycji wybrane produkty
        /// </summary>
        /// <param name="position"></param>
        /// <param name="salePosition"> </param>
        /// <param name="quantityToReservation"></param>
        /// <param name="inventoryId"></param>
        /// <param name="deliverySettlements"></param>
        void AddReservationToPosition(BasePositionDetail position, BasePosition salePosition, decimal quantityToReservation, int inventoryId,
                                        List<DeliverySettlementLight> deliverySettlements);

        /// <summary>
        /// Overload without the sale position. The other arguments have the same meaning as in the
        /// overload above.
        /// </summary>
        void AddReservationToPosition(BasePositionDetail position,  decimal quantityToReservation, int inventoryId,
                                List<DeliverySettlementLight> deliverySettlements);

        /// <summary>
        /// Wypelnia listę rezerwacji magazynowych do dostaw z dokumentów RH,PPROZ
        /// </summary>
        /// <param name="position"></param>
        /// <param name="inventoryId"></param>
        void FillInventoryReservarionsForDeliveryReservation(BasePositionDetail position, int inventoryId);

        /// <summary>
        /// Wypelnia listę rezerwacji magazynowych do dostaw dokumentów powiązanych z dostawami z dokumentów typu WZ, PKPR
        /// </summary>
        /// <param name="position"></param>
        /// <param name="inventoryId"></param>
        void FillInventoryReservationsForReleasesDelivery(BasePositionDetail position, int inventoryId);

        /// <summary>
        /// Aktualizuje rezerwacje
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="position"></param>
        /// <param name="operationArgs"> </param>
        void RecalculateReservations(BaseDocument doc, BasePosition position, ExecuteOperationArgs operationArgs);

        /// <summary>
        /// Przypisuje rezerwacje potrzebne do obsluzenia kompletu
        /// </summary>
        /// <param name="document"></param>
        /// <param name="position"></param>
        /// <param name="defaultInventory"></param>
        /// <param name="deliverySettelments"></param>
        void CalculateProductSetReservations(SaleBaseDocument document, SaleBasePosition position, int defaultInventory, List<DeliverySettlementLight> deliverySettelments);

        /// <summary>
        /// Zwraca listę rezerwacji dla danej pozycji
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="position"></param>
        IList<PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations.Reservation> GetPositionReservations(BaseDocument doc, BasePosition position);

        /// <summary>
        ///     Aktualizuje rezerwacje dla dokumentu
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="position"></param>
        /// <param name="operationArgs"> </param>
        void RecalculateInventoryReservations(InventoryDocument doc, InventoryPosition position, ExecuteOperationArgs operationArgs);

        /// <summary>
        /// Returns null when the base id does not map to a document type that can hold
        /// reservations.
        /// </summary>
        ReservableDocumentType? GetReservableDocumentTypeFromBaseId(int baseId);
        /// <summary>
        /// Builds inventory reservations for an inventory position from its related trade position,
        /// using the given inventory.
        /// </summary>
        void CalculateInventoryReservationsBasedOnRelatedTradePosition(InventoryPosition inventoryPosition, int inventoryId);
    }
}
