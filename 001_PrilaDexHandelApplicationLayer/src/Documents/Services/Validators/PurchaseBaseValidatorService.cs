/*
 * Validates a purchase trade document. It runs the inherited trade checks first and then a fixed
 * sequence of purchase-specific checks, each attaching an error, warning or message to the failing
 * field, position row or document. Checks tied to the supplier's own document (foreign number, its
 * date, the received date and their ordering) run only when the document is not issued by the
 * buyer. Position checks load the rows and their VAT rates once and run per-row rules. They then
 * report rows whose VAT rate differs from the first row. Injected repositories and services answer
 * lookups such as duplicate foreign numbers, bank account verification, split-payment need and
 * message severity.
 */
using PrilaDex.Handel.Interfaces.Repositories.Purchases;
using PrilaDex.Handel.Interfaces.Repositories.Contractors;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System.Collections.Generic;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.ApplicationLayer.Interfaces;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using System.Linq;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using System;
using PrilaDex.Handel.ApplicationLayer.Documents.Consts;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.ApplicationLayer.Interfaces.Validators;
using PrilaDex.Handel.Interfaces.Services.KSeF;
using PrilaDex.Handel.Core.Interfaces.Repositories.Contractors;

using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;
using VatRate = PrilaDex.Handel.BusinessLayer.Entities.VatRate;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Validators
{
    /// <summary>
    /// Serwis walidacji dokumentu handlowego zakupu
    /// </summary>
    public partial class PurchaseBaseValidatorService : TradeBaseValidatorService, IPurchaseBaseValidatorService
    {
        #region Members

        /// <summary>
        /// Repozytortium dokumentów zakupu
        /// </summary>
        protected readonly IPurchaseDocumentRepository _purchaseDocumentRepository;

        /// <summary>
        /// Repozytorium rachunków bankowych dla kontrahentów
        /// </summary>
        protected readonly IContractorBankAccountRepository _contractorBankAccountRepository;

        /// <summary>
        /// Serwis operujący na płatnościach rozbitych
        /// </summary>
        protected readonly ISplitPaymentService _splitPaymentService;

        /// <summary>
        /// Serwis zaokrąglający ceny
        /// </summary>
        protected readonly IPriceRoundService _priceRoundService;

        /// <summary>
        /// Serwis walidacyjny dokumentu bazowego zakupu
        /// </summary>
        protected readonly IPurchaseBaseDocumentBusinessService _purchaseBaseDocumentBusinessService;
        #endregion Members

        #region Constructor
        /// <summary>
        /// Shared dependencies go to TradeBaseValidatorService, and only the purchase-specific ones
        /// are kept here; fields such as _workParametersRepository, _lpService, _vatRatesRepository
        /// and _productRepository used below come from the base class.
        /// </summary>
        public PurchaseBaseValidatorService(IPurchaseDocumentRepository purchaseDocumentRepository,
                                            ILpService lpService,
                                            IContractorBankAccountRepository contractorBankAccountRepository,
                                            IDocumentTypeRepository documentTypeRepository,
                                            IDocumentAllocator documentAllocator,
                                            ISplitPaymentService splitPaymentService,
                                            IProductRepository productRepository,
                                            ICashRegistryRepository cashRegistryRepository,
                                            IWorkParametersRepository workParametersRepository,
                                            IQuantityCalculationService quantityCalculationService,
                                            IVatRatesRepository vatRatesRepository,
                                            IHMeArchiveDictionaryMapper mapper,
                                            IPriceRoundService priceRoundService, IPurchaseBaseDocumentBusinessService purchaseBaseDocumentBusinessService)
                     : base(documentTypeRepository, documentAllocator, lpService, quantityCalculationService, productRepository,
                            cashRegistryRepository, workParametersRepository, vatRatesRepository, mapper)
        {
            _purchaseDocumentRepository = purchaseDocumentRepository;
            _contractorBankAccountRepository = contractorBankAccountRepository;
            _splitPaymentService = splitPaymentService;
            _priceRoundService = priceRoundService;
            _purchaseBaseDocumentBusinessService = purchaseBaseDocumentBusinessService;
        }
        #endregion Constructor

        /// <summary>
        /// Walidacja dokumentu
        /// </summary>
        /// <param name="doc"></param>
        public void Validate(PurchaseBaseDocument doc)
        {
            // Inherited trade checks run before any purchase rule, so their messages are added
            // first.
            base.Validate(doc);

            /*** NIP (dla kompatybilności wstecznej można przekazać PESEL): wartość obowiązkowa. Ma być zgodna z polskim wzorcem NIP/PESEL
                przekazywanym w polu DostawcaNrId w postaci jego kodu (…/A_0). ***/
            doc.ReceiverData.ValidateNip("NIP dostawcy");

            // When the buyer issued the document there is no supplier document to compare against,
            // so foreign-number and foreign-date checks are skipped entirely.
            if (!doc.IsIssuedByBuyer.Value)
            {
                ValidateForeignDocumentNumber(doc);
                ValidateForeignDocumentDate(doc);
                ValidateTheSameForeignCodeForContractor(doc);

                // These four ordering checks only warn; when either date is null the lifted
                // DateTime? comparison is false, so a missing date yields no ordering warning here
                // and is reported by the dedicated date checks instead.
                ReceivedDateMustBeEarlierOrTheSameAsIssueDate(doc);
                ReceivedDateMustBeLaterOrTheSameForeignOrderDate(doc);
                PurchaseDateMustBeEarlierOrTheSameAsForeignOrderDate(doc);
                IssueDateMustBeLaterOrTheSameAsForeingOrderDate(doc);

                ValidateReceivedDate(doc);
            }

            // Both bank account checks depend on the TaxpayerRegistry flag; the first reports a
            // missing account, the second an account that failed verification.
            ValidateIfBankAccountNumberIsFilled(doc);
            ValidateIfBankAccountIsVeryfied(doc);
            ValidateJpkV7MkAttrForSmallTaxPayerMustBeChecked(doc);
            ValidateJpkV7VatRRAttribute(doc);
            // A null payment deadline passes this comparison silently and is reported as an error
            // later by ValidateIfPaymentDeadlineIsFilled.
            IssueDateMustBeEarlierOrTheSameAsPaymentDeadline(doc);
            // The boolean passed to InvalidPostalCode is false for the contractor's address and
            // true for the receiver's, so the two messages can be told apart.
            doc.ContractorData.Address.PostalCodeValidate(PurchaseDocumentMessages.InvalidPostalCode(false), true);
            doc.ReceiverData.Address.PostalCodeValidate(PurchaseDocumentMessages.InvalidPostalCode(true), true);
            // Per-position rules run after all header checks, so row messages follow
            // document-level ones.
            ValidatePositions(doc);
            ValidateSplitPaymentCheckbox(doc);
            CheckDocumentsWithLaterEntryDate(doc);
            ValidateIfPaymentDeadlineIsFilled(doc);
            ValidateContractorCountrry(doc);
            RelatedDocumentsDatesMustBeFromTheSameMonth(doc);
            AccountingPatternValidation(doc);
        }
        #region Methods

        /// <summary>
        /// Strips the time from each related document date and sorts the dates, so comparing only
        /// the earliest and latest is enough. For example, the last day of one month and the first
        /// day of the next give different months and raise a warning. Dates in the same month of
        /// different years also differ, because the year is compared too. With no related documents
        /// nothing is checked.
        /// </summary>
        private void RelatedDocumentsDatesMustBeFromTheSameMonth(PurchaseBaseDocument doc)
        {
            var sortedDates = doc.RelatedDocuments
                .GetItems<RelatedDocumentLight>(RelatedDocumentLight.Props).Select(d => d.Date.Date).OrderBy(d => d);

            if (sortedDates.Any())
            {
                var firstDate = sortedDates.First();
                var lastDate = sortedDates.Last();

                if (firstDate.Year != lastDate.Year || firstDate.Month != lastDate.Month)
                {
                    doc.AddWarning("Dokument fakturuje dostawy z różnych miesięcy.");
                }
            }
        }

        /// <summary>
        /// Null, empty or whitespace-only country values all raise an error on the country field
        /// itself.
        /// </summary>
        private void ValidateContractorCountrry(PurchaseBaseDocument doc)
        {
            if (string.IsNullOrWhiteSpace(doc.ContractorData.Address.Country.Value))
            {
                doc.ContractorData.Address.Country.AddError("Kraj kontrahenta nie może być pusty.");
            }
        }

        /// <summary>
        /// Only a null deadline is treated as missing here; unlike the foreign and received dates,
        /// default(DateTime) is not checked.
        /// </summary>
        private void ValidateIfPaymentDeadlineIsFilled(PurchaseBaseDocument doc)
        {
            if (doc.PaymentDeadline.Value == null)
            {
                doc.PaymentDeadline.AddError("Nieokreślona data płatności.");
            }
        }

        /// <summary>
        /// Override of the base issue-date check. It warns when the issue date is null or when its
        /// calendar day differs from today's local day (DateTime.Now). For example, an issue date
        /// of yesterday at 23:59 still differs by day and warns. The message wording depends on
        /// IsIssuedByBuyer. Documents that are not PurchaseBaseDocument get no message from this
        /// override.
        /// </summary>
        protected override void ValidateIssueDateIsToday(BaseDocument doc)
        {
            var purchDoc = doc as PurchaseBaseDocument;

            if (purchDoc != null)
            {
                if ((purchDoc.IssueDate.Value == null) || (purchDoc.IssueDate.Value != null && purchDoc.IssueDate.Value.Value.Date != DateTime.Now.Date))
                {
                    purchDoc.IssueDate.AddWarning(PurchaseDocumentMessages.DateDocumentIsDifferentFromTodayDate(purchDoc.IsIssuedByBuyer.Value));
                }
            }
        }

        /// <summary>
        /// Null or empty counts as missing, but a whitespace-only number does not. The work
        /// parameter decides whether a missing foreign number blocks the document as an error or
        /// only warns.
        /// </summary>
        private void ValidateForeignDocumentNumber(PurchaseBaseDocument doc)
        {
            if (string.IsNullOrEmpty(doc.ForeignDocumentNumber.Value))
            {
                if (_workParametersRepository.IsObligationNumberEqualToForeignNumber())
                {
                    doc.ForeignDocumentNumber.AddError("Brak numeru obcego dokumentu.");
                }
                else
                {
                    doc.ForeignDocumentNumber.AddWarning("Brak numeru obcego dokumentu.");
                }
            }
        }

        /// <summary>
        /// default(DateTime) is treated like null, so a date left at its minimum value is reported
        /// as missing.
        /// </summary>
        private void ValidateForeignDocumentDate(PurchaseBaseDocument doc)
        {
            if (doc.ForeignDocumentDate.Value == null || doc.ForeignDocumentDate.Value == default(DateTime))
            {
                doc.ForeignDocumentDate.AddError("Nieokreślona data dokumentu obcego.");
            }
        }

        private void ValidatePositions(PurchaseBaseDocument doc)
        {
            // The `as` cast yields null if the returned collection is not a List; the null guard
            // below then skips all per-position checks.
            List<PurchasePositionLight> positions = doc?.DocumentPositions.GetItems<PurchasePositionLight>(PurchasePositionLight.Props) as List<PurchasePositionLight>;

            var differentVatRatePositions = new List<PurchasePositionLight>();
            // VAT rates for every position are fetched in one repository call and passed to each
            // per-row rate check, instead of being looked up per row.
            var vatRates = _vatRatesRepository.GetAll(positions.Select(dp => dp.VatRateId).ToArray());

            if (positions != null)
            {
                var documenTypeShortcut = doc.DocumentTypeShortcut.Value;
                _workParametersRepository.IsAvailablePriceOrValueLessThanOrEqualToZero(documenTypeShortcut);

                // For each row, checks run in this order: VAT rate, positive value, cost against
                // inventory, value against inventory, then collection of rows with a differing
                // rate.
                positions.ForEach(pos =>
                {
                    /*** Każda POZYCJA (tagi <PozycjeDokumentuHandlowego> / <PozycjaDokHandlowego>) dla RR
                         ma dokładnie jeden z kodów stawek [22.0-RR, 23.0-RR, 7.0-RR, 8.0-RR, 3.0-RR, 5.0-RR]  tagu <StawkaPodatku> – wymagane. ***/
                    ValidatePositionVatRate(pos, doc, vatRates);

                    ValueMustBeGreaterThanZero(positions, pos);
                    CostMustBeGraterThanZero(positions, pos);
                    ValueMustBeTheSameAsInventoryPosValues(positions, pos, doc);
                    FindPositionsThatHaveDifferentVatRatesThanFirst(positions, pos, differentVatRatePositions);
                });

                // Rows collected during the loop are reported together, so their products can be
                // loaded in a single call.
                ValidatePositionsWithDifferentVatRatesThanFirst(differentVatRatePositions);
            }
        }

        /// <summary>
        /// First asks the business service whether the cost in PLN is valid given the inventory
        /// value sum and the service flag. If it is not, an error quotes the row's Lp and that sum.
        /// Otherwise a service row with a negative cost gets a separate error, while a zero cost
        /// passes. Errors go on the CostPLN field of the source PurchasePosition row.
        /// </summary>
        private void CostMustBeGraterThanZero(IList<PurchasePositionLight> positions, PurchasePositionLight pos)
        {
            if (!_purchaseBaseDocumentBusinessService.IsCostValid(pos.CostPLN, pos.InventoryValueSum, pos.IsService))
            {
                pos.GetXSourceRow<PurchasePosition>().CostPLN.AddError(PurchaseDocumentMessages.CostMustBeGraterThanInventorySum(_lpService.GetLp(pos, positions), pos.InventoryValueSum));
            }
            else if (pos.CostPLN < 0 && pos.IsService)
            {
                pos.GetXSourceRow<PurchasePosition>().CostPLN.AddError(PurchaseDocumentMessages.CostMustBeGraterThanZero(_lpService.GetLp(pos, positions)));
            }
        }

        /// <summary>
        /// The first row's rate is the reference. Rows with the same rate, including the first row
        /// itself, are never collected, and an empty list collects nothing. For example, rates A,
        /// B, A collect only the second row.
        /// </summary>
        private void FindPositionsThatHaveDifferentVatRatesThanFirst(IList<PurchasePositionLight> positions, PurchasePositionLight position, IList<PurchasePositionLight> differentVatRatePositions)
        {
            var firstPositionVatRateId = positions.FirstOrDefault()?.VatRateId;
            if (firstPositionVatRateId.HasValue && position.VatRateId != firstPositionVatRateId.Value)
            {
                differentVatRatePositions.Add(position);
            }
        }

        /// <summary>
        /// Receipt-type rows compare their gross value and other rows their net value. The value is
        /// multiplied by the PIT exchange rate (1 when it is null) and rounded. The comparison only
        /// happens when inventory quantity is positive and equals evidence quantity. For example, a
        /// value of 100 at rate 4.3 gives 430, and an inventory sum of 429.99 produces a warning
        /// rather than an error.
        /// </summary>
        private void ValueMustBeTheSameAsInventoryPosValues(List<PurchasePositionLight> positions, PurchasePositionLight pos, PurchaseBaseDocument doc)
        {
            var posValue = pos.BaseType == (int)DokumentSymbolFlaga.PurchaseReceipt
                            ? pos.ValueGross
                            : pos.Value;

            posValue = _priceRoundService.RoundPrice(posValue * (doc.ExchangeRatePIT.Value ?? 1));

            if (pos.InventoryQuantity > 0 && pos.InventoryQuantity == pos.EvidenceQuantity && posValue != pos.InventoryValueSum)
            {
                pos.GetXSourceRow<PurchasePosition>().Value.AddWarning(PurchaseDocumentMessages.ValueIsDifferentThanInventoryPosValues(_lpService.GetLp(pos, positions)));
            }
        }

        /// <summary>
        /// Rows whose product is not found among the loaded products get no error. Otherwise the
        /// error is attached to the whole source row and names the product shortcut and the user
        /// ordinal number.
        /// </summary>
        private void ValidatePositionsWithDifferentVatRatesThanFirst(IList<PurchasePositionLight> differentVatRatePositions)
        {
            //znajdź produkty dla pozycji z innymi stawkami
            var products = _productRepository.GetProducts(differentVatRatePositions.Select(v => v.ProductId).ToList());

            //znajdź produkt o takim samym ID jak ta pozycja w tablicy i pokaż w komunikacie kod produktu
            foreach (var position in differentVatRatePositions)
            {
                var product = products.FirstOrDefault(p => p.Id == position.ProductId);
                if (product != null)
                {
                    position.GetXSourceRow<PurchasePosition>().AddError(PurchaseDocumentMessages.PositionHasDifferentVatRateThanOthers(product.Shortcut, position.UserOrdinalNumber));
                }
            }
        }

        /// <summary>
        /// A rate id missing from the preloaded rates is an error, as is any rate the inherited RR
        /// rule rejects for this document.
        /// </summary>
        private void ValidatePositionVatRate(PurchasePositionLight position, PurchaseBaseDocument doc, IList<VatRate> vatRates)
        {
            var positionVatRate = vatRates.FirstOrDefault(vr => vr.Id == position.VatRateId);

            if (positionVatRate == null || IsVatRateInvalidWhenDocumentIsRR(positionVatRate, doc))
            {
                position.GetXSourceRow<PurchasePosition>().AddError(PurchaseDocumentMessages.PositionHasInvalidVatRate(position.UserOrdinalNumber));
            }
        }

        /// <summary>
        /// Zero is rejected as well as negative values; the error cites the row's Lp computed from
        /// its place in the list.
        /// </summary>
        private void ValueMustBeGreaterThanZero(IList<PurchasePositionLight> positions, PurchasePositionLight pos)
        {
            if (0 >= pos.Value)
            {
                pos.GetXSourceRow<PurchasePosition>().Value.AddError(PurchaseDocumentMessages.ProductValueLessOrEqualZero(_lpService.GetLp(pos, positions)));
            }
        }

        /// <summary>
        /// Same pattern as the value check, applied to the unit price field.
        /// </summary>
        private void PriceMustBeGreaterThanZero(IList<PurchasePositionLight> positions, PurchasePositionLight pos)
        {
            if (0 >= pos.Price)
            {
                pos.GetXSourceRow<PurchasePosition>().Price.AddError(PurchaseDocumentMessages.ProductPriceLessOrEqualZero(_lpService.GetLp(pos, positions)));
            }
        }

        /// <summary>
        /// A null contractor id is passed as 0. A match only warns, so duplicate foreign numbers
        /// for one contractor do not block saving.
        /// </summary>
        private void ValidateTheSameForeignCodeForContractor(PurchaseBaseDocument doc)
        {
            if (_purchaseDocumentRepository.IsTheSameForeignNumberForContractor(doc.ContractorId.Value ?? 0,
                doc.Id.Value, doc.ForeignDocumentNumber.Value))
            {
                doc.ForeignDocumentNumber.AddWarning("Dla kontrahenta dokumentu istnieje już dokument zakupu o takim samym numerze obcym.");
            }
        }

        /// <summary>
        /// Warns when received date is after the issue date; equal dates pass.
        /// </summary>
        private void ReceivedDateMustBeEarlierOrTheSameAsIssueDate(PurchaseBaseDocument doc)
        {
            DateTime? receivedDate = doc.ReceivedDate.Value;
            DateTime? issueDate = doc.IssueDate.Value;

            if (receivedDate > issueDate)
            {
                doc.ReceivedDate.AddWarning("Data wpływu dokumentu jest późniejsza od daty wprowadzenia dokumentu.");
            }
        }

        /// <summary>
        /// Warns when received date precedes the foreign document date; equal dates pass.
        /// </summary>
        private void ReceivedDateMustBeLaterOrTheSameForeignOrderDate(PurchaseBaseDocument doc)
        {
            DateTime? receivedDate = doc.ReceivedDate.Value;
            DateTime? foreignDocumentDate = doc.ForeignDocumentDate.Value;

            if (receivedDate < foreignDocumentDate)
            {
                doc.ReceivedDate.AddWarning("Data wpływu dokumentu jest wcześniejsza od daty dokumentu obcego.");
            }
        }

        /// <summary>
        /// Warns when operation date is after the foreign document date; equal dates pass.
        /// </summary>
        private void PurchaseDateMustBeEarlierOrTheSameAsForeignOrderDate(PurchaseBaseDocument doc)
        {
            DateTime? operationDate = doc.OperationDate.Value;
            DateTime? foreignDocumentDate = doc.ForeignDocumentDate.Value;

            if (operationDate > foreignDocumentDate)
            {
                doc.OperationDate.AddWarning("Data zakupu jest późniejsza od daty dokumentu obcego.");
            }
        }

        /// <summary>
        /// Warns when issue date is after the payment deadline; message wording depends on
        /// IsIssuedByBuyer.
        /// </summary>
        private void IssueDateMustBeEarlierOrTheSameAsPaymentDeadline(PurchaseBaseDocument doc)
        {
            DateTime? issueDate = doc.IssueDate.Value;
            DateTime? paymentDeadline = doc.PaymentDeadline.Value;

            if (issueDate > paymentDeadline)
            {
                doc.IssueDate.AddWarning(PurchaseDocumentMessages.IssueDateIsLaterThanPaymentDeadline(doc.IsIssuedByBuyer.Value));
            }
        }

        /// <summary>
        /// Warns when the issue date precedes the foreign document date; equal dates pass.
        /// </summary>
        private void IssueDateMustBeLaterOrTheSameAsForeingOrderDate(PurchaseBaseDocument doc)
        {
            DateTime? issueDate = doc.IssueDate.Value;
            DateTime? foreignDocumentDate = doc.ForeignDocumentDate.Value;

            if (issueDate < foreignDocumentDate)
            {
                doc.IssueDate.AddWarning("Data wprowadzenia dokumentu jest wcześniejsza od daty dokumentu obcego.");
            }
        }

        /// <summary>
        /// Walidacja czy wybrany numer konta kontrahenta został zweryfikowany
        /// </summary>
        /// <param name="doc"></param>
        private void ValidateIfBankAccountIsVeryfied(PurchaseBaseDocument doc)
        {
            // Skipped when the registry flag is off or no account is selected (id 0 or below); the
            // missing-account case is reported by ValidateIfBankAccountNumberIsFilled.
            if (!doc.TaxpayerRegistry.Value || doc.BankAccountId.Value <= 0)
            {
                return;
            }

            var contractorBankAccount = _contractorBankAccountRepository
                .GetBankAccounts(doc.ContractorId.Value ?? 0)
                .FirstOrDefault(a => a.Id == doc.BankAccountId.Value);
            // Only an account found for the contractor and explicitly marked false warns; an
            // account not found gives null here, which is not equal to false, so no warning.
            if (contractorBankAccount?.IsInTaxPayerRegistry == false)
            {
                doc.BankAccountId.AddWarning("Wskazany rachunek bankowy kontrahenta został niepomyślnie zweryfikowany w rejestrze podatników VAT.");
            }
        }

        /// <summary>
        /// Walidacja czy wybrany rachunek bankowy jest wypełniony
        /// </summary>
        /// <param name="doc"></param>
        private void ValidateIfBankAccountNumberIsFilled(PurchaseBaseDocument doc)
        {
            // Complement of the verification check: with the registry flag on, an id of 0 or below
            // means no account was chosen.
            if (doc.TaxpayerRegistry.Value && doc.BankAccountId.Value <= 0)
            {
                doc.BankAccountId.AddWarning("Rachunek bankowy kontrahenta nie jest wypełniony.");
            }
        }

        /// <summary>
        /// Walidacja znacznika płatności rozbitych
        /// </summary>
        /// <param name="doc"></param>
        private void ValidateSplitPaymentCheckbox(PurchaseBaseDocument doc)
        {
            // The service's verdict is compared with the checkbox in both directions; a mismatch
            // either way gives a warning and never blocks the document.
            var shouldBeSplitPayment = _splitPaymentService.ShouldBeSplitPayment(doc);
            if (!doc.SplitPayment.Value && shouldBeSplitPayment)
            {
                doc.SplitPayment.AddWarning("Na dokumencie znajdują się towary oznaczone jako MPP oraz przekroczono limit gotówkowy.\nZnacznik dla dokumentu 'MPP' powinien być zaznaczony.");
            }

            if (doc.SplitPayment.Value && !shouldBeSplitPayment)
            {
                doc.SplitPayment.AddWarning("Na dokumencie brak towarów oznaczonych jako MPP lub nie przekroczono limitu gotówkowego.\nZnacznik dla dokumentu 'MPP' powinien być odznaczony.");
            }
        }

        /// <summary>
        /// Walidacja czy dokument posiada wcześniejszą datę niż istniejący w systemie dokument o późniejszej dacie
        /// </summary>
        /// <param name="doc"></param>
        private void CheckDocumentsWithLaterEntryDate(PurchaseBaseDocument doc)
        {
            // A null issue date is passed as default(DateTime). The lookup is scoped to the
            // numeration shortcut. The severity comes from work parameters and depends on whether
            // the document is already issued.
            if (_purchaseDocumentRepository.ExistsDocumentWithLaterIssueDate(doc.IssueDate.Value.GetValueOrDefault(),
                doc.DocumentNumerationShortcut.Value))
            {
                var msgSeverity = _workParametersRepository.GetMessageSeverityForEarlierDocumentIssueDate(doc.IsIssued.Value);
                doc.IssueDate.AddMessage("W kartotece istnieją dokumenty z późniejszą datą wprowadzenia.", msgSeverity);
            }
        }

        /// <summary>
        /// Like the foreign date check, both null and default(DateTime) count as a missing received
        /// date and produce an error.
        /// </summary>
        private void ValidateReceivedDate(PurchaseBaseDocument doc)
        {
            if (doc.ReceivedDate.Value == null || doc.ReceivedDate.Value == default(DateTime))
            {
                doc.ReceivedDate.AddError("Nieokreślona data wpływu.");
            }
        }
        #endregion Methods
    }
}
