/*
 * Checks four toolbar and list operations on the positions of a foreign order document before they
 * run. The host calls GetOperation or GetOperations to learn which operations exist for a data
 * path. It calls CanExecuteOperation to decide whether one is available. It then calls
 * ExecuteOperation, which builds the document through the allocator and hands it to one of four
 * check methods. Each check asks the foreign order position service whether a fully
 * quantity-settled set or an advance invoice blocks the change. The check returns either a plain
 * result or an error with a Polish message.
 */
using PrilaDex.Common.Application;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.ExtendedArticles;
using System.Collections.Generic;
using Unity;using Unity.Resolution;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
	public class ForeignOrderPositionsDataOperationService : IDataOperationsService
	{
		#region Constructors
		/// <summary>
		/// Set once by the injection constructor and never reassigned; the null! initialisers only
		/// satisfy nullable analysis.
		/// </summary>
		private readonly ApplicationLayer.Interfaces.IDocumentAllocator documentAllocator = null!;
		private readonly IForeignOrderPositionService foreignOrderPositionService = null!;
		private readonly Handel.Interfaces.Services.Documents.ICopyPositionsFromClipboardService _copyPositionsFromClipboardService = null!;
		private readonly Handel.Interfaces.Repositories.WorkParameters.IWorkParametersRepository _parametersRepository = null!;

		/// <summary>
		/// Unity uses this constructor when resolving the service.
		/// </summary>
		[InjectionConstructor]
		public ForeignOrderPositionsDataOperationService(ApplicationLayer.Interfaces.IDocumentAllocator documentAllocator
            , IForeignOrderPositionService foreignOrderPositionService
            , Handel.Interfaces.Services.Documents.ICopyPositionsFromClipboardService copyPositionsFromClipboardService
            , Handel.Interfaces.Repositories.WorkParameters.IWorkParametersRepository parametersRepository)
		{
			this.documentAllocator = documentAllocator;
			this.foreignOrderPositionService = foreignOrderPositionService;
            this._copyPositionsFromClipboardService = copyPositionsFromClipboardService;
            this._parametersRepository = parametersRepository;
		}

		#endregion

		#region Checking methodes
		/// <summary>
		/// Availability depends only on the operation name and the edit flag; the document is not
		/// loaded here.
		/// </summary>
		public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
		{
			// The flag is false when OperationParams is null or holds null under "IsEdited".
			var isEdited = (bool?)operationArgs.OperationParams?["IsEdited"] ?? false;

			switch (operationArgs.OperationName)
			{

				case "RemoveItemsFromList":
				case "AddSetPositionToolbarButton":
                case "ChangeDiscount":
                case "AddItemsFromClipboard":
                    // All four known operations share one result built from the edit flag.
                    return new OperationResult(operationArgs, isEdited);
                default:
					return ExecuteOperationNotImplemented(operationArgs);
			}
		}
		#endregion

		#region Execute Operations

		/// <summary>
		/// The document is allocated before the switch, so an unknown operation name still pays for
		/// creating it.
		/// </summary>
		public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
		{
			// The OperationContext is disposed when the selected branch returns.
			using (new OperationContext())
			{
				var doc = CreateDocument(operationArgs);

				switch (operationArgs.OperationName)
				{

                    case "RemoveItemsFromList":
						return ExecuteRemoveItemsFromList(operationArgs, doc);

					case "AddSetPositionToolbarButton":
						return ExecuteAddSetPositionToolbarButton(operationArgs, doc);

                    case "ChangeDiscount":
                        return ExecuteChangeDiscount(operationArgs, doc);

                    case "AddItemsFromClipboard":
						return ExecuteAddItemsFromClipboard(operationArgs, doc);

                    default:
                        return ExecuteOperationNotImplemented(operationArgs);
				}
			}
		}

		/// <summary>
		/// Only validates the removal and changes nothing in the document. A plain result lets the
		/// removal go ahead.
		/// </summary>
		private OperationResult ExecuteRemoveItemsFromList(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc)
		{
			var result = new OperationResult(operationArgs);
			// The advance-invoice check runs first, so when both conditions fail the caller sees
			// only the advance-invoice message.
			if (foreignOrderPositionService.SelectedHaveValueInAdvanceInvoice(operationArgs, doc))
			{
			    return Result.Error(operationArgs, "Nie można usuwać pozycji użytych na zaliczce. Proszę najpierw skorygować zaliczkę.");
			}
			if (!foreignOrderPositionService.CanRemoveStockElementOfSet(operationArgs, doc))
			{
				return Result.Error(operationArgs, "Brak możliwości usuwania elementów kompletu całkowicie rozliczonego ilościowo.");
			}

			return result;
		}

		/// <summary>
		/// Blocks adding elements to a set whose quantities are fully settled.
		/// </summary>
		private OperationResult ExecuteAddSetPositionToolbarButton(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc)
		{
			var result = new OperationResult(operationArgs);
			if (!foreignOrderPositionService.CanAddElementOfSetToStockSet(operationArgs, doc))
			{
				return Result.Error(operationArgs, "Brak możliwości dodawania elementów do kompletu całkowicie rozliczonego ilościowo.");
			}

			return result;
		}

		/// <summary>
		/// Blocks changing the discount on a set whose quantities are fully settled.
		/// </summary>
		private OperationResult ExecuteChangeDiscount(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc)
		{
			var result = new OperationResult(operationArgs);
			if (!foreignOrderPositionService.CanAddDiscountToStockSet(operationArgs, doc))
			{
				return Result.Error(operationArgs, "Brak możliwości zmiany rabatu dla kompletu całkowicie rozliczonego ilościowo.");
			}

			return result;
		}

		/// <summary>
		/// Reads the clipboard contents and the article-reselection work parameter on every call,
		/// then passes both to the position service for the decision.
		/// </summary>
		private OperationResult ExecuteAddItemsFromClipboard(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc)
		{
			var result = new OperationResult(operationArgs);
			var copiedItems = _copyPositionsFromClipboardService.GetAll();
			var reselected = _parametersRepository.GetArticleReselected();
			if (!foreignOrderPositionService.CanAddItemsFromClipboard(operationArgs, doc, reselected, copiedItems))
			{
				return Result.Error(operationArgs, "Brak możliwości zmiany ilości oraz dodania pozycji do kompletu całkowicie rozliczonego ilościowo.");
			}

			return result;
		}		

		/// <summary>
		/// Builds a new ForeignOrderDocument from the arguments on each call; nothing is cached
		/// between operations.
		/// </summary>
		private ForeignOrderDocument CreateDocument(ExecuteOperationArgs operationArgs)
		{
			return this.documentAllocator.Create<ForeignOrderDocument>(operationArgs);
		}
		#endregion

		#region Utils

		/// <summary>
		/// Data path of the positions collection in a foreign order, joined from the root path and
		/// the positions segment.
		/// </summary>
		public static IList<string> DataXPaths => new[]
        {
            XPathExtensions.JoinWithRoot(new[] { ForeignOrderDocument.RootXPath, ForeignOrderDocument.DocumentPositionsXPathSegment }),
		};

		/// <summary>
		/// The list does not depend on the path; each of the four operations is bound to whatever
		/// dataXPath is passed in.
		/// </summary>
		public IList<DataOperation> GetOperations(string dataXPath)
		{
			var list = new List<DataOperation>();

			var x = new List<DataOperation>()
			{
                new DataOperation(dataXPath, "RemoveItemsFromList", CRUDOperations.BuildIn)
				{
					// Every operation gets the highest possible priority, int.MaxValue.
					ExecutionPriority = int.MaxValue
				},
                new DataOperation(dataXPath, "AddSetPositionToolbarButton", CRUDOperations.BuildIn)
				{
					ExecutionPriority = int.MaxValue
				},
                new DataOperation(dataXPath, "ChangeDiscount", CRUDOperations.BuildIn)
				{
					ExecutionPriority = int.MaxValue
				},
                new DataOperation(dataXPath, "AddItemsFromClipboard", CRUDOperations.BuildIn)
                {
                    ExecutionPriority = int.MaxValue
                },
            };

			list.AddRange(x);
			return list;
		}

		public DataOperation? GetOperation(string dataXPath, string operationName)
		{
			// CRUD operation names are never served here and always yield null.
			if (operationName.IsCRUD())
			{
				return null;
			}

			return GetOperations(dataXPath).GetOperationByName(operationName);
		}

		/// <summary>
		/// Returns an information-level result naming the operation and data path, not an error.
		/// </summary>
		public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
		{
			return new OperationResult(
				operationArgs,
				$"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana",
				MessageSeverity.Information);
		}

		#endregion
	}
}
