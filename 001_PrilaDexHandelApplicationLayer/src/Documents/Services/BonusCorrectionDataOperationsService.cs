/*
 * Runs a metadata form that builds a bonus correction from the sale documents whose ids are in
 * SelectedDocumentIds. ExecuteOperation routes four operation names. "New" fills defaults from the
 * loaded documents: period, description, contractor, currency, rate and summed values.
 * "ValueChanged" reacts to edits of the document type, discount or period fields, and "Validation"
 * attaches field errors. "Update" hands creation to the bonus correction service and opens the new
 * document. SelectedDocumentIds is state shared by these paths, and the "Before" totals written
 * during "New" are the fixed base that later discount recalculations work from.
 */
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Extensions;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.ApplicationLayer.Consts;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.BusinessLayer.Entities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    /// <summary>
    /// Handles the four operations listed by GetOperations; each call reads the form state from the
    /// ExecuteOperationArgs it receives, so the only state held between calls is
    /// SelectedDocumentIds.
    /// </summary>
    public class BonusCorrectionDataOperationsService : IDataOperationsService
    {
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IXmlCreationService _xmlCreationService;
        private readonly IBonusCorrectionService _bonusCorrectionService;
        private readonly ISaleDocumentRepository _saleDocumentRepository;
        private readonly ICustomFieldsService _customFieldsService;
        private readonly IDataMetadataService _dataMetadataService;
        private readonly ITradeDictionaryElementsService _tradeDictionaryElementsService;
        private readonly IMetadataFormOpener _metadataFormOpener;
        private readonly IDocumentTypeRepository _documentTypeRepository;
        private readonly IHmfCurrencyManager _hmfCurrencyManager;

        /// <summary>
        /// Set by the caller before the operations run. LoadSelectedDocuments removes duplicate ids
        /// and ids with no stored document, while RecalculateTotals reads the document of the first
        /// id directly.
        /// </summary>
        public IList<int> SelectedDocumentIds { get; set; }

        public BonusCorrectionDataOperationsService(IMetadataDTOFactory metadataDTOFactory,
            IXmlCreationService xmlCreationService,
            IBonusCorrectionService bonusCorrectionService,
            ISaleDocumentRepository saleDocumentRepository,
            ICustomFieldsService customFieldsService,
            IDataMetadataService dataMetadataService,
            ITradeDictionaryElementsService tradeDictionaryElementsService,
            IMetadataFormOpener metadataFormOpener,
            IDocumentTypeRepository documentTypeRepository,
            IHmfCurrencyManager hmfCurrencyManager)
        {
            _metadataDTOFactory = metadataDTOFactory;
            _xmlCreationService = xmlCreationService;
            _bonusCorrectionService = bonusCorrectionService;
            _saleDocumentRepository = saleDocumentRepository;
            _customFieldsService = customFieldsService;
            _dataMetadataService = dataMetadataService;
            _tradeDictionaryElementsService = tradeDictionaryElementsService;
            _metadataFormOpener = metadataFormOpener;
            _documentTypeRepository = documentTypeRepository;
            _hmfCurrencyManager = hmfCurrencyManager;
        }

        /// <summary>
        /// Reports the same four names that ExecuteOperation handles; any other name gets the error
        /// result from ExecuteOperationNotImplemented.
        /// </summary>
        public OperationResult CanExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            switch (operationArgs.OperationName)
            {
                case "New":
                case "Validation":
                case "ValueChanged":
                case "Update":
                    return new OperationResult(operationArgs, true);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        public OperationResult ExecuteOperation(ExecuteOperationArgs operationArgs)
        {
            // Built before the switch for the ValueChanged and Update branches; New and Validation
            // build their own copy, New because it may first have to create the XML.
            var data = _metadataDTOFactory.Create<BonusCorrectionParams>(operationArgs, true);

            switch (operationArgs.OperationName)
            {
                case "New":
                    return OnInitialize(operationArgs);
                case "Validation":
                    return Validate(operationArgs);
                case "ValueChanged":
                    return ExecuteValueChanged(operationArgs, data);
                case "Update":
                    return CreateBonusCorrection(operationArgs, data);
                default:
                    return ExecuteOperationNotImplemented(operationArgs);
            }
        }

        private OperationResult OnInitialize(ExecuteOperationArgs operationArgs)
        {
            // On a fresh form there is no XML yet, so the initial data for the first element of
            // the data path is created before the DTO is read from it.
            if (operationArgs.Data == null)
            {
                operationArgs.Data = _xmlCreationService.GetInitialData(operationArgs.DataXPath.GetFirstElement());
            }

            var data = _metadataDTOFactory.Create<BonusCorrectionParams>(operationArgs, true);

            // Pobierz faktury do analizy z SelectedDocumentIds
            var selectedDocuments = LoadSelectedDocuments();

            // An empty list means no id was given or none resolved to a document; the form is not
            // filled and the user gets an error.
            if (selectedDocuments.FirstOrDefault() == null)
            {
                return Result.Error(operationArgs, "Nie można utworzyć korekty bonusowej, ponieważ nie wybrano żadnego dokumentu lub wybrane dokumenty są nieprawidłowe.", Array.Empty<OperationResult>());
            }

            // Dane nagłówkowe z pierwszej (lub jedynej) faktury
            var originalDoc = selectedDocuments.FirstOrDefault();
            // Starting period is the calendar month of the first document's operation date, or of
            // today when it has none; for example 2024-05-17 gives 2024-05-01 to 2024-05-31.
            DateTime periodDateBase = originalDoc.OperationDate ?? DateTime.Today;
            DateTime periodFrom = new DateTime(periodDateBase.Year, periodDateBase.Month, 1);
            DateTime periodTo = periodFrom.AddMonths(1).AddDays(-1);

            // The period is widened to span from the month of the earliest dated document to the
            // end of the month of the latest. Undated documents are skipped, and with no dated
            // ones the base date is used. For example, dates 2024-02-10 and 2024-04-03 give
            // 2024-02-01 to 2024-04-30.
            if (selectedDocuments.Count > 0)
            {
                DateTime minDate = selectedDocuments.Where(x => x.OperationDate.HasValue).Select(x => x.OperationDate.Value).DefaultIfEmpty(periodDateBase).Min();
                DateTime maxDate = selectedDocuments.Where(x => x.OperationDate.HasValue).Select(x => x.OperationDate.Value).DefaultIfEmpty(periodDateBase).Max();

                periodFrom = new DateTime(minDate.Year, minDate.Month, 1);
                periodTo = new DateTime(maxDate.Year, maxDate.Month, 1).AddMonths(1).AddDays(-1);
            }

            // Fills the base type, type shortcut and numeration on the form; the returned
            // correction type is also used below to choose the exchange rate call.
            var correctionDocType = SetValuesFromDocumentType(data, originalDoc);

            // Kind 1 is treated as a percentage by Validate and RecalculateTotals; the discount
            // starts at 0, which Validate rejects, so the user must enter a value.
            data.DiscountKind.Value = 1;
            data.Discount.Value = 0;
            data.CorrectionPeriodFrom.Value = periodFrom;
            data.CorrectionPeriodTo.Value = periodTo;
            data.CorrectionCause.Value = GetDefaultCorrectionDescription(periodFrom, periodTo);
            // Tells the form to show a warning when the SaleDocument metadata has no custom field
            // named by the service's PeriodFieldName.
            data.ShowJpkError.Value = IsJpkOkresOwnFieldMissing(_bonusCorrectionService.PeriodFieldName);
            data.ContractorId.Value = originalDoc.Contractor?.Id;
            data.ContractorName.Value = originalDoc.Contractor?.Code ?? string.Empty;
            data.Currency.Value = originalDoc.Currency ?? string.Empty;
            decimal exchangeRate = 1m;

            // Both branches ask for today's rate, not the document date; the first also passes the
            // correction type code and base type. With no currency the rate stays 1.
            if (!string.IsNullOrEmpty(data.Currency.Value) && correctionDocType != null)
            {
                exchangeRate = (decimal)_hmfCurrencyManager.GetExchangeRate(originalDoc.Currency, DateTime.Today, DateTime.Today, correctionDocType.Code, (short)correctionDocType.BaseType);
            }
            else if (!string.IsNullOrEmpty(data.Currency.Value))
            {
                exchangeRate = (decimal)_hmfCurrencyManager.GetExchangeRate(originalDoc.Currency, DateTime.Today);
            }

            // A zero or negative rate from the currency manager falls back to 1 so the form never
            // holds a non-positive rate.
            if (exchangeRate <= 0)
            {
                exchangeRate = 1m;
            }

            data.ExchangeRate.Value = exchangeRate;

            // Net and gross are summed in the document currency, while VAT is summed from
            // ValueVat; gross falls back to net plus VAT per document through
            // GetDocumentGrossValue.
            var totalValueNetInCurrency = selectedDocuments.Sum(x => x.ValueNetInCurrency);
            var totalValueGrossInCurrency = selectedDocuments.Sum(GetDocumentGrossValue);
            var totalValueVat = selectedDocuments.Sum(x => x.ValueVat);

            data.Value.Value = totalValueNetInCurrency;
            data.ValueVat.Value = totalValueVat;
            data.ValueGross.Value = totalValueGrossInCurrency;

            // These copies are the fixed base for RecalculateTotals, so repeated discount edits
            // are computed from the original sums and do not compound.
            data.ValueBefore.Value = totalValueNetInCurrency;
            data.ValueVatBefore.Value = totalValueVat;
            data.ValueGrossBefore.Value = totalValueGrossInCurrency;

            return new OperationResult(operationArgs, data.Xml);
        }

        /// <summary>
        /// Creation is delegated to the bonus correction service with the selected ids. When it
        /// returns a document, that document is opened read-only in a new form, and the result,
        /// null or not, is passed back.
        /// </summary>
        private OperationResult CreateBonusCorrection(ExecuteOperationArgs operationArgs, BonusCorrectionParams data)
        {
            var result = _bonusCorrectionService.CreateBonusCorrection(operationArgs, data, SelectedDocumentIds);

            if (result != null)
            {
                var openArgs = new OpenEditFormArgs("Kontakt", FormState.View, result.Id.Value);
                openArgs["TableName"] = "DK";
                openArgs["DataName"] = "SaleDocument";
                openArgs.PreferredVisibility = PreferredViewVisibility.NewForm;

                _metadataFormOpener.CardIndexOpenForm(openArgs);
            }

            return new OperationResult(operationArgs, result);
        }

        /// <summary>
        /// Returns false when no SaleDocument metadata XML exists. Returns true when its root lacks
        /// a CustomFieldsDefinitionId attribute, or when the definitions list is null or has no
        /// entry whose Symbol equals the name.
        /// </summary>
        private bool IsJpkOkresOwnFieldMissing(string name)
        {
            string xmlDef = _dataMetadataService.GetDataMetadataXml("SaleDocument");
            if (string.IsNullOrWhiteSpace(xmlDef))
            {
                return false;
            }
                
            string xoutCustomFieldsDefId = XDocument.Parse(xmlDef)
                .Root?
                .Attribute("CustomFieldsDefinitionId")?
                .Value;
                
            if (string.IsNullOrWhiteSpace(xoutCustomFieldsDefId))
            {
                return true;
            }
                
            var allFields = _customFieldsService.GetCustomFieldsDefinitions(xoutCustomFieldsDefId);
                
            var field = allFields?.FirstOrDefault(definition => definition.Symbol == name);

            return field == null;
        }

        /// <summary>
        /// Chooses the description by testing in order: several years, an exact quarter, an exact
        /// month, then any other range within one year. A reversed range gives an empty string.
        /// </summary>
        private string GetDefaultCorrectionDescription(DateTime periodFrom, DateTime periodTo)
        {
            if (periodFrom > periodTo) 
            {
                return string.Empty;
            }

            // Used only to get Polish month names for the month description.
            CultureInfo polishCulture = new CultureInfo("pl-PL");

            // Okres obejmujący kilka lat
            if (periodFrom.Year != periodTo.Year)
            {
                int start = periodFrom.Year;
                int end = periodTo.Year;

                // Lists every year in the range, so 2022 to 2024 becomes "2022, 2023 i 2024" and
                // 2023 to 2024 becomes "2023 i 2024".
                var yearsList = Enumerable.Range(start, (end - start) + 1).Select(y => y.ToString()).ToList();

                string formattedYears;
                if (yearsList.Count == 2)
                {
                    formattedYears = $"{yearsList[0]} i {yearsList[1]}";
                }
                else
                {
                    formattedYears = string.Join(", ", yearsList.Take(yearsList.Count - 1)) + " i " + yearsList.Last();
                }

                return $"Korekta bonusowa za lata {formattedYears}";
            }

            // Pełny kwartał - np. 01.01.2024 - 31.03.2024
            if (periodFrom.Year == periodTo.Year)
            {
                if (periodFrom.Month == 1 || periodFrom.Month == 4 || periodFrom.Month == 7 || periodFrom.Month == 10)
                {
                    if (periodFrom.Day == 1)
                    {
                        // The start month is 1, 4, 7 or 10, so adding 2 stays within 12. DateTime
                        // equality also compares the time, so an end date carrying a time of day
                        // does not match.
                        var expectedQuarterEnd = new DateTime(periodFrom.Year, periodFrom.Month + 2, DateTime.DaysInMonth(periodFrom.Year, periodFrom.Month + 2));

                        if (periodTo == expectedQuarterEnd)
                        {
                            // For example, a July start gives (7 - 1) / 3 + 1 = 3, shown as "III".
                            int quarter = (periodFrom.Month - 1) / 3 + 1;
                            string[] romanQuarters = { "I", "II", "III", "IV" };
                            return $"Korekta bonusowa za {romanQuarters[quarter - 1]} kwartał {periodFrom.Year}";
                        }
                    }
                }
            }
            
            // Cały miesiąc - np. 01.06.2024 - 30.06.2024
            if (periodFrom.Year == periodTo.Year && periodFrom.Month == periodTo.Month && periodFrom.Day == 1)
            {
                // Requires the range to end on the last day of the same month at midnight, such as
                // 2024-06-01 to 2024-06-30.
                var expectedMonthEnd = new DateTime(periodFrom.Year, periodFrom.Month, DateTime.DaysInMonth(periodFrom.Year, periodFrom.Month));

                if (periodTo == expectedMonthEnd)
                {
                    string monthName = polishCulture.DateTimeFormat.GetMonthName(periodFrom.Month);
                    return $"Korekta bonusowa za miesiąc {monthName} {periodFrom.Year}";
                }
            }
            
            // W pozostałych okresach
            if (periodFrom.Year == periodTo.Year)
            {
                // Catches any other range within one year; for example, 2024-03-15 to 2024-05-10
                // is described as the whole year 2024.
                return $"Korekta bonusowa za rok {periodFrom.Year}";
            }

            return string.Empty;
        }

        /// <summary>
        /// Picks the document type for the correction. A document that is already a correction
        /// (bonus, group or with a corrected document id) reuses its own type; otherwise the type's
        /// configured correction type is loaded by id. Returns null when neither applies or the
        /// document is null.
        /// </summary>
        private DocumentType SetValuesFromDocumentType(BonusCorrectionParams data, SaleDocumentDBO originalDoc)
        {
            if (originalDoc == null)
            {
                return null;
            }
            
            DocumentType originalDocType = originalDoc.DocumentTypeShortcut != null
                ? _documentTypeRepository.GetByDocumentCode(originalDoc.DocumentTypeShortcut)
                : null;

            var isCorrection = originalDoc.IsBonusCorrection || originalDoc.IsGroupCorrection || originalDoc.CorrectedDocumentId.HasValue;

            // The && binds tighter than ||, so the branch runs when the original type names a
            // correction type or when the document is itself a correction.
            if (originalDocType != null && originalDocType.CorrectionTypeId.HasValue || isCorrection)
            {
                DocumentType corrTypeToUse;

                if (isCorrection)
                {
                    corrTypeToUse = originalDocType;
                }
                else
                {
                    corrTypeToUse = _documentTypeRepository.GetById(originalDocType.CorrectionTypeId.Value);
                }

                if (corrTypeToUse != null)
                {
                    data.BaseType.Value = (short)corrTypeToUse.Type;
                    data.DocumentTypeShortcut.Value = corrTypeToUse.Code;

                    // Prefers the numeration that the original type names for its corrections,
                    // looked up among the correction type's numerations; if that gives nothing,
                    // the first active numeration is used.
                    if (originalDocType.CorrectionDocumentNumerationId.HasValue)
                    {
                        data.DocumentNumerationShortcut.Value = corrTypeToUse.DocumentNumerations?.FirstOrDefault(x => x.Id == originalDocType.CorrectionDocumentNumerationId.Value)?.Shortcut;
                    }

                    if (string.IsNullOrEmpty(data.DocumentNumerationShortcut.Value))
                    {
                        data.DocumentNumerationShortcut.Value = corrTypeToUse.DocumentNumerations?.FirstOrDefault(x => x.Active)?.Shortcut;
                    }
                }

                return corrTypeToUse;
            }

            return null;
        }

        /// <summary>
        /// Returns the shortcut of the first active numeration entry in the dictionary whose
        /// document type matches, or an empty string when the type is empty or nothing matches.
        /// </summary>
        private string GetDocumentNumeration(string documentType)
        {
            if (string.IsNullOrEmpty(documentType))
            {
                return string.Empty;
            }

            var docNumerations = _tradeDictionaryElementsService.GetElements("DocumentNumerations", null);

            string shortcut = docNumerations?.OfType<TradeDictionaryElement>()
                .Where(element => element.IsActive && element.DocumentTypeShortcut == documentType)
                .FirstOrDefault()
                ?.Shortcut;
            
            if (shortcut == null)
            {
                shortcut = string.Empty;
            }
            
            return shortcut;
        }

        /// <summary>
        /// Every rule is checked and all errors are attached to their fields rather than stopping
        /// at the first; GetResult returns the form data with those errors.
        /// </summary>
        private OperationResult Validate(ExecuteOperationArgs operationArgs)
        {
            var data = _metadataDTOFactory.Create<BonusCorrectionParams>(operationArgs, true);

            if (string.IsNullOrEmpty(data.DocumentTypeShortcut.Value))
            {
                data.DocumentTypeShortcut.AddError("Typ dokumentu jest wymagany.");
            }

            if (string.IsNullOrEmpty(data.DocumentNumerationShortcut.Value))
            {
                data.DocumentNumerationShortcut.AddError("Seria dokumentu jest wymagana.");
            }

            if (data.Discount.Value == 0)
            {
                data.Discount.AddError("Wartość rabatu musi być różna od 0.");
            }

            var selectedDocuments = LoadSelectedDocuments();
            // The limit comes from the service based on the documents and the form. The message
            // takes a flag saying whether the first document's PriceKind is 2.
            var maxDiscountValue = _bonusCorrectionService.GetMaxDiscountValue(selectedDocuments,data);
            
            if (Math.Abs(data.Discount.Value) > maxDiscountValue)
            {
                data.Discount.AddError(BonusCorrectionMessages.MaxDiscountExceeded(maxDiscountValue, selectedDocuments[0].PriceKind == 2));
            }

            // For percentage discounts the absolute value may not exceed 100, so -100 to 100 is
            // accepted.
            if (data.DiscountKind.Value == 1 && Math.Abs(data.Discount.Value) > 100)
            {
                data.Discount.AddError("Rabat procentowy musi mieścić się w zakresie od -100 do 100.");
            }

            if (data.CorrectionPeriodFrom.Value > data.CorrectionPeriodTo.Value)
            {
                data.CorrectionPeriodTo.AddError("Data końca okresu korekty nie może być mniejsza od daty początku.");
            }

            return _metadataDTOFactory.GetResult(data, operationArgs);
        }

        /// <summary>
        /// Ids are made distinct and fetched one by one, keeping the order of first occurrence; ids
        /// with no document are dropped, so the first entry is the first id that resolves.
        /// </summary>
        private List<SaleDocumentDBO> LoadSelectedDocuments()
        {
            if (SelectedDocumentIds == null || SelectedDocumentIds.Count == 0)
            {
                return new List<SaleDocumentDBO>();
            }

            return SelectedDocumentIds.Distinct().Select(id => _saleDocumentRepository.Get(id)).Where(x => x != null).ToList();
        }

        /// <summary>
        /// Without EventParams nothing changes. Otherwise the edited field path is matched in
        /// order, and a field that is not handled returns a result without the form data.
        /// </summary>
        private OperationResult ExecuteValueChanged(ExecuteOperationArgs operationArgs, BonusCorrectionParams data)
        {
            var result = new OperationResult(operationArgs);

            if (!operationArgs.TryGetParam("EventParams", out ExecuteEventOperationParams eventParams))
            {
                return result;
            }

            if (data.DocumentTypeShortcut.IsField(eventParams.FieldPath))
            {
                // Changing the type replaces the numeration with the first active one for the new
                // type, or clears it.
                data.DocumentNumerationShortcut.Value = GetDocumentNumeration(data.DocumentTypeShortcut.Value);
                return _metadataDTOFactory.GetResult(data, operationArgs);
            }

            if (data.Discount.IsField(eventParams.FieldPath) || data.DiscountKind.IsField(eventParams.FieldPath))
            {
                RecalculateTotals(data);
                return _metadataDTOFactory.GetResult(data, operationArgs);
            }

            if (data.CorrectionPeriodFrom.IsField(eventParams.FieldPath) || data.CorrectionPeriodTo.IsField(eventParams.FieldPath))
            {
                // The cause is regenerated from the new period, overwriting any text the user
                // entered.
                data.CorrectionCause.Value = GetDefaultCorrectionDescription(data.CorrectionPeriodFrom.Value, data.CorrectionPeriodTo.Value);
                return _metadataDTOFactory.GetResult(data, operationArgs);
            }

            return result;
        }

        /// <summary>
        /// Recomputes the current totals from the Before values by discount kind. A percent of 10
        /// on 1000 net, 230 VAT and 1230 gross scales each by 0.9, giving 900, 207 and 1107. Other
        /// cases keep the Before values.
        /// </summary>
        private void RecalculateTotals(BonusCorrectionParams data)
        {
            var valueBefore = data.ValueBefore.Value;
            var valueVatBefore = data.ValueVatBefore.Value;
            var valueGrossBefore = data.ValueGrossBefore.Value;
            var discountValue = data.Discount.Value;
            var discountKind = data.DiscountKind.Value;
            
            // The price kind is taken from the document of the first selected id, read straight
            // from the repository.
            var firstDoc = _saleDocumentRepository.Get(SelectedDocumentIds.First());

            if (discountKind == 1)
            {
                decimal k = 1 - (discountValue / 100m);
                data.Value.Value = Math.Round(valueBefore * k, 2);
                data.ValueVat.Value = Math.Round(valueVatBefore * k, 2);
                data.ValueGross.Value = Math.Round(valueGrossBefore * k, 2);
            }
            else if (discountKind == 2 && firstDoc.PriceKind == 1 && valueGrossBefore != 0)
            {
                decimal k = valueBefore / valueGrossBefore;
                decimal vk = valueVatBefore / valueGrossBefore;
                data.Value.Value = Math.Round(valueBefore - (discountValue * k), 2);
                data.ValueVat.Value = Math.Round(valueVatBefore - (discountValue * vk), 2);
                data.ValueGross.Value = Math.Round(valueGrossBefore - discountValue, 2);
            }
            else if (discountKind == 2 && firstDoc.PriceKind == 2 && valueBefore != 0)
            {
                decimal k = valueGrossBefore / valueBefore;
                decimal vk = valueVatBefore / valueBefore;
                data.Value.Value = Math.Round(valueBefore - discountValue, 2);
                data.ValueVat.Value = Math.Round(valueVatBefore - (discountValue * vk), 2);
                data.ValueGross.Value = Math.Round(valueGrossBefore - (discountValue * k), 2);
            }
            else
            {
                data.Value.Value = valueBefore;
                data.ValueVat.Value = valueVatBefore;
                data.ValueGross.Value = valueGrossBefore;
            }
        }

        /// <summary>
        /// Uses the stored gross in currency when non-zero, otherwise net in currency plus VAT; a
        /// null document or all-zero values give 0.
        /// </summary>
        private static decimal GetDocumentGrossValue(SaleDocumentDBO document)
        {
            if (document == null)
            {
                return 0m;
            }

            if (document.ValueGrossInCurrency != 0m)
            {
                return document.ValueGrossInCurrency;
            }

            if (document.ValueNetInCurrency != 0m || document.ValueVat != 0m)
            {
                return document.ValueNetInCurrency + document.ValueVat;
            }

            return 0m;
        }

        /// <summary>
        /// Returns an error naming the unsupported operation.
        /// </summary>
        private OperationResult ExecuteOperationNotImplemented(ExecuteOperationArgs operationArgs)
        {
            return new OperationResult(operationArgs, $"Operacja '{operationArgs.OperationName}' nie jest zaimplementowana", MessageSeverity.Error);
        }

        /// <summary>
        /// Looks the name up among the four operations returned by GetOperations.
        /// </summary>
        public DataOperation GetOperation(string dataXPath, string operationName)
        {
            return GetOperations(dataXPath).GetOperationByName(operationName);
        }

        public IList<DataOperation> GetOperations(string dataXPath)
        {
            return new List<DataOperation>
            {
                new DataOperation(dataXPath, "New"),
                new DataOperation(dataXPath, "Validation"),
                new DataOperation(dataXPath, "ValueChanged"),
                new DataOperation(dataXPath, "Update")
            };
        }

        /// <summary>
        /// Exposes the single data path built from the BonusCorrectionParams name joined with the
        /// root; a new array is created on each read.
        /// </summary>
        public static IList<string> DataXPaths => new[]
        {
            new[]{ nameof(BonusCorrectionParams) }.JoinWithRoot()
        };
    }
}
