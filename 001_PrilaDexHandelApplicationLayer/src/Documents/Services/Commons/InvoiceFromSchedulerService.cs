/*
 * Turns selected recurring-invoice templates into new sale documents, either issued at once or
 * left in the buffer. Both public entry points load the templates, ask the user to confirm, then
 * copy each template's source document through IORecIssueInvoiceToBuffer. That method resets the
 * copy's identity and dates, expands product macros into position descriptions, saves it, and
 * copies dimensions and other parties from the source. The issuing path then validates and issues
 * each copy and records the outcome on the template. Errors are gathered across the whole batch
 * and shown in one window at the end.
 */
using PrilaDex.Users.Interfaces.Services;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.Entities.InvoiceTemplate;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.InvoiceTemplate;
using PrilaDex.Handel.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Dimensioning.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons;

public class InvoiceFromSchedulerService : IInvoiceFromSchedulerService
{
    private readonly IShowMessage showMessage;
    private readonly IIORecService iORecService;
    private readonly IIssueSaleDocumentService issueDocumentService;
    private readonly IMetadataDTOFactory metadataDTOFactory;
    private readonly ISchedulerInvoiceTemplateRepository schedulerInvoiceTemplateRepository;
    private readonly IValidationInfoUIService validationInfoUIService;
    private readonly ILoginService _loginService;
    private readonly IDimensioningService _dimensioningService;
    private readonly IRegisterMethodService _registerMethodService;
    private readonly IKsefOtherPartyRepository _ksefOtherPartyRepository;

    public InvoiceFromSchedulerService(IShowMessage showMessage,
        IIORecService iORecService,
        IIssueSaleDocumentService issueDocumentService,
        IMetadataDTOFactory metadataDTOFactory,
        ISchedulerInvoiceTemplateRepository schedulerInvoiceTemplateRepository,
        IValidationInfoUIService validationInfoUIService,
        ILoginService loginService,
        IDimensioningService dimensioningService,
        IRegisterMethodService registerMethodService,
        IKsefOtherPartyRepository ksefOtherPartyRepository)
    {
        this.showMessage = showMessage;
        this.iORecService = iORecService;
        this.issueDocumentService = issueDocumentService;
        this.metadataDTOFactory = metadataDTOFactory;
        this.schedulerInvoiceTemplateRepository = schedulerInvoiceTemplateRepository;
        this.validationInfoUIService = validationInfoUIService;
        this._loginService = loginService;
        this._dimensioningService = dimensioningService;
        this._registerMethodService = registerMethodService;
        this._ksefOtherPartyRepository = ksefOtherPartyRepository;
    }

    /// <summary>
    /// Returns the ids of every buffer copy created, including copies that later failed validation
    /// or issuing. It returns null when nothing was selected, no templates were found or the user
    /// declined.
    /// </summary>
    public List<int> IssueInvoice(List<int> schedulerIds)
    {
        // An empty selection returns null rather than an empty list, so callers must handle null
        // as well as an empty list.
        if (schedulerIds.Count == 0)
        {
            showMessage.ShowWarning("Nie wybrano żadnych propozycji faktur cyklicznych.");
            return null;
        }

        List<string> validationErrors = new List<string>();
        List<int> documentIds = new List<int>();

        List<SchedulerInvoiceTemplateEntity> schedulersInvoiceTemplates = schedulerInvoiceTemplateRepository.GetSchedulerInvoiceTemplates(schedulerIds);

        if (schedulersInvoiceTemplates == null || schedulersInvoiceTemplates.Count == 0)
        {
            return null;
        }

        // Nothing is created or changed until the user answers Yes.
        if (showMessage.ShowQuestion("Program wystawi dokumenty sprzedaży z wybranych przez użytkownika propozycji faktur cyklicznych, nadajac im nowe numery, zgodnie z obowiązujacymi w firmie parametrami pracy oraz ustawieniami.", "Wystawianie dokumentów") != MessageResult.Yes)
        {
            return null;
        }

        foreach (SchedulerInvoiceTemplateEntity schedulerInvoiceTemplate in schedulersInvoiceTemplates)
        {
            SaleDocument saleDocument = GetSaleDocument(schedulerInvoiceTemplate.DocId);

            // A source document that cannot be read is skipped silently, with no entry in the
            // error list.
            if (saleDocument == null)
            {
                continue;
            }

            (bool canIssueDoc, string message) = issueDocumentService.CheckPermissionsToIssueDoc(saleDocument.PayRegistryId.Value);
            // Permission and stock-quantity checks run on the source document before any copy
            // exists, so a failed check leaves no buffer document behind.
            if (!canIssueDoc)
            {
                validationErrors.Add(message);
                continue;
            }

            (canIssueDoc, message) = issueDocumentService.CheckQuantityAboveInventoryAmount(saleDocument);
            if (!canIssueDoc)
            {
                validationErrors.Add(message);
                continue;
            }

            int newDocumentId = IORecIssueInvoiceToBuffer(schedulerInvoiceTemplate, saleDocument);
            // Zero from the copy step means no document was saved, so the template stays
            // untouched.
            if (newDocumentId == 0)
            {
                continue;
            }

            // The id is recorded before validation, so the result can include documents that were
            // not issued.
            documentIds.Add(newDocumentId);
            SaleDocument doc = GetSaleDocument(newDocumentId);

            if (doc == null)
            {
                continue;
            }

            // The copy is re-read from storage and validated; only messages with Error severity
            // block issuing, and warnings are ignored.
            IList<DataFieldMessage> messages = doc.DoValidate(null).Messages;

            List<string> errors = messages.Where(m => m.Severity == MessageSeverity.Error).Select(e => e.Message).ToList();

            if (errors.Any())
            {
                validationErrors.AddRange(errors);
                // The template keeps the new document id with the Error state, so the failed copy
                // remains linked to it.
                UpdateSchedulerInvoiceTemplate(schedulerInvoiceTemplate, newDocumentId, SchedulerInvoiceDocStateEnum.Error);
                continue;
            }

            (bool issueDoc, _) = issueDocumentService.IssueDocument(doc, false, 92);

            // If issuing fails, the template is not updated, and no message is added to the error
            // list.
            if (issueDoc)
            {
                UpdateSchedulerInvoiceTemplate(schedulerInvoiceTemplate, newDocumentId, SchedulerInvoiceDocStateEnum.Issued);
            }
        }

        // Runs once after the loop; nothing is shown when no errors were collected.
        ShowValidationWindow(validationErrors);

        return documentIds;
    }

