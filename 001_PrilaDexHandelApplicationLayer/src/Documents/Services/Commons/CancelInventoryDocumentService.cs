/*
 * Cancels inventory documents by adding an inventory-specific check to the shared cancel flow of
 * CancelDocumentService. CancelDoc loads the document from the args, looking in the session as
 * well. It then runs the inherited permission check, with one form id and a message naming the
 * current login, followed by the inherited correction check. Finally it refuses documents that
 * have an internal invoice.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
	public class CancelInventoryDocumentService : CancelDocumentService
	{
		private readonly IMetadataDTOFactory metadataDTOFactory;
		protected readonly ILoginService loginService;

		public CancelInventoryDocumentService(
			IMetadataDTOFactory metadataDTOFactory,
			IOperationsPermissionsService operationsPermissionsService,
			ILoginService loginService,
			IDocumentTypeService documentTypeService
		)
			: base(operationsPermissionsService, documentTypeService)
		{
			this.metadataDTOFactory = metadataDTOFactory;
			this.loginService = loginService;
		}

		/// <summary>
		/// A document can be canceled only outside edit mode, when it is issued and not yet
		/// canceled. The export, base type and import flags of the overload below are ignored.
		/// </summary>
		public override bool CanCancel(BaseDocument doc, bool isInEditMode)
		{
			return !isInEditMode && doc.IsIssued.Value && !doc.Canceled.Value;
		}

		public override bool CanCancel(bool isInEditMode, bool isIssued, bool isCanceled, bool fkExported,
			short baseType, bool hmImported)
		{
			return !isInEditMode && isIssued && !isCanceled;
		}

		public override OperationResult CancelDoc(ExecuteOperationArgs args)
		{
			var inventoryDocument = metadataDTOFactory.Create<InventoryDocument>(args, true);

			var possibleFormIds =
				new List<string> {"HMF2314"};
			var deniedPermissionErrorMessage =
				InventoryDocumentMessages.NoCancelInventoryDocumentPermission(loginService.CurrentUser.Login);
			// Then runs the correction check only if the permission check succeeded, so the first
			// error found is the one returned.
			var documentInRightState = CheckCancelDocPermissions(args, inventoryDocument, possibleFormIds, deniedPermissionErrorMessage)
				.Then(doc => CheckCorrectionDoc(args, doc));

			if (documentInRightState.IsError)
			{
				return documentInRightState;
			}

			return HasInternalInvoice(args, inventoryDocument);
		}

		private OperationResult<InventoryDocument> HasInternalInvoice(
			ExecuteOperationArgs args,
			InventoryDocument doc
		)
		{
			// A document with an internal invoice is always refused here, and the error names the
			// document and its number.
			if (doc.HasInternalInvoice.Value)
			{
				return Result.Error<InventoryDocument>(
					args,
					InventoryDocumentMessages.CannotCancelDocumentWithInternalInvoice(
						doc.Name.Value,
						doc.DocumentNumber.Value));
			}

			return Result.Ok(args, doc);
		}
	}
}
