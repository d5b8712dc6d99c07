/*
 * Checks a sale document before it is saved or issued. It records problems as errors or warnings
 * on individual fields or on the positions collection, and throws only when the document itself is
 * null. Validate is the single entry point and runs a fixed chain of checks: fiscal receipt setup,
 * warehouse rights, register, dates, KSeF data, correction rules, NIP, JPK_V7, VIES, user,
 * later-issued documents, VAT register, and advance invoice amounts and settlements. The checks
 * read the repositories and services stored by the constructor, and the caller then inspects the
 * messages attached to the document.
 */
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.Verifications;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.Enums.SaleDocumentCorrection;
using PrilaDex.Handel.Interfaces.Enums.SaleSystemIntraOperationKindPolish;
using PrilaDex.Handel.Interfaces.Enums.SaleSystems;
using PrilaDex.Handel.Interfaces.DTO.VAT;
using PrilaDex.Handel.Interfaces.Enums;
using PrilaDex.Handel.Interfaces.Helpers;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories.Departments;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.BusinessLayer.Helpers;
using PrilaDex.Subjects.Interfaces.Contractors.Enum;
using PrilaDex.Handel.ApplicationLayer.Documents.Helpers;
using PrilaDex.Handel.ApplicationLayer.Documents.Verifications;
using PrilaDex.Company.Interfaces.Services;
using PrilaDex.Handel.Interfaces.Helpers.SetOfItems;
using PrilaDex.Handel.Interfaces.DBO.Warehouses;
using DocumentType = PrilaDex.Handel.BusinessLayer.Entities.DocumentType;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public partial class SaleDocumentBusinessService : ISaleDocumentBusinessService
    {
        /// <summary>
        /// Each dependency is assigned once in the constructor and only read afterwards.
        /// </summary>
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IDocumentTypeRepository documentTypeRepository;
        private readonly IDepartmentRepository departmentRepository;
        private readonly IContractorsRepository contractorsRepository;
        private readonly ISaleDocumentRepository saleDocumentRepository;
        private readonly ISaleDocumentCorrectionService correctionDocService;
        private readonly IDocumentTypeService documentTypesService;
        private readonly ICalculateVat calculateVat;
        private readonly IJPK_V7ServiceWithGui jpk_v7ServiceWithGui;
        private readonly ICompanyDataService companyDataService;
        private readonly ILoginService loginService;
        private readonly ILpService lpService;
        private readonly IAdvanceInvoiceSettlementService advanceInvoiceSettlementService;

        public SaleDocumentBusinessService(ISaleBaseDocumentBusinessService baseBusinessService, IProductRepository productRepository, IWorkParametersRepository workParametersRepository, IDocumentTypeRepository documentTypeRepository, IDepartmentRepository departmentRepository, IContractorsRepository contractorsRepository, ISaleDocumentRepository saleDocumentRepository, ISaleDocumentCorrectionService correctionDocService, IDocumentTypeService documentTypesService, ICalculateVat calculateVat, IJPK_V7ServiceWithGui jpk_v7ServiceWithGui, ICompanyDataService companyDataService, ILpService lpService, ILoginService loginService, IAdvanceInvoiceSettlementService advanceInvoiceSettlementService)
        {
            this.workParametersRepository = workParametersRepository;
            this.documentTypeRepository = documentTypeRepository;
            this.departmentRepository = departmentRepository;
            this.contractorsRepository = contractorsRepository;
            this.saleDocumentRepository = saleDocumentRepository;
            this.correctionDocService = correctionDocService;
            this.documentTypesService = documentTypesService;
            this.calculateVat = calculateVat;
            this.jpk_v7ServiceWithGui = jpk_v7ServiceWithGui;
            this.companyDataService = companyDataService;
            this.loginService = loginService;
            this.lpService = lpService;
            this.advanceInvoiceSettlementService = advanceInvoiceSettlementService;
        }

        /// <summary>
        /// Apart from the null check, every problem is attached to a field through AddWarning,
        /// AddError or AddMessage, so the caller must inspect those messages to learn the outcome.
        /// </summary>
        public void Validate(SaleDocument doc)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");

            // A correction without a cause only produces a warning, so it does not block the
            // document.
            if (doc.IsCorrection.Value && string.IsNullOrEmpty(doc.CorrectionCause.Value))
                doc.CorrectionCause.AddWarning("Brak przyczyny korekty.");

            ValidateFiscalReciptSpecific(doc);

            CheckReservationsInWarehousesToWhichTheUserHasNoRights(doc);

            // The type is looked up by its shortcut. If no type is found, the register comparison
            // is skipped.
            DocumentType documentType = documentTypeRepository.GetByDocumentCode(doc.DocumentTypeShortcut.Value);

            if (documentType != null && doc.SaleRegister.Value != documentType.RegisterId)
                doc.SaleRegister.AddWarning("Rejestr dokumentu nie jest zgodny z rejestrem zdefiniowanym w typie tego dokumentu.");

            // DateTime.MinValue marks an unset payment deadline, which skips the check. An issue
            // date of the 10th against a deadline of the 5th warns on IssueDate.
            if (doc.PaymentDeadline.Value != DateTime.MinValue && doc.IssueDate.Value > doc.PaymentDeadline.Value)
                doc.IssueDate.AddWarning("Data wystawienia dokumentu jest późniejsza od terminu płatności.");

            var contractorId = doc.ContractorId.Value;
            // A null contractor id marks an incidental contractor. Any deadline different from the
            // issue date warns, including an unset deadline that is still MinValue.
            if (!contractorId.HasValue && doc.PaymentDeadline.Value != doc.IssueDate.Value)
                doc.PaymentDeadline.AddWarning("Termin płatności jest różny od daty dokumentu dla kontrahenta incydentalnego.");


            // A null operation date skips this comparison.
            DateTime? operationDate = doc.OperationDate.Value;
            if (operationDate != null && operationDate > doc.IssueDate.Value)
                doc.OperationDate.AddWarning("Data sprzedaży dokumentu jest późniejsza od daty wystawienia dokumentu.");


            // The KSeF number and date must appear together. If only one is filled, the error goes
            // on the missing one; if both are empty, there is no message.
            var ksefIssueDate = doc.DataWystawieniaKsef.Value;
            if (ksefIssueDate.HasValue)
            {
                if (string.IsNullOrEmpty(doc.NumberKsef.Value))
                {
                    doc.NumberKsef.AddError("Należy wpisać zarówno numer KSeF jak i datę KSeF.");
                }
            }
            else if (!string.IsNullOrEmpty(doc.NumberKsef.Value))
            {
                doc.DataWystawieniaKsef.AddError("Należy wpisać zarówno numer KSeF jak i datę KSeF.");
            }

            CorrectionDocValidation(doc);

            ValidateInvoiceReceiptNip(doc);

            ValidateJPK_V7(doc);

            ValidateContractorVies(doc);

            ValidateUser(doc);

            ValidateCorrectionDate(doc);

            CheckDocumentsWithALaterIssueDate(doc);

            ValidateVatRegister(doc);

            ValidateAdvanceInvoiceAmount(doc);

            CheckOnlyOneForeignOrderPositionForAdvanceInvoice(doc);

            ValidateAdvanceInvoicePositionsValueGross(doc);

            CheckAdvanceInvoiceSettlement(doc);

            ValidateAdvanceInvoicePositionsSettlement(doc);
        }

        /// <summary>
        /// Applies only to advance invoices. Takes positions with a positive settled gross amount
        /// and errors on any whose settled amount exceeds its own gross value. For example, 120
        /// settled against a gross value of 100 adds an error on that position's ValueGross.
        /// </summary>
        private void ValidateAdvanceInvoicePositionsSettlement(SaleDocument doc)
        {
            if (!doc.IsAdvanceInvoice())
            {
                return;
            }

            var visiblePositions = doc.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props)
                .Where(p => (p.AdvanceInvoiceSettlementValueGross ?? 0) > 0);

            foreach (var position in visiblePositions)
            {
                if ((position.AdvanceInvoiceSettlementValueGross ?? 0) > position.ValueGross)
                {
                    // The position number is computed against the filtered sequence, not against
                    // all positions.
                    var posIndex = lpService.GetLp(position, visiblePositions);
                    position.GetXSourceRow<SalePosition>().ValueGross.AddError(
                        BaseDocumentMessages.AdvanceInvoicePositionValueLessThanSettledAmount(posIndex, position.AdvanceInvoiceSettlementValueGross.Value, doc.Currency.Value));
                }
            }
        }

        /// <summary>
        /// Runs only for documents created from a foreign order that settle advances. It checks the
        /// document-level total first, then each position separately.
        /// </summary>
        private void CheckAdvanceInvoiceSettlement(SaleDocument doc)
        {
            if (doc.IsCreatedFromForeignOrder.Value && doc.IsSettlementAdvances.Value)
            {
                if (!doc.IsCorrection.Value)
                {
                    // Corrections skip the document-level comparison against the sale value
                    // returned by the settlement service.
                    var docSaleValue = advanceInvoiceSettlementService.GetDocSaleValue(doc);
                    if (doc.SettlementAdvancesGross.Value > docSaleValue)
                    {
                        doc.SettlementAdvancesGross.AddError("Wartość rozliczenia zaliczek nie może być większa od wartości sprzedaży.");
                    }
                }
                for (var i = 0; i < doc.DocumentPositions.Count; i++)
                {
                    var position = doc.DocumentPositions.Get<SalePosition>(i);
                    decimal totalAmount = 0;
                    // Rows that show a corrected position's state before correction are skipped,
                    // so only current positions are checked.
                    if (position.IsDocumentPosition.Value && !position.IsCorrectedPosition.Value)
                    {
                        foreach (var advancePaymentPosition in position.AdvanceInvoiceSettlementPositions.GetItems<AdvanceInvoiceSettlementPositionLight>(AdvanceInvoiceSettlementPositionLight.Props))
                        {
                            // Entries already marked settled are excluded. Unsettled amounts of 60
                            // and 50 against a position gross of 100 sum to 110, which is more
                            // than 100 and gives an error.
                            if (!advancePaymentPosition.IsSettled)
                            {
                                totalAmount += advancePaymentPosition.SettlementAmount;
                            }
                        }
                        if (totalAmount > position.ValueGross.Value)
                        {
                            position.ValueGross.AddError("W pozycji " + position.UserOrdinalNumber.Value +
                                                         " wartość rozliczonej zaliczki nie może być większa od wartości pozycji.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns y when x is 0, and x otherwise. For example, (0, 7) gives 7 and (3, 7) gives 3.
        /// It is used to fall back from a corrected position id to the position's own id.
        /// </summary>
        private int IsZero(int x, int y)
        {
            if (x == 0) return y;
            return x;
        }

        /// <summary>
        /// Unwraps both values and applies the same fallback.
        /// </summary>
        private int IsZero(ISimpleTypeWrapper<int> x, ISimpleTypeWrapper<int> y)
        {
            return IsZero(x.Value, y.Value);
        }

        /// <summary>
        /// Applies only to advance invoices. Positions are grouped by corrected-position id,
        /// falling back to their own id, so the rows of one corrected position count once.
        /// </summary>
        private void CheckOnlyOneForeignOrderPositionForAdvanceInvoice(SaleDocument doc)
        {
            if (doc.IsAdvanceInvoice())
            {
                // The first row of each group supplies its order relations. These are regrouped by
                // order position id, and any id seen more than once means two positions point at
                // the same order position.
                var zpLists = doc.DocumentPositions.GetItems<SalePosition>().GroupBy(a => IsZero(a.CorrectedPositionId, a.Id)).SelectMany(a => a.First().RelationsZp.GetItems<RelationZp>()).ToList().GroupBy(a => a.ZpId.Value).Where(a => a.Count() > 1).ToList();
                foreach (var zpList in zpLists)
                {
                    // Position numbers are read through each relation's parent chain and joined
                    // into the message, which is attached to the first relation of the group.
                    var positions = string.Join(", "
                        , zpList.Select(a => a.Parent.Parent.Position.Value.ToString()).ToList());
                    ((MetadataDTOWrapper)zpList.FirstOrDefault()).AddError("Pozycje " + positions + " dotyczą tej samej pozycji zamówienia.");
                }
            }
        }

        /// <summary>
        /// The repository is queried with the document id and the current user's id. A hit gives a
        /// warning only, on the positions collection.
        /// </summary>
        private void CheckReservationsInWarehousesToWhichTheUserHasNoRights(SaleDocument document)
        {
            if (saleDocumentRepository.CheckReservationsInWarehousesToWhichTheUserHasNoRights(document.Id.Value, loginService.CurrentUser.Id))
            {
                document.DocumentPositions.AddWarning("Dokument rezerwuje towar w magazynach, do których użytkownik nie ma praw.\nTowar z tych rezerwacji zostanie wydany z bieżącego magazynu.");
            }
        }

        /// <summary>
        /// Applies only to correction document types. It recalculates VAT for positions that are
        /// not elements of a set and compares the result with the stored VAT values.
        /// </summary>
        private void DifferenceInVatValueValidation(SaleDocument doc)
        {
            if (documentTypesService.IsCorrectionDocType((int)doc.BaseType.Value))
            {
                var positions = doc.DocumentPositions.GetItems<SalePositionLight>(SaleBasePositionLightPropertyHelper.CalculationProperties).Where(v => !v.IsElementOfSet);
                // The two filtered sets both keep non-document and new correction positions. They
                // split the remaining positions by whether Compensation is zero or non-zero.
                var filtered1 = positions.Where(v => !v.IsDocumentPosition || v.Compensation == 0 || v.IsNewCorrectPosition);
                var filtered2 = positions.Where(v => !v.IsDocumentPosition || v.Compensation != 0 || v.IsNewCorrectPosition);
                // The first argument is true when PriceKind is 1. The exchange rate is unwrapped
                // with .Value, so this call requires it to be set.
                var request = new VatCalculationRequestDirector().Construct(doc.PriceKind.Value == 1, doc.ExchangeRate.Value.Value, doc.IsSummativeVATCalculationMethod, filtered1, true, false, filtered2);
                var vatResults = calculateVat.Calculate(request);
                if (vatResults != null && vatResults.Positions != null)
                {
                    var diff = (decimal) 0.0f;
                    foreach (var resultPosition in vatResults.Positions)
                    {
                        // Pozycja z kolekcji względem której mają być porównywane wyniki
                        var compared = positions.First(v => v.NodeId == resultPosition.NodeId);
                        // Differences are summed with their sign, so +0.01 on one position and
                        // -0.01 on another cancel to zero and give no warning. Stored values of
                        // 23.01 and 23.00 against recalculated values of 23.00 and 23.00 give
                        // 0.01.
                        diff += (compared.ValueVat - resultPosition.ValueVat);
                    }

                    // A numeric value of 1 for this work parameter suppresses the warning.
                    var allowDifferenceInSummaryVAT =
                        workParametersRepository.GetParameterById((int) DescriptionWorkParameters.AllowDifferenceInSummaryVAT)
                            .NumericValue == 1;
                    if (diff != (decimal) 0.0f && !allowDifferenceInSummaryVAT)
                        doc.DocumentPositions.AddWarning(BaseDocumentMessages.DifferenceInVatValue(diff.ToString()));
                }
            }
        }

        /// <summary>
        /// Runs only for correction document types. It groups the correction-specific warnings and
        /// ends with the VAT difference check.
        /// </summary>
        private void CorrectionDocValidation(SaleDocument doc)
        {
            #region Correcion document

            if (documentTypesService.IsCorrectionDocType((int)doc.BaseType.Value))
            {
                // Only the flag properties are loaded. The warning appears when no position is
                // either corrected or newly added by the correction.
                if (!doc.DocumentPositions.GetItems<SalePositionLight>(SalePositionLightPropertyHelper.FlagCorrectionProperties)
                    .Any(v => v.IsCorrectedPosition || v.IsNewCorrectPosition))
                {
                    doc.DocumentPositions.AddWarning("Brak pozycji skorygowanych w dokumencie korekty.");
                }

                // A correction checks its corrected document's id, while any other document uses
                // its own id.
                var documentId = doc.IsCorrection.Value ? doc.CorrectedDocumentId.Value : doc.Id.Value;


                if (correctionDocService.HasRelatedPublishedDocsInBuffer(documentId))
                {
                    doc.DocumentPositions.AddWarning("Dokument korygowany lub jego korekta posiada skojarzony dokument magazynowy w buforze. Po wystawieniu bieżącego dokumentu wystawienie dokumentu magazynowego może okazać się niemożliwe.");
                }

                // Corrections of receipts also need the fiscal receipt number and the fiscal
                // device number, but their absence only warns.
                if (doc.BaseType.Value == (int) DocumentTypesEnum.Receipt)
                {
                    if (string.IsNullOrEmpty(doc.ReceiptNumber.Value))
                        doc.ReceiptNumber.AddWarning("Numer fiskalny korygowanego paragonu nie został określony.");
                    if (string.IsNullOrEmpty(doc.UniqueCashBoxNumber.Value))
                        doc.UniqueCashBoxNumber.AddWarning("Nie został podany unikatowy numer urządzenia fiskalnego.");
                }

                DifferenceInVatValueValidation(doc);
            }
            #endregion
        }

        /// <summary>
        /// Requires a NIP on VAT invoices and compares NIPs on invoices issued for a receipt. Every
        /// other document returns immediately.
        /// </summary>
        private void ValidateInvoiceReceiptNip(SaleDocument doc)
        {
            var isVATInvoice = doc.BaseType.Value == (int)DocumentTypesEnum.Invoice; // jeżeli ma wartość Invoice to faktura VAT a więc nip musi być
            PrilaDex.Handel.Interfaces.Metadata.DTO.RelatedDocument relatedReceipt = doc.GetRelatedReceipt();
            if (!isVATInvoice && (relatedReceipt == null))
                return; // dokument nie jest fakturą VAT a więc nie ma sprawdzania NIP, a także faktura nie wystawiona na paragon.

            // mamy fakturę Vat albo fakturę wystawioną na paragon, należy zatem sprawdzić kontrahenta w edytowanym dokumencie
            var nip = doc.ContractorData.NIP.Value;
            // A null contractor id is passed as 0.
            var contractor = contractorsRepository.GetContractor(doc.ContractorId.Value ?? 0);
            IssueInvoiceToReceiptValues isIssueReceiptAndInvoiceWithoutNip = workParametersRepository.IssueReceiptAndInvoiceWithoutNip();
            // A NIP starting with "P:" counts as absent. For example, "P:123" gives false here.
            var nipExists = !string.IsNullOrEmpty(nip) && !nip.StartsWith("P:");
            var docName = doc.DocumentNumber.Value;

            if (isVATInvoice)
            {
                if (nipExists)
                    return; // jest NIP, nie ma problemu
                if (contractor != null && contractor.PersonKind == ContractorPersonKind.PhysicalPerson)
                    return; // osoba fizyczna nie wymaga NIP
                // Whether a missing NIP is an error, a warning, or nothing depends on the work
                // parameter. Values other than the two checked add no message.
                if (isIssueReceiptAndInvoiceWithoutNip == IssueInvoiceToReceiptValues.NonAllowed)
                    doc.ContractorData.NIP.AddError(BaseDocumentMessages.ReceiptWithoutNip(docName)); 
                else if (isIssueReceiptAndInvoiceWithoutNip == IssueInvoiceToReceiptValues.OptionalAllowEmptyNIP)
                    doc.ContractorData.NIP.AddWarning(BaseDocumentMessages.ReceiptWithoutNip(docName));
            }
            else
            {
                // When the invoice has no NIP, there is nothing to compare with the receipt.
                if (!nipExists)
                    return;
                // jest faktura wystawiona na paragon, należy zatem sprawdzić czy kontrahent w fakturze ma NIP taki jak w paragonie
                var relatedReceiptContractor = saleDocumentRepository.Get(relatedReceipt.Id.Value);
                if (string.IsNullOrEmpty(relatedReceiptContractor.ContractorAddress?.Nip))
                    doc.ContractorData.NIP.AddError("Paragon wystawiono na kontrahenta bez NIP. Faktura do paragonu może zawierać tylko dane kontrahenta bez NIP.");
                else if(!nip.Equals(relatedReceiptContractor.ContractorAddress.Nip))
                    doc.ContractorData.NIP.AddError("Paragon wystawiono na kontrahenta bez NIP. Faktura do paragonu może zawierać tylko dane kontrahenta bez NIP.");
            }
        }

        /// <summary>
        /// Applies only to fiscal receipts and their corrections. It verifies the periodic report
        /// setup and, for gross prices, that each position's gross value matches its price times
        /// quantity.
        /// </summary>
        private void ValidateFiscalReciptSpecific(SaleDocument document)
        {
            IList<SalePositionLight> positions = document.DocumentPositions.GetItems<SalePositionLight>(new[] { "Price", "Quantity", "ValueGross", "UserOrdinalNumber", "NodeId", "ParentId" });

            const string msgErr = "Należy ustawić sposób generowania w typie dokumentu raportu okresowego.";
            DocumentType documentType = documentTypeRepository.GetByDocumentCode(document.DocumentTypeShortcut.Value);

            if (documentType == null || (documentType.Type != DocumentTypeEnum.FiscalReceipt && documentType.Type != DocumentTypeEnum.FiscalReceiptCorrection))
                return;

            var itsFiscalReciptCorrection = documentType.Type == DocumentTypeEnum.FiscalReceiptCorrection;

            // Seria i numeracja raportu okresowego

            bool isSeriesSet;
            DocumentType documentTypePeriodic;
            // The periodic report type comes from the document type when it is set there.
            // Otherwise it comes from the department's codes, using the correction variants when
            // the document is a correction.
            if (documentType.BillingPeriodType.HasValue)
            {
                // Raport okresowy jest ustawiany w typie dokumentu
                documentTypePeriodic = documentTypeRepository.GetById(documentType.BillingPeriodType.Value);
                isSeriesSet = documentType.BillingPeriodTypeSeries.HasValue;

            }
            else
            {
                Department department = departmentRepository.GetById(document.DepartmentId.Value);
                documentTypePeriodic = documentTypeRepository.GetByDocumentCode(itsFiscalReciptCorrection ? department.BillingPeriodCorrectionCode : department.BillingPeriodCode);
                isSeriesSet = itsFiscalReciptCorrection ? (!string.IsNullOrEmpty(department.BillingPeriodCorrectionCodeSeries)) : (!string.IsNullOrEmpty(department.BillingPeriodCodeSeries));
            }

            // Without a periodic report type, no further check is possible, so it returns after
            // the error.
            if (documentTypePeriodic == null)
            {
                document.DocumentTypeShortcut.AddError(BaseDocumentMessages.NoPeriodicCodeOrSeries(false, itsFiscalReciptCorrection));
                return;
            }

            // A missing series errors but does not stop the remaining checks.
            if (!isSeriesSet)
            {
                document.DocumentTypeShortcut.AddError(BaseDocumentMessages.NoPeriodicCodeOrSeries(true, itsFiscalReciptCorrection));
            }

            // A periodic type without a billing period errors and ends the check.
            if (!documentTypePeriodic.BillingPeriod.HasValue)
            {
                document.DocumentTypeShortcut.AddError(msgErr);
                return;
            }

            if (document.PriceKind.Value == (int) PriceKind.GrossPrice)
            {
                positions.ToList().ForEach(p =>
                {
                    // Compares the rounded gross value with the rounded price times the quantity.
                    // A price of 3.333 and quantity 3 give 9.99, so a gross value of 10.00 adds a
                    // warning.
                    if (Math.Round(p.ValueGross, 2) != Math.Round(p.Price, 2) * p.Quantity)
                    {
                        document.DocumentPositions.AddWarning(GrossValueMismatchMessage(lpService.GetLp(p, positions)));
                    }
                });
            }
        }

        /// <summary>
        /// posIndex is inserted as given into the warning about the gross value mismatch.
        /// </summary>
        internal static string GrossValueMismatchMessage(string posIndex)
        {
            return "Wartość brutto w pozycji nr " + posIndex + " jest różna od wyniku mnożenia: zaokrąglona cena towaru * ilość. Dokument nie zostanie zafiskalizowany.";
        }

        /// <summary>
        /// A VatRegister of 0 marks a position with no register. Each such position gets an error
        /// on its own VatRegister field.
        /// </summary>
        private void ValidateVatRegister(SaleDocument doc)
        {
            var positions = doc.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props).Where(x => x.VatRegister == 0);
            if (positions != null && positions.Any())
            {
                // Position numbers are computed against all positions, so they match the numbers
                // the user sees.
                var allPositions = doc.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLight.Props);
                foreach (var position in positions)
                    position.GetXSourceRow<SalePosition>().VatRegister.AddError(
                        BaseDocumentMessages.EmptyVatRegister(lpService.GetLp(position, allPositions)));
            }
        }

        /// <summary>
        /// Applies only to documents whose base type is Correction. It compares dates with the
        /// previous correction or, failing that, the original document.
        /// </summary>
        private void ValidateCorrectionDate(SaleBaseDocument doc)
        {
            if (doc.BaseType.Value != (int)DocumentTypesEnum.Correction)
                return;

            // The id is cast to int. When the repository returns null, there is nothing to compare
            // against.
            var prevCorrectionOrOriginal = saleDocumentRepository.GetPreviousDocumentForCorrection((int)doc.Id.Value, doc.CorrectedDocumentId.Value);
            if (prevCorrectionOrOriginal == null)
                return;

            // An earlier operation date only warns, while an earlier issue date is an error.
            if (doc.OperationDate.Value < prevCorrectionOrOriginal.OperationDate)
                doc.OperationDate.AddWarning("Data sprzedaży dokumentu jest wcześniejsza niż data operacji dokumentu korygowanego lub wystawionej wcześniej korekty.");
            if (doc.IssueDate.Value < prevCorrectionOrOriginal.IssueDate)
                doc.IssueDate.AddError("Data wystawienia dokumentu jest wcześniejsza niż data wystawienia dokumentu korygowanego lub wystawionej wcześniej korekty.");
        }

        private void CheckDocumentsWithALaterIssueDate(SaleBaseDocument doc)
        {
            // The issue date is cast to DateTime, so a null value would throw here. The lookup is
            // scoped to the numeration shortcut and department.
            if (saleDocumentRepository.IsExistsDocumentsWithALaterIssueDate((DateTime)doc.IssueDate.Value,
                doc.DocumentNumerationShortcut.Value, doc.DepartmentInSeries.Value))
            {
                // The severity comes from a work parameter and depends on whether the document is
                // already issued.
                doc.IssueDate.AddMessage("W kartotece istnieją dokumenty z późniejszą datą wystawienia.", workParametersRepository.GetMessageSeverityForEarlierDocumentIssueDate(doc.IsIssued.Value));
            }
        }

        private void ValidateAdvanceInvoiceAmount(SaleDocument doc)
        {
            // The gross value must equal the declared advance amount exactly, with no rounding
            // tolerance.
            if (doc.IsAdvanceInvoice() && doc.ValueGross.Value != doc.AdvanceInvoiceAmount.Value)
            {
                doc.AdvanceInvoiceAmount.AddError(BaseDocumentMessages.AdvanceInvoiceIncorrectAmount(doc.DocumentNumber.Value, doc.AdvanceInvoiceAmount.Value, doc.Currency.Value));
            }
        }

        /// <summary>
        /// Applies only to advance invoices. It compares each foreign order position's value on
        /// this document with the amount the repository returns for that order position.
        /// </summary>
        private void ValidateAdvanceInvoicePositionsValueGross(SaleDocument doc)
        {
            if (!doc.IsAdvanceInvoice())
            {
                return;
            }


            var allPos = doc.DocumentPositions.GetItems<SalePositionLight>(SalePositionLight.Props);
            var documentValues = GetDocumentValues(allPos, doc.IsCorrection.Value);

            // Rows are joined on order position id, and a row is kept only when the document value
            // is greater. For example, 600 against 500 for the same order position is kept and
            // gives an error.
            var result = saleDocumentRepository.GetAdvancePaymentAmountForSaleDocument(doc.Id.Value).Join(documentValues, val => val.Item1, pos => pos.Item1, (val, pos) => new { val, pos }).Where(a => a.pos.Item2 > a.val.Item2).Select(a => a.pos).ToList();
            foreach (var pos in result)
            {
                // For corrections, the error goes on the first new or correction row for that
                // order position. Otherwise it goes on the first matching position, and First
                // throws if none matches.
                var positionToAddError = doc.IsCorrection.Value ? allPos.First(a => a.RelatedForeignOrderPositionId == pos.Item1
                && (a.IsNewCorrectPosition || a.IsCorrectionPosition)) : allPos.First(a => a.RelatedForeignOrderPositionId == pos.Item1);
                positionToAddError.GetXSourceRow<SalePosition>().ValueGross.AddError(BaseDocumentMessages.AdvanceInvoicePositionValueGreaterThanSettlementAmount(lpService.GetLp(positionToAddError, allPos)));
            }
        }

        /// <summary>
        /// Builds pairs of order position id and gross value. For a non-correction, each position
        /// contributes its full gross.
        /// </summary>
        private List<(int, decimal)> GetDocumentValues(IList<SalePositionLight> allPos, bool isCorrection)
        {
            if (isCorrection)
            {
                // New correction positions contribute their full gross value.
                var newPosValues = allPos.Where(pos => pos.IsNewCorrectPosition).Select(pos => new ValueTuple<int, decimal>(pos.RelatedForeignOrderPositionId, pos.ValueGross)).ToList();
                var positionsBeforeCorrection = allPos.Where(pos => pos.IsCorrectedPosition);
                var positionsAfterCorrection = allPos.Where(pos => pos.IsCorrectionPosition);
                // Corrected rows are paired by OrdinalNumber and contribute the after value minus
                // the before value. A row of 100 corrected to 130 contributes 30, under the after
                // row's order position id.
                var correctedPosValues = positionsBeforeCorrection.Join(positionsAfterCorrection, before => before.OrdinalNumber, after => after.OrdinalNumber, (before, after) => new { before, after }).Select(a => new ValueTuple<int, decimal>(a.after.RelatedForeignOrderPositionId, a.after.ValueGross - a.before.ValueGross));

                // An order position id can appear more than once, and the caller checks each pair
                // separately.
                var result = newPosValues.Concat(correctedPosValues).ToList();
                return result;
            }
            return allPos.Select(pos => new ValueTuple<int, decimal>(pos.RelatedForeignOrderPositionId, pos.ValueGross)).ToList();
        }
    }
}
