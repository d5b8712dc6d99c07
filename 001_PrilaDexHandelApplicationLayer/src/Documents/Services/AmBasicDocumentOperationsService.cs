/*
 * Decides whether named document operations (New, Edit, Undo, Update, LeaveInBuffer,
 * OnBeforeInsert, ValueChanged) may run, and runs them, for sale, foreign order, inventory,
 * purchase and offer documents. GetOperations tells the caller which operations each data path
 * offers and at which ExecutionPriority, with 10000 for the phase before a change and -10000 for
 * the phase after it. CanExecuteOperation and ExecuteOperation each build a BaseDocument from the
 * arguments through documentAllocator and switch on the operation name. Each handler calls a
 * report procedure on amBasicDocumentService only when the IsEdited flag, the priority and the
 * document's issued state all match, and returns Ok otherwise.
 */
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
	/// <summary>
	/// Klasa odpowiedzialna za operacje wykonywane na dokumentach.
	/// Korzystać z niej przez interfejs <see cref="IDataOperationsService"/>
	/// </summary>
	public class AmBasicDocumentOperationsService : IDataOperationsService
	{
		protected readonly IDataMetadataService dataMetadataService;
		private readonly IDocumentAllocator documentAllocator;
		private readonly IAmBasicDocumentService amBasicDocumentService;

		public AmBasicDocumentOperationsService(
			IDataMetadataService dataMetadataService
			, ILoginService loginService
			, IDocumentAllocator documentAllocator
			, IAmBasicDocumentService amBasicDocumentService
			)
		{
			this.dataMetadataService = dataMetadataService;
			this.documentAllocator = documentAllocator;
			this.amBasicDocumentService = amBasicDocumentService;

			// Only the subscription keeps a link to loginService, so each later logon reloads the
			// report-procedure parameters held by amBasicDocumentService.
			loginService.UserLoggedOn += LoginService_UserLoggedOn;
		}

		private void LoginService_UserLoggedOn(object sender, EventArgs e)
		{
			amBasicDocumentService.ReloadDictRunReportParams();
		}

		/// <summary>
		/// A null OperationParams gives false, and only a stored true turns edit mode on.
		/// </summary>
		private bool GetEditMode(ExecuteOperationArgs operationArgs) =>
			(bool?)operationArgs.OperationParams?["IsEdited"] == true;

		/// <summary>
		/// A null OperationParams or a null value gives 0, which matches neither 10000 nor -10000,
		/// so every handler that checks the priority then returns Ok.
		/// </summary>
		private int GetExecutionPriority(ExecuteOperationArgs operationArgs) =>
			(int?)operationArgs.OperationParams?["ExecutionPriority"] ?? 0;

		private bool IsNextOperation(ExecuteOperationArgs operationArgs)
		{
			// Gives false when the parameter is absent as well as when it is false.
			return operationArgs.TryGetParam("IsNextOperation", out bool result) && result;
		}

		/// <summary>
		/// Metoda sprawdzająca czy można wykonać operację.
		/// </summary>
		public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
		{
			bool isEdited = (bool?)operationArgs.OperationParams?["IsEdited"] == true;
			// The document is built for every operation name, even those that end in the
			// not-implemented result.
			var doc = CreateDocument(operationArgs);
			switch (operationArgs.OperationName)
			{
				case "New":
				case "Edit":
				case "Undo":
					// New, Edit and Undo are allowed for every document type except OfferDocument.
					return new OperationResult(operationArgs, DocumentTypeIsSupported(doc));
				case "ValueChanged":
				case "LeaveInBuffer":
				case "OnBeforeInsert":
					// For an issued document these operations get the not-implemented warning, so
					// field changes and issuing are allowed only while the document is still in
					// the buffer.
					if (doc.IsIssued.Value)
						return ExecuteOperationNotImplemented(operationArgs);
					return new OperationResult(operationArgs, true);
				case "Update":
					// Update is the reverse of LeaveInBuffer: it is allowed only for an issued,
					// non-offer document, and a buffer document gets the warning.
					if (doc.IsIssued.Value)
						return new OperationResult(operationArgs, DocumentTypeIsSupported(doc));
					return ExecuteOperationNotImplemented(operationArgs);
				default:
					return ExecuteOperationNotImplemented(operationArgs);
			}
		}

		private bool DocumentTypeIsSupported(BaseDocument doc)
		{
			return !(doc is OfferDocument);
		}

		private BaseDocument CreateDocument(ExecuteOperationArgs args)
		{
			return documentAllocator.Create<BaseDocument>(args);
		}

		/// <summary>
		/// Returns a Warning result, not an exception, so callers see a message naming the
		/// operation and the data path.
		/// </summary>
		public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
		{
			return new OperationResult(
				operationArgs,
				String.Format(
					@"Operacja '{0}' dla danych '{1}' nie jest zaimplementowana",
					operationArgs.OperationName,
					operationArgs.DataXPath
				),
				MessageSeverity.Warning,
				null
			);
		}

		public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
		{
			BaseDocument doc = CreateDocument(operationArgs);
			switch (operationArgs.OperationName)
			{
				case "New":
					return ExecuteNew(operationArgs);
				case "Edit":
					return ExecuteEdit(operationArgs, doc);
				case "Undo":
					return ExecuteUndo(operationArgs, doc);
				case "Update":
				// Update and LeaveInBuffer share one handler, which picks the procedure by the
				// document's issued state.
				case "LeaveInBuffer":
					return ExecuteUpdate(operationArgs, doc);
				case "OnBeforeInsert":
					return ExecuteIssue(operationArgs, doc);
				case "ValueChanged":
					return ExecuteValueChanged(operationArgs, doc);
				default:
					return ExecuteOperationNotImplemented(operationArgs);
			}
		}

		private OperationResult ExecuteNew(ExecuteOperationArgs operationArgs)
		{
			return Result.Ok(operationArgs);
		}

		private OperationResult ExecuteEdit(ExecuteOperationArgs operationArgs, BaseDocument doc)
		{
			bool isEdited = GetEditMode(operationArgs);
			int executionPriority = GetExecutionPriority(operationArgs);

			// Runs only in the phase before editing starts, that is when the document is not yet
			// edited and the priority is 10000, choosing the issued or buffer variant of the
			// procedure.
			if (!isEdited && 10000 == executionPriority)
			{
				if (doc.IsIssued.Value)
					return amBasicDocumentService.RunReportProc("OnBeforeEdit", operationArgs, doc, false);
				else
					return amBasicDocumentService.RunReportProc("OnBeforeBuforEdit", operationArgs, doc, false);
			}

			return Result.Ok(operationArgs);
		}

		private OperationResult ExecuteUndo(ExecuteOperationArgs operationArgs, BaseDocument doc)
		{
			bool isEdited = GetEditMode(operationArgs);
			int executionPriority = GetExecutionPriority(operationArgs);
			bool isNextOperation = IsNextOperation(operationArgs);

			// GetOperations registers Undo twice, at 10000 and at -10000, so one cancel of an
			// edited issued document reaches this handler twice: first OnBeforeCancel, then
			// OnAfterCancel. Chained operations flagged IsNextOperation skip both.
			if (isEdited && !isNextOperation && doc.IsIssued.Value)
			{
				if (10000 == executionPriority)
					return amBasicDocumentService.RunReportProc("OnBeforeCancel", operationArgs, doc, true);
				else if (-10000 == executionPriority)
					return amBasicDocumentService.RunReportProc("OnAfterCancel", operationArgs, doc, false);
			}

			return Result.Ok(operationArgs);
		}

		private OperationResult ExecuteUpdate(ExecuteOperationArgs operationArgs, BaseDocument doc)
		{
			bool isEdited = GetEditMode(operationArgs);
			if (!isEdited)
				return Result.Ok(operationArgs);
			int executionPriority = GetExecutionPriority(operationArgs);
			// Updates are handled only in the phase after the change, at -10000, and only while
			// the document is being edited.
			if (-10000 != executionPriority)
				return Result.Ok(operationArgs);

			if (doc.IsIssued.Value)
				return amBasicDocumentService.RunReportProc("OnAfterUpdate", operationArgs, doc, false);
			else
				return amBasicDocumentService.RunReportProc("OnAfterBuforUpdate", operationArgs, doc, false);
		}

		private OperationResult ExecuteIssue(ExecuteOperationArgs operationArgs, BaseDocument doc)
		{
			// Offers are registered for OnBeforeInsert, yet they return Ok here without running a
			// procedure.
			if (!DocumentTypeIsSupported(doc))
				return Result.Ok(operationArgs);

			bool isEdited = GetEditMode(operationArgs);
			if (!isEdited)
				return Result.Ok(operationArgs);

			int executionPriority = GetExecutionPriority(operationArgs);
			if (10000 != executionPriority)
				return Result.Ok(operationArgs);

			// The procedure runs only before a buffer document is issued, so an already issued
			// document returns Ok.
			if (doc.IsIssued.Value)
				return Result.Ok(operationArgs);

			return amBasicDocumentService.RunReportProc("OnBeforeInsert", operationArgs, doc, true);
		}

		private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs, BaseDocument doc)
		{
			bool isEdited = GetEditMode(operationArgs);
			if (!isEdited)
				return Result.Ok(operationArgs);

			int executionPriority = GetExecutionPriority(operationArgs);
			if (-10000 != executionPriority)
				return Result.Ok(operationArgs);

			ExecuteEventOperationParams eventParams = null;
			if (operationArgs.OperationParams.ContainsKey("EventParams"))
				eventParams = operationArgs.OperationParams["EventParams"]
					as ExecuteEventOperationParams;

			// The checks run in order (contractor, then receiver, then positions), and the first
			// one that runs a procedure returns. A contractor change triggers OnKhChanged only
			// when a contractor is set and the document is not issued.
			if (doc.ContractorId.ElementName == eventParams.FieldName)
			{
				if (doc.ContractorId.Value.HasValue && !doc.IsIssued.Value)
					return amBasicDocumentService.RunReportProc("OnKhChanged", operationArgs, doc, true);
			}

			var tradeDoc = doc as TradeBaseDocument;
			// Receiver checks apply only to TradeBaseDocument instances, and unlike the contractor
			// check they run on issued documents too.
			if (tradeDoc != null && tradeDoc.ReceiverId.ElementName == eventParams.FieldName)
			{
				if (tradeDoc.ReceiverId.Value.HasValue)
					return amBasicDocumentService.RunReportProc("OnOdChanged", operationArgs, doc, true);
			}

			// For a change inside the positions, the row is found by FieldPath, and only a change
			// of its product runs OnTwChanged, which is passed the row's index in a one-element
			// array.
			if (string.Equals(eventParams.FieldName, doc.DocumentPositions.ElementName))
			{
				var ele = doc.DocumentPositions.GetRowByPath<BasePosition>(eventParams.FieldPath);
				if (ele != null && HasProductChanged(eventParams, ele))
				{
					int elementIndex = documentAllocator.GetDocumentPositionIndex(doc.DocumentPositions, eventParams.FieldPath);
					return amBasicDocumentService.RunReportProc("OnTwChanged", operationArgs, doc, new[] { elementIndex });
				}
			}
			return Result.Ok(operationArgs);
		}

		private bool HasProductChanged(ExecuteEventOperationParams eventParams, BasePosition position)
		{
			return position.ProductId.IsField(eventParams.FieldPath, true);
		}

		public DataOperation GetOperation(string dataXPath, string operationName)
		{
			// Looks up the name in the list GetOperations builds, so an unknown path or name is
			// resolved against an empty or shorter list.
			return GetOperations(dataXPath)
				.GetOperationByName(operationName);
		}

		public IList<DataOperation> GetOperations(string dataXPath)
		{
			// The offer root offers only OnBeforeInsert at 10000. CanExecuteOperation rejects New,
			// Edit and Undo for it.
			if (dataXPath == new object[] { "OfferDocument" }.JoinWithRoot())
			{
				return new List<DataOperation>()
				{
					new DataOperation(dataXPath, "OnBeforeInsert")
					{
						ExecutionPriority = 10000
					},
				};
			}
			else
			{
				var result = new List<DataOperation>();
				// Each of the four document roots gets seven operations, and the two Undo entries
				// cover the before and after phases of a cancel.
				if (new[]
				{
					new object[] { "SaleDocument" }.JoinWithRoot(),
					new object[] { "ForeignOrderDocument" }.JoinWithRoot(),
					new object[] { "InventoryDocument" }.JoinWithRoot(),
					new object[] { "PurchaseDocument" }.JoinWithRoot()
				}.Any(a => a == dataXPath))
				{
					result.Add(new DataOperation(dataXPath, "Edit")
					{
						ExecutionPriority = 10000
					});
					result.Add(new DataOperation(dataXPath, "Undo")
					{
						ExecutionPriority = 10000
					});
					result.Add(new DataOperation(dataXPath, "Undo")
					{
						ExecutionPriority = -10000
					});
					result.Add(new DataOperation(dataXPath, "ValueChanged")
					{
						ExecutionPriority = -10000
					});
					result.Add(new DataOperation(dataXPath, "Update")
					{
						ExecutionPriority = -10000
					});
					result.Add(new DataOperation(dataXPath, "LeaveInBuffer")
					{
						ExecutionPriority = -10000
					});
					result.Add(new DataOperation(dataXPath, "OnBeforeInsert")
					{
						ExecutionPriority = 10000
					});
				}
				else if (new[]
				{
					new object[] { "SaleDocument", "DocumentPositions" }.JoinWithRoot(),
					new object[] { "ForeignOrderDocument", "DocumentPositions" }.JoinWithRoot(),
					new object[] { "InventoryDocument", "DocumentPositions" }.JoinWithRoot(),
					new object[] { "PurchaseDocument", "DocumentPositions" }.JoinWithRoot()
				}.Any(a => a == dataXPath))
				{
					// Position paths offer only ValueChanged at -10000, matching the priority
					// check in ExecuteValueChanged. Any path not listed here returns an empty
					// list.
					result.Add(new DataOperation(dataXPath, "ValueChanged")
					{
						ExecutionPriority = -10000
					});
				}
				return result;
			}
		}

		/// <summary>
		/// Lists the nine paths GetOperations recognizes: four document roots, their positions
		/// paths, and the offer root. Each get builds a new array.
		/// </summary>
		public static IList<string> DataXPaths
		{
			get
			{
				return new[]
				{
					new object[] { "SaleDocument" }.JoinWithRoot(),
					new object[] { "SaleDocument", "DocumentPositions" }.JoinWithRoot(),
					new object[] { "ForeignOrderDocument" }.JoinWithRoot(),
					new object[] { "ForeignOrderDocument", "DocumentPositions" }.JoinWithRoot(),
					new object[] { "InventoryDocument" }.JoinWithRoot(),
					new object[] { "InventoryDocument", "DocumentPositions" }.JoinWithRoot(),
					new object[] { "PurchaseDocument" }.JoinWithRoot(),
					new object[] { "PurchaseDocument", "DocumentPositions" }.JoinWithRoot(),
					new object[] { "OfferDocument" }.JoinWithRoot()
				};
			}
		}
	}
}
