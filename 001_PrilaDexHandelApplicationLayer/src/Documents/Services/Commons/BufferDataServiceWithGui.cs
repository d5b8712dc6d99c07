/*
 * Fills an empty document that has a contractor with data picked through
 * navigator.OpenRelatedDocuments. The public entry maps the four supported document classes to a
 * type id for one private worker, and other classes get a false result. The worker branches on the
 * navigator's integer return. A negative value re-reads the current document between an unlock and
 * a lock. A positive value locks and loads the returned document in place of the current one, then
 * deletes the current one through its class's factory. Zero changes nothing. Sub-results are
 * attached to the returned result.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
	public class BufferDataServiceWithGui : IBufferDataServiceWithGui
	{
		/// <summary>
		/// These are the numeric type ids passed to the navigator for each supported document
		/// class. DeleteCurrentDoc repeats the same class mapping with factories.
		/// </summary>
		private const int SaleDocumentTypeId = 16;
		private const int ForeignOrderDocumentTypeId = 45;
		private const int InventoryDocumentTypeId = 33;
		private const int PurchaseDocumentTypeId = 34;

		private readonly IPopupUIService popupUIService;
		private readonly IHmfNavigator navigator;
		private readonly IHmfSaleDocFactory saleDocFactory;
		private readonly IHmfOrderFactory orderDocFactory;
		private readonly IHmfInventoryDocumentFactory inventoryDocumentFactory;
		private readonly IHmfPurchaseDocumentFactory purchaseDocumentFactory;

		public BufferDataServiceWithGui(
			IHmfNavigator navigator,
			IHmfSaleDocFactory saleDocFactory,
			IHmfOrderFactory orderDocFactory,
			IHmfInventoryDocumentFactory inventoryDocumentFactory,
			IHmfPurchaseDocumentFactory purchaseDocumentFactory,
			IPopupUIService popupUIService
		)
		{
			this.navigator = navigator;
			this.saleDocFactory = saleDocFactory;
			this.orderDocFactory = orderDocFactory;
			this.inventoryDocumentFactory = inventoryDocumentFactory;
			this.purchaseDocumentFactory = purchaseDocumentFactory;
			this.popupUIService = popupUIService;
		}

		public OperationResult<bool> IncludeBufferData(BaseDocument doc, ExecuteOperationArgs args)
		{
			switch (doc)
			{
				case SaleDocument saleDocument:
					return IncludeBufferData(saleDocument, SaleDocumentTypeId, args);
				case ForeignOrderDocument foreignOrderDocument:
					return IncludeBufferData(foreignOrderDocument, ForeignOrderDocumentTypeId, args);
				case InventoryDocument inventoryDocument:
					return IncludeBufferData(inventoryDocument, InventoryDocumentTypeId, args);
				case PurchaseDocument purchaseDocument:
					return IncludeBufferData(purchaseDocument, PurchaseDocumentTypeId, args);
				default:
					return Result.Ok(args, false);
			}
		}

		public bool CanIncludeBufferData(BaseDocument doc)
		{
			// This is true only when ContractorId is set and non-zero and the document has either
			// no positions or only positions with ProductId 0 and no description. For example, a
			// null ContractorId fails at once.
			return doc.ContractorId.Value.GetValueOrDefault(0) != 0 && (doc.DocumentPositions.Count == 0 || AreAllPositionsEmpty((doc.DocumentPositions.GetItems<BasePositionLight>(BasePositionLightPropertyHelper
				.ValidationProperties))));
		}

		private OperationResult<bool> IncludeBufferData(BaseDocument doc, int documentTypeId, ExecuteOperationArgs args)
		{
			if (CanIncludeBufferData(doc))
			{
				var isInventoryRelatedDocument =
					documentTypeId == InventoryDocumentTypeId &&
					((InventoryDocument) doc).IsRelease.Value == false;
				// ContractorId.Value.Value cannot be null here because CanIncludeBufferData has
				// already rejected a null or zero contractor.
				var result = navigator.OpenRelatedDocuments(doc.ContractorId.Value.Value, documentTypeId, doc.DepartmentId.Value, isInventoryRelatedDocument, doc.Id.Value);
				switch (result)
				{
					case int x when x < 0:
					{
						// The current document is unlocked before the form is created and locked
						// again after it is re-read, using fresh Lock args built from the
						// document's XPath.
						var unlockResult = doc.ExecuteOperation("Unlock", args.Clone());
						navigator.CreateFormRelated(doc.Id.Value, documentTypeId);
						var readResult = doc.Read(doc.Id.Value);
						if (readResult.IsError)
						{
							return Result.Ok(args, false, unlockResult, readResult);
						}

						var lockArgs = doc.CreateExecuteOperationArgs(doc.XPath, "Lock",
							args, args.OperationParams);
						var lockResult = doc.ExecuteOperation("Lock", lockArgs);
						var resultOk = Result.Ok(args, true, unlockResult, readResult,
							lockResult);
						resultOk.RemoveRedundantValues("#ReleasedResources", "#LockedResources");
						return resultOk;
					}
					case int x when x > 0:
					{
						var lockArgs = args.Clone();
						// The returned id is put into cloned args so that the lock targets that
						// document and not the current one.
						lockArgs.OperationParams["Id"] = result;
						var lockResult = doc.ExecuteOperation("Lock", lockArgs);
						// A lock result of false stops before any id change, so the current
						// document keeps its id and is not deleted.
						if (lockResult.ResultData is bool locked && locked == false)
						{
							popupUIService.ShowMessage("Wybrany dokument jest edytowany, użycie go nie jest możliwe.", PossibleResults.OK, MessageType.Error);
							return Result.Ok(args, false, lockResult);
						}

						// The old id is kept so that document can be deleted after doc is switched
						// to the returned id and read.
						var currentDocId = doc.Id.Value;
						doc.Id.Value = result;
						var readResult = doc.Read(doc.Id.Value);
						if (readResult.IsError)
						{
							return Result.Ok(args, false, lockResult, readResult);
						}
						// Unlock runs with a clone of the original args, not with lockArgs.
						var removeResult = doc.ExecuteOperation("Unlock", args.Clone());
						DeleteCurrentDoc(doc, currentDocId);
						return Result.Ok(args, true, lockResult, readResult, removeResult);
					}
				}
			}

			return Result.Ok(args, false);
		}

		private bool AreAllPositionsEmpty(IList<BasePositionLight> salePositions)
		{
			return salePositions.All(x => x.ProductId == 0 && string.IsNullOrEmpty(x.Description));
		}
		/// <summary>
		/// Document classes other than the four handled ones are skipped without deleting anything.
		/// </summary>
		private void DeleteCurrentDoc(BaseDocument doc, int id)
		{
			switch (doc)
			{
				case SaleDocument saleDocument:
					saleDocFactory.Delete(id);
					break;
				case ForeignOrderDocument foreignOrderDocument:
					orderDocFactory.Delete(id);
					break;
				case InventoryDocument inventoryDocument:
					inventoryDocumentFactory.Delete(id);
					break;
				case PurchaseDocument purchaseDocument:
					purchaseDocumentFactory.Delete(id);
					break;
				default:
					break;
			}
		}
	}
}
