/*
 * Provides the UI-side data operations for trade documents. GetOperations lists the operation
 * names available at a given XPath, CanExecuteOperation decides whether each one may run, and
 * ExecuteOperation sends each name to a private handler. Each handler rebuilds the document from
 * the operation arguments through documentAllocator, so no document state is kept in fields
 * between calls. Most handlers then open a window, dialog or external module and return the
 * document through metadataDTOFactory, so that edits made there reach the form. An operation name
 * must appear in both switches; a name missing from either one gets the not-implemented warning
 * result.
 */
using PrilaDex.App.Interfaces.DTO;
using PrilaDex.App.Interfaces.Enums;
using PrilaDex.App.Interfaces.Links;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System;
using System.Collections.Generic;
using System.Windows;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services;

/// <summary>
/// Holds only injected collaborators and static XPath strings, so consecutive operations on the
/// same instance do not affect each other.
/// </summary>
public class TradeBaseDocumentDataOperationsServiceWithGUI : IDataOperationsService
{
    private readonly IMetadataDTOFactory metadataDTOFactory;
    private readonly IMetadataFormOpener metadataFormOpener;
    private readonly IDocumentContractorDataViewer documentContractorDataViewer;
    private readonly IContractorGroupPermissionRepository contractorGroupPermissionRepository;
    /// <summary>
    /// Builds the typed document from ExecuteOperationArgs and resolves a document data name from
    /// an XPath; all document access goes through CreateInstance and GetDocumentDataName, which
    /// call it.
    /// </summary>
    private readonly IDocumentAllocator documentAllocator;
    /// <summary>
    /// Opens the JPK_V7 attribute chooser. It returns a success flag and a message, and passes the
    /// chosen value back through an out parameter.
    /// </summary>
    private readonly IJPK_V7ServiceWithGui jPK_V7ServiceWithGui;
    private readonly IDocumentInRdfDispatcher documentInRdfDispatcher;
    private readonly IWorkParametersRepository workParametersRepository;
    /// <summary>
    /// Runs the VAT, VIES and KAS lookups for a NIP; each call returns a severity and message pair.
    /// </summary>
    private readonly IContractorStatusCheckerService contractorStatusCheckerService;
    private readonly IHmfNavigator hmfNavigator;
    /// <summary>
    /// Used both for the payment warning shown on Update and to show the KSeF status popup.
    /// </summary>
    private readonly IPopupUIService _popupUIService;
    private readonly IDataMetadataService _dataMetadataService;
    private readonly ITradeBasePositionCalculationService _tradeBasePositionCalculationService;
    private readonly IUIMetadataRepository _uIMetadataRepository;

    public TradeBaseDocumentDataOperationsServiceWithGUI(
        IMetadataDTOFactory metadataDTOFactory,
        IMetadataFormOpener metadataFormOpener,
        IDocumentContractorDataViewer documentContractorDataViewer,
        IContractorGroupPermissionRepository contractorGroupPermissionRepository,
        IDocumentAllocator documentAllocator,
        IJPK_V7ServiceWithGui jPK_V7ServiceWithGui,
        IDocumentInRdfDispatcher documentInRdfDispatcher,
        IWorkParametersRepository workParametersRepository,
        IContractorStatusCheckerService contractorStatusCheckerService,
        IHmfNavigator hmfNavigator,
        IPopupUIService popupUIService,
        IDataMetadataService dataMetadataService,
        ITradeBasePositionCalculationService tradeBasePositionCalculationService,
        IUIMetadataRepository uIMetadataRepository)
    {
        this.metadataDTOFactory = metadataDTOFactory;
        this.metadataFormOpener = metadataFormOpener;
        this.documentContractorDataViewer = documentContractorDataViewer;
        this.contractorGroupPermissionRepository = contractorGroupPermissionRepository;
        this.documentAllocator = documentAllocator;
        this.jPK_V7ServiceWithGui = jPK_V7ServiceWithGui;
        this.documentInRdfDispatcher = documentInRdfDispatcher;
        this.workParametersRepository = workParametersRepository;
        this.contractorStatusCheckerService = contractorStatusCheckerService;
        this.hmfNavigator = hmfNavigator;
        _popupUIService = popupUIService;
        _dataMetadataService = dataMetadataService;
        _tradeBasePositionCalculationService = tradeBasePositionCalculationService;
        _uIMetadataRepository = uIMetadataRepository;
    }

