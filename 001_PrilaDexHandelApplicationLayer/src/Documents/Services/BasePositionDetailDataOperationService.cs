/*
 * Handles the data operations of a position detail view: it reports which named operations exist
 * and may run, and dispatches each one to a handler. Most handlers build a BasePositionDetail DTO
 * from the operation arguments through the metadata DTO factory, change it, and return it with
 * GetResult. ValueChanged carries most of the logic. When the reservation type field changes, it
 * rebuilds the per-inventory Reservations rows and the per-delivery ReservationsDelivery rows from
 * stock and existing reservations; otherwise it redistributes delivery settlements. Use validates
 * quantities and records errors on the DTO, and the Show operations open a delivery or inventory
 * document for the focused row.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Extensions;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using IInventoryStateRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IInventoryStateRepository;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Reservation = PrilaDex.Handel.Interfaces.Metadata.DTO.Reservation;
using ReservationEntity = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations.Reservation;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Stateless apart from the injected services, so one instance can serve any number of calls;
    /// every handler rebuilds its DTO from the ExecuteOperationArgs it receives.
    /// </summary>
    public class BasePositionDetailDataOperationService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory metadataDTOFactory;
        private readonly IReservationsService reservationsService;
        private readonly IInventoryStateRepository inventoryStateRepository;
        private readonly IInventoryStateElementRepository inventoryStateElementRepository;
        private readonly IProductRepository productRepository;
        /// <summary>
        /// Supplies the currently selected inventory, which CalculateInventoryForReservation uses
        /// to choose the default inventory for non-inventory positions.
        /// </summary>
        private readonly PrilaDex.Handel.Interfaces.HmfInterop.IHmfContextManager hmfContextManager;
        private readonly IInventoryRepository inventoryRepository;
        private readonly ITradeDictionaryElementsService tradeDictionaryElementsService;
        private readonly ICountryRepository countryRepository;
        private readonly IReservationRepository reservationRepository;
        private readonly IAdditionalFieldsRepository additionalFieldsRepository;
        private readonly IReservationsHelperService reservationsHelperService;
        /// <summary>
        /// Shows the warning popup for the OlderOperationDate operation.
        /// </summary>
        private readonly IPopupUIService popupService;
        private readonly IInventoryPositionsBusinessService inventoryPositionsBusinessService;
        /// <summary>
        /// Opens deliveries and inventory documents for the four Show operations.
        /// </summary>
        private readonly PrilaDex.Handel.Interfaces.HmfInterop.IHmfNavigator _hmfNavigator;

        /// <summary>
        /// Operation name shared by CanExecuteOperation, ExecuteOperation and GetOperations, so the
        /// three lists stay in step when it is used.
        /// </summary>
        private const string OLDER_OPERATION_DATE = "OlderOperationDate";
        /// <summary>
        /// Compared with a delivery name in AddQuantityErrorIfShould; rows carrying this name skip
        /// both quantity checks.
        /// </summary>
        private const string QUANTITATIVE_RESERVATION = "Rezerwacja ilościowa";
        /// <summary>
        /// RESERVE and RELEASE are the verbs inserted into NotEnoughProduct messages, so one
        /// message builder serves both reservation and release errors.
        /// </summary>
        private const string RESERVE = "zarezerwować";
        private const string RELEASE = "wydać";

        public BasePositionDetailDataOperationService(
            IMetadataDTOFactory metadataDTOFactory,
            IReservationsService reservationsService,
            IInventoryStateRepository inventoryStateRepository,
            IInventoryStateElementRepository inventoryStateElementRepository,
            IProductRepository productRepository,
            IHmfContextManager hmfContextManager,
            IInventoryRepository inventoryRepository,
            ITradeDictionaryElementsService tradeDictionaryElementsService,
            ICountryRepository countryRepository,
            IReservationRepository reservationRepository,
            IAdditionalFieldsRepository additionalFieldsRepository,
            IReservationsHelperService reservationsHelperService,
            IPopupUIService popupService,
            IInventoryPositionsBusinessService inventoryPositionsBusinessService,
            PrilaDex.Handel.Interfaces.HmfInterop.IHmfNavigator hmfNavigator)
        {
            this.metadataDTOFactory = metadataDTOFactory;
            this.reservationsService = reservationsService;
            this.inventoryStateRepository = inventoryStateRepository;
            this.inventoryStateElementRepository = inventoryStateElementRepository;
            this.productRepository = productRepository;
            this.hmfContextManager = hmfContextManager;
            this.inventoryRepository = inventoryRepository;
            this.tradeDictionaryElementsService = tradeDictionaryElementsService;
            this.countryRepository = countryRepository;
            this.reservationRepository = reservationRepository;
            this.additionalFieldsRepository = additionalFieldsRepository;
            this.reservationsHelperService = reservationsHelperService;
            this.popupService = popupService;
            this.inventoryPositionsBusinessService = inventoryPositionsBusinessService;
            this._hmfNavigator = hmfNavigator;
        }

        /// <summary>
        /// Looks up the Shortcut of the inventory with the given id among the DTO's "Inventories"
        /// dictionary elements. It returns null when the dictionary is unavailable or holds no
        /// element with that id, so callers can end up with an empty inventory name.
        /// </summary>
        private static string GetInventoryName(MetadataDTOWrapper dto, int inventoryId)
        {
            IEnumerable<DictionaryElement> allInventories = dto.GetDictionaryElements("Inventories", true, true);
            if (allInventories == null)
            {
                return null;
            }
            DictionaryElement detailedInventory = allInventories.FirstOrDefault(x => x.Id == inventoryId);
            return detailedInventory?.Shortcut;
        }

        /// <summary>
        /// Gives the same answer (true) for every name that ExecuteOperation handles and a
        /// not-implemented result for any other name. A new operation therefore has to be added
        /// here, in ExecuteOperation and in GetOperations together.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "ValueChanged":
                case "New":
                case "Use":
                case "Edit":
                case "Close":
                case "DummyClose":
                case "ShowDeliveryFromReservations":
                case "ShowDeliveryFromSaleReleases":
                case "ShowDeliveryFromInventoryReleases":
                case "ShowReleaseFromPositionReleases":
                // The constant resolves to the literal "OlderOperationDate", so it behaves like
                // the string cases around it.
                case OLDER_OPERATION_DATE:
                    return new OperationResult(operationArgs, true);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Routes by OperationName; an unknown name yields a failed result with a message instead
        /// of an exception.
        /// </summary>
        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "ValueChanged":
                    return ExecuteValueChanged(operationArgs);
                case OLDER_OPERATION_DATE:
                    return this.ExecuteOlderOperationDate(operationArgs);
                case "New":
                    return this.ExecuteNew(operationArgs);
                case "Edit":
                    return this.ExecuteEdit(operationArgs);
                case "Close":
                    return this.ExecuteClose(operationArgs);
                case "Use":
                    return ExecuteServerUse(operationArgs);
                case "DummyClose":
                    return this.ExecuteDummyClose(operationArgs);
                case "ShowDeliveryFromReservations":
                    return this.ExecuteShowDeliveryFromReservations(operationArgs);
                case "ShowDeliveryFromSaleReleases":
                    return this.ExecuteShowDeliveryFromSaleReleases(operationArgs);
                case "ShowDeliveryFromInventoryReleases":
                    return this.ExecuteShowDeliveryFromInventoryReleases(operationArgs);
                case "ShowReleaseFromPositionReleases":
                    return this.ExecuteShowReleaseFromPositionReleases(operationArgs);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        /// <summary>
        /// Shows a modal warning that the document operation date is earlier than the delivery's
        /// operation date, then returns success. It only informs the user and leaves the data
        /// unchanged.
        /// </summary>
        private OperationResult ExecuteOlderOperationDate(
            ExecuteOperationArgs operationArgs)
        {
            this.popupService.ShowMessage(
                "Data operacji dokumentu jest wcześniejsza niż data operacji w dostawie.",
                PrilaDex.Common.Interfaces.PossibleResults.OK,
                PrilaDex.Common.Interfaces.MessageType.Warning);

            return Result.Ok(operationArgs);
        }

        /// <summary>
        /// ValueChanged has two paths. When the arguments carry "EventParams", the change comes
        /// from an edited field and the reservation logic runs. Otherwise the DTO is only
        /// round-tripped through GetResult.
        /// </summary>
        public OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
        {
            // The DTO is created here only for the plain path; the reservation path builds its own
            // DTO inside ExecuteReservationValueChanged.
            BasePositionDetail positionDetailDTO = this.metadataDTOFactory.Create<BasePositionDetail>(operationArgs, true);

            var eventParams = operationArgs.OperationParams.ContainsKey("EventParams");
            if (eventParams)
            {
                try
                {
                    // The wait cursor is shown before the potentially long recalculation, and the
                    // finally block hides it even if the recalculation throws.
                    AsyncWaitCursor.Show(100);
                    return this.ExecuteReservationValueChanged(operationArgs);
                }
                finally
                {
                    AsyncWaitCursor.Hide();
                }
            }
            else
            {
                return this.metadataDTOFactory.GetResult(positionDetailDTO, operationArgs);
            }
        }

        /// <summary>
        /// Returns the caller-supplied initial XML as the new detail document. InitialData must be
        /// present and well-formed, because XDocument.Parse throws on null or invalid XML.
        /// </summary>
        public OperationResult ExecuteNew(ExecuteOperationArgs operationArgs)
        {
            string initialData = operationArgs.GetParam<string>("InitialData", null);
            return new OperationResult(operationArgs, XDocument.Parse(initialData));
        }

        /// <summary>
        /// Edit, Close and DummyClose do no work of their own and just report success, so the
        /// surrounding framework carries out the actual edit or close.
        /// </summary>
        private OperationResult ExecuteEdit(ExecuteOperationArgs operationArgs)
        {
            return Result.Ok(operationArgs);
        }

        private OperationResult ExecuteClose(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, true);
        }

        /// <summary>
        /// Use, which is registered with the highest execution priority in GetOperations, runs the
        /// quantity validation.
        /// </summary>
        private OperationResult ExecuteServerUse(ExecuteOperationArgs operationArgs)
        {
            return this.Validate(operationArgs);
        }

        private OperationResult ExecuteDummyClose(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, true);
        }

        /// <summary>
        /// The selector picks the focused row from ReservationsDelivery, and the action opens that
        /// row's delivery by its Id.
        /// </summary>
        private OperationResult ExecuteShowDeliveryFromReservations(ExecuteOperationArgs operationArgs)
        {
            return this.ExecuteShowFromNavigator<BasePositionDetail, ReservationDelivery>(operationArgs,
                (BasePositionDetail detail, int index) => detail.ReservationsDelivery.Get<ReservationDelivery>(index),
                delegate (ReservationDelivery position)
                {
                    this._hmfNavigator.OpenDelivery(position.Delivery.Id.Value);
                });
        }

        /// <summary>
        /// Rows in Releases carry a delivery id directly, which is used to open the delivery.
        /// </summary>
        private OperationResult ExecuteShowDeliveryFromSaleReleases(ExecuteOperationArgs operationArgs)
        {
            return this.ExecuteShowFromNavigator<BasePositionDetail, Release>(operationArgs,
                (BasePositionDetail detail, int index) => detail.Releases.Get<Release>(index),
                delegate (Release position)
                {
                    this._hmfNavigator.OpenDelivery(position.DeliveryId.Value);
                });
        }

        /// <summary>
        /// Same as the reservation case, but it reads the ReleasesDelivery collection.
        /// </summary>
        private OperationResult ExecuteShowDeliveryFromInventoryReleases(ExecuteOperationArgs operationArgs)
        {
            return this.ExecuteShowFromNavigator<BasePositionDetail, ReleaseDelivery>(operationArgs,
                (BasePositionDetail detail, int index) => detail.ReleasesDelivery.Get<ReleaseDelivery>(index),
                delegate (ReleaseDelivery position)
                {
                    this._hmfNavigator.OpenDelivery(position.Delivery.Id.Value);
                });
        }

        /// <summary>
        /// Opens the release's inventory document in read-only mode (editMode false) instead of a
        /// delivery.
        /// </summary>
        private OperationResult ExecuteShowReleaseFromPositionReleases(ExecuteOperationArgs operationArgs)
        {
            return this.ExecuteShowFromNavigator<BasePositionDetail, Release>(operationArgs,
                (BasePositionDetail detail, int index) => detail.Releases.Get<Release>(index),
                delegate (Release position)
                {
                    this._hmfNavigator.OpenInventoryDocument(position.ReleaseDocumentId.Value, editMode: false);
                });
        }

        /// <summary>
        /// Shared body of the four Show operations. It reads the focused row index, rebuilds the
        /// DTO, selects the row with itemSelector and passes it to action. The selector and the
        /// action decide which collection is read and what is opened.
        /// </summary>
        private OperationResult ExecuteShowFromNavigator<TPositionDetail, TItem>(ExecuteOperationArgs operationArgs, Func<BasePositionDetail, int, TItem> itemSelector, Action<TItem> action)
        {
            // The `as int?` cast yields null when FocusedItem is not a boxed int, and the check
            // below treats that the same as no selection.
            int? focusedItemIndex = operationArgs.OperationParams["FocusedItem"] as int?;

            // A missing index or a negative one (for example -1) ends with a failed result
            // carrying a no-active-row message, and nothing is opened.
            if (!focusedItemIndex.HasValue || focusedItemIndex.Value < 0)
            {
                return new OperationResult(operationArgs, "Brak aktywnego wiersza");
            }

            BasePositionDetail intervalDelivery = this.metadataDTOFactory.Create<BasePositionDetail>(operationArgs);
            TItem deliveryReservationToShow = itemSelector(intervalDelivery, focusedItemIndex.Value);

            // Runs the navigation side effect. The DTO is not returned, so nothing in the document
            // changes.
            action(deliveryReservationToShow);

            return new OperationResult(operationArgs, true);
        }

        /// <summary>
        /// True when the field that changed is the ReservationType field itself.
        /// ExecuteReservationValueChanged uses this to choose between a full rebuild of the
        /// reservation rows and a redistribution of settlements only.
        /// </summary>
        private bool ShouldRecalculateReservations(BasePositionDetail position, ExecuteEventOperationParams eventParams)
        {
            return position.ReservationType.IsField(eventParams.FieldPath);
        }

        /// <summary>
        /// Computes the quantity to reserve, then either rebuilds all reservation rows (when the
        /// type changed) or redistributes delivery settlements (for other edits), and returns the
        /// modified DTO.
        /// </summary>
        private OperationResult ExecuteReservationValueChanged(ExecuteOperationArgs operationArgs)
        {
            var eventParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;
            var position = this.metadataDTOFactory.Create<BasePositionDetail>(operationArgs);
            var quantityToReservation = 0M;
            // Sums Settled over all release rows. It is used below to subtract what was already
            // released from the position quantity.
            var releasedQuantity = Convert.ToDouble(position.Releases.GetItems<Release>().Sum(c => c.Settled.Value));

            // When the type itself changed, the quantity is read from the collection of the other
            // type. For example, switching to type 1 sums ReservationsDelivery, so a quantity
            // entered under the previous type carries over to the new one.
            if (this.ShouldRecalculateReservations(position, eventParams))
            {
                switch (position.ReservationType.Value)
                {
                    // Type 0 zeroes every reserved quantity and leaves quantityToReservation at 0.
                    // The fallback below also skips type 0.
                    case 0:
                        foreach (Reservation reservation in position.Reservations.GetItems<Reservation>())
                        {
                            reservation.ReservedQuantity.Value = 0;
                        }
                        break;
                    case 1:
                        quantityToReservation = position.ReservationsDelivery.GetItems<ReservationDelivery>().Sum(c => c.ReservedQuantity.Value);
                        break;
                    // Switching to type 2 takes the sum of the per-inventory Reservations rows.
                    case 2:
                        quantityToReservation = position.Reservations.GetItems<Reservation>().Sum(c => c.ReservedQuantity.Value);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // For edits other than the type change, the quantity is the sum of the collection
                // that matches the current type. Any other value leaves it at 0.
                switch (position.ReservationType.Value)
                {
                    case 1:
                        quantityToReservation = position.Reservations.GetItems<Reservation>().Sum(c => c.ReservedQuantity.Value);
                        break;
                    case 2:
                        quantityToReservation = position.ReservationsDelivery.GetItems<ReservationDelivery>().Sum(c => c.ReservedQuantity.Value);
                        break;
                    default:
                        break;
                }
            }

            // A nonzero type with nothing summed falls back to the unreleased part of the
            // position. For example, PositionQuantity 10 with 3 released gives 7; quantity 2 with
            // 5 released gives -3, which is clamped to 0.
            if (position.ReservationType.Value != 0 && quantityToReservation == 0)
            {
                quantityToReservation = position.PositionQuantity.Value - Convert.ToDecimal(releasedQuantity);
                if (quantityToReservation < 0)
                {
                    quantityToReservation = 0;
                }
            }

            // The same check as above, repeated so the two branches follow the same decision.
            if (this.ShouldRecalculateReservations(position, eventParams))
            {
                // The rebuild must come before FillReservationInfo, because that method adds rows
                // and available quantities on top of the rows created here. Custom fields are
                // attached last, once the delivery rows exist.
                this.RecalculateReservationsPositionDetail(position, quantityToReservation, operationArgs);
                var inventoryId = this.GetInventoryId(operationArgs);
                this.FillReservationInfo(position, inventoryId);
                this.AttachCustomFieldsForReservationsDelivery(position);
            }
            else
            {
                // Flattens the settlements of every reservation row into one list.
                // RecalculateDeliverySettlements changes these objects in place, so its return
                // value is not needed.
                var deliverySettlements = position.Reservations.GetItems<Reservation>()
                    .Select(c => c.DeliverySettlements.GetItems<DeliverySettlementLight>(DeliverySettlementLight.Props))
                        .SelectMany(x => x)
                        .ToList();

                this.RecalculateDeliverySettlements(position, deliverySettlements, quantityToReservation, operationArgs);
                // All recalculated settlements, including those that came from other reservation
                // rows, are written back under the first reservation only. Its existing settlement
                // XML is cleared first so that entries are not duplicated.
                var reservation = position.Reservations.GetItems<Reservation>().FirstOrDefault();
                if (reservation != null)
                {
                    reservation.DeliverySettlements.Xml = string.Empty;
                    this.reservationsHelperService.AddDeliverySettlements(reservation, deliverySettlements);
                }
            }

            return metadataDTOFactory.GetResult(position, operationArgs);
        }

        /// <summary>
        /// Reads the "InventoryId" operation parameter; a null value becomes 0 through the ??
        /// operator before Convert.ToInt32.
        /// </summary>
        private int GetInventoryId(ExecuteOperationArgs operationArgs)
        {
            return Convert.ToInt32(operationArgs?.OperationParams["InventoryId"] ?? 0);
        }

        /// <summary>
        /// Checks the quantities of the Use operation and attaches errors to fields or collections
        /// of the DTO; GetResult returns the DTO with those errors. reservationQuantity and the
        /// target collection are overwritten by each block that applies, so the last matching block
        /// decides what the final inventory-quantity check uses.
        /// </summary>
        private OperationResult Validate(ExecuteOperationArgs operationArgs)
        {
            BasePositionDetail position = metadataDTOFactory.Create<BasePositionDetail>(operationArgs);
            decimal reservationQuantity = 0;
            ICollectionTypeWrapper collectionForNoEditOfSetValiadtion = null;

            // Type 1: every per-inventory row may not exceed its AvailableQuantity or be negative,
            // and for sets that cannot be edited the total must equal the position quantity.
            if (position.ReservationType.Value == 1)
            {
                var reservations = position.Reservations.GetItems<Reservation>().ToList();
                foreach (Reservation reservation in reservations)
                {
                    this.AddQuantityErrorIfShould(reservation.ReservedQuantity, reservation.AvailableQuantity.Value, RESERVE);
                }
                var quantity = reservations.Sum(c => c.ReservedQuantity.Value);
                reservationQuantity = quantity;
                collectionForNoEditOfSetValiadtion = position.Reservations;

                this.AddElementOfSetQuantityErrorIsShould(position, position.Reservations, quantity);
            }

            // Type 2: each delivery row is checked on its own, with its delivery name passed so
            // that quantitative-reservation rows are exempt.
            if (position.ReservationType.Value == 2)
            {
                var reservations = position.ReservationsDelivery.GetItems<ReservationDelivery>().ToList();
                foreach (ReservationDelivery reservation in reservations)
                {
                    this.AddQuantityErrorIfShould(reservation.ReservedQuantity, reservation.AvailableQuantity.Value, RESERVE, reservation.Delivery.Name.Value);
                }

                // Besides the per-row checks, rows are grouped by the delivery's inventory. A
                // group whose reserved total exceeds its available total gets one collection
                // error. For example, in one inventory available 2+3=5 and reserved 4+2=6 gives an
                // error.
                foreach (var inventory in reservations.Select(c => c.Delivery.InventoryId.Value).Distinct())
                {
                    var reservationsDelivery = reservations.Where(c => c.Delivery.InventoryId.Value == inventory);
                    var availableQuantity = reservationsDelivery.Sum(c => c.AvailableQuantity.Value);
                    var reservationsDeliveryQuantity = reservationsDelivery.Sum(c => c.ReservedQuantity.Value);

                    if (availableQuantity < reservationsDeliveryQuantity)
                    {
                        position.ReservationsDelivery.AddError(ReservationMessages.NotEnoughProduct(RESERVE, true), null);
                    }
                }

                // When the position is also an issued inventory position, the release block below
                // overrides this total and this collection.
                var quantity = reservations.Sum(c => c.ReservedQuantity.Value);
                reservationQuantity = quantity;
                collectionForNoEditOfSetValiadtion = position.ReservationsDelivery;

                this.AddElementOfSetQuantityErrorIsShould(position, position.ReservationsDelivery, quantity);
            }

            // Issued inventory positions: release rows are checked against each delivery's
            // available quantity, both row by row and as a whole.
            if (position.IsInventoryPosition.Value && position.IsIssued.Value)
            {
                var releases = position.ReleasesDelivery.GetItems<ReleaseDelivery>().ToList();
                foreach (ReleaseDelivery release in releases)
                {
                    this.AddQuantityErrorIfShould(release.Quantity, release.Delivery.AvailableQuantity.Value, RELEASE, release.Delivery.Name.Value);
                }

                var quantity = releases.Sum(c => c.Quantity.Value);
                reservationQuantity = quantity;
                collectionForNoEditOfSetValiadtion = position.ReleasesDelivery;

                // An aggregate check across all release rows, not grouped by inventory as in the
                // type 2 block.
                var availableQuantity = releases.Sum(c => c.Delivery.AvailableQuantity.Value);
                if (availableQuantity < quantity)
                {
                    position.ReleasesDelivery.AddError(ReservationMessages.NotEnoughProduct(RELEASE, true), null);
                }

                // The NoEditOfSet error goes on the Releases collection, while the other release
                // errors go on ReleasesDelivery.
                this.AddElementOfSetQuantityErrorIsShould(position, position.Releases, quantity);
            }

            // For inventory positions the service decides whether the position quantity may change
            // to reservationQuantity. When it may not, the error with the allowed maximum goes on
            // the last collection chosen above; if no block chose a collection, no error is added.
            if (position.IsInventoryPosition.Value)
            {
                if (!this.inventoryPositionsBusinessService.TryChangePositionQuantity(position.HasRelatedTradeDocuments.Value, position.PositionId.Value, reservationQuantity, out decimal maxQuantity)
                    && collectionForNoEditOfSetValiadtion != null)
                {
                    collectionForNoEditOfSetValiadtion.AddError(QuantityChangeMessages.MaxQuantityPositionRelatedToTrade(maxQuantity, position.EvidenceUnitOfMeasurment.Value), null);
                }
            }

            return metadataDTOFactory.GetResult(position, operationArgs);
        }

        /// <summary>
        /// Adds at most two errors to the quantity field: one for exceeding the available amount
        /// and one for a negative value. Rows whose delivery name equals QUANTITATIVE_RESERVATION
        /// skip both checks.
        /// </summary>
        private void AddQuantityErrorIfShould(
            ISimpleTypeWrapper<decimal> quantity,
            decimal availableQuantity,
            string actionName,
            string deliveryName = null)
        {
            // For example, quantity 5 against available 3 adds a not-enough-product error. A
            // quantity of -1 with available 3 skips this check and fails the next one.
            if (quantity.Value > availableQuantity && deliveryName != QUANTITATIVE_RESERVATION)
            {
                quantity.AddError(ReservationMessages.NotEnoughProduct(actionName), null);
            }

            if (quantity.Value < 0 && deliveryName != QUANTITATIVE_RESERVATION)
            {
                quantity.AddError($"Minimalna wartośc pola to 0.", null);
            }
        }

        /// <summary>
        /// Applies only to positions flagged NoEditOfSet. The summed quantity has to match
        /// PositionQuantity exactly, so reserving 4 on a position of 5 adds an error to the given
        /// collection.
        /// </summary>
        private void AddElementOfSetQuantityErrorIsShould(BasePositionDetail basePositionDetail, ICollectionTypeWrapper collection, decimal quantitySum)
        {
            if (basePositionDetail.NoEditOfSet.Value && quantitySum != basePositionDetail.PositionQuantity.Value)
            {
                collection.AddError($"Nie można edytować ilości elementów kompletu. Zarezerwowana suma ilości musi być równa pierwotnej ilości w pozycji.", null);
            }
        }

        /// <summary>
        /// Looks the name up in the same list GetOperations builds; a name outside that list yields
        /// whatever GetOperationByName returns for no match.
        /// </summary>
        public DataOperation GetOperation(
            string dataXPath,
            string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            // Builds a new list of eleven operations on each call, all bound to the given XPath.
            // Use has ExecutionPriority 1 and OlderOperationDate is a UI operation; the names must
            // match the switch cases in CanExecuteOperation and ExecuteOperation.
            return new List<DataOperation>
            {
                new DataOperation(dataXPath, "ValueChanged"),
                new DataOperation(dataXPath, "New"),
                new DataOperation(dataXPath, "Edit"),
                new DataOperation(dataXPath, "Close"),
                new DataOperation(dataXPath, "Use")
                {
                    ExecutionPriority = 1
                },
                new DataOperation(dataXPath, "DummyClose"),
                new DataOperation(dataXPath, "ShowDeliveryFromReservations"),
                new DataOperation(dataXPath, "ShowDeliveryFromSaleReleases"),
                new DataOperation(dataXPath, "ShowDeliveryFromInventoryReleases"),
                new DataOperation(dataXPath, "ShowReleaseFromPositionReleases"),
                new UIDataOperationExt(dataXPath, OLDER_OPERATION_DATE),
            };
        }

        /// <summary>
        /// The XPaths this service registers for: the position detail root and its Release,
        /// ReleaseDelivery and ReservationDelivery children, each joined to the root. A new array
        /// is created on each read.
        /// </summary>
        public static IList<string> DataXPaths
        {
            get
            {
                return new[]
                    {
                        XPathExtensions.JoinWithRoot(BasePositionDetail.Descriptor.BaseXPath),
                        XPathExtensions.JoinWithRoot(BasePositionDetail.Descriptor.BaseXPath, Release.Descriptor.BaseXPath),
                        XPathExtensions.JoinWithRoot(BasePositionDetail.Descriptor.BaseXPath, ReleaseDelivery.Descriptor.BaseXPath),
                        XPathExtensions.JoinWithRoot(BasePositionDetail.Descriptor.BaseXPath, ReservationDelivery.Descriptor.BaseXPath)
                    };
            }
        }

        /// <summary>
        /// Reports an unknown operation name as a failed result with a message, without throwing.
        /// </summary>
        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' nie jest zaimplementowana");
        }

        /// <summary>
        /// Only for type 2. It loads the "ReservationDelivery" additional field values for every
        /// delivery on the rows, keyed by delivery id, and merges them into the collection XML by
        /// matching Delivery/Id.
        /// </summary>
        private void AttachCustomFieldsForReservationsDelivery(BasePositionDetail position)
        {
            if (position.ReservationType.Value == 2)
            {
                IEnumerable<int> deliveriesIds = position
                    .ReservationsDelivery
                    .GetItems<ReservationDelivery>()
                    .Select(x => x.Delivery.Id.Value);
                Dictionary<int, string> reservationFields = this
                    .additionalFieldsRepository
                    .GetWarehouseDeliveriesFieldsValuesAsXML(deliveriesIds, "ReservationDelivery");
                position.ReservationsDelivery.Xml = position.ReservationsDelivery.Xml.AttachCustomFields(reservationFields, "ReservationDelivery", XPathExtensions.Join("Delivery", "Id"));
                // Marks the collection as changed so the rewritten XML is treated as a
                // modification.
                position.ReservationsDelivery.SetModified();
            }
        }

        /// <summary>
        /// Loads this position's reservations from the repository, casting the DTO's document type
        /// value to ReservableDocumentType. Several methods call it again after adding rows so they
        /// see current data.
        /// </summary>
        private IList<ReservationEntity> GetPositionReservations(BasePositionDetail position)
        {
            return this.reservationRepository.GetPositionReservations(position.PositionId.Value, (ReservableDocumentType)position.PositionDocumentType.Value);
        }

        /// <summary>
        /// Adds available quantities and inventory names to the existing rows and creates missing
        /// rows. For type 1 it adds per-inventory rows from stock; for type 2 it adds per-delivery
        /// rows for deliveries not yet listed and then fills the inventory reservations of each
        /// inventory.
        /// </summary>
        private void FillReservationInfo(BasePositionDetail position, int inventoryId)
        {
            IList<Reservation> reservations = position.Reservations.GetItems<Reservation>();
            // An inventory gets a new row only if it belongs to the document's department and is
            // active in the dictionary; both lists are loaded once, before the loop.
            List<PrilaDex.Handel.BusinessLayer.Entities.Inventory> departmentInventories = inventoryRepository.GetAllDepartmentInventories(position.DocumentDepartmentId.Value);
            // For inventory positions the stock is limited to inventoryId; otherwise stock from
            // every inventory is read.
            var inventoryStates = this.GetProductDeliveryStocksForReservations(position, inventoryId);

            IEnumerable<DictionaryElement> allInventories = tradeDictionaryElementsService.GetElements("Inventories")
                .Where(c => c.IsActive);

            var allReservationsForPosition = this.GetPositionReservations(position);

            // A single flag for the whole loop: only the first stock element that matches an
            // existing row adds back the quantity this position already reserved. Later matches
            // add just their own free stock.
            bool inventoryShouldReservedOnce = true;
            foreach (InventoryStateElement productStock in inventoryStates)
            {
                // This position's reserved amount of the product in this stock element's
                // inventory. It is counted as available, because the position's own reservation
                // would otherwise lower what it can reserve.
                var quantityReserved = allReservationsForPosition
                    .Where(c => c.InventoryId == productStock.InventoryId && c.ProductId == position.ProductId.Value)
                    .Sum(c => c.Amount);

                // For an inventory that already has a row, the free stock (AmountToSale minus
                // AmountReservationsState) is added to its AvailableQuantity and a missing
                // inventory name is filled in; no new row is created.
                if (reservations.Any(c => c.InventoryId.Value == productStock.InventoryId))
                {
                    var reservation = reservations.FirstOrDefault(c => c.InventoryId.Value == productStock.InventoryId);

                    if (inventoryShouldReservedOnce)
                    {
                        reservation.AvailableQuantity.Value += Convert.ToDecimal(quantityReserved);
                        inventoryShouldReservedOnce = false;
                    }

                    reservation.AvailableQuantity.Value += Convert.ToDecimal(productStock.AmountToSale - productStock.AmountReservationsState);
                    if (string.IsNullOrWhiteSpace(reservation.InventoryName.Value))
                    {
                        reservation.InventoryName.Value = GetInventoryName(position, productStock.InventoryId);
                    }
                    continue;
                }

                // New rows are created only for type 1, and only for department inventories that
                // are active.
                if (departmentInventories.Any(c => c.Id == productStock.InventoryId)
                    && allInventories.Any(x => x.Id == productStock.InventoryId)
                    && position.ReservationType.Value == 1)
                {
                    // A row is created only if the inventory has stock for sale, a nonzero
                    // reservation state, or an existing reservation of this position, so empty
                    // inventories stay hidden.
                    if (productStock.AmountToSale > 0 || productStock.AmountReservationsState != 0 || allReservationsForPosition.Any(c => c.InventoryId == productStock.InventoryId && c.ProductId == position.ProductId.Value))
                    {
                        ReservationLight newReservation = new ReservationLight();
                        newReservation.Id = 0;
                        newReservation.PositionId = position.PositionId.Value;
                        newReservation.NodeId = position.PositionNodeId.Value;
                        newReservation.ReservedQuantity = 0;
                        newReservation.ReservedQuantityAuxiliary = 0;
                        newReservation.RealizedReservedQuantity = 0;
                        // Available = free stock + what this position already holds there. For
                        // example, AmountToSale 10, AmountReservationsState 4 and 3 reserved by
                        // this position gives 9.
                        newReservation.AvailableQuantity = Convert.ToDecimal(productStock.AmountToSale - productStock.AmountReservationsState + quantityReserved);
                        newReservation.InventoryId = productStock.InventoryId;
                        newReservation.InventoryName = GetInventoryName(position, productStock.InventoryId);
                        newReservation.CanReserved = true;
                        newReservation.NoEditOfSet = position.NoEditOfSet.Value;
                        // After a row is added, both the row list and the repository reservations
                        // are read again, so a later stock element for the same inventory takes
                        // the update branch above instead of adding a second row.
                        position.Reservations.AddItem<ReservationLight, Reservation>(newReservation, ReservationLight.Props);

                        reservations = position.Reservations.GetItems<Reservation>();
                        allReservationsForPosition = this.GetPositionReservations(position);
                    }
                }
            }

            // Type 2: delivery rows are added for every eligible delivery not yet on the position.
            if (position.ReservationType.Value == 2)
            {
                List<int> reservationDeliveryInventoryDocumentNumbers = position
                    .ReservationsDelivery
                    .GetItems<ReservationDelivery>()
                    .Select(x => x.Delivery.Id.Value)
                    .ToList();

                // Collects the per-delivery reservations behind every reservation of this
                // position. Deliveries held by these reservations stay eligible even when nothing
                // is left for sale.
                List<DeliveryReservation> allDeliveryReservations = new List<DeliveryReservation>();
                foreach (ReservationEntity reservation in allReservationsForPosition)
                {
                    allDeliveryReservations.AddRange(this.reservationRepository.GetDeliveryReservations(reservation.Id).ToList());
                }

                var productDeliveryStocks = this.GetProductDeliveryStocksForDeliveryReservations(
                     position,
                     inventoryId,
                     allDeliveryReservations,
                     reservationDeliveryInventoryDocumentNumbers);

                // Only reservations with IsAmmount false are used to look up the per-delivery
                // amounts below.
                var positionReservation = this.GetPositionReservations(position).Where(c => !c.IsAmmount);
                IOrderedEnumerable<InventoryStateElement> productDeliveryStocksSorted;
                // With the ByDeliveryDate settlement method the deliveries are listed oldest
                // first; any other method lists them newest first. Number and then Id break ties.
                if (position.SettlementMethod.Value == ProductSaleMethod.ByDeliveryDate.ToString())
                {
                    productDeliveryStocksSorted = productDeliveryStocks
                        .OrderBy(y => y.DeliveryDate)
                        .ThenBy(y => y.Number)
                        .ThenBy(y => y.Id);
                }
                else
                {
                    productDeliveryStocksSorted = productDeliveryStocks
                        .OrderByDescending(y => y.DeliveryDate)
                        .ThenByDescending(y => y.Number)
                            .ThenByDescending(y => y.Id);
                }
                foreach (InventoryStateElement productDeliveryStock in productDeliveryStocksSorted)
                {
                    // Same department-and-active filter as for type 1 rows; deliveries in other
                    // inventories are skipped.
                    if (departmentInventories.Any(c => c.Id == productDeliveryStock.InventoryId) && allInventories.Any(x => x.Id == productDeliveryStock.InventoryId))
                    {
                        decimal reservedQuantity = 0;

                        // If this position has a reservation in the delivery's inventory, the
                        // amount it holds on this particular delivery is added back as available.
                        if (positionReservation.Any(c => c.InventoryId == productDeliveryStock.InventoryId && c.ProductId == position.ProductId.Value))
                        {
                            ReservationEntity reservation = positionReservation.FirstOrDefault(c => c.InventoryId == productDeliveryStock.InventoryId && c.ProductId == position.ProductId.Value);
                            reservedQuantity = Convert.ToDecimal(this.reservationRepository.GetDeliveryReservations(reservation.Id).Where(c => c.DeliveryId == productDeliveryStock.Id).Sum(c => c.Amount));
                        }

                        ReservationDeliveryLight reservationDelivery = new ReservationDeliveryLight();
                        reservationDelivery.Id = 0;
                        reservationDelivery.PositionId = position.PositionId.Value;
                        reservationDelivery.ReservedQuantity = 0;
                        // For example, AmountToSale 5 with 2 already reserved by this position on
                        // this delivery gives AvailableQuantity 7. New rows start with
                        // ReservedQuantity 0.
                        reservationDelivery.AvailableQuantity = Convert.ToDecimal(productDeliveryStock.AmountToSale) + reservedQuantity;
                        reservationDelivery.ReservedQuantityAuxiliary = 0;
                        reservationDelivery.InventoryName = GetInventoryName(position, productDeliveryStock.InventoryId);
                        reservationDelivery.NodeId = position.PositionNodeId.Value;
                        reservationDelivery.CanReserved = true;
                        reservationDelivery.NoEditOfSet = position.NoEditOfSet.Value;
                        reservationDelivery.Delivery = new DeliveryLight();
                        reservationDelivery.Delivery.Id = productDeliveryStock.Id;
                        reservationDelivery.Delivery.Date = productDeliveryStock.DeliveryDate;
                        reservationDelivery.Delivery.Price = Convert.ToDecimal(productDeliveryStock.Price);
                        reservationDelivery.Delivery.InventoryId = productDeliveryStock.InventoryId;
                        reservationDelivery.Delivery.CountryId = productDeliveryStock.CountryOfOriginId;
                        reservationDelivery.Delivery.Name = productDeliveryStock.InventoryDocumentNumber;
                        ReservationDelivery.AddReservationDelivery(position.ReservationsDelivery, reservationDelivery);
                    }
                }

                // After all delivery rows are added, inventory reservations are filled once for
                // each distinct inventory that appears on the rows.
                foreach (int item in position.ReservationsDelivery
                    .GetItems<ReservationDelivery>()
                    .Select(c => c.Delivery.InventoryId.Value).Distinct().ToList())
                {
                    reservationsService.FillInventoryReservarionsForDeliveryReservation(position, item);
                }
            }
        }

        /// <summary>
        /// Candidate deliveries for new type 2 rows: stock elements of Type 1 that either have
        /// stock for sale or carry one of the given delivery reservations, excluding ids already on
        /// the document. The parameter named reservationDeliveryInventoryDocumentNumbers holds
        /// delivery Ids, and inventory positions are further limited to inventoryId.
        /// </summary>
        private IEnumerable<InventoryStateElement> GetProductDeliveryStocksForDeliveryReservations(
            BasePositionDetail position,
            int inventoryId,
            IEnumerable<DeliveryReservation> allDeliveryReservations,
            IEnumerable<int> reservationDeliveryInventoryDocumentNumbers)
        {
            var productStocks = this.inventoryStateElementRepository.GetInventoryStateElementForProduct(position.ProductId.Value)
                .Where(x => x.Type == 1)
                .Where(x =>
                    (   // Pozwalam na dostawy gdzie ilość dostępna do sprzedaży > 0
                        x.AmountToSale > 0 ||
                        // lub dostawy na której jest rezerwacja
                        allDeliveryReservations.Select(c => c.DeliveryId).Contains(x.Id)
                    ) && (
                        // ale pomijam dostawy które są już na dokumencie
                        !reservationDeliveryInventoryDocumentNumbers.Contains(x.Id)
                    )
                );

            if (position.IsInventoryPosition.Value)
            {
                return productStocks.Where(i => i.InventoryId == inventoryId);
            }

            return productStocks;
        }

        /// <summary>
        /// Stock elements of the product; for inventory positions only those in inventoryId,
        /// otherwise every inventory.
        /// </summary>
        private IEnumerable<InventoryStateElement> GetProductDeliveryStocksForReservations(
            BasePositionDetail position,
            int inventoryId)
        {
            var productStockElements = this.inventoryStateElementRepository.GetInventoryStateElementForProduct(position.ProductId.Value);
            if (position.IsInventoryPosition.Value)
            {
                return productStockElements.Where(i => i.InventoryId == inventoryId);
            }

            return productStockElements;
        }

        /// <summary>
        /// Distributes quantityToReservation over the given settlements in list order and mutates
        /// them in place. RealizationQuantity takes the reserved part, and Quantity takes the rest
        /// up to the settlements' combined maximum. The list that is passed in is returned.
        /// </summary>
        private List<DeliverySettlementLight> RecalculateDeliverySettlements(
            BasePositionDetail position,
            List<DeliverySettlementLight> deliverySettlements,
            decimal quantityToReservation,
            ExecuteOperationArgs operationArgs)
        {
            // The default inventory comes from the department and the selected inventory, not from
            // the InventoryId parameter as in RecalculateReservationsPositionDetail.
            var selectedInventory = this.hmfContextManager.GetSelectedInventory();
            int? defaultInventory = this.reservationsService.CalculateInventoryForReservation(position.DocumentDepartmentId.Value, selectedInventory);

            var allReservationsForPosition = this.GetPositionReservations(position);
            var reservationQuantity = allReservationsForPosition.Where(c => c.InventoryId == defaultInventory.Value && c.ProductId == position.ProductId.Value).Sum(c => c.Amount);

            // Available = AmountToSale of the product in the default inventory (0 if there is no
            // state) + what this position already reserved there. The requested quantity is
            // clamped to it: AmountToSale 4, reserved 3, request 10 gives 7.
            var availableQuantity = Convert.ToDecimal(this.inventoryStateRepository.GetInventoryState(position.ProductId.Value, defaultInventory.Value)?.AmountToSale ?? 0) + Convert.ToDecimal(reservationQuantity);

            if (quantityToReservation > availableQuantity)
            {
                quantityToReservation = availableQuantity;
            }

            // The distinct (OrderId, MaxQuantity) pairs are summed, so settlements sharing both
            // values count once. Subtracting the reserved part leaves the amount for Quantity:
            // pairs 3 and 4 with 5 reserved leave 2, and a negative result becomes 0.
            var maxQuantity = deliverySettlements.Select(c => new { OrderId = c.OrderId, MaxQuantity = c.MaxQuantity }).Distinct().Sum(c => c.MaxQuantity) - quantityToReservation;
            maxQuantity = maxQuantity > 0 ? maxQuantity : 0;
            var quantityToDelivery = quantityToReservation;

            // Each settlement is zeroed before it is refilled, so earlier values do not carry into
            // the new split.
            foreach (var deliverySettelment in deliverySettlements)
            {
                deliverySettelment.Quantity = 0;
                deliverySettelment.RealizationQuantity = 0;
                // Type 1 caps each settlement's DeliveryMaxQuantity at the smaller of the
                // available quantity and its own MaxQuantity.
                if (position.ReservationType.Value == 1)
                {
                    deliverySettelment.DeliveryMaxQuantity = availableQuantity;
                    if (deliverySettelment.DeliveryMaxQuantity > deliverySettelment.MaxQuantity)
                    {
                        deliverySettelment.DeliveryMaxQuantity = deliverySettelment.MaxQuantity;
                    }
                }

                // Type 2 adds to the existing DeliveryMaxQuantity the amounts held by this
                // position's trade-document reservations and by the matching inventory-release
                // reservation of the settlement. A negative result falls back to MaxQuantity.
                if (position.ReservationType.Value == 2)
                {
                    var reservations = this.reservationRepository.GetPositionReservations(position.PositionId.Value, ReservableDocumentType.TradeDocumentPosition).Where(c => !c.IsAmmount);
                    var issueReservations = this.reservationRepository.GetPositionReservations(deliverySettelment.OrderId, ReservableDocumentType.InventoryRelease).Where(c => !c.IsAmmount && c.Id == deliverySettelment.DeliverySettlementId);

                    deliverySettelment.DeliveryMaxQuantity += Convert.ToDecimal(reservations.Sum(c => c.Amount));
                    deliverySettelment.DeliveryMaxQuantity += Convert.ToDecimal(issueReservations.Sum(c => c.Amount));
                    if (deliverySettelment.DeliveryMaxQuantity < 0)
                    {
                        deliverySettelment.DeliveryMaxQuantity = deliverySettelment.MaxQuantity;
                    }
                }
                // Greedy fill in list order. Type 1 uses MaxQuantity as each settlement's limit,
                // and type 2 uses DeliveryMaxQuantity. For example, 5 to reserve over limits 3 and
                // 4 gives 3, then 2, and 0 for the rest.
                if (quantityToReservation > 0)
                {
                    if (position.ReservationType.Value == 1)
                    {
                        var quantityToSettlementInThisReservation = quantityToReservation;
                        if (quantityToSettlementInThisReservation >= deliverySettelment.MaxQuantity)
                        {
                            deliverySettelment.RealizationQuantity = deliverySettelment.MaxQuantity;
                            quantityToReservation = quantityToReservation - deliverySettelment.MaxQuantity;
                        }
                        else if (quantityToSettlementInThisReservation < deliverySettelment.MaxQuantity)
                        {
                            deliverySettelment.RealizationQuantity = quantityToReservation;
                            quantityToReservation = 0;
                        }
                    }

                    if (position.ReservationType.Value == 2)
                    {
                        var quantityToSettlementInThisReservation = quantityToReservation;
                        if (quantityToSettlementInThisReservation >= deliverySettelment.DeliveryMaxQuantity)
                        {
                            deliverySettelment.RealizationQuantity = deliverySettelment.DeliveryMaxQuantity;
                            quantityToReservation = quantityToReservation - deliverySettelment.DeliveryMaxQuantity;
                        }
                        else if (quantityToSettlementInThisReservation < deliverySettelment.DeliveryMaxQuantity)
                        {
                            deliverySettelment.RealizationQuantity = quantityToReservation;
                            quantityToReservation = 0;
                        }
                    }
                }

                // The remaining maximum is spread over Quantity the same way, bounded by
                // DeliveryMaxQuantity. Settlements with no positive DeliveryMaxQuantity get
                // nothing.
                if (maxQuantity != 0 && deliverySettelment.DeliveryMaxQuantity > 0)
                {
                    var quantityToDeliverySettlementInThisReservation = maxQuantity;
                    if (quantityToDeliverySettlementInThisReservation >= deliverySettelment.DeliveryMaxQuantity)
                    {
                        deliverySettelment.Quantity = deliverySettelment.DeliveryMaxQuantity;
                        maxQuantity = maxQuantity - deliverySettelment.DeliveryMaxQuantity;
                    }
                    else if (quantityToDeliverySettlementInThisReservation < deliverySettelment.DeliveryMaxQuantity)
                    {
                        deliverySettelment.Quantity = maxQuantity;
                        maxQuantity = 0;
                    }
                }
            }

            return deliverySettlements;
        }

        /// <summary>
        /// Rebuilds the reservation rows of the position after a type change. The settlements are
        /// captured first, both collections are emptied, and then either a per-inventory
        /// reservation (with delivery rows for type 2) is added, or for type 0 the settlements are
        /// redistributed and an empty reservation is added.
        /// </summary>
        private void RecalculateReservationsPositionDetail(
            BasePositionDetail position,
            decimal quantityToReservation,
            ExecuteOperationArgs operationArgs)
        {
            // Captured before the XML is cleared on the next lines; after that these settlements
            // are no longer on the DTO.
            var activeDeliverySettlements = position.Reservations.GetItems<Reservation>()
                .Select(c => c.DeliverySettlements.GetItems<DeliverySettlementLight>(DeliverySettlementLight.Props))
                    .SelectMany(x => x)
                    .ToList();

            // Both collections are reset to an empty root element named after the descriptor's
            // BaseXPath, so later AddItem calls have a container.
            position.Reservations.Xml = "";
            position.ReservationsDelivery.Xml = "";
            if (string.IsNullOrWhiteSpace(position.Reservations.Xml))
            {
                position.Reservations.Xml = "<" + Reservation.Descriptor.BaseXPath + " />";
            }

            if (string.IsNullOrWhiteSpace(position.ReservationsDelivery.Xml))
            {
                position.ReservationsDelivery.Xml = "<" + ReservationDelivery.Descriptor.BaseXPath + " />";
            }

            var selectedInventory = this.hmfContextManager.GetSelectedInventory();
            // Inventory positions reserve in the inventory from the operation's InventoryId
            // parameter. Other positions use the inventory calculated from the department and the
            // selected inventory.
            int? defaultInventory = position.IsInventoryPosition.Value ? this.GetInventoryId(operationArgs) : reservationsService.CalculateInventoryForReservation(position.DocumentDepartmentId.Value, selectedInventory);

            if (position.ReservationType.Value != 0)
            {
                if (defaultInventory != null)
                {
                    var allReservationsForPosition = this.GetPositionReservations(position);
                    var quantityReserved = allReservationsForPosition.Where(c => c.InventoryId == defaultInventory.Value && c.ProductId == position.ProductId.Value).Sum(c => c.Amount);

                    if (position.ReservationType.Value != 0)
                    {
                        position.Reservations.Xml = "";

                        // Same availability rule as in RecalculateDeliverySettlements: stock for
                        // sale plus this position's own reservation in that inventory, with the
                        // request clamped to it.
                        var availableQuantity = Convert.ToDecimal(this.inventoryStateRepository.GetInventoryState(position.ProductId.Value, defaultInventory.Value)?.AmountToSale ?? 0) + Convert.ToDecimal(quantityReserved);

                        if (quantityToReservation > availableQuantity)
                        {
                            quantityToReservation = availableQuantity;
                        }

                        // Settlements are redistributed only when the request fits within their
                        // combined distinct maximum. The reservation is added with the clamped
                        // quantity either way, and a clamped quantity of 0 adds nothing.
                        if (quantityToReservation != 0)
                        {
                            var maxQuantity = activeDeliverySettlements.Select(c => new { OrderId = c.OrderId, MaxQuantity = c.MaxQuantity }).Distinct().Sum(c => c.MaxQuantity);
                            if (quantityToReservation <= maxQuantity)
                            {
                                this.RecalculateDeliverySettlements(position, activeDeliverySettlements, quantityToReservation, operationArgs);
                            }
                            this.reservationsService.AddReservationToPosition(position, quantityToReservation, defaultInventory.Value, activeDeliverySettlements);
                        }
                    }

                    if (position.ReservationType.Value == 2)
                    {
                        position.ReservationsDelivery.Xml = "";
                        // Delivery order here follows the product's SaleMethod, read from the
                        // product repository. FillReservationInfo orders by the position's
                        // SettlementMethod instead.
                        var quantitySale = productRepository.GetProduct(position.ProductId.Value).SaleMethod;
                        var reservations = this.GetPositionReservations(position).Where(c => !c.IsAmmount);
                        // An Id of 0 is used when this position has no matching reservation in the
                        // default inventory.
                        var reservationId = reservations.FirstOrDefault(c => c.InventoryId == defaultInventory.Value && c.ProductId == position.ProductId.Value)?.Id ?? 0;
                        var deliveryReservations = this.reservationRepository.GetDeliveryReservations(reservationId);
                        var positionDeliveryReservationsIds = deliveryReservations.Select(c => c.DeliveryId).ToList();

                        // Deliveries of the product in the default inventory that either have
                        // stock for sale or already hold a reservation of this position.
                        var inventoryState = this.inventoryStateElementRepository.GetInventoryStateElementForProductAndInventory(position.ProductId.Value, defaultInventory.Value)
                            .Where(x => (x.AmountToSale > 0 || positionDeliveryReservationsIds.Contains(x.Id)));
                        IOrderedEnumerable<InventoryStateElement> result;

                        if ((ProductSaleMethod)quantitySale == ProductSaleMethod.ByDeliveryDate)
                        {
                            result = inventoryState
                                .OrderBy(x => x.DeliveryDate)
                                .ThenBy(x => x.Number)
                                .ThenBy(x => x.Id);
                        }
                        else
                        {
                            result = inventoryState
                                .OrderByDescending(x => x.DeliveryDate)
                                .ThenByDescending(x => x.Number)
                                .ThenByDescending(x => x.Id);
                        }

                        // Custom field values are loaded once for all sorted deliveries and
                        // attached to each new row inside the loop.
                        var deliveriesIds = result.Select(x => x.Id);
                        var deliveriesData = this.additionalFieldsRepository.GetWarehouseDeliveriesFieldsValuesAsXML(deliveriesIds, "ReservationDelivery");

                        // Fills the deliveries in sorted order until the request is used up. For
                        // example, available 3 and 5 with a request of 6 gives rows of 3 and 3.
                        // Once the remainder reaches 0 the method returns, so deliveries further
                        // down get no row.
                        foreach (InventoryStateElement productDeliveryStock in result)
                        {
                            if (quantityToReservation == 0)
                            {
                                return;
                            }

                            // The amount this position already holds on this delivery counts as
                            // available, as in FillReservationInfo.
                            decimal reserved = 0;
                            if (reservations.Any(c => c.InventoryId == productDeliveryStock.InventoryId && c.ProductId == position.ProductId.Value))
                            {
                                reserved = Convert.ToDecimal(deliveryReservations.Where(c => c.DeliveryId == productDeliveryStock.Id).Sum(c => c.Amount));
                            }

                            decimal availableQuantityForDelivery = Convert.ToDecimal(productDeliveryStock.AmountToSale) + reserved;

                            ReservationDeliveryLight reservationDelivery = new ReservationDeliveryLight();
                            reservationDelivery.Id = 0;
                            reservationDelivery.PositionId = position.PositionId.Value;
                            reservationDelivery.NodeId = position.PositionNodeId.Value;
                            reservationDelivery.AvailableQuantity = availableQuantityForDelivery;
                            reservationDelivery.ReservedQuantityAuxiliary = 0;
                            reservationDelivery.InventoryName = GetInventoryName(position, defaultInventory.Value);
                            reservationDelivery.CanReserved = true;
                            reservationDelivery.NoEditOfSet = position.NoEditOfSet.Value;

                            // A delivery with at least the remaining quantity takes all of it;
                            // otherwise it takes its full available amount and the remainder moves
                            // on to the next delivery.
                            if (availableQuantityForDelivery >= quantityToReservation)
                            {
                                reservationDelivery.ReservedQuantity = quantityToReservation;
                                quantityToReservation = 0;
                            }
                            else if (availableQuantityForDelivery < quantityToReservation)
                            {
                                reservationDelivery.ReservedQuantity = availableQuantityForDelivery;
                                quantityToReservation -= availableQuantityForDelivery;
                            }

                            reservationDelivery.Delivery = new DeliveryLight();
                            reservationDelivery.Delivery.InventoryId = defaultInventory.Value;
                            reservationDelivery.Delivery.Date = productDeliveryStock.DeliveryDate;
                            reservationDelivery.Delivery.Price = Convert.ToDecimal(productDeliveryStock.Price);
                            reservationDelivery.Delivery.Id = productDeliveryStock.Id;
                            reservationDelivery.Delivery.Name = productDeliveryStock.InventoryDocumentNumber;
                            reservationDelivery.Delivery.CountryId = productDeliveryStock.CountryOfOriginId;
                            // Adds the row and then merges the delivery's custom fields into the
                            // XML of the returned wrapper.
                            var xml = ((MetadataDTOWrapper)ReservationDelivery.AddReservationDelivery(position.ReservationsDelivery, reservationDelivery));
                            xml.Xml = xml.Xml.AttachCustomFields(deliveriesData, "ReservationDelivery", XPathExtensions.Join("Delivery", "Id"));
                        }
                    }
                }
            }
            else if (defaultInventory != null && activeDeliverySettlements != null)
            {
                // Type 0: the combined distinct maximum of the settlements is placed on the first
                // settlement with a positive limit, because each one gets DeliveryMaxQuantity
                // equal to the whole total. With a total of 7, the first settlement gets Quantity
                // 7 and the rest 0.
                var maxQuantity = activeDeliverySettlements.Select(c => new { OrderId = c.OrderId, MaxQuantity = c.MaxQuantity }).Distinct().Sum(c => c.MaxQuantity);
                var quantityToDelivery = maxQuantity;

                foreach (var deliverySettelment in activeDeliverySettlements)
                {
                    deliverySettelment.Quantity = 0;

                    if (quantityToDelivery == 0)
                    {
                        continue;
                    }

                    deliverySettelment.DeliveryMaxQuantity = maxQuantity;
                    if (deliverySettelment.DeliveryMaxQuantity > 0)
                    {
                        var quantityToDeliverySettlementInThisReservation = quantityToDelivery;
                        if (quantityToDeliverySettlementInThisReservation >= deliverySettelment.DeliveryMaxQuantity)
                        {
                            deliverySettelment.Quantity = deliverySettelment.DeliveryMaxQuantity;
                            quantityToDelivery = quantityToDelivery - deliverySettelment.DeliveryMaxQuantity;
                        }
                        else if (quantityToDeliverySettlementInThisReservation < deliverySettelment.DeliveryMaxQuantity)
                        {
                            deliverySettelment.Quantity = quantityToDelivery;
                            quantityToDelivery = 0;
                        }
                    }
                }

                // A reservation with quantity 0 is added so the redistributed settlements remain
                // attached to the position.
                this.reservationsService.AddReservationToPosition(position, 0, defaultInventory.Value, activeDeliverySettlements);
            }
        }
    }
}
