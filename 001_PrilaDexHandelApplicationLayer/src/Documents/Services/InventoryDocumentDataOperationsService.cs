/*
 * Serves inventory documents (releases from and receipts into a warehouse) in a metadata-driven
 * operation framework: it decides whether each named operation may run, executes it and reacts to
 * field edits. GetOperations registers operation names for three data paths. CanExecuteOperation_
 * and ExecuteOperation_ ask the base class first and fall back to a switch on the operation name.
 * Most handlers build a fresh InventoryDocument from the operation arguments, change it or pass it
 * to an injected service, and return a result built by the DTO factory. Issuing and saving an
 * issued document unlock the document before writing and lock it again if the write fails.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
  #region Using Directives
  using Metadata.Server.Extensions.Services;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Consts;
  using Common.Interfaces;
  using Common.Metadata.API.DTO;
  using Common.Metadata.API.Extensions;
  using Common.Metadata.API.Services;
  using Common.Metadata.ApplicationLayer.Server.Tools;
  using Handel.Core.Interfaces.Repositories.Contractors;
  using Interfaces.Validators;
  using Handel.Interfaces.Services.Documents;
  using Handel.Interfaces.HmfInterop;
  using Handel.Interfaces.Metadata.DTO;
  using Handel.Interfaces.Metadata.Repositories;
  using Handel.Interfaces.Repositories;
  using DTO;
  using Handel.BusinessLayer.Entities;
  using InventoryDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.InventoryDocument;
  using Common.Interfaces.Extensions;
  using App.Interfaces.BasUpdate;
  using Handel.Interfaces.Enums;
  using Handel.Interfaces.Extensions;
  #endregion Using Directives

  ///  <summary>
  ///  <para>
  ///  Data Operations Service for Inventory Documents
  ///  </para>
  ///  </summary>
  public sealed class InventoryDocumentDataOperationsService
        : BaseDocumentDataOperations
  {
    #region Fields
    private readonly IPositionDeliveryDetailsViewerService positionDeliveriesViewer;
    private readonly IReservationsService reservationService;
    private readonly IIssueDocumentService issueDocumentService;
    private readonly IPopupUIService popupUIService;
    private readonly ICountryRepository countryRepository;
    private readonly IInventoryValidatorService inventoryValidatorService;
    private readonly ICancelDocService cancelDocService;
    private readonly IInventoryDocumentRemainingQuantityService inventoryDocumentRemainingQuantityService;
    private readonly IHmfInternalInvoiceService hmfInternalInvoiceService;
    private readonly IInventoryDocumentIORecService inventoryDocumentIORecService;
    private readonly IPrintClassicReportService printClassicReportService;
    private readonly IAccountingSchemeRepository accountingSchemeRepository;


    /// <summary>
    /// Path of the document root; GetOperations compares incoming paths against it to register the
    /// document-level operations.
    /// </summary>
    private static readonly string INVENTORY_DOCUMENT_XPATH = XPathExtensions.JoinWithRoot(nameof(InventoryDocument));

    /// <summary>
    /// Path of the positions collection; only AddRelatedTradePositions is registered under it.
    /// </summary>
    private static readonly string INVENTORY_POSITIONS_XPATH = XPathExtensions.JoinWithRoot(
        nameof(InventoryDocument),
        InventoryDocument.Props.DocumentPositions);

    /// <summary>
    /// Path of a position's Quantity field; ShowPositionDeliveryDetails is registered here so it
    /// runs from that cell.
    /// </summary>
    private static readonly string INVENTORY_DOCUMENT_XPATH_DOCUMENTPOSITIONS_QUANTITY = XPathExtensions.JoinWithRoot(
        nameof(InventoryDocument),
        InventoryDocument.Props.DocumentPositions,
        nameof(InventoryPosition),
        InventoryPosition.Props.Quantity);

    #endregion Fields

    #region Constructor
    /// <summary>
    /// Most dependencies come from the resolver, whose BaseResolver also feeds the base class; the
    /// internal invoice, IORec and print services are injected directly.
    /// </summary>
    public InventoryDocumentDataOperationsService(
        IInventoryDocumentDataOperationsResolver resolver,
        IHmfInternalInvoiceService hmfInternalInvoiceService,
        IInventoryDocumentIORecService inventoryDocumentIORecService,
        IPrintClassicReportService printClassicReportService
    ) : base(resolver.BaseResolver)
    {
      this.positionDeliveriesViewer = resolver.PositionDeliveriesViewer;
      this.reservationService = resolver.ReservationService;
      this.issueDocumentService = resolver.IssueDocumentService;
      this.popupUIService = resolver.PopupUIService;
      this.countryRepository = resolver.CountryRepository;
      this.inventoryValidatorService = resolver.InventoryValidatorService;
      this.cancelDocService = resolver.CancelDocService;
      this.inventoryDocumentRemainingQuantityService = resolver.InventoryDocumentRemainingQuantityService;
      accountingSchemeRepository = resolver.AccountingSchemeRepository;
      this.hmfInternalInvoiceService=hmfInternalInvoiceService;
      this.inventoryDocumentIORecService=inventoryDocumentIORecService;
      this.printClassicReportService=printClassicReportService;
    }
    #endregion Constructor

    #region overrides
    protected override BaseDocument CreateDocument(ExecuteOperationArgs operationArgs)
    {
      return CreateInventoryDocument(operationArgs);
    }

    /// <summary>
    /// The second argument of Create is passed as true on every call in this class, so all handlers
    /// build the document the same way.
    /// </summary>
    private InventoryDocument CreateInventoryDocument(ExecuteOperationArgs operationArgs)
    {
      return this.metadataDTOFactory.Create<InventoryDocument>(operationArgs, true);
    }

    /// <summary>
    /// Answers whether an operation may run. A non-null base result is final; otherwise the switch
    /// decides, and unlisted operations yield null, the same "no decision" value the base check is
    /// tested against.
    /// </summary>
    protected override OperationResult CanExecuteOperation_(ExecuteOperationArgs operationArgs)
    {
      var prevResult = base.CanExecuteOperation_(operationArgs);

      if (prevResult != null) return prevResult;

      // A missing parameter dictionary or a missing "IsEdited" entry both count as not editing.
      var isInEditMode = (bool?)operationArgs.OperationParams?["IsEdited"] ?? false;
      var operationName = operationArgs.OperationName;

      switch(operationName)
      {
        case "ReadExt":
        case "Update":
        case "ShowAutoFilterRow":
        case "HideAutoFilterRow":
        case "ShowPositionDeliveryDetails":
        case "PrepareOperationParameters":
        case "QueryLock":
        case "QueryBasUpdate":
            // These operations are allowed through Result.CanExecute with no extra condition.
            return Result.CanExecute(operationArgs);
        case "CopyItemsToClipboard":
            // Copying to the clipboard is allowed directly with a true result, without going
            // through Result.CanExecute.
            return new OperationResult(operationArgs, true);
        case "CancelDocument":
            // The cancel check is passed as a delegate, so the document is only built if
            // Result.CanExecute runs it.
            return Result.CanExecute(operationArgs, () => this.cancelDocService.CanCancel(CreateDocument(operationArgs), isInEditMode));
        case "IssueInternalInvoice":
            return CanExecuteIssueInternalInvoice(operationArgs);
        case "Issue":
            return CanExecuteIssueDocument(operationArgs);
        case "AddItemToList":
        case "AddItemsFromCardIndex":
        case "AddItemsFromClipboard":
        case "AddRelatedTradePositions":
            // Adding items needs the document to be in edit mode.
            return IsEditMode(operationArgs);
        default:
            break;
      }

      return null;
    }

    /// <summary>
    /// Runs an operation after the base class has had the first chance. The document and edit mode
    /// are computed up front because several branches share them; operations not listed return
    /// null.
    /// </summary>
    protected override OperationResult ExecuteOperation_(ExecuteOperationArgs operationArgs)
    {
      var prevResult = base.ExecuteOperation_(operationArgs);
      var editMode = this.EditMode(operationArgs);
      var doc = CreateInventoryDocument(operationArgs);

      if (prevResult != null) return prevResult;

      switch (operationArgs.OperationName)
      {
          case "ReadExt":
              return ExecuteReadExt(operationArgs);
          case "ShowAutoFilterRow":
          case "HideAutoFilterRow":
              return ExecuteShowAutoFilterRow(operationArgs);
          case "Issue":
                return ExecuteIssueDocument(operationArgs);
          case "ShowPositionDeliveryDetails":
              return ExecuteShowPositionsDeliveries(operationArgs, doc, editMode);
          case "CancelDocument":
              return this.cancelDocService.CancelDoc(operationArgs);
          case "IssueInternalInvoice":
              return ExecuteIssueInternalInvoice(operationArgs);
          case "Update":
              return ExecuteSaveIssuedDocument(operationArgs);
          case "CopyItemsToClipboard":
          case "AddItemToList":
          case "AddItemsFromCardIndex":
          case "AddItemsFromClipboard":
              // These list operations are handed to the shared positions handler together with the
              // document built above.
              return ForwardDocumentPositionsOperation(operationArgs, doc);
          case "AddRelatedTradePositions":
              return ExecuteAddRelatedTradePositions(operationArgs, doc);
          case "PrepareOperationParameters":
              return ExecutePrepareOperationParameteres(operationArgs);
          case "QueryLock":
                return ExecuteQueryLock(operationArgs, doc);
          case "QueryBasUpdate":
              return ExecuteQueryBasUpdate(operationArgs, doc);
      }

      return null;
    }

    /// <summary>
    /// The delivery viewer may return its own result, which is passed back unchanged; when it
    /// returns null, the current document state is returned.
    /// </summary>
    private OperationResult ExecuteShowPositionsDeliveries(ExecuteOperationArgs operationArgs, InventoryDocument doc, bool editMode)
    {
      var prevResult = this.positionDeliveriesViewer.ShowPositionDeliveryDetails(operationArgs, doc, editMode);

      if (prevResult != null) return prevResult;


      return this.metadataDTOFactory.GetResult(doc, operationArgs);
    }

    #region handling operations
    /// <summary>
    /// The same handler serves both operations; the flag is true for ShowAutoFilterRow and false
    /// for HideAutoFilterRow, and the incoming data is echoed back.
    /// </summary>
    private OperationResult ExecuteShowAutoFilterRow(ExecuteOperationArgs operationArgs)
    {
      return new OperationResult(operationArgs, operationArgs.Data)
      {
        ["ShowAutoFilterRow"] = operationArgs.OperationName.Equals("ShowAutoFilterRow")
      };
    }

    private OperationResult ExecuteReadExt(ExecuteOperationArgs operationArgs)
    {
      var doc = CreateDocument(operationArgs);

      // Unlike GetResult used elsewhere, ReadExt returns the full data result of the document.
      return this.metadataDTOFactory.GetFullDataResult(doc, operationArgs);
    }

    /// <summary>
    /// Issuing is allowed only in edit mode, for a document that is neither issued nor imported
    /// (HmImported).
    /// </summary>
    private OperationResult CanExecuteIssueDocument(ExecuteOperationArgs operationArgs)
    {
      var doc = CreateDocument(operationArgs);

      var isInEditMode = this.EditMode(operationArgs);
      var isIssued = doc.IsIssued.Value;

      return new OperationResult(operationArgs, isInEditMode && !isIssued && !doc.HmImported.Value);
    }

    /// <summary>
    /// Issues the document. Order: confirm with the user, save pending changes, unlock, issue, then
    /// print on request. If issuing fails the lock is restored, so the document is left locked as
    /// it was before.
    /// </summary>
    private OperationResult ExecuteIssueDocument(ExecuteOperationArgs operationArgs)
    {
      var doc = CreateInventoryDocument(operationArgs);

        // The stored print-checkbox state for this document type is the dialog's initial checkbox
        // value.
        var printCheckboxValue = printClassicReportService.IsPrintReportChecked(doc.DocumentTypeShortcut.Value);

        // A "NoConfirmDlg" tag in CommandOperationTags skips the dialog and counts as OK.
        // Otherwise the message names the document number and uses the release or the receipt
        // wording depending on IsRelease.
        var result = operationArgs.GetParam<string>("CommandOperationTags", null)?.Contains("NoConfirmDlg") == true ? PrilaDex.Common.Interfaces.MessageResult.OK : popupUIService.ShowMessage(
                "Wystawiam dokument '" + (doc.IsRelease.Value ? "Wydanie z" : "Przyjęcie do") + " " + $"magazynu {doc.DocumentNumber.Value}'." + Environment.NewLine
                + "Proszę o potwierdzenie operacji.", "Wydrukuj dokument", printCheckboxValue,
                PrilaDex.Common.Interfaces.PossibleResults.OK | PrilaDex.Common.Interfaces.PossibleResults.Cancel,
                PrilaDex.Common.Interfaces.MessageType.Question,
                null);

      // Cancel is tested as a bit flag, so any result that includes Cancel stops the operation
      // before anything is saved.
      if ((result & PrilaDex.Common.Interfaces.MessageResult.Cancel) == PrilaDex.Common.Interfaces.MessageResult.Cancel)
        return Result.Error(operationArgs, BaseDocumentMessages.OperationWasInterrupted("Wystaw"));

      // The document is saved without validation only when the caller does not report the record
      // as up to date; a failed save aborts before unlocking.
      if (!operationArgs.TestParam("IsRecordUpToDate", false))
      {
          var updateDocResult = doc.ExecuteOperation("UpdateWithoutValidation", operationArgs.Clone());
          if (updateDocResult.IsError)
              return updateDocResult;
      }

      // The unlock result is kept because its ResultValues are returned with the final result.
      var unlockDocResult = doc.ExecuteOperation("Unlock", operationArgs.Clone());

      if (unlockDocResult.IsError)
          return unlockDocResult;

      // IssueDocument returns a tuple; on failure its message, if present, becomes the error text,
      // otherwise the generic "interrupted" message is used.
      var issueResult = this.issueDocumentService.IssueDocument(doc, true, 60);

      if (!issueResult.result)
      {
          var lockDoc = doc.ExecuteOperation("Lock", operationArgs.Clone());

          if (lockDoc.IsError)
              return lockDoc;

          if (!string.IsNullOrEmpty(issueResult.message))
              return Result.Error(operationArgs, issueResult.message);

          return Result.Error(operationArgs, BaseDocumentMessages.OperationWasInterrupted("Wystaw"));
      }

      // When the dialog result carries the Retry flag, the report is printed and the checkbox is
      // saved as checked. Any other result, including the OK used when the dialog is skipped,
      // saves it as unchecked.
      if ((result & PrilaDex.Common.Interfaces.MessageResult.Retry) == PrilaDex.Common.Interfaces.MessageResult.Retry)
      {
          printClassicReportService.PrintReportAutomatically(doc.Id.Value, 33);
          printClassicReportService.SavePrintReportCheckboxState(doc.DocumentTypeShortcut.Value, true);
      }
      else printClassicReportService.SavePrintReportCheckboxState(doc.DocumentTypeShortcut.Value, false);

      return metadataDTOFactory.GetResult(doc, operationArgs, unlockDocResult.ResultValues);
    }

    /// <summary>
    /// Field-edit hook. Base handling runs first and the inventory-specific handling second, and
    /// both results are merged; a document of another type gives the invalid-type error.
    /// </summary>
    protected override OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs, BaseDocument document)
    {
      var doc = document as InventoryDocument;
      if (doc != null)
      {
        var prevResult = base.ExecuteValueChanged(operationArgs, doc);
        var result = ExecuteValueChanged_(operationArgs, doc);

        return Merge(prevResult, result);
      }
      return InvalidDocumentTypeError(operationArgs);
    }

    /// <summary>
    /// Reacts to the edited field named in "EventParams". Without that entry it returns an empty
    /// result. Any exception is turned into a result carrying the exception message instead of
    /// being thrown.
    /// </summary>
    private OperationResult ExecuteValueChanged_(ExecuteOperationArgs operationArgs, InventoryDocument doc)
    {
      try
      {
        if (operationArgs.OperationParams.ContainsKey("EventParams"))
        {
          var eventParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;
          var fieldName = eventParams.FieldName;

          switch (fieldName)
          {
            case InventoryDocument.Props.OperationDate:
              // A new operation date moves the deadline, which in turn updates the settlement
              // marker.
              UpdateDeadline(doc);
              break;

            case InventoryDocument.Props.AddressName:
              this.contractorService.SetContractorAddressData(doc);
              break;

            case InventoryDocument.Props.InventoryId:
              // Reservations are recalculated for every position, each light item being mapped
              // back to its full source row; the delivery warehouse is updated afterwards.
              doc.DocumentPositions.GetItems<InventoryPositionLight>(InventoryPositionLight.Props).ToList().ForEach(p =>
                    this.reservationService.RecalculateInventoryReservations(doc, p.GetXSourceRow<InventoryPosition>(), operationArgs)
              );
              UpdateDeliveryAfterInventoryChange(doc);
              break;
            case InventoryDocument.Props.ContractorId:
              // The previous contractor id is needed to tell whether the document already had a
              // contractor.
              UpdateDeliveryContractorAndCountryAfterContractorChange(doc, eventParams.OldValue as int?);
              break;
            case InventoryDocument.Props.ReservationType:
              SetPositionReservationType(doc, operationArgs);
              break;

            case InventoryDocument.Props.Deadline:
              // A manually changed deadline only updates the settlement marker; the operation date
              // is left as it is.
              UpdateSettlementMarker(doc);
              break;
          }

          return metadataDTOFactory.GetResult(doc, operationArgs);
        }
        return new OperationResult(operationArgs);
      }
      catch(Exception ex)
      {
        return new OperationResult(operationArgs, ex.Message);
      }
    }

    /// <summary>
    /// Copies the header reservation type to positions that have no completed quantity, are not
    /// IsSet, and have a different type. Each changed position's reservations are recalculated and
    /// its ReservationQuantity is reset to their sum; for example, reservations of 3 and 2 give 5.
    /// </summary>
    private void SetPositionReservationType(InventoryDocument doc, ExecuteOperationArgs operationArgs)
    {
      var notSetForCompletedQuantityPosition = doc.DocumentPositions.GetItems<InventoryPosition>().Where(
          x => x.CompletedQuantity.Value == 0 && !x.IsSet.Value && !(x.ReservationType.Value == doc.ReservationType.Value));
      foreach (var item in notSetForCompletedQuantityPosition)
      {
        item.ReservationType.Value = doc.ReservationType.Value;
        this.reservationService.RecalculateInventoryReservations(doc, item, operationArgs);
        item.ReservationQuantity.Value = item.Reservations.GetItems<Reservation>().Sum(r=>r.ReservedQuantity.Value);
      }
    }

    /// <summary>
    /// Receipts only. Sets the country from the contractor's address on deliveries and the
    /// contractor id on deliveries of positions flagged IsNewDelivery; the positions collection is
    /// then marked modified.
    /// </summary>
    private void UpdateDeliveryContractorAndCountryAfterContractorChange(InventoryDocument doc, int? oldContractorId)
    {

      if (doc.IsRelease.Value)
        return;

      // An old id that is null or 0 means the document had no contractor yet. In that case only
      // deliveries with no country (null or 0) receive the new country, so countries chosen
      // earlier are kept.
      var documentNotSavedWithContractor = !oldContractorId.HasValue || oldContractorId == 0;

      var toUpdateDelivery = new List<Delivery>();
      var newDelivery = new List<Delivery>();

      foreach (var position in doc.DocumentPositions.GetItems<InventoryPosition>())
      {
        var deliveries = position.Deliveries.GetItems<Delivery>();
        toUpdateDelivery.AddRange(documentNotSavedWithContractor ? deliveries.Where(x=>!x.CountryId.Value.HasValue || x.CountryId.Value == 0) : deliveries);
        if (position.IsNewDelivery.Value)
          newDelivery.AddRange(deliveries);
      }

      // The country is looked up by the address shortcut; an unknown shortcut sets CountryId to
      // null on the selected deliveries.
      var countryId = this.countryRepository.GetByShortcut(doc.ContractorData.Address.Country.Value)?.Id;
      foreach (var delivery in toUpdateDelivery)
        delivery.CountryId.Value = countryId;

      var contractorId = doc.ContractorId.Value;
      foreach (var delivery in newDelivery)
        delivery.ContractorId.Value = contractorId;

      doc.DocumentPositions.SetModified();
    }

    /// <summary>
    /// For receipts that are not yet issued, every delivery of every position takes over the
    /// document's warehouse id; releases and issued documents are left unchanged.
    /// </summary>
    private void UpdateDeliveryAfterInventoryChange(InventoryDocument doc)
    {
      if (doc.IsRelease.Value)
        return;

      if (doc.IsIssued.Value)
        return;

      var documentPositions = doc.DocumentPositions.GetItems<InventoryPosition>();
      var contextInventoryId = doc.InventoryId.Value;
      foreach (var position in documentPositions)
        foreach (var delivery in position.Deliveries.GetItems<Delivery>())
        {
          delivery.InventoryId.Value = contextInventoryId;
        }

      doc.DocumentPositions.SetModified();
    }

    /// <summary>
    /// Maps five stored-procedure parameters, in positions 0 to 4, to operation parameter names for
    /// creating a new document; the last three are created with an extra true argument.
    /// </summary>
    protected override OperationParam[] GetNewOperationParams()
    {
      return new OperationParam[]
      {
                new OperationParam(RepositoryParametersExtensions.SqlProcParamTag, 0, "@catalogId", "CatalogId"),
                new OperationParam(RepositoryParametersExtensions.SqlProcParamTag, 1, "@kindId", "KindId"),
                new OperationParam(RepositoryParametersExtensions.SqlProcParamTag, 2, "@documentTypeId", "DocumentTypeId", true),
                new OperationParam(RepositoryParametersExtensions.SqlProcParamTag, 3, "@inventoryId", "InventoryId", true),
                new OperationParam(RepositoryParametersExtensions.SqlProcParamTag, 4, "@userId", "UserId", true),
      };
    }

    /// <summary>
    /// After the base initialisation of a new document, the deadline and settlement marker are
    /// computed from the initial operation date.
    /// </summary>
    protected override OperationResult ExecuteNew(ExecuteOperationArgs operationArgs, BaseDocument document)
    {
      var doc = document as InventoryDocument;
      if (doc != null)
      {
        var prevResult = base.ExecuteNew(operationArgs, doc);
        var result = _ExecuteNew(operationArgs, doc);

        return Merge(prevResult, result);
      }
      return InvalidDocumentTypeError(operationArgs);
    }

    private OperationResult _ExecuteNew(ExecuteOperationArgs operationArgs, InventoryDocument doc)
    {
      UpdateDeadline(doc);
      return metadataDTOFactory.GetResult(doc, operationArgs);
    }

    /// <summary>
    /// The country is cleared only when the document has neither a contractor id nor a contractor
    /// name.
    /// </summary>
    private void ClearCountry(InventoryDocument doc)
    {
      if (!doc.ContractorId.Value.HasValue && string.IsNullOrEmpty(doc.ContractorData.Name.Value))
        doc.ContractorData.Address.Country.Value = null;
    }

    /// <summary>
    /// The inventory validator runs on the document after base validation, and the returned result
    /// is built from the document after that run.
    /// </summary>
    protected override OperationResult ExecuteValidate(ExecuteOperationArgs operationArgs, BaseDocument document)
    {
      var doc = document as InventoryDocument;

      if (doc != null)
      {
        var prevResult = base.ExecuteValidate(operationArgs, document);

        this.inventoryValidatorService.Validate(doc);

        var result = this.metadataDTOFactory.GetResult(doc, operationArgs);

        return Merge(prevResult, result);
      }

      return InvalidDocumentTypeError(operationArgs);
    }

    #endregion handling operations

    #region InternalInvoice
    /// <summary>
    /// The internal invoice service decides from four flags: canceled, issued, already has an
    /// internal invoice, and has related trade documents.
    /// </summary>
    private OperationResult CanExecuteIssueInternalInvoice(ExecuteOperationArgs operationArgs)
    {
      var doc = CreateInventoryDocument(operationArgs);

      return new OperationResult(operationArgs, hmfInternalInvoiceService.CanCreate(doc.Canceled.Value, doc.IsIssued.Value, doc.HasInternalInvoice.Value, doc.HasRelatedTradeDocuments.Value));
    }

    /// <summary>
    /// The document is re-read first so that the id and IsRelease passed to the invoice service
    /// match the stored record; a failed read is returned as is.
    /// </summary>
    private OperationResult ExecuteIssueInternalInvoice(ExecuteOperationArgs operationArgs)
    {
      var doc = CreateInventoryDocument(operationArgs);

      var readResult = doc.ExecuteOperation("Read", operationArgs.Clone());
      if (readResult.IsError)
        return readResult;

      hmfInternalInvoiceService.CreateAndOpenForDocument(doc.Id.Value, 33, doc.IsRelease.Value);

      return Result.Ok(operationArgs);
    }
    #endregion InternalInvoice

    #region Save issued

    /// <summary>
    /// Saves changes to an issued document. It unlocks related documents first and fails with a
    /// fixed message if that does not succeed. When the save affects zero rows the lock is restored
    /// and an error is returned.
    /// </summary>
    private OperationResult ExecuteSaveIssuedDocument(ExecuteOperationArgs operationArgs)
    {
      var doc = CreateInventoryDocument(operationArgs);

      var unlockResult = doc.ExecuteOperation("Unlock", operationArgs.Clone());
      if (unlockResult.IsError)
          return Result.Error(operationArgs, "Nie udało się zdjąć blokady edycji z wszystkich powiązanych dokumentów.");
      
      var rowsAffected = this.inventoryDocumentIORecService.SaveInventoryDocument(doc, 16);
      if(rowsAffected == 0)
      {
        doc.ExecuteOperation("Lock", operationArgs.Clone());
        return Result.Error(operationArgs, InventoryDocumentMessages.SaveIssuedDocumentError());
      }

      return metadataDTOFactory.GetResult(doc, operationArgs, unlockResult.ResultValues);
    }
    #endregion Save issued

    #region editLock
    /// <summary>
    /// Collects locks that stop editing. It covers related trade and order documents when the
    /// document has trade relations or a foreign-order relation, and the saved reservations of an
    /// unissued release. Related-document locks are checked first and returned on their own, so a
    /// document can fail on them before reservations are looked at.
    /// </summary>
    private OperationResult ExecuteQueryLock(ExecuteOperationArgs operationArgs, InventoryDocument inventoryDocument)
    {
        try
        {
            if (inventoryDocument.HasRelatedTradeDocuments.Value || inventoryDocument.RelatedToForeignOrder.Value)
            {
                 var tradeDocumentsTypeId = new[]
                {
                    34,
                    16
                };

                var orderDocumentsTypeId = new[]
                {
                     45,
                     46
                };

                // Only related documents whose type id appears in one of the two arrays are
                // considered.
                var tradeRelatedDocuments = inventoryDocument.RelatedDocuments.GetItems<RelatedDocument>().Where(x => tradeDocumentsTypeId.Contains(x.DocumentTypeId.Value) || orderDocumentsTypeId.Contains(x.DocumentTypeId.Value));
                var locks = tradeRelatedDocuments.Select(x => new LockDefinition()
                {
                    LockOwner = 1,
                    LockType = tradeDocumentsTypeId.Contains(x.DocumentTypeId.Value) ? 16 : 45,
                    RecordId = x.Id.Value
                }).ToList();

                if (locks.Any())
                    return PrepareLockErrorResult(locks, operationArgs, BaseDocumentMessages.CannotEditDocumentWithEditedRelatedDocument(inventoryDocument.DocumentNumber.Value));
            }

            // Reservation locks apply only to releases not yet issued.
            if (inventoryDocument.IsRelease.Value && !inventoryDocument.IsIssued.Value)
            {
                var positions = inventoryDocument.DocumentPositions.GetItems<InventoryPosition>();
                var relatedReservations = new List<LockDefinition>();

                foreach (var position in positions)
                {
                    // Reservations with id 0 are skipped, so only saved records are locked;
                    // ReservationsDelivery entries are filtered the same way.
                    relatedReservations.AddRange(position.Reservations.GetItems<Reservation>().Where(x => x.Id.Value != 0).Select(x => new LockDefinition()
                    {
                        LockOwner = 1,
                        LockType = 152,
                        RecordId = x.Id.Value
                    }));

                    relatedReservations.AddRange(position.ReservationsDelivery.GetItems<ReservationDelivery>().Where(x => x.Id.Value != 0).Select(x => new LockDefinition()
                    {
                        LockOwner = 1,
                        LockType = 152,
                        RecordId = x.Id.Value
                    }));
                }

                if (relatedReservations.Any())
                    return PrepareLockErrorResult(relatedReservations, operationArgs, InventoryDocumentMessages.CannotEditDocumentWithEditedReservation(inventoryDocument.DocumentNumber.Value));
            }
        }
        catch (Exception e)
        {
            Result.Error(operationArgs, e.Message);
        }

        return Result.Ok(operationArgs);
    }

    /// <summary>
    /// Packs the locks and message into the result keys "#LockedResources" and
    /// "LockResourcesErrorMessage", not into an error result.
    /// </summary>
    private OperationResult PrepareLockErrorResult(List<LockDefinition> locks, ExecuteOperationArgs args, string errorMessage)
    {
        return new OperationResult(args)
        {
            ["#LockedResources"] = locks,
            ["LockResourcesErrorMessage"] = errorMessage
        };
    }
    #endregion editLock

    /// <summary>
    /// Editing an issued document must pass the base check first. It is then refused when the
    /// document has an internal invoice or the user lacks the HMF2315 access right.
    /// </summary>
    protected override OperationResult CanEditIssuedDocument(ExecuteOperationArgs operationArgs, BaseDocument doc)
    {
      var baseResult = base.CanEditIssuedDocument(operationArgs, doc);
      if (baseResult.IsError) return baseResult;

      var inventoryDoc = doc as InventoryDocument;
      if (inventoryDoc != null && inventoryDoc.HasInternalInvoice.Value)
        return Result.Error(operationArgs, InventoryDocumentMessages.CannotEditDocumentWithInternalInvoices(inventoryDoc.DocumentNumber.Value));


      if (!this.HasAccess("HMF2315"))
        return Result.Error(operationArgs, InventoryDocumentMessages.NoPermissionForEditingIssuedInventoryDocument(this.loginService.CurrentUser.Login));

      return baseResult;
    }

    /// <summary>
    /// Falls back to "Undefined" when the document has no type shortcut, and to type id 0 when the
    /// repository finds no matching type.
    /// </summary>
    private OperationResult ExecutePrepareOperationParameteres(ExecuteOperationArgs operationArgs)
    {
        var doc = CreateInventoryDocument(operationArgs);

        string documentBaseType = doc.DocumentTypeShortcut?.Value ?? "Undefined";
        var documentTypeId = documentTypeRepository.GetByDocumentCode(documentBaseType)?.Id ?? 0;

        return new OperationResult(operationArgs, null, new Dictionary<string, object>()
        {
            ["DocumentBaseType"] = documentBaseType,
            ["DocumentTypeId"] = documentTypeId,
        });
    }

    /// <summary>
    /// Lists related documents as update entries under the "BasUpdate" key. The key is set only for
    /// documents with trade relations or a foreign-order relation; otherwise the result is empty.
    /// </summary>
    private OperationResult ExecuteQueryBasUpdate(ExecuteOperationArgs operationArgs, InventoryDocument inventoryDocument)
    {
        var result = new OperationResult(operationArgs);
        if (inventoryDocument.HasRelatedTradeDocuments.Value || inventoryDocument.RelatedToForeignOrder.Value)
        {

            // Entries whose type id maps to no table name, or whose record id is 0, are filtered
            // out after projection.
            var data = inventoryDocument.RelatedDocuments.GetItems<RelatedDocument>()
                .Select((p, i) => new BasUpdateInfo()
                {
                    Id = 0,
                    TableName = GetQueryBasUpdateTableName(p.DocumentTypeId.Value),
                    RecordId = p.Id.Value,
                    Operation = OperationType.Update,
                    TerminalId = 0,
                    isLocalChange = true
                }).Where((p, i) => !string.IsNullOrEmpty(p.TableName) && p.RecordId != 0).ToList();

            result["BasUpdate"] = data;
        }

        return result;
    }

    /// <summary>
    /// The document type id is read as a Tables value. Ids that are not members of the enum yield
    /// null, so QueryBasUpdate drops those documents.
    /// </summary>
    private string GetQueryBasUpdateTableName(int documentTypeId)
    {
        if (!Enum.IsDefined(typeof(Tables), documentTypeId))
                   return null;
        return ((Tables)documentTypeId).GetSqlTableName();
    }
    #endregion overrides

    /// <summary>
    /// Delegates entirely to the remaining-quantity service, which receives the operation arguments
    /// and the document.
    /// </summary>
    private OperationResult ExecuteAddRelatedTradePositions(ExecuteOperationArgs operationArgs, InventoryDocument inventoryDocument)
    {
        return this.inventoryDocumentRemainingQuantityService.AddRelatedTradePositions(operationArgs, inventoryDocument);
    }

    #region static operations
    /// <summary>
    /// Deadline equals operation date plus the document type's DeadlineDays; with 14 days, the
    /// deadline falls 14 days after the operation date. Without an operation date the deadline is
    /// left unchanged, but the settlement marker is still recomputed.
    /// </summary>
    private void UpdateDeadline(InventoryDocument doc)
    {
      var documentType = this.documentTypeRepository.GetByDocumentCode(doc.DocumentTypeShortcut.Value);
      if (doc.OperationDate.Value.HasValue)
        doc.Deadline.Value = doc.OperationDate.Value.Value.AddDays(documentType.DeadlineDays);

      UpdateSettlementMarker(doc);
    }

    /// <summary>
    /// Only for documents that are not corrections. Without related trade documents, an issue date
    /// on the deadline's day gives marker 1 and CustomSettlement 0 for internal types, 2 for
    /// others. Any other date, or no issue date, gives marker 0 and CustomSettlement 1 for internal
    /// types, 0 for others. With related trade documents, only the marker is set, to 1.
    /// </summary>
    private void UpdateSettlementMarker(InventoryDocument inventoryDocument)
    {
      if (!inventoryDocument.IsCorrection.Value && !inventoryDocument.HasRelatedTradeDocuments.Value)
      {
          if (inventoryDocument.IssueDate.Value.HasValue && inventoryDocument.IssueDate.Value.Value.Date == inventoryDocument.Deadline.Value.Date)
          {
              inventoryDocument.CustomSettlement.Value = (short)(inventoryDocument.IsInternalDocumentType ? 0 : 2);
              inventoryDocument.SettlementMarker.Value = 1;
          }
          else
          {
              inventoryDocument.CustomSettlement.Value = (short)(inventoryDocument.IsInternalDocumentType ? 1 : 0);
              inventoryDocument.SettlementMarker.Value = 0;
          }
      }
      else if (!inventoryDocument.IsCorrection.Value)
      {
          inventoryDocument.SettlementMarker.Value = 1;
      }
    }
    #endregion static operations

    // hierarchiczne zależności operacji na dokumencie od operacji na jego pozycjach
    #region dependent operations
    public override IList<DataOperation> GetOperations(string dataXPath)
    {
      // Base operations for the path are merged with the ones added here, so registration
      // inherited from the base class is kept.
      var dependentOperation = base.GetOperations(dataXPath);

      var operations = new List<DataOperation>();
      var tags = new[] { "BuildIn", "WithUI" };
      if (dataXPath == INVENTORY_DOCUMENT_XPATH)
      {
        operations.AddRange(new[]
                    {
                        new DataOperation(dataXPath, "ValueChanged") { ExecutionPriority = BaseDocumentDataOperationsServiceWithGUI.ValueChangedExecutionPriority + 1 },
                        new DataOperation(dataXPath, "Update"),
                        new DataOperation(dataXPath, "QueryLock"),
                        new DataOperation(dataXPath, "AddItemToList", tags),
                        new DataOperation(dataXPath, "PrepareOperationParameters", tags),
                        new DataOperation(dataXPath, "AddItemsFromCardIndex", tags),
                        new DataOperation(dataXPath, "AddItemsFromClipboard", tags),
                        new DataOperation(dataXPath, "CopyItemsToClipboard", tags),
                        new DataOperation(dataXPath, "ShowAutoFilterRow", tags),
                        new DataOperation(dataXPath, "HideAutoFilterRow", tags),
                        new DataOperation(dataXPath, "Issue", tags) { UpdateRecordBeforeExecution = true },
                        new DataOperation(dataXPath, "CancelDocument", tags) { ExecutionPriority = 100 },
                        new DataOperation(dataXPath, "IssueInternalInvoice", tags),
                        new DataOperation(dataXPath, "QueryBasUpdate", tags)
        });
      }
      else if (dataXPath == INVENTORY_POSITIONS_XPATH)
      {
        operations.Add(new DataOperation(dataXPath, "AddRelatedTradePositions", tags));
      }
      else if (dataXPath == INVENTORY_DOCUMENT_XPATH_DOCUMENTPOSITIONS_QUANTITY)
      {
        operations.Add(new DataOperation(dataXPath, "ShowPositionDeliveryDetails", tags) { UpdateRecordBeforeExecution = true });
      }

      return Merge(dependentOperation, operations);
    }

    /// <summary>
    /// Lists the three paths this service registers operations for; each access builds a new array.
    /// </summary>
    public static IList<string> DataXPaths => new[]
    {
        INVENTORY_DOCUMENT_XPATH,
        INVENTORY_POSITIONS_XPATH,
        INVENTORY_DOCUMENT_XPATH_DOCUMENTPOSITIONS_QUANTITY
    };
    #endregion dependent operations
  }
}