    private static readonly string SaleDocumentRoot = XPathExtensions.JoinWithRoot("SaleDocument");
    private static readonly string ForeignOrderDocumentRoot = XPathExtensions.JoinWithRoot("ForeignOrderDocument");
    /// <summary>
    /// These paths are matched by exact string equality in GetOperations, so they must be built in
    /// the same JoinWithRoot form as the XPaths the metadata layer passes in.
    /// </summary>
    private static readonly string PC_JPK_V7_XPath = XPathExtensions.JoinWithRoot("PurchaseDocument", "JPK_V7");
    private static readonly string SP_JPK_V7_XPath = XPathExtensions.JoinWithRoot("SaleDocument", "JPK_V7");
    private static readonly string SALE_DOCUMENT_STATUS_KSEF_XPATH= XPathExtensions.JoinWithRoot("SaleDocument", "StatusKsef");
    private static readonly string PURCHASE_DOCUMENT_STATUS_KSEF_XPATH = XPathExtensions.JoinWithRoot("PurchaseDocument", "StatusKsef");

    public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
    {
        // A null OperationParams gives a null bool?, and GetValueOrDefault turns that into false,
        // so the operation is treated as not being edited.
        var editMode = ((bool?)operationArgs.OperationParams?["IsEdited"]).GetValueOrDefault();
        // The document is built here for every operation name, even the ones whose decision does
        // not use it.
        var doc = CreateInstance(operationArgs);
        var contractorDataVerificationSource = workParametersRepository.GetContractorDataVerificationSource();
        // Only the ChackStatusInKAS source enables the KAS check, and any other source enables the
        // VAT check instead, so just one of the two is offered at a time.
        var hasContractorDataVerification = contractorDataVerificationSource == ContractorDataVerificationSource.ChackStatusInKAS;
        switch (operationArgs.OperationName)
        {
            // These names are always allowed at this stage; the group permission and missing-NIP
            // checks happen later, in ExecuteOperation and its handlers.
            case "ShowVatRegisters":
            case "ShowContractorDetails":
            case "ShowContractorAddress":
            case "ShowNonPayerContractorDetails":
            case "ShowNonPayerContractorAddress":
            case "ShowReceiverAddress":
            case "CheckStatusInVatVies":
            case "DocumentInFK":
                return Result.CanExecute(operationArgs);
            case "CheckStatusInVat":
                return new OperationResult(operationArgs, !hasContractorDataVerification);
            case "CheckStatusInKas":
                return new OperationResult(operationArgs, hasContractorDataVerification);
            // JPK_V7 attributes can be changed only while the form is in edit mode.
            case "ChangeJPK_V7":
                return IsEditMode(operationArgs);

            case "DocumentDetailsInRDF":
                return Result.CanExecute(operationArgs, () => doc.CanShowDocumentDetailsInRdf());
            case "CopyNumberKsefToClipboard":
                return new OperationResult(operationArgs, true);
            // Update is allowed only for an issued document that is being edited; it is the
            // trigger for WarnAboutNoAutoPaymentsUpdate.
            case "Update":
                return Result.CanExecute(operationArgs,() => editMode && doc.IsIssued.Value);
            case "ChangeKsefStatus":
                return new OperationResult(operationArgs, true);
            // An unknown name does not simply return false; it returns a warning result that names
            // the operation and the XPath.
            default:
                return ExecuteOperationNotImplemented(operationArgs);
        }
    }
    
    /// <summary>
    /// Opens the document in the FK module using its id and its document table code cast to short,
    /// then returns the document unchanged as the result.
    /// </summary>
    private OperationResult ExecuteDocumentInFK(ExecuteOperationArgs operationArgs, TradeBaseDocument doc)
    {
        var documentTable = doc.GetDocumentTable();
        hmfNavigator.ShowDocumentInFK(doc.Id.Value, (short)documentTable);
        return metadataDTOFactory.GetResult(doc, operationArgs);
    }

    /// <summary>
    /// Reads IsEdited in the same way as CanExecuteOperation and uses the flag itself as the
    /// can-execute value.
    /// </summary>
    private OperationResult IsEditMode(ExecuteOperationArgs operationArgs)
    {
        var editMode = ((bool?)operationArgs.OperationParams?["IsEdited"]).GetValueOrDefault();
        return new OperationResult(operationArgs, editMode);
    }

