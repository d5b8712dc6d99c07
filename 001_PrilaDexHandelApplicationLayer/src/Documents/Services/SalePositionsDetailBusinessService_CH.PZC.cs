/*
 * Rebuilds the stock reservations held in the reservation XML of sale document positions.
 * RecalculateReservations keeps the old delivery settlements, clears the XML, picks an inventory
 * through CalculateInventoryForReservation, and sends the position through a calculation chosen by
 * its reservation type; product sets go through the same calculation one element at a time. The
 * quantitative calculation caps the outstanding quantity by stock available to sell plus the
 * position's own saved reservations. Type 2 positions then spread that quantity over individual
 * deliveries, ordered by the product's sale method. The service keeps no state of its own;
 * everything it changes lives in the position objects passed in.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using PrilaDex.Common.Metadata.API.DTO;
  using PrilaDex.Common.Metadata.API.Services;
  using PrilaDex.Handel.BusinessLayer;
  using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;
  using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
  using PrilaDex.Handel.Core.Interfaces.Repositories.Inventories;
  using PrilaDex.Handel.Interfaces.Metadata.DTO;
  using PrilaDex.Handel.Interfaces.Metadata.Repositories;
  using IInventoryStateRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IInventoryStateRepository;
  using PrilaDex.Handel.Interfaces.Services.Documents;

  public class SalePositionsDetailBusinessService :ISalePositionsDetailBusinessService
  {
    private readonly IInventoryRepository inventoryRepository;
    private readonly ITradeDictionaryElementsService tradeDictionaryElementsService;
    private readonly IInventoryStateElementRepository inventoryStateElementRepository;
    private readonly IProductSetHelperService productSetHelperService;
    private readonly IInventoryStateRepository inventoryStateRepository;
    private readonly IProductRepository productRepository;
    private readonly IReservationRepository reservationRepository;
    private readonly ICountryRepository countryRepository;

    public SalePositionsDetailBusinessService(
      IInventoryRepository inventoryRepository,
      ITradeDictionaryElementsService tradeDictionaryElementsService,
      IInventoryStateElementRepository inventoryStateElementRepository,
      IProductSetHelperService productSetHelperService,
      IInventoryStateRepository inventoryStateRepository,
      IProductRepository productRepository,
      IReservationRepository reservationRepository,
      ICountryRepository countryRepository)
    {
      this.inventoryRepository = inventoryRepository;
      this.tradeDictionaryElementsService = tradeDictionaryElementsService;
      this.inventoryStateElementRepository = inventoryStateElementRepository;
      this.productSetHelperService = productSetHelperService;
      this.inventoryStateRepository = inventoryStateRepository;
      this.productRepository = productRepository;
      this.reservationRepository = reservationRepository;
      this.countryRepository = countryRepository;
    }

    #region Public
    /// <summary>
    /// Appends one reservation node to a detail position, taking node and position ids from the
    /// separate sale position. Reserved and auxiliary quantities both get quantityToReservation,
    /// and the realized and available quantities start at zero. Each settlement in the list is
    /// copied field by field into its own child node, so later changes to the list do not reach
    /// this reservation.
    /// </summary>
    public void AddReservationToPosition(
      SalePositionDetail position,
      SaleBasePosition salePosition,
      decimal quantityToReservation,
      int inventoryId,
      List<DeliverySettlementLight> deliverySettlements)
    {
      // A null XML is replaced by an empty root element before AddNew is called; XML that is
      // already set, including an empty string, is kept as it is.
      if (position.Reservations.Xml == null)
      {
        position.Reservations.Xml = "<Reservations />";
      }

      var reservation = position.Reservations.AddNew<Reservation>();
      reservation.Id.Value = 0;
      reservation.NodeId.Value = salePosition.NodeId.Value;
      reservation.PositionId.Value = salePosition.Id.Value;
      reservation.AvailableQuantity.Value = 0;
      reservation.ReservedQuantity.Value = quantityToReservation;
      reservation.ReservedQuantityAuxiliary.Value = quantityToReservation;
      reservation.RealizedReservedQuantity.Value = 0;
      reservation.InventoryId.Value = inventoryId;
      reservation.CanReserved.Value = true;
      reservation.NoEditOfSet.Value = position.NoEditOfSet.Value;
      foreach (var deliverySettelment in deliverySettlements)
      {
        var newSettelment = reservation.DeliverySettlements.AddNew<DeliverySettlement>();
        newSettelment.ReservationId.Value = deliverySettelment.ReservationId;
        newSettelment.IsDeliveryReservation.Value = deliverySettelment.IsDeliveryReservation;
        newSettelment.DeliverySettlementId.Value = deliverySettelment.DeliverySettlementId;
        newSettelment.Quantity.Value = deliverySettelment.Quantity;
        newSettelment.MaxQuantity.Value = deliverySettelment.MaxQuantity;
        newSettelment.OrderId.Value = deliverySettelment.OrderId;
        newSettelment.DeliveryMaxQuantity.Value = deliverySettelment.DeliveryMaxQuantity;
        newSettelment.RealizationQuantity.Value = deliverySettelment.RealizationQuantity;
        newSettelment.RealizedSettelmentReservedQuantity.Value = deliverySettelment.RealizedSettelmentReservedQuantity;
      }
    }

    /// <summary>
    /// Same as the overload above, except that the node and position ids come from the detail's own
    /// PositionNodeId and PositionId, so no sale position object is needed.
    /// </summary>
    public void AddReservationToPosition(
      SalePositionDetail position,
      decimal quantityToReservation,
      int inventoryId,
      List<DeliverySettlementLight> deliverySettlements)
    {
      if (position.Reservations.Xml == null)
      {
        position.Reservations.Xml = "<Reservations />";
      }

      var reservation = position.Reservations.AddNew<Reservation>();
      reservation.Id.Value = 0;
      reservation.NodeId.Value = position.PositionNodeId.Value;
      reservation.PositionId.Value = position.PositionId.Value;
      reservation.AvailableQuantity.Value = 0;
      reservation.ReservedQuantity.Value = quantityToReservation;
      reservation.ReservedQuantityAuxiliary.Value = quantityToReservation;
      reservation.RealizedReservedQuantity.Value = 0;
      reservation.InventoryId.Value = inventoryId;
      reservation.CanReserved.Value = true;
      reservation.NoEditOfSet.Value = position.NoEditOfSet.Value;
      foreach (var deliverySettelment in deliverySettlements)
      {
        var newSettelment = reservation.DeliverySettlements.AddNew<DeliverySettlement>();
        newSettelment.ReservationId.Value = deliverySettelment.ReservationId;
        newSettelment.IsDeliveryReservation.Value = deliverySettelment.IsDeliveryReservation;
        newSettelment.DeliverySettlementId.Value = deliverySettelment.DeliverySettlementId;
        newSettelment.Quantity.Value = deliverySettelment.Quantity;
        newSettelment.MaxQuantity.Value = deliverySettelment.MaxQuantity;
        newSettelment.OrderId.Value = deliverySettelment.OrderId;
        newSettelment.DeliveryMaxQuantity.Value = deliverySettelment.DeliveryMaxQuantity;
        newSettelment.RealizationQuantity.Value = deliverySettelment.RealizationQuantity;
        newSettelment.RealizedSettelmentReservedQuantity.Value = deliverySettelment.RealizedSettelmentReservedQuantity;
      }
    }

    /// <summary>
    /// For each distinct inventory already present among the delivery reservations, adds one extra
    /// row when stock held in quantitative reservation states exceeds the position's own saved
    /// quantitative reservations.
    /// </summary>
    public void FillInventoryReservarionsForDeliveryReservation(SalePositionDetail position)
    {
      foreach (var inventoryId in position.ReservationsDelivery
                                          .GetItems<ReservationDelivery>()
                                          .GroupBy(x => x.InventoryId.Value)
                                          .Select(y => y.Key))
      {
        var amountStates = this.inventoryStateElementRepository.GetAmountReservationStateForProductAndInventory(position.ProductId.Value, inventoryId);
        // Saved reservations with IsAmmount set are summed across all inventories, so the same
        // total is compared against every inventory in the loop.
        var amountReservations = this.GetPositionReservations(position)
                                     .Where(c => c.IsAmmount)
                                     .Sum(c => c.Amount);
        if (amountStates.Sum() - amountReservations > 0)
        {
          ReservationDelivery reservation = position.ReservationsDelivery.AddNew<ReservationDelivery>();
          reservation.Id.Value = -1;
          reservation.PositionId.Value = position.PositionId.Value;
          reservation.NodeId.Value = position.PositionNodeId.Value;
          reservation.ReservedQuantity.Value = 0;
          reservation.ReservedQuantityAuxiliary.Value = 0;
          // Available quantity is the negated difference, so it is always negative here: states
          // summing to 10 and reservations of 4 give 6 > 0 and AvailableQuantity -6. The row has
          // Id -1, reserves nothing and has CanReserved false.
          reservation.AvailableQuantity.Value = Convert.ToDecimal(-amountStates.Sum() + amountReservations);
          reservation.RealizedReservedQuantity.Value = 0;
          reservation.Price.Value = 0;
          reservation.InventoryId.Value = inventoryId;
          // The shortcut is read from the element with this id in the trade dictionary
          // "Inventories".
          string inventoryName = this.tradeDictionaryElementsService.GetElement("Inventories", inventoryId).Shortcut;
          reservation.InventoryName.Value = inventoryName;
          reservation.DeliveryId.Value = 0;
          reservation.Delivery.Value = "Rezerwacja ilościowa";
          reservation.CanReserved.Value = false;
          reservation.NoEditOfSet.Value = position.NoEditOfSet.Value;
        }
      }
    }

    /// <summary>
    /// The department's default inventory takes precedence: when one exists, the caller's
    /// defaultInventoryId is ignored, and the result is that default's id, or null if the check
    /// fails. Only when there is no department default is the passed id checked, and a null id
    /// gives null.
    /// </summary>
    public int? CalculateInventoryForReservation(int departmentId, int? defaultInventoryId)
    {
      var defaultInventory = this.inventoryRepository.GetDefaultInventoryForDepartment(departmentId);
      if (defaultInventory != null)
      {
        if (this.HasUserPermissionForInventoryInDepartment(departmentId, defaultInventory.Id))
        {
          return defaultInventory.Id;
        }

        return null;
      }

      if (defaultInventoryId == null)
      {
        return null;
      }

      return this.HasUserPermissionForInventoryInDepartment(departmentId, defaultInventoryId.Value) ? defaultInventoryId : null;
    }

    /// <summary>
    /// Rebuilds the position's reservations from scratch, but returns without any change when any
    /// reservation already has a realized quantity above zero.
    /// </summary>
    public void RecalculateReservations(SaleBaseDocument doc, SaleBasePosition position, ExecuteOperationArgs operationArgs)
    {
      var reservaions = position.Reservations.GetItems<Reservation>();
      if (reservaions.Where(c => c.RealizedReservedQuantity.Value > 0).Count() > 0)
      {
        return;   // musi istniec zaAwansowana
      }
      // Delivery settlements of all existing reservations are flattened into one list before the
      // XML is cleared, because clearing discards them. The new reservation carries these
      // settlements with recomputed quantities.
      var oldDeliverySettlements = reservaions.Select(c => c.DeliverySettlements.GetItems<DeliverySettlementLight>(DeliverySettlementLight.Props)).SelectMany(x => x).ToList();

      // From here on the position has no reservations; if no inventory is found below, or the
      // reservation type matches no branch, it stays that way.
      position.Reservations.Xml = "";

      int? selectedInventoryId = null;
      // A parameter that is not a boxed int, such as null, leaves the selection empty, so only a
      // department default can then supply the inventory.
      if (operationArgs.OperationParams["InventoryId"] is int)
      {
        selectedInventoryId = (int)operationArgs.OperationParams["InventoryId"];
      }

        var inventoryForReservation = this.CalculateInventoryForReservation(doc.DepartmentId.Value, selectedInventoryId);

        if (inventoryForReservation.HasValue)
        {
        // A set header gets no reservation itself; each element of the set is recalculated with
        // the same inventory and settlement list.
        if (position.IsSet.Value)
        {
          this.CalculateProductSetReservations(doc, position, inventoryForReservation.Value, oldDeliverySettlements);
        }
        else
        {
          this.CalculateSalePositionReservations(doc, position, inventoryForReservation.Value, oldDeliverySettlements);
        }
      }
    }

    /// <summary>
    /// Elements are found by the set's node id, and each element's reservation XML is cleared
    /// before its calculation. Every element receives the same settlement list, and later
    /// calculations may overwrite its quantities. The values are copied into each reservation when
    /// it is added, so earlier elements keep their own figures.
    /// </summary>
    public void CalculateProductSetReservations(
      SaleBaseDocument document,
      SaleBasePosition position,
      int defaultInventory,
      List<DeliverySettlementLight> deliverySettlements)
    {
      var positions = this.productSetHelperService.GetElementsOfSet<SaleBasePosition>(document, position.NodeId.Value);

      foreach (var setPos in positions)
      {
        setPos.Reservations.Xml = "";
        this.CalculateSalePositionReservations(document, setPos, defaultInventory, deliverySettlements);
      }
    }
    #endregion

    #region Private
    /// <summary>
    /// Loads saved reservations using the document type that matches the position's runtime class;
    /// any other position class gets null.
    /// </summary>
    private IList<PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations.Reservation> GetPositionReservations(SaleBasePosition position)
    {
      if (position is SalePosition)
      {
        return this.reservationRepository.GetPositionReservations(position.Id.Value, ReservableDocumentType.Sale);
      }

      if (position is ForeignOrderPosition)
      {
        return this.reservationRepository.GetPositionReservations(position.Id.Value, ReservableDocumentType.ForeignOrder);
      }

      return null;
    }

    /// <summary>
    /// The detail already carries its document type, which is cast directly to
    /// ReservableDocumentType.
    /// </summary>
    private IList<PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations.Reservation> GetPositionReservations(SalePositionDetail position)
    {
      return this.reservationRepository.GetPositionReservations(position.PositionId.Value, (ReservableDocumentType)position.PositionDocumentType.Value);
    }

    /// <summary>
    /// Dispatches reservation types 0, 1 and 2 to their calculations; any other value adds nothing,
    /// so the position keeps the cleared XML.
    /// </summary>
    private void CalculateSalePositionReservations(SaleBaseDocument document, SaleBasePosition position, int defaultInventory, List<DeliverySettlementLight> deliverySettlements)
    {
      switch (position.ReservationType.Value)
      {
        case 0:
          this.CalculateNoReservations(position, defaultInventory, deliverySettlements);
          break;
        case 1:
          this.CalculateQuantiativeReservations(document, position, defaultInventory, deliverySettlements);
          break;
        case 2:
          this.CalculateWithDeliveriesIndicationReservations(document, position, defaultInventory, deliverySettlements);
          break;
      }
    }

    #region Bez rezerwacji
    /// <summary>
    /// With no settlement list, nothing is added at all. Otherwise a reservation with zero reserved
    /// quantity is still added, so the settlements stay attached to the position.
    /// </summary>
    private void CalculateNoReservations(SaleBasePosition position, int defaultInventory, List<DeliverySettlementLight> deliverySettlements)
    {
      if (deliverySettlements != null)
      {
        // Pairs are made distinct on OrderId and MaxQuantity, so repeated settlements of one order
        // with an equal maximum count once: (order 1, 5), (order 1, 5), (order 2, 3) sum to 8.
        decimal maxQuantitySum = deliverySettlements.Select(c => new { c.OrderId, c.MaxQuantity }).Distinct().Sum(c => c.MaxQuantity);
        decimal quantityToReservate = maxQuantitySum;
        foreach (var deliverySettelment in deliverySettlements)
        {
          // Quantity is reset before the skip, so settlements reached after the remainder runs out
          // end at zero.
          deliverySettelment.Quantity = 0;
          if (quantityToReservate == 0)
          {
            continue;
          }

          // Each cap is set to the whole sum, not the settlement's own maximum, so the first
          // settlement takes everything. With a sum of 8, the first gets Quantity 8 and
          // DeliveryMaxQuantity 8. The rest hit the zero check, get Quantity 0 and keep their
          // earlier DeliveryMaxQuantity.
          deliverySettelment.DeliveryMaxQuantity = maxQuantitySum;
          if (deliverySettelment.DeliveryMaxQuantity > 0)
          {
            var quantity = quantityToReservate;
            if (quantity >= deliverySettelment.DeliveryMaxQuantity)
            {
              deliverySettelment.Quantity = deliverySettelment.DeliveryMaxQuantity;
              quantityToReservate -= deliverySettelment.DeliveryMaxQuantity;
            }
            else if (quantity < deliverySettelment.DeliveryMaxQuantity)
            {
              deliverySettelment.Quantity = quantityToReservate;
              quantityToReservate = 0;
            }
          }
        }

        this.AddReservationToSalePosition(position, 0, defaultInventory, deliverySettlements);
      }
    }
    #endregion

    #region Ilościowa
    /// <summary>
    /// Returns the quantity this position can reserve and also stores it in ReservationQuantity. A
    /// reservation with the settlement split is added only when an inventory state exists and the
    /// available stock is not zero.
    /// </summary>
    private decimal CalculateQuantiativeReservations(SaleBaseDocument document, SaleBasePosition position, int defaultInventory, List<DeliverySettlementLight> deliverySettlements)
    {
      // Outstanding quantity is evidence minus completed; when no inventory state exists, it is
      // returned and stored without any cap.
      var unfullfilledQuantityToReservate = position.EvidenceQuantity.Value - position.CompletedQuantity.Value;
      InventoryState inventoryState = this.inventoryStateRepository.GetInventoryState(position.ProductId.Value, defaultInventory);

      if (inventoryState != null)
      {
        decimal inventoryStateAmount = (decimal)(inventoryState?.AmountToSale ?? 0.00);
        // The position's own saved reservations in this inventory are added back, so stock already
        // held for it counts as available: AmountToSale 3 plus own reservations 4 gives 7, and an
        // outstanding 8 is capped to 7.
        double inventoryReservationsAmount = this.GetPositionReservations(position)
                                                 .Where(c => c.InventoryId == defaultInventory)
                                                 .Sum(c => c.Amount);
        decimal availableQuantity = inventoryStateAmount + Convert.ToDecimal(inventoryReservationsAmount);
        if (unfullfilledQuantityToReservate > availableQuantity)
        {
          unfullfilledQuantityToReservate = availableQuantity;
        }

        // With zero available, nothing is added; a positive outstanding quantity has already been
        // capped to zero above, so zero is returned and stored.
        if (availableQuantity != 0)
        {
          // Maxima count once per distinct (OrderId, value) pair, and realized quantities are
          // summed the same way and subtracted, giving the settlement capacity still free. The
          // list is used here without a null check, so it must not be null.
          decimal maxQuantitySum = deliverySettlements.Select(c => new { c.OrderId, c.MaxQuantity }).Distinct().Sum(c => c.MaxQuantity);
          decimal realizedQuantitySum = deliverySettlements.Select(c => new { c.OrderId, c.RealizedSettelmentReservedQuantity }).Distinct().Sum(c => c.RealizedSettelmentReservedQuantity);

          maxQuantitySum -= realizedQuantitySum;

          decimal afterOperationQuantityToReservate = 0;
          decimal quantityToReservate = unfullfilledQuantityToReservate;

          // The split below runs only when the outstanding quantity fits into the free capacity.
          // Otherwise the settlements keep the values they came with and are still attached to the
          // new reservation.
          if (unfullfilledQuantityToReservate <= maxQuantitySum)
          {
            // This is the capacity left after this position's share: a free capacity of 9 and an
            // outstanding 7 leave 2.
            afterOperationQuantityToReservate = maxQuantitySum - unfullfilledQuantityToReservate;

            if (afterOperationQuantityToReservate < 0)
            {
              afterOperationQuantityToReservate = 0;
            }

            foreach (var deliverySettelment in deliverySettlements)
            {
              deliverySettelment.Quantity = 0;
              deliverySettelment.RealizationQuantity = 0;
              // For type 1, a settlement's cap is the available stock, but never more than its own
              // MaxQuantity.
              if (position.ReservationType.Value == 1)
              {
                deliverySettelment.DeliveryMaxQuantity = availableQuantity;
                if (deliverySettelment.DeliveryMaxQuantity > deliverySettelment.MaxQuantity)
                {
                  deliverySettelment.DeliveryMaxQuantity = deliverySettelment.MaxQuantity;
                }
              }

              // For type 2, the cap is not reset first. The position's saved non-amount
              // reservations, always looked up as a Sale document, are added to it, along with the
              // foreign order reservation whose id equals this settlement's id. A negative result
              // falls back to MaxQuantity.
              if (position.ReservationType.Value == 2)
              {
                var positionReservations = this.reservationRepository.GetPositionReservations(position.Id.Value, ReservableDocumentType.Sale)
                                               .Where(c => c.IsAmmount == false);
                var foreignOrderPositionReservation =
                  this.reservationRepository.GetPositionReservations(deliverySettelment.OrderId, ReservableDocumentType.ForeignOrder)
                            .Where(c => c.IsAmmount == false && c.Id == deliverySettelment.DeliverySettlementId);

                deliverySettelment.DeliveryMaxQuantity += Convert.ToDecimal(positionReservations.Sum(c => c.Amount));
                deliverySettelment.DeliveryMaxQuantity += Convert.ToDecimal(foreignOrderPositionReservation.Sum(c => c.Amount));

                if (deliverySettelment.DeliveryMaxQuantity < 0)
                {
                  deliverySettelment.DeliveryMaxQuantity = deliverySettelment.MaxQuantity;
                }
              }

              // RealizationQuantity hands out this position's quantity across settlements in list
              // order, limited by MaxQuantity for type 1 and by DeliveryMaxQuantity for type 2.
              if (quantityToReservate > 0)
              {
                if (position.ReservationType.Value == 1)
                {
                  var quantity = quantityToReservate;
                  if (quantity >= deliverySettelment.MaxQuantity)
                  {
                    deliverySettelment.RealizationQuantity = deliverySettelment.MaxQuantity;
                    quantityToReservate -= deliverySettelment.MaxQuantity;
                  }
                  else if (quantity < deliverySettelment.MaxQuantity)
                  {
                    deliverySettelment.RealizationQuantity = quantityToReservate;
                    quantityToReservate = 0;
                  }
                }

                if (position.ReservationType.Value == 2)
                {
                  var quantity = quantityToReservate;
                  if (quantity >= deliverySettelment.DeliveryMaxQuantity)
                  {
                    deliverySettelment.RealizationQuantity = deliverySettelment.DeliveryMaxQuantity;
                    quantityToReservate -= deliverySettelment.DeliveryMaxQuantity;
                  }
                  else if (quantity < deliverySettelment.DeliveryMaxQuantity)
                  {
                    deliverySettelment.RealizationQuantity = quantityToReservate;
                    quantityToReservate = 0;
                  }
                }
              }

              // Quantity then hands out the leftover capacity the same way, against
              // DeliveryMaxQuantity. Example for type 1, with 7 available, 7 outstanding and
              // settlement maxima 5 and 4: the first gets realization 5 and quantity 2, the second
              // realization 2 and quantity 0.
              if (afterOperationQuantityToReservate != 0)
              {
                if (deliverySettelment.DeliveryMaxQuantity > 0)
                {
                  var quantity = afterOperationQuantityToReservate;
                  if (quantity >= deliverySettelment.DeliveryMaxQuantity)
                  {
                    deliverySettelment.Quantity = deliverySettelment.DeliveryMaxQuantity;
                    afterOperationQuantityToReservate -= deliverySettelment.DeliveryMaxQuantity;
                  }
                  else if (quantity < deliverySettelment.DeliveryMaxQuantity)
                  {
                    deliverySettelment.Quantity = afterOperationQuantityToReservate;
                    afterOperationQuantityToReservate = 0;
                  }
                }
              }
            }
          }

          // The reserved quantity is the capped outstanding quantity, whether or not the split
          // above ran.
          this.AddReservationToSalePosition(position, unfullfilledQuantityToReservate, defaultInventory, deliverySettlements);
        }
      }

      position.ReservationQuantity.Value = unfullfilledQuantityToReservate;
      return unfullfilledQuantityToReservate;
    }
    #endregion

    #region Ilość z podaniem dostaw
    /// <summary>
    /// The quantitative calculation runs first and also applies the type 2 settlement caps; the
    /// quantity it returns is then spread over individual deliveries.
    /// </summary>
    private void CalculateWithDeliveriesIndicationReservations(SaleBaseDocument document, SaleBasePosition position, int defaultInventory, List<DeliverySettlementLight> deliverySettlements)
    {
      var quantityToReservation = this.CalculateQuantiativeReservations(document, position, defaultInventory, deliverySettlements);
      this.CalculateReservationWithDeliveriesIndication(position, defaultInventory, quantityToReservation);
    }

    /// <summary>
    /// Rebuilds ReservationsDelivery from this product's deliveries in the inventory, reserving
    /// from each in turn until the quantity is used up.
    /// </summary>
    private void CalculateReservationWithDeliveriesIndication(SaleBasePosition position, int? defaultInventory, decimal quantityToReservation)
    {
      short saleMethod = this.productRepository.GetProduct(position.ProductId.Value).SaleMethod;
      IOrderedEnumerable<InventoryStateElement> inventoryDeliveryWithAmountToSale;
      var inventories = this.inventoryStateElementRepository.GetInventoryStateElementForProductAndInventory(position.ProductId.Value, defaultInventory.Value);
      var reservationDeliveries = position.ReservationsDelivery.GetItems<ReservationDelivery>();
      // The position's current reserved quantity on a delivery is added back to that delivery's
      // AmountToSale, so stock already reserved for this position can be reserved again.
      // SingleOrDefault throws if two existing rows share an inventory and delivery id.
      foreach (var item in inventories)
      {
        var reservationDelivery = reservationDeliveries.SingleOrDefault(x => x.InventoryId.Value == item.InventoryId && x.DeliveryId.Value == item.Id);
        if (reservationDelivery?.ReservedQuantity.Value is decimal reservedQuantity)
        {
          item.AmountToSale = item.AmountToSale + Convert.ToDouble(reservedQuantity);
        }
      }

      // Sale method 0 takes the oldest delivery date first, and any other value takes the newest
      // first, with the delivery id breaking ties in the same direction. Deliveries with nothing
      // to sell are skipped.
      if (saleMethod == 0)
      {
        inventoryDeliveryWithAmountToSale = inventories.Where(x => x.AmountToSale > 0).OrderBy(x => x.DeliveryDate).ThenBy(x => x.Id);
      }
      else
      {
        inventoryDeliveryWithAmountToSale = inventories.Where(x => x.AmountToSale > 0).OrderByDescending(x => x.DeliveryDate).ThenByDescending(x => x.Id);
      }

      // The XML is cleared only after the old rows were read above, because the add-back needs
      // them.
      position.ReservationsDelivery.Xml = string.Empty;

      foreach (var inventoryDelivery in inventoryDeliveryWithAmountToSale)
      {
        decimal ammountToSale = Convert.ToDecimal(inventoryDelivery.AmountToSale);

        // Example: reserving 7 over deliveries with 4 and 5 to sell takes 4 and then 3, and the
        // loop stops before any third delivery.
        if (quantityToReservation == 0)
        {
          break;
        }

        // Each row's InventoryId is the chosen inventory, while its name comes from the delivery's
        // own InventoryId. The country shortcut is empty when the delivery has no origin country
        // or the lookup returns null.
        var reservation = new ReservationDeliveryLight
        {
          Id = 0,
          PositionId = position.Id.Value,
          NodeId = position.NodeId.Value,
          AvailableQuantity = ammountToSale,
          ReservedQuantityAuxiliary = 0,
          RealizedReservedQuantity = 0,
          InventoryId = defaultInventory.Value,
          InventoryName = this.tradeDictionaryElementsService.GetElement("Inventories", inventoryDelivery.InventoryId).Shortcut,
          Date = inventoryDelivery.DeliveryDate,
          Price = Convert.ToDecimal(inventoryDelivery.Price),
          DeliveryId = inventoryDelivery.Id,
          Delivery = inventoryDelivery.InventoryDocumentNumber,
          CanReserved = true,
          Country = (inventoryDelivery.CountryOfOriginId != null) ? this.countryRepository.GetById((int)inventoryDelivery.CountryOfOriginId)?.Shortcut ?? string.Empty : string.Empty
        };

        if (ammountToSale >= quantityToReservation)
        {
          reservation.ReservedQuantity = quantityToReservation;
          quantityToReservation = 0;
        }
        else if (ammountToSale < quantityToReservation)
        {
          reservation.ReservedQuantity = ammountToSale;
          quantityToReservation -= ammountToSale;
        }

        position.ReservationsDelivery.AddItem<ReservationDeliveryLight, ReservationDelivery>(reservation, ReservationDeliveryLight.Props);
      }
    }
    #endregion

    /// <summary>
    /// True only when the inventory is an active element of the Inventories dictionary and is also
    /// among the department's inventories.
    /// </summary>
    private bool HasUserPermissionForInventoryInDepartment(int departmentId, int idInventory)
    {
      return this.tradeDictionaryElementsService.GetElements("Inventories")
                .Where(c => c.IsActive)
                .Any(c => c.Id == idInventory)
             && this.inventoryRepository.GetAllDepartmentInventories(departmentId).Any(c => c.Id == idInventory);
    }

    /// <summary>
    /// Writes the same node layout as AddReservationToPosition, except that the root element uses
    /// the collection's own ElementName and NoEditOfSet is not set.
    /// </summary>
    private void AddReservationToSalePosition(SaleBasePosition position, decimal quantityToReservation, int inventoryId, List<DeliverySettlementLight> deliverySettlements)
    {
      if (position.Reservations.Xml == null)
      {
        position.Reservations.Xml = $"<{position.Reservations.ElementName} />";
      }

      var reservation = position.Reservations.AddNew<Reservation>();
      reservation.Id.Value = 0;
      reservation.NodeId.Value = position.NodeId.Value;
      reservation.PositionId.Value = position.Id.Value;
      reservation.AvailableQuantity.Value = 0;
      reservation.ReservedQuantity.Value = quantityToReservation;
      reservation.ReservedQuantityAuxiliary.Value = quantityToReservation;
      reservation.RealizedReservedQuantity.Value = 0;
      reservation.InventoryId.Value = inventoryId;
      reservation.CanReserved.Value = true;

      foreach (var deliverySettelment in deliverySettlements)
      {
        var newSettelment = reservation.DeliverySettlements.AddNew<DeliverySettlement>();
        newSettelment.ReservationId.Value = deliverySettelment.ReservationId;
        newSettelment.IsDeliveryReservation.Value = deliverySettelment.IsDeliveryReservation;
        newSettelment.DeliverySettlementId.Value = deliverySettelment.DeliverySettlementId;
        newSettelment.Quantity.Value = deliverySettelment.Quantity;
        newSettelment.MaxQuantity.Value = deliverySettelment.MaxQuantity;
        newSettelment.OrderId.Value = deliverySettelment.OrderId;
        newSettelment.DeliveryMaxQuantity.Value = deliverySettelment.DeliveryMaxQuantity;
        newSettelment.RealizationQuantity.Value = deliverySettelment.RealizationQuantity;
        newSettelment.RealizedSettelmentReservedQuantity.Value = deliverySettelment.RealizedSettelmentReservedQuantity;
      }
    }
    #endregion
  }
}
