/*
 * Builds and shows a dialog with the delivery details of the focused inventory document row, then
 * writes the user's choice back into that row. ShowPositionDeliveryDetails fills a
 * PositionDeliveryDetail DTO from the document, position and product and opens it as a linked
 * form. The DTO's candidate deliveries are either all current warehouse deliveries of the product
 * (edit mode on a document that is not issued) or only the position's own deliveries, and one of
 * them is then marked selected. When an editable form returns, its XML is copied back into the
 * same DTO. SetDeliveriesToPosition then attaches the chosen deliveries to the position, derives
 * quantity, name and price, and recalculates the position.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Links;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Handel.Core.Interfaces.Services.Inventories;
using PrilaDex.Handel.Interfaces.DTO.InventoryDocuments;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.InventoryDocuments;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using System;
using System.Collections.Generic;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
	public class PositionDeliveryDetailsViewerService : IPositionDeliveryDetailsViewerService
	{
		private readonly IMetadataDTOFactory _metadataDTOFactory;
		private readonly IProductRepository _productRepository;
		private readonly IInventoryPositionCalculationService _inventoryPositionCalculationService;
		private readonly IQuantityCalculationService _quantityCalculationService;
		private readonly IInventorySettlementsService _inventorySettlementsService;
		private readonly IDeliveryService _deliveryService;
		private readonly IPriceRoundService _priceRoundService;
		private readonly IMetadataFormOpener _metadataFormOpener;
		/// <summary>
		/// Shown as the position's delivery name whenever more than one delivery is attached to it.
		/// </summary>
		private const string SplitDeliveryText = "Podzielona dostawa";

		public PositionDeliveryDetailsViewerService(IMetadataDTOFactory metadataDTOFactory,
		                                            IProductRepository productRepository,
		                                            IInventoryPositionCalculationService inventoryPositionCalculationService,
		                                            IQuantityCalculationService quantityCalculationService,
		                                            IInventorySettlementsService inventorySettlementsService,
		                                            IDeliveryService deliveryService,
		                                            IPriceRoundService priceRoundService,
		                                            IMetadataFormOpener metadataFormOpener)
		{
			_metadataDTOFactory = metadataDTOFactory;
			_productRepository = productRepository;
			_inventoryPositionCalculationService = inventoryPositionCalculationService;
			_quantityCalculationService = quantityCalculationService;
			_inventorySettlementsService = inventorySettlementsService;
			_deliveryService = deliveryService;
			_priceRoundService = priceRoundService;
			_metadataFormOpener = metadataFormOpener;
		}

		public OperationResult ShowPositionDeliveryDetails(ExecuteOperationArgs operationArgs, InventoryDocument doc, bool editMode)
		{
			// A missing key or any value that is not an int gives null here and is rejected by the
			// check below.
			var focusedItem = operationArgs.OperationParams["FocusedItem"] as int?;

			if (focusedItem == null || focusedItem < 0)
				return Result.Error(operationArgs, "Brak aktywnego wiersza");

			// Edit mode is switched off for a row that has a related price change document, so
			// such a row opens read-only even when the caller asked for edit mode.
			editMode &= focusedItem >= 0 && !doc.DocumentPositions.GetItem<InventoryPositionLight>(focusedItem.Value, "HasRelatedPriceChangeDocument").HasRelatedPriceChangeDocument;

			var position = doc.DocumentPositions.Get<InventoryPosition>(focusedItem.Value);

			// A product id of 0 is rejected with an error before any repository call.
			if (position.ProductId.Value == 0)
				return Result.Error(operationArgs, "Brak wybranego towaru");

			// The product can be null; CreatePositionDeliveryDetail then falls back to the
			// position's own evidence unit and leaves the settlement method unset.
			var product = _productRepository.GetProduct(position.ProductId.Value);
			var positionDeliveryDetail = CreatePositionDeliveryDetail(doc, position, product, editMode);

			var linkClient = operationArgs.GetParam<ILinkClient>("LinkClient");

			// Without a link client no form can be opened, so an unsuccessful result is returned
			// and the prepared DTO is discarded.
			if (linkClient is null)
			{
				return new OperationResult(operationArgs, false);
			}

			OpenEditFormArgs openEditFormArgs = new OpenEditFormArgs("PositionDeliveryDetail", editMode ? FormState.Edit : FormState.View, linkClient)
			{
				["DataName"] = "PositionDeliveryDetail",
				["LinkModalForServer"] = true,
				["LinkType"] = LinkType.LinkParent,
				["LinkServerMode"] = LinkServerMode.Client
			};

			// The form works on the DTO's serialized XML; edits come back through
			// UseLinkData.CustomData in the callback below.
			openEditFormArgs["InitialData"] = positionDeliveryDetail.Xml;
			var useLinkAction = operationArgs.GetParam<object>("UseLinkAction");

			if (useLinkAction is Action<OperationResult> resultAction)
			{
				// The callback captures doc, position, the DTO and editMode, so it later writes
				// into the same objects this call prepared. In view mode it does nothing and the
				// caller's action is never invoked.
				Action<UseLinkData> resultAndSaveDocument = (data =>
				{
					if (editMode)
					{
						positionDeliveryDetail.Xml = data.CustomData;

						resultAction(SetDeliveriesToPosition(doc, operationArgs, position, positionDeliveryDetail, editMode));
					}
				});

				// The same callback is registered on the link client, the form arguments and the
				// operation arguments.
				linkClient.Client_SetUseAction(resultAndSaveDocument);
				openEditFormArgs.AddArg(linkClient);
				openEditFormArgs["UseLinkAction"] = resultAndSaveDocument;
				operationArgs.AddParam("UseLinkAction", resultAndSaveDocument);
			}

			openEditFormArgs.UpdateParams();

			// The form receives the live position object and its current price next to the
			// serialized DTO.
			var newValues = new Dictionary<string, object>
			{
				{ "InventoryPosition", position },
				{ "Price", position.Price.Value }
			};

			openEditFormArgs.UpdateParams(newValues);
			_metadataFormOpener.CardIndexOpenForm(openEditFormArgs);

			return new OperationResult(operationArgs);
		}

		private PositionDeliveryDetail CreatePositionDeliveryDetail(InventoryDocument doc,
		                                                            InventoryPosition position,
		                                                            Product product,
		                                                            bool isEditMode)
		{
			var positionDeliveryDetail = _metadataDTOFactory.Create<PositionDeliveryDetail>("PositionDeliveryDetail");

			positionDeliveryDetail.ProductId.Value = position.ProductId.Value;
			positionDeliveryDetail.PositionId.Value = position.Id.Value;
			positionDeliveryDetail.PositionNodeId.Value = position.NodeId.Value;
			positionDeliveryDetail.PositionQuantity.Value = position.EvidenceQuantity.Value;
			positionDeliveryDetail.IsNewDelivery.Value = position.IsNewDelivery.Value;
			positionDeliveryDetail.IsSet.Value = position.IsSet.Value;

			positionDeliveryDetail.UnitOfMeasurment.Value = position.UnitOfMeasurement.Value;
			positionDeliveryDetail.Name.Value = position.Description.Value;
			positionDeliveryDetail.ConversionFactorUoM.Value = position.ConversionFactorUoM.Value;
			// Looks up the entry of the "Kraje" dictionary whose Shortcut equals the contractor's
			// address country; when none matches, the country id is 0.
			positionDeliveryDetail.Country.Value = doc.GetDictionaryElements("Kraje").
			                                                FirstOrDefault(x => x.Shortcut == doc.ContractorData.Address.Country.Value)
			                                          ?.Id ?? 0;

			positionDeliveryDetail.ContractorId.Value = doc.ContractorId.Value;
			positionDeliveryDetail.InventoryId.Value = doc.InventoryId.Value;
			positionDeliveryDetail.BaseType.Value = doc.BaseType.Value;
			positionDeliveryDetail.IsIssued.Value = doc.IsIssued.Value;
			positionDeliveryDetail.IsCorrectedPosition.Value = position.IsCorrectedPosition.Value;
			positionDeliveryDetail.HasRelatedTradeDocuments.Value = doc.HasRelatedTradeDocuments.Value;

			if (product == null)
			{
				positionDeliveryDetail.Shortcut.Value = "";
				positionDeliveryDetail.EvidenceUnitOfMeasurment.Value = position.EvidenceUnitOfMeasurement.Value;
			}
			else
			{
				positionDeliveryDetail.Shortcut.Value = product.Shortcut;
				positionDeliveryDetail.EvidenceUnitOfMeasurment.Value = product.UnitOfMeassure;
				// Any sale method other than FIFO is shown as "LIFO".
				positionDeliveryDetail.SettlementMethod.Value = product.SaleMethod == PrilaDex.Handel.BusinessLayer.Metadata.Enums.SaleMethod.FIFO
				                                                ? "FIFO"
				                                                : "LIFO";
			}

			PrepareDeliveriesForInventoryPositionDetail(positionDeliveryDetail, position, isEditMode);
			return positionDeliveryDetail;
		}

		private void PrepareDeliveriesForInventoryPositionDetail(PositionDeliveryDetail positionDeliveryDetail, InventoryPosition inventoryPosition, bool editMode = false)
		{
			// A position with a new delivery carries its delivery definitions in its own XML,
			// which is copied so the form can edit them.
			if (inventoryPosition.IsNewDelivery.Value)
			{
				positionDeliveryDetail.Deliveries.Xml = inventoryPosition.Deliveries.Xml;
			}

			// Only an editable, not yet issued document offers every warehouse delivery of the
			// product; otherwise the list holds just the deliveries already attached to the
			// position.
			if (editMode && positionDeliveryDetail.IsIssued.Value == false)
			{
				LoadExistingProductDeliveries(positionDeliveryDetail, inventoryPosition);
			}
			else
			{
				LoadOnlySelectedProductDelivery(positionDeliveryDetail, inventoryPosition);
			}

			ResolveDeliverySelection(positionDeliveryDetail, inventoryPosition);
		}

		/// <summary>
		/// Marks exactly one entry of a non-empty list as selected; an empty list is left as is.
		/// Example: the list holds ids 9, 7, 3 and the position's first delivery is 7 with evidence
		/// quantity 5, so entry 7 is selected and gets quantity 5. If 7 were not listed, entry 9
		/// would be selected and would still get 5. With no argument and no position deliveries,
		/// entry 9 is selected and keeps its quantity.
		/// </summary>
		public void ResolveDeliverySelection(PositionDeliveryDetail positionDeliveryDetail, InventoryPosition inventoryPosition, ProductDeliveryLight selectedDelivery = null)
		{
			if (positionDeliveryDetail.ExistingProductDeliveries.Count > 0)
			{
				var deliveries = positionDeliveryDetail.ExistingProductDeliveries.GetItems<ProductDelivery>();

				ProductDelivery selectedProductDelivery = null;

				if (selectedDelivery == null && inventoryPosition.Deliveries.Count > 0)
				{
					// Only the first of the position's deliveries is used to choose the selection.
					var del = inventoryPosition.Deliveries.Get<Delivery>(0);

					selectedDelivery = new ProductDeliveryLight()
					                   {
						                   Id = del.Id.Value,
						                   Date = del.Date.Value,
						                   DeliveredQuantity = inventoryPosition.EvidenceQuantity.Value
					                   };
				}

				if (selectedDelivery != null)
				{
					selectedProductDelivery = deliveries.FirstOrDefault(x => x.Id.Value == selectedDelivery.Id);
				}

				if (selectedProductDelivery is null)
				{
					selectedProductDelivery = deliveries.First();
				}

				selectedProductDelivery.IsSelected.Value = true;

				if (selectedDelivery != null)
				{
					selectedProductDelivery.DeliveredQuantity.Value = selectedDelivery.DeliveredQuantity;
				}
			}
		}

		/// <summary>
		/// Rebuilds the list from the position's deliveries in their stored order, one entry each.
		/// </summary>
		private void LoadOnlySelectedProductDelivery(PositionDeliveryDetail positionDeliveryDetail, InventoryPosition inventoryPosition)
		{
			positionDeliveryDetail.ExistingProductDeliveries.DeleteAll();

			for (int i = 0; i < inventoryPosition.Deliveries.Count; i++)
			{
				var productDelivery = positionDeliveryDetail.ExistingProductDeliveries.AddNew<ProductDelivery>();
				var delivery = inventoryPosition.Deliveries.Get<Delivery>(i);

				productDelivery.FillFromDelivery(delivery);
			}
		}

		/// <summary>
		/// Rebuilds the list from warehouse deliveries of the product in the document's inventory;
		/// exhausted deliveries are included only when loadExhaustedDeliveries is true.
		/// </summary>
		public void LoadExistingProductDeliveries(PositionDeliveryDetail positionDeliveryDetail, InventoryPosition inventoryPosition, bool loadExhaustedDeliveries = false)
		{
			var isNewDelivery = inventoryPosition.IsNewDelivery.Value;

			// For a new-delivery position, ids already attached to it are excluded so they are not
			// offered twice as existing warehouse deliveries.
			IList<int> deliveriesToRemove = isNewDelivery
			                                ? inventoryPosition.Deliveries.GetItems<int>("Id")
			                                : new List<int>();

			// Quantitative reservations are never offered as selectable deliveries.
			var warehouseDeliveries = _inventorySettlementsService
			                          .LoadProductDeliveriesFromInventory(positionDeliveryDetail.ProductId.Value, positionDeliveryDetail.InventoryId.Value, loadExhaustedDeliveries)
			                          .Where(dto => !dto.IsQuantitativeReservation && !deliveriesToRemove.Contains(dto.Id))
			                          .ToList();

			Delivery deliveryToAdd = null;

			// Applies only to a position that uses an existing delivery: its first delivery is
			// added to the list when the warehouse no longer returns it, so the current choice
			// stays visible.
			if (!isNewDelivery && inventoryPosition.Deliveries.Count > 0)
			{
				deliveryToAdd = inventoryPosition.Deliveries.Get<Delivery>(0);


				if (!warehouseDeliveries.Any(x => x.Id == deliveryToAdd.Id.Value))
				{
					warehouseDeliveries.Add(new WarehouseDeliveryDTO()
					                        {
						                        Id = deliveryToAdd.Id.Value,
						                        Date = deliveryToAdd.Date.Value
					                        });
				}
			}

			// Newest date first; equal dates put the higher id first, e.g. ids 4 and 6 on the same
			// day give 6, 4.
			warehouseDeliveries = warehouseDeliveries.OrderByDescending(x => x.Date).ThenByDescending(x => x.Id).ToList();

			positionDeliveryDetail.ExistingProductDeliveries.DeleteAll();

			foreach (var warehouseDelivery in warehouseDeliveries)
			{
				var productDelivery = positionDeliveryDetail.ExistingProductDeliveries.AddNew<ProductDelivery>();

				// The position's own delivery is filled from its stored data rather than from the
				// warehouse record. For new-delivery positions deliveryToAdd stays null, so every
				// entry comes from the warehouse.
				if (deliveryToAdd?.Id.Value == warehouseDelivery.Id)
				{
					productDelivery.FillFromDelivery(deliveryToAdd);
				}
				else
				{
					productDelivery.FillFromDelivery(warehouseDelivery);
				}

				// Every entry starts at zero; ResolveDeliverySelection then sets the quantity of
				// the selected one.
				productDelivery.DeliveredQuantity.Value = 0.0M;
			}
		}

		/// <summary>
		/// Applies the form's result to the position and returns the whole document as the
		/// operation result.
		/// </summary>
		private OperationResult SetDeliveriesToPosition(InventoryDocument doc, ExecuteOperationArgs operationArgs, InventoryPosition position, PositionDeliveryDetail positionDeliveryDetail, bool editMode)
		{
			position.IsNewDelivery.Value = positionDeliveryDetail.IsNewDelivery.Value;

			AttachSelectedDelieveriesToPosition(position, positionDeliveryDetail);

			var deliveries = position.Deliveries.GetItems<DeliveryLight>("DeliveredQuantity", "Name", "Price");

			// Evidence quantity becomes the sum of the attached deliveries, e.g. 3 and 4 give 7;
			// with no deliveries it becomes 0.
			position.EvidenceQuantity.Value = deliveries.Sum(x => x.DeliveredQuantity);

			// With several deliveries the position is flagged as split and named with the
			// constant; with none, the split flag and name are left unchanged.
			if (deliveries.Count > 1)
			{
				position.IsSplitDelivery.Value = true;
				position.DeliveryName.Value = SplitDeliveryText;
			}
			else
			{
				var delivery = deliveries.FirstOrDefault();

				if (delivery != null)
				{
					position.IsSplitDelivery.Value = false;
					position.DeliveryName.Value = delivery.Name;
					// For an existing delivery the price is recomputed from the delivery price per
					// evidence unit, e.g. 2.50 × conversion factor 10 = 25.00 before rounding; a
					// new delivery keeps the position's price.
					if (!position.IsNewDelivery.Value)
					{
						position.Price.Value = _priceRoundService.RoundPrice(delivery.Price * position.ConversionFactorUoM.Value);
					}
				}
			}

			// Quantity is recalculated first, then the position value, then the split of the
			// delivered value, all after the deliveries and price above are set.
			_quantityCalculationService.RecalculateQuantity(position);
			_inventoryPositionCalculationService.RecalculateValue(doc, position);
			_deliveryService.SplitDeliveredValue(doc, position);

			var result = _metadataDTOFactory.GetResult((IComplexTypeWrapper)doc, operationArgs);

			// The caller is told to apply this document without running validation.
			result["UpdateWithoutValidation"] = true;

			return result;
		}

		/// <summary>
		/// A new delivery replaces the position's deliveries wholesale from the DTO's XML.
		/// Otherwise the single selected existing delivery replaces all of them.
		/// </summary>
		private void AttachSelectedDelieveriesToPosition(InventoryPosition position, PositionDeliveryDetail positionDeliveryDetail)
		{
			if (positionDeliveryDetail.IsNewDelivery.Value)
			{
				position.Deliveries.Xml = positionDeliveryDetail.Deliveries.Xml;
				return;
			}

			var selectedExistingProductDelivery = positionDeliveryDetail
			                                      .ExistingProductDeliveries
			                                      .GetItems<ProductDelivery>()
			                                      .Where(d => d.IsSelected.Value)
			                                      .SingleOrDefault();

			// When nothing is selected, the position's deliveries stay as they were.
			if (selectedExistingProductDelivery != null)
			{
				position.Deliveries.DeleteAll();

				var delivery = position.Deliveries.AddNew<Delivery>();

				delivery.Id.Value = selectedExistingProductDelivery.Id.Value;
				delivery.Price.Value = selectedExistingProductDelivery.Price.Value;
				delivery.Date.Value = selectedExistingProductDelivery.Date.Value;
				delivery.Name.Value = selectedExistingProductDelivery.Name.Value;
				delivery.DeliveredQuantity.Value = selectedExistingProductDelivery.DeliveredQuantity.Value;
				delivery.ReleasedQuantity.Value = selectedExistingProductDelivery.ReleasedQuantity.Value;
				delivery.CountryId.Value = selectedExistingProductDelivery.CountryId.Value;
				delivery.Guid.Value = selectedExistingProductDelivery.Guid.Value;
				delivery.InventoryId.Value = selectedExistingProductDelivery.InventoryId.Value;
				delivery.ContractorId.Value = selectedExistingProductDelivery.ContractorId.Value;
				delivery.ProductId.Value = selectedExistingProductDelivery.ProductId.Value;
				delivery.IsUniqueNumeration.Value = selectedExistingProductDelivery.IsUniqueNumeration.Value;
				delivery.Number.Value = selectedExistingProductDelivery.Number.Value;

				// The delivery ends up with the position's product id, replacing the value copied
				// from the list entry.
				delivery.ProductId.Value = position.ProductId.Value;
			}
		}
	}
}
