/*
 * Serves the UI data operations for a sale position's reservation detail: it reports which
 * operations exist and can run, rebuilds reservation rows when a field changes, and validates
 * reserved quantities. ExecuteOperation sends "ValueChanged" to ExecuteValueChanged, which enters
 * the reservation path only when the request carries "EventParams", and sends "Validation" to
 * ExecuteValidate. The reservation path builds a SalePositionDetail DTO from the request and works
 * out a quantity to reserve. If the changed field is ReservationType, it rebuilds the Reservations
 * and ReservationsDelivery XML from repository stock data; otherwise it redistributes that
 * quantity over the existing delivery settlements. Every result is returned through the metadata
 * DTO factory.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Tools.Common;
using PrilaDex.Forte.Handel.DAL;
using PrilaDex.Handel.ApplicationLayer.Extensions;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using IInventoryStateRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IInventoryStateRepository;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Repositories;
using Symfonia.Common.Defs;
using Symfonia.PL.Vindication.ApplicationLayer.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Reservation = PrilaDex.Handel.Interfaces.Metadata.DTO.Reservation;
using ReservationEntity = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Reservations.Reservation;
using ProductReservationType = PrilaDex.Handel.BusinessLayer.Enums.ReservationType;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
	/// <summary>
	/// Every operation builds a fresh SalePositionDetail from its arguments, so nothing from one
	/// request is kept in the instance for the next.
	/// </summary>
	public class SalePositionDetailDataOperationService : IDataOperationsService
	{
		/// <summary>
		/// Injected collaborators. They are set once in the constructor and only read afterwards.
		/// </summary>
		private readonly IMetadataDTOFactory metadataDTOFactory;
		private readonly IReservationsService reservationsService;
		private readonly IInventoryStateRepository inventoryStateRepository;
		private readonly IInventoryStateElementRepository inventoryStateElementRepository;
		private readonly IProductRepository productRepository;
		private readonly IHmfContextManager hmfContextManager;
		private readonly IInventoryRepository inventoryRepository;
		private readonly ITradeDictionaryElementsService tradeDictionaryElementsService;
		private readonly ICountryRepository countryRepository;
		private readonly IReservationRepository reservationRepository;
		private readonly IAdditionalFieldsRepository additionalFieldsRepository;
		private readonly IReservationsHelperService reservationsHelperService;

		/// <summary>
		/// Only assigns the fields; no work is done at construction.
		/// </summary>
		public SalePositionDetailDataOperationService(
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
			IReservationsHelperService reservationsHelperService)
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
		}

		/// <summary>
		/// Only "ValueChanged" and "Validation" are reported as executable. Every other name gets
		/// the not-implemented error result, including "Update", which ExecuteOperation handles and
		/// GetOperations lists.
		/// </summary>
		public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
		{
			switch (operationArgs.OperationName)
			{
				case "ValueChanged":
				case "Validation":
					return new OperationResult(operationArgs, true);

				default:
					return ExecuteOperationNotImplemented(operationArgs);
			}
		}

		/// <summary>
		/// "Validation" breaks out of the switch so that it reaches ExecuteValidate after it.
		/// "Update" returns a plain result without doing any work. Unknown names get the error
		/// result.
		/// </summary>
		public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
		{
			switch (operationArgs.OperationName)
			{
				case "ValueChanged":
					return ExecuteValueChanged(operationArgs);

				case "Validation":
					break;

				case "Update":
					return new OperationResult(operationArgs);

				default:
					return ExecuteOperationNotImplemented(operationArgs);
			}

			return ExecuteValidate(operationArgs);
		}

		/// <summary>
		/// With no "EventParams" entry, the DTO goes back unchanged through GetResult, so only
		/// event-driven changes touch reservations.
		/// </summary>
		public OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs)
		{
			SalePositionDetail position = this.metadataDTOFactory.Create<SalePositionDetail>(operationArgs, true);

			// ExecuteReservationValueChanged builds its own DTO from the same arguments, so the
			// instance created above is used only on the plain path.
			if (operationArgs.OperationParams.ContainsKey("EventParams"))
			{
				return this.ExecuteReservationValueChanged(operationArgs);
			}

			return this.metadataDTOFactory.GetResult(position, operationArgs);
		}

		/// <summary>
		/// True when the event's field path points at the position's ReservationType field, meaning
		/// the reservation type itself was changed.
		/// </summary>
		private bool ShouldRecalculateReservations(SalePositionDetail position, ExecuteEventOperationParams eventParams)
		{
			return position.ReservationType.IsField(eventParams.FieldPath, true);
		}

		private OperationResult ExecuteReservationValueChanged(ExecuteOperationArgs operationArgs)
		{
			// The event's FieldPath decides below whether rows are rebuilt or settlements are
			// redistributed.
			ExecuteEventOperationParams eventParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;
			SalePositionDetail position = this.metadataDTOFactory.Create<SalePositionDetail>(operationArgs, true);

			decimal reservationsSum = default;
			// Total already settled through releases, summed per release. It is subtracted from
			// the position quantity when nothing is reserved.
			var realizationSum = position.Releases.GetItems<Release>().Sum((c) => c.Settled.Value);

			// When the type itself changed, the sum comes from the collection of the other type.
			// Switching to Ammount sums ReservationsDelivery, and switching to LotOrSeria sums
			// Reservations, so the quantity reserved under the previous rows feeds the rebuild.
			if (this.ShouldRecalculateReservations(position, eventParams))
			{
				switch(position.ReservationType.Value)
				{
					case (int)ProductReservationType.Ammount: // ilosciowa
						reservationsSum = position.ReservationsDelivery.GetItems<ReservationDelivery>().Sum((c) => c.ReservedQuantity.Value);
						break;

					case (int)ProductReservationType.LotOrSeria: // partia
						reservationsSum = position.Reservations.GetItems<Reservation>().Sum((c) => c.ReservedQuantity.Value);
						break;
				}
			}
			else
			{
				// Without a type change, each type reads the opposite collection from the branch
				// above: Ammount sums Reservations, and LotOrSeria sums ReservationsDelivery. Any
				// other type leaves the sum at zero.
				switch (position.ReservationType.Value)
				{
					case (int)ProductReservationType.Ammount: // ilosciowa
						reservationsSum = position.Reservations.GetItems<Reservation>().Sum((c) => c.ReservedQuantity.Value);
						break;

					case (int)ProductReservationType.LotOrSeria: // partia
						reservationsSum = position.ReservationsDelivery.GetItems<ReservationDelivery>().Sum((c) => c.ReservedQuantity.Value);
						break;
				}
			}

			// When nothing is reserved, the quantity still unrealized is used instead: position
			// quantity minus released settled quantity, floored at zero. Example: quantity 10 with
			// 4 released gives 6, and 12 released gives -2, clamped to 0. The
			// QuantitativeReservation type skips this and keeps zero.
			if (position.ReservationType.Value != (int)ProductReservationType.QuantitativeReservation && reservationsSum == decimal.Zero)
			{
				reservationsSum = position.PositionQuantity.Value - Convert.ToDecimal(realizationSum);

				if (reservationsSum < 0)
				{
					reservationsSum = 0;
				}
			}

			// On a type change the rows are rebuilt first, then filled with availability and extra
			// stock rows, and then given custom fields. FillReservationInfo and
			// AttachCustomFieldsForReservationsDelivery both read rows that the rebuild has just
			// written, so this order matters.
			if (this.ShouldRecalculateReservations(position, eventParams))
			{
				this.RecalculateReservationsPositionDetail(position, reservationsSum, operationArgs);
				this.FillReservationInfo(position);
				this.AttachCustomFieldsForReservationsDelivery(position);
			}
			else
			{

				// The delivery settlements of every reservation are flattened into one list.
				// RecalculateDeliverySettlements edits these list items, which are not the XML
				// itself, so they must be written back afterwards.
				List<DeliverySettlementLight> deliverySettlements = position.Reservations.GetItems<Reservation>().SelectMany((c) => c.DeliverySettlements.GetItems<DeliverySettlementLight>(DeliverySettlementLight.Props))
					.Select((x) => x).ToList();

				this.RecalculateDeliverySettlements(position, deliverySettlements, reservationsSum, operationArgs);

				// The recalculated list is written only to the first reservation: its settlement
				// XML is cleared and then the whole list is added to it, including settlements
				// read from other reservations. When the position has no reservation rows, the
				// recalculated values are not stored anywhere.
				var firstReservation = position.Reservations.GetItems<Reservation>().FirstOrDefault();
				if (firstReservation != null)
				{
					firstReservation.DeliverySettlements.Xml = string.Empty;
					this.reservationsHelperService.AddDeliverySettlements(firstReservation, deliverySettlements);
				}
			}

			// Returns the full data result, which covers the rebuilt or rewritten collections.
			return metadataDTOFactory.GetFullDataResult(position, operationArgs);
		}

		/// <summary>
		/// Reports problems as field errors on the DTO instead of throwing, and the result carries
		/// them back. Only the Ammount and LotOrSeria types are checked; any other type returns the
		/// DTO with no errors added.
		/// </summary>
		private OperationResult ExecuteValidate(ExecuteOperationArgs operationArgs)
		{
			// Collection-level message, used when NoEditOfSet is on and the reserved total differs
			// from the position quantity.
			string errorMessage = "Nie można edytować ilości elementów kompletu. Zarezerwowana suma ilości musi być równa pierwotnej ilości w pozycji.";

			SalePositionDetail position = this.metadataDTOFactory.Create<SalePositionDetail>(operationArgs, true);

			if (position.ReservationType.Value == (int)ProductReservationType.Ammount)
			{
				var reservations = position.Reservations.GetItems<Reservation>().ToList();

				foreach (var reservation in reservations)
				{

					// Each of the two checks adds its own error to the row's ReservedQuantity
					// field.
					if (reservation.ReservedQuantity.Value > reservation.AvailableQuantity.Value)
					{
						reservation.ReservedQuantity.AddError("Nie można zarezerwować więcej towaru niż jest dostępne", null);
					}

					if (reservation.ReservedQuantity.Value < 0)
					{
						reservation.ReservedQuantity.AddError("Ilość zarezerwowana: Minimalna wartość pola to 0", null);
					}
				}

				var sumReservation = reservations.Sum(c => c.ReservedQuantity.Value);

				// With NoEditOfSet on, the reserved total must equal the position quantity
				// exactly. Example: quantity 5 with rows reserving 2 and 2 gives 4, so the error
				// is added to the whole Reservations collection.
				if (position.NoEditOfSet.Value && sumReservation != position.PositionQuantity.Value
				)
				{
					position.Reservations.AddError(errorMessage, null);
				}
			}

			if (position.ReservationType.Value == (int)ProductReservationType.LotOrSeria)
			{
				var reservationsDelivery = position.ReservationsDelivery.GetItems<ReservationDelivery>().ToList();

				foreach (var reservation in reservationsDelivery)
				{
					// Rows whose Delivery text equals the fixed label in this condition are exempt
					// from both per-row checks.
					if (reservation.ReservedQuantity.Value > reservation.AvailableQuantity.Value &&
						reservation.Delivery.Value != "Rezerwacja ilościowa")
					{
						reservation.ReservedQuantity.AddError("Nie można zarezerwować więcej towaru niż jest dostępne", null);
					}

					if (reservation.ReservedQuantity.Value < 0 &&
						reservation.Delivery.Value != "Rezerwacja ilościowa")
					{
						reservation.ReservedQuantity.AddError("Ilość zarezerwowana: Minimalna wartość pola to 0", null);
					}
				}

				// Second check, per inventory: the rows of one inventory are summed together,
				// including the rows exempt above. If the reserved total exceeds the available
				// total, every row of that inventory with a positive reservation is flagged.
				// Example: an exempt row with 0 available and 2 reserved, plus a row with 3
				// available and 3 reserved, gives 3 < 5, so both rows get the error.
				var distinctReservationDeliveryInventories = reservationsDelivery.Select((c) => c.InventoryId.Value).Distinct();
				foreach (var inventory in distinctReservationDeliveryInventories)
				{
					// This Where is deferred, so each Sum and the loop below filter the list
					// again.
					var selectedInvitoryReservationDeliveryList = reservationsDelivery.Where((c) => c.InventoryId.Value == inventory);
					var availableSum = selectedInvitoryReservationDeliveryList.Sum((c) => c.AvailableQuantity.Value);
					var reservedSum = selectedInvitoryReservationDeliveryList.Sum((c) => c.ReservedQuantity.Value);

					if (availableSum < reservedSum)
					{
						foreach (var selectedInvitoryReservationDelivery in selectedInvitoryReservationDeliveryList)
						{
							if (selectedInvitoryReservationDelivery.ReservedQuantity.Value > 0)
							{
								selectedInvitoryReservationDelivery.ReservedQuantity.AddError("Nie można zarezerwować więcej towaru niż jest dostępne", null);
							}
						}

					}
				}

				// Same exact-total rule as for Reservations, applied to the delivery rows and
				// reported on ReservationsDelivery.
				var sumReservationDelivery = reservationsDelivery.Sum(c => c.ReservedQuantity.Value);
				if (position.NoEditOfSet.Value &&
						sumReservationDelivery != position.PositionQuantity.Value)
				{
					position.ReservationsDelivery.AddError(errorMessage, null);
				}
			}

			return metadataDTOFactory.GetResult(position, operationArgs);
		}

		/// <summary>
		/// Looks the name up in the list that GetOperations builds fresh on each call.
		/// </summary>
		public DataOperation GetOperation(string dataXPath, string operationName)
		{
			return GetOperations(dataXPath).GetOperationByName(operationName);
		}

		/// <summary>
		/// A new list on every call, bound to the given XPath. It holds the same three names that
		/// ExecuteOperation handles.
		/// </summary>
		public IList<DataOperation> GetOperations(string dataXPath)
		{
			IList<DataOperation> operations = new List<DataOperation>()
			{
				new UIDataOperationExt(dataXPath, "ValueChanged"),
				new UIDataOperationExt(dataXPath, "Validation"),
				new UIDataOperationExt(dataXPath, "Update", "Zapisz")
			};

			return operations;
		}

		/// <summary>
		/// Error-severity result that names the unhandled operation. Both CanExecuteOperation and
		/// ExecuteOperation use it.
		/// </summary>
		private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
		{
			return new OperationResult(operationArgs, "Operacja '" + operationArgs.OperationName + "' nie jest zaimplementowana", MessageSeverity.Error);
		}
		/// <summary>
		/// Only for LotOrSeria: it collects each delivery row's DeliveryId, fetches the
		/// additional-field values for those deliveries as XML keyed by id, and merges them into
		/// the ReservationsDelivery XML, matched on DeliveryId. SetModified then flags the
		/// collection as changed.
		/// </summary>
		private void AttachCustomFieldsForReservationsDelivery(SalePositionDetail position)
		{
			if (position.ReservationType.Value == (int)ProductReservationType.LotOrSeria)
			{
				var reservationDeliveryIds = position.ReservationsDelivery.GetItems<ReservationDeliveryLight>(new string[] { "DeliveryId" }).Select(x => x.DeliveryId);
				Dictionary<int, string> deliveriesWithCustomXml = additionalFieldsRepository.GetWarehouseDeliveriesFieldsValuesAsXML(reservationDeliveryIds, nameof(ReservationDelivery));
				position.ReservationsDelivery.Xml = position.ReservationsDelivery.Xml.AttachCustomFields(deliveriesWithCustomXml, nameof(ReservationDelivery), nameof(ReservationDelivery.DeliveryId));

				position.ReservationsDelivery.SetModified();
			}
		}

		/// <summary>
		/// Stored reservations of this position, looked up by PositionId with PositionDocumentType
		/// cast to ReservableDocumentType. Each call queries reservationRepository again.
		/// </summary>
		private IList<ReservationEntity> GetPositionReservations(SalePositionDetail position)
		{
			return reservationRepository.GetPositionReservations(position.PositionId.Value, (ReservableDocumentType)position.PositionDocumentType.Value);
		}

		/// <summary>
		/// Completes reservation rows with their availability and adds rows for stock the position
		/// could still reserve. For each product stock entry, availability is AmountToSale plus
		/// what this position already holds in that inventory, so the position's own reservation
		/// counts as available to it. Example: 7 for sale and 3 reserved by the position gives 10.
		/// </summary>
		private void FillReservationInfo(SalePositionDetail position)
		{
			var positionReservations = position.Reservations.GetItems<Reservation>();

			var inventories = inventoryRepository.GetAllDepartmentInventories(position.DocumentDepartmentId.Value);
			var productStocks = inventoryStateRepository.GetInventoryStateForProduct(position.ProductId.Value);
			// Active inventory dictionary entries. A new row is added only for an inventory that
			// belongs to the document's department and is also active.
			var inventoriesAll = tradeDictionaryElementsService.GetElements("Inventories").Where((c) => c.IsActive);

			var reservations = GetPositionReservations(position);

			foreach (var productStock in productStocks)
			{
				// Amount this position has reserved in the stock entry's inventory, summed over
				// its stored reservations.
				var reservedAmmount = (double)reservations.Where((c => c.InventoryId == productStock.InventoryId))
					.Sum((c) => c.Amount);

				// For an existing row, only the availability and a missing inventory name are
				// filled in; the reserved quantity is kept.
				if (positionReservations.Any((c) => c.InventoryId.Value == productStock.InventoryId))
				{
					Reservation positionReservation = positionReservations.FirstOrDefault((c) => c.InventoryId.Value == productStock.InventoryId);
					positionReservation.AvailableQuantity.Value = Convert.ToDecimal(productStock.AmountToSale + reservedAmmount);
					if (string.IsNullOrWhiteSpace(positionReservation.InventoryName.Value))
					{
						string inventoryName = this.tradeDictionaryElementsService.GetElement("Inventories", productStock.InventoryId).Shortcut;
						positionReservation.InventoryName.Value = inventoryName;
					}
				}
				else if (inventories.Any((c) => c.Id == productStock.InventoryId) &&
						inventoriesAll.Any((x) => x.Id == productStock.InventoryId) &&
						position.ReservationType.Value == (int)ProductReservationType.Ammount)
				{
					// A new row with zero reserved is added only for the Ammount type, and only
					// when the inventory has stock for sale or the position already holds a stored
					// reservation there.
					if (productStock.AmountToSale > 0 || reservations.Any((c) => c.InventoryId == productStock.InventoryId))
					{
						Reservation newReservation = position.Reservations.AddNew<Reservation>();
						newReservation.Id.Value = 0;
						newReservation.PositionId.Value = position.PositionId.Value;
						newReservation.NodeId.Value = position.PositionNodeId.Value;
						newReservation.ReservedQuantity.Value = decimal.Zero;
						newReservation.ReservedQuantityAuxiliary.Value = decimal.Zero;
						newReservation.AvailableQuantity.Value = Convert.ToDecimal(productStock.AmountToSale + reservedAmmount);

						string inventoryName = this.tradeDictionaryElementsService.GetElement("Inventories", productStock.InventoryId).Shortcut;
						newReservation.InventoryId.Value = productStock.InventoryId;
						newReservation.InventoryName.Value = inventoryName;
						newReservation.CanReserved.Value = true;
						newReservation.NoEditOfSet.Value = position.NoEditOfSet.Value;
					}
				}
			}
			// For LotOrSeria, one delivery row is appended for each qualifying delivery stock
			// element that is not already listed.
			if (position.ReservationType.Value == (int)ProductReservationType.LotOrSeria)
			{
				// DeliveryIds already on the position. Stock elements with these ids are filtered
				// out below, so existing rows are not duplicated.
				List<int> reservationDeliveryInventoryDocumentNumbers = position.ReservationsDelivery.GetItems<ReservationDelivery>().Select(x => x.DeliveryId.Value).ToList();

				List<DeliveryReservation> allDeliveryReservations = new List<DeliveryReservation>();

				// Delivery-level reservations of every stored reservation of the position, fetched
				// one reservation at a time.
				foreach (var positionReservation in reservations)
				{
					allDeliveryReservations.AddRange(this.reservationRepository.GetDeliveryReservations(positionReservation.Id).ToList());
				}

				// Kept: elements of type IncomeState.Available that have stock for sale or are
				// already reserved at delivery level by this position, and that are not already
				// shown.
				IEnumerable<InventoryStateElement> productDeliveryStocks = inventoryStateElementRepository.GetInventoryStateElementForProduct(position.ProductId.Value)
					.Where((x) => x.Type == (int)IncomeState.Available && (x.AmountToSale > 0 || allDeliveryReservations.Select(c => c.DeliveryId).Contains(x.Id)) && !reservationDeliveryInventoryDocumentNumbers.Contains(x.Id));

				IEnumerable<ReservationEntity> positionReservationsWithoutAmount = this.GetPositionReservations(position).Where(c => !c.IsAmmount);

				// The order follows the DTO's SettlementMethod text: "FIFO" sorts the oldest
				// delivery first, and any other value sorts the newest first, with Id breaking
				// ties in the same direction. RecalculateReservationsPositionDetail takes its
				// order from the product's SaleMethod instead.
				var orderedInvetorySettlements = position.SettlementMethod.Value == "FIFO" ?
					productDeliveryStocks.OrderBy(y => y.DeliveryDate).ThenBy(y => y.Id) :
					productDeliveryStocks.OrderByDescending(y => y.DeliveryDate).ThenByDescending(y => y.Id);
				foreach (InventoryStateElement productDeliveryStock in orderedInvetorySettlements)
				{
					if (inventories.Any(c => c.Id == productDeliveryStock.InventoryId) &&
						inventoriesAll.Any(x => x.Id == productDeliveryStock.InventoryId))
					{
						decimal reservedAmmountInStock = decimal.Zero;
						// Only the first non-amount reservation in that inventory is used. Its
						// delivery reservations for this delivery id give the quantity that is
						// added to AmountToSale.
						if (positionReservationsWithoutAmount.Any(c => c.InventoryId == productDeliveryStock.InventoryId))
						{
							ReservationEntity lotReservation = positionReservationsWithoutAmount.FirstOrDefault(c => c.InventoryId == productDeliveryStock.InventoryId);

							reservedAmmountInStock = Convert.ToDecimal(this.reservationRepository.GetDeliveryReservations(lotReservation.Id).Where(c => c.DeliveryId == productDeliveryStock.Id).Sum(c => c.Amount));

						}

						var newReservationDelivery = position.ReservationsDelivery.AddNew<ReservationDelivery>();

						newReservationDelivery.Id.Value = 0;
						newReservationDelivery.PositionId.Value = position.PositionId.Value;
						newReservationDelivery.NodeId.Value = position.PositionNodeId.Value;
						newReservationDelivery.ReservedQuantity.Value = decimal.Zero;
						newReservationDelivery.ReservedQuantityAuxiliary.Value = decimal.Zero;
						newReservationDelivery.AvailableQuantity.Value = Convert.ToDecimal(productDeliveryStock.AmountToSale) + reservedAmmountInStock;
						newReservationDelivery.Date.Value = productDeliveryStock.DeliveryDate;
						newReservationDelivery.Price.Value = Convert.ToDecimal(productDeliveryStock.Price);

						string inventoryName = this.tradeDictionaryElementsService.GetElement("Inventories", productDeliveryStock.InventoryId).Shortcut;
						newReservationDelivery.InventoryId.Value = productDeliveryStock.InventoryId;
						newReservationDelivery.InventoryName.Value = inventoryName;
						newReservationDelivery.DeliveryId.Value = productDeliveryStock.Id;
						newReservationDelivery.Delivery.Value = productDeliveryStock.InventoryDocumentNumber;
						newReservationDelivery.CanReserved.Value = true;
						newReservationDelivery.NoEditOfSet.Value = position.NoEditOfSet.Value;
						// The country shortcut comes from the country repository when an origin id
						// is set, and is empty otherwise. If GetById returns null, the ?. operator
						// yields null.
						string country = productDeliveryStock.CountryOfOriginId.HasValue ? this.countryRepository.GetById(productDeliveryStock.CountryOfOriginId.GetValueOrDefault())?.Shortcut : string.Empty;
						newReservationDelivery.Country.Value = country;
					}
				}

				// Called last, after all delivery rows have been appended.
				this.reservationsService.FillInventoryReservarionsForDeliveryReservation(position);
			}
		}

		/// <summary>
		/// Distributes quantities over the settlement list in order and returns the same list. The
		/// quantity to reserve is first capped at what the default inventory can give: its
		/// AmountToSale plus what this position already reserved there. Each settlement then takes
		/// RealizationQuantity from the remaining reservation quantity and Quantity from the amount
		/// left to settle, filling one settlement up to its limit before moving on. Both fields are
		/// reset to zero first, so settlements reached after a counter runs out end at zero.
		/// </summary>
		private List<DeliverySettlementLight> RecalculateDeliverySettlements(SalePositionDetail position, List<DeliverySettlementLight> deliverySettlements,
			decimal quantityToReservation, ExecuteOperationArgs operationArgs)
		{
			// The inventory selected in the context manager is combined with the document
			// department to pick the inventory that reservations go to.
			var selectedInvetory = this.hmfContextManager.GetSelectedInventory();

			var defaultInventory = this.reservationsService.CalculateInventoryForReservation(position.DocumentDepartmentId.Value, selectedInvetory);
			var positionReservationsWithAmmount = this.GetPositionReservations(position)
				.Where(c => c.InventoryId == defaultInventory.Value);

			// Amount the position already has reserved in that inventory.
			var reservationAmmountSum = (double?)positionReservationsWithAmmount.Sum((c) => c.Amount) ?? 0;

			var productStock = this.inventoryStateRepository.GetInventoryState(position.ProductId.Value, defaultInventory.Value);

			// A missing stock record counts as zero for sale. Example: 5 for sale plus 2 already
			// reserved gives 7, so a request for 9 is cut to 7.
			decimal settlementsReservationPossibleValue = (decimal)(productStock?.AmountToSale ?? 0) + Convert.ToDecimal(reservationAmmountSum);

			if (quantityToReservation > settlementsReservationPossibleValue)
			{
				quantityToReservation = settlementsReservationPossibleValue;
			}

			// Distinct runs on (OrderId, MaxQuantity) pairs, so settlements sharing both values
			// are counted once in the total.
			decimal maxQuantitySum = deliverySettlements.Select((c) => new { c.OrderId, c.MaxQuantity }).Distinct()
					.Sum(c => c.MaxQuantity);

			decimal delieverySettlementAleardyReservedSum = deliverySettlements
				.Select((c) => new { c.OrderId, c.RealizedSettelmentReservedQuantity })
				.Distinct()
				.Sum(c => c.RealizedSettelmentReservedQuantity);

			// Amount still to settle after what is already reserved and what is reserved now.
			// Example: maximum 10, already reserved 3, reserving 4 leaves 3.
			decimal quantityLeftToSett = maxQuantitySum - delieverySettlementAleardyReservedSum - quantityToReservation;
			decimal reservationQuantityLeft = quantityToReservation;

			foreach (DeliverySettlementLight deliverySettelment in deliverySettlements)
			{
				deliverySettelment.Quantity = 0;
				deliverySettelment.RealizationQuantity = 0;

				// For Ammount, the per-settlement delivery limit is the capped inventory amount,
				// but never more than the settlement's own MaxQuantity.
				if (position.ReservationType.Value == (int)ProductReservationType.Ammount)
				{
					deliverySettelment.DeliveryMaxQuantity = settlementsReservationPossibleValue;
					if (deliverySettelment.DeliveryMaxQuantity > deliverySettelment.MaxQuantity)
					{
						deliverySettelment.DeliveryMaxQuantity = deliverySettelment.MaxQuantity;
					}
				}

				// For LotOrSeria, DeliveryMaxQuantity grows from the value the item already
				// carries. It adds the position's stored non-amount sale reservations and the
				// matching non-amount reservations of the settlement's order, both queried again
				// for each settlement. A negative result falls back to MaxQuantity.
				if (position.ReservationType.Value == (int)ProductReservationType.LotOrSeria)
				{
					var positionReservationsWithoutAmmount = this.reservationRepository.GetPositionReservations(position.PositionId.Value, ReservableDocumentType.Sale)
						.Where(c => !c.IsAmmount);

					var otherPositionReservationsWithoutAmmount = this.reservationRepository.GetPositionReservations(deliverySettelment.OrderId, ReservableDocumentType.DeliverySettlement)
						.Where(c => !c.IsAmmount && c.Id == deliverySettelment.DeliverySettlementId);

					deliverySettelment.DeliveryMaxQuantity += Convert.ToDecimal(positionReservationsWithoutAmmount.Sum(c => c.Amount));
					deliverySettelment.DeliveryMaxQuantity += Convert.ToDecimal(otherPositionReservationsWithoutAmmount.Sum(c => c.Amount));

					if (deliverySettelment.DeliveryMaxQuantity < 0)
					{
						deliverySettelment.DeliveryMaxQuantity = deliverySettelment.MaxQuantity;
					}
				}

				// Ammount fills RealizationQuantity up to MaxQuantity per settlement, and
				// LotOrSeria fills it up to DeliveryMaxQuantity. Example for Ammount: 5 left over
				// settlements with MaxQuantity 3 and 4 gives 3, then 2, leaving 0.
				if (reservationQuantityLeft > 0)
				{
					if (position.ReservationType.Value == (int)ProductReservationType.Ammount)
					{
						var reservationVal = reservationQuantityLeft;
						if (reservationVal >= deliverySettelment.MaxQuantity)
						{
							deliverySettelment.RealizationQuantity = deliverySettelment.MaxQuantity;
							reservationQuantityLeft -= deliverySettelment.MaxQuantity;
						}
						else if (reservationVal < deliverySettelment.MaxQuantity)
						{
							deliverySettelment.RealizationQuantity = reservationQuantityLeft;
							reservationQuantityLeft = 0;
						}
					}

					if (position.ReservationType.Value == (int)ProductReservationType.LotOrSeria)
					{
						var reservationVal = reservationQuantityLeft;
						if (reservationVal >= deliverySettelment.DeliveryMaxQuantity)
						{
							deliverySettelment.RealizationQuantity = deliverySettelment.DeliveryMaxQuantity;
							reservationQuantityLeft -= deliverySettelment.DeliveryMaxQuantity;
						}
						else if (reservationVal < deliverySettelment.DeliveryMaxQuantity)
						{
							deliverySettelment.RealizationQuantity = reservationQuantityLeft;
							reservationQuantityLeft =0;
						}
					}
				}

				// Quantity is filled the same way from quantityLeftToSett, skipping settlements
				// whose limit is not positive.
				if (quantityLeftToSett != 0 && deliverySettelment.DeliveryMaxQuantity > 0)
				{
					var quantityLeftToSettVal = quantityLeftToSett;
					if (quantityLeftToSettVal >= deliverySettelment.DeliveryMaxQuantity)
					{
						deliverySettelment.Quantity = deliverySettelment.DeliveryMaxQuantity;
						quantityLeftToSett -= deliverySettelment.DeliveryMaxQuantity;
					}
					else if (quantityLeftToSettVal < deliverySettelment.DeliveryMaxQuantity)
					{
						deliverySettelment.Quantity = quantityLeftToSett;
						quantityLeftToSett = 0;
					}
				}
			}
			return deliverySettlements;
		}

		/// <summary>
		/// Rebuilds the position's reservation rows from scratch for the current type. Unless the
		/// type is QuantitativeReservation, the quantity is capped by the default inventory's stock
		/// and settlements are recalculated when the quantity fits within their total. The
		/// reservation is then added through reservationsService. For LotOrSeria, delivery rows are
		/// also created from stock, with reserved quantities filled in sale order until the
		/// quantity is used up. For QuantitativeReservation, only the settlements are refilled and
		/// a zero reservation is added.
		/// </summary>
		private void RecalculateReservationsPositionDetail(SalePositionDetail position, decimal quantityToReservation, ExecuteOperationArgs operationArgs)
		{
			// Must be read before the XML is cleared below, or the settlements would be lost.
			List<DeliverySettlementLight> deliverySettlements = position.Reservations.GetItems<Reservation>().SelectMany((c) => c.DeliverySettlements.GetItems<DeliverySettlementLight>(DeliverySettlementLight.Props))
				.Select((x) => x).ToList();

			// The old rows are dropped and replaced by empty root elements, so later AddNew calls
			// start from an empty collection.
			position.Reservations.Xml = "";
			position.ReservationsDelivery.Xml = "";

			if (string.IsNullOrWhiteSpace(position.Reservations.Xml))
			{
				position.Reservations.Xml = "<Reservations />";
			}

			if (string.IsNullOrWhiteSpace(position.ReservationsDelivery.Xml))
			{
				position.ReservationsDelivery.Xml = "<ReservationsDelivery />";
			}

			var selectedInvetory = this.hmfContextManager.GetSelectedInventory();

			var defaultInventory = this.reservationsService.CalculateInventoryForReservation(position.DocumentDepartmentId.Value, selectedInvetory);
			
			if (position.ReservationType.Value != (int)ProductReservationType.QuantitativeReservation)
			{
				// No reservation is built when CalculateInventoryForReservation returns no
				// inventory.
				if (defaultInventory != null)
				{
					var positionReservationsWithAmmount = this.GetPositionReservations(position)
						.Where(c => c.InventoryId == defaultInventory.Value);

					var reservationAmmountSum = (double)positionReservationsWithAmmount.Sum((c) => c.Amount);


					if (position.ReservationType.Value != (int)ProductReservationType.QuantitativeReservation)
					{
						// Cleared again before AddReservationToPosition adds the reservation for
						// the default inventory with the capped quantity.
						position.Reservations.Xml = "";
						var productStock = this.inventoryStateRepository.GetInventoryState(position.ProductId.Value, defaultInventory.Value);

						decimal settlementsReservationPossibleValue = (decimal)(productStock?.AmountToSale ?? 0) + Convert.ToDecimal(reservationAmmountSum);

						if (quantityToReservation > settlementsReservationPossibleValue)
						{
							quantityToReservation = settlementsReservationPossibleValue;
						}

						// A zero quantity adds no reservation. Settlements are redistributed only
						// when the quantity does not exceed their distinct MaxQuantity total;
						// otherwise they are passed on as read.
						if (quantityToReservation != 0)
						{
							decimal maxQuantitySum = deliverySettlements.Select((c) => new { c.OrderId, c.MaxQuantity })
								.Distinct().Sum(c => c.MaxQuantity);

							if (quantityToReservation <= maxQuantitySum)
							{
								RecalculateDeliverySettlements(position, deliverySettlements, quantityToReservation, operationArgs);
							}

							this.reservationsService.AddReservationToPosition(position, quantityToReservation, defaultInventory.Value, deliverySettlements);
						}
					}

					// Runs after the amount reservation above, which was given the same capped
					// quantity.
					if (position.ReservationType.Value == (int)ProductReservationType.LotOrSeria)
					{
						position.ReservationsDelivery.Xml = "";
						// Here the product's SaleMethod, compared with eSettlementMethod.FIFO,
						// decides the delivery order.
						var saleMethod = productRepository.GetProduct(position.ProductId.Value).SaleMethod;

						var positionReservationsWithoutAmmount = this.GetPositionReservations(position).Where(c => !c.IsAmmount);

						var positionReservationWtihoutAmmount = positionReservationsWithoutAmmount.FirstOrDefault(c => c.InventoryId == defaultInventory.Value);

						// Id 0 when the position has no stored non-amount reservation in the
						// default inventory; GetDeliveryReservations is then called with 0.
						var reservationId = positionReservationWtihoutAmmount?.Id ?? 0;

						var positionDeliveryReservations = this.reservationRepository.GetDeliveryReservations(reservationId);

						var positionDeliveryReservationsIds = positionDeliveryReservations.Select((c) => c.DeliveryId).ToList();
						// Only elements of the default inventory that have stock for sale or are
						// already reserved at delivery level by this position.
						var productDeliveryStocks = inventoryStateElementRepository.GetInventoryStateElementForProductAndInventory(position.ProductId.Value, defaultInventory.Value)
							.Where((x) => x.AmountToSale > 0 || positionDeliveryReservationsIds.Contains(x.Id));

						IOrderedEnumerable<InventoryStateElement> orderedProductStocks;
						if (saleMethod == (int)eSettlementMethod.FIFO)
						{
							orderedProductStocks = productDeliveryStocks.OrderBy(x => x.DeliveryDate).ThenBy(x => x.Id);
						}
						else
						{
							orderedProductStocks = productDeliveryStocks.OrderByDescending(x => x.DeliveryDate).ThenByDescending(x => x.Id);
						}

						foreach (var productDeliveryStock in orderedProductStocks)
						{
							// Stops as soon as the whole quantity is placed, so no rows are
							// created for later deliveries.
							if (quantityToReservation == 0)
							{
								return;
							}

							decimal reservedAlead = 0;
							if (positionReservationsWithoutAmmount.Any((c) => c.InventoryId == productDeliveryStock.InventoryId))
							{
								reservedAlead = Convert.ToDecimal(positionDeliveryReservations.Where((c) => c.DeliveryId == productDeliveryStock.Id)
									.Sum((c) => c.Amount));
							}

							var newReservationDelivery = position.ReservationsDelivery.AddNew<ReservationDelivery>();
							// Available is the amount for sale plus what this position already
							// holds on that delivery, so the position's own reservation stays
							// usable when rows are rebuilt.
							decimal availableForReservation = Convert.ToDecimal(productDeliveryStock.AmountToSale) + reservedAlead;
							newReservationDelivery.Id.Value = 0;
							newReservationDelivery.PositionId.Value = position.PositionId.Value;
							newReservationDelivery.NodeId.Value = position.PositionNodeId.Value;
							newReservationDelivery.AvailableQuantity.Value = availableForReservation;
							newReservationDelivery.ReservedQuantityAuxiliary.Value = decimal.Zero;

							newReservationDelivery.InventoryId.Value = defaultInventory.Value;
							string inventoryName = this.tradeDictionaryElementsService.GetElement("Inventories", defaultInventory.Value).Shortcut;
							newReservationDelivery.InventoryName.Value = inventoryName;
							newReservationDelivery.Date.Value = productDeliveryStock.DeliveryDate;
							newReservationDelivery.Price.Value = Convert.ToDecimal(productDeliveryStock.Price);
							newReservationDelivery.DeliveryId.Value = productDeliveryStock.Id;
							newReservationDelivery.Delivery.Value = productDeliveryStock.InventoryDocumentNumber;
							newReservationDelivery.CanReserved.Value = true;
							newReservationDelivery.NoEditOfSet.Value = position.NoEditOfSet.Value;


							// If a set origin id finds no country, this falls back to an empty
							// string rather than null.
							string country = productDeliveryStock.CountryOfOriginId.HasValue ? this.countryRepository.GetById(productDeliveryStock.CountryOfOriginId.GetValueOrDefault())?.Shortcut ?? string.Empty : string.Empty;
							newReservationDelivery.Country.Value = country;

							// Greedy fill. Example: 8 to reserve over deliveries with 5 and 6
							// available reserves 5, then 3, and the second row ends the method.
							decimal available = availableForReservation;
							if (available >= quantityToReservation)
							{

								newReservationDelivery.ReservedQuantity.Value = quantityToReservation;
								quantityToReservation = 0;
								return;
							}
							else if (available < quantityToReservation)
							{

								newReservationDelivery.ReservedQuantity.Value = availableForReservation;
								quantityToReservation -= availableForReservation;
							}

						}
					}
				}
			}
			else if (defaultInventory != null && deliverySettlements != null)
			{
				// QuantitativeReservation path: the distinct MaxQuantity total is handed out over
				// the settlements in order, with each limit also set to that total. Example: a
				// total of 6 over two settlements gives the first 6 and the second 0, since the
				// loop skips once nothing is left.
				decimal maxQuantitySum = deliverySettlements.Select((c) => new { c.OrderId, c.MaxQuantity })
						.Distinct()
						.Sum(c => c.MaxQuantity);

				decimal settlementReservationQuantity = maxQuantitySum;

				foreach (DeliverySettlementLight deliverySettelment in deliverySettlements)
				{
					deliverySettelment.Quantity = decimal.Zero;

					if (settlementReservationQuantity == 0)
					{
						continue;
					}
					else
					{
						deliverySettelment.DeliveryMaxQuantity = maxQuantitySum;
						if (deliverySettelment.DeliveryMaxQuantity > 0)
						{
							decimal settRes = settlementReservationQuantity;
							if (settRes >= deliverySettelment.DeliveryMaxQuantity)
							{
								deliverySettelment.Quantity = deliverySettelment.DeliveryMaxQuantity;
								settlementReservationQuantity -= deliverySettelment.DeliveryMaxQuantity;
							}
							else if (settRes < deliverySettelment.DeliveryMaxQuantity)
							{
								deliverySettelment.Quantity = settlementReservationQuantity;
								settlementReservationQuantity = 0;
							}
						}
					}
				}

				// The reserved quantity is zero here; only the settlement quantities set above
				// carry values.
				this.reservationsService.AddReservationToPosition(position, decimal.Zero, defaultInventory.Value, deliverySettlements);
			}
		}
	}
}
