/*
 * Warns when a sale document's contractor is over, or would go over, their merchant credit limit.
 * Callers pass an operation name to CanExecuteOperation and ExecuteOperation. Edit, ValueChanged
 * and Validation each build a SaleDocument DTO from the arguments, run a limit check and return
 * the DTO as the result. Changing the contractor field copies that contractor's limit flag, value
 * and currency onto the document, and later Edit and Validation checks read these stored values.
 * Edit and ValueChanged show a popup only when a work parameter enables it, Validation attaches a
 * warning instead, and documents for which IsAdvanceInvoice() is true are skipped by every check.
 */
namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
  using System;
  using System.Collections.Generic;

  using PrilaDex.Common.Interfaces;
  using PrilaDex.Common.Metadata.API.DTO;
  using PrilaDex.Common.Metadata.API.Extensions;
  using PrilaDex.Common.Metadata.API.Services;
  using PrilaDex.Handel.Interfaces.DBO.Documents;
  using PrilaDex.Handel.Interfaces.HmfInterop;
  using PrilaDex.Handel.Interfaces.Metadata.DTO;
  using PrilaDex.Handel.Interfaces.Metadata.Helpers;
  using PrilaDex.Handel.Interfaces.Repositories.Sales;
  using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
  using PrilaDex.Subjects.Interfaces.Contractors.Repositories;

  public class SaleDocumentContractorLimitDataOperationsService : IDataOperationsService
  {
    private readonly IMetadataDTOFactory metadataDTOFactory;
    private readonly IContractorsRepository contractorsRepository;
    private readonly ISaleDocumentRepository saleDocumentRepository;
    private readonly IPopupUIService popupUIService;
    private readonly IWorkParametersRepository workParametersRepository;
    private readonly IHmfNavigator hmfNavigator;
    public SaleDocumentContractorLimitDataOperationsService(
        IMetadataDTOFactory metadataDTOFactory,
        ISaleDocumentRepository saleDocumentRepository,
        IPopupUIService popupUIService,
        IContractorsRepository contractorsRepository,
        IWorkParametersRepository workParametersRepository,
        IHmfNavigator hmfNavigator)
    {

      this.metadataDTOFactory = metadataDTOFactory;
      this.saleDocumentRepository = saleDocumentRepository;
      this.popupUIService = popupUIService;
      this.contractorsRepository = contractorsRepository;
      this.workParametersRepository = workParametersRepository;
      this.hmfNavigator = hmfNavigator;
    }

    /// <summary>
    /// Edit and ValueChanged may always run, Validation only when IsEdited is true, and any other
    /// name gets the not-implemented error result. A null parameter dictionary counts as not
    /// edited.
    /// </summary>
    public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
    {
      bool isEditable = (bool?)operationArgs.OperationParams?["IsEdited"] ?? false;

      switch (operationArgs.OperationName)
      {
        case "ValueChanged":
        case "Edit":
          return new OperationResult(operationArgs, true);

        case "Validation":
          return new OperationResult(operationArgs, isEditable);

        default:
          return this.ExecuteOperationNotImplemented(operationArgs);
      }
    }

    /// <summary>
    /// Edit and Validation are dispatched whatever IsEdited says. Any other operation returns a
    /// result carrying only the IsEdited flag, unless it is a ValueChanged on an edited document.
    /// </summary>
    public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
    {
      switch (operationArgs.OperationName)
      {
        case "Edit":
          return this.OnEdit(operationArgs);

        case "Validation":
          return this.Validation(operationArgs);
      }

      bool isEdited = (bool?)operationArgs.OperationParams?["IsEdited"] ?? false;
      // IsEdited can only be true when OperationParams is non-null, so ValueChanged can call
      // ContainsKey on it without a null check.
      if (isEdited && operationArgs.OperationName == "ValueChanged")
      {
        return this.ValueChanged(operationArgs);
      }

      return new OperationResult(operationArgs, isEdited);
    }

    private OperationResult Validation(ExecuteOperationArgs operationArgs)
    {
      var doc = this.metadataDTOFactory.Create<SaleDocument>(operationArgs, true);
      if (!doc.IsAdvanceInvoice())
        this.CheckContractorLimitValidation(doc); // Sprawdzamy limit kredytu kupieckiego i wyświetlamy komunikat ostrzegający
      return this.metadataDTOFactory.GetResult(doc, operationArgs);
    }

    /// <summary>
    /// Uses the limit flag, value and currency stored on the document, so they reflect whatever
    /// SetContractorCreditLimit last copied there. A non-empty message becomes a document warning
    /// rather than a popup.
    /// </summary>
    private void CheckContractorLimitValidation(SaleDocument doc)
    {
      // Sprawdzamy limit kredytu kupieckiego dla każdego dokumentu przed walidacją i wyświetlamy komunikat ostrzegający gdy został przekroczony
      if (doc.ContractorId.Value.HasValue && doc.ContractorLimitFlag.Value)
      {
        var settlements = this.saleDocumentRepository.GetContractorSettlements((int)doc.ContractorId.Value.Value);
        string errorStr = this.GetLimitMessage(doc.IssueDate.Value, this.GetDocumentValue(doc), doc.ContractorLimitValue.Value, doc.ContractorLimitCurrency.Value, doc.ContractorData.Name.Value, settlements);
        if (errorStr != string.Empty)
          doc.Value.AddWarning(errorStr, null);
      }
    }

    private OperationResult OnEdit(ExecuteOperationArgs operationArgs)
    {
      var doc = this.metadataDTOFactory.Create<SaleDocument>(operationArgs, true);
      if (!doc.IsAdvanceInvoice())
      {
        this.CheckContractorLimitAfterEdit(doc); // Sprawdzamy limit kredytu kupieckiego i wyświetlamy okno ostrzegające
      }
      return this.metadataDTOFactory.GetResult(doc, operationArgs);
    }

    /// <summary>
    /// Settlements are fetched only after every condition passes: the document is unissued, it has
    /// a contractor, the limit flag is set and the work parameter enables popups.
    /// </summary>
    private void CheckContractorLimitAfterEdit(SaleDocument doc)
    {

      if (!doc.IsIssued.Value) // Sprawdzamy limit kredytu kupieckiego wyłącznie przy wystawianiu
      {
        // Sprawdzamy limit kredytu kupieckiego dla każdego dokumentu po wejściu w edycję i wyświetlamy okno ostrzegające gdy został przekroczony
        if (doc.ContractorId.Value.HasValue && doc.ContractorLimitFlag.Value)
        {
          if (this.workParametersRepository.ShouldShowMessageBoxWhenContractorLimitIsExceeded()) // Czy ostrzeganie przy przekroczeniu limitu kredytu kupieckiego włączone w parametrach firmy
          {
            var settlements = this.saleDocumentRepository.GetContractorSettlements((int)doc.ContractorId.Value.Value);
            this.ShowLimitMessages(doc.IssueDate.Value, this.GetDocumentValue(doc), doc.ContractorLimitValue.Value, doc.ContractorLimitCurrency.Value, doc.ContractorData.Name.Value, settlements);
          }
        }
      }
    }

    private OperationResult ValueChanged(ExecuteOperationArgs operationArgs)
    {
      ExecuteEventOperationParams eventParams = null;
      if (operationArgs.OperationParams.ContainsKey("EventParams"))
      {
        eventParams = operationArgs.OperationParams["EventParams"] as ExecuteEventOperationParams;
      }

      var doc = this.metadataDTOFactory.Create<SaleDocument>(operationArgs, true);
      // Only a change of the ContractorId field triggers the limit logic; changes to other fields
      // return the document unchanged.
      if (doc.ContractorId.ElementName == eventParams?.FieldName)
      {
        // Sprawdzamy limit kredytu kupieckiego po zmianie pola 'Kontrahent'
        this.SetContractorCreditLimit(doc, eventParams);
        // SetContractorCreditLimit runs first so the document stores the new contractor's limit
        // for later Edit and Validation checks. CheckContractorLimit reloads the contractor from
        // the event's new value for its own popup.
        this.CheckContractorLimit(doc, eventParams);
      }

      return this.metadataDTOFactory.GetResult(doc, operationArgs);
    }

    private void CheckContractorLimit(SaleDocument doc, ExecuteEventOperationParams eventParams)
    {
      if (doc.ContractorId.Value.HasValue)
      {
        if ( !doc.IsAdvanceInvoice()) // Sprawdzamy limit kredytu kupieckiego w dokumentach każdego typu (etap FA ZF pominięty ponieważ dotyczy zobowiązania/należności przedsiębiorstwa a nie kontrahenta)
        {
          var contractor = this.contractorsRepository.GetContractor((int)eventParams.NewValue); // Pobieramy kontrahenta na podstawie identyfikatora kontrahenta przekazanego w zdarzeniu
          if (contractor.IsLimitActive)
          {
            if (this.workParametersRepository.ShouldShowMessageBoxWhenContractorLimitIsExceeded()) // Czy ostrzeganie przy przekroczeniu limitu kredytu kupieckiego włączone w parametrach firmy
            {
              var settlements = this.saleDocumentRepository.GetContractorSettlements((int)doc.ContractorId.Value.Value);
              // Limit figures come from the freshly loaded contractor rather than the document. An
              // empty currency string is passed on as PLN.
              this.ShowLimitMessages(doc.IssueDate.Value, this.GetDocumentValue(doc), (decimal)contractor.LimitValue, contractor.LimitCurrency == "" ? "PLN" : contractor.LimitCurrency, contractor.Name, settlements);
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns an empty string when neither branch applies, and callers treat empty as within the
    /// limit. The limit is converted to PLN first so it can be compared with the document's PLN
    /// gross value.
    /// </summary>
    private string GetLimitMessage(DateTime? currencyDate, decimal docValue, decimal limitValue, string limitCurrency, string contractorName, GetContractorSettlementsResult settlements)

    {
      var limit = this.ConvertToPLN(currencyDate, limitValue, limitCurrency);
      // Example: Receivables -1200, Liabilities 0, Payments 200, Withdrawals 0 gives sum = -(-1200
      // - 0 + 200 - 0) = 1000.
      var sum = -(settlements.Receivables - settlements.Liabilities + settlements.Payments - settlements.Withdrawals);

      // With a limit of 1000: sum 1000 already meets it and takes this branch. Sum 800 plus
      // document value 300 gives 1100 > 1000, so it takes the second branch. Sum 800 plus 200
      // gives exactly 1000, which is not greater, so the result is empty.
      if (sum >= limit)
      {
        // W przypadku przekroczenia limitu kredytu kupieckiego wyświetlamy komunikat o tym fakcie z dodatkiem informacji pochodzącychch z GetContractorSettlements()
        List<string> settlementsStr = new List<string>();
        // Only non-zero components are listed, each shown negated and joined with "; ". If all
        // four are zero, the middle line of the message is blank.
        if (settlements.Receivables != 0)
          settlementsStr.Add($"Należności: {-settlements.Receivables:N2}");
        if (settlements.Liabilities != 0)
          settlementsStr.Add($"Zobowiązania: {-settlements.Liabilities:N2}");
        if (settlements.Payments != 0)
          settlementsStr.Add($"Wpłaty: {-settlements.Payments:N2}");
        if (settlements.Withdrawals != 0)
          settlementsStr.Add($"Wypłaty: {-settlements.Withdrawals:N2}");

        string settlementsMsg = string.Join("; ", settlementsStr);

        string messageBoxText = $"Kontrahent '{contractorName}' przekroczył limit kredytu w wysokości " +
          $"{limit:N2} {(limitCurrency == "" ? "PLN" : limitCurrency)}." + Environment.NewLine +
          $"{settlementsMsg}" + Environment.NewLine +
          $"Razem: {sum:N2}.";
        return messageBoxText;
      }
      else if (sum + docValue > limit)
      {
        // W przypadku przekroczenia limitu kredytu kupieckiego przez wartość dokumentu wyświetlamy komunikat o tym fakcie
        string messageBoxText = $"Wystawienie bieżącego dokumentu może spowodować przekroczenie " +
          $"limitu kredytu w wysokości {limit:N} {(limitCurrency == "" ? "PLN" : limitCurrency)} " +
          $"przez kontrahenta '{contractorName}'.";
        return messageBoxText;
      }
      else
        return string.Empty;

    }
    private void ShowLimitMessages(DateTime? currencyDate, decimal docValue, decimal limitValue, string limitCurrency, string contractorName, GetContractorSettlementsResult settlements)
    {
      var messageBoxText = this.GetLimitMessage(currencyDate, docValue, limitValue, limitCurrency, contractorName, settlements);
      // An empty string means the limit is not reached, so no popup is shown.
      if (messageBoxText != string.Empty)
        this.popupUIService.ShowMessage(messageBoxText, PossibleResults.OK, MessageType.Warning, null, false);
    }

    /// <summary>
    /// The gross value in PLN is used because GetLimitMessage compares it with a limit already
    /// converted to PLN.
    /// </summary>
    private decimal GetDocumentValue(SaleDocument doc)
    {
      // Wartość dokumentów wystawionych w PLN 
      return doc.ValueGrossPLN.Value;
    }

    /// <summary>
    /// A null or empty currency, or PLN itself, returns the value unchanged without looking up a
    /// rate.
    /// </summary>
    private decimal ConvertToPLN(DateTime? data, decimal value, string currency)
    {
      if (string.IsNullOrEmpty(currency) || currency == "PLN")
        return value;

      // Without an issue date, the rate is taken for the day GetLastWorkingDay returns from today.
      if (!data.HasValue)
        // Ostatni roboczy dzień
        data = WorkAndHolidayDaysHelper.GetLastWorkingDay(DateTime.Today);

      decimal k = Convert.ToDecimal(this.hmfNavigator.GetExchangeRate(data.Value.Year, data.Value.Month, data.Value.Day, currency));
      // A zero or negative rate is replaced by 1, so the value then passes through unconverted.
      k = 0.0M < k ? k : 1.0M;
      // Example: 100 at rate 3.98765 gives 398.765, which rounds away from zero to 398.77.
      return Math.Round(value * k, 2, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Skipped when the document has no contractor or is an advance invoice. In that case the
    /// stored flag, value and currency keep their previous values.
    /// </summary>
    private void SetContractorCreditLimit(SaleDocument saleDocument, ExecuteEventOperationParams eventParams)
    {
      if (!saleDocument.ContractorId.Value.HasValue || saleDocument.IsAdvanceInvoice())
        return;
      var contractor = this.contractorsRepository.GetContractor((int)eventParams.NewValue);
      // These stored fields feed CheckContractorLimitValidation and CheckContractorLimitAfterEdit.
      saleDocument.ContractorLimitFlag.Value = contractor.IsLimitActive;
      saleDocument.ContractorLimitValue.Value = (decimal)contractor.LimitValue;

      // PLN is filled in only for an active limit. For an inactive limit, a null or empty currency
      // is copied as is.
      if (contractor.IsLimitActive && string.IsNullOrEmpty(contractor.LimitCurrency))
        saleDocument.ContractorLimitCurrency.Value = "PLN";
      else
        saleDocument.ContractorLimitCurrency.Value = contractor.LimitCurrency;
    }
    public OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
    {
      // Error result naming both the operation and the data path; CanExecuteOperation returns it
      // for unknown operation names.
      return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' dla danych '{operationArgs.DataXPath}' nie jest zaimplementowana", MessageSeverity.Error, null);
    }

    /// <summary>
    /// Looks the name up in a freshly built list from GetOperations.
    /// </summary>
    public DataOperation GetOperation(string dataXPath, string operationName)
    {
      return this.GetOperations(dataXPath).GetOperationByName(operationName);
    }

    /// <summary>
    /// Builds a new list on each call with the three operations this service handles. ValueChanged
    /// alone is given ExecutionPriority -1.
    /// </summary>
    public IList<DataOperation> GetOperations(string dataXPath)
    {
      var list = new List<DataOperation>();

      list.AddRange(new List<DataOperation> {
        new DataOperation(dataXPath, "Edit"),
        new DataOperation(dataXPath, "ValueChanged")
          { ExecutionPriority = -1 },
        new DataOperation(dataXPath, "Validation"),
      });

      return list;
    }

    /// <summary>
    /// A single root-joined SaleDocument path, returned as a new array on each read.
    /// </summary>
    public static IList<string> DataXPaths
    {
      get
      {
        return new[] { XPathExtensions.JoinWithRoot("SaleDocument") };
      }
    }
  }
}