    /// <summary>
    /// Public and shared by both dispatch methods. It returns a Warning-severity result instead of
    /// throwing.
    /// </summary>
    public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
    {
        return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Warning);
    }

    /// <summary>
    /// The two contractor-details cases check group permission on the relevant id first; without
    /// that permission they return an Error result and open no form.
    /// </summary>
    public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
    {
        var editMode = ((bool?)operationArgs.OperationParams?["IsEdited"]).GetValueOrDefault();
        var doc = CreateInstance(operationArgs);

        switch (operationArgs.OperationName)
        {
            case "ShowVatRegisters":
                return ShowVatRegisters(operationArgs);
            case "ShowContractorDetails":
                if (!contractorGroupPermissionRepository.HasPermission(doc.ReceiverId.Value))
                {
                    return Result.Error(operationArgs, "Brak uprawnienia do grupy, w której znajduje się kontrahent.");
                }
                return ShowContractorDetails(operationArgs);
            case "ShowNonPayerContractorDetails":
                if (!contractorGroupPermissionRepository.HasPermission(doc.NonPayerContractorId.Value))
                {
                    return Result.Error(operationArgs, "Brak uprawnienia do grupy, w której znajduje się kontrahent.");
                }
                return ShowNonPayerContractorDetails(operationArgs);
            case "ShowContractorAddress":
                // The raw edit flag is passed to the address handlers, and each handler narrows it
                // further for the dialog.
                return ShowContractorAddress(operationArgs, editMode);
            case "ShowReceiverAddress":
                return ShowReceiverAddress(operationArgs, editMode);
            case "ShowNonPayerContractorAddress":
                return ShowNonPayerContractorAddress(operationArgs, editMode);
            case "ChangeJPK_V7":
                return ShowJPK_V7Attributes(operationArgs);

            case "DocumentDetailsInRDF":
                return ShowDocumentDetailsInRDF(operationArgs);
            // All three checks share one handler, which switches on the operation name again to
            // pick the service call.
            case "CheckStatusInVat":
            case "CheckStatusInKas":
            case "CheckStatusInVatVies":
                return ExecuteCheckStatus(operationArgs);
            case "DocumentInFK":
                return ExecuteDocumentInFK(operationArgs, doc);
            case "CopyNumberKsefToClipboard":
                return CopyNumberKsefToClipboard(operationArgs);
            // Update changes no data here; it may only show a warning before returning the edited
            // document.
            case "Update":
                return WarnAboutNoAutoPaymentsUpdate(operationArgs, doc);
            case "ChangeKsefStatus":
                return ExecuteChangeKsefStatus(operationArgs);
            default:
                return ExecuteOperationNotImplemented(operationArgs);
        }
    }

    /// <summary>
    /// Compares the edited document with the version stored under the same id. It warns only when
    /// the document is issued, has at least one payment, and a change affects what those payments
    /// depend on.
    /// </summary>
    private OperationResult WarnAboutNoAutoPaymentsUpdate(ExecuteOperationArgs operationArgs, TradeBaseDocument doc)
    {
        if (doc.IsIssued.Value && doc.Payments.Count > 0)
        {
            // An empty instance of the same element name and runtime type is created so that Read
            // loads the stored version without overwriting the edited document.
            var originalDocument = metadataDTOFactory.Empty(doc.ElementName, doc.GetType()) as TradeBaseDocument;
            originalDocument.Read(doc.Id.Value, null);
            // If the stored document cannot be read as valid, no warning is shown and the edit
            // goes on silently.
            if (originalDocument.IsValid())
            {
                // There are two triggers. The first is a different contractor id. The second is a
                // stored ToPay of zero together with a nonzero edited ToPay. Example: stored 0 and
                // edited 150 warns; stored 100 and edited 150 with the same contractor does not
                // warn.
                if (originalDocument.ContractorId.Value != doc.ContractorId.Value
                    || (originalDocument.ToPay.Value == 0 && doc.ToPay.Value != 0))
                {
                    _popupUIService.ShowWarning("Podczas edycji wystawionego dokumentu program nie uaktualnia automatycznie płatności.\nProszę sprawdzić czy stan rozrachunków dokumentu jest prawidłowy.");
                }
            }
        }

        // The edited document is returned whether or not the warning was shown.
        return metadataDTOFactory.GetResult(doc, operationArgs);
    }

    /// <summary>
    /// Opens the VAT registers for the document's id, table code and name. The result carries no
    /// document data, so the form receives nothing back.
    /// </summary>
    private OperationResult ShowVatRegisters(ExecuteOperationArgs operationArgs)
    {
        var docToOpen = CreateInstance(operationArgs);
        hmfNavigator.OpenVatRegisters(docToOpen.Id.Value, (short)docToOpen.GetDocumentTable(), docToOpen.Name.Value);
        return new OperationResult(operationArgs);
    }

    private OperationResult ExecuteCheckStatus(ExecuteOperationArgs operationArgs)
    {
        var doc = CreateInstance(operationArgs);
        // A null or empty NIP stops the check before any service call and returns an Error result.
        if (string.IsNullOrEmpty(doc.ContractorData.NIP.Value))
        {
            return Result.Error(operationArgs, "Brak NIP.");
        }

        // Any exception from the checker becomes an Error result that carries the exception
        // message, so a failing external lookup does not propagate to the caller.
        try
        {
            // If the name matches none of the three cases, these defaults stay in place, and the
            // method falls through to returning the contractor data.
            var severity = MessageSeverity.Ok;
            var message = "";

            switch (operationArgs.OperationName)
            {
                case "CheckStatusInVat":
                    (severity, message) = contractorStatusCheckerService.CheckStatusInVat(doc.ContractorData.NIP.Value);
                    break;
                case "CheckStatusInVatVies":
                    (severity, message) = contractorStatusCheckerService.CheckStatusInVatVies(doc.ContractorData.NIP.Value);
                    break;
                case "CheckStatusInKas":
                    (severity, message) = contractorStatusCheckerService.CheckStatusInKas(doc.ContractorData.NIP.Value, doc.ContractorId.Value.GetValueOrDefault());
                    break;
            }

            // Only an Ok severity with non-empty text becomes a plain message result. Every other
            // outcome returns doc.ContractorData as the result, and the severity and message are
            // not passed on.
            if (severity == MessageSeverity.Ok && !string.IsNullOrEmpty(message))
            {
                return Result.Ok(operationArgs, message);
            }

            return metadataDTOFactory.GetResult(doc.ContractorData, operationArgs);
        }
        catch (Exception ex)
        {
            return Result.Error(operationArgs, "Błąd pobierania danych z serwisu.\n" + ex.Message);
        }
    }

    /// <summary>
    /// Shows the document details in RDF through the dispatcher and returns the document.
    /// </summary>
    private OperationResult ShowDocumentDetailsInRDF(ExecuteOperationArgs operationArgs)
    {
        var doc = CreateInstance(operationArgs);
        documentInRdfDispatcher.ShowDocumentDetailsInRdf(doc);
        return metadataDTOFactory.GetResult(doc, operationArgs);
    }

    private OperationResult ShowContractorAddress(ExecuteOperationArgs operationArgs, bool editMode)
    {
        var doc = CreateInstance(operationArgs);
        // A contractor id of null or 0 counts as a new contractor for the dialog.
        var newContractor = doc.ContractorId.Value == null || doc.ContractorId.Value == 0;
        // This XML snapshot is taken before the dialog opens so that changes can be detected later
        // by string comparison.
        var oldXml = doc.ContractorData.Xml;

        // Editing in the dialog is allowed only in edit mode, and not for advance invoices or
        // bonus corrections. The return value tells whether the dialog reports the data as
        // updated.
        var contractorDataUpdated = documentContractorDataViewer.ShowContractorData(
            doc.ContractorData, 
            newContractor, 
            editMode && !doc.IsAdvanceInvoice() && !doc.IsBonusCorrection.Value, 
            doc.CreatedFromReceipt.Value,
            doc.IsCorrection.Value, 
            doc.IsAdvanceInvoice());

        // Both conditions must hold: the dialog reported an update and the XML actually differs
        // from the snapshot.
        if (contractorDataUpdated && !doc.ContractorData.Xml.Equals(oldXml))
        {
            // The old XML is restored for a moment so that the identity checks compare the
            // receiver and the non-payer with the contractor as it was before the edit, and the
            // edited XML is then put back. Without this swap, a receiver that matched the old
            // contractor would no longer match and would keep the stale data.
            var currentXml = doc.ContractorData.Xml;
            doc.ContractorData.Xml = oldXml;
            var updateReceiver = doc.AreContractorAndReceiverIdentical();
            var updateNonPayer = doc.AreContractorAndNonPayerContractorIdentical();
            doc.ContractorData.Xml = currentXml;

            if (updateReceiver)
            {
                // The receiver follows the contractor edit and is marked modified.
                doc.CopyContractorToReceiver();
                doc.ReceiverData.SetModified();

                // Setting the country to its own current value through SetValueWithValueChanged
                // sends it down the value-changed path with these operation arguments.
                if (doc.ShouldUpdateContractorCountry())
                    doc.ContractorData.Address.Country.SetValueWithValueChanged(doc.ContractorData.Address.Country.Value, operationArgs);
            }

            if (updateNonPayer)
            {
                doc.CopyContractorToNonPayerContractor();
                doc.NonPayerContractorData.SetModified();
            }
        }

        // Unlike the receiver and non-payer address handlers, this one sets
        // BreakOperationsSequence on its result; GetOperations gives this operation
        // ExecutionPriority 100.
        var result = metadataDTOFactory.GetResult(doc, operationArgs);
        result.BreakOperationsSequence = true;
        return result;
    }

    /// <summary>
    /// Uses the same dialog for the receiver data. Editing is blocked only for bonus corrections,
    /// not for advance invoices. The dialog's return value is ignored, and no other party is
    /// updated.
    /// </summary>
    private OperationResult ShowReceiverAddress(ExecuteOperationArgs operationArgs, bool editMode)
    {
        var doc = CreateInstance(operationArgs);
        var newContractor = doc.ReceiverId.Value == null || doc.ReceiverId.Value == 0;

        documentContractorDataViewer.ShowContractorData(
            doc.ReceiverData, 
            newContractor, 
            editMode && !doc.IsBonusCorrection.Value, 
            doc.CreatedFromReceipt.Value,
            doc.IsCorrection.Value, 
            doc.IsAdvanceInvoice());

        return metadataDTOFactory.GetResult(doc, operationArgs);
    }
    
    /// <summary>
    /// Mirrors ShowReceiverAddress for the non-payer contractor data, with the same editing rule,
    /// and ignores the dialog result in the same way.
    /// </summary>
    private OperationResult ShowNonPayerContractorAddress(ExecuteOperationArgs operationArgs, bool editMode)
    {
        var doc = CreateInstance(operationArgs);
        var newContractor = doc.NonPayerContractorId.Value == null || doc.NonPayerContractorId.Value == 0;

        documentContractorDataViewer.ShowContractorData(
            doc.NonPayerContractorData, 
            newContractor, 
            editMode && !doc.IsBonusCorrection.Value, 
            doc.CreatedFromReceipt.Value,
            doc.IsCorrection.Value, 
            doc.IsAdvanceInvoice());

        return metadataDTOFactory.GetResult(doc, operationArgs);
    }


    /// <summary>
    /// Opens the contractor card for ReceiverId, either in linked mode, where a record picked in
    /// the card can flow back to the field, or as a plain edit form. A receiver id of null or 0
    /// opens nothing.
    /// </summary>
    private OperationResult ShowContractorDetails(ExecuteOperationArgs operationArgs)
    {
        var doc = CreateInstance(operationArgs);
        var editMode = operationArgs.GetParam("IsEdited", false);
        var linkClient = operationArgs.GetParam<ILinkClient>("LinkClient");
        var useLinkAction = operationArgs.GetParam<object>("UseLinkAction");
        var parentXPath = operationArgs.DataXPath;
        OpenEditFormArgs args = null;
        // Linked mode needs all of the following: edit mode, a LinkClient, a UseLinkAction, a
        // document not related to an inventory document, and a nonzero receiver id. A document
        // that is not a SaleDocument counts as not related.
        if (editMode && linkClient != null && useLinkAction != null && !((doc as SaleDocument)?.RelatedToInventoryDocument.Value ?? false) && doc.ReceiverId.Value != null && doc.ReceiverId.Value != 0)
        {
            args = new OpenEditFormArgs("Contractor", FormState.EditItem, linkClient) { ItemId = doc.ReceiverId.Value.Value };
            const string linkActionArgumentName = "UseLinkAction";
            // An Action<OperationResult> is wrapped into an Action<UseLinkData>, and a null
            // selection calls nothing. A link action of any other type is passed on unchanged.
            if (useLinkAction is Action<OperationResult> linkActionX)
            {
                useLinkAction = new Action<UseLinkData>(data =>
                {
                    if (data != null)
                    {
                        // The wrapper maps the operation's own DataXPath to the chosen id.
                        // Example: with the ReceiverId XPath and a chosen id of 42, the result
                        // data maps that XPath to 42.
                        OperationResult operationResult = new OperationResult(
                            operationArgs,
                            new Dictionary<string, object> { [parentXPath] = data.Id });
                        linkActionX(operationResult);
                    }
                });
            }

            // The card index receives the data name and table name as named arguments, next to the
            // link action.
            args["DataName"] = "Contractor";
            args["TableName"] = "KH";
            args[linkActionArgumentName] = useLinkAction;
        }
        else if (doc.ReceiverId.Value != null && doc.ReceiverId.Value != 0)
        {
            // Plain mode opens the same form without a link client, so no selection flows back.
            args = new OpenEditFormArgs("Contractor", FormState.EditItem);
            args["TableName"] = "KH";
            args["DataName"] = "Contractor";
            args.ItemId = doc.ReceiverId.Value.Value;
        }

        // args is still null only when the receiver id is null or 0.
        if (args != null)
        {
            metadataFormOpener.CardIndexOpenForm(args);
        }

        return new OperationResult(operationArgs);
    }

    /// <summary>
    /// Mirrors ShowContractorDetails for NonPayerContractorId, with the same linked-mode
    /// conditions, the same wrapper and the same fallback.
    /// </summary>
    private OperationResult ShowNonPayerContractorDetails(ExecuteOperationArgs operationArgs)
    {
        var doc = CreateInstance(operationArgs);
        var editMode = operationArgs.GetParam("IsEdited", false);
        var linkClient = operationArgs.GetParam<ILinkClient>("LinkClient");
        var useLinkAction = operationArgs.GetParam<object>("UseLinkAction");
        var parentXPath = operationArgs.DataXPath;
        OpenEditFormArgs args = null;
        if (editMode && linkClient != null && useLinkAction != null && !((doc as SaleDocument)?.RelatedToInventoryDocument.Value ?? false) && doc.NonPayerContractorId.Value != null && doc.NonPayerContractorId.Value != 0)
        {
            args = new OpenEditFormArgs("Contractor", FormState.EditItem, linkClient) { ItemId = doc.NonPayerContractorId.Value.Value };
            const string linkActionArgumentName = "UseLinkAction";
            if (useLinkAction is Action<OperationResult> linkActionX)
            {
                useLinkAction = new Action<UseLinkData>(data =>
                {
                    if (data != null)
                    {
                        OperationResult operationResult = new OperationResult(
                            operationArgs,
                            new Dictionary<string, object> { [parentXPath] = data.Id });
                        linkActionX(operationResult);
                    }
                });
            }

            args["DataName"] = "Contractor";
            args["TableName"] = "KH";
            args[linkActionArgumentName] = useLinkAction;
        }
        else if (doc.NonPayerContractorId.Value != null && doc.NonPayerContractorId.Value != 0)
        {
            args = new OpenEditFormArgs("Contractor", FormState.EditItem);
            args["TableName"] = "KH";
            args["DataName"] = "Contractor";
            args.ItemId = doc.NonPayerContractorId.Value.Value;
        }

        if (args != null)
        {
            metadataFormOpener.CardIndexOpenForm(args);

        }

        return new OperationResult(operationArgs);
    }

    /// <summary>
    /// Copies only when a KSeF number is set. This is the WPF Clipboard from System.Windows, which
    /// has to be used from an STA thread.
    /// </summary>
    private OperationResult CopyNumberKsefToClipboard(ExecuteOperationArgs operationArgs)
    {
        var doc = CreateInstance(operationArgs);
        if(doc.NumberKsef.Value != null)
        {
            string text = doc.NumberKsef.Value;
            Clipboard.SetData(DataFormats.Text, text);
        }
        return new OperationResult(operationArgs);
    }

    /// <summary>
    /// Passes the current JPK_V7 value to the chooser. A false flag gives an Error result with the
    /// chooser's message. A true flag with a null value gives a plain Ok without data. Otherwise
    /// the new value is written and the document is returned.
    /// </summary>
    private OperationResult ShowJPK_V7Attributes(ExecuteOperationArgs args)
    {
        var doc = CreateInstance(args);

        var (result, message) = jPK_V7ServiceWithGui.ChooseAttributes(doc.JPK_V7.Value, out string newValue);
        if (!result)
        {
            return Result.Error(args, message);
        }
        else if(newValue != null)
        {
            doc.JPK_V7.Value = newValue;
            return metadataDTOFactory.GetResult(doc, args);
        }

        return Result.Ok(args);
    }

    /// <summary>
    /// Builds a status-change DTO with both the old and the new status set to the current status,
    /// then shows it in a popup. On OK, the popup's XML becomes the DTO, and its new status is
    /// copied to the document.
    /// </summary>
    private OperationResult ExecuteChangeKsefStatus(ExecuteOperationArgs operationArgs)
    {
        var doc = CreateInstance(operationArgs);
        var ksefStatusChange = metadataDTOFactory.Create<Handel.Interfaces.Metadata.DTO.ChangeDocumentKsefStatus>("ChangeDocumentKsefStatus", true);
        ksefStatusChange.OldStatusKsef.Value = doc.StatusKsef.Value;
        ksefStatusChange.NewStatusKsef.Value = doc.StatusKsef.Value;
        var result = ShowChangeKsefStatusWindow(ksefStatusChange);
        if (result.OperationResult == MessageResult.OK)
        {
            // The popup returns its edited state as XML, so Xml has to be reassigned before
            // NewStatusKsef reflects the user's choice.
            ksefStatusChange.Xml = result.ResultData;
            doc.StatusKsef.Value = ksefStatusChange.NewStatusKsef.Value;
            // A full-data result is returned rather than GetResult, unlike the other handlers.
            return metadataDTOFactory.GetFullDataResult(doc, operationArgs);
        }
        // Cancel or close leaves the document status unchanged and returns no document data.
        return new OperationResult(operationArgs, true);
    }

    /// <summary>
    /// The popup is built from the data and UI metadata named ChangeDocumentKsefStatus. It has OK
    /// and Cancel buttons, a fixed 400 by 200 normal window, and allows several open instances.
    /// </summary>
    private PopupServiceResult ShowChangeKsefStatusWindow(ChangeDocumentKsefStatus changeDocumentKsefStatus)
    {

        var popupServiceArgs = new PopupServiceArgs
        {
            DataMetadata = _dataMetadataService.GetDataMetadataXml("ChangeDocumentKsefStatus"),
            UiMetadata = _uIMetadataRepository.GetUIMetadata("ChangeDocumentKsefStatus"),
            InitialData = changeDocumentKsefStatus.Xml,
            PossibleButtons = PossibleResults.OKCancel,
            DataOperationsService = null
        };

        var presentationArgs = new PopupServicePresentationArgs
        {
            Title = "Zmiana statusu KSeF",
            Width = 400,
            Height = 200,
            WindowType = WindowType.Normal,
            IsSingleInstanceWindow = false
        };

        return _popupUIService.Show(popupServiceArgs, presentationArgs);
    }

    /// <summary>
    /// Rebuilds the whole operation list for the XPath on each lookup and then selects the
    /// operation by name.
    /// </summary>
    public DataOperation GetOperation(string dataXPath, string operationName)
    {
        return GetOperations(dataXPath).GetOperationByName(operationName);
    }

    /// <summary>
    /// An XPath whose document data name the allocator cannot resolve gets an empty list. Otherwise
    /// operations are added through exact string comparisons against paths built from that name.
    /// </summary>
    public IList<DataOperation> GetOperations(string dataXPath)
    {
        var operations = new List<DataOperation>();

        var documentDataName = GetDocumentDataName(dataXPath);
        if (string.IsNullOrEmpty(documentDataName))
        {
            return operations;
        }

        // Operations created without this array keep whatever execution types DataOperation
        // assigns by default.
        var executionTypes = new[] { "BuildIn", "WithUI" };
        // Any document root gets the RDF details and all three status checks; CanExecuteOperation
        // then decides which of the VAT and KAS checks is usable.
        if (dataXPath == XPathExtensions.JoinWithRoot(documentDataName))
        {
            operations.AddRange(new[]
            {
                new DataOperation(dataXPath, "DocumentDetailsInRDF", executionTypes),
                new DataOperation(dataXPath, "CheckStatusInKas", executionTypes),
                new DataOperation(dataXPath, "CheckStatusInVat", executionTypes),
                new DataOperation(dataXPath, "CheckStatusInVatVies", executionTypes),
            });
        }

        // Only the sale and purchase roots get FK, the VAT registers and Update; Update gets
        // ExecutionPriority 100.
        if (dataXPath == XPathExtensions.JoinWithRoot("SaleDocument") || dataXPath == XPathExtensions.JoinWithRoot("PurchaseDocument"))
        {
            operations.Add(new DataOperation(dataXPath, "DocumentInFK", executionTypes));
            operations.Add(new DataOperation(dataXPath, "ShowVatRegisters"));
            operations.Add(new DataOperation(dataXPath, "Update", executionTypes) { ExecutionPriority = 100 });
        }

        // Field paths are built from the resolved name. For SaleDocument, the path built from
        // SaleDocument and ReceiverId gets ShowContractorDetails as a direct link.
        if (dataXPath == XPathExtensions.JoinWithRoot(documentDataName, "ReceiverId"))
        {
            operations.Add(new DataOperation(dataXPath, "ShowContractorDetails") { LinkType = LinkType.DirectLink });
        }

        if (dataXPath == XPathExtensions.JoinWithRoot(documentDataName, "NonPayerContractorId"))
        {
            operations.Add(new DataOperation(dataXPath, "ShowNonPayerContractorDetails") { LinkType = LinkType.DirectLink });
        }

        if (dataXPath == XPathExtensions.JoinWithRoot(documentDataName, "ContractorData", "Name"))
        {
            operations.Add(new DataOperation(dataXPath, "ShowContractorAddress") { ExecutionPriority = 100 });
        }

        if (dataXPath == XPathExtensions.JoinWithRoot(documentDataName, "ReceiverData", "Name"))
        {
            operations.Add(new DataOperation(dataXPath, "ShowReceiverAddress"));
        }

        if (dataXPath == XPathExtensions.JoinWithRoot(documentDataName, "NonPayerContractorData", "Name"))
        {
            operations.Add(new DataOperation(dataXPath, "ShowNonPayerContractorAddress"));
        }

        if (dataXPath == XPathExtensions.JoinWithRoot(documentDataName, "NumberKsef"))
        {
            operations.Add(new DataOperation(dataXPath, "CopyNumberKsefToClipboard"));
        }
        // The JPK_V7 and KSeF status operations are tied to fixed sale and purchase paths, not to
        // the resolved data name.
        if (dataXPath == SP_JPK_V7_XPath || dataXPath == PC_JPK_V7_XPath)
        {
            operations.Add(new DataOperation(dataXPath, "ChangeJPK_V7"));
        }

        if (dataXPath == SALE_DOCUMENT_STATUS_KSEF_XPATH || dataXPath == PURCHASE_DOCUMENT_STATUS_KSEF_XPATH)
        {
            operations.Add(new DataOperation(dataXPath, "ChangeKsefStatus", executionTypes));
        }

        return operations;
    }

    /// <summary>
    /// A new array is built on every access. GetOperations never reads this list; operations come
    /// only from the comparisons made in GetOperations.
    /// </summary>
    public static IList<string> DataXPaths => new[]
    {
        XPathExtensions.JoinWithRoot("SaleDocument"),
        XPathExtensions.JoinWithRoot("SaleDocument", "ReceiverId"),
        XPathExtensions.JoinWithRoot("SaleDocument", "NonPayerContractorId"),
        XPathExtensions.JoinWithRoot("SaleDocument", "ShowVatRegisters"),
        XPathExtensions.JoinWithRoot("SaleDocument", "ContractorData", "Name"),
        XPathExtensions.JoinWithRoot("SaleDocument", "ReceiverData", "Name"),
        XPathExtensions.JoinWithRoot("SaleDocument", "NonPayerContractorData", "Name"),
        XPathExtensions.JoinWithRoot("SaleDocument", "NumberKsef"),
        SALE_DOCUMENT_STATUS_KSEF_XPATH,
        SP_JPK_V7_XPath,
        XPathExtensions.JoinWithRoot("ForeignOrderDocument"),
        XPathExtensions.JoinWithRoot("ForeignOrderDocument", "ReceiverId"),
        XPathExtensions.JoinWithRoot("ForeignOrderDocument", "ContractorData", "Name"),
        XPathExtensions.JoinWithRoot("ForeignOrderDocument", "ReceiverData", "Name"),
        XPathExtensions.JoinWithRoot("ForeignOrderDocument", "NonPayerContractorData", "Name"),
        XPathExtensions.JoinWithRoot("PurchaseDocument"),
        XPathExtensions.JoinWithRoot("PurchaseDocument", "ContractorData", "Name"),
        XPathExtensions.JoinWithRoot("PurchaseDocument", "NonPayerContractorId"),
        XPathExtensions.JoinWithRoot("PurchaseDocument", "NonPayerContractorData", "Name"),
        XPathExtensions.JoinWithRoot("PurchaseDocument", "ReceiverId"),
        XPathExtensions.JoinWithRoot("PurchaseDocument", "ReceiverData", "Name"),
        PURCHASE_DOCUMENT_STATUS_KSEF_XPATH,
        PC_JPK_V7_XPath,
        XPathExtensions.JoinWithRoot("OfferDocument"),
        XPathExtensions.JoinWithRoot("OfferDocument", "ContractorData", "Name"),
        XPathExtensions.JoinWithRoot("OfferDocument", "ReceiverId"),
        XPathExtensions.JoinWithRoot("OfferDocument", "NonPayerContractorId"),
        XPathExtensions.JoinWithRoot("OfferDocument", "ReceiverData", "Name"),
        XPathExtensions.JoinWithRoot("OfferDocument", "NonPayerContractorData", "Name"),
    };

    #region #User code
    /// <summary>
    /// Called at the start of CanExecuteOperation and ExecuteOperation, and again inside most
    /// handlers. Each call asks documentAllocator for a document built from the operation
    /// arguments.
    /// </summary>
    private TradeBaseDocument CreateInstance(ExecuteOperationArgs operationArgs)
    {
        return documentAllocator.Create<TradeBaseDocument>(operationArgs);
    }

    /// <summary>
    /// Resolves a data name such as SaleDocument from an XPath; a null or empty name makes
    /// GetOperations return an empty list.
    /// </summary>
    private string GetDocumentDataName(string dataXPath)
    {
        return documentAllocator.GetDocumentDataName(dataXPath);
    }

    #endregion
}