    /// <summary>
    /// Creates buffer copies only, without the permission, quantity or validation checks used by
    /// IssueInvoice. Each saved copy is linked to its template with the Error state.
    /// </summary>
    public List<int> IssueInvoiceToBuffer(List<int> schedulerIds)
    {
        if (schedulerIds.Count == 0)
        {
            showMessage.ShowWarning("Nie wybrano żadnych propozycji faktur cyklicznych.");
            return null;
        }

        List<int> documentIds = new List<int>();

        List<SchedulerInvoiceTemplateEntity> schedulersInvoiceTemplates = schedulerInvoiceTemplateRepository.GetSchedulerInvoiceTemplates(schedulerIds);

        if (schedulersInvoiceTemplates == null || schedulersInvoiceTemplates.Count == 0)
        {
            return null;
        }

        if (showMessage.ShowQuestion("Program utworzy w buforze dokumenty sprzedaży z wybranych przez użytkownika propozycji faktur cyklicznych, nadajac im nowe numery, zgodnie z obowiązujacymi w firmie parametrami pracy oraz ustawieniami.", "Tworzenie dokumentów do bufora") != MessageResult.Yes)
        {
            return null;
        }

        foreach (SchedulerInvoiceTemplateEntity schedulerInvoiceTemplate in schedulersInvoiceTemplates)
        {
            SaleDocument saleDocument = GetSaleDocument(schedulerInvoiceTemplate.DocId);

            if (saleDocument == null)
            {
                continue;
            }

            int newDocumentId = IORecIssueInvoiceToBuffer(schedulerInvoiceTemplate, saleDocument);
            if (newDocumentId == 0)
            {
                continue;
            }

            UpdateSchedulerInvoiceTemplate(schedulerInvoiceTemplate, newDocumentId, SchedulerInvoiceDocStateEnum.Error);

            documentIds.Add(newDocumentId);
        }

        return documentIds;
    }

