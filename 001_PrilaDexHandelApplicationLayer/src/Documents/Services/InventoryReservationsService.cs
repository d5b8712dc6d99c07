/*
 * Specializes the shared reservation logic for inventory documents. Reservations for a position
 * are loaded as InventoryRelease reservations. Recalculation is skipped once any reservation has a
 * realized quantity. Otherwise the existing delivery settlements are collected and the reservation
 * list's XML is cleared. The base class then recalculates the position against the document's
 * inventory state.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using IInventoryStateRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IInventoryStateRepository;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;
using System.Linq;
using ReservationEntity = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations.Reservation;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class InventoryReservationsService : ReservationsService
    {
        /// <summary>
        /// The same repository is also passed to the base constructor; here it is used by
        /// GetPositionReservations.
        /// </summary>
        private readonly IReservationRepository reservationRepository;

        public InventoryReservationsService(
            IInventoryRepository inventoryRepository,
            ITradeDictionaryElementsService tradeDictionaryElementsService,
            IInventoryStateElementRepository inventoryStateElementRepository, IProductSetHelperService productSetHelperService,
            IInventoryStateRepository inventoryStateRepository,
            IProductRepository productRepository, 
            IReservationRepository reservationRepository,
            IReservationsHelperService reservationsHelperService,
            IHmfContextManager hmfContextManager,
            IQuantityCalculationService quantityCalculationService)
            : base(inventoryRepository, tradeDictionaryElementsService, inventoryStateElementRepository, productSetHelperService,
            inventoryStateRepository, productRepository, reservationRepository, reservationsHelperService, hmfContextManager,
            quantityCalculationService)
        {
            this.reservationRepository = reservationRepository;
        }

        public override IList<ReservationEntity> GetPositionReservations(BaseDocument doc, BasePosition position)
        {
            // The document argument is not used; reservations are looked up by position Id with
            // the InventoryRelease document type.
            return reservationRepository.GetPositionReservations(position.Id.Value, ReservableDocumentType.InventoryRelease);
        }
        
        public override void RecalculateReservations(BaseDocument doc, BasePosition position, ExecuteOperationArgs operationArgs)
        {
            var reservations = position.Reservations.GetItems<Reservation>();

            //Nie można usunąć, ponieważ rozliczone rezerwacje nie powinny być przeliczane
            if (reservations.Any(c => c.RealizedReservedQuantity.Value > 0))
            {
                return;
            }

            // Settlements of all reservations are flattened into one list, read with
            // DeliverySettlementLight.Props, before the reservation XML is emptied below; for two
            // reservations with 2 and 3 settlements the list holds 5.
            var allDeliverySettlements = reservations.Select(c => c.DeliverySettlements.GetItems<DeliverySettlementLight>(DeliverySettlementLight.Props))
                .SelectMany(x => x).ToList();

            ((IMetadataDTOWrapper)position.Reservations).Xml = ""; //Żeby wymusić zapis rezerwacji

            var invDoc = doc as InventoryDocument;
            
            // The document's InventoryId is passed to the base calculation as the inventory state
            // Id.
            int inventoryStateId = invDoc.InventoryId.Value;

            // The base method recomputes the position's reservations and receives the settlements
            // collected before the list was cleared.
            this.CalculatePositionReservations(doc, position, inventoryStateId, allDeliverySettlements);
        }
    }
}
