/*
 * Builds and recalculates stock reservations, which are stored as XML-backed collections on
 * document positions. RecalculateReservations and RecalculateInventoryReservations first keep the
 * delivery settlements of a position's current reservations. They then clear those reservations,
 * pick an inventory and dispatch through CalculatePositionReservations by reservation type. The
 * with-deliveries path runs the quantitative step first and then spreads its capped quantity over
 * inventory state elements. Each calculation ends in SetNewReservationValues, which appends one
 * reservation record and attaches settlements through the helper service. Other public methods add
 * pseudo-delivery rows for quantitative reservation states, or rebuild an inventory position's
 * reservations from its related sale position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations;
using PrilaDex.Handel.Core.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using IInventoryStateRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IInventoryStateRepository;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using Reservation = PrilaDex.Handel.Interfaces.Metadata.DTO.Reservation;
using ReservationEntity = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations.Reservation;
using InventoryDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.InventoryDocument;
using ReservationType = PrilaDex.Handel.BusinessLayer.Enums.ReservationType;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Holds no state besides the collaborators set in the constructor; every result is written
    /// into the document and position objects passed to its methods.
    /// </summary>
    public class ReservationsService : IReservationsService
    {
        /// <summary>
        /// Repositories supply stored reservations, inventory states, state elements, products and
        /// department inventories; the helper services handle set elements, unit conversion and
        /// attaching delivery settlements.
        /// </summary>
        private readonly IInventoryRepository inventoryRepository;
        private readonly ITradeDictionaryElementsService tradeDictionaryElementsService;
        private readonly IInventoryStateElementRepository inventoryStateElementRepository;
        private readonly IProductSetHelperService productSetHelperService;
        private readonly IInventoryStateRepository inventoryStateRepository;
        private readonly IProductRepository productRepository;
        private readonly IReservationRepository reservationRepository;
        /// <summary>
        /// Only used to get the unit-of-measure conversion factor when product set elements are
        /// recalculated.
        /// </summary>
        private readonly IQuantityCalculationService quantityCalculationService;
        private readonly IReservationsHelperService reservationsHelperService;
        /// <summary>
        /// Only read for the currently selected inventory, which serves as the fallback in
        /// RecalculateReservations.
        /// </summary>
        private readonly IHmfContextManager hmfContextManager;

        /// <summary>
        /// Stores every dependency as given with no null checks, so a missing one only fails when a
        /// method that uses it runs.
        /// </summary>
        public ReservationsService(IInventoryRepository inventoryRepository, ITradeDictionaryElementsService tradeDictionaryElementsService,
            IInventoryStateElementRepository inventoryStateElementRepository, IProductSetHelperService productSetHelperService,
            IInventoryStateRepository inventoryStateRepository, IProductRepository productRepository, IReservationRepository reservationRepository,
            IReservationsHelperService reservationsHelperService, IHmfContextManager hmfContextManager, IQuantityCalculationService quantityCalculationService)
        {
            this.inventoryRepository = inventoryRepository;
            this.tradeDictionaryElementsService = tradeDictionaryElementsService;
            this.inventoryStateElementRepository = inventoryStateElementRepository;
            this.productSetHelperService = productSetHelperService;
            this.inventoryStateRepository = inventoryStateRepository;
            this.productRepository = productRepository;
            this.reservationRepository = reservationRepository;
            this.quantityCalculationService = quantityCalculationService;
            this.reservationsHelperService = reservationsHelperService;
            this.hmfContextManager = hmfContextManager;
        }

        /// <summary>
        /// Looks up the "Inventories" dictionary carried by the wrapper and returns the Shortcut of
        /// the element whose Id matches; yields null when the dictionary is absent or no element
        /// matches. Positions are passed here directly, so they are wrappers themselves.
        /// </summary>
        private static string GetInventoryName(MetadataDTOWrapper dto, int inventoryId)
        {
            IEnumerable<DictionaryElement> list = dto.GetDictionaryElements("Inventories", true, true);
            if (list == null) return null;
            return list.FirstOrDefault(x => x.Id == inventoryId)?.Shortcut;
        }

        /// <summary>
        /// Chooses the stored document type from the runtime type of the position: sale positions
        /// and foreign order positions directly, inventory positions only inside an inventory
        /// document flagged as a release. Any other combination returns null, which
        /// CalculateQuantiativeReservations treats as "no reservation data" and answers with 0.
        /// </summary>
        public virtual IList<ReservationEntity> GetPositionReservations(BaseDocument doc, BasePosition position)
        {
            if (position is SalePosition) return reservationRepository.GetPositionReservations(position.Id.Value, ReservableDocumentType.Sale);
            if (position is ForeignOrderPosition) return reservationRepository.GetPositionReservations(position.Id.Value, ReservableDocumentType.ForeignOrder);
            var invDoc = doc as InventoryDocument;
            // The null check on invDoc must come before reading IsRelease, since a non-inventory
            // document yields null from the as-cast.
            if (position is InventoryPosition && invDoc != null && invDoc.IsRelease.Value)
                return reservationRepository.GetPositionReservations(position.Id.Value, ReservableDocumentType.InventoryRelease);
            return null;
        }

        /// <summary>
        /// Unlike the public overload, takes the position id and document type already stored on
        /// the detail; the stored int is cast straight to the enum.
        /// </summary>
        private IList<ReservationEntity> GetPositionReservations(BasePositionDetail position)
        {
            return reservationRepository.GetPositionReservations(position.PositionId.Value, (ReservableDocumentType)position.PositionDocumentType.Value);
        }

        /// <summary>
        /// For each inventory that appears in the position's delivery reservations, compares the
        /// total quantitative reservation state for the product with this position's own
        /// amount-type reservations there. A non-zero difference adds a read-only pseudo row.
        /// Example: state sum 10, own reservations 4 gives a difference of 6 and a row with
        /// AvailableQuantity -6.
        /// </summary>
        public void FillInventoryReservarionsForDeliveryReservation(BasePositionDetail position, int inventoryId)
        {
            var reservationsInventoriesIds = this.GetReservationsInventoryIds(position, inventoryId);
            foreach (var reservationsInventoryId in reservationsInventoriesIds)
            {
                // The repository returns several amounts for the product and inventory; they are
                // summed into one figure.
                var reservationStatesAmount = this.inventoryStateElementRepository.GetAmountReservationStateForProductAndInventory(position.ProductId.Value, reservationsInventoryId).Sum();
                // Reloads the stored reservations on each pass of the loop and keeps only
                // amount-type ones for this inventory and product.
                var reservationsAmount = this.GetPositionReservations(position).Where(c => c.IsAmmount && c.InventoryId == reservationsInventoryId && c.ProductId == position.ProductId.Value).Sum(c => c.Amount);
                var reservationQuantityDifference = reservationStatesAmount - reservationsAmount;

                if (reservationQuantityDifference != 0)
                {
                    var reservation = new ReservationDeliveryLight();
                    // Id is -1 when the inventoryId argument is 0, otherwise the negated argument;
                    // it comes from the argument rather than the loop's inventory, so with 0 every
                    // added row gets -1.
                    reservation.Id = inventoryId == 0 ? -1 : -inventoryId;
                    reservation.PositionId = position.PositionId.Value;
                    reservation.NodeId = position.PositionNodeId.Value;
                    reservation.ReservedQuantity = 0;
                    reservation.ReservedQuantityAuxiliary = 0;
                    // Equals the negated difference computed above, so a state larger than the
                    // position's own reservations shows as a negative available quantity.
                    reservation.AvailableQuantity = Convert.ToDecimal(-reservationStatesAmount + reservationsAmount);
                    reservation.RealizedReservedQuantity = 0;
                    reservation.InventoryName = GetInventoryName(position, reservationsInventoryId);
                    // Marked as not reservable and with zero reserved, realized and price values,
                    // so the row only reports the quantity held by other quantitative
                    // reservations.
                    reservation.CanReserved = false;
                    reservation.NoEditOfSet = position.NoEditOfSet.Value;

                    reservation.Delivery = new DeliveryLight();
                    reservation.Delivery.Price = 0;
                    reservation.Delivery.InventoryId = reservationsInventoryId;
                    reservation.Delivery.Id = 0;
                    // Delivery id 0 plus this fixed name mark the row as a quantitative entry
                    // rather than a real delivery.
                    reservation.Delivery.Name = "Rezerwacja ilościowa";

                    // Appends the row to the position's delivery reservation collection through
                    // the shared static helper.
                    ReservationDelivery.AddReservationDelivery(position.ReservationsDelivery, reservation);
                }
            }
        }

        /// <summary>
        /// Release counterpart of the method above, for a single given inventory and without
        /// subtracting the position's own reservations. Nothing is added when the summed state is
        /// zero or negative. Example: a state sum of 5 adds a row with Quantity 0 and
        /// Delivery.AvailableQuantity -5.
        /// </summary>
        public void FillInventoryReservationsForReleasesDelivery(BasePositionDetail position, int inventoryId)
        {
            var reservationStatesAmount = this.inventoryStateElementRepository.GetAmountReservationStateForProductAndInventory(position.ProductId.Value, inventoryId).Sum();

            if (reservationStatesAmount <= 0)
                return;

            var release = new ReleaseDeliveryLight();
            // Uses the same negative id scheme as the delivery reservation rows: -1 for inventory
            // 0, otherwise the negated inventory id.
            release.Id = inventoryId == 0 ? -1 : -inventoryId;
            release.PositionId = position.PositionId.Value;
            release.Quantity = 0;
            release.CanReserve = false;
            release.Delivery = new DeliveryLight();
            release.Delivery.Price = 0;
            release.Delivery.InventoryId = inventoryId;
            release.Delivery.Id = 0;
            release.Delivery.Name = "Rezerwacja ilościowa";
            release.Delivery.AvailableQuantity = Convert.ToDecimal(-reservationStatesAmount);

            ReleaseDelivery.AddReleaseDelivery(position.ReleasesDelivery, release);
        }

        /// <summary>
        /// Gives the distinct inventory ids found on the position's delivery reservations, which
        /// GroupBy produces one key each. An inventoryId of 0 returns all of them, and any other
        /// value narrows the result to that id, so at most one. The query is lazy and runs when the
        /// caller enumerates it.
        /// </summary>
        private IEnumerable<int> GetReservationsInventoryIds(BasePositionDetail position, int inventoryId)
        {
            var reservationsInventoryIds = position.ReservationsDelivery.GetItems<ReservationDelivery>()
                .GroupBy(x => x.Delivery.InventoryId.Value)
                .Select(y => y.Key);

            return inventoryId == 0
                ? reservationsInventoryIds
                : reservationsInventoryIds.Where(r => r == inventoryId);
        }

        /// <summary>
        /// Attaches the reservation to the detail position but records the node and id of the given
        /// sale position instead of the detail's own.
        /// </summary>
        public void AddReservationToPosition(BasePositionDetail position, BasePosition salePosition, decimal quantityToReservation, int inventoryId, List<DeliverySettlementLight> deliverySettlements)
        {
            this.AddReservationToPosition(position, quantityToReservation, inventoryId, deliverySettlements, salePosition.NodeId.Value, salePosition.Id.Value);
        }

        /// <summary>
        /// Records the node and id stored on the detail position itself.
        /// </summary>
        public void AddReservationToPosition(BasePositionDetail position, decimal quantityToReservation, int inventoryId, List<DeliverySettlementLight> deliverySettlements)
        {
            this.AddReservationToPosition(position, quantityToReservation, inventoryId, deliverySettlements, position.PositionNodeId.Value, position.PositionId.Value);
        }

        /// <summary>
        /// Creates an empty root element named after the collection when the XML is null, so that
        /// AddItem has something to append to. The detail's NoEditOfSet flag is copied onto the new
        /// record.
        /// </summary>
        private void AddReservationToPosition(BasePositionDetail position, decimal quantityToReservation, int inventoryId, List<DeliverySettlementLight> deliverySettlements, int nodeId, int positionId)
        {
            if (position.Reservations.Xml == null)
                position.Reservations.Xml = $"<{position.Reservations.ElementName} />";
            this.SetNewReservationValues(position, nodeId, positionId, quantityToReservation, inventoryId, position.NoEditOfSet.Value, deliverySettlements);
        }

        /// <summary>
        /// Checks the department's default inventory first. When one exists, it is returned only if
        /// permitted, and a denied check returns null without trying defaultInventoryId. Only when
        /// the department has no default is defaultInventoryId checked. Example: no department
        /// default and a permitted defaultInventoryId of 3 gives 3; a missing defaultInventoryId
        /// gives null.
        /// </summary>
        public int? CalculateInventoryForReservation(int departmentId, int? defaultInventoryId)
        {
            var inventory = inventoryRepository.GetDefaultInventoryForDepartment(departmentId);
            if (inventory != null)
            {
                if (!HasUserPermissionForInventoryInDepartment(departmentId, inventory.Id))
                    return null;
                return inventory.Id;
            }

            if (!defaultInventoryId.HasValue) return null;

            if (!this.HasUserPermissionForInventoryInDepartment(departmentId, defaultInventoryId.Value))
                return null;
            
            return defaultInventoryId;
        }

        /// <summary>
        /// Skips work when stored quantities already match, and leaves everything untouched when
        /// any reservation has realized quantity. Otherwise it rebuilds the reservations for the
        /// inventory chosen by CalculateInventoryForReservation. When no inventory is found, it
        /// returns after the reservation XML has already been emptied.
        /// </summary>
        public virtual void RecalculateReservations(BaseDocument doc, BasePosition position, ExecuteOperationArgs operationArgs)
        {
            if (!ShouldRecalculateReservations(position)) return;

            var reservationList = position.Reservations.GetItems<Reservation>();
            if (reservationList.Where(c => c.RealizedReservedQuantity.Value > 0).Count() > 0) return; // There cannot be any reservations with realized quantity greater than 0.
            // Settlements from all current reservations are flattened into one list before the XML
            // is cleared, because clearing removes them from the position. The same list is then
            // handed to the calculators, which overwrite its quantities.
            var deliverySettlements = reservationList.Select(c => c.DeliverySettlements.GetItems<DeliverySettlementLight>(DeliverySettlementLight.Props)).SelectMany(x => x).ToList();

            position.Reservations.Xml = "";
            
            // The selected inventory only matters when the department has no default inventory of
            // its own.
            var defaultInventoryId = hmfContextManager.GetSelectedInventory();
            int departmentId = doc.DepartmentId.Value;
            int? defaultInventoryIdForInventory = CalculateInventoryForReservation(departmentId, defaultInventoryId);
            if (!defaultInventoryIdForInventory.HasValue)
                return;

            // Set handling needs all three conditions; a set position in any other kind of
            // document is calculated as an ordinary position.
            if (position.IsSet.Value && doc is SaleBaseDocument saleBaseDocument && position is SaleBasePosition salePosition)
            {
                this.CalculateProductSetReservations(saleBaseDocument, salePosition, defaultInventoryIdForInventory.Value, deliverySettlements);
            }
            else
            {
                CalculatePositionReservations(doc, position, defaultInventoryIdForInventory.Value, deliverySettlements);
            }
        }

        /// <summary>
        /// Runs only for release documents that are not yet issued, and only when quantities have
        /// changed. It uses the document's own inventory with no permission check.
        /// </summary>
        public void RecalculateInventoryReservations(InventoryDocument doc, InventoryPosition position, ExecuteOperationArgs operationArgs)
        {
            if (doc.IsIssued.Value || !doc.IsRelease.Value || !this.ShouldRecalculateInventoryReservations(doc, position)) return;

            var reservationList = position.Reservations.GetItems<Reservation>();
            if (reservationList.Any(c => c.RealizedReservedQuantity.Value > 0)) return; // There cannot be any reservations with realized quantity greater than 0.
            var deliverySettlements = reservationList.Select(c => c.DeliverySettlements.GetItems<DeliverySettlementLight>(DeliverySettlementLight.Props)).SelectMany(x => x).ToList();

            position.Reservations.Xml = "";

            // Unlike RecalculateReservations, the inventory comes from the document itself, not
            // from the context or the department.
            int defaultInventoryIdForInventory = doc.InventoryId.Value;
            CalculatePositionReservations(doc, position, defaultInventoryIdForInventory, deliverySettlements);
        }

        /// <summary>
        /// Recomputes each non-corrected set element from its per-set unit quantity, then clears
        /// and recalculates its reservations. Example: UnitQuantity 2, set Quantity 3 and
        /// conversion factor 0.5 give Quantity 12 and EvidenceQuantity 6. A factor of 0 would throw
        /// a DivideByZeroException. All elements share the same deliverySettlements list, so each
        /// element sees the quantities written by the previous one.
        /// </summary>
        public void CalculateProductSetReservations(SaleBaseDocument document, SaleBasePosition position, int defaultInventory, List<DeliverySettlementLight> deliverySettlements)
        {
            var setElements = this.productSetHelperService.GetElementsOfSet<SaleBasePosition>(document, position.NodeId.Value);
            foreach (var element in setElements)
            {
                if (!element.IsCorrectedPosition.Value)
                {
                    decimal conversionFactorUoM = this.quantityCalculationService.GetConversionFactorUoM(element.ProductId.Value, element.UnitOfMeasurement.Value, element.EvidenceUnitOfMeasurement.Value, element.ConversionFactorUoM.Value);
                    element.Quantity.Value = element.UnitQuantity.Value * position.Quantity.Value / conversionFactorUoM;
                    // EvidenceQuantity is derived from the new Quantity and the same factor, so
                    // both stay consistent before the reservation calculation reads
                    // EvidenceQuantity.
                    element.EvidenceQuantity.Value = element.Quantity.Value * conversionFactorUoM;
                    element.Reservations.Xml = "";
                    CalculatePositionReservations(document, element, defaultInventory, deliverySettlements);
                }
            }
        }

        /// <summary>
        /// Dispatches on the stored int reservation type; any value outside the three handled cases
        /// does nothing, leaving the position with whatever reservations the caller left.
        /// </summary>
        protected void CalculatePositionReservations(BaseDocument document, BasePosition position, int defaultInventory, List<DeliverySettlementLight> deliverySettlements)
        {
            switch (position.ReservationType.Value)
            {
                case ((int)ReservationType.None):
                    this.CalculateNoReservations(position, defaultInventory, deliverySettlements);
                    break;

                case ((int)ReservationType.Quantitative):
                    this.CalculateQuantiativeReservations(document, position, defaultInventory, deliverySettlements);
                    break;

                case ((int)ReservationType.WithDeliveriesIndication):
                    this.CalculateWithDeliveriesIndicationReservations(document, position, defaultInventory, deliverySettlements);
                    break;
            }
        }

        /// <summary>
        /// Stores a reservation quantity of 0, and with settlements present binds their order
        /// quantities through one zero-quantity reservation record. Without settlements nothing is
        /// added. Example: settlements (order A, max 5), (A, 5), (B, 3) give distinct pairs worth
        /// 8. Every DeliveryMaxQuantity becomes 8, the first settlement takes Quantity 8, and the
        /// others stay 0.
        /// </summary>
        private void CalculateNoReservations(BasePosition position, int defaultInventory, List<DeliverySettlementLight> deliverySettlements)
        {
            position.ReservationQuantity.Value = 0;
            // Reservation with None state does not mean that it will be spare. The reason is an order from which it took goods to release document.
            if (deliverySettlements != null && deliverySettlements.Any())
            {
                // Each order may be used multiple times in release document.
                // Hence, we need to take a distinct quantity of each order.
                var quantityToReservation = deliverySettlements
                    .Select(c => new { OrderId = c.OrderId, MaxQuantity = c.MaxQuantity })
                    .Distinct()
                    .Sum(c => c.MaxQuantity);
                // The total is kept aside because quantityToReservation is consumed by the loop
                // while every settlement's DeliveryMaxQuantity must get the full total.
                var totalQuantityToReservation = quantityToReservation;

                foreach (var item in deliverySettlements)
                {
                    item.Quantity = 0; // Reservation in trader's document can not reserve goods. It only binds goods that are to be reserved to release document.
                    // Once the total is used up, later settlements keep the 0 set just above and
                    // their DeliveryMaxQuantity is left unchanged.
                    if (quantityToReservation == 0) continue;

                    item.DeliveryMaxQuantity = totalQuantityToReservation;

                    if (item.DeliveryMaxQuantity > 0)
                    {
                        var intermediateQuantity = quantityToReservation;
                        if (intermediateQuantity >= item.DeliveryMaxQuantity)
                        {
                            item.Quantity = item.DeliveryMaxQuantity;
                            quantityToReservation -= item.DeliveryMaxQuantity;
                        }
                        else if (intermediateQuantity < item.DeliveryMaxQuantity)
                        {
                            item.Quantity = quantityToReservation;
                            quantityToReservation = 0;
                        }
                    }
                }

                // Adds the record with reserved quantity 0 so that only the settlements carry
                // quantities.
                this.AddReservationToPosition(position, 0, defaultInventory, deliverySettlements);
            }
        }

        /// <summary>
        /// The need is evidence quantity minus completed quantity, capped at what can be reserved
        /// on the inventory: sale state plus this position's stored reservations there plus the
        /// settlements' current quantities. Example: 10 - 2 gives 8; AmountToSale 3 plus own
        /// reservations 4 gives 7, so 7 is reserved. It returns the uncapped need without changes
        /// when no state exists, and 0 when the position type has no stored reservations.
        /// </summary>
        private decimal CalculateQuantiativeReservations(BaseDocument document, BasePosition position, int defaultInventory, List<DeliverySettlementLight> deliverySettlements)
        {
            var quantityToReservation = position.EvidenceQuantity.Value - position.CompletedQuantity.Value;

            var state = inventoryStateRepository.GetInventoryState(position.ProductId.Value, defaultInventory);
            if (state == null) return quantityToReservation;
            // The state is known to be non-null here; its AmountToSale is converted to decimal for
            // the arithmetic below.
            var quantityOfState = (decimal)(state?.AmountToSale ?? 0);

            var reservations = GetPositionReservations(document, position);
            var sumOfReservations = reservations?.Where(c => c.InventoryId == defaultInventory && c.ProductId == position.ProductId.Value)
                .Sum(c => c.Amount);
            // Sum over an empty list gives 0, so null only arises when GetPositionReservations
            // returned null for an unsupported position type.
            if (!sumOfReservations.HasValue) return 0;
            var sumOfDeliveriesPseudoReservations = deliverySettlements.Sum(c => c.Quantity);

            var maximalQuantityOfStateAndReservationAvailableForReservation = quantityOfState + Convert.ToDecimal(sumOfReservations) + sumOfDeliveriesPseudoReservations;
            // Own reservations and settlement quantities are added because they are already held
            // for this position and are released again by the recalculation.
            if (quantityToReservation > maximalQuantityOfStateAndReservationAvailableForReservation) quantityToReservation = maximalQuantityOfStateAndReservationAvailableForReservation;

            // With nothing available, settlements are left as they are, no record is added, and
            // only ReservationQuantity is set to the capped need, which is then 0 or less.
            if (maximalQuantityOfStateAndReservationAvailableForReservation != 0)
            {
                // Sums each distinct (order, max quantity) pair once; what exceeds the need
                // becomes overQuantityToReservation. Example: orders worth 10 against a need of 7
                // leave an excess of 3, and a need above 10 leaves 0.
                var orderHasMaxQuantity = deliverySettlements
                    .Select(c => new { OrderId = c.OrderId, MaxQuantity = c.MaxQuantity })
                    .Distinct()
                    .Sum(c => c.MaxQuantity);
                var intermediateQuantityToReservation = quantityToReservation;
                var intermediateExcessQuantityToReservation = orderHasMaxQuantity - quantityToReservation;
                var overQuantityToReservation = intermediateExcessQuantityToReservation > 0 ? intermediateExcessQuantityToReservation : 0;
                // Every settlement starts from zero quantity and zero realization, so values from
                // an earlier calculation never carry over.
                foreach (var deliverySettelment in deliverySettlements)
                {
                    deliverySettelment.Quantity = 0;
                    deliverySettelment.RealizationQuantity = 0;

                    // For quantitative reservations the settlement's delivery limit is the
                    // available maximum, reduced to its own MaxQuantity when that is lower.
                    if (position.ReservationType.Value == (int)ReservationType.Quantitative)
                    {
                        deliverySettelment.DeliveryMaxQuantity = maximalQuantityOfStateAndReservationAvailableForReservation;
                        if (deliverySettelment.DeliveryMaxQuantity > deliverySettelment.MaxQuantity)
                            deliverySettelment.DeliveryMaxQuantity = deliverySettelment.MaxQuantity;
                    }

                    // This branch adds to the incoming DeliveryMaxQuantity instead of resetting
                    // it. It adds this position's delivery-level reservations and the order
                    // position's reservations whose id equals the settlement's
                    // DeliverySettlementId. Both are queried again for each settlement.
                    if (position.ReservationType.Value == (int)ReservationType.WithDeliveriesIndication)
                    {
                        var reservationDocumentType = position is SalePosition ? (int)ReservableDocumentType.Sale : position is InventoryPosition
                                ? (int)ReservableDocumentType.InventoryRelease
                                : (int)ReservableDocumentType.ForeignOrder;

                        var deliverySettlementReservations = reservationRepository.GetPositionReservations(position.Id.Value, (ReservableDocumentType)reservationDocumentType).Where(c => !c.IsAmmount);
                        // The .Value requires OrderBaseId to be one of the base ids mapped by
                        // GetReservableDocumentTypeFromBaseId; any other id throws an
                        // InvalidOperationException.
                        var traderPositionMaxQuantityReservations = reservationRepository.GetPositionReservations(deliverySettelment.OrderId, this.GetReservableDocumentTypeFromBaseId(deliverySettelment.OrderBaseId).Value) // get those reservations that are "binding" to order with matching quantity defined in delivery settlement.
                            .Where(c => !c.IsAmmount && c.Id == deliverySettelment.DeliverySettlementId);

                        deliverySettelment.DeliveryMaxQuantity += Convert.ToDecimal(deliverySettlementReservations.Sum(c => c.Amount));
                        deliverySettelment.DeliveryMaxQuantity += Convert.ToDecimal(traderPositionMaxQuantityReservations.Sum(c => c.Amount));

                        // A negative accumulated limit falls back to the settlement's MaxQuantity.
                        if (deliverySettelment.DeliveryMaxQuantity < 0) deliverySettelment.DeliveryMaxQuantity = deliverySettelment.MaxQuantity;
                    }


                    // Hands out the capped need in list order, taking at most each settlement's
                    // limit. Example: a need of 7 over two settlements with limit 5 realizes 5 and
                    // then 2, and later ones get nothing.
                    if (intermediateQuantityToReservation > 0)
                    {
                        // These two checks compare the raw values 1 and 2, while the checks above
                        // use the enum; the quantitative branch limits by MaxQuantity, the other
                        // by MaxRealizationQuantity.
                        if (position.ReservationType.Value == 1) // quantitative reservation
                        {
                            var intermediateQuantity = intermediateQuantityToReservation;

                            if (intermediateQuantity >= deliverySettelment.MaxQuantity)
                            {
                                deliverySettelment.RealizationQuantity = deliverySettelment.MaxQuantity;
                                intermediateQuantityToReservation -= deliverySettelment.MaxQuantity;
                            }
                            else if (intermediateQuantity < deliverySettelment.MaxQuantity)
                            {
                                deliverySettelment.RealizationQuantity = intermediateQuantityToReservation;
                                intermediateQuantityToReservation = 0;
                            }
                        }

                        if (position.ReservationType.Value == 2) // deliveries indication
                        {
                            var intermediateQuantity = intermediateQuantityToReservation;

                            if (intermediateQuantity >= deliverySettelment.MaxRealizationQuantity)
                            {
                                deliverySettelment.RealizationQuantity = deliverySettelment.MaxRealizationQuantity;
                                intermediateQuantityToReservation -= deliverySettelment.MaxRealizationQuantity;
                            }
                            else if (intermediateQuantity < deliverySettelment.MaxRealizationQuantity)
                            {
                                deliverySettelment.RealizationQuantity = intermediateQuantityToReservation;
                                intermediateQuantityToReservation = 0;
                            }
                        }
                    }

                    // Spreads the order excess as unrealized settlement quantity, filling each
                    // settlement's room between MaxRealizationQuantity and what it already
                    // realized. Example: excess 3, MaxRealizationQuantity 5 and realized 2 leave
                    // room 3, so Quantity becomes 3 and the excess is used up.
                    if (overQuantityToReservation != 0 && deliverySettelment.MaxRealizationQuantity > 0)
                    {
                        var maxQuantity = deliverySettelment.MaxRealizationQuantity - deliverySettelment.RealizationQuantity;
                        var excessQuantity = overQuantityToReservation;
                        if (excessQuantity >= maxQuantity)
                        {
                            deliverySettelment.Quantity = maxQuantity;
                            overQuantityToReservation -= maxQuantity;
                        }
                        else if (excessQuantity < maxQuantity)
                        {
                            deliverySettelment.Quantity = overQuantityToReservation;
                            overQuantityToReservation = 0;
                        }
                    }
                }

                // One reservation record carries the capped need for the default inventory,
                // together with all the settlements adjusted above.
                this.AddReservationToPosition(position, quantityToReservation, defaultInventory, deliverySettlements);
            }

            // Stored on the position and also returned, so
            // CalculateWithDeliveriesIndicationReservations can spread the same quantity over
            // deliveries.
            position.ReservationQuantity.Value = quantityToReservation;
            return quantityToReservation;
        }

        /// <summary>
        /// Maps only base ids 16, 33 and 45 to the sale, inventory release and foreign order types;
        /// every other id gives null.
        /// </summary>
        public ReservableDocumentType? GetReservableDocumentTypeFromBaseId(int baseId)
        {
            switch (baseId)
            {
                case 16:
                    return ReservableDocumentType.Sale;
                case 33:
                    return ReservableDocumentType.InventoryRelease;
                case 45:
                    return ReservableDocumentType.ForeignOrder;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Runs the quantitative step first, which caps the quantity, sets settlement realizations
        /// and adds the reservation record. The capped quantity is then spread over individual
        /// deliveries.
        /// </summary>
        private void CalculateWithDeliveriesIndicationReservations(BaseDocument document, BasePosition position, int defaultInventory, List<DeliverySettlementLight> deliverySettlements)
        {
            decimal quantityToReservation = this.CalculateQuantiativeReservations(document, position, defaultInventory, deliverySettlements);
            this.CalculateReservationWithDeliveriesIndication(document, position, defaultInventory, quantityToReservation);
        }

        /// <summary>
        /// Loads the product's sale method and the inventory state elements, then credits back what
        /// this position already reserves on each delivery. It rebuilds the position's delivery
        /// reservation rows, either from delivery-flagged settlements or by filling deliveries in
        /// sale-method order. defaultInventory must have a value.
        /// </summary>
        private void CalculateReservationWithDeliveriesIndication(BaseDocument document, BasePosition position, int? defaultInventory, decimal quantityToReservation)
        {
            var productSaleMethod = this.productRepository.GetProduct(position.ProductId.Value).SaleMethod;

            IList<InventoryStateElement> inventoryStateElements = this.inventoryStateElementRepository
                .GetInventoryStateElementForProductAndInventory(position.ProductId.Value, defaultInventory.Value);
            var reservationsDelivery = position.ReservationsDelivery.GetItems<ReservationDelivery>();

            // We take into account the previous reservation.
            foreach (var item in inventoryStateElements)
            {
                // SingleOrDefault throws when two delivery rows match the same inventory and
                // delivery; when none matches, nothing is added.
                var availableQuantity = reservationsDelivery.SingleOrDefault(x =>
                    x.Delivery.InventoryId.Value == item.InventoryId && x.Delivery.Id.Value == item.Id)?.ReservedQuantity.Value;

                if (availableQuantity != null)
                {
                    // The position's own earlier reservation is added to the element's sale
                    // amount, so re-reserving the same delivery is not limited by the quantity it
                    // already holds.
                    item.AmountToSale += Convert.ToDouble(availableQuantity);
                }
            }

            // Then we try to calculate how the reservation should be made based on state elements.
            IEnumerable<InventoryStateElement> itemsToReservation;
            // Sale method 0 takes the oldest deliveries first, ordered by date, then number, then
            // id; any other method takes the newest first. The query is lazy, so it sees the
            // amounts adjusted above, and it is only used when there are no delivery-flagged
            // settlements.
            if (productSaleMethod == 0) // FIFO
                itemsToReservation = inventoryStateElements
                .Where(x => x.AmountToSale > 0)
                    .OrderBy(x => x.DeliveryDate)
                    .ThenBy(x => x.Number)
                    .ThenBy(x => x.Id);
            else
                itemsToReservation = inventoryStateElements
                    .Where(x => x.AmountToSale > 0)
                    .OrderByDescending(x => x.DeliveryDate)
                    .ThenByDescending(x => x.Number)
                    .ThenByDescending(x => x.Id);

            // Reads settlements from the position's reservations as they stand after the
            // quantitative step, keeping only those flagged as delivery reservations.
            var deliverySettlements = position.Reservations.GetItems<Reservation>()
                                        .SelectMany(reservation => reservation.DeliverySettlements.GetItems<DeliverySettlementLight>(DeliverySettlementLight.Props))
                                        .Where(x => x.IsDeliveryReservation)
                                        .ToList();
            if (deliverySettlements.Count > 0)
            {
                // Replaces any earlier delivery rows with an empty root before new rows are added.
                position.ReservationsDelivery.Xml = "<ReservationsDelivery/>";
                foreach (var deliverySettlement in deliverySettlements)
                {
                    // Relies on every settlement's DeliveryId matching a state element loaded
                    // above, since the element's properties are read below.
                    var inventoryStateElement = inventoryStateElements.FirstOrDefault(c => c.Id == deliverySettlement.DeliveryId);
                    var reservation = new ReservationDeliveryLight();
                    reservation.Id = 0;
                    reservation.PositionId = position.Id.Value;
                    reservation.NodeId = position.NodeId.Value;
                    reservation.AvailableQuantity = 0;
                    reservation.ReservedQuantityAuxiliary = 0;
                    reservation.RealizedReservedQuantity = 0;
                    reservation.InventoryName = GetInventoryName(position, defaultInventory.Value);
                    reservation.CanReserved = true;

                    // The reserved quantity is the realization the quantitative step assigned to
                    // this settlement.
                    reservation.ReservedQuantity = deliverySettlement.RealizationQuantity;

                    reservation.Delivery = new DeliveryLight();
                    reservation.Delivery.InventoryId = defaultInventory.Value;
                    reservation.Delivery.Date = inventoryStateElement.DeliveryDate;
                    reservation.Delivery.Price = Convert.ToDecimal(inventoryStateElement.Price);
                    reservation.Delivery.Id = inventoryStateElement.Id;
                    reservation.Delivery.Name = inventoryStateElement.InventoryDocumentNumber;
                    reservation.Delivery.CountryId = inventoryStateElement.CountryOfOriginId;

                    ReservationDelivery.AddReservationDelivery(position.ReservationsDelivery, reservation);
                }
            }
            else
            {
                // Without delivery settlements, existing rows are likewise replaced, and
                // deliveries are filled in the chosen order.
                position.ReservationsDelivery.Xml = "<ReservationsDelivery/>";

                // Distribute reservations among delivery
                foreach (var item in itemsToReservation)
                {
                    var availableQuantity = Convert.ToDecimal(item.AmountToSale);
                    // Stops as soon as the need is covered, so deliveries beyond that point get no
                    // row. Example: a need of 7 over deliveries holding 4 and 5 gives rows of 4
                    // and 3, and a third delivery is skipped. A need larger than all deliveries
                    // leaves the remainder unreserved.
                    if (quantityToReservation == 0) return;

                    var reservation = new ReservationDeliveryLight();
                    reservation.Id = 0;
                    reservation.PositionId = position.Id.Value;
                    reservation.NodeId = position.NodeId.Value;
                    reservation.AvailableQuantity = availableQuantity;
                    reservation.ReservedQuantityAuxiliary = 0;
                    reservation.RealizedReservedQuantity = 0;
                    reservation.InventoryName = GetInventoryName(position, item.InventoryId);
                    reservation.CanReserved = true;

                    // A need that is negative adds a row with 0 reserved for every delivery with a
                    // positive amount.
                    if (quantityToReservation > 0)
                    {
                        var intermediateQuantity = availableQuantity;
                        if (intermediateQuantity >= quantityToReservation)
                        {
                            reservation.ReservedQuantity = quantityToReservation;
                            quantityToReservation = 0;
                        }
                        else if (intermediateQuantity < quantityToReservation)
                        {
                            reservation.ReservedQuantity = availableQuantity;
                            quantityToReservation -= availableQuantity;
                        }
                    }
                    else
                        reservation.ReservedQuantity = 0;

                    reservation.Delivery = new DeliveryLight();
                    reservation.Delivery.InventoryId = defaultInventory.Value;
                    reservation.Delivery.Date = item.DeliveryDate;
                    reservation.Delivery.Price = Convert.ToDecimal(item.Price);
                    reservation.Delivery.Id = item.Id;
                    reservation.Delivery.Name = item.InventoryDocumentNumber;
                    reservation.Delivery.CountryId = item.CountryOfOriginId;

                    ReservationDelivery.AddReservationDelivery(position.ReservationsDelivery, reservation);
                }
            }
        }

        /// <summary>
        /// Checks if current user's department has access rights to inventory.
        /// </summary>
        /// <param name="departmentId">Department id.</param>
        /// <param name="idInventory">Inventory id.</param>
        /// <returns><c>true</c> if current user's department has access rights to inventory.</returns>
        private bool HasUserPermissionForInventoryInDepartment(int departmentId, int idInventory)
        {
            // Both checks must pass: the id must be an active element of the Inventories
            // dictionary and one of the department's inventories. Both lookups always run.
            var activeInventories = this.tradeDictionaryElementsService.GetElements("Inventories", null)
                .Where(c => c.IsActive);

            var hasCurrentUserRightsToInventory =
                this.inventoryRepository.GetAllDepartmentInventories(departmentId).Any(c => c.Id == idInventory);

            return activeInventories.Any(c => c.Id == idInventory) && hasCurrentUserRightsToInventory;
        }

        /// <summary>
        /// Same root initialisation as the detail overload, but it uses the position's own node and
        /// id and always sets NoEditOfSet to false.
        /// </summary>
        private void AddReservationToPosition(BasePosition position, decimal quantityToReservation, int inventoryId, List<DeliverySettlementLight> deliverySettlements)
        {
            if (position.Reservations.Xml == null)
                position.Reservations.Xml = $"<{position.Reservations.ElementName} />";
            this.SetNewReservationValues(position, position.NodeId.Value, position.Id.Value, quantityToReservation, inventoryId, false, deliverySettlements);
        }

        /// <summary>
        /// Takes the position as dynamic so both plain and detail positions can be passed; member
        /// access and the GetInventoryName call are bound at run time. The record carries the same
        /// quantity as reserved and auxiliary, with nothing realized.
        /// </summary>
        private void SetNewReservationValues(dynamic position, int nodeId, int positionId, decimal quantityToReservation, int inventoryId, bool noEditOfSet, List<DeliverySettlementLight> deliverySettlements)
        {
            var reservation = new ReservationLight();
            reservation.Id = 0;
            reservation.NodeId = nodeId;
            reservation.PositionId = positionId;
            reservation.AvailableQuantity = 0;
            reservation.ReservedQuantity = quantityToReservation;
            reservation.ReservedQuantityAuxiliary = quantityToReservation;
            reservation.RealizedReservedQuantity = 0;
            reservation.InventoryId = inventoryId;
            reservation.InventoryName = GetInventoryName(position, inventoryId);
            reservation.CanReserved = true;
            reservation.NoEditOfSet = noEditOfSet;

            position.Reservations.AddItem<ReservationLight, Reservation>(reservation, ReservationLight.Props);
            
            // Reads back the last item, which depends on AddItem appending at the end, and
            // attaches the settlements to that item.
            var addedReservation = position.Reservations.Get<Reservation>(position.Reservations.Count - 1);

            reservationsHelperService.AddDeliverySettlements(addedReservation, deliverySettlements);
        }

        /// <summary>
        /// Recalculation is needed when evidence quantity differs from the stored reservation
        /// quantity. It is also needed when the stored quantity differs from the rows of the
        /// collection that matches the type: 1 uses reservations and 2 uses delivery rows. Example:
        /// evidence 5, stored 5 and rows totalling 3 give true. Any other type counts as 0
        /// reserved.
        /// </summary>
        private bool ShouldRecalculateReservations(BasePosition position)
        {
            decimal quantityToReservation = position.ReservationQuantity.Value;
            if (position.EvidenceQuantity.Value != quantityToReservation)
                return true;

            decimal reservationsReserved = 0;
            switch (position.ReservationType.Value)
            {
                case 1: reservationsReserved = position.Reservations.GetItems<ReservationLight>("ReservedQuantity").Sum(x => x.ReservedQuantity); break;
                case 2: reservationsReserved = position.ReservationsDelivery.GetItems<ReservationDeliveryLight>("ReservedQuantity").Sum(x => x.ReservedQuantity); break;
            }

            return quantityToReservation != reservationsReserved;
        }

        /// <summary>
        /// Same test as ShouldRecalculateReservations, but only rows on the document's own
        /// inventory are counted, so rows for other inventories always force a recalculation.
        /// </summary>
        private bool ShouldRecalculateInventoryReservations(InventoryDocument doc, InventoryPosition position)
        {
            var quantityToReservation = position.ReservationQuantity.Value;
            if (position.EvidenceQuantity.Value != quantityToReservation)
                return true;

            var inventoryId = doc.InventoryId.Value;
            decimal reservationsReserved = 0;
            switch (position.ReservationType.Value)
            {
                case 1:
                    reservationsReserved = position.Reservations
                        .GetItems<ReservationLight>("ReservedQuantity")
                        .Where(x => x.InventoryId == inventoryId)
                        .Sum(x => x.ReservedQuantity);
                    break;
                case 2:
                    reservationsReserved = position.ReservationsDelivery
                        .GetItems<ReservationDelivery>()
                        .Where(x => x.Delivery.InventoryId.Value == inventoryId)
                        .Sum(x => x.ReservedQuantity.Value);
                    break;
            }

            return quantityToReservation != reservationsReserved;
        }

        /// <summary>
        /// Resets both collections to empty roots with fixed element names, dropping every previous
        /// reservation and delivery row.
        /// </summary>
        private void SetEmptyReservationsTag(BasePosition position)
        {
            position.Reservations.Xml = "<Reservations />";
            position.ReservationsDelivery.Xml = "<ReservationsDelivery />";
        }

        /// <summary>
        /// Rebuilds an inventory position's reservations from the sale reservations of its related
        /// trade position on the given inventory. The quantity is evidence quantity capped at their
        /// total. Example: evidence 10 against reservations worth 6 reserves 6. Without such
        /// reservations, the position is left empty with type None.
        /// </summary>
        public void CalculateInventoryReservationsBasedOnRelatedTradePosition(InventoryPosition inventoryPosition, int inventoryId)
        {
            var reservations = reservationRepository.GetPositionReservations(inventoryPosition.TradePositionId.Value, ReservableDocumentType.Sale)
                .Where(x => x.InventoryId == inventoryId).ToList();

            var tradePositionId = inventoryPosition.TradePositionId.Value;
            var quantity = inventoryPosition.EvidenceQuantity.Value;
            var maxQuantity = Convert.ToDecimal(reservations?.Sum(x => x.Amount) ?? 0);
            quantity = quantity > maxQuantity ? maxQuantity : quantity;

            this.SetEmptyReservationsTag(inventoryPosition);
            if (reservations == null || !reservations.Any())
            {
                inventoryPosition.ReservationType.Value = (int)ReservationType.None;
                return;
            }

            // Starts as quantitative. Only the delivery path below changes the type, so a single
            // non-amount reservation leaves the position as WithDeliveriesIndication.
            inventoryPosition.ReservationType.Value = (int)ReservationType.Quantitative;
            foreach (var reservation in reservations)
            {
                var deliveryReservations = reservationRepository.GetDeliveryReservations(reservation.Id);
                if (reservation.IsAmmount)
                {
                    // Every amount-type reservation gets a record with the overall capped quantity
                    // and one settlement per delivery reservation. Each settlement has realization
                    // equal to that quantity and Quantity equal to the reservation amount minus
                    // it. OrderBaseId 16 maps to the sale type, matching the sale reservations
                    // loaded above.
                    this.SetNewReservationValues(inventoryPosition, inventoryPosition.NodeId.Value, inventoryPosition.Id.Value, quantity, reservation.InventoryId, false,
                        deliveryReservations.Select(x => new DeliverySettlementLight
                        {
                            DeliveryId = x.DeliveryId,
                            OrderBaseId = 16,
                            OrderId = tradePositionId,
                            IsDeliveryReservation = false,
                            Quantity = (decimal)reservation.Amount - quantity,
                            RealizationQuantity = quantity,
                            DeliverySettlementId = x.Id,
                            MaxQuantity = (decimal)reservation.Amount,
                            MaxRealizationQuantity = (decimal)reservation.Amount,
                            ReservationId = reservation.Id
                        }).ToList());
                }
                else
                {
                    // Reservations that are not amount-type are rebuilt delivery by delivery from
                    // their delivery reservations.
                    this.CalculateInventoryReservationsWithDeliveriesBaseOnRelatedTradePosition(inventoryPosition, reservation.Id, reservation.InventoryId, deliveryReservations);
                }
            }

        }

        /// <summary>
        /// Spreads the position's quantity, capped at the delivery reservations' total, across
        /// those deliveries in their given order. Each delivery gets one row and one settlement,
        /// and a single record with the whole capped quantity follows. Example: evidence 5 against
        /// deliveries of 3 and 4 reserves 3 then 2, with settlement Quantity 0 and 2.
        /// </summary>
        private void CalculateInventoryReservationsWithDeliveriesBaseOnRelatedTradePosition(InventoryPosition inventoryPosition, int reservationId, int inventoryId, IList<DeliveryReservation> deliveryReservations)
        {
            var inventoryStateElements = this.inventoryStateElementRepository.GetInventoryStateElementForProductAndInventory(inventoryPosition.ProductId.Value, inventoryId);
            var inventoryName = GetInventoryName(inventoryPosition, inventoryId);
            var tradePositionId = inventoryPosition.TradePositionId.Value;
            var deliverySettlements = new List<DeliverySettlementLight>();

            inventoryPosition.ReservationType.Value = (int)ReservationType.WithDeliveriesIndication;

            var quantity = inventoryPosition.EvidenceQuantity.Value;
            var maxQuantity = Convert.ToDecimal(deliveryReservations.Sum(c => c.Amount));
            quantity = quantity > maxQuantity ? maxQuantity : quantity;
            var basicQuantity = quantity;

            foreach (var deliveryReservation in deliveryReservations)
            {
                // First throws an InvalidOperationException when a reserved delivery is no longer
                // among the product's state elements for this inventory.
                var inventoryStateElement = inventoryStateElements.First(x => x.Id == deliveryReservation.DeliveryId);
                var intermediateQuantityToReservationFromReservation = Convert.ToDecimal(deliveryReservation.Amount);
                // Each delivery takes the smaller of its reserved amount and what remains of the
                // position's quantity.
                intermediateQuantityToReservationFromReservation = quantity > intermediateQuantityToReservationFromReservation ? intermediateQuantityToReservationFromReservation : quantity;
                
                ReservationDeliveryLight reservation = new ReservationDeliveryLight();
                reservation.Id = 0;
                reservation.PositionId = inventoryPosition.Id.Value;
                reservation.NodeId = inventoryPosition.NodeId.Value;
                reservation.AvailableQuantity = 0;
                reservation.ReservedQuantityAuxiliary = 0;
                reservation.RealizedReservedQuantity = 0;
                reservation.InventoryName = inventoryName;
                reservation.CanReserved = true;
                reservation.ReservedQuantity = intermediateQuantityToReservationFromReservation;
                reservation.Delivery = new DeliveryLight();
                reservation.Delivery.InventoryId = inventoryId;
                reservation.Delivery.Date = inventoryStateElement.DeliveryDate;
                reservation.Delivery.Price = Convert.ToDecimal(inventoryStateElement.Price);
                reservation.Delivery.Id = inventoryStateElement.Id;
                reservation.Delivery.Name = inventoryStateElement.InventoryDocumentNumber;
                reservation.Delivery.CountryId = inventoryStateElement.CountryOfOriginId;
                ReservationDelivery.AddReservationDelivery(inventoryPosition.ReservationsDelivery, reservation);

                // The remainder shrinks by what this delivery took, so later deliveries get 0 once
                // it is used up.
                quantity -= intermediateQuantityToReservationFromReservation;
                deliverySettlements.Add(new DeliverySettlementLight()
                {
                    DeliveryId = inventoryStateElement.Id,
                    OrderBaseId = 16,
                    OrderId = tradePositionId,
                    IsDeliveryReservation = true,
                    Quantity = (decimal)deliveryReservation.Amount - intermediateQuantityToReservationFromReservation,
                    RealizationQuantity = intermediateQuantityToReservationFromReservation,
                    DeliverySettlementId = deliveryReservation.Id,
                    MaxQuantity = maxQuantity,
                    DeliveryMaxQuantity = Convert.ToDecimal(inventoryStateElement.AmountToSale),
                    MaxRealizationQuantity = (decimal)deliveryReservation.Amount,
                    ReservationId = reservationId
                });
            }

            // basicQuantity keeps the capped quantity from before the loop, so the record carries
            // the full amount rather than the consumed remainder.
            this.SetNewReservationValues(inventoryPosition, inventoryPosition.NodeId.Value, inventoryPosition.Id.Value, basicQuantity, inventoryId, false, deliverySettlements);
        }
    }
}