    /// <summary>
    /// Mutates the loaded source document into a new buffer document and returns the saved id. It
    /// returns zero when the save reports no id.
    /// </summary>
    private int IORecIssueInvoiceToBuffer(SchedulerInvoiceTemplateEntity schedulerInvoiceTemplate, SaleDocument doc)
    {
        // The source id is captured before it is cleared, because dimensions and other parties are
        // copied from it after saving.
        var fromDocId = doc.Id.Value;
        // Identity, number, series, payment deadline, settled cash and KSeF fields are cleared so
        // the copy does not carry the source's values.
        doc.Id.Value = 0;
        doc.DocumentNumber.Value = "";
        doc.SeriesNo.Value = 0;
        doc.IssueDate.Value = schedulerInvoiceTemplate.CreateDate;
        doc.OperationDate.Value = schedulerInvoiceTemplate.SaleDate;
        doc.PaymentDeadline.Value = null;
        doc.CashSettled.Value = 0;
        // This must follow the two date assignments above, because it is computed from the new
        // issue and operation dates.
        doc.InRegisterDate.Value = _registerMethodService.CalculateInRegisterDate(doc, doc.IssueDate.Value, doc.OperationDate.Value, doc.SaleRegister.Value);
        doc.PublishInventoryDocumentMode.Value = 2;
        doc.DataWystawieniaKsef.Value = null;
        doc.NumberKsef.Value = "";
        doc.StatusKsef.Value = 0;

        // Position ids are cleared for the same reason as the header id. Each product's
        // recurring-invoice template is expanded against the new issue date.
        IList<SalePosition> documentsRows = doc.DocumentPositions.GetItems<SalePosition>();
        foreach (SalePosition position in documentsRows)
        {
            position.Id.Value = 0;
            var productId = position.ProductId.Value;
            Product product = metadataDTOFactory.Empty<Product>();
            product.Read(productId);
            if (product.IsValid() && !string.IsNullOrEmpty(product.RecurringInvoiceTemplate.Value))
            {
                // For example, a template "for #MS" with an issue date in March appends a space
                // plus "for" and March's month name in the current culture. A null issue date
                // expands as DateTime.MinValue.
                position.Description.Value = position.Description.Value + " " + ProcessMacros(product.RecurringInvoiceTemplate.Value, doc.IssueDate.Value.GetValueOrDefault());
            }
        }

        // The first save returns the new document id, which is used to re-read the stored document
        // with its assigned position ids.
        var savedDoc = iORecService.Save_SaleDocumentBuffor(doc);

        //musimy zaktualizować id i idwzajemne positions, bo będą wystawiane tymi samymi aswami dalej
        SaleDocument savedSaleDoc = GetSaleDocument(savedDoc);
        // Saved positions are matched to in-memory positions by NodeId, not by list order.
        doc.Id.Value = savedSaleDoc.Id.Value;
        foreach (var position in documentsRows)
        {
            position.Id.Value = savedSaleDoc.DocumentPositions.GetItems<SalePosition>().FirstOrDefault(x => x.NodeId.Value == position.NodeId.Value).Id.Value;
        }

        // Custom fields are saved in a second call, after the header and position ids point at the
        // stored records.
        savedDoc = iORecService.Save_SaleDocumentBufforCustomFields(doc);

        IDimensioningHMService dimensioningHMService = _dimensioningService.GetDimensioningHMService(savedSaleDoc.XPath);
        // Dimensions are copied only when a dimensioning service exists for the document's path,
        // and they are attributed to the current user.
        dimensioningHMService?.CopyDimensionsFromBaseDocument(savedSaleDoc.Id.Value, _loginService.CurrentUser.Id, fromDocId, "");

        _ksefOtherPartyRepository.CopyOtherParties(fromDocId, savedDoc);

        return savedDoc;
    }

    /// <summary>
    /// Stores the new document id and state on the entity and persists it immediately.
    /// </summary>
    private void UpdateSchedulerInvoiceTemplate(SchedulerInvoiceTemplateEntity schedulerInvoiceTemplate, int newDocumentId, SchedulerInvoiceDocStateEnum StateDoc)
    {
        schedulerInvoiceTemplate.NewIdDk = newDocumentId;
        schedulerInvoiceTemplate.StateDoc = StateDoc;
        schedulerInvoiceTemplateRepository.UpdateSchedulerInvoiceTemplate(schedulerInvoiceTemplate);
    }

    /// <summary>
    /// Returns null instead of an invalid empty object when the read fails.
    /// </summary>
    private SaleDocument GetSaleDocument(int documentId)
    {
        SaleDocument doc = metadataDTOFactory.Empty<SaleDocument>();
        doc.Read(documentId);
        if (!doc.IsValid())
        {
            return null;
        }
        return doc;
    }

    /// <summary>
    /// Adds one summary error ahead of the individual errors, all attached to the SaleDocument root
    /// path.
    /// </summary>
    private void ShowValidationWindow(List<string> validationErrors)
    {
        List<DataFieldMessage> messages = new List<DataFieldMessage>();

        if (validationErrors.Count > 0)
        {
            messages.Add(new DataFieldMessage
            {
                Message = $"Nie udało się wystawić niektórych dokumentów.",
                Severity = MessageSeverity.Error,
                XPath = "SaleDocument".JoinWithRoot()
            });
            foreach (var error in validationErrors)
            {
                messages.Add(new DataFieldMessage { Message = error, Severity = MessageSeverity.Error, XPath = "SaleDocument".JoinWithRoot() });
            }

            validationInfoUIService.Show(messages, null, null, true, "Wystawianie dokumentów");
        }
    }

    private string GetMonthName(int month)
    {
        // Month names follow the current thread culture, so the text in position descriptions
        // depends on the user's locale.
        return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month);
    }

    //MS - nazwa miesiąca
    //M+1, M-1 lub M - numer miesiąca
    //R+1, R-1 lub R - rok
    private string ProcessMacros(string macro, DateTime issueDate)
    {
        string result = macro;
        DateTime now = DateTime.Now;
        // Longer tokens are replaced first, because "#MS" would otherwise be partly consumed by
        // "#M", and "#M-1" by "#M". For example, with an issue date of 10 January, #M-1 becomes 12
        // and #M+1 becomes 2.
        return result.Replace("#MS-1", GetMonthName(issueDate.AddMonths(-1).Month))
               .Replace("#MS+1", GetMonthName(issueDate.AddMonths(1).Month))
               .Replace("#MS", GetMonthName(issueDate.Month))
               .Replace("#M-1", issueDate.AddMonths(-1).Month.ToString())
               .Replace("#M+1", issueDate.AddMonths(1).Month.ToString())
               .Replace("#M", issueDate.Month.ToString())
               .Replace("#R-1", now.AddYears(-1).Year.ToString())
               .Replace("#R+1", now.AddYears(1).Year.ToString())
               .Replace("#R", now.Year.ToString());
    }
}
