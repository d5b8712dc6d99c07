/*
 * Checks a sale document by running the base validation and then a fixed series of checks. Each
 * check attaches warnings or errors to a field, a position or the document itself instead of
 * throwing. The checks read document types, departments, contractors, company data, work
 * parameters and VAT results through services passed to the constructor. Most checks apply only to
 * some kinds of document: corrections, periodic-report fiscal types, invoices or invoices to
 * receipts, advance invoices, and documents settling advances from a foreign order. Validate
 * drives the sequence, and ExistsDocumentWithLaterIssueDate answers a base-class hook from the
 * sale document repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.ApplicationLayer.Interfaces.Validators;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
using PrilaDex.Handel.Interfaces.Repositories.Departments;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Subjects.Interfaces.Contractors;
using PrilaDex.Subjects.Interfaces.Contractors.Enum;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using ISpol.Utilities;
using PrilaDex.Handel.Interfaces.DTO.VAT;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using static PrilaDex.Handel.Interfaces.Metadata.Helpers.SalePositionLightPropertyHelper;
using static PrilaDex.Handel.Interfaces.Metadata.Helpers.SaleBasePositionLightPropertyHelper;
using PrilaDex.Handel.Interfaces.Repositories.Accounting;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Company.Interfaces.Services;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Validators
{
    public partial class SaleValidatorService : SaleBaseValidatorService, ISaleValidatorService
    {
        /// <summary>
        /// Services used only by the checks in this class; the repositories for document types and
        /// work parameters, the Lp service and the mapper come from the base class.
        /// </summary>
        private readonly IDepartmentRepository _departmentRepository;
        private readonly IContractorsRepository _contractorsRepository;
        private readonly ICalculateVat _calculateVat;
        private readonly IJPK_V7ServiceWithGui _jpk_v7ServiceWithGui;
        private readonly ICompanyDataService _companyDataService;
        private readonly ISaleDocumentRepository _saleDocumentRepository;
        private readonly IDocumentTypeService _documentTypesService;
        private readonly ISaleDocumentCorrectionService _correctionDocService;
        private readonly IAdvanceInvoiceSettlementService _advanceInvoiceSettlementService;
        private readonly IBonusCorrectionService _bonusCorrectionService;

        /// <summary>
        /// Passes twelve dependencies to the base validator and keeps the remaining ten in this
        /// class's fields.
        /// </summary>
        public SaleValidatorService(
            IDocumentTypeRepository documentTypeRepository,
            IDocumentAllocator documentAllocator,
            ILpService lpService,
            IQuantityCalculationService quantityCalculationService,
            IProductRepository productRepository,
            ICashRegistryRepository cashRegistryRepository,
            ISaleBaseDocumentBusinessService saleBaseDocumentBusinessService,
            IWorkParametersRepository workParametersRepository,
            IVatRatesRepository vatRatesRepository,
            IHMeArchiveDictionaryMapper mapper,
            ITradeDictionaryElementsService tradeDictionaryElementsService,
            ISplitPaymentService splitPaymentService,
            IDepartmentRepository departmentRepository,
            IContractorsRepository contractorsRepository,
            ICalculateVat calculateVat,
            IJPK_V7ServiceWithGui jpk_v7ServiceWithGui,
            ICompanyDataService companyDataService,
            ISaleDocumentRepository saleDocumentRepository,
            IDocumentTypeService documentTypesService,
            ISaleDocumentCorrectionService correctionDocService,
            IAdvanceInvoiceSettlementService advanceInvoiceSettlementService,
            IBonusCorrectionService bonusCorrectionService) : base(
            documentTypeRepository,
            documentAllocator,
            lpService,
            quantityCalculationService,
            productRepository,
            cashRegistryRepository,
            saleBaseDocumentBusinessService,
            workParametersRepository,
            vatRatesRepository,
            mapper,
            tradeDictionaryElementsService,
            splitPaymentService)
        {
            _departmentRepository = departmentRepository;
            _contractorsRepository = contractorsRepository;
            _calculateVat = calculateVat;
            _jpk_v7ServiceWithGui = jpk_v7ServiceWithGui;
            _companyDataService = companyDataService;
            _saleDocumentRepository = saleDocumentRepository;
            _documentTypesService = documentTypesService;
            _correctionDocService = correctionDocService;
            _advanceInvoiceSettlementService = advanceInvoiceSettlementService;
            _bonusCorrectionService = bonusCorrectionService;
        }

        /// <summary>
        /// Runs the base checks first, then each sale-specific check in this order. No check
        /// returns a result or stops the chain, so every message raised along the way accumulates
        /// on the document.
        /// </summary>
        public void Validate(SaleDocument doc)
        {
            base.Validate(doc);
            ValidateInRegisterDate(doc);
            ValidateSaleRegister(doc);
            CheckIsCurrencySameAsRegisterCurrency(doc);
            AccountingPatternValidation(doc);
            ValidateKSeFFields(doc);
            ValidateBonusCorrectionPeriodField(doc);
            ValidateSmeNip(doc);
            CheckCashLimit(doc);
            
            ValidateVatRegister(doc);
            ValidateFiscalReciptSpecific(doc);
            ValidateCorrectionCause(doc);
            CorrectionDocValidation(doc);
            ValidateInvoiceReceiptNip(doc);
            ValidateJPK_V7(doc);
            ValidateContractorVies(doc);
            ValidateUser(doc);
            ValidateCorrectionDate(doc);
            ValidateAdvanceInvoiceAmount(doc);
            CheckOnlyOneForeignOrderPositionForAdvanceInvoice(doc);
            ValidateAdvanceInvoicePositionsValueGross(doc);
            CheckAdvanceInvoiceSettlement(doc);
            ValidateAdvanceInvoicePositionsSettlement(doc);
        }

        private void ValidateSmeNip(SaleDocument doc)
        {
            // Warns only when the SME procedure flag is set and the company data has a null or
            // empty NipEX; company data is read again on every validation.
            if (doc.IsSmeProcedure.Value == false)
                return;

            if (string.IsNullOrEmpty(_companyDataService.GetCompanyData().NipEX))
            {
                doc.IsSmeProcedure.AddWarning("Dokument wystawiono w procedurze SME. Zweryfikuj NIP EX w oknie Ustawienia->Dane Firmy.");
            }
        }

        private void ValidateInRegisterDate(SaleDocument doc)
        {
            // Treats both a null date and default(DateTime) as unset, so a zero-initialized date
            // still raises the warning.
            if (!doc.InRegisterDate.Value.HasValue || doc.InRegisterDate.Value.Value == new DateTime())
            {
                doc.InRegisterDate.AddWarning("Nieokreślona data wejścia do rejestru.");
            }
        }

        private void ValidateSaleRegister(SaleDocument doc)
        {
            // When the document code resolves to no type, nothing is compared; otherwise the
            // document's register must equal the type's RegisterId.
            var docType = _documentTypeRepository.GetByDocumentCode(doc.DocumentTypeShortcut.Value);

            if (docType != null && doc.SaleRegister.Value != docType.RegisterId)
            {
                doc.SaleRegister.AddWarning("Rejestr dokumentu nie jest zgodny z rejestrem zdefiniowanym w typie tego dokumentu.");
            }
        }

        protected override bool ExistsDocumentWithLaterIssueDate(BaseDocument doc)
        {
            // Base-class hook; the answer depends on issue date, numeration shortcut and
            // department-in-series together.
            return _saleDocumentRepository.IsExistsDocumentsWithALaterIssueDate(doc.IssueDate.Value, doc.DocumentNumerationShortcut.Value, doc.DepartmentInSeries.Value);
        }

        private void ValidateCorrectionCause(SaleDocument doc)
        {
            // Only correction documents need a cause. IsNullOrEmpty lets a whitespace-only cause
            // pass.
            if (doc.IsCorrection.Value &&
                string.IsNullOrEmpty(doc.CorrectionCause.Value))
            {
                doc.CorrectionCause.AddWarning("Brak przyczyny korekty.");
            }
        }

        private void CorrectionDocValidation(SaleDocument doc)
        {
            // Runs only for base types the document type service reports as corrections. Later
            // steps still run after the missing-positions warning, so one document can collect
            // several warnings.
            if (!_documentTypesService.IsCorrectionDocType(doc.BaseType.Value))
                return;

            if (!doc.DocumentPositions.GetItems<SalePositionLight>(FlagCorrectionProperties).Any(v => v.IsCorrectedPosition || v.IsNewCorrectPosition))
            {
                doc.DocumentPositions.AddWarning("Brak pozycji skorygowanych w dokumencie korekty.");
            }

            // A correction is checked through the document it corrects, any other document through
            // its own id; a null id becomes 0 before the buffer lookup.
            int? docId = doc.IsCorrection.Value ? doc.CorrectedDocumentId.Value : doc.Id.Value;
            if (_correctionDocService.HasRelatedPublishedDocsInBuffer(docId.GetValueOrDefault()))
            {
                doc.DocumentPositions.AddWarning("Dokument korygowany lub jego korekta posiada skojarzony dokument magazynowy w buforze. Po wystawieniu bieżącego dokumentu wystawienie dokumentu magazynowego może okazać się niemożliwe.");
            }

            // Only the Correction base type must name the corrected fiscal receipt number and the
            // unique fiscal device number; each missing value gets its own warning.
            if (doc.BaseType.Value == (int)BusinessLayer.Enums.DocumentTypeBaseEnum.Correction)
            {
                if (string.IsNullOrEmpty(doc.ReceiptNumber.Value))
                {
                    doc.ReceiptNumber.AddWarning("Numer fiskalny korygowanego paragonu nie został określony.");
                }

                if (string.IsNullOrEmpty(doc.UniqueCashBoxNumber.Value))
                {
                    doc.UniqueCashBoxNumber.AddWarning("Nie został podany unikatowy numer urządzenia fiskalnego.");
                }
            }

            DifferenceInVatValueValidation(doc);
        }

        /// <summary>
        /// Recomputes VAT for the correction and warns when the stored VAT of the positions differs
        /// in total from the recomputed VAT.
        /// </summary>
        private void DifferenceInVatValueValidation(SaleDocument doc)
        {
            if (_documentTypesService.IsCorrectionDocType(doc.BaseType.Value))
            {
                // Positions that are elements of a set are left out of both selections and of the
                // later NodeId lookup.
                var allPositions = doc.DocumentPositions
                    .GetItems<SalePositionLight>(CalculationProperties)
                    .Where(v => !v.IsElementOfSet);

                // The current side takes non-document positions, document positions with zero
                // Compensation and new correction positions.
                var allDocPos = allPositions
                    .Where(v => !v.IsDocumentPosition || v.Compensation == 0 || v.IsNewCorrectPosition);
                    
                // The original side takes non-document positions, document positions with non-zero
                // Compensation and new correction positions, so those two kinds appear on both
                // sides.
                var allCorrectionPos = allPositions
                    .Where(v => !v.IsDocumentPosition || v.Compensation != 0 || v.IsNewCorrectPosition);

                var request = new VatCalculationRequestDirector().Construct(doc.PriceKind.Value == 1, doc.ExchangeRate.Value.Value,
                     doc.IsSummativeVATCalculationMethod, allDocPos, recalculatePositionValueVat: true, allocationSimple: false, originalPositions: allCorrectionPos, currencyValueDifference: 0m, correcting: false);

                // A null result or null Positions skips the comparison, and no warning is raised.
                var vatCalculationResult = _calculateVat.Calculate(request);
                if (vatCalculationResult != null && vatCalculationResult.Positions != null)
                {
                    decimal sumDiff = 0;
                    foreach (var resultPosition in vatCalculationResult.Positions)
                    {
                        // Each result position is matched back by NodeId. Example: stored VAT
                        // 23.00 and 11.50 against recalculated 23.00 and 11.49 gives sumDiff 0.01.
                        // Positive and negative differences can cancel to zero.
                        SalePositionLight position = allPositions.First(v => v.NodeId == resultPosition.NodeId);
                        sumDiff += position.ValueVat - resultPosition.ValueVat;
                    }

                    // A NumericValue of 1 in work parameter 1135 suppresses the warning; any other
                    // value keeps it.
                    bool skipCorrectionDifferenceInVatValue = _workParametersRepository.GetParameterById(1135).NumericValue == 1;

                    if (sumDiff != decimal.Zero && !skipCorrectionDifferenceInVatValue)
                    {
                        doc.DocumentPositions.AddWarning(BaseDocumentMessages.DifferenceInVatValue(sumDiff.ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// KSeF number and KSeF date must be given together or not at all; the error goes on
        /// whichever of the two is missing.
        /// </summary>
        private void ValidateKSeFFields(SaleDocument doc)
        {
            if (doc.DataWystawieniaKsef.Value != null)
            {
                if (string.IsNullOrEmpty(doc.NumberKsef.Value))
                {
                    doc.NumberKsef.AddError("Należy wpisać zarówno numer KSeF jak i datę KSeF.");
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(doc.NumberKsef.Value))
                {
                    doc.DataWystawieniaKsef.AddError("Należy wpisać zarówno numer KSeF jak i datę KSeF.");
                }
            }
        }

        /// <summary>
        /// Applies only to bonus corrections whose base type the mapper reports as a KSeF type.
        /// </summary>
        private void ValidateBonusCorrectionPeriodField(SaleDocument doc)
        {
            if (!doc.IsBonusCorrection.Value)
                return;

            if (!_mapper.IsKsefDocumentType(doc.BaseType.Value))
                return;

            var periodField = _bonusCorrectionService.GetPeriodField(doc);
            // A missing period field gives a document-level warning, but a field that exists and
            // is blank or whitespace gives an error on the field itself.
            if (periodField == null)
            {
                doc.AddMessage(
                    "Pole własne 'Korekta zbiorcza - Okres faktury korygowanej' jest wymagane przez KSeF i musi być wypełnione.",
                    Common.Metadata.API.DTO.MessageSeverity.Warning);
            }
            else if (string.IsNullOrWhiteSpace(periodField.Value))
            {
                periodField.AddError(
                    "Pole własne 'Korekta zbiorcza - Okres faktury korygowanej' jest wymagane przez KSeF i musi być wypełnione.");
            }
        }

        /// <summary>
        /// A VatRegister of 0 counts as unset. The error goes on the underlying SalePosition row,
        /// numbered among all document positions.
        /// </summary>
        void ValidateVatRegister(SaleDocument doc)
        {
            IEnumerable<SalePositionLight> posWithoutVatRegister = doc.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props).Where(x =>x.VatRegister == 0);

            if (posWithoutVatRegister != null && posWithoutVatRegister.Any())
            {
                var allDocPositions = doc.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLight.Props);

                foreach (var pos in posWithoutVatRegister)
                {
                    pos.GetXSourceRow<SalePosition>().VatRegister.AddError(BaseDocumentMessages.EmptyVatRegister(_lpService.GetLp(pos, allDocPositions)));
                }
            }
        }

        void ValidateFiscalReciptSpecific(SaleDocument document)
        {
            // Positions are read with only the listed properties, which are the ones the
            // gross-value check and GetLp use.
            IList<SalePositionLight> positions = document.DocumentPositions.GetItems<SalePositionLight>("Price", "Quantity","ValueGross", "UserOrdinalNumber", "NodeId", "ParentId");
            string codeOrSeriesIsEmpty = "Należy ustawić sposób generowania w typie dokumentu raportu okresowego.";

            var docType = _documentTypeRepository.GetByDocumentCode(document.DocumentTypeShortcut.Value);

            // Only PIF and FIF document types are checked; FIF takes the correction variants of
            // the department's periodic-report settings.
            if (docType == null || (docType.Type !=  DocumentTypeEnum.PIF && docType.Type != DocumentTypeEnum.FIF))
                return;

            var isDocPKOrAdvanced =
                    docType.Type == DocumentTypeEnum.FIF;

            bool hasCode;
            DocumentType code;

            // A periodic-report type set on the document type wins. Otherwise the department
            // supplies the code and its series, each picked by isDocPKOrAdvanced.
            if (docType.BillingPeriodType != null)
            {
                code = _documentTypeRepository.GetById(docType.BillingPeriodType.Value);
                hasCode = docType.BillingPeriodTypeSeries != null;
            }
            else
            {
                var department = _departmentRepository.GetById(document.DepartmentId.Value);
                code = _documentTypeRepository.GetByDocumentCode(isDocPKOrAdvanced? department.BillingPeriodCorrectionCode: department.BillingPeriodCode);
                hasCode = isDocPKOrAdvanced ? !string.IsNullOrEmpty(department.BillingPeriodCorrectionCodeSeries) : !string.IsNullOrEmpty(department.BillingPeriodCodeSeries);
            }

            // A code that resolves to no type stops the check. A missing series is reported but
            // the check goes on, and a type without BillingPeriod stops it again.
            if (code == null)
            {
                document.DocumentTypeShortcut.AddError(BaseDocumentMessages.NoPeriodicCodeOrSeries(false, isDocPKOrAdvanced));
                return;
            }
            if (!hasCode)
            {
                document.DocumentTypeShortcut.AddError(BaseDocumentMessages.NoPeriodicCodeOrSeries(true, isDocPKOrAdvanced));
            }

            if (code.BillingPeriod == null)
            {
                document.DocumentTypeShortcut.AddError(codeOrSeriesIsEmpty);
                return;
            }

            // For price kind 2 each position's gross, rounded to two places, must equal the price
            // rounded to two places times the quantity. The product itself is compared unrounded.
            // Example: price 3.333 and quantity 3 give 3.33 * 3 = 9.99, so a gross of 10.00 raises
            // the warning.
            if (document.PriceKind.Value == 2)
            {

                positions.ToList().ForEach(p =>
                  {
                      if (Math.Round(p.ValueGross, 2) != Math.Round(p.Price, 2) * p.Quantity)
                      {
                          document.DocumentPositions.AddWarning(
                              $"Wartość brutto w pozycji nr {_lpService.GetLp(p, positions)} jest różna od wyniku mnożenia: zaokrąglona cena towaru * ilość. Dokument nie zostanie zafiskalizowany.");
                      }

                  });
            }

        }
        /// <summary>
        /// Applies to invoices and to documents with a related receipt. An invoice always takes the
        /// invoice branch, even when it also has a related receipt.
        /// </summary>
        void ValidateInvoiceReceiptNip(SaleDocument doc)
        {
            var isInvoice = doc.BaseType.Value == (int)BusinessLayer.Enums.DocumentTypeBaseEnum.Invoice;
            var receiptDoc = doc.GetRelatedReceipt();

            if (!isInvoice && receiptDoc == null)
                return;

            var nip = doc.ContractorData.NIP.Value;

            // A contractor id of null becomes 0 before the lookup.
            var contractor = _contractorsRepository.GetContractor(doc.ContractorId.Value.GetValueOrDefault());

            var receiptNoNipSetting = _workParametersRepository.IssueReceiptAndInvoiceWithoutNip();

            // A NIP counts as present only when it is non-empty and does not start with "P:".
            var containsNip = !string.IsNullOrEmpty(nip) && !nip.StartsWith(@"P:");

            var invoiceNumber = doc.DocumentNumber.Value;

            if (isInvoice)
            {
                if (containsNip)
                    return;

                // An invoice without a NIP passes when the contractor is a natural person.
                // Otherwise the work parameter decides between an error, a warning, or no message
                // for any other setting.
                if(contractor != null && contractor.PersonKind == ContractorPersonKind.Natural)
                    return;

                if (receiptNoNipSetting == IssueInvoiceToReceiptValues.DisableOperation)
                {
                    doc.ContractorData.NIP.AddError(BaseDocumentMessages.ReceiptWithoutNip(invoiceNumber));
                }
                else if (receiptNoNipSetting == IssueInvoiceToReceiptValues.ShowWarning)
                {
                    doc.ContractorData.NIP.AddWarning(BaseDocumentMessages.ReceiptWithoutNip(invoiceNumber));
                }
             
            }
            else
            {
                // The early return guarantees receiptDoc is not null here. The receipt is reloaded
                // so that its stored contractor NIP is compared.
                var relatedReceipt = _saleDocumentRepository.Get(receiptDoc.Id.Value);

                var relatedReceiptContainsNip = !string.IsNullOrEmpty(relatedReceipt.ContractorAddress?.Nip);

                // A document without a NIP is not compared. With a NIP, the receipt must also
                // carry one, and the two must match exactly, with case and spacing counting.
                if (containsNip && !relatedReceiptContainsNip)
                {
                    doc.ContractorData.NIP.AddError("Paragon wystawiono na kontrahenta bez NIP. Faktura do paragonu może zawierać tylko dane kontrahenta bez NIP.");
                }
                else if (containsNip && !nip.Equals(relatedReceipt.ContractorAddress.Nip))
                {
                    doc.ContractorData.NIP.AddError("NIP na paragonie oraz na fakturze musi być zgodny.");
                }
            }
        }

        private void ValidateCorrectionDate(SaleBaseDocument doc)
        {
            if (doc.BaseType.Value != (int)BusinessLayer.Enums.DocumentTypeBaseEnum.CorrectionPurchase)
                return; // Only for Correction Sales

            // The repository picks the comparison document from this document's id and its
            // corrected id, which becomes 0 when null; when it returns null, nothing is checked.
            var correctedOrPreviousDoc = _saleDocumentRepository.GetPreviousDocumentForCorrection(doc.Id.Value, doc.CorrectedDocumentId.Value.GetValueOrDefault());
            if (correctedOrPreviousDoc == null)
                return;

            // An earlier operation date is only a warning, while an earlier issue date is an
            // error; equal dates pass both checks.
            if (doc.OperationDate.Value < correctedOrPreviousDoc.OperationDate)
            {
                doc.OperationDate.AddWarning("Data sprzedaży dokumentu jest wcześniejsza niż data operacji dokumentu korygowanego lub wystawionej wcześniej korekty.");
            }

            if (doc.IssueDate.Value < correctedOrPreviousDoc.IssueDate)
                doc.IssueDate.AddError("Data wystawienia dokumentu jest wcześniejsza niż data wystawienia dokumentu korygowanego lub wystawionej wcześniej korekty.");
        }

        private void ValidateAdvanceInvoiceAmount(SaleDocument doc)
        {
            // Advance invoice gross must equal the declared advance amount exactly, with no
            // rounding tolerance.
            if (doc.IsAdvanceInvoice() && doc.ValueGross.Value != doc.AdvanceInvoiceAmount.Value)
            {
                doc.AdvanceInvoiceAmount.AddError(BaseDocumentMessages.AdvanceInvoiceIncorrectAmount(doc.DocumentNumber.Value, doc.AdvanceInvoiceAmount.Value, doc.Currency.Value));
            }
        }

        private void CheckOnlyOneForeignOrderPositionForAdvanceInvoice(SaleDocument doc)
        {
            if (doc.IsAdvanceInvoice())
            {
                // Positions are grouped by the corrected position id, or by their own id when that
                // is 0, so a corrected position and its correction fall into one group. Only the
                // order relations of the first position in each group are kept; these are grouped
                // by ZpId, and every ZpId seen more than once is a conflict.
                var listOfIncorrectForeignPositions = doc.DocumentPositions.GetItems<SalePosition>()
                    .GroupBy(a => IsZero(a.CorrectedPositionId, a.Id)).ToList() // skorygowane pozycje i nie skorygowane pozycje
                    .SelectMany(a => a.First().RelationsZp.GetItems<RelationZp>()).ToList()
                    .GroupBy(a => a.ZpId.Value).Where(a => a.Count() > 1).ToList();

                foreach (var listOfIncorrectForeignPosition in listOfIncorrectForeignPositions)
                {
                    // Example: positions 1 and 3 linked to the same order position give "Pozycje
                    // 1, 3"; the error goes on the first relation of the group.
                    var listOfDocPositions = string.Join(", ", listOfIncorrectForeignPosition.Select(a => a.Parent.Parent.Position.Value).ToList());
                    listOfIncorrectForeignPosition.FirstOrDefault().AddError("Pozycje " + listOfDocPositions + " dotyczą tej samej pozycji zamówienia.");
                }
            }
        }

        /// <summary>
        /// For each foreign order position, compares the document's gross from GetDocumentValues
        /// with the advance amount the repository returns for this document id, and flags values
        /// greater than that amount.
        /// </summary>
        private void ValidateAdvanceInvoicePositionsValueGross(SaleDocument doc)
        {
            if (!doc.IsAdvanceInvoice()) return;
            
            var allPos = doc.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props);

            var docValues = GetDocumentValues(allPos, doc.IsCorrection.Value);
            
            var incorrectPositions = _saleDocumentRepository.GetAdvancePaymentAmountForSaleDocument(doc.Id.Value)
                                                            .Join(docValues, val => val.forOrderPositionId, pos => pos.forOrderPositionId, (val, pos) => new {val, pos})
                                                            .Where(a => a.pos.valueGross > a.val.valueGross)
                                                            .Select(a=>a.pos).ToList();

                
            foreach (var pos in incorrectPositions)
            {
                // A correction flags the first new or correction position tied to that order
                // position; otherwise the first position tied to it. First throws when no such
                // position exists.
                var unsettledAmount = doc.IsCorrection.Value
                    ? allPos.First(a => a.RelatedForeignOrderPositionId == pos.forOrderPositionId &&
                                        (a.IsNewCorrectPosition || a.IsCorrectionPosition))
                    : allPos.First(a => a.RelatedForeignOrderPositionId == pos.forOrderPositionId);

        

                unsettledAmount.GetXSourceRow<SalePosition>().ValueGross.AddError(BaseDocumentMessages.AdvanceInvoicePositionValueGreaterThanSettlementAmount(_lpService.GetLp(unsettledAmount, allPos)));
            }
        }

        /// <summary>
        /// Builds (order position id, gross) pairs: the full gross for a normal document, and for a
        /// correction the gross of new positions plus the change in each corrected position.
        /// </summary>
        private List<(int forOrderPositionId, decimal valueGross)> GetDocumentValues(IList<SalePositionLight> allPos, bool isCorrection)
        {
            if (isCorrection)
            {
                var newPositions = allPos.Where(pos => pos.IsNewCorrectPosition).Select(pos => (pos.RelatedForeignOrderPositionId, pos.ValueGross)).ToList();
                var positions = allPos.Where(pos => pos.IsCorrectedPosition);
                var correctionPositions = allPos.Where(pos => pos.IsCorrectionPosition);

                // Corrected and correction positions are paired by OrdinalNumber. Example: before
                // 100.00, after 120.00 gives a change of 20.00 keyed by the after position's order
                // id. A corrected position without a partner is dropped.
                var correctedPositions = positions.Join(correctionPositions, before => before.OrdinalNumber, after => after.OrdinalNumber,
                    (before, after) => (before, after))
                    .Select(a => (a.after.RelatedForeignOrderPositionId, a.after.ValueGross - a.before.ValueGross));

                return (newPositions.Concat(correctedPositions)).ToList();
            }

            // Pairs are not summed per order position id, so two positions on one order position
            // each take part in the join on their own.
            return allPos.Select(pos => (pos.RelatedForeignOrderPositionId, pos.ValueGross)).ToList();
        }

        private void CheckAdvanceInvoiceSettlement(SaleDocument doc)
        {
            // Runs only for documents created from a foreign order that settle advances. The
            // header total is compared only on non-corrections, while the per-position loop runs
            // for both.
            if (doc.IsCreatedFromForeignOrder.Value && doc.IsSettlementAdvances.Value)   
            {
                if (!doc.IsCorrection.Value)
                {
                    var settlementValueGross = _advanceInvoiceSettlementService.GetDocSaleValue(doc);

                    if (doc.SettlementAdvancesGross.Value > settlementValueGross)
                    {
                        doc.SettlementAdvancesGross.AddError("Wartość rozliczenia zaliczek nie może być większa od wartości sprzedaży.");
                    }
                }

                for (int i = 0; i < doc.DocumentPositions.Count; i++)
                {
                    var position = doc.DocumentPositions.Get<SalePosition>(i);

                    decimal totalValueSettled = 0;

                    // Only document positions that are not the corrected original are checked.
                    // Settlement entries already marked IsSettled are left out of the sum.
                    if (position.IsDocumentPosition.Value && !position.IsCorrectedPosition.Value)
                    {
                        foreach (var settlementPosition in position.AdvanceInvoiceSettlementPositions
                            .GetItems<AdvanceInvoiceSettlementPositionLight>(AdvanceInvoiceSettlementPositionLight.Props))
                        {
                            if (!settlementPosition.IsSettled)
                                totalValueSettled += settlementPosition.SettlementAmount;
                        }

                        // Example: open settlement amounts of 60.00 and 50.00 sum to 110.00, which
                        // exceeds a position gross of 100.00 and gives the error.
                        if (totalValueSettled > position.ValueGross.Value)
                        {
                            position.ValueGross.AddError("W pozycji " + position.UserOrdinalNumber.Value +
                                                         " wartość rozliczonej zaliczki nie może być większa od wartości pozycji.");
                        }
                    }
                }
            }
        }

        private void ValidateAdvanceInvoicePositionsSettlement(SaleDocument doc)
        {
            if (!doc.IsAdvanceInvoice()) return;
            
            // Only positions with a positive settlement value are checked, and they are numbered
            // by GetLp within this filtered set.
            var invoicePositionsForSettlements = doc.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props)
                .Where(p => p.AdvanceInvoiceSettlementValueGross > 0);

            foreach (var invoicePosition in invoicePositionsForSettlements)
            {
                if (invoicePosition.AdvanceInvoiceSettlementValueGross > invoicePosition.ValueGross)
                {
                    invoicePosition.GetXSourceRow<SalePosition>().ValueGross.AddError(
                        BaseDocumentMessages.AdvanceInvoicePositionValueLessThanSettledAmount(
                            _lpService.GetLp(invoicePosition,invoicePositionsForSettlements), invoicePosition.AdvanceInvoiceSettlementValueGross.Value, doc.Currency.Value)
                    );
                }
            }
        }

        /// <summary>
        /// Returns x unless it is 0, in which case y; used as a grouping key that prefers a
        /// corrected position id over a position's own id.
        /// </summary>
        private int IsZero(int x, int y)
        {
            return x == 0 ? y : x;
        }

        /// <summary>
        /// Unwraps both wrapped ints and applies the same rule.
        /// </summary>
        private int IsZero(ISimpleTypeWrapper<int> x, ISimpleTypeWrapper<int> y)
        {
            return IsZero(x.Value, y.Value);
        }
    }
}
