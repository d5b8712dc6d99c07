/*
 * Offers printing for the root XPaths of sale, foreign order, inventory, purchase and offer
 * documents. GetOperations lists two print operations for those XPaths, and CanExecuteOperation
 * gates both through CanPrintDocument. ExecuteOperation carries out the classic submenu print: it
 * rebuilds the document, resolves its table id from its XPath, and asks _hmfNavigator to print it
 * by id and table. Every other operation name gets a warning result saying the operation is not
 * implemented.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services;
using DocumentConstants = PrilaDex.Handel.Interfaces.Metadata.DTO.DocumentConstants;
using static PrilaDex.Handel.Interfaces.Metadata.DTO.DocumentConstants;
using static PrilaDex.Handel.Interfaces.Metadata.Constants.DTONames;
using static PrilaDex.Handel.Metadata.ApplicationLayer.Constants.ServiceProviderNames;
using PrilaDex.Common.Metadata.API.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.HmfInterop;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
	public class PrintDocumentDataOperationService : IDataOperationsService
	{
		protected readonly IMetadataDTOFactory _metadataDTOFactory;
		protected readonly IWorkParametersRepository _workParametersRepository;
		protected readonly IDocumentAllocator _documentAllocator;
		protected readonly IHmfNavigator _hmfNavigator;

		public PrintDocumentDataOperationService(
			IMetadataDTOFactory metadataDTOFactory,
			IWorkParametersRepository workParametersRepository,
			IDocumentAllocator documentAllocator,
			IHmfNavigator hmfNavigator)
		{
			_metadataDTOFactory = metadataDTOFactory;
			_workParametersRepository = workParametersRepository;
			_documentAllocator = documentAllocator;
			_hmfNavigator = hmfNavigator;
		}

		#region Data XPaths

		/// <summary>
		/// A new list is built on each get. GetOperations checks membership with Contains, so only
		/// these five root XPaths produce print operations.
		/// </summary>
		public static IList<string> DataXPaths
		{
			get
			{
				var dataXPaths = new List<string>();

				dataXPaths.Add(DocumentConstants.SaleDocument.XPath.JoinWithRoot());
				dataXPaths.Add(DocumentConstants.ForeignOrderDocument.XPath.JoinWithRoot());
				dataXPaths.Add(DocumentConstants.InventoryDocument.XPath.JoinWithRoot());
				dataXPaths.Add(DocumentConstants.PurchaseDocument.XPath.JoinWithRoot());
				dataXPaths.Add(DocumentConstants.OfferDocument.XPath.JoinWithRoot());
				return dataXPaths;
			}
		}
		#endregion

		#region IMetadataServiceProvider Members

		public virtual OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
		{
			switch (operationArgs.OperationName)
			{
				case PrintDocumentOperationName:
				case PrintDocumentSubMenuClassicOperationName:
					return new OperationResult(operationArgs, CanPrintDocument(operationArgs));

				default:
					return ExecuteOperationNotImplemented(operationArgs);
			}
		}

		/// <summary>
		/// Only the classic submenu print is carried out here. Every other name gets the warning
		/// result from ExecuteOperationNotImplemented.
		/// </summary>
		public virtual OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
		{
			switch (operationArgs.OperationName)
			{
				case PrintDocumentSubMenuClassicOperationName:
					return ExecutePrintDocumentSubMenuClassic(operationArgs);

				default:
					return ExecuteOperationNotImplemented(operationArgs);
			}
		}

		public virtual DataOperation GetOperation(string dataXPath, string operationName)
		{
			return GetOperations(dataXPath).GetOperationByName(operationName);
		}

		public virtual IList<DataOperation> GetOperations(string dataXPath)
		{
			var operations = new List<DataOperation>();

			// Both print operations share this same params array.
			var operationParams = new[] { "BuildIn", "WithUI" };

			if (DataXPaths.Contains(dataXPath))
			{
				operations.Add(new DataOperation(dataXPath, PrintDocumentOperationName, operationParams));
				// Only the classic submenu operation sets UpdateRecordBeforeExecution.
				operations.Add(new DataOperation(dataXPath, PrintDocumentSubMenuClassicOperationName, operationParams)
				{
					UpdateRecordBeforeExecution = true
				});
			}

			return operations;
		}

		/// <summary>
		/// Builds a warning-severity result whose message names both the operation and the data
		/// XPath.
		/// </summary>
		public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
		{
			return new OperationResult(
				operationArgs,
				"Operacja '" + operationArgs.OperationName + "' dla danych '" + operationArgs.DataXPath + "' nie jest zaimplementowana",
				MessageSeverity.Warning,
				null);
		}

		#endregion

		#region Execute operations

		/// <summary>
		/// The expression reduces to: not in edit mode, or in edit mode on an unissued document
		/// with automatic buffer saving on. For example, an issued document open for editing gives
		/// false, and an unissued one with AutoSaveDocumentToBuffer true gives true.
		/// </summary>
		protected virtual bool CanPrintDocument(ExecuteOperationArgs executeOperationArgs)
		{
			bool isInEditMode = IsInEditMode(executeOperationArgs);
			var document = _metadataDTOFactory.Create<BaseDocument>(executeOperationArgs);
			bool isDocumentIssued = document.IsIssued.Value;
			bool automaticSaving = _workParametersRepository.AutoSaveDocumentToBuffer();

			return !isInEditMode ||
						 (isInEditMode && !isDocumentIssued && automaticSaving) ||
						 (isDocumentIssued && !isInEditMode);
		}

		private OperationResult ExecutePrintDocumentSubMenuClassic(ExecuteOperationArgs executeOperationArgs)
		{
			var document = _metadataDTOFactory.Create<BaseDocument>(executeOperationArgs);
			// The table id is looked up from the document's XPath, so the same handler serves each
			// of the five document types.
			ushort tableId = _documentAllocator.GetTableIdByDataXPath(document.XPath);

			// The document id is cast to int before it is passed to the navigator together with
			// the table id.
			_hmfNavigator.PrintDocumentSubMenuClassic((int)document.Id.Value, tableId);

			return _metadataDTOFactory.GetResult(document, executeOperationArgs);
		}

		/// <summary>
		/// An absent IsEdited parameter counts as not in edit mode, which by itself makes
		/// CanPrintDocument return true.
		/// </summary>
		protected virtual bool IsInEditMode(ExecuteOperationArgs executeOperationArgs)
		{
			if (!executeOperationArgs.TryGetParam<bool>(Constants.OperationParams.IsEdited, out var paramValue))
			{
				return false;
			}
			return paramValue;
		}

		#endregion
	}
}
