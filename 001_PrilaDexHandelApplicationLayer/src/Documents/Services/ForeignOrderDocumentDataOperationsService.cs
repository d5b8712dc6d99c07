/*
 * Runs the data operations of a foreign order document on top of the shared sale-document
 * operations. The base class gets the first chance to answer each query or execution, and this
 * class's switches handle only the names it lists. Each handler rebuilds a ForeignOrderDocument
 * from the operation arguments through metadataDTOFactory, acts through repositories and services,
 * and returns the document state as an OperationResult. Issuing is the longest path: confirmation,
 * number-series check, save, marking as issued in the repository, offer notification and the
 * OnAfterInsert report procedure. The issue result carries an InventoryDocumentIssueMode value,
 * the same key that AfterIssue reads from its parameters to create or publish an inventory
 * document.
 */
using AutoMapper;
using PrilaDex.App.Interfaces.EArchive;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.Platform;
using PrilaDex.Common.Interfaces.Tools;
using PrilaDex.Common.Logic.UIHelpers;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Documents.Methods;
using PrilaDex.Handel.ApplicationLayer.Documents.ViewModels;
using PrilaDex.Handel.ApplicationLayer.Helpers;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Resources;
using PrilaDex.Handel.ApplicationLayer.Validators.Interfaces;
using PrilaDex.Handel.BusinessLayer.Consts;
using PrilaDex.Handel.BusinessLayer.Services;
using PrilaDex.Handel.Interfaces.DTO;
using PrilaDex.Handel.Interfaces.Flags;
using PrilaDex.Handel.Interfaces.Helpers;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Commodities;
using PrilaDex.Handel.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.TraceabilityLayer;
using PrilaDex.OnlineLicencing.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection.Emit;
using Symfonia.Common.Extensions;
using IDocumentNumberValidateService = PrilaDex.Handel.ApplicationLayer.Interfaces.IDocumentNumberValidateService;
using PrilaDex.CommonDocuments.Client;
using PrilaDex.Handel.ApplicationLayer.Resources.ExceptionMessages;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
	/// <summary>
	/// Fields such as metadataDTOFactory, documentTypeRepository, documentsKindsRepository,
	/// loginService and workParametersRepository are used here but declared outside this class.
	/// </summary>
	public class ForeignOrderDocumentDataOperationsService : SaleBaseDocumentDataOperations
	{
		private readonly ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService;
        private readonly IPublishDocDataOperationService _publishDocDataOperationService;
        private readonly IForeignOrderValidatorService validatorService;
		private readonly IForeignOrderRepository foreignOrderRepository;
		private readonly IHmfNavigator hmfNavigator;
		private readonly IAmBasicDocumentService amBasicDocumentService;
		private readonly IIORecService ioRecService;
		private readonly IAdvanceInvoiceParametersViewerService advanceInvoiceParametersViewerService;
		/// <summary>
		/// Used only to construct the IssueDocumentDataOperationsService that drives the issue
		/// popup.
		/// </summary>
		private readonly IServiceFactory serviceFactory;
		private readonly IPopupUIService popupUIService;
		/// <summary>
		/// Lets Update save a version snapshot of the order before saving, when advance invoices
		/// exist that are not yet tied to a version.
		/// </summary>
		private readonly IForeignOrderVersionsRepository foreignOrderVersionsRepository;
		private readonly IShowMessage showMessage;
        private readonly IDocumentNumberValidateService _documentNumberValidateService;
        /// <summary>
        /// Receives an Update notification for each related offer once the order is issued.
        /// </summary>
        private readonly IBasUpdateSubscription _basUpdateSubscription;
        /// <summary>
        /// Copies each dependency from the resolver, and passes resolver.BaseResolver to the base
        /// class.
        /// </summary>
        public ForeignOrderDocumentDataOperationsService(IForeignOrderDocumentDataOperationsResolver resolver, 
			Unity.IUnityContainer container)
			: base(resolver.BaseResolver)
		{
			this.saleBaseDocumentBusinessService = resolver.SaleBaseDocumentBusinessService;
			this.hmfNavigator = resolver.HmfNavigator;
            this._publishDocDataOperationService = resolver.PublishDocDataOperationService;
			this.validatorService = resolver.ValidatorService;
			this.foreignOrderRepository = resolver.ForeignOrderRepository;
			this.amBasicDocumentService = resolver.AmBasicDocumentService;
			this.ioRecService = resolver.IoRecService;
			this.advanceInvoiceParametersViewerService = resolver.AdvanceInvoiceParametersViewerService;
			this.serviceFactory = resolver.ServiceFactory;
			this.popupUIService = resolver.PopupUIService;
			this.foreignOrderVersionsRepository = resolver.ForeignOrderVersionsRepository;
			this.showMessage = resolver.ShowMessage;
            this._documentNumberValidateService = resolver.DocumentNumberValidateService;
            this._basUpdateSubscription = resolver.BasUpdateSubscription;
        }

		protected override BaseDocument CreateDocument(ExecuteOperationArgs operationArgs)
		{
			return CreateForeignOrderDocument(operationArgs);
		}

		private ForeignOrderDocument CreateForeignOrderDocument(ExecuteOperationArgs operationArgs)
		{
			// useDataIfPossible is true, so the document is built from the data carried by the
			// operation arguments where possible.
			return metadataDTOFactory.Create<ForeignOrderDocument>(operationArgs, useDataIfPossible: true);
		}

		/// <summary>
		/// A non-null result from the base class wins outright. Listed names are always executable,
		/// three names are checked against the document state, and any other name returns null.
		/// </summary>
		protected override OperationResult CanExecuteOperation_(ExecuteOperationArgs operationArgs)
		{
			OperationResult operationResult = base.CanExecuteOperation_(operationArgs);
			if (operationResult != null)
			{
				return operationResult;
			}
			switch (operationArgs.OperationName)
			{
				case "ReadExt":
				case "Update":
				case "ShowAutoFilterRow":
				case "HideAutoFilterRow":
				case "PrepareOperationParameters":
				case "ShowForeignOrderReleaseState":
				case "AfterIssue":
				case "QueryBasUpdate":
                case "QueryLock":
					return Result.CanExecute(operationArgs);
				case "Issue":
					return CanExecuteIssueDocument(operationArgs);
				case "CreateAdvanceInvoice":
					return CanExecuteCreateAdvanceInvoice(operationArgs);
				case "ShowForeignOrderVersions":
					return CanExecuteShowForeignOrderVersions(operationArgs);
				default:
					return null;
			}
		}

		/// <summary>
		/// Update is routed to ExecuteSaveIssuedDocument, so every Update passes through version
		/// and lock handling.
		/// </summary>
		protected override OperationResult ExecuteOperation_(ExecuteOperationArgs operationArgs)
		{
			OperationResult operationResult = base.ExecuteOperation_(operationArgs);
			if (operationResult != null)
			{
				return operationResult;
			}
			switch (operationArgs.OperationName)
			{
				case "PrepareOperationParameters":
					return ExecutePrepareOperationParameteres(operationArgs);
				case "ReadExt":
					return ExecuteReadExt(operationArgs);
				case "ShowAutoFilterRow":
				case "HideAutoFilterRow":
					return ExecuteShowAutoFilterRow(operationArgs);
				case "Update":
					return ExecuteSaveIssuedDocument(operationArgs);
				case "Issue":
					return ExecuteIssueDocument(operationArgs);
				case "ShowForeignOrderReleaseState":
					return ExecuteShowForeignOrderReleaseState(operationArgs);
				case "CreateAdvanceInvoice":
					return ExecuteCreateAdvanceInvoice(operationArgs);
				case "ShowForeignOrderVersions":
					return ExecuteShowForeignOrderVersions(operationArgs);
				case "AfterIssue":
					return ExecuteAfterIssue(operationArgs);
				case "QueryBasUpdate":
					return ExecuteQueryBasUpdate(operationArgs);
                case "QueryLock":
                    return ExecuteQueryLock(operationArgs);
				default:
					return null;
			}
		}

		/// <summary>
		/// Allowed only outside edit mode, on an issued order that is not HmImported; for example,
		/// an issued order in edit mode gives false.
		/// </summary>
		private OperationResult CanExecuteCreateAdvanceInvoice(ExecuteOperationArgs operationArgs)
		{
			ForeignOrderDocument doc = CreateForeignOrderDocument(operationArgs);
			bool editMode = EditMode(operationArgs);
			bool isIssued = doc.IsIssued.Value;
			bool hmImported = doc.HmImported.Value;
			return new OperationResult(operationArgs, !editMode && isIssued && !hmImported);
		}

		private OperationResult ExecuteCreateAdvanceInvoice(ExecuteOperationArgs operationArgs)
		{
			ForeignOrderDocument doc = CreateForeignOrderDocument(operationArgs);
			return advanceInvoiceParametersViewerService.ShowAdvanceParametersWindow(operationArgs, doc);
		}

		private OperationResult CanExecuteIssueDocument(ExecuteOperationArgs operationArgs)
		{
			ForeignOrderDocument doc = CreateForeignOrderDocument(operationArgs);
			// When OperationParams is null, the null-conditional chain yields null, and
			// GetValueOrDefault then treats the order as not edited.
			bool isEdited = ((bool?)((Dictionary<string, object>)operationArgs.OperationParams)?["IsEdited"]).GetValueOrDefault();
			bool isIssued = doc.IsIssued.Value;
			bool hmImported = doc.HmImported.Value;
			// All three conditions must hold: the form is being edited, the order is not yet
			// issued, and it is not HmImported.
			return new OperationResult(operationArgs, isEdited && !isIssued && !hmImported);
		}

		private OperationResult ExecuteIssueDocument(ExecuteOperationArgs operationArgs)
		{
			ForeignOrderDocument doc = CreateForeignOrderDocument(operationArgs);
			bool showConfirmation = true;
			// If the CommandOperationTags parameter contains NoConfirmDlg, both the popup and the
			// yes/no question are skipped.
			string param = operationArgs.GetParam("CommandOperationTags", (string)null);
			if (param != null)
			{
				showConfirmation = !param.Contains("NoConfirmDlg");
			}
			// Counts only positions with a product id above zero that are not services; these
			// decide whether the inventory-mode popup or a plain question is shown.
			bool hasInventoryPositions = (from p in doc.DocumentPositions.GetItems<SaleBasePosition>()
				where p.ProductId.Value > 0 && !p.IsService.Value
				select p).Count() > 0;
			// Stays 2 unless the popup returns another value; in ExecuteAfterIssue only 0 and 1
			// trigger any action.
			int inventoryDocumentIssueMode = 2;
			if (showConfirmation)
			{
				if (hasInventoryPositions)
				{
					// Without an AssociatedDocId2 on the document type, an order with inventory
					// positions is issued with no prompt at all.
					int? associatedDocId = documentTypeRepository.GetByDocumentCode(doc.DocumentTypeShortcut.Value)?.AssociatedDocId2;
					if (associatedDocId.HasValue)
					{
						IssueDocument initialData = metadataDTOFactory.Create<IssueDocument>("IssueDocument", useDataIfPossible: true);
						ForeignOrderDocumentKind documentKindForOrderDocument = documentsKindsRepository.GetDocumentKindForOrderDocument(doc.KindId.Value);
						// A missing order kind falls back to 2. When the kind's
						// PublishInventoryDocumentMode is also 2, no popup is shown.
						initialData.InventoryDocumentIssueMode.Value = ((documentKindForOrderDocument == null) ? 2 : documentKindForOrderDocument.PublishInventoryDocumentMode);
						if (initialData.InventoryDocumentIssueMode.Value != 2)
						{
							// A fresh operations service is built for the popup so that the
							// IssueDocument form has its own handler.
							IssueDocumentDataOperationsService dataOperationsService = (IssueDocumentDataOperationsService)serviceFactory.ConstructService(typeof(IssueDocumentDataOperationsService));
							PopupServiceArgs popupServiceArgs = new PopupServiceArgs
							{
								DataMetadata = dataMetadataService.GetDataMetadataXml("IssueDocument"),
								UiMetadata = uIMetadataRepository.GetUIMetadata("IssueDocument"),
								InitialData = initialData.Xml,
								PossibleButtons = PossibleResults.OKCancel,
								DataOperationsService = dataOperationsService
							};
							PopupServicePresentationArgs presentationArgs = new PopupServicePresentationArgs
							{
								Title = "Wystawianie zamówienia obcego",
								Width = 260.0,
								Height = 60.0,
								WindowType = WindowType.Modal,
								IsSingleInstanceWindow = false
							};
							PopupServiceResult popupServiceResult = popupUIService.Show(popupServiceArgs, presentationArgs);
							// Cancelling the popup stops the issue before anything is saved.
							if (popupServiceResult.OperationResult == MessageResult.Cancel)
							{
								return Result.Error(operationArgs, BaseDocumentMessages.OperationWasInterrupted("Wystaw"));
							}
							// The popup's returned XML replaces the initial data, so the mode the
							// user picked is read from it.
							initialData.Xml = popupServiceResult.ResultData;
							inventoryDocumentIssueMode = initialData.InventoryDocumentIssueMode.Value;
						}
					}
				}
				else if (showMessage.ShowMessage("Czy na pewno wystawić zamówienie obce " + doc.DocumentNumber.Value + "?", "Pytanie", PossibleResults.YesNo, MessageType.Question, MessageResult.Cancel, this) != MessageResult.Yes)
				{
					return Result.Error(operationArgs, BaseDocumentMessages.OperationWasInterrupted("Wystaw"));
				}
			}
			// Runs even when the confirmation dialogs are suppressed by tags.
			MessageResult validateAndAskDocumentNumberSeriesResult = _documentNumberValidateService.ValidateAndAsk(operationArgs);
			if (validateAndAskDocumentNumberSeriesResult == MessageResult.Cancel)
			{
				return Result.Error(operationArgs, BaseDocumentMessages.OperationWasInterrupted("Wystaw"));
			}
            // A Yes answer is passed to the repository as the flag that adjusts the series
            // counter; No issues the order without adjusting it.
            bool adjustSeriesCounter = validateAndAskDocumentNumberSeriesResult == MessageResult.Yes;
			// Unless the caller states that the record is up to date, the document is saved first
			// through UpdateWithoutValidation, and any save error ends the issue.
			if (!operationArgs.TestParam("IsRecordUpToDate", false))
			{
				OperationResult operationResult = doc.ExecuteOperation("UpdateWithoutValidation", operationArgs.Clone());
				if (operationResult.IsError)
				{
					return operationResult;
				}
			}
			try
			{
				// Marks the order as issued in the database under the current user.
				foreignOrderRepository.SetForeignOrderDocumentIssued(doc.Id.Value, loginService.CurrentUser.Id, adjustSeriesCounter);
			}
			catch (Exception ex)
			{
				// An error message naming this index is turned into a duplicate-number message
				// shown to the user; every other exception is rethrown unchanged.
				if (ex.Message.Contains("IDX_ZO_TYP_KOD_BUFOR"))
				{
					string errorMessage = $"Nie można wystawić dokumentu z numerem kolejnym '{doc.DocumentNumber.Value}'.\nDokument o takim numerze został już wystawiony.\u00a0\n\nPrzyczyną tego może być :\n• ręczne nadanie takiego numeru wcześniej wystawianemu dokumentowi.\n• niepoprawnie skonstruowany szablon serii tego dokumentu.";
					return Result.Error(operationArgs, errorMessage);
				}
				throw;
			}
			// The in-memory flag is set only after the repository call succeeds, so the returned
			// result shows the issued state.
			doc.IsIssued.Value = true;
			NotifyRelatedOffers(doc);
			hmfNavigator.SaveForeignOrderDocumentInRDF(doc.Id.Value);
			OperationResult result = metadataDTOFactory.GetResult(doc, operationArgs, null);
			// The OnAfterInsert procedure runs with the document unlocked and is followed by a
			// relock. An error from Unlock or Lock is returned as is, after the order has already
			// been marked issued.
			if (amBasicDocumentService.IsReportProcEnabled("OnAfterInsert", doc))
			{
				OperationResult operationResult2 = doc.ExecuteOperation("Unlock", operationArgs.Clone());
				if (operationResult2.IsError)
				{
					return operationResult2;
				}
				OperationResult operationResult3 = amBasicDocumentService.RunReportProc("OnAfterInsert", operationArgs, doc, bUpdateDoc: false);
				// The procedure's result is merged into the issue result rather than replacing it.
				result.Merge(operationResult3, dataToValuesService);
				OperationResult operationResult4 = doc.ExecuteOperation("Lock", operationArgs.Clone());
				if (operationResult4.IsError)
				{
					return operationResult4;
				}
			}
			// Returned to the caller as the mode that AfterIssue expects in its parameters.
			result["InventoryDocumentIssueMode"] = inventoryDocumentIssueMode;
			return result;
		}

		/// <summary>
		/// Publishes one Update on "OfferDocuments" for each related document whose type is
		/// "Oferty"; when there are none, nothing is published.
		/// </summary>
		private void NotifyRelatedOffers(ForeignOrderDocument doc)
		{
			foreach (var relatedDoc in from p in doc.RelatedDocuments.GetItems<PrilaDex.Handel.Interfaces.Metadata.DTO.RelatedDocument>()
						  where p.DocumentType.Value == "Oferty"
						  select p.Id.Value)
			{
				_basUpdateSubscription.Publish("OfferDocuments", relatedDoc, OperationType.Update);
			}
		}

		/// <summary>
		/// Handles Update. Order of steps: optional version snapshot, Unlock, save, then relock
		/// only if the save fails.
		/// </summary>
		private OperationResult ExecuteSaveIssuedDocument(ExecuteOperationArgs operationArgs)
		{
			ForeignOrderDocument foreignOrderDoc = CreateForeignOrderDocument(operationArgs);
			// Both conditions are evaluated in order; a snapshot is made only when unversioned
			// advance invoices exist, and a zero return from CreateForeignOrderVersion means it
			// failed.
			if (foreignOrderVersionsRepository.AnyNotRelatedToVersionAdvanceInvoices(foreignOrderDoc.Id.Value) && foreignOrderVersionsRepository.CreateForeignOrderVersion(foreignOrderDoc.Id.Value) == 0)
			{
				return Result.Error(operationArgs, "Nie udało się zapisać wersji zamówienia.");
			}
			OperationResult operationResult = foreignOrderDoc.ExecuteOperation("Unlock", operationArgs.Clone());
			if (operationResult.IsError)
			{
				return Result.Error(operationArgs, "Nie udało się zdjąć blokady edycji z wszystkich powiązanych dokumentów.");
			}
			// A zero return from the save counts as failure; the document is then locked again so
			// it is not left unlocked after a failed save.
			if (ioRecService.Save_ForeignOrderDocument(foreignOrderDoc, operationArgs, 16) == 0)
			{
				foreignOrderDoc.ExecuteOperation("Lock", operationArgs.Clone());
				return Result.Error(operationArgs, BaseDocumentMessages.OperationWasInterrupted("Zapisz"));
			}
			// The values returned by Unlock are carried into the final result.
			return metadataDTOFactory.GetResult(foreignOrderDoc, operationArgs, operationResult.ResultValues);
		}

		private OperationResult ExecuteAfterIssue(ExecuteOperationArgs operationArgs)
		{
			ForeignOrderDocument foreignOrderDocument = CreateForeignOrderDocument(operationArgs);
			object value;
			// A missing key or a value that is not an int skips the inventory step, and the
			// document result is still returned.
			if (((Dictionary<string, object>)operationArgs.OperationParams).TryGetValue("InventoryDocumentIssueMode", out value) && value is int)
			{
				int issueMode = (int)value;
				switch (issueMode)
				{
				case 0:
					// Mode 0 creates an issue inventory document, mode 1 publishes one, and any
					// other value, including the default 2, does nothing.
					_publishDocDataOperationService.ExecuteCreateIssueInventoryDocument(operationArgs);
					break;
				case 1:
					_publishDocDataOperationService.ExecutePublishDoc(operationArgs);
					break;
				}
			}
			return metadataDTOFactory.GetResult(foreignOrderDocument, operationArgs);
		}

		private OperationResult ExecuteShowAutoFilterRow(ExecuteOperationArgs operationArgs)
		{
			// One handler serves both names; the flag is true only for ShowAutoFilterRow, and the
			// incoming data is returned unchanged.
			return new OperationResult(operationArgs, operationArgs.Data)
			{
				["ShowAutoFilterRow"] = operationArgs.OperationName.Equals("ShowAutoFilterRow")
			};
		}

		private OperationResult ExecuteShowForeignOrderReleaseState(ExecuteOperationArgs operationArgs)
		{
			ForeignOrderDocument doc = CreateForeignOrderDocument(operationArgs);
			// An unsaved order (Id not above zero) opens nothing but still returns success.
			if (doc.Id.Value > 0)
			{
				hmfNavigator.OpenForeignOrderReleaseState(doc.Id.Value);
			}
			return new OperationResult(operationArgs);
		}

		private OperationResult CanExecuteShowForeignOrderVersions(ExecuteOperationArgs operationArgs)
		{
			ForeignOrderDocument foreignOrderDocument = CreateForeignOrderDocument(operationArgs);
			// Versions can be shown only once the order is issued.
			bool value = foreignOrderDocument.IsIssued.Value;
			return new OperationResult(operationArgs, value);
		}

		private OperationResult ExecuteShowForeignOrderVersions(ExecuteOperationArgs operationArgs)
		{
			ForeignOrderDocument doc = CreateForeignOrderDocument(operationArgs);
			if (doc.Id.Value > 0)
			{
				hmfNavigator.OpenForeignOrderVersions(doc.Id.Value);
			}
			return new OperationResult(operationArgs);
		}

		protected override OperationResult ExecuteNew(ExecuteOperationArgs operationArgs, BaseDocument document)
		{
			// A document of any other type yields the type error instead of the base behaviour.
			if (document is ForeignOrderDocument doc)
			{
				return base.ExecuteNew(operationArgs, doc);
			}
			return InvalidDocumentTypeError(operationArgs);
		}

		private OperationResult ExecuteReadExt(ExecuteOperationArgs operationArgs)
		{
			ForeignOrderDocument doc = CreateForeignOrderDocument(operationArgs);
			// The receiver's combined address text is rebuilt from its parts on every read.
			doc.ReceiverData.Address.FullAddress.Value = doc.ReceiverData.Address.GetFullAddress();
			List<ForeignOrderPosition> source = doc.DocumentPositions.GetItems<ForeignOrderPosition>().ToList();
			SetUsedInAdvanceInvoiceForSets(source);
			// Set totals are recalculated only when an advance invoice exists and every set has
			// its elements.
			if (doc.AdvanceInvoiceExists.Value && !((SaleBaseDocument)doc).HasSetsWithoutElements())
			{
				RecalculateSetAdvanceInvoiceValueGross(doc);
			}
			OperationResult result = metadataDTOFactory.GetResult(doc, operationArgs);
			AdvanceInvoiceProcess advanceInvoiceProcess = workParametersRepository.GetAdvanceInvoiceProcess();
			// Stored as an int so that the caller receives the work-parameter enum value.
			result["AdvanceInvoiceProcess"] = (int)advanceInvoiceProcess;
			return result;
		}

		/// <summary>
		/// Relies on positions being ordered so that each set row is followed by its element rows.
		/// The last set row seen carries its UsedInAdvanceInvoice flag forward. Example:
		/// [set(true), element, element, plain, element] marks the first two elements true and
		/// leaves the last one unchanged, because the plain row resets the carry.
		/// </summary>
		private void SetUsedInAdvanceInvoiceForSets(List<ForeignOrderPosition> positions)
		{
			bool setUsedInAdvanceInvoice = false;
			foreach (ForeignOrderPosition position in positions)
			{
				ForeignOrderPosition contractorDocument = position;
				if (contractorDocument.IsSet.Value)
				{
					setUsedInAdvanceInvoice = contractorDocument.UsedInAdvanceInvoice.Value;
				}
				else if (!contractorDocument.IsSet.Value && contractorDocument.IsElementOfSet.Value && setUsedInAdvanceInvoice)
				{
					// Elements are only ever switched on here; an element already flagged under a
					// set that is not flagged keeps its flag.
					contractorDocument.UsedInAdvanceInvoice.Value = true;
				}
				else if (!contractorDocument.IsSet.Value && !contractorDocument.IsElementOfSet.Value)
				{
					setUsedInAdvanceInvoice = false;
				}
			}
		}

		private void RecalculateSetAdvanceInvoiceValueGross(ForeignOrderDocument doc)
		{
			// Only sets already flagged as used in an advance invoice are processed.
			foreach (ForeignOrderPositionLight item in doc.DocumentPositions.GetItems<ForeignOrderPositionLight>(ForeignOrderPositionLight.Props).Where((ForeignOrderPositionLight a) => a.IsSet && a.UsedInAdvanceInvoice).ToList())
			{
				// Sums the elements whose ParentId equals the set's NodeId, counting null values
				// as 0.
				decimal? elementsSum = (from a in doc.DocumentPositions.GetItems<ForeignOrderPositionLight>(ForeignOrderPositionLight.Props)
					where a.IsElementOfSet && a.ParentId == item.NodeId
					select a.AdvanceInvoiceValueGross ?? 0m).Sum();
				// Example: elements of 100 and 23.50 against a set holding null give 123.50 and an
				// update. A set holding 50 whose elements sum to 0 is set to null. A null set with
				// a zero sum is left alone, because null counts as 0.
				if ((item.AdvanceInvoiceValueGross ?? 0m) != elementsSum)
				{
					item.AdvanceInvoiceValueGross = ((!elementsSum.HasValue || !(elementsSum == 0)) ? elementsSum : null);
					// The light item is marked modified and written back through SetItem, since it
					// is read with the light property list.
					item._Modified = true;
					doc.DocumentPositions.SetItem<ForeignOrderPositionLight>(item, ForeignOrderPositionLight.Props);
				}
			}
		}

		/// <summary>
		/// The base handler runs first, then the foreign-order handler sees the same event, and the
		/// two results are merged.
		/// </summary>
		protected override OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs, BaseDocument document)
		{
			if (document is ForeignOrderDocument doc)
			{
				OperationResult resultFromSaleBaseDataOperations = base.ExecuteValueChanged(operationArgs, doc);
				OperationResult resultFromForeignOrderDataOperations = ExecuteValueChanged_(operationArgs, doc);
				return Merge(resultFromSaleBaseDataOperations, resultFromForeignOrderDataOperations);
			}
			return InvalidDocumentTypeError(operationArgs);
		}

		private OperationResult ExecuteValueChanged_(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc)
		{
			// Used when the exchange rate is reset after a value of zero or below.
			int exchangeRateConstNum = 1;
			try
			{
				// Without EventParams there is no changed field to react to, so an empty result is
				// returned.
				if (!((Dictionary<string, object>)operationArgs.OperationParams).ContainsKey("EventParams"))
				{
					return new OperationResult(operationArgs);
				}
				OperationResult operationResult = null;
				ExecuteEventOperationParams executeEventOperationParams = ((Dictionary<string, object>)operationArgs.OperationParams)["EventParams"] as ExecuteEventOperationParams;
				// Only the first matching branch in this chain runs for a given field path.
				if (ShouldChangeFullAddress(doc.ContractorData.Address, executeEventOperationParams.FieldPath))
				{
					doc.ContractorData.Address.FullAddress.Value = doc.ContractorData.Address.GetFullAddress();
				}
				else if (ShouldChangeFullAddress(doc.ReceiverData.Address, executeEventOperationParams.FieldPath))
				{
					doc.ReceiverData.Address.FullAddress.Value = doc.ReceiverData.Address.GetFullAddress();
				}
				else if (doc.ReceiverId.IsField(executeEventOperationParams.FieldPath))
				{
					// The changed receiver id is typed as int before the receiver is set or
					// cleared.
					ExecuteReceiverIdValueChanged(executeEventOperationParams.CreateTyped<int>(true), doc);
				}
				else if (ShouldCalculateSaleDocumentPaymentDeadline(doc, executeEventOperationParams.FieldPath))
				{
					saleBaseDocumentBusinessService.SetPaymentDeadline(doc);
				}
				else if (doc.InRegisterDate.IsField(executeEventOperationParams.FieldPath) && doc.CashSettled.Value != 0)
				{
					// Once cash settlement exists, a change to the register date is reverted to
					// the old value. The result built here also skips the split-payment step
					// below.
					doc.InRegisterDate.Value = Convert.ToDateTime(executeEventOperationParams.OldValue);
					operationResult = metadataDTOFactory.GetResult(doc, operationArgs);
				}
				else if (!doc.PriceKind.IsField(executeEventOperationParams.FieldPath))
				{
					// Reached only when the field is not PriceKind, so a PriceKind change touches
					// neither the exchange rate nor the reservation type.
					if (doc.ExchangeRate.IsField(executeEventOperationParams.FieldPath))
					{
						decimal? value = doc.ExchangeRate.Value;
						decimal zero = default(decimal);
						// Only a present value of zero or below is replaced with 1; a null rate is
						// left as it is.
						if (value.GetValueOrDefault() <= zero && value.HasValue)
						{
							doc.ExchangeRate.Value = exchangeRateConstNum;
						}
					}
					else if (doc.ReservationType.IsField(executeEventOperationParams.FieldPath))
					{
						SetPositionReservationType(doc, operationArgs);
					}
				}
				// Runs after the branch chain for every field path, so currency and rate
				// recalculation is never skipped by an earlier match.
				if (exchangeRateGetterAndSetterService.IsCurrencyOrExchangeRateChanged(doc, executeEventOperationParams.FieldPath))
				{
					exchangeRateGetterAndSetterService.ReacalculateDocumentWithExchangeRate(doc, executeEventOperationParams.FieldPath, executeEventOperationParams.OldValue);
				}
				if (operationResult == null)
				{
					if (ShouldChangeSplitPayment(doc, executeEventOperationParams.FieldPath))
					{
						saleBaseDocumentBusinessService.SetSplitPayment(doc);
					}
					operationResult = metadataDTOFactory.GetResult(doc, operationArgs);
				}
				// Issued orders tell the caller not to save the record after the value change.
				if (doc.IsIssued.Value)
				{
					operationResult["BlockUpdateOnValueChanged"] = true;
				}
				return operationResult;
			}
			catch (Exception ex)
			{
				// Any exception, including the missing-contractor error from
				// ExecuteReceiverIdValueChanged, becomes an error result carrying its message.
				return new OperationResult(operationArgs, ex.Message, MessageSeverity.Error, null);
			}
		}

		/// <summary>
		/// A document without positions never triggers split payment. The first position serves as
		/// the template for matching position field paths, and true is passed to each of those
		/// checks.
		/// </summary>
		private bool ShouldChangeSplitPayment(SaleBaseDocument doc, string fieldPath)
		{
			if (doc.DocumentPositions.Count == 0)
			{
				return false;
			}
			if (doc.ValueGrossPLN.IsField(fieldPath))
			{
				return true;
			}
			SaleBasePosition saleBaseDocumentItems = doc.DocumentPositions.Get<SaleBasePosition>(0);
			return saleBaseDocumentItems.ProductId.IsField(fieldPath, true) || saleBaseDocumentItems.Quantity.IsField(fieldPath, true) || saleBaseDocumentItems.Price.IsField(fieldPath, true) || saleBaseDocumentItems.PriceGross.IsField(fieldPath, true) || saleBaseDocumentItems.Value.IsField(fieldPath, true) || saleBaseDocumentItems.ValueGross.IsField(fieldPath, true) || saleBaseDocumentItems.ValuePLN.IsField(fieldPath, true) || saleBaseDocumentItems.ValueGrossPLN.IsField(fieldPath, true);
		}

		private void SetPositionReservationType(ForeignOrderDocument doc, ExecuteOperationArgs operationArgs)
		{
			// Only positions with zero completed quantity that are neither services nor sets, and
			// whose type differs from the document's, receive the document's reservation type.
			foreach (ForeignOrderPosition item in from x in doc.DocumentPositions.GetItems<ForeignOrderPosition>()
				where x.CompletedQuantity.Value == decimal.Zero && !x.IsService.Value && !x.IsSet.Value && x.ReservationType.Value != doc.ReservationType.Value
				select x)
			{
				item.ReservationType.SetValueWithValueChanged(doc.ReservationType.Value, operationArgs);
			}
		}

		private void ExecuteReceiverIdValueChanged(ExecuteEventOperationParams<int> eventParams, ForeignOrderDocument doc)
		{
			// An empty new value clears the receiver instead of looking up a contractor.
			if (eventParams.IsNewValueEmpty)
			{
				doc.ClearReceiver();
				return;
			}
			Subjects.Interfaces.Contractors.DTO.Contractor contractor = contractorsRepository.GetContractor(eventParams.NewTypedValue.Value);
			// An unknown contractor id throws an ArgumentException, which the ValueChanged handler
			// turns into an error result.
			doc.SetReceiver(contractor ?? throw new ArgumentException($"Brak kontrahenta z id {eventParams.NewTypedValue}"));
		}

		private bool ShouldCalculateSaleDocumentPaymentDeadline(ForeignOrderDocument document, string fieldPath)
		{
			// The payment deadline is recomputed when the payment registry, payment form, issue
			// date or operation date changes.
			return document.PayRegistryId.IsField(fieldPath) || document.PaymentFormClientId.IsField(fieldPath) || document.IssueDate.IsField(fieldPath) || document.OperationDate.IsField(fieldPath);
		}

		protected override OperationResult ExecuteValidate(ExecuteOperationArgs operationArgs, BaseDocument document)
		{
			if (document is ForeignOrderDocument doc)
			{
				OperationResult resultFromSaleBaseDataOperations = base.ExecuteValidate(operationArgs, doc);
				OperationResult resultFromForeignOrderDataOperations = ExecuteValidate_(operationArgs, doc);
				return Merge(resultFromSaleBaseDataOperations, resultFromForeignOrderDataOperations);
			}
			return InvalidDocumentTypeError(operationArgs);
		}

		private OperationResult ExecuteValidate_(ExecuteOperationArgs operationArgs, ForeignOrderDocument doc)
		{
			// The validator works on the document itself, so the result is built from the document
			// after it runs.
			validatorService.Validate(doc);
			return metadataDTOFactory.GetResult(doc, operationArgs);
		}

		private OperationResult ExecutePrepareOperationParameteres(ExecuteOperationArgs operationArgs)
		{
			ForeignOrderDocument doc = CreateForeignOrderDocument(operationArgs);
			// A missing type shortcut becomes "Undefined", an unknown document type gives id 0,
			// and a missing pay registry gives 0.
			string documentCode = doc.DocumentTypeShortcut?.Value ?? "Undefined";
			int documentTypeId = documentTypeRepository.GetByDocumentCode(documentCode)?.Id ?? 0;
			int registryId = doc.PayRegistryId?.Value ?? 0;
			return new OperationResult(operationArgs)
			{
				ResultValues = new Dictionary<string, object>
				{
					{ "DocumentBaseType", documentCode },
					{ "DocumentTypeId", documentTypeId },
					{ "RegistryId", registryId }
				}
			};
		}

		protected override TradeBaseDocumentKind GetDocumentKind(BaseDocument doc)
		{
			// Foreign orders take their kind from the order document kinds, looked up by KindId.
			return documentsKindsRepository.GetDocumentKindForOrderDocument(doc.KindId.Value);
		}
        
		private OperationResult ExecuteQueryBasUpdate(ExecuteOperationArgs operationArgs)
		{
			ForeignOrderDocument doc = CreateForeignOrderDocument(operationArgs);
			// An empty offer document is built only to read its NotificationDataName, which
			// becomes the table name of each entry.
			OfferDocument offer = metadataDTOFactory.Empty<OfferDocument>();
			List<BasUpdateInfo> basUpdates = new List<BasUpdateInfo>();
			// Adds one local-change Update entry, with Id and TerminalId 0, for each related
			// document of type "Oferty". With no such documents an empty list is still returned
			// under the key.
			basUpdates.AddRange(
                (from p in doc.RelatedDocuments.GetItems<PrilaDex.Handel.Interfaces.Metadata.DTO.RelatedDocument>()
                 where p.DocumentType.Value == "Oferty"
				 select p.Id.Value).ToList().Select(p => new BasUpdateInfo
                {
                    Id = 0,
                    TableName = offer.NotificationDataName,
                    RecordId = p,
                    Operation = OperationType.Update,
                    TerminalId = 0,
                    isLocalChange = true
                }));

            return new OperationResult(operationArgs)
			{
				["BasUpdate"] = basUpdates
			};
		}
	    
        private OperationResult ExecuteQueryLock(ExecuteOperationArgs operationArgs)
        {
            ForeignOrderDocument doc = CreateForeignOrderDocument(operationArgs);
            try
            {
                // Collects related documents of type "Oferty", "Dokumenty sprzedaży" or "Dokumenty
                // magazynowe" as lock definitions with owner 1, using each document's type id as
                // the lock type.
                List<LockDefinition> lockRecords = doc.RelatedDocuments.GetItems<RelatedDocumentLight>(RelatedDocumentLight.Props).Where(p => p.DocumentType == "Oferty" || p.DocumentType == "Dokumenty sprzeda\u017cy" || p.DocumentType == "Dokumenty magazynowe").Select(p => new LockDefinition
                {
                    LockOwner = 1,
                    LockType = p.DocumentTypeId,
                    RecordId = p.Id
                }).ToList();
                // When there is nothing to lock, a plain Ok result is returned without the
                // #LockedResources key.
                if (lockRecords.Any())
                {
                    return new OperationResult(operationArgs)
                    {
                        ["#LockedResources"] = lockRecords
                    };
                }
            }
            catch (Exception ex)
            {
                return Result.Error(operationArgs, ex.Message);
            }

            return Result.Ok(operationArgs);
        }

        /// <summary>
        /// The document root path registers 15 operations, and the positions path registers only a
        /// BuildIn ValueChanged; both are merged with the base operations.
        /// </summary>
        public override IList<DataOperation> GetOperations(string dataXPath)
		{
			IList<DataOperation> baseOperations = base.GetOperations(dataXPath);
			List<DataOperation> specificOperations = new List<DataOperation>();
			if (dataXPath == FOREIGN_ORDER_DOCUMENT_XPATH)
			{
				string[] targets = new string[2] { "BuildIn", "WithUI" };
				specificOperations.AddRange(new DataOperation[15]
				{
					new DataOperation(dataXPath, "Validation"),
					new DataOperation(dataXPath, "ValueChanged")
					{
						ExecutionPriority = BaseDocumentDataOperationsServiceWithGUI.ValueChangedExecutionPriority + 1
					},
					new DataOperation(dataXPath, "ReadExt"),
					new DataOperation(dataXPath, "Update"),
					new DataOperation(dataXPath, "Issue", targets)
					{
						UpdateRecordBeforeExecution = true
					},
					new DataOperation(dataXPath, "-", targets),
					new DataOperation(dataXPath, "ShowAutoFilterRow", targets),
					new DataOperation(dataXPath, "HideAutoFilterRow", targets),
					new DataOperation(dataXPath, "PrepareOperationParameters", targets),
					new DataOperation(dataXPath, "ShowForeignOrderReleaseState", targets),
					new DataOperation(dataXPath, "CreateAdvanceInvoice", targets),
					new DataOperation(dataXPath, "ShowForeignOrderVersions", targets),
					new DataOperation(dataXPath, "AfterIssue"),
					new DataOperation(dataXPath, "QueryBasUpdate", targets),
                    new DataOperation(dataXPath, "QueryLock", targets)
                });
			}
			else if (dataXPath == FOREIGN_ORDER_DOCUMENT_POSITIONS_XPATH)
			{
				specificOperations.Add(new DataOperation(dataXPath, "ValueChanged", "BuildIn"));
			}
			return Merge(baseOperations, specificOperations);
		}

		private static readonly string FOREIGN_ORDER_DOCUMENT_XPATH = XPathExtensions.JoinWithRoot("ForeignOrderDocument");

		private static readonly string FOREIGN_ORDER_DOCUMENT_POSITIONS_XPATH = XPathExtensions.JoinWithRoot("ForeignOrderDocument", "DocumentPositions");

		/// <summary>
		/// Returns a new two-element array on each access.
		/// </summary>
		public static IList<string> DataXPaths => new string[2] { FOREIGN_ORDER_DOCUMENT_XPATH, FOREIGN_ORDER_DOCUMENT_POSITIONS_XPATH };
	}
}
