/*
 * Changes a document's type in place while it is being edited, either between two given type codes
 * or, for sale documents, to the first permitted active type of a target character. The public
 * entry points check edit mode and resolve the target type. The private ChangeType then runs a
 * fixed sequence: adjust advance-invoice settlement for sale documents, rewrite the type fields on
 * header and positions, assign numbering, and run an XSLT transformation keyed by source and
 * target type. Validation failures and exceptions raised inside that sequence become an error
 * result that breaks the operation chain. Success returns a result flagged
 * UpdateWithoutValidation.
 */
using PrilaDex.Users.Interfaces.Services;
using System.Linq;
using PrilaDex.Common;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
	public class ChangeDocCharacterService : IChangeDocCharacterService
	{
		private readonly IDocumentNumberRepository _documentNumberRepository;
		private readonly IDocumentTypeRepository _documentTypeRepository;
		private readonly ILoginService _loginService;
		private readonly IMetadataDTOFactory _metadataDTOFactory;
		private readonly IDocumentTypePermissionRepository _documentTypePermissionRepository;
		private readonly IDocTypeRepository _docTypeRepository;
		private readonly IDocumentTransformationTemplatesRepository _documentTransformationTemplatesRepository;
		private readonly IXslTransformService _xslTransformService;
		/// <summary>
		/// Settlement changes go through this service as a round trip: convert the document, modify
		/// the settlement object, import it back.
		/// </summary>
		private readonly IAdvanceInvoiceSettlementService _advanceInvoiceSettlementService;
		private readonly IServiceFactory _serviceFactory;

		public ChangeDocCharacterService(
			IDocumentNumberRepository documentNumberRepository,
			IDocumentTypeRepository documentTypeRepository,
			ILoginService loginService,
			IMetadataDTOFactory metadataDTOFactory,
			IDocumentTypePermissionRepository documentTypePermissionRepository,
			IDocTypeRepository docTypeRepository,
			IDocumentTransformationTemplatesRepository documentTransformationTemplatesRepository,
			IXslTransformService xslTransformService,
			IAdvanceInvoiceSettlementService advanceInvoiceSettlementService,
			IServiceFactory serviceFactory)
		{
			_documentNumberRepository = documentNumberRepository;
			_documentTypeRepository = documentTypeRepository;
			_loginService = loginService;
			_metadataDTOFactory = metadataDTOFactory;
			_documentTypePermissionRepository = documentTypePermissionRepository;
			_docTypeRepository = docTypeRepository;
			_documentTransformationTemplatesRepository = documentTransformationTemplatesRepository;
			_xslTransformService = xslTransformService;
			_advanceInvoiceSettlementService = advanceInvoiceSettlementService;
			_serviceFactory = serviceFactory;
		}

		/// <summary>
		/// Switches a sale document from character FS to FSE through the character-based overload,
		/// which picks the concrete target type.
		/// </summary>
		public OperationResult ChangeToPar(SaleDocument doc, ExecuteOperationArgs operationArgs)
		{
			return ChangeType(DocumentTypeEnum.FS, DocumentTypeEnum.FSE, doc, operationArgs);
		}

		/// <summary>
		/// The reverse of ChangeToPar: from character FSE to FS.
		/// </summary>
		public OperationResult ChangeToVat(SaleDocument doc, ExecuteOperationArgs operationArgs)
		{
			return ChangeType(DocumentTypeEnum.FSE, DocumentTypeEnum.FS, doc, operationArgs);
		}

		/// <summary>
		/// Entry point for an explicit pair of type codes. Only the source type's enum value is
		/// carried forward. The target must exist and be active, while an inactive source type is
		/// still accepted.
		/// </summary>
		public OperationResult ChangeType(string sourceShortcut, string targetShortcut, BaseDocument doc, ExecuteOperationArgs operationArgs)
		{
			// Edit mode comes from the IsEdited operation parameter; a null parameter set or a
			// null value counts as false, so the change is refused.
			if (!((bool?)operationArgs.OperationParams?["IsEdited"] ?? false))
			{
				return GetError("Operacja dostępna jest tylko w trybie edycyjnym.", operationArgs);
			}

			DocumentType sourceType = _documentTypeRepository.GetByDocumentCode(sourceShortcut);
			if (sourceType == null)
			{
				return GetError(BaseDocumentMessages.NoDocumentType(sourceShortcut), operationArgs);
			}

			DocumentType targetType = _documentTypeRepository.GetByDocumentCode(targetShortcut);
			if (targetType == null || !targetType.Active)
			{
				return GetError(BaseDocumentMessages.NoDocumentType(targetShortcut), operationArgs);
			}

			return ChangeType(sourceType.Type, targetType, doc, operationArgs);
		}

		/// <summary>
		/// True only for the ten listed types, and then only when currencies and VAT are compatible
		/// and the document is a group correction. The flags come from the document, not the type,
		/// so for one document the answer differs between two types only by list membership.
		/// </summary>
		private bool HasSettlement(DocumentTypeEnum type, SaleDocument doc)
		{
			switch (type)
			{
				case DocumentTypeEnum.Invoice:
				case DocumentTypeEnum.InvoiceCorrected:
				case DocumentTypeEnum.AdvanceInvoice:
				case DocumentTypeEnum.AdvanceInvoiceCorrected:
				case DocumentTypeEnum.Order:
				case DocumentTypeEnum.OrderCorrected:
				case DocumentTypeEnum.FinalInvoice:
				case DocumentTypeEnum.FinalInvoiceOrder:
				case DocumentTypeEnum.InvoiceAdvanceOrder:
				case DocumentTypeEnum.InvoiceAdvanceOrderCorrected:
					return doc.CompatibleCurrencies.Value && doc.CompatibleVAT.Value && ((TradeBaseDocument)doc).IsGroupCorrection.Value;
				default:
					return false;
			}
		}

		private void ClearSettlement(SaleDocument doc)
		{
			AdvanceInvoiceSettlement advanceInvoiceSettlement = _advanceInvoiceSettlementService.ConvertToAdvanceInvoiceSettlement(doc);
			_advanceInvoiceSettlementService.ClearSettlement(advanceInvoiceSettlement);
			_advanceInvoiceSettlementService.ImportFromAdvanceInvoiceSettlement(doc, advanceInvoiceSettlement);
		}

		private void TotalSettlement(SaleDocument doc)
		{
			AdvanceInvoiceSettlement advanceInvoiceSettlement = _advanceInvoiceSettlementService.ConvertToAdvanceInvoiceSettlement(doc);
			_advanceInvoiceSettlementService.TotalSettlement(advanceInvoiceSettlement);
			_advanceInvoiceSettlementService.ImportFromAdvanceInvoiceSettlement(doc, advanceInvoiceSettlement);
		}

		/// <summary>
		/// Both calls see the same document flags, so the outcome turns on the type lists. For
		/// example, Invoice to an unlisted type clears the settlement, an unlisted type to Invoice
		/// settles in full, and two listed or two unlisted types leave it untouched.
		/// </summary>
		private bool DoSettlement(DocumentTypeEnum sourceType, DocumentTypeEnum targetType, SaleDocument doc)
		{
			if (HasSettlement(sourceType, doc) && !HasSettlement(targetType, doc))
			{
				ClearSettlement(doc);
				return true;
			}
			if (!HasSettlement(sourceType, doc) && HasSettlement(targetType, doc))
			{
				TotalSettlement(doc);
				return true;
			}
			return false;
		}

		private void SetDocumentSerieAndNumber(BaseDocument doc, DocumentType docType)
		{
			// Non-trade documents pass an empty currency to the number lookup.
			string currency = string.Empty;
			if (doc is TradeBaseDocument tradeDocument)
			{
				currency = tradeDocument.Currency.Value;
			}
			// Numbering is assigned only when exactly one active numeration exists and has a
			// shortcut. With none, or with two or more, the number is blanked and series, period
			// and department-in-series keep their old values.
			if ((docType.DocumentNumerations?.Count(t => t.Active) ?? 0) == 1 && (docType.DocumentNumerations?.FirstOrDefault(t => t.Active)?.Shortcut) != null)
			{
				doc.DocumentNumerationShortcut.Value = docType.DocumentNumerations?.FirstOrDefault(t => t.Active)?.Shortcut;

				// The contractor id falls back to 0 when absent, and the flag passed is the
				// inverse of IsIssued.
				GetDocAndSerieNoResult documentAndSeries = _documentNumberRepository.GetDocAndSerieNo(doc.Id.Value, docType.Id, doc.DocumentNumerationShortcut.Value, _loginService.CurrentUser.Id, doc.ContractorId.Value.GetValueOrDefault(), doc.DepartmentId.Value, currency, !doc.IsIssued.Value, doc.IssueDate.Value, (int)doc.GetDocumentTable());
				doc.DocumentNumber.Value = documentAndSeries.DocumentNumber;
				doc.SeriesNo.Value = documentAndSeries.SeriesNo;
				doc.Period.Value = documentAndSeries.Period;
				doc.DepartmentInSeries.Value = documentAndSeries.DepartmentInSeries;
			}
			else
			{
				doc.DocumentNumber.Value = "";
			}
		}

		/// <summary>
		/// Rewrites the type identity on the header and repeats the base type on every position, so
		/// positions match the header's new type.
		/// </summary>
		private void SetDocumentMainProperties(DocumentType targetType, BaseDocument doc)
		{
			doc.BaseType.Value = (short)targetType.Type;
			doc.DocumentTypeShortcut.Value = targetType.Code;
			doc.Name.Value = targetType.Name;

			for (int i = 0; i < doc.DocumentPositions.Count; i++)
			{
				doc.DocumentPositions.Get<BasePosition>(i).BaseType.Value = (int)targetType.Type;
			}
		}

		/// <summary>
		/// Called through the delegate given to the transform service. A missing template throws,
		/// and the caller's catch turns that into an error result.
		/// </summary>
		private string GetTransformation(DocumentTypeEnum sourceType, DocumentType targetType)
		{
			PrilaDex.Handel.Interfaces.DTO.DocumentTransformationTemplate definition = _documentTransformationTemplatesRepository.GetChangeTypeTransformation((int)sourceType, (int)targetType.Type);
			if (definition == null)
			{
				throw new System.Exception(BaseDocumentMessages.TransformDefinitionNotFound(sourceType.ToString(), targetType.Code));
			}
			return definition.Template;
		}

		/// <summary>
		/// Builds the data provider the XSLT works with: the document, both types and the cloned
		/// operation arguments.
		/// </summary>
		private IXslTransformDataProvider TransformDocument(DocumentTypeEnum sourceType, DocumentType targetType, BaseDocument doc, ExecuteOperationArgs operationArgs)
		{
			XsltDocumentExtension provider = (XsltDocumentExtension)_serviceFactory.ConstructService(typeof(XsltDocumentExtension));
			provider.SourceDocument = doc;
			provider.SourceType = sourceType;
			provider.TargetType = targetType;
			provider.OperationArgs = operationArgs.Clone();

			// The key combines both enum names, and the template is supplied through a delegate
			// instead of being fetched up front.
			_xslTransformService.Execute($"{sourceType}-{targetType.Type}", () => GetTransformation(sourceType, targetType), provider);

			return provider;
		}

		private OperationResult GetResult(BaseDocument doc, IXslTransformDataProvider data, ExecuteOperationArgs operationArgs)
		{
			// Positions are marked modified because SetDocumentMainProperties rewrote their
			// BaseType. The provider's parameters are then passed into the result.
			doc.DocumentPositions.SetModified();
			OperationResult result = _metadataDTOFactory.GetResult(doc, operationArgs, data.Parameters);
			result["UpdateWithoutValidation"] = true;
			return result;
		}

		private OperationResult GetError(string message, ExecuteOperationArgs operationArgs)
		{
			return Result.BreakOperations<BaseDocument>(operationArgs, Result.Error(operationArgs, message));
		}

		/// <summary>
		/// Settlement runs first, on the document as it stands. Header fields change before
		/// numbering, which reads the target type and document table. The transformation comes last
		/// and sees the retyped document. An exception is returned as an error with its message,
		/// and earlier in-place changes to the document stay applied.
		/// </summary>
		private OperationResult ChangeType(DocumentTypeEnum sourceTypeShorcut, DocumentType targetType, BaseDocument doc, ExecuteOperationArgs operationArgs)
		{
			try
			{
				if (doc is SaleDocument saleDocument)
				{
					DoSettlement(sourceTypeShorcut, targetType.Type, saleDocument);
				}
				SetDocumentMainProperties(targetType, doc);
				SetDocumentSerieAndNumber(doc, targetType);

				IXslTransformDataProvider provider = TransformDocument(sourceTypeShorcut, targetType, doc, operationArgs);

				return GetResult(doc, provider, operationArgs);
			}
			catch (System.Exception ex)
			{
				return GetError(ex.Message, operationArgs);
			}
		}

		/// <summary>
		/// Lists the types of the target character that the user has permission for, ordered by
		/// Code. No permitted type gives a permission error, and permitted but all inactive gives a
		/// not-active error.
		/// </summary>
		private OperationResult ChangeType(DocumentTypeEnum sourceCharacter, DocumentTypeEnum targetCharacter, SaleDocument doc, ExecuteOperationArgs operationArgs)
		{
			var targetTypes = _docTypeRepository.GetByCharacter(targetCharacter)
				.Where(d => _documentTypePermissionRepository.HasPermission(d.Id))
				.OrderBy(d => d.Code);

			if (!targetTypes.Any())
				return GetError(BaseDocumentMessages.NoDocumentPermission(targetCharacter), operationArgs);

			if (!targetTypes.Any(d => d.Active))
				return GetError(BaseDocumentMessages.DocumentNotActive(targetCharacter), operationArgs);

			// The active permitted type with the lowest code wins; for example, with A inactive
			// and B active, B is used.
			return ChangeType(sourceCharacter, targetTypes.First(d => d.Active), doc, operationArgs);
		}
	}
}
