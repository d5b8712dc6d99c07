/*
 * Opens the parameter window for a bonus or group correction of the selected sale documents. The
 * selection is first checked by the sale document repository. Errors cancel, warnings need the
 * user's confirmation, and other messages are only shown. For bonus corrections the ids are
 * widened with related source documents. The first id then chooses the document whose type must
 * have a configured correction type and a granted permission. Both correction types open the same
 * "BonusCorrectionParams" popup with a BonusCorrectionDataOperationsService; only the window title
 * differs.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Consts;
using PrilaDex.Handel.Core.Interfaces.Repositories.Documents;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Services.Documents;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
	public class CorrectionViewerService
	{
		public const string BonusCorrectionType = "BonusCorrection";
		public const string GroupCorrectionType = "GroupCorrection";

		private const string BonusCorrectionWindowTitle = "Korekta bonusowa";
		private const string GroupCorrectionWindowTitle = "Korekta zbiorcza";

		private readonly IDataMetadataService _dataMetadataService;
		private readonly IPopupUIService _popupUIService;
		private readonly ISaleDocumentRepository _saleDocumentRepository;
		private readonly IServiceFactory _serviceFactory;
		private readonly IUIMetadataRepository _uiMetadataRepository;
		private readonly IValidationInfoUIService _validationInfoUIService;
		private readonly IDocumentTypeRepository _documentTypeRepository;
		private readonly IDocumentTypeService _documentTypeService;
		private readonly IBonusCorrectionDocumentRelationRepository _bonusCorrectionDocumentRelationRepository;
		private readonly PrilaDex.Handel.Interfaces.Repositories.IDocumentTypePermissionRepository _documentTypePermissionRepository;


		public CorrectionViewerService(
			IPopupUIService popupUIService,
			IDataMetadataService dataMetadataService,
			IUIMetadataRepository uiMetadataRepository,
			IServiceFactory serviceFactory,
			ISaleDocumentRepository saleDocumentRepository,
			IValidationInfoUIService validationInfoUIService,
			IDocumentTypeRepository documentTypeRepository,
			IDocumentTypeService documentTypeService,
			IBonusCorrectionDocumentRelationRepository bonusCorrectionDocumentRelationRepository,
			PrilaDex.Handel.Interfaces.Repositories.IDocumentTypePermissionRepository documentTypePermissionRepository)
		{
			_popupUIService = popupUIService;
			_dataMetadataService = dataMetadataService;
			_uiMetadataRepository = uiMetadataRepository;
			_serviceFactory = serviceFactory;
			_saleDocumentRepository = saleDocumentRepository;
			_validationInfoUIService = validationInfoUIService;
			_documentTypeRepository = documentTypeRepository;
			_documentTypeService = documentTypeService;
			_bonusCorrectionDocumentRelationRepository = bonusCorrectionDocumentRelationRepository;
			_documentTypePermissionRepository = documentTypePermissionRepository;
		}

		public PopupServiceResult ShowCorrectionWindow(List<int> selectedDocumentIds, string correctionType)
		{
			// A null selection becomes an empty list, so validation and the later steps always get
			// a list.
			var validatedSourceDocumentIds = selectedDocumentIds ?? new List<int>();
			// Only GroupCorrection (case-insensitive) stays a group correction; null or any other
			// text becomes BonusCorrection. For example, "groupcorrection" gives
			// GroupCorrectionType and "xyz" gives BonusCorrectionType.
			var normalizedCorrectionType = NormalizeCorrectionType(correctionType);
			var windowTitle = GetWindowTitle(normalizedCorrectionType);
			var validationResults = _saleDocumentRepository
				.ValidateDocumentsForCorrection(validatedSourceDocumentIds, normalizedCorrectionType)
				.ToList();

			if (validationResults.Any())
			{
				// Any error stops the flow; the messages are shown only for reading and the popup
				// is never opened.
				if (validationResults.Any(result => IsErrorSeverity(result.Severity)))
				{
					ShowValidationResults(validationResults, true);
					return new PopupServiceResult
					{
						OperationResult = MessageResult.Cancel
					};
				}

				// With warnings the list is shown with confirmation buttons. Only an explicit true
				// continues; false or null (dialog dismissed) cancels.
				if (validationResults.Any(result => string.Equals(result.Severity, "Warning", System.StringComparison.OrdinalIgnoreCase)))
				{
					if (ShowValidationResults(validationResults, false) != true)
					{
						return new PopupServiceResult
						{
							OperationResult = MessageResult.Cancel
						};
					}
				}
				else
				{
					// This branch is reached only when no result is an error or a warning. The
					// messages are shown, and the correction continues whatever the dialog
					// returns.
					ShowValidationResults(validationResults, true);
				}
			}

			var documentIds = validatedSourceDocumentIds;
			// Only bonus corrections pull in related source documents. The widened list is what
			// the data operations service receives and what First() picks from below.
			if (System.String.Equals(normalizedCorrectionType, BonusCorrectionType, System.StringComparison.OrdinalIgnoreCase))
			{
				documentIds = ExpandWithSourceDocumentsForBonusCorrections(validatedSourceDocumentIds);
			}

			// Only the first id decides which document type and permission are checked; the other
			// ids are not examined here.
			SaleDocumentDBO originalDoc = _saleDocumentRepository.Get(documentIds.First());

			// Documents that already are corrections skip this check. Regular documents need a
			// CorrectionTypeId on their type, otherwise an error is shown and the flow cancels.
			if (!_documentTypeService.IsCorrectionDocType((int)originalDoc.BaseType))
			{
				var docType = _documentTypeRepository.GetByDocumentCode(originalDoc.DocumentTypeShortcut);

				if (docType == null || !docType.CorrectionTypeId.HasValue)
				{
					_popupUIService.ShowMessage(
						BaseDocumentMessages.CorrectionTypeNotSet(originalDoc.DocumentTypeShortcut),
						PossibleResults.OK,
						MessageType.Error);

					return new PopupServiceResult { OperationResult = MessageResult.Cancel };
				}
			}

			string correctionTypeCode = GetCorrectionTypeCode(originalDoc);

			// A null or empty code skips the permission check and lets the window open.
			if (!string.IsNullOrEmpty(correctionTypeCode) && !_documentTypePermissionRepository.HasPermission(correctionTypeCode))
			{
				_popupUIService.ShowMessage(
					BonusCorrectionMessages.NoDocumentTypePermission(correctionTypeCode),
					PossibleResults.OK,
					MessageType.Warning);
				return new PopupServiceResult { OperationResult = MessageResult.Cancel };
			}

			// The same data operations service serves both correction types and gets the final id
			// list before the popup is built.
			var dataOperationsService = (BonusCorrectionDataOperationsService)_serviceFactory.ConstructService(typeof(BonusCorrectionDataOperationsService));
			dataOperationsService.SelectedDocumentIds = documentIds;

			PopupServiceArgs popupArgs = new PopupServiceArgs
			{
				DataMetadata = _dataMetadataService.GetDataMetadataXml("BonusCorrectionParams"),
				UiMetadata = _uiMetadataRepository.GetUIMetadata("BonusCorrectionParams"),
				PossibleButtons = PossibleResults.OKCancel,
				DataOperationsService = dataOperationsService
			};

			PopupServicePresentationArgs presentationArgs = new PopupServicePresentationArgs
			{
				Title = windowTitle,
				Width = 640,
				Height = 480,
				WindowType = WindowType.Normal,
				IsSingleInstanceWindow = false,
				LayoutType = PrilaDex.App.Interfaces.Enums.WindowLayoutType.FlatDocument
			};

			return _popupUIService.Show(popupArgs, presentationArgs);
		}

		/// <summary>
		/// Each result becomes a message anchored at the root XPath. The method returns the
		/// dialog's answer, which callers use only when infoOnly is false.
		/// </summary>
		private bool? ShowValidationResults(IEnumerable<CorrectionDocumentValidationResultDBO> validationResults, bool infoOnly)
		{
			var messages = validationResults
				.Select(result => new DataFieldMessage
				{
					Message = BuildValidationMessage(result),
					Severity = MapSeverity(result.Severity),
					XPath = "/"
				})
				.ToList();

			return _validationInfoUIService.Show(messages, null, null, infoOnly, "Kontrola poprawności danych", MessagesSortOrder.ByDateDescending);
		}

		private static string BuildValidationMessage(CorrectionDocumentValidationResultDBO result)
		{
			// With a null result or a blank number, only the message is returned (empty if
			// missing). With number "FV/1" and message "x", the result is "Dokument 'FV/1': x".
			if (string.IsNullOrWhiteSpace(result?.DocumentNumber))
			{
				return result?.Message ?? string.Empty;
			}

			return "Dokument '" + result.DocumentNumber + "': " + result.Message;
		}

		private static MessageSeverity MapSeverity(string severity)
		{
			// Matching is exact and case-sensitive, so null or differently cased text shows as
			// Error.
			switch (severity)
			{
				case "Info":
					return MessageSeverity.Info;
				case "Warning":
					return MessageSeverity.Warning;
				default:
					return MessageSeverity.Error;
			}
		}

		private static bool IsErrorSeverity(string severity)
		{
			return string.Equals(severity, "Error", System.StringComparison.OrdinalIgnoreCase);
		}

		private static string NormalizeCorrectionType(string correctionType)
		{
			return System.String.Equals(correctionType, GroupCorrectionType, System.StringComparison.OrdinalIgnoreCase)
				? GroupCorrectionType
				: BonusCorrectionType;
		}

		private static string GetWindowTitle(string correctionType)
		{
			// Callers pass the already normalized value, so only these two titles occur.
			return System.String.Equals(correctionType, BonusCorrectionType, System.StringComparison.OrdinalIgnoreCase)
				? BonusCorrectionWindowTitle
				: GroupCorrectionWindowTitle;
		}

		/// <summary>
		/// Returns the code of the document type whose permission is checked. A document that is
		/// itself a correction uses its own shortcut. Any other document uses the code of its
		/// type's configured correction type. The result is null when the shortcut is null or no
		/// correction type is configured.
		/// </summary>
		private string GetCorrectionTypeCode(SaleDocumentDBO originalDoc)
		{
			if (originalDoc?.DocumentTypeShortcut == null)
			{
				return null;
			}

			if (originalDoc.IsBonusCorrection || originalDoc.IsGroupCorrection || originalDoc.CorrectedDocumentId.HasValue)
			{
				return originalDoc.DocumentTypeShortcut;
			}

			var documentType = _documentTypeRepository.GetByDocumentCode(originalDoc.DocumentTypeShortcut);
			if (documentType == null || !documentType.CorrectionTypeId.HasValue)
			{
				return null;
			}

			return _documentTypeRepository.GetCodeById(documentType.CorrectionTypeId.Value);
		}

		private List<int> ExpandWithSourceDocumentsForBonusCorrections(List<int> selectedDocumentIds)
		{
			if (selectedDocumentIds == null || selectedDocumentIds.Count == 0)
			{
				return selectedDocumentIds ?? new List<int>();
			}

			// The result maps each selected id to its related source document ids.
			var relatedDocumentsById = _bonusCorrectionDocumentRelationRepository.GetRelatedDocumentIds(selectedDocumentIds);
			if (relatedDocumentsById.Count == 0)
			{
				return selectedDocumentIds;
			}

			// The HashSet removes duplicates. For example, selected [5, 7] with related {5: [1,
			// 2], 7: [2]} gives the ids 5, 7, 1 and 2.
			var expandedIds = new HashSet<int>(selectedDocumentIds);

			foreach (var relatedDocument in relatedDocumentsById)
			{
				foreach (var sourceDocumentId in relatedDocument.Value)
				{
					expandedIds.Add(sourceDocumentId);
				}
			}

			return expandedIds.ToList();
		}
	}
}
