/*
 * Reacts to a change of the product on a sale document position: it resets the position, checks
 * the chosen product and then branches on the product's Subtype. Subtypes 2 and 3 with no elements
 * produce a warning and are passed to OnInvalidProductSet. Subtype 2 expands the set's elements
 * into new positions after a count dialog, and subtype 3 is passed to productSetService.AddSet.
 * Other products have any previous set removed, then the position is updated, recalculated and its
 * reservations rebuilt. Results are flagged with "BlockUpdateOnValueChanged" when the quantity is
 * zero, or "UpdateWithoutValidation" after an expansion.
 */
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Common.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Metadata;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
	public class PositionProductIdService : ISaleBasePositionProductIdService
	{
		private readonly IMetadataDTOFactory metadataDTOFactory;
		private readonly IProductRepository productRepository;
		private readonly IDoubleProductInfoWithGui doubleProductInfo;
		private readonly IProductSetService productSetService;
		private readonly IDocumentPositionsIndexer documentPositionsIndexer;
		private readonly ISalePositionCalculationService salePositionCalculationService;
		private readonly ISaleBasePositionHelperService salePositionHelperService;
		private readonly ISalePositionsDetailBusinessService salePositionsDetailBusinessService;
		private readonly IDocumentTypeService documentTypeService;
		private readonly IBaseDocumentHelperService baseDocumentHelperService;
		private readonly IPopupUIService popupUIService;
		private readonly IProductPricingRepository productPricingRepository;
		private readonly IServiceExpenseService serviceExpenseService;

		public PositionProductIdService(
			IMetadataDTOFactory metadataDTOFactory,
			IProductRepository productRepository,
			IDoubleProductInfoWithGui doubleProductInfo,
			IProductSetService productSetService,
			IDocumentPositionsIndexer documentPositionsIndexer,
			ISalePositionCalculationService salePositionCalculationService,
			ISaleBasePositionHelperService salePositionHelperService,
			ISalePositionsDetailBusinessService salePositionsDetailBusinessService,
			IDocumentTypeService documentTypeService,
			IBaseDocumentHelperService baseDocumentHelperService,
			IPopupUIService popupUIService,
			IProductPricingRepository productPricingRepository,
			IServiceExpenseService serviceExpenseService)
		{
			this.metadataDTOFactory = metadataDTOFactory;
			this.productRepository = productRepository;
			this.doubleProductInfo = doubleProductInfo;
			this.productSetService = productSetService;
			this.documentPositionsIndexer = documentPositionsIndexer;
			this.salePositionCalculationService = salePositionCalculationService;
			this.salePositionHelperService = salePositionHelperService;
			this.salePositionsDetailBusinessService = salePositionsDetailBusinessService;
			this.documentTypeService = documentTypeService;
			this.baseDocumentHelperService = baseDocumentHelperService;
			this.popupUIService = popupUIService;
			this.productPricingRepository = productPricingRepository;
			this.serviceExpenseService = serviceExpenseService;
		}

		/// <summary>
		/// The order of checks matters: the empty id, the set without elements, the double product,
		/// the new position of a set, subtype 2 and subtype 3 each return early, before the
		/// single-product update path runs.
		/// </summary>
		public OperationResult ExecuteProductIdValueChanged(ExecuteOperationArgs operationArgs, ExecuteEventOperationParams eventParams, SaleBaseDocument doc, SaleBasePosition position)
		{
			// Runs before any early return, so even a cleared product id still refreshes the
			// original document id.
			position.OriginalDocumentId.Value = baseDocumentHelperService.GetOriginalDocumentId(doc);

			var newProductId = position.ProductId.Value;
			// OO is reset before branching, so every path leaves it false.
			position.OO.Value = false;

			// An id of zero or below means no product is chosen; the document is returned without
			// any product lookup. For example, id 0 with quantity 0 returns the result with
			// "BlockUpdateOnValueChanged" set to true.
			if (newProductId <= 0)
			{
				var result = metadataDTOFactory.GetResult(doc, operationArgs);
				if (position.Quantity.Value == 0)
					result["BlockUpdateOnValueChanged"] = true;
				return result;
			}

			var product = productRepository.GetProduct(newProductId);

			if (IsSetWithoutElements(product))
			{
				popupUIService.ShowMessage(
					BaseDocumentMessages.SetWithoutElements(product.Shortcut),
					PrilaDex.Common.Interfaces.PossibleResults.OK,
					PrilaDex.Common.Interfaces.MessageType.Warning);

				return productSetService.OnInvalidProductSet(operationArgs, doc, position);
			}

			// The value is null when the parameter is missing or is not an int.
			var focusedItem = operationArgs.OperationParams["FocusedItem"] as int?;

			// When the double-product check cancels the choice, the result is returned with no
			// other change to the position.
			if (doubleProductInfo.CancelDoubleProductIfCheckDoubleProductParameterIsSet(
					product, doc, focusedItem))
				return metadataDTOFactory.GetResult(doc, operationArgs);

			if (IsNewPositionOfSet(eventParams, position.IsElementOfSet.Value))
				return productSetService.UpdateNewPositionOfSet(doc, position, product, operationArgs);

			if (product.Subtype == 2)
			{
				var elementResult = UpdateElementSetWithoutPrice(
					operationArgs, eventParams, doc, position, product);

				if (position.Quantity.Value == 0)
					elementResult["BlockUpdateOnValueChanged"] = true;

				return elementResult;
			}

			// The WaitCursor is disposed when AddSet returns.
			if (product.Subtype == 3)
			{
				using (new WaitCursor())
				{
					return productSetService.AddSet(doc, position, product, operationArgs);
				}
			}

			// A previous set is removed before the position is updated, so its elements are gone
			// before recalculation.
			RemoveSetWithPriceElements(doc, position, eventParams);
			salePositionHelperService.UpdateSaleBasePosition(position, doc, product);

			// The VAT register is updated only when both the document and the position are the
			// sale-specific subtypes.
			if (doc is SaleDocument saleDoc && position is SalePosition salePos)
				salePositionCalculationService.UpdateVatRegister(salePos, saleDoc);

			position.IsService.Value = serviceExpenseService.IsServicePosition(product);
			serviceExpenseService.InitializeServiceExpense(position, doc);

			// The contractor discount is looked up only when both the old and new event values are
			// non-null; otherwise null is passed as newDiscount.
			decimal? contractorDiscount = null;
			if (eventParams.OldValue != null && eventParams.NewValue != null)
				contractorDiscount = salePositionCalculationService.GetContractorDiscount(doc.ContractorId.Value);

			var fieldPath = GetFieldPath(operationArgs);

			salePositionCalculationService.EfficientCalculation(
				doc,
				position,
				RecalculateVariant.RecalculateSummary,
				fieldPath,
				true,
				newDiscount: contractorDiscount);

			salePositionsDetailBusinessService.RecalculateReservations(doc, position, operationArgs);

			var defaultResult = metadataDTOFactory.GetResult(doc, operationArgs);
			if (position.Quantity.Value == 0)
				defaultResult["BlockUpdateOnValueChanged"] = true;

			return defaultResult;
		}

		private bool IsSetWithoutElements(Product product)
		{
			// Only subtypes 2 and 3 count as sets, so the element query runs only for them.
			var isSet = product.Subtype == 3 || product.Subtype == 2;
			return isSet && productRepository.GetProductElements(product.Id).Count == 0;
		}

		private bool IsNewPositionOfSet(ExecuteEventOperationParams eventParams, bool isElementOfSet)
		{
			// Only an int old value of exactly 0 matches; a null or non-int old value gives false.
			return eventParams.OldValue is int oldSetId && oldSetId == 0 && isElementOfSet;
		}

		private OperationResult UpdateElementSetWithoutPrice(
			ExecuteOperationArgs operationArgs,
			ExecuteEventOperationParams eventParams,
			SaleBaseDocument doc,
			SaleBasePosition position,
			Product product)
		{
			// The set id comes from the event's new value, not from product.Id; a non-int new
			// value yields an empty OperationResult.
			if (eventParams.NewValue is int setId)
			{
				var productElements = productRepository.GetProductElements(setId);

				if (productElements.Any())
				{
					RemoveSetWithPriceElements(doc, position, eventParams);
					return ExecuteProductCount(operationArgs, product, productElements, doc, position);
				}

				// A set whose element list is empty is handled as an invalid set.
				return productSetService.OnInvalidProductSet(operationArgs, doc, position);
			}

			return new OperationResult(operationArgs, null);
		}

		private void RemoveSetWithPriceElements(SaleBaseDocument doc, SaleBasePosition position, ExecuteEventOperationParams eventParams)
		{
			// Removal needs the old value to be a non-zero int, so the first assignment of a
			// product removes nothing.
			if (eventParams.OldValue is int setId && setId != 0)
				productSetService.RemoveSet(doc, position);
		}

		private OperationResult ExecuteProductCount(ExecuteOperationArgs operationArgs, Product product, IList<ProductElement> productElements, SaleBaseDocument doc, SaleBasePosition position)
		{
			var selectedPositions = (List<int>)operationArgs.OperationParams["SelectedItems"];
			// Selected positions are deleted before the dialog, and the dialog opens only if at
			// least one was selected. With nothing selected, only the result is returned.
			RemoveSelectedPositions(doc, selectedPositions);

			if (selectedPositions.Count > 0)
			{
				var productCountObj = metadataDTOFactory.Create<ProductCount>("ProductCount", true);

				productCountObj.Name.Value = product.Name;
				PopupServiceResult ops = productSetService.SetWithoutPriceConfigurationDialog(productCountObj);

				if (ops.OperationResult == PrilaDex.Common.Interfaces.MessageResult.OK)
				{
					productCountObj.Xml = ops.ResultData;
					// Insertion starts one below the position's Position value: Position 3 gives
					// index 2, and each added element takes the next index.
					AddPositionsFromProductList(
						operationArgs,
						productElements,
						doc,
						productCountObj.Count.Value,
						position.Position.Value - 1);

					((IMetadataDTOWrapper)doc.DocumentPositions).SetModified();
				}
			}

			var result = metadataDTOFactory.GetResult(doc, operationArgs);
			// The flag is set whether or not the dialog was confirmed.
			result["UpdateWithoutValidation"] = true;
			return result;
		}

		private void RemoveSelectedPositions(SaleBaseDocument doc, IList<int> selectedPositions)
		{
			if (selectedPositions.Any())
			{
				// Deleting from the highest index down keeps lower indexes valid: for selected [1,
				// 4], index 4 is removed first, then 1.
				foreach (int indexPosition in selectedPositions.OrderByDescending(x => x))
				{
					doc.DocumentPositions.Delete(indexPosition);
				}

				// Reindexing happens once, after all deletions.
				ReindexPositions(doc);
			}
		}

		private void ReindexPositions(SaleBaseDocument doc)
		{
			documentPositionsIndexer.ReindexPositions(doc);
		}

		private void AddPositionsFromProductList(
			ExecuteOperationArgs operationArgs,
			IList<ProductElement> productElements,
			SaleBaseDocument doc,
			decimal productCount,
			int positionIndex)
		{
			using (new WaitCursor())
			{
				var addedSaleBasePositions = new List<INewPosition>();

				foreach (var productElement in productElements)
				{
					var product = productRepository.GetProduct(productElement.ElementId);

					var focusedItem = operationArgs.OperationParams["FocusedItem"] as int?;

					// Elements for which the double-product check returns true are skipped and get
					// no position.
					if (doubleProductInfo.CancelDoubleProductIfCheckDoubleProductParameterIsSet(
							product, doc, focusedItem, true) == false)
					{
						var magnitudeRatio = salePositionCalculationService.GetConversionFactorUoM(
							product.Id,
							product.UnitOfMeassureDef,
							null,
							Convert.ToDecimal(product.ConversionFactorUoMDef));

						// For example, a dialog count of 2, an element Count of 3 and a conversion
						// factor of 1.5 give a quantity of 2 × 3 / 1.5 = 4.
						var quantity = productCount * Convert.ToDecimal(productElement.Count) / magnitudeRatio;
						var productCountFromSet = Convert.ToDecimal(productElement.Count);

						// The post-increment gives each added element the next consecutive index.
						productSetService.AddNewPosition(addedSaleBasePositions, doc, product, quantity, productCountFromSet, DocumentPositionType.Default, positionIndex++);
					}
				}

				// Reindexing runs after every insertion and before the per-position updates that
				// follow.
				ReindexPositions(doc);
				var fieldPath = GetFieldPath(operationArgs);

				// A second pass gives each added position the same update, VAT, calculation and
				// reservation steps as the single-product path, with no contractor discount.
				foreach (var addedSaleBasePosition in addedSaleBasePositions)
				{
					var salePosition = (SaleBasePosition)addedSaleBasePosition.XSourceRow;
					salePositionHelperService.UpdateSaleBasePosition(salePosition, doc, addedSaleBasePosition.Product);

					if (salePosition is SalePosition salePos && doc is SaleDocument saleDoc)
						salePositionCalculationService.UpdateVatRegister(salePos, saleDoc);

					salePositionCalculationService.EfficientCalculation(doc, salePosition, RecalculateVariant.RecalculateSummary, fieldPath, true, newDiscount: null);
					salePositionsDetailBusinessService.RecalculateReservations(doc, salePosition, operationArgs);
				}
			}
		}

		private string GetFieldPath(ExecuteOperationArgs operationArgs)
		{
			// Returns an empty string when the "EventParams" parameter is missing or its FieldPath
			// is null.
			return operationArgs.GetParam<ExecuteEventOperationParams>("EventParams")?.FieldPath ?? string.Empty;
		}
	}
}
