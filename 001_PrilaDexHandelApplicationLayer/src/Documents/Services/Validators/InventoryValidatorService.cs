/*
 * Validates an inventory document before it is saved or issued. Validate runs the base checks and
 * a tax-number check on the contractor, then reads the positions once and passes that list through
 * a fixed sequence: margin-service mixing, positions without a product, per-position stock or
 * value checks, delivery dates, and finally the accounting pattern. Problems are attached as
 * errors or warnings to the document, a position, or the source row behind a light position. The
 * stock check loads inventory states for every product in a single repository call. It then adds
 * up quantities per product, so repeated products are judged against their combined demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Controls.Helpers;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Interfaces.Validators;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Inventory;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories.Inventories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Validators
{
	/// <summary>
	/// Adds inventory-specific checks to the shared base validator; `_lpService` and
	/// `_workParametersRepository` used below are inherited from that base.
	/// </summary>
	public class InventoryValidatorService : BaseValidatorService, IInventoryValidatorService
	{
		protected readonly IInventoryStateRepository _inventoryStateRepository;
		protected readonly IInventoryDocumentsRepository _inventoryDocumentsRepository;
		protected readonly IInventoryPositionsBusinessService _inventoryPositionsBusinessService;

		public InventoryValidatorService(
			IDocumentTypeRepository documentTypeRepository,
			IWorkParametersRepository workParametersRepository,
			ILpService lpService,
			IDocumentAllocator documentAllocator,
			IInventoryStateRepository inventoryStateRepository,
			IInventoryDocumentsRepository inventoryDocumentsRepository,
			IInventoryPositionsBusinessService inventoryPositionsBusinessService
		) : base(documentTypeRepository, documentAllocator, lpService, workParametersRepository)
		{
			_inventoryStateRepository = inventoryStateRepository;
			_inventoryDocumentsRepository = inventoryDocumentsRepository;
			_inventoryPositionsBusinessService = inventoryPositionsBusinessService;
		}

		public void Validate(InventoryDocument doc)
		{
			base.Validate(doc);
			((BaseDocument)doc).ContractorData.ValidateNip(doc.IsRelease.Value ? "NIP odbiorcy" : "NIP dostawcy");
			// Every check below receives this same list, so positions are read from the document
			// only once.
			IList<InventoryPositionLight> positions = ((BaseDocument)doc).DocumentPositions.GetItems<InventoryPositionLight>(InventoryPositionLight.Props);
			MarginServiceValidation(doc, positions);
			ValidateUnlistedPositions(positions);
			ValidatePositions(doc, positions);
			ValidateDocumentOperationDateAndDeliveryDate(doc, positions);
			AccountingPatternValidation(doc);
		}

		private void ValidateDocumentOperationDateAndDeliveryDate(InventoryDocument doc, IEnumerable<InventoryPositionLight> positions)
		{
			// Delivery dates are checked only when the base type equals 74.
			if (((BaseDocument)doc).BaseType.Value == 74)
			{
				DateTime? operationDate = ((BaseDocument)doc).OperationDate.Value;
				using (IEnumerator<InventoryPositionLight> enumerator = positions.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						InventoryPositionLight position = enumerator.Current;
						InventoryPosition srcPosition = ((PrilaDex.Common.Metadata.API.Services.LightDataRow)position).GetXSourceRow<InventoryPosition>();
						IList<Delivery> deliveries = srcPosition.Deliveries.GetItems<Delivery>();
						// A later-dated delivery that belongs to another inventory document is an
						// error, while one belonging only to this document is a warning. If the
						// operation date is null, the lifted comparison is false, so neither
						// message is added.
						if (deliveries.Any((Delivery d) => operationDate < (DateTime?)d.Date.Value && d.InventoryDocumentId.Value != ((BaseDocument)doc).Id.Value))
						{
							((MetadataDTOWrapper)srcPosition).AddError(InventoryDocumentMessages.IncorrectDeliveryDateMessage(((BasePositionLight)position).UserOrdinalNumber));
						}
						else if (deliveries.Any((Delivery d) => operationDate < (DateTime?)d.Date.Value))
						{
							((MetadataDTOWrapper)srcPosition).AddWarning(InventoryDocumentMessages.IncorrectDeliveryDateMessage(((BasePositionLight)position).UserOrdinalNumber));
						}
					}
				}
			}
		}

		protected override bool ExistsDocumentWithLaterIssueDate(BaseDocument doc)
		{
			// A missing issue date is passed as default(DateTime); the numeration shortcut limits
			// the lookup to documents of the same numbering series.
			return _inventoryDocumentsRepository.IsDocumentWithEarlierIssueDate(doc.IssueDate.Value.GetValueOrDefault(), doc.DocumentNumerationShortcut.Value);
		}

		private void ValidateUnlistedPositions(IEnumerable<InventoryPositionLight> positions)
		{
			// ProductId 0 marks a position with no catalogue product. The query is deferred, so
			// Any and ForEach each re-run the filter.
			IEnumerable<InventoryPositionLight> unlistedPositions = positions.Where((InventoryPositionLight p) => p.ProductId == 0);
			if (unlistedPositions.Any())
			{
				unlistedPositions.ForEach(delegate(InventoryPositionLight p)
				{
					((InventoryPosition)((PrilaDex.Common.Metadata.API.Services.LightDataRow)p).GetXSourceRow<InventoryPosition>()).ProductId.AddError(InventoryDocumentMessages.DenyUnlistedPos(_lpService.GetLp(p, positions)));
				});
			}
		}

		private void MarginServiceValidation(InventoryDocument doc, IEnumerable<InventoryPositionLight> positions)
		{
			// If the first margin-service position is a set element, it is paired with the first
			// non-margin set element. Otherwise it is paired with the first non-margin position
			// that is not itself a set.
			InventoryPositionLight firstMarginSevice = positions.FirstOrDefault((InventoryPositionLight p) => p.IsMarginService);
			InventoryPositionLight firstComponent = ((firstMarginSevice != null && ((BasePositionLight)firstMarginSevice).IsElementOfSet) ? positions.FirstOrDefault((InventoryPositionLight p) => !p.IsMarginService && ((BasePositionLight)p).IsElementOfSet) : positions.FirstOrDefault((InventoryPositionLight p) => !p.IsMarginService && !((BasePositionLight)p).IsSet));
			// Nothing is reported unless both a margin service and a component exist.
			if (firstMarginSevice == null || firstComponent == null)
			{
				return;
			}
			string marginServiceLp = _lpService.GetLp(firstMarginSevice, positions);
			string firstComponentLp = _lpService.GetLp(firstComponent, positions);
			// The message names whichever of the two comes later. For example, service Lp "5" and
			// component Lp "3" give "5".
			string laterPositionLp = ((Convert.ToInt32(marginServiceLp) > Convert.ToInt32(firstComponentLp)) ? marginServiceLp : firstComponentLp);
			// The work parameter decides whether mixing blocks the document with an error or only
			// adds a warning.
			if (_workParametersRepository.ShouldBlockDocumentIssueWithMarginServicePositions())
			{
				((MetadataDTOWrapper)doc).AddError(InventoryDocumentMessages.GetMarginServiceMessage(laterPositionLp));
			}
			else
			{
				((MetadataDTOWrapper)doc).AddWarning(InventoryDocumentMessages.GetMarginServiceMessage(laterPositionLp));
			}
		}

		private void ValidatePositions(InventoryDocument doc, IEnumerable<InventoryPositionLight> positions)
		{
			// States are fetched for all product ids at once, within the document's inventory.
			IList<InventoryState> inventoryStates = _inventoryStateRepository.GetInventoryStates(positions.Select((InventoryPositionLight x) => x.ProductId).ToList(), doc.InventoryId.Value);
			bool isRelease = doc.IsRelease.Value;
			// This dictionary carries running totals per product across loop iterations and is
			// filled by NotEnoughProductInInventory.
			Dictionary<int, ProductQuantities> checkedProducts = new Dictionary<int, ProductQuantities>();
			using (IEnumerator<InventoryPositionLight> enumerator = positions.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					InventoryPositionLight position = enumerator.Current;
					// Releases check stock for every position except set headers; receipts instead
					// check the position value through the business service.
					if (isRelease)
					{
						if (!position.IsSet && NotEnoughProductInInventory(position, inventoryStates.FirstOrDefault((InventoryState x) => ((BasePositionLight)position).ProductId == x.ProductId), checkedProducts, ((BaseDocument)doc).IsIssued.Value))
						{
							((InventoryPosition)position).Quantity.AddError(InventoryDocumentMessages.ProductFromPositionNotInInventory(((BasePositionLight)position).Description, _lpService.GetLp(position, positions)));
						}
					}
					else if (!_inventoryPositionsBusinessService.IsPositionValueValid(doc, position))
					{
						((InventoryPosition)position).Value.AddError(InventoryDocumentMessages.PositionValueGreaterThanCost(((BasePositionLight)position).UserOrdinalNumber, position.PurchaseCost.Value));
					}
					// Services are rejected on both releases and receipts.
					if (((BasePositionLight)position).IsService)
					{
						((InventoryPosition)position).Description.AddError(InventoryDocumentMessages.ProductIsNotArticleOnPosition(_lpService.GetLp(position, positions)));
					}
				}
			}
		}

		/// <summary>
		/// Returns true when the inventory cannot cover this position together with earlier
		/// positions for the same product. It also records this position's quantities in
		/// checkedProducts.
		/// </summary>
		private bool NotEnoughProductInInventory(InventoryPositionLight position, InventoryState inventoryState, Dictionary<int, ProductQuantities> checkedProducts, bool isIssued)
		{
			// A zero or negative quantity never fails, and it is not added to the running totals.
			if (((BasePositionLight)position).EvidenceQuantity <= decimal.Zero)
			{
				return false;
			}
			if (inventoryState == null)
			{
				// No state row for the product means nothing is in stock.
				return true;
			}
			decimal evidenceQuantity = ((BasePositionLight)position).EvidenceQuantity;
			decimal reservationQuantity = ((BasePositionLight)position).ReservationQuantity;
			if (isIssued)
			{
				InventoryPosition srcPosition = ((PrilaDex.Common.Metadata.API.Services.LightDataRow)position).GetXSourceRow<InventoryPosition>();
				// On an issued document, quantity already covered by release deliveries is
				// subtracted, and a null delivery list counts as zero.
				evidenceQuantity -= srcPosition.ReleasesDelivery.GetItems<ReleaseDeliveryLight>(ReleaseDeliveryLight.Props)?.Sum((ReleaseDeliveryLight x) => x.Quantity) ?? decimal.Zero;
			}
			// Quantities accumulate per product. For example, positions of 4 and 3 for one product
			// make the second position compare 7 against stock.
			if (checkedProducts.ContainsKey(((BasePositionLight)position).ProductId))
			{
				ProductQuantities oldValues = checkedProducts[((BasePositionLight)position).ProductId];
				oldValues.TotalQuantity = (evidenceQuantity += oldValues.TotalQuantity);
				oldValues.ReservationQuantity = (reservationQuantity += oldValues.ReservationQuantity);
				// ProductQuantities is a struct, so the modified copy must be stored back.
				checkedProducts[((BasePositionLight)position).ProductId] = oldValues;
			}
			else
			{
				checkedProducts.Add(((BasePositionLight)position).ProductId, new ProductQuantities
				{
					ReservationQuantity = reservationQuantity,
					TotalQuantity = evidenceQuantity
				});
			}
			// First the total is compared with the amount in store.
			if ((decimal)inventoryState.AmountInStore < evidenceQuantity)
			{
				return true;
			}
			// Then reserved quantity is added to the amount available for sale. For example, 5 for
			// sale plus 2 reserved against a total of 8 gives 7 < 8, so the check fails.
			if (reservationQuantity + (decimal)inventoryState.AmountToSale < evidenceQuantity)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Running totals of evidence and reservation quantities for one product; it is a value
		/// type, so updates need write-back.
		/// </summary>
		private struct ProductQuantities
		{
			public decimal TotalQuantity;
			public decimal ReservationQuantity;
		}
	}
}
