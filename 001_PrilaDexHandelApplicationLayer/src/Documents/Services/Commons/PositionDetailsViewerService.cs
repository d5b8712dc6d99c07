/*
 * Builds a detail view of one document position, with reservations per inventory, reservations per
 * delivery, releases, release deliveries and foreign-order realizations, opens it as a modal form,
 * and writes what the user chose back into the position. ShowPositionDetailsViewer checks the
 * focused row, composes the view through the Fill helpers, sets the form arguments and registers a
 * use action on the link client. When the form is used, that action first undoes the
 * reserved-quantity change that CopyReservationsToPosition made on the position's own reservation
 * rows. Then, in edit mode with nothing realized, AfterUseReservations parses the returned data,
 * rewrites the position's reservations and releases, and recalculates quantities and document
 * values. The closure shares the source reservations, the position and the document between the
 * opening call and the later write-back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.ApplicationLayer.Extensions;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Release;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Interfaces.DTO.Reservations;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using IInventoryStateRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IInventoryStateRepository;
using ProductSubtype = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.ProductSubtype;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Interfaces.Services.Documents;

using static PrilaDex.Common.Metadata.API.Extensions.XPathExtensions;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Stateless apart from the injected collaborators. Each public call works only on the
    /// document, position and arguments passed in, plus what the closure registered in
    /// ShowPositionDetailsViewer captures.
    /// </summary>
    public class PositionDetailsViewerService : IPositionDetailsViewerService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IProductRepository productRepository;
        private readonly IInventoryStateRepository inventoryStateRepository;
        private readonly IInventoryRepository inventoryRepository;
        private readonly ITradeDictionaryElementsService tradeDictionaryElementsService;
        private readonly IReservationRepository reservationRepository;
        private readonly IInventoryStateElementRepository inventoryStateElementRepository;
        private readonly ICountryRepository countryRepository;
        private readonly IReservationsService reservationsService;
        private readonly IReleaseRepository releaseRepository;
        private readonly IAdditionalFieldsRepository additionalFieldsRepository;
        private readonly IPopupUIService popupUIService;
        private readonly IDataMetadataService dataMetadataService;
        private readonly IUIMetadataRepository uIMetadataRepository;
        private readonly ISalePositionCalculationService salePositionCalculationService;
        private readonly IServiceFactory serviceFactory;
        private readonly IInventorySettlementsRepository inventorySettlementsRepository;
        private readonly IMetadataFormOpener _metadataFormOpener;
        private readonly IReservationsHelperService reservationsHelperService;
        private readonly IQuantityCalculationService quantityCalculationService;
        private readonly IInventoryPositionCalculationService inventoryPositionCalculationService;

        /// <summary>
        /// Stores every dependency as given, with no null checks. The constructor does no other
        /// work, so a missing dependency shows up only when a method first uses it.
        /// </summary>
        public PositionDetailsViewerService(
            IMetadataDTOFactory metadataDTOFactory
            , IProductRepository productRepository
            , IInventoryStateRepository inventoryStateRepository
            , IInventoryRepository inventoryRepository
            , ITradeDictionaryElementsService tradeDictionaryElementsService
            , IReservationRepository reservationRepository
            , IInventoryStateElementRepository inventoryStateElementRepository
            , ICountryRepository countryRepository
            , IReservationsService reservationsService
            , IReleaseRepository releaseRepository
            , IAdditionalFieldsRepository additionalFieldsRepository
            , IPopupUIService popupUIService
            , IDataMetadataService dataMetadataService
            , IUIMetadataRepository uIMetadataRepository
            , ISalePositionCalculationService salePositionCalculationService
            , IServiceFactory serviceFactory
            , IInventorySettlementsRepository inventorySettlementsRepository
            , IReservationsHelperService reservationsHelperService
            , IQuantityCalculationService quantityCalculationService
            , IInventoryPositionCalculationService inventoryPositionCalculationService
            , IMetadataFormOpener metadataFormOpener
            )
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.productRepository = productRepository;
            this.inventoryStateRepository = inventoryStateRepository;
            this.inventoryRepository = inventoryRepository;
            this.tradeDictionaryElementsService = tradeDictionaryElementsService;
            this.reservationRepository = reservationRepository;
            this.inventoryStateElementRepository = inventoryStateElementRepository;
            this.countryRepository = countryRepository;
            this.reservationsService = reservationsService;
            this.releaseRepository = releaseRepository;
            this.additionalFieldsRepository = additionalFieldsRepository;
            this.popupUIService = popupUIService;
            this.dataMetadataService = dataMetadataService;
            this.uIMetadataRepository = uIMetadataRepository;
            this.salePositionCalculationService = salePositionCalculationService;
            this.serviceFactory = serviceFactory;
            this.inventorySettlementsRepository = inventorySettlementsRepository;
            this.reservationsHelperService = reservationsHelperService;
            this.quantityCalculationService = quantityCalculationService;
            this.inventoryPositionCalculationService = inventoryPositionCalculationService;
            this._metadataFormOpener = metadataFormOpener;
        }

        /// <summary>
        /// Creates a fresh BasePositionDetail from the metadata factory and copies the position's
        /// identity, quantities and flags onto it, plus the document's issue state, operation date
        /// and the given department. The document type and the name and unit fields depend on the
        /// position's runtime type and on whether a product was found.
        /// </summary>
        private BasePositionDetail CreateBasePositionDetail(BaseDocument doc, BasePosition position, BusinessLayer.Metadata.Entities.Products.Product product, int departmentId)
        {
            var salePositionDetail = this.metadataDTOFactory.Create<BasePositionDetail>("BasePositionDetail", true);
            salePositionDetail.IsCreatedFromForeignOrder.Value = position.IsCreatedFromForeignOrder.Value;
            salePositionDetail.HasSettelmentDeliveryReservation.Value = position.HasSettelmentDeliveryReservation.Value;
            salePositionDetail.ReservationType.Value = position.ReservationType.Value;
            salePositionDetail.ProductId.Value = position.ProductId.Value;
            salePositionDetail.PositionId.Value = position.Id.Value;
            salePositionDetail.PositionNodeId.Value = position.NodeId.Value;
            salePositionDetail.DocumentDepartmentId.Value = departmentId;
            // The detail's PositionQuantity is the position's evidence quantity, not its Quantity.
            // SetEvidenceQuantity and RecalculateQuantity later derive Quantity from it by
            // dividing by the conversion factor.
            salePositionDetail.PositionQuantity.Value = position.EvidenceQuantity.Value;
            salePositionDetail.IsSet.Value = position.IsSet.Value;
            salePositionDetail.NoEditOfSet.Value = position.NoEditOfSet.Value;
            salePositionDetail.IsIssued.Value = doc.IsIssued.Value;
            salePositionDetail.DocumentOperationDate.Value = doc.NormalizedOperationDate;

            // Only SalePosition, ForeignOrderPosition, and InventoryPosition inside an
            // InventoryDocument set PositionDocumentType. Any other combination, including an
            // InventoryPosition on a non-inventory document, leaves it and the inventory flags at
            // the factory defaults.
            if (position is SalePosition)
                salePositionDetail.PositionDocumentType.Value = (int)PositionType.SalePosition;
            else if (position is ForeignOrderPosition)
            {
                salePositionDetail.PositionDocumentType.Value = (int)PositionType.ForeignOrder;
                // FillReservations reads IsForeignOrderPosition and IsInventoryPosition to pick
                // the reservable document type, and ShowPositionDetailsViewer reads the
                // foreign-order flag to decide whether to load realizations.
                salePositionDetail.IsForeignOrderPosition.Value = true;
            }
            else if (position is InventoryPosition) 
                if (doc is InventoryDocument inventoryDocument)
                {
                    salePositionDetail.PositionDocumentType.Value = (int)PositionType.InventoryDocument;
                    salePositionDetail.IsInventoryPosition.Value = true;
                    salePositionDetail.HasRelatedTradeDocuments.Value = inventoryDocument.HasRelatedTradeDocuments.Value;
                }

            // With no product, every display field comes from the position itself and the shortcut
            // is blank. SettlementMethod is then never set.
            if (product == null)
            {
                salePositionDetail.Shortcut.Value = string.Empty;
                salePositionDetail.Name.Value = position.Description.Value;
                salePositionDetail.UnitOfMeasurment.Value = position.UnitOfMeasurement.Value;
                salePositionDetail.EvidenceUnitOfMeasurment.Value = position.EvidenceUnitOfMeasurement.Value;
                salePositionDetail.ConversionFactorUoM.Value = position.ConversionFactorUoM.Value;
            }
            else
            {
                // 18151 - Przy usłudze "Bez rezerwacji" nie wyświetlamy możliwości rezerwacji dowolnych stanów + tylko 1 próba do możliwych wszystkich stanów
                if (product.Subtype == (int)ProductSubtype.NOT_RESERVED)
                    salePositionDetail.ReservationType.Value = (int)ReservationType.NotReserved;

                salePositionDetail.Shortcut.Value = product.Shortcut;
                salePositionDetail.Name.Value = position.Description.Value;
                salePositionDetail.UnitOfMeasurment.Value = position.UnitOfMeasurement.Value;
                salePositionDetail.ConversionFactorUoM.Value = position.ConversionFactorUoM.Value;

                // With a product, the evidence unit comes from the product, not the position. The
                // order unit and conversion factor still come from the position.
                salePositionDetail.EvidenceUnitOfMeasurment.Value = product.UnitOfMeassure;
                // Every sale method other than FIFO is shown as "LIFO". Sorting elsewhere in this
                // class still switches on the actual enum value.
                salePositionDetail.SettlementMethod.Value = product.SaleMethod == (int)Handel.BusinessLayer.Enums.ProductSaleMethod.FIFO ? "FIFO" : "LIFO";
            }

            return salePositionDetail;
        }

        /// <summary>
        /// Turns each source reservation into a ReservationLight row on the detail and attaches its
        /// delivery settlements. The source rows are changed in place, and ResetReservedQuantity
        /// exists to undo that change.
        /// </summary>
        private void CopyReservationsToPosition(IList<Reservation> reservationsFrom, BasePositionDetail salePositionDetailTo)
        {
            foreach (var res in reservationsFrom)
            {
                // Except for positions created from a foreign order, the realized quantity is
                // folded into the source row's ReservedQuantity, so the form shows the total ever
                // reserved. For example, reserved 3 and realized 2 is shown as 5. This writes to
                // the position's own reservation, not to a copy.
                if (!(salePositionDetailTo.IsCreatedFromForeignOrder.Value))
                    res.ReservedQuantity.Value = res.ReservedQuantity.Value + res.RealizedReservedQuantity.Value;

                var reservationLight = new ReservationLight();
                reservationLight.Id = res.Id.Value;
                reservationLight.PositionId = res.PositionId.Value;
                reservationLight.NodeId = res.NodeId.Value;
                reservationLight.AvailableQuantity = res.AvailableQuantity.Value;
                reservationLight.ReservedQuantity = res.ReservedQuantity.Value;
                reservationLight.ReservedQuantityAuxiliary = res.ReservedQuantityAuxiliary.Value;
                reservationLight.RealizedReservedQuantity = res.RealizedReservedQuantity.Value;
                reservationLight.CanReserved = res.CanReserved.Value;
                reservationLight.NoEditOfSet = res.NoEditOfSet.Value;
                reservationLight.InventoryId = res.InventoryId.Value;
                reservationLight.InventoryName = res.InventoryName.Value;

                salePositionDetailTo.Reservations.AddItem(reservationLight, ReservationLight.Props);
                // AddItem appends at the end, so the row just added is read back at index Count -
                // 1. That row is the target for its delivery settlements.
                var reservation = salePositionDetailTo.Reservations.Get<Reservation>(salePositionDetailTo.Reservations.Count - 1);
                var delSets = res.DeliverySettlements.GetItems<DeliverySettlementLight>(DeliverySettlementLight.Props);
                reservationsHelperService.AddDeliverySettlements(reservation, delSets);

            }
        }

        /// <summary>
        /// Reverses the addition made in CopyReservationsToPosition by subtracting
        /// RealizedReservedQuantity again, so 5 with realized 2 goes back to 3. The use action
        /// calls it only for positions not created from a foreign order, which matches the
        /// condition under which the addition was made.
        /// </summary>
        private void ResetReservedQuantity(IList<Reservation> reservationsFrom)
        {
            foreach (var res in reservationsFrom)
            {
                res.ReservedQuantity.Value = res.ReservedQuantity.Value - res.RealizedReservedQuantity.Value;
            }
        }

        /// <summary>
        /// Merges the product's stock rows into the detail's reservation rows. A stock row whose
        /// inventory already has a reservation raises that row's available quantity. In edit mode,
        /// a stock row from an inventory that has no reservation yet becomes a new zero-quantity
        /// reservation row.
        /// </summary>
        private void FillReservations(BasePosition position, IList<Handel.BusinessLayer.Entities.Inventory> inventoriesForDepartment, IEnumerable<DictionaryElement> inventoriesForUser, BasePositionDetail salePositionDetail, bool editMode, BaseDocument doc)
        {

            // Unlike GetProductDeliveryStocks, this stock list is not limited to entry-type rows
            // or to positive amounts. For inventory documents it is limited to the document's
            // inventory.
            var productStocks = GetProductDeliveryStocksForReservations(position, doc);
            // Records the inventories that have already received the one-time additions below, so
            // that a second stock row in the same inventory adds only its own free amount.
            List<int> dictInventories = new List<int>();
            foreach (var productStock in productStocks)
            {
                // The reservation rows are read again on each pass. A row added by an earlier pass
                // in edit mode is therefore matched by later stock rows of the same inventory and
                // goes through the merge branch.
                var posRes = salePositionDetail.Reservations.GetItems<Reservation>();
                if (posRes.Any(r => r.InventoryId.Value == productStock.InventoryId))
                {
                    var res = posRes.FirstOrDefault(r => r.InventoryId.Value == productStock.InventoryId);

                    // Picks the document kind used to look up this position's stored reservations:
                    // foreign order first, then inventory release, otherwise sale.
                    ReservableDocumentType type = salePositionDetail.IsForeignOrderPosition.Value
                        ? ReservableDocumentType.ForeignOrder
                        : (salePositionDetail.IsInventoryPosition.Value 
                            ? ReservableDocumentType.InventoryRelease
                            : ReservableDocumentType.Sale);
                    // Sums the stored reservation amounts of this position for this inventory and
                    // product. The sum is added back below only when the document is not both
                    // issued and already saved.
                    decimal value = Convert.ToDecimal(
                        reservationRepository.GetPositionReservations(position.Id.Value, type)
                        .Where(c => c.InventoryId == productStock.InventoryId
                        && c.ProductId == position.ProductId.Value)
                        .Sum(c => c.Amount));
                    // Every stock row adds its free amount, AmountToSale minus
                    // AmountReservationsState. That amount can be negative when the reservations
                    // state exceeds what is for sale.
                    res.AvailableQuantity.Value += Convert.ToDecimal(productStock.AmountToSale - productStock.AmountReservationsState);
                    res.NoEditOfSet.Value = position.NoEditOfSet.Value;

                    if (!dictInventories.Contains(productStock.InventoryId))
                    {
                        // Runs once per inventory. For example, with free amounts 4 and 6 in two
                        // stock rows, realized 2, stored reservations 3 and settlement quantities
                        // totalling 1, the available quantity rises by 4 + 2 + 3 + 1 on the first
                        // row and by 6 on the second, 16 in total.
                        res.AvailableQuantity.Value += salePositionDetail.IsCreatedFromForeignOrder.Value ? decimal.Zero : res.RealizedReservedQuantity.Value;
                        // For an issued document with a saved position (Id not 0), the auxiliary
                        // reserved quantity is used instead of the repository sum.
                        res.AvailableQuantity.Value += doc.IsIssued.Value && position.Id.Value != 0 ? res.ReservedQuantityAuxiliary.Value : value;
                        var calculatedSettlementSum = res.DeliverySettlements.GetItems<DeliverySettlement>().Sum(s => s.Quantity.Value);
                        res.AvailableQuantity.Value += calculatedSettlementSum;
                        dictInventories.Add(productStock.InventoryId);
                    }

                    // Rows without an inventory name get the inventory's dictionary shortcut.
                    // Existing names are kept.
                    if (string.IsNullOrWhiteSpace(res.InventoryName.Value))
                    {
                        string inventoryName = this.tradeDictionaryElementsService.GetElement("Inventories", productStock.InventoryId).Shortcut;
                        res.InventoryName.Value = inventoryName;
                    }

                    continue;
                }

                // edycja - dodawanie nowych (nie rezerwowanych) stanów
                if (editMode)
                {
                    // New rows need all three conditions: the inventory belongs to the document's
                    // department, it is in the active inventory list, and the stock has a positive
                    // amount for sale or a non-zero reservations state.
                    var inventory = inventoriesForDepartment.Where(c => c.Id == productStock.InventoryId);
                    if (inventory.Any())
                    {
                        // filtrowanie magazynow wg wskazanych
                        if (inventoriesForUser.Any(x => x.Id == productStock.InventoryId))
                        {
                            if ((productStock.AmountToSale > 0) ||
                            (productStock.AmountReservationsState != 0))
                            {
                                var inventoryName = this.tradeDictionaryElementsService.GetElement("Inventories", productStock.InventoryId).Shortcut;
                                // New rows carry Id 0 and no reserved quantities. Their available
                                // quantity is the free amount only, without the one-time additions
                                // made for existing reservations.
                                var rl = new ReservationLight()
                                {
                                    Id = 0,
                                    PositionId = position.Id.Value,
                                    NodeId = position.NodeId.Value,
                                    ReservedQuantity = 0,
                                    ReservedQuantityAuxiliary = 0,
                                    RealizedReservedQuantity = 0,
                                    AvailableQuantity = Convert.ToDecimal(productStock.AmountToSale - productStock.AmountReservationsState),
                                    InventoryId = productStock.InventoryId,
                                    InventoryName = inventoryName,
                                    CanReserved = true,
                                    NoEditOfSet = position.NoEditOfSet.Value,
                                };

                                salePositionDetail.Reservations.AddItem(rl, ReservationLight.Props);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the delivery-level reservation rows in the target collection. Saved rows from
        /// the position come first, with their quantities adjusted. In edit mode, rows for other
        /// deliveries that still have stock follow. All rows are ordered by the product's sale
        /// method before they are written.
        /// </summary>
        private void FillReservationDelivery(ICollectionTypeWrapper reservationsDelivery, BaseDocument doc, BasePosition position, IList<Handel.BusinessLayer.Entities.Inventory> inventoriesForDepartment, IEnumerable<DictionaryElement> inventoriesForUser, bool editMode, Handel.BusinessLayer.Enums.ProductSaleMethod productSaleMethod)
        {
            var reservationDeliveryDtos = new List<IReservationDeliveryDTO>();

            // Amount-type reservations are excluded, so only the remaining reservations are used
            // to find the reservation id and the delivery amounts below.
            var reservations = reservationsService.GetPositionReservations(doc, position).Where(c => !c.IsAmmount);
            var productDeliveryStocks = GetProductDeliveryStocks(position, doc, greaterThanZero: true);

            // Saved rows are those with Id above -1. Rows with a negative Id are ignored.
            var existingReservationDeliveries = position.ReservationsDelivery.GetItems<ReservationDelivery>().Where(x => x.Id.Value > -1);

            // The target is cleared only when there is at least one saved row to rewrite.
            if (existingReservationDeliveries.Count() > 0)
                reservationsDelivery.DeleteAll();

            foreach (var reservationDelivery in existingReservationDeliveries)
            {
                // A delivery no longer among the entry stocks with a positive amount for sale
                // contributes 0 available stock.
                double availableQuantity = productDeliveryStocks.Where(c => c.Id == reservationDelivery.Delivery.Id.Value)
                    ?.FirstOrDefault()?.AmountToSale ?? 0;
                // Takes the first reservation for the delivery's inventory and this product. With
                // none, id 0 is passed to the delivery reservation lookup.
                int reservationId = reservations.FirstOrDefault(c => c.InventoryId == reservationDelivery.Delivery.InventoryId.Value && c.ProductId == position.ProductId.Value)
                    ?.Id ?? 0;
                var reservationDeliveries = reservationRepository.GetDeliveryReservations(reservationId);
                decimal value = 0;
                if (reservations.Any(c => c.InventoryId == reservationDelivery.Delivery.InventoryId.Value))
                {
                    // Adds back what this position already holds on the same delivery, so that its
                    // own reservation counts as available. The sum is taken only when some
                    // reservation exists for the delivery's inventory.
                    value = Convert.ToDecimal(
                        reservationDeliveries
                        .Where(c => c.DeliveryId == reservationDelivery.Delivery.Id.Value)
                        .Sum(c => c.Amount));
                }

                reservationDeliveryDtos.Add(new ReservationDeliveryDTO
                {
                    Id = reservationDelivery.Id.Value,
                    PositionId = position.Id.Value,
                    AvailableQuantity = Convert.ToDecimal(availableQuantity) + value + reservationDelivery.RealizedReservedQuantity.Value,
                    ReservedQuantity = reservationDelivery.ReservedQuantity.Value + reservationDelivery.RealizedReservedQuantity.Value,
                    ReservedQuantityAuxiliary = reservationDelivery.ReservedQuantityAuxiliary.Value,
                    RealizedReservedQuantity = reservationDelivery.RealizedReservedQuantity.Value,
                    Date = reservationDelivery.Delivery.Date.Value,
                    Price = doc is InventoryDocument invDoc && invDoc.IsIssued.Value == false
                    ? this.ComputeReservationPrice(reservationDelivery)
                    : reservationDelivery.Delivery.Price.Value,
                    InventoryId = reservationDelivery.Delivery.InventoryId.Value,
                    InventoryName = reservationDelivery.InventoryName.Value,
                    DeliveryId = reservationDelivery.Delivery.Id.Value,
                    Delivery = reservationDelivery.Delivery.Name.Value,
                    CountryId = reservationDelivery.Delivery.CountryId.Value,
                    CanReserved = true,
                    NoEditOfSet = position.NoEditOfSet.Value,
                });
            }

            // Deliveries that already have a row are excluded from the second stock query, so no
            // delivery gets two rows.
            var existingReservationDeliveryIds = reservationDeliveryDtos.Select(x => x.DeliveryId).ToList();
            productDeliveryStocks = GetProductDeliveryStocks(position, doc, excludedDeliveryIds: existingReservationDeliveryIds, greaterThanZero: true);
            if (editMode)
            {
                foreach (var productDeliveryStock in productDeliveryStocks)
                {
                    // A delivery is offered only when its inventory belongs to the department and
                    // is in the active inventory list. These are the same filters FillReservations
                    // applies.
                    if (inventoriesForDepartment.Any(c => c.Id == productDeliveryStock.InventoryId)
                        && inventoriesForUser.Any(x => x.Id == productDeliveryStock.InventoryId))
                    {
                        var inventoryName = this.tradeDictionaryElementsService.GetElement("Inventories", productDeliveryStock.InventoryId).Shortcut;

                        reservationDeliveryDtos.Add(new ReservationDeliveryDTO
                        {
                            Id = 0,
                            PositionId = position.Id.Value,
                            AvailableQuantity = Convert.ToDecimal(productDeliveryStock.AmountToSale),
                            ReservedQuantity = 0,
                            ReservedQuantityAuxiliary = 0,
                            RealizedReservedQuantity = 0,
                            Date = productDeliveryStock.DeliveryDate,
                            Price = Convert.ToDecimal(productDeliveryStock.Price),
                            InventoryId = productDeliveryStock.InventoryId,
                            InventoryName = inventoryName,
                            DeliveryId = productDeliveryStock.Id,
                            Delivery = productDeliveryStock.InventoryDocumentNumber,
                            CountryId = productDeliveryStock.CountryOfOriginId,
                            CanReserved = true,
                            NoEditOfSet = position.NoEditOfSet.Value,
                        });
                    }
                }
            }

            IEnumerable<IReservationDeliveryDTO> sortedReservationDeliveryDtos;
            // FIFO orders oldest delivery first, with delivery id breaking ties. LIFO reverses
            // both keys. Any other sale method yields an empty list, so no rows are written even
            // though saved rows may already have been cleared.
            switch (productSaleMethod)
            {
                case Handel.BusinessLayer.Enums.ProductSaleMethod.FIFO:
                    sortedReservationDeliveryDtos = reservationDeliveryDtos
                        .OrderBy(x => x.Date)
                        .ThenBy(x => x.DeliveryId)
                        .ToList();
                    break;
                case Handel.BusinessLayer.Enums.ProductSaleMethod.LIFO:
                    sortedReservationDeliveryDtos = reservationDeliveryDtos
                        .OrderByDescending(x => x.Date)
                        .ThenByDescending(x => x.DeliveryId)
                        .ToList();
                    break;
                default:
                    sortedReservationDeliveryDtos = new List<IReservationDeliveryDTO>();
                    break;
            }

            // Each DTO becomes a ReservationDeliveryLight with a nested DeliveryLight and is
            // appended in sorted order through ReservationDelivery.AddReservationDelivery.
            foreach (var reservationDeliveryDto in sortedReservationDeliveryDtos)
            {
                var rdl = new ReservationDeliveryLight();
                rdl.Id = reservationDeliveryDto.Id;
                rdl.PositionId = reservationDeliveryDto.PositionId;
                rdl.AvailableQuantity = reservationDeliveryDto.AvailableQuantity;
                rdl.ReservedQuantity = reservationDeliveryDto.ReservedQuantity;
                rdl.ReservedQuantityAuxiliary = reservationDeliveryDto.ReservedQuantityAuxiliary;
                rdl.InventoryName = reservationDeliveryDto.InventoryName;
                rdl.CanReserved = reservationDeliveryDto.CanReserved;
                rdl.NoEditOfSet = reservationDeliveryDto.NoEditOfSet;

                rdl.Delivery = new DeliveryLight();
                rdl.Delivery.Id = reservationDeliveryDto.DeliveryId;
                rdl.Delivery.Date = reservationDeliveryDto.Date;
                rdl.Delivery.Price = reservationDeliveryDto.Price;
                rdl.Delivery.InventoryId = reservationDeliveryDto.InventoryId;
                rdl.Delivery.CountryId = reservationDeliveryDto.CountryId;
                rdl.Delivery.Name = reservationDeliveryDto.Delivery;

                ReservationDelivery.AddReservationDelivery(reservationsDelivery, rdl);
            }
        }

        /// <summary>
        /// Unit price of a delivery reservation, reserved value divided by reserved quantity. For
        /// example, value 50 over quantity 4 gives 12.5. Either being zero returns 0, which also
        /// prevents division by zero.
        /// </summary>
        private decimal ComputeReservationPrice(ReservationDelivery reservationDelivery)
        {
            if (reservationDelivery.ReservedValue.Value == 0)
                return 0;
            if (reservationDelivery.ReservedQuantity.Value == 0)
                return 0;

            return reservationDelivery.ReservedValue.Value / reservationDelivery.ReservedQuantity.Value;
        }

        /// <summary>
        /// Entry-type stock rows for the position's product, minus any excluded delivery ids. A
        /// null exclusion list excludes nothing, because the null-conditional comparison is then
        /// not equal to true. greaterThanZero keeps only rows with a positive amount for sale. An
        /// inventory document narrows the result to its own inventory.
        /// </summary>
        private IEnumerable<InventoryStateElement> GetProductDeliveryStocks(BasePosition position, BaseDocument doc, IEnumerable<int> excludedDeliveryIds = null, bool greaterThanZero = true)
        {
            var productStocks = inventoryStateElementRepository.GetInventoryStateElementForProduct(position.ProductId.Value)
               .Where(x => x.Type == (int)InventoryStateType.Entry
                && excludedDeliveryIds?.Contains(x.Id) != true);
            if (greaterThanZero == true)
                productStocks = productStocks.Where(x => x.AmountToSale > 0);

            if (doc is InventoryDocument inventoryDoc)
                return productStocks.Where(i => i.InventoryId == inventoryDoc.InventoryId.Value);

            return productStocks;
        }

        /// <summary>
        /// The unfiltered stock list used by FillReservations. It has no type filter, no amount
        /// filter and no exclusions, only the inventory-document restriction.
        /// </summary>
        private IEnumerable<InventoryStateElement> GetProductDeliveryStocksForReservations(BasePosition position, BaseDocument doc)
        {
            IList<InventoryStateElement> productStocks = inventoryStateElementRepository.GetInventoryStateElementForProduct(position.ProductId.Value);
            if (doc is InventoryDocument inventoryDoc)
                return productStocks.Where(i => i.InventoryId == inventoryDoc.InventoryId.Value);
            return productStocks;
        }

        /// <summary>
        /// Loads the releases recorded for the position and adds them as ReleaseLight rows. FIFO
        /// orders by delivery date and then id, LIFO by the reverse. Unlike
        /// FillReservationDelivery, any other sale method keeps the repository's order instead of
        /// producing no rows.
        /// </summary>
        private void FillReleases(ICollectionTypeWrapper releases, int positionId, Handel.BusinessLayer.Enums.ProductSaleMethod productSaleMethod)
        {
            IList<ReleaseInfo> releaseInfos = this.releaseRepository.GetReleaseInfos(positionId);
            switch (productSaleMethod)
            {
                case Handel.BusinessLayer.Enums.ProductSaleMethod.FIFO:
                    releaseInfos = releaseInfos
                        .OrderBy(x => x.DeliveryDate)
                        .ThenBy(x => x.Id)
                        .ToList();
                    break;
                case Handel.BusinessLayer.Enums.ProductSaleMethod.LIFO:
                    releaseInfos = releaseInfos
                        .OrderByDescending(x => x.DeliveryDate)
                        .ThenByDescending(x => x.Id)
                        .ToList();
                    break;
            }

            foreach (ReleaseInfo item in releaseInfos)
            {

                var rl = new ReleaseLight();
                rl.Id = item.Id;
                rl.PositionId = item.PositionId;
                rl.Settled = item.Settled;
                rl.InventoryName = item.InventoryName;
                rl.Price = item.Price;
                rl.DeliveryDate = item.DeliveryDate;
                rl.DeliveryDocument = item.DeliveryDocument;
                rl.DeliveryId = item.DeliveryId;
                rl.Country = item.CountryCode;
                rl.ReleaseDate = item.ReleaseDate;
                rl.ReleaseDocument = item.ReleaseDocument;
                rl.ReleaseDocumentId = item.ReleaseDocumentId;

                releases.AddItem(rl, ReleaseLight.Props);
            }
        }

        /// <summary>
        /// Adds one realization row per foreign-order settlement of the position. Only called for
        /// foreign-order positions.
        /// </summary>
        private void FillRealizations(ICollectionTypeWrapper realizations, int positionId)
        {
            foreach (var item in this.inventorySettlementsRepository.GetForeignOrderPositionSettlements(positionId))
            {
                var rl = new BasePositionDetailRealizationLight()
                {
                    Id = item.SettlementId,
                    Quantity = item.Quantity,
                    DocumentDate = item.DocumentDate,
                    DocumentNumber = item.DocumentNumber,
                };

                realizations.AddItem(rl, BasePositionDetailRealizationLight.Props);
            }
        }

        /// <summary>
        /// Applies the form's returned data to the position. The reservation type is copied first,
        /// and the branches for type values 1 and 2 then recompute the settlement quantities.
        /// Afterwards the reserved total sets the position's quantities, reservation XML and stock
        /// code.
        /// </summary>
        private void SetReservationsToPosition(BasePosition position, string resultData)
        {
            var salePositionDetail = this.metadataDTOFactory.CreateFromData<BasePositionDetail>(resultData);
            position.ReservationType.Value = salePositionDetail.ReservationType.Value;

            //wartość zdefiniowana zostanie ponownie na podstawie suma(pozycja.Rezerwacje.RezerwowanaIlość, pozycja.Wydzielenia.PoziomSprzedaży) = realizowana rezerwacja: ilość, ult.przyjęcie, data

            if (position.ReservationType.Value == 1)
            {
                // Type 1 works on inventory-level reservations only, so the delivery-level rows
                // from the form are dropped.
                salePositionDetail.ReservationsDelivery.Xml = "";

                var reservationsDetails = salePositionDetail.Reservations.GetItems<Reservation>();
                foreach (var item in reservationsDetails)
                {
                    var changedQuantities = item.DeliverySettlements.GetItems<DeliverySettlement>().ToList();
                    var existingReservedQuantity = item.ReservedQuantity.Value;

                    // Sums MaxQuantity after Distinct over OrderId/MaxQuantity pairs, so a
                    // settlement listed more than once for the same order is counted once.
                    var maxQuantity = changedQuantities.Select(c => new { OrderId = c.OrderId, MaxQuantity = c.MaxQuantity }).Distinct()
                        .Sum(c => c.MaxQuantity.Value);
                    // This is the reserved total over every reservation row, not just the current
                    // one, and it is recomputed for each row. It is the amount handed out to
                    // settlements as realization below.
                    var sumReal = reservationsDetails.Sum(c => c.ReservedQuantity.Value);

                    // What is left of the settlements' maximum after this row's own reservation.
                    // For example, a maximum of 10 with 6 reserved leaves 4. A negative result
                    // leaves nothing to distribute.
                    var stockQuantity = maxQuantity - existingReservedQuantity;
                    var stockLeft = stockQuantity > 0 ? stockQuantity : 0;
                    foreach (var deliverySettelment in changedQuantities)
                    {
                        // Quantities are zeroed before they are redistributed, so values returned
                        // by the form are not kept.
                        deliverySettelment.Quantity.Value = 0;
                        deliverySettelment.RealizationQuantity.Value = 0;

                        if (position.ReservationType.Value == (int)ReservationType.DeliveryReservation)
                            deliverySettelment.DeliveryMaxQuantity.Value = stockQuantity;

                        if (position.ReservationType.Value == (int)ReservationType.SalesReservation)
                        {
                            ReservableDocumentType reservableDocumentType = position is SalePosition ? ReservableDocumentType.Sale :
                                (position is InventoryPosition ? ReservableDocumentType.InventoryRelease : ReservableDocumentType.ForeignOrder);

                            var reservations = this.reservationRepository.GetPositionReservations(position.Id.Value, reservableDocumentType)
                                .Where(c => !c.IsAmmount);
                            // Looks up the reservations on the settlement's own order, using the
                            // document kind derived from its base id, and keeps the one matching
                            // this settlement.
                            var settlements = this.reservationRepository.GetPositionReservations(deliverySettelment.OrderId.Value,
                                reservationsService.GetReservableDocumentTypeFromBaseId(deliverySettelment.OrderBaseId.Value).Value)
                                .Where(c => !c.IsAmmount && c.Id == deliverySettelment.DeliverySettlementId.Value);

                            // The maximum is raised by what this position and the settlement
                            // already hold. A negative result falls back to the settlement's
                            // MaxQuantity.
                            deliverySettelment.DeliveryMaxQuantity.Value += Convert.ToDecimal(reservations.Sum(c => c.Amount));
                            deliverySettelment.DeliveryMaxQuantity.Value += Convert.ToDecimal(settlements.Sum(c => c.Amount));

                            if (deliverySettelment.DeliveryMaxQuantity.Value < 0)
                                deliverySettelment.DeliveryMaxQuantity.Value = deliverySettelment.MaxQuantity.Value;
                        }

                        // Hands out the reserved total greedily in settlement order. For delivery
                        // reservations each settlement takes up to MaxQuantity, and for sales
                        // reservations up to MaxRealizationQuantity. For example, 7 over limits 5
                        // and 4 gives 5 and then 2.
                        if (sumReal > 0)
                        {
                            if (position.ReservationType.Value == (int)ReservationType.DeliveryReservation)
                            {
                                var resa = sumReal;

                                if (resa >= deliverySettelment.MaxQuantity.Value)
                                {
                                    // pełna rozliczana rezerwacja na magazyn
                                    deliverySettelment.RealizationQuantity.Value = deliverySettelment.MaxQuantity.Value;
                                    sumReal -= deliverySettelment.MaxQuantity.Value;
                                }
                                else if (resa < deliverySettelment.MaxQuantity.Value)
                                {
                                    // częściowa rezerwacja
                                    deliverySettelment.RealizationQuantity.Value = sumReal;
                                    sumReal = 0;
                                }
                            }

                            if (position.ReservationType.Value == (int)ReservationType.SalesReservation)
                            {
                                var resa = sumReal;

                                if (resa >= deliverySettelment.MaxRealizationQuantity.Value)
                                {
                                    deliverySettelment.RealizationQuantity.Value = deliverySettelment.MaxRealizationQuantity.Value;
                                    sumReal -= deliverySettelment.MaxRealizationQuantity.Value;
                                }
                                else if (resa < deliverySettelment.MaxRealizationQuantity.Value)
                                {
                                    deliverySettelment.RealizationQuantity.Value = sumReal;
                                    sumReal = 0;
                                }
                            }
                        }

                        // Remaining stock then fills each settlement's gap between
                        // MaxRealizationQuantity and what was realized. For example, with 3 left,
                        // a gap of 2 takes 2 and a later gap of 4 takes the last 1.
                        if (stockLeft != 0 && deliverySettelment.MaxRealizationQuantity.Value > 0)
                        {
                            var pad = deliverySettelment.MaxRealizationQuantity.Value - deliverySettelment.RealizationQuantity.Value;

                            if (stockLeft >= pad)
                            {
                                deliverySettelment.Quantity.Value = pad;
                                stockLeft -= pad;
                            }
                            else if (stockLeft < pad)
                            {
                                deliverySettelment.Quantity.Value = stockLeft;
                                stockLeft = 0;
                            }
                        }
                    }
                }
            }

            // rezerwacje dostaw dla rozliczeń
            if (position.ReservationType.Value == 2)
            {
                // Collects the delivery settlements of every reservation row before the
                // reservation XML is cleared. The rows are rebuilt below from the delivery-level
                // reservations, one inventory at a time.
                var itemValue = salePositionDetail.Reservations.GetItems<Reservation>().Select(c => c.DeliverySettlements.GetItems<DeliverySettlementLight>(DeliverySettlementLight.Props))
                    .SelectMany(x => x).ToList();

                salePositionDetail.Reservations.Xml = "";
                if (salePositionDetail.ReservationsDelivery.Xml != null)
                {
                    // Only delivery rows with a positive reserved quantity take part. Inventories
                    // are visited once per distinct id and name pair.
                    var itemValueDelivery = salePositionDetail.ReservationsDelivery.GetItems<ReservationDelivery>().Where(c => c.ReservedQuantity.Value > 0);
                    foreach (var inventory in itemValueDelivery.Select(c => (inwId: c.Delivery.InventoryId.Value, inwName: c.InventoryName.Value)).Distinct())
                    {
                        // The quantity reserved in this inventory across its deliveries. It is
                        // passed to AddReservationToPosition as the new reservation's amount.
                        var value = itemValueDelivery.Where(c => c.Delivery.InventoryId.Value == inventory.inwId)
                            .Sum(c => c.ReservedQuantity.Value);
                        foreach (var deliverySettelment in itemValue)
                        {
                            decimal realizeQty;
                            decimal quantity;
                            // A settlement whose delivery has no reserved row counts as 0
                            // reserved. For example, 3 reserved against a maximum realization of 5
                            // gives realization 3 and quantity 2. With 8 reserved it gives 5 and
                            // 0.
                            var actualReservedQty = itemValueDelivery.FirstOrDefault(c => c.Delivery.Id.Value == deliverySettelment.DeliveryId)?.ReservedQuantity.Value ?? 0;
                            realizeQty = Math.Min(actualReservedQty, deliverySettelment.MaxRealizationQuantity);
                            quantity = Math.Max(deliverySettelment.MaxRealizationQuantity - realizeQty, 0);
                            deliverySettelment.RealizationQuantity = realizeQty;
                            deliverySettelment.Quantity = quantity;

                            if (position.ReservationType.Value == (int)ReservationType.SalesReservation)
                            {
                                ReservableDocumentType reservableDocumentType = position is SalePosition ? ReservableDocumentType.Sale :
                                    (position is InventoryPosition ? ReservableDocumentType.InventoryRelease : ReservableDocumentType.ForeignOrder);

                                var reservations = this.reservationRepository.GetPositionReservations(position.Id.Value, reservableDocumentType)
                                    .Where(c => !c.IsAmmount);
                                var settlements = this.reservationRepository.GetPositionReservations(deliverySettelment.OrderId,
                                    reservationsService.GetReservableDocumentTypeFromBaseId(deliverySettelment.OrderBaseId).Value)
                                    .Where(c => !c.IsAmmount && c.Id == deliverySettelment.DeliverySettlementId);

                                // Same adjustment as in the type 1 branch. Because the settlement
                                // list is shared across inventories, it is applied again on each
                                // inventory pass.
                                deliverySettelment.DeliveryMaxQuantity += Convert.ToDecimal(reservations.Sum(c => c.Amount));
                                deliverySettelment.DeliveryMaxQuantity += Convert.ToDecimal(settlements.Sum(c => c.Amount));

                                if (deliverySettelment.DeliveryMaxQuantity < 0)
                                    deliverySettelment.DeliveryMaxQuantity = deliverySettelment.MaxQuantity;
                            }
                        }
                        this.reservationsService.AddReservationToPosition(salePositionDetail, position, value, inventory.inwId, itemValue);
                    }
                }
            }

            // The reserved total includes the position's completed quantity. For example, 4
            // reserved plus 1 completed gives 5. The check below raises the total to the completed
            // quantity if the reserved sum is negative.
            var reservationsTemp = salePositionDetail.Reservations.GetItems<Reservation>().ToList();
            var reservedSum = reservationsTemp.Sum(c => c.ReservedQuantity.Value);
            reservedSum = reservedSum + position.CompletedQuantity.Value;
            if (reservedSum < position.CompletedQuantity.Value)
                reservedSum = position.CompletedQuantity.Value;

            // NotReserved positions and positions locked by a set keep their evidence quantity.
            // Only ReservationQuantity and the XML are updated for them.
            if (position.ReservationType.Value != (int)ReservationType.NotReserved
                // nie ustawiamy ilości nierozl. pozycjom, które pochodzą z setów
                && !position.NoEditOfSet.Value)
            {
                SetEvidenceQuantity(position, reservedSum);
            }

            position.ReservationQuantity.Value = reservedSum;
            position.Reservations.Xml = salePositionDetail.Reservations.Xml;

            position.ReservationsDelivery.Xml = salePositionDetail.ReservationsDelivery.Xml;
            // The stock code shows a fixed text when no inventory holds a positive reservation,
            // that inventory's name when exactly one does, and another fixed text when several do.
            var stockCount = reservationsTemp.Where(c => c.ReservedQuantity.Value > 0).Count();
            if (position is SaleBasePosition spos)
            {
                string foundVal = "Brak";
                if (stockCount == 1)
                {
                    foundVal = reservationsTemp.FirstOrDefault(c => c.ReservedQuantity.Value > 0).InventoryName.Value;
                }
                else if (stockCount > 1)
                {
                    foundVal = "Wiele";
                }

                spos.ReservationStockCode.Value = foundVal;
            }

            // Runs after SetEvidenceQuantity, which divided by the factor resolved from the
            // position's earlier value. The factor stored here applies to later recalculations.
            position.ConversionFactorUoM.Value = this.quantityCalculationService.GetConversionFactorUoM(position.ProductId.Value, position.UnitOfMeasurement.Value, position.EvidenceUnitOfMeasurement.Value, 0);
        }

        /// <summary>
        /// Used only for inventory positions, and only when the returned detail says the document
        /// is issued. It rebuilds the release-delivery XML from returned rows with a positive
        /// quantity, and the sum of those quantities becomes the evidence quantity.
        /// </summary>
        private void SetReleasesToPosition(BasePosition position, string resultData)
        {
            var salePositionDetail = this.metadataDTOFactory.CreateFromData<BasePositionDetail>(resultData);

            if (!(position is InventoryPosition inventoryPosition))
                return;

            if (salePositionDetail.IsIssued.Value)
            {
                // Resets the collection to an empty root element, so rows with zero or negative
                // quantity are dropped rather than kept from before.
                inventoryPosition.ReleasesDelivery.Xml = "<ReleasesDelivery/>";
                var itemValueDelivery = salePositionDetail.ReleasesDelivery.GetItems<ReleaseDelivery>();
                decimal quantity;
                decimal releaseSum = 0;
                foreach (var item in itemValueDelivery)
                {
                    quantity = item.Quantity.Value;
                    if (quantity > 0)
                    {
                        releaseSum += quantity;
                        inventoryPosition.ReleasesDelivery.AddNew<ReleaseDelivery>().Xml = item.Xml;
                    }
                }

                inventoryPosition.EvidenceQuantity.Value = releaseSum;
                // Quantity is evidence quantity divided by the position's stored conversion
                // factor. For example, 12 with factor 4 gives 3. The factor must be non-zero here,
                // because decimal division by zero throws.
                inventoryPosition.Quantity.Value = releaseSum / inventoryPosition.ConversionFactorUoM.Value;
            }
        }

        /// <summary>
        /// Sets the evidence quantity and derives Quantity from it. It is protected, unlike the
        /// other helpers, so it is open to derived classes.
        /// </summary>
        protected void SetEvidenceQuantity(BasePosition position, decimal quantity)
        {
            position.EvidenceQuantity.Value = quantity;
            RecalculateQuantity(position);
        }

        private void RecalculateQuantity(BasePosition position)
        {
            // Resolves the conversion factor through the quantity service from the product and
            // both units, passing the position's current factor as the last argument, and divides
            // evidence quantity by the result.
            var conversionFactorUoM = this.quantityCalculationService.GetConversionFactorUoM(position.ProductId.Value, position.UnitOfMeasurement.Value, position.EvidenceUnitOfMeasurement.Value, position.ConversionFactorUoM.Value);
            position.Quantity.Value = position.EvidenceQuantity.Value
                / conversionFactorUoM;
        }

        /// <summary>
        /// Returns the field path of the event that triggered the operation, or an empty string
        /// when the arguments carry no EventParams.
        /// </summary>
        private string GetFieldPath(ExecuteOperationArgs operationArgs)
        {
            var args = operationArgs.GetParam<ExecuteEventOperationParams>("EventParams", null);
            if (args == null)
                return string.Empty;

            return args.FieldPath;
        }

        private void SetupReservations(BasePositionDetail salePositionDetail, OpenEditFormArgs args, int productSubtype, int productId, bool editMode,
            bool lockReservations, bool mustHaveReservationWithDeliveriesIndication, IEnumerable<DictionaryElement> inventoriesForUser, int? inventoryId
            )
        { 
            _ = (BasePositionDetailDataOperationService)serviceFactory.ConstructService(typeof(BasePositionDetailDataOperationService));

            // Attaches the warehouse-delivery custom field values to both the reservation-delivery
            // and the release-delivery XML, joined on Delivery/Id, so that the form can show them.
            var reservationIds = salePositionDetail.ReservationsDelivery.GetItems<ReservationDelivery>().Select(x => x.Delivery.Id.Value);
            var fields = this.additionalFieldsRepository.GetWarehouseDeliveriesFieldsValuesAsXML(reservationIds, "ReservationDelivery");
            salePositionDetail.ReservationsDelivery.Xml = salePositionDetail.ReservationsDelivery.Xml.AttachCustomFields(fields, "ReservationDelivery", Join("Delivery", "Id"));

            var name = "ReleaseDelivery";
            var releaseIds = salePositionDetail.ReleasesDelivery.GetItems<ReleaseDelivery>().Select(x => x.Delivery.Id.Value);
            fields = this.additionalFieldsRepository.GetWarehouseDeliveriesFieldsValuesAsXML(releaseIds, name);
            salePositionDetail.ReleasesDelivery.Xml = salePositionDetail.ReleasesDelivery.Xml.AttachCustomFields(fields, name, Join("Delivery", "Id"));

            // True when any delivery settlement of any reservation row is a delivery reservation.
            // The form receives it as DeliveryLock.
            bool deliveryLock = salePositionDetail.Reservations.GetItems<Reservation>()
               .Select(c => c.DeliverySettlements.GetItems<DeliverySettlementLight>(DeliverySettlementLight.Props)).SelectMany(x => x)
                .ToList().Any(c => c.IsDeliveryReservation);

            // Reservations with realized quantities, or a product of the NOT_RESERVED subtype,
            // make the form read-only. This changes only the IsEdited parameter. The form state
            // was already chosen by the caller from its own editMode.
            if (lockReservations || productSubtype == (int)ProductSubtype.NOT_RESERVED )
            {
                editMode = false;
            }

            // These keys are what the form receives besides the initial data. A null inventoryId
            // is passed on unchanged, although callers in this class always pass an int.
            Dictionary<string, object> extraParams = new Dictionary<string, object>
            {
                {"OnlyWithDeliveries", mustHaveReservationWithDeliveriesIndication },
                { "DeliveryLock", deliveryLock},
                {"InventoryId", inventoryId },
                { "IsEdited", editMode }
            };
            args.UpdateParams(extraParams);
        }

        /// <summary>
        /// Entry point. It checks the focused row and its product, builds the detail view, opens it
        /// as a modal form through the link client, and registers the action that applies the
        /// result. Warnings are returned for a missing row or a missing product. A missing link
        /// client returns a result built with false, and the form is not opened.
        /// </summary>
        public OperationResult ShowPositionDetailsViewer(ExecuteOperationArgs operationArgs, bool editMode, BaseDocument doc)
        {
            // OperationParams must be a Dictionary<string, object> holding FocusedItem. A missing
            // or non-integer value becomes null and is treated like a negative index.
            int? focusedItem = ((Dictionary<string, object>)operationArgs.OperationParams)["FocusedItem"] as int?;
            if (focusedItem.HasValue == false || focusedItem.Value < 0)
            {
                return new OperationResult(operationArgs, "Brak aktywnego wiersza", MessageSeverity.Warning);
            }

            BasePosition position = doc.DocumentPositions.Get<BasePosition>(focusedItem.Value);

            if (position.ProductId.Value == 0)
            {
                return new OperationResult(operationArgs, "Brak wybranego towaru", MessageSeverity.Warning);
            }

            if (doc is InventoryDocument inventoryDocument)
            {
                var posLight = inventoryDocument.DocumentPositions.GetItem<InventoryPositionLight>(focusedItem.Value,
                    InventoryPositionLight.Props);
                // A corrected position in an inventory document is always shown read-only,
                // whatever edit mode the caller asked for.
                editMode &= !posLight.IsCorrectedPosition;
            }

            var product = this.productRepository.GetProduct(position.ProductId.Value);

            // A null DepartmentId entry falls back to the document's department. The chosen id
            // decides which inventories FillReservations and FillReservationDelivery may offer.
            int departmentId = Convert.ToInt32(((Dictionary<string, object>)operationArgs.OperationParams)?["DepartmentId"] ?? doc.DepartmentId.Value);

            var salePositionDetail = this.CreateBasePositionDetail(doc, position, product, departmentId);
            var srcReservations = position.Reservations.GetItems<Reservation>();

            // Changes the source reservation rows (see CopyReservationsToPosition). The same list
            // is captured below for ResetReservedQuantity and for the lock check.
            this.CopyReservationsToPosition(srcReservations, salePositionDetail);

            // Przygotowanie danych słownikowych
            var inventoriesForUser = this.tradeDictionaryElementsService.GetElements("Inventories", null).Where(c => c.IsActive == true);

            var inventoriesForDepartment = inventoryRepository.GetAllDepartmentInventories(departmentId);
            salePositionDetail.Reservations.GetItems<Reservation>();

            // The sale method decides the sort order of delivery reservations, releases and
            // release deliveries.
            Handel.BusinessLayer.Enums.ProductSaleMethod productSaleMethod = (Handel.BusinessLayer.Enums.ProductSaleMethod)productRepository.GetProduct(position.ProductId.Value).SaleMethod;

            //Wypełnienie rezerwacji na produkt
            FillReservations(position, inventoriesForDepartment, inventoriesForUser, salePositionDetail, editMode, doc);

            // Wypełnienie rezerwacji na dostawy
            FillReservationDelivery(salePositionDetail.ReservationsDelivery, doc, position, inventoriesForDepartment, inventoriesForUser, editMode, productSaleMethod);

            // 0 for documents that are not inventory documents. It is passed to
            // AddQuantitativeDelivery and into the form parameters.
            var inventoryId = GetInventoryId(doc);

            FillReleases(salePositionDetail.Releases, position.Id.Value, productSaleMethod);
            // Wypełnienie rozchodów dostaw
            FillReleaseDelivery(salePositionDetail, doc, position, editMode, productSaleMethod);
            AddQuantitativeDelivery(salePositionDetail, doc, inventoryId, operationArgs, editMode);

            if (salePositionDetail.IsForeignOrderPosition.Value)
            {
                this.FillRealizations(salePositionDetail.Realizations, position.Id.Value);
            }

            if (!(operationArgs.GetParam<ILinkClient>("LinkClient", null) is ILinkClient client))
                return new OperationResult(operationArgs, false);
            var args = new OpenEditFormArgs("BasePositionDetail",
                                editMode ? FormState.Edit : FormState.Create,
                                client);
            args["DataName"] = "BasePositionDetail";
            // These link settings, and FormState Edit or Create, are set before the use action and
            // the remaining parameters are added.
            args["LinkType"] = PrilaDex.App.Interfaces.Enums.LinkType.ALL_BASE + 1;
            args["LinkServerMode"] = (PrilaDex.App.Interfaces.Enums.LinkServerMode)((int)PrilaDex.App.Interfaces.Enums.LinkServerMode.AllSettings * (int)Math.Pow(2, 6));
            args["LinkModalForServer"] = true;
            // Any realized quantity on the source reservations locks them. The form opens
            // read-only, and the use action does not apply changes.
            var lockReservations = srcReservations.Sum(c => c.RealizedReservedQuantity.Value) > 0;

            decimal oldQuantity = position.Quantity.Value;
            object actionObj = operationArgs.GetParam<object>("UseLinkAction", null);
            Action<OperationResult> resultAction = actionObj as Action<OperationResult>;

            if (resultAction != null)
            {
                // Runs when the form is used. It first restores the source reservations'
                // ReservedQuantity and then, only in edit mode with no realized quantities,
                // applies the returned data and passes the result to the caller's action. Without
                // a caller action nothing is registered.
                Action<UseLinkData> useLinkAction = (data) =>
                {
                    if (!(salePositionDetail.IsCreatedFromForeignOrder.Value))
                        this.ResetReservedQuantity(srcReservations);

                    if (editMode && !lockReservations)
                        resultAction(this.AfterUseReservations(data.CustomData, operationArgs, doc, position, oldQuantity));
                };
                client.Client_SetUseAction(useLinkAction);
                args.AddArg(client);
                args["UseLinkAction"] = useLinkAction;
                operationArgs.AddParam("UseLinkAction", useLinkAction);
            }

            // Called after all Fill steps, because it reads the filled reservation and release
            // collections to attach custom fields and compute the delivery lock.
            SetupReservations(salePositionDetail, args, product.Subtype, position.ProductId.Value, editMode, lockReservations, doc.MustHaveReservationWithDeliveriesIndication(), inventoriesForUser, inventoryId);
            // The detail's XML is passed as the form's initial data after SetupReservations has
            // added the custom fields.
            args["InitialData"] = salePositionDetail.Xml;
            args.UpdateParams();
            _metadataFormOpener.CardIndexOpenForm(args);
            return new OperationResult(operationArgs);
        }

        /// <summary>
        /// Applies the form result. Reservations are written before releases so that the position's
        /// quantities are set before document values are recalculated. The returned result is
        /// marked to update without validation. The oldQuantity argument is not read here.
        /// </summary>
        private OperationResult AfterUseReservations(string customData, ExecuteOperationArgs operationArgs, BaseDocument doc, BasePosition position, decimal oldQuantity)
        {
            SetReservationsToPosition(position, customData);
            SetReleasesToPosition(position, customData);
            RecalculateDocumentValues(
                doc,
                position,
                GetFieldPath(operationArgs));

            OperationResult operationResult = this.metadataDTOFactory.GetResult(doc, operationArgs);
            operationResult["UpdateWithoutValidation"] = true;
            return operationResult;
        }

        /// <summary>
        /// The evidence quantity is always recalculated. After that, a sale document with a sale
        /// position gets a summation recalculation without price changes, and an inventory document
        /// with an inventory position gets its value recalculated. Other combinations get nothing
        /// more.
        /// </summary>
        private void RecalculateDocumentValues(BaseDocument doc, BasePosition position, string fieldPath)
        {
            this.quantityCalculationService.RecalculateEvidenceQuantity(position);
            if (doc is SaleBaseDocument saleDoc
                && position is SaleBasePosition sBasePos)
            {
                this.salePositionCalculationService.EfficientCalculation(new EfficientCalculationRequest {
                    Document = saleDoc, 
                    Position = sBasePos, 
                    Calculation = RecalculateVariant.Summation, 
                    FieldPath = fieldPath, 
                    Prices = false
                });
                return;
            }

            else if (doc is InventoryDocument invDoc
                && position is InventoryPosition invPos)
            {
                this.inventoryPositionCalculationService.RecalculateValue(invDoc, invPos);
            }
        }

        /// <summary>
        /// Only in edit mode. An issued inventory document fills reservations for its release
        /// deliveries, and otherwise a sales-reservation detail fills inventory reservations for
        /// delivery reservation. When either runs, the focused row index is reset to 0. In every
        /// other case the method returns without touching it.
        /// </summary>
        private void AddQuantitativeDelivery(BasePositionDetail salePositionDetail, BaseDocument doc, int inventoryId, ExecuteOperationArgs operationArgs, bool editMode)
        {
            if (!editMode)
                return;

            if (doc is InventoryDocument && doc.IsIssued.Value)
            {
                reservationsService.FillInventoryReservationsForReleasesDelivery(salePositionDetail, inventoryId);
            }
            else if (salePositionDetail.ReservationType.Value == (int)ReservationType.SalesReservation)
            {
                reservationsService.FillInventoryReservarionsForDeliveryReservation(salePositionDetail, inventoryId);
            }
            else
            {
                return;
            }

            ((Dictionary<string, object>)operationArgs.OperationParams)["FocusedRowIndex"] = 0;
        }

        /// <summary>
        /// For inventory documents and positions only. It loads the saved release deliveries into
        /// the detail and, in edit mode, appends one empty row for every other delivery of the
        /// product that still has stock.
        /// </summary>
        private void FillReleaseDelivery(BasePositionDetail positionDetail, BaseDocument doc, BasePosition position, bool editMode, Handel.BusinessLayer.Enums.ProductSaleMethod productSaleMethod)
        {
            if (!(doc is InventoryDocument && position is InventoryPosition inventoryPosition))
                return;

            // Saved rows are copied before the edit-mode check, so read-only views still show
            // them.
            positionDetail.ReleasesDelivery.Xml = inventoryPosition.ReleasesDelivery.Xml;

            // Nie nadpisujemy zdefiniowanego rozchodu dostaw (w przypadku powrotu do zapisanej IR)
            var existingReleasesDeliveries = positionDetail.ReleasesDelivery.GetItems<ReleaseDelivery>().Select(x => x.Delivery.Id.Value).ToList();

            if (!editMode)
                return;

            // Zero-amount stocks are fetched too, so the filter below can keep deliveries that
            // already have a release row even when their stock is exhausted.
            var productStocks = GetProductDeliveryStocks(position, doc, greaterThanZero: false);
            productStocks = productStocks.Where(x => x.AmountToSale > 0 || existingReleasesDeliveries.Any(y => y == x.Id));
            // FIFO sorts by delivery date, then number, then id, and LIFO by the reverse. Other
            // sale methods keep the repository order.
            switch (productSaleMethod)
            {
                case Handel.BusinessLayer.Enums.ProductSaleMethod.FIFO:
                    productStocks = productStocks
                        .OrderBy(x => x.DeliveryDate)
                        .ThenBy(x => x.Number)
                        .ThenBy(x => x.Id)
                        .ToList();
                    break;
                case Handel.BusinessLayer.Enums.ProductSaleMethod.LIFO:
                    productStocks = productStocks
                        .OrderByDescending(x => x.DeliveryDate)
                        .ThenByDescending(x => x.Number)
                        .ThenByDescending(x => x.Id)
                        .ToList();
                    break;
            }

            foreach (var stock in productStocks)
            {
                // Deliveries that already have a release row are skipped, so saved rows are never
                // duplicated or overwritten.
                if (existingReleasesDeliveries.Any(x => x == stock.Id))
                    continue;

                // New rows carry Id 0 and quantity 0. The delivery's current amount for sale is
                // the upper limit shown to the user.
                var rdl = new ReleaseDeliveryLight();
                rdl.Id = 0;
                rdl.CanReserve = true;
                rdl.PositionId = position.Id.Value;
                rdl.Price = Convert.ToDecimal(stock.Price);
                rdl.Quantity = 0;

                rdl.Delivery = new DeliveryLight();
                rdl.Delivery.Id = stock.Id;
                rdl.Delivery.Date = stock.DeliveryDate;
                rdl.Delivery.Price = Convert.ToDecimal(stock.Price);
                rdl.Delivery.InventoryId = stock.InventoryId;
                rdl.Delivery.CountryId = stock.CountryOfOriginId;
                rdl.Delivery.Name = stock.InventoryDocumentNumber;
                rdl.Delivery.AvailableQuantity = Convert.ToDecimal(stock.AmountToSale);

                ReleaseDelivery.AddReleaseDelivery(positionDetail.ReleasesDelivery, rdl);
            }
        }

        /// <summary>
        /// The inventory id of an inventory document, or 0 when the document is of another kind or
        /// its InventoryId field is null.
        /// </summary>
        private int GetInventoryId(BaseDocument doc)
        {
            if(doc is InventoryDocument iDoc)
            {
                return iDoc.InventoryId?.Value ?? 0;
            }
            return 0;
        }
    }
}
