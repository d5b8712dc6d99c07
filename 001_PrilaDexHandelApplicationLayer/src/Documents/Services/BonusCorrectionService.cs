/*
 * Builds a "bonus" sale correction document from a set of previously selected sale documents.
 * CreateBonusCorrection fills the header from the request parameters and from the first selected
 * document, sets exchange rates, and numbers the document. AddBonusCorrectionPositions then adds
 * one corrected/correction position pair per VAT rate code, taken from the VAT summaries of all
 * selected documents. An optional percent or amount discount is spread over the correction
 * positions before VAT is recalculated. Last, the document is saved, linked to the source
 * documents and unlocked. GetMaxDiscountValue gives callers the upper bound for the discount
 * entered.
 */
using PrilaDex.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.Core.Interfaces.Repositories.Documents;
using PrilaDex.Handel.Core.Interfaces.Repositories.Orders;
using PrilaDex.Handel.Interfaces.DBO.Documents;
using PrilaDex.Handel.Interfaces.DTO.Documents;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.Sales;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services
{
    public class BonusCorrectionService : IBonusCorrectionService 
    {
        #region KSeF

        /// <summary>
        /// Symbol of the custom metadata field that both GetPeriodField and CreateBonusCorrection
        /// look up on the document.
        /// </summary>
        public string PeriodFieldName => "JPK_OkresFaKorygowanej";

        /// <summary>
        /// A null document yields null through the null-conditional call. The field may also be
        /// absent, in which case the lookup's own result is returned.
        /// </summary>
        public ISimpleTypeWrapper<string> GetPeriodField(SaleDocument document)
        {
            return ((MetadataDTOWrapper)document)?.GetCustomFieldBySymbol<String>(PeriodFieldName);
        }
        #endregion
        /// <summary>
        /// Returns the largest discount the user may enter. Discount kind 1 is capped at 100.
        /// Otherwise the cap is the absolute sum of the documents' currency values. For example,
        /// net values of -200 and -50 give a cap of 250.
        /// </summary>
        public decimal GetMaxDiscountValue(IList<SaleDocumentDBO> documents, BonusCorrectionParams bonusCorrection)
        {
            // This check comes before the null/empty test, so it dereferences
            // bonusCorrection.DiscountKind even when there are no documents.
            if (bonusCorrection.DiscountKind.Value == 1) return 100;

            if (documents == null || documents.Count == 0)
            {
                return 0;

            }
            // The price kind of the first document alone decides whether gross (kind 1) or net
            // values are summed for all documents. Math.Abs makes negative totals usable as a cap.
            return Math.Abs(documents[0].PriceKind == 1 ? 
                  documents.Sum(x => x.ValueGrossInCurrency) 
                : documents.Sum(x => x.ValueNetInCurrency));
        }

        /// <summary>
        /// Dependencies are only stored here. No calls are made until a public method runs.
        /// </summary>
        public BonusCorrectionService(IMetadataDTOFactory metadataDTOFactory, IDocumentTypeRepository documentTypeRepository,ILoginService loginService,IDocumentNumberRepository documentNumberRepository,
            IDocumentVatSummaryRepository documentVatSummaryRepository,IVatCalculationService vatCalculationService,ISaleDocumentRepository saleDocumentRepository,
            IContractorsRepository contractorsRepository,IBonusCorrectionDocumentRelationRepository bonusCorrectionDocumentRelationRepository,
            ISalePositionCalculationService salePositionCalculationService, IAccountingSchemeRepository accountingSchemeRepository,IHmfCurrencyManager hmfCurrencyManager)
        {
            _metadataDTOFactory = metadataDTOFactory;
            _documentTypeRepository = documentTypeRepository;
            _loginService = loginService;
            _documentNumberRepository = documentNumberRepository;
            _documentVatSummaryRepository = documentVatSummaryRepository;
            _vatCalculationService = vatCalculationService;
            _saleDocumentRepository = saleDocumentRepository;
            _contractorsRepository = contractorsRepository;
            _bonusCorrectionDocumentRelationRepository = bonusCorrectionDocumentRelationRepository;
            _salePositionCalculationService = salePositionCalculationService;
            _accountingSchemeRepository = accountingSchemeRepository;
            _hmfCurrencyManager = hmfCurrencyManager;
        }

        /// <summary>
        /// Order matters here. The header and exchange rates come first, then the number, then the
        /// positions, then Update. Relations are added and the lock released only after Update. The
        /// returned document is already persisted and unlocked.
        /// </summary>
        public SaleDocument CreateBonusCorrection(ExecuteOperationArgs operationArgs, BonusCorrectionParams data, IList<int> selectedDocumentIds)
        {

            // An empty metadata DTO is created. New is then called with the document type id so
            // the document is initialised for that type before any field is set.
            SaleDocument doc = _metadataDTOFactory.Empty<SaleDocument>();

            var docType = _documentTypeRepository.GetByDocumentCode(data.DocumentTypeShortcut.Value);
            doc.New(new Dictionary<string, object>
            {
                {"DocumentTypeId", docType.Id}
            });
            doc.BaseType.Value = data.BaseType.Value;
            doc.DocumentTypeShortcut.Value = data.DocumentTypeShortcut.Value;
            doc.DocumentNumerationShortcut.Value = data.DocumentNumerationShortcut.Value;
            doc.CorrectionCause.Value = data.CorrectionCause.Value;
            
            var catalogField = doc.GetCustomFieldBySymbol<String>(PeriodFieldName);
            if (catalogField != null)
                catalogField.Value = data.CorrectionCause.Value;

            // A missing ContractorId becomes 0 through GetValueOrDefault before the contractor is
            // loaded.
            var contractor = _contractorsRepository.GetContractor(data.ContractorId.Value.GetValueOrDefault());

            doc.SetContractor(contractor);
            doc.IssuerLogin.Value = _loginService.CurrentUser.Login;

            doc.IsBonusCorrection.Value = true;
            doc.IsCorrection.Value = true;
            doc.Currency.Value = data.Currency.Value;

            // Runs after Currency is set, because the rate lookup depends on the currency and on
            // the document's dates and type.
            SetExchangeRatesForCurrencyDocument(doc);

            // Only the first selected id supplies header data such as payment, department, price
            // kind and VAT method. The full list is still used later for positions and relations.
            if (selectedDocumentIds != null && selectedDocumentIds.Any())
            {
                var docId = selectedDocumentIds[0];

                var linkedDoc = _saleDocumentRepository.Get(docId);
                
                if (linkedDoc != null)
                {
                    // A different receiver is loaded and set only when the linked document's
                    // receiver differs from the chosen contractor.
                    if (linkedDoc.ReceiverId.Value != data.ContractorId.Value)
                    {
                        var contractor1 = _contractorsRepository.GetContractor(linkedDoc.ReceiverId.Value);
                        doc.SetReceiver(contractor1);
                    }

                    if (linkedDoc.NonPayerContractorId != null && linkedDoc.NonPayerContractorAddressId != data.ContractorId.Value)
                    {
                        var contractor1 = _contractorsRepository.GetContractor(linkedDoc.NonPayerContractorId.Value);
                        doc.SetNonPayerContractor(contractor1);
                    }

                    doc.PayRegistryId.Value = linkedDoc.PaymentRegisterId.GetValueOrDefault();
                    // Set through SetValueWithValueChanged with the operation args, unlike the
                    // neighbouring plain assignments, so change handling for this field takes
                    // part.
                    doc.PaymentFormClientId.SetValueWithValueChanged(linkedDoc.PaymentFormId.Value,operationArgs);
                    doc.DepartmentId.Value = linkedDoc.DepartmentId.GetValueOrDefault();
                    doc.PriceTypeId.Value = linkedDoc.PriceTypeId.Value;
                    // PriceKind copied here is what ApplyDiscountToCorrectionPositions later reads
                    // to choose gross or net totals.
                    doc.PriceKind.Value = (int) linkedDoc.PriceKind;
                    doc.RecipientPerson.Value = linkedDoc.RecipientName;

                    doc.ReceiverId.Value = linkedDoc.ReceiverId;
                    doc.KindId.Value = linkedDoc.KindId.GetValueOrDefault();
                    doc.CatalogId.Value = linkedDoc.CatalogId.GetValueOrDefault();
                    doc.CalculateVatMethod.Value = (int) linkedDoc.CalculateVatMethod;

                    doc.IsNonPayerContractorDocument.Value = linkedDoc.IsNonPayerContractorDocument;
                }
            }
            
            // The number is requested with the contractor, department and currency already set, so
            // these must be filled before this call.
            var documentNumberResponse = _documentNumberRepository.GetDocAndSerieNo(doc.Id.Value, docType.Id, doc.DocumentNumerationShortcut.Value, _loginService.CurrentUser.Id
                ,doc.ContractorId.Value.Value, doc.DepartmentId.Value, doc.Currency.Value, true, null, (int)doc.GetDocumentTable());
            doc.DocumentNumber.Value = documentNumberResponse.DocumentNumber;
            
            doc.PublishInventoryDocumentMode.Value = (short)PublishInventoryDocumentMode.FIFO;
            doc.ReservationType.Value = (int)ReservationType.NotReservation;
            

            // Positions are added only after the header is complete, because the pairs copy
            // BaseType and the discount reads PriceKind.
            AddBonusCorrectionPositions(doc, data, selectedDocumentIds);
            
            doc.Update();

            // Every selected id is related to the new document, not just the first one used for
            // the header.
            _bonusCorrectionDocumentRelationRepository.AddRelations(doc.Id.Value, selectedDocumentIds);

            doc.UnLock();

            return doc;
        }
        /// <summary>
        /// A rate that is missing or not positive falls back to 1 for both the exchange rate and
        /// the PIT rate.
        /// </summary>
        internal void SetExchangeRatesForCurrencyDocument(PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument doc)
        {
            // tylko dla dokumentów walutowych
            if (string.IsNullOrEmpty(doc.Currency.Value))
                return;

            var exchangeRatePIT = (decimal)_hmfCurrencyManager.GetExchangeRate(doc.Currency.Value, doc.InRegisterDate.Value, doc.GetCurrencyExchangeRateDateForVat(), doc.DocumentTypeShortcut.Value, doc.BaseType.Value);
            // The rate fetched with the VAT date becomes ExchangeRate. It is also kept as the PIT
            // rate unless the PIT date differs.
            doc.ExchangeRate.Value = exchangeRatePIT > 0 ? exchangeRatePIT : 1;

            // A second lookup happens only when the PIT and VAT rate dates differ. Otherwise the
            // VAT-date rate is reused for ExchangeRatePIT.
            if (doc.GetCurrencyExchangeRateDateForPit() != doc.GetCurrencyExchangeRateDateForVat())
            {
                exchangeRatePIT = (decimal)_hmfCurrencyManager.GetCurrencyRateForDate(doc.Currency.Value, true, doc.GetCurrencyExchangeRateDateForPit(), false);
            }

            doc.ExchangeRatePIT.Value = exchangeRatePIT > 0 ? exchangeRatePIT : 1;
        }

        #region JKP

        /// <summary>
        /// The accounting pattern and VAT register come from the document type. With no type, the
        /// register is 0 and the pattern is null, since GetAccountingSchema receives no id.
        /// </summary>
        private void AddBonusCorrectionPositions(SaleDocument doc,BonusCorrectionParams data,IList<int> selectedDocumentIds)
        {
            var docType = _documentTypeRepository.GetByDocumentCode(data.DocumentTypeShortcut.Value);
            string accountingPattern = GetAccountingSchema(docType?.AccountingSchemaId);
            int vatRegisterId = docType?.RegisterId ?? 0;

            // Summary rows of all selected documents are merged by VAT code. For example, two rows
            // with code "23" and values 100 and 50 become one entry worth 150. Its Id is taken
            // from the first row of the group, and its description is the fixed prefix text
            // followed by the trimmed code.
            var groupedVatRates = _documentVatSummaryRepository.GetSummaryVatRates(selectedDocumentIds, doc.LockType.Value)
                .GroupBy(vat => vat.Code)
                .Select(group => new DocumentVatRateSummary
                {
                    Id = group.First(x => x.Code == group.Key).Id,
                    Code = "Rabat dla stawki VAT " + group.Key.Trim(),
                    Value = group.Sum(v => v.Value),
                    ValuePLN = group.Sum(v => v.ValuePLN),
                    ValueVat = group.Sum(v => v.ValueVat),
                    ValueVatPLN = group.Sum(v => v.ValueVatPLN),
                    ValueGross = group.Sum(v => v.ValueGross),
                    ValueGrossPLN = group.Sum(v => v.ValueGrossPLN),
                })
                .ToList();

            // Each merged rate adds two positions, so the position count grows by two per rate.
            foreach (var vatRate in groupedVatRates)
            {
                AddBonusCorrectionPosition(doc, vatRate, accountingPattern, vatRegisterId);
            }

            var positions = doc.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLight.Props);
            
            // The discount is applied only when both the kind and the value are present and the
            // value is non-zero. Otherwise the correction positions keep the full summed values.
            if (data.DiscountKind?.Value != null && data.Discount?.Value != null && data.Discount.Value != 0)
            {
                ApplyDiscountToCorrectionPositions(doc, positions, data);
            }

            // VAT is recalculated once for all positions here, because the per-position discount
            // calculation skips VAT.
            _vatCalculationService.CalculateNetVatGrossValuesAllPositions(doc);
        }

        /// <summary>
        /// The discount is turned into one percentage and applied to every correction position. For
        /// amount discounts, any rounding gap is then pushed onto the position with the largest
        /// value.
        /// </summary>
        private void ApplyDiscountToCorrectionPositions(SaleDocument doc, IEnumerable<SaleBasePositionLight> positions, BonusCorrectionParams data)
        {
            var correctionPositions = positions.Where(p => p.IsCorrectionPosition).ToList();

            // Documents without correction positions are left untouched.
            if (correctionPositions.Count == 0) return;

            bool isGross = doc.PriceKind.Value == 1;

            var discountKind = (DiscountKind)(short)data.DiscountKind.Value;
            decimal discountValue = data.Discount.Value;

            decimal totalValue = isGross
                ? correctionPositions.Sum(x => x.ValueGross)
                : correctionPositions.Sum(x => x.Value);

            decimal totalDiscount;

            if (discountKind == DiscountKind.Percent)
            {
                totalDiscount = discountValue;
            }
            else
            {
                // An amount is converted to a percentage of the total. For example, 100 off a
                // total of 1000 gives 10. A zero total yields 0 to avoid dividing by zero.
                totalDiscount = totalValue != 0 ? 100 * discountValue / totalValue : 0;
            }

            decimal sumResult = 0;
            decimal maxValue = 0;
            SaleBasePositionLight lastPositionLight = null;
            
            foreach (var position in correctionPositions)
            {
                var request = new EfficientCalculationRequest
                {
                    Document = doc,
                    FieldPath = "",
                    NewDiscount = totalDiscount,
                    PositionLight = position,
                    DoNotRecalculateVat = true,
                    Prices = true
                };

                // The calculation service updates the position object in place. That is why its
                // values are read straight after the call.
                _salePositionCalculationService.EfficientCalculation(request);

                var positionValue = isGross ? position.ValueGross : position.Value;
                sumResult += positionValue;

                // Because of >=, a later position with an equal value wins the tie. Starting from
                // 0, only positions with a value of at least zero can be chosen.
                if (positionValue >= maxValue)
                {
                    maxValue = positionValue;
                    lastPositionLight = position;
                }
            }
            
            if (discountKind == DiscountKind.Amount && lastPositionLight != null)
            {
                // This is the gap between the wanted result and what the percentage produced. For
                // example, 1000 - 100 - 900.01 = -0.01.
                var difference = totalValue - discountValue - sumResult;
                
                if (difference != 0 && Math.Abs(difference) >= 0.01m)
                {
                    var lastPosValue = isGross ? lastPositionLight.ValueGross : lastPositionLight.Value;
                    
                    // The position's value before the discount is rebuilt from the percentage. For
                    // example, 450 at 10% gives 500. At exactly 100% it cannot be rebuilt and 0 is
                    // used.
                    var oldValue = totalDiscount != 100 ? lastPosValue / (1 - (totalDiscount / 100)) : 0;
                    
                    var newValue = lastPosValue + difference;
                    
                    // A new percentage is computed so this one position absorbs the gap.
                    // Continuing the example, (1 - 449.99/500) * 100 = 0.002%.
                    var newDiscount = oldValue != 0 ? (1 - (newValue / oldValue)) * 100 : 0;

                    var finalText = new EfficientCalculationRequest
                    {
                        Document = doc,
                        FieldPath = "",
                        NewDiscount = newDiscount,
                        PositionLight = lastPositionLight,
                        DoNotRecalculateVat = true,
                        Prices = true
                    };
                    _salePositionCalculationService.EfficientCalculation(finalText);
                }
            }

            // Only the recalculated correction positions are written back to the document's
            // position collection.
            doc.DocumentPositions.SetItems(correctionPositions, SaleBasePositionLight.Props);
        }


        /// <summary>
        /// Adds a pair with the same values: first the corrected (before) position with
        /// Compensation 1, then the correction position. The discount later changes only the
        /// second.
        /// </summary>
        private void AddBonusCorrectionPosition(SaleDocument doc, DocumentVatRateSummary groupedVatRate, string accountingPattern, int vatRegisterId)
        {
            var isCorrection = (doc.BaseType.Value == (int)ObjectDefinitions.BaseDocumentType.AdvancePaymentCorrection);
             
            var numberOfPositions = doc.DocumentPositions.Count;
            // With two positions per pair, the count divided by two plus one gives the pair's
            // number. For example, 2 existing positions give ordinal 2, indexes 2 and 3, and node
            // ids 3 and 4.
            var ordinalNumber = (numberOfPositions / 2) + 1;

            var positionPartOne = new SalePositionLight()
            {
                Id = 0,
                Guid = Guid.Empty,
                ReservationType = 0,
                Compensation = 1,
                IsDocumentPosition = true,
                IsCorrectedPosition = true,
                IsCorrectionPosition = false,
                IsNewCorrectPosition = false,
                BaseType = doc.BaseType.Value,
                Description = groupedVatRate.Code,
                VatRateId = groupedVatRate.Id,
                DomesticVatRateId = isCorrection ? groupedVatRate.Id : 0,
                Value = groupedVatRate.Value,
                ValuePLN = groupedVatRate.ValuePLN,
                ValueVat = groupedVatRate.ValueVat,
                ValueVatPLN = groupedVatRate.ValueVatPLN,
                ValueGross = groupedVatRate.ValueGross,
                ValueGrossPLN = groupedVatRate.ValueGrossPLN,
                Price = groupedVatRate.Value,
                PricePLN = groupedVatRate.ValuePLN,
                PriceGross = groupedVatRate.ValueGross,
                PriceGrossPLN = groupedVatRate.ValueGrossPLN,
                PriceListPrice = groupedVatRate.Value,
                PriceListPriceGross = groupedVatRate.ValueGross,
                OriginalPriceListPrice = groupedVatRate.ValuePLN,
                Quantity = 1,
                EvidenceQuantity = 1,
                UserOrdinalNumber = ordinalNumber.ToString(),
                OrdinalNumber = ordinalNumber,

                AccountingPattern = accountingPattern,
                VatRegister = vatRegisterId,

                CorrectedDocumentId = null,

                _Index = numberOfPositions,
                NodeId = numberOfPositions + 1,
                _Modified = true
            };
            doc.DocumentPositions.AddItem<SalePositionLight, SalePosition>(positionPartOne, SalePositionLight.Props);

            // Shares the ordinal number with the first part. Its index and node id follow straight
            // on from it.
            var positionPartTwo = new SalePositionLight()
            {

                Id = 0,
                Guid = Guid.Empty,
                ReservationType = 0,
                Compensation = 0,
                IsDocumentPosition = true,
                IsCorrectedPosition = false,
                IsCorrectionPosition = true,
                IsNewCorrectPosition = false,
                BaseType = doc.BaseType.Value,
                Description = groupedVatRate.Code,
                VatRateId = groupedVatRate.Id,
                DomesticVatRateId = isCorrection ? groupedVatRate.Id : 0,
                Value = groupedVatRate.Value,
                ValuePLN = groupedVatRate.ValuePLN,
                ValueVat = groupedVatRate.ValueVat,
                ValueVatPLN = groupedVatRate.ValueVatPLN,
                ValueGross = groupedVatRate.ValueGross,
                ValueGrossPLN = groupedVatRate.ValueGrossPLN,
                Price = groupedVatRate.Value,
                PricePLN = groupedVatRate.ValuePLN,
                PriceGross = groupedVatRate.ValueGross,
                PriceGrossPLN = groupedVatRate.ValueGrossPLN,
                PriceListPrice = groupedVatRate.Value,
                PriceListPriceGross = groupedVatRate.ValueGross,
                OriginalPriceListPrice = groupedVatRate.ValuePLN,
                Quantity = 1,
                EvidenceQuantity = 1,
                UserOrdinalNumber = ordinalNumber.ToString(),
                OrdinalNumber = ordinalNumber,

                AccountingPattern = accountingPattern,
                VatRegister = vatRegisterId,

                CorrectedDocumentId = null,

                _Index = positionPartOne._Index + 1,
                NodeId = positionPartOne.NodeId + 1,
                _Modified = true
            };

            doc.DocumentPositions.AddItem<SalePositionLight, SalePosition>(positionPartTwo, SalePositionLight.Props);
        }
        #endregion

        /// <summary>
        /// Injected services, all set once in the constructor.
        /// </summary>
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly IDocumentTypeRepository _documentTypeRepository;
        private readonly ILoginService _loginService;
        private readonly IDocumentNumberRepository _documentNumberRepository;
        private readonly IDocumentVatSummaryRepository _documentVatSummaryRepository;
        private readonly IVatCalculationService _vatCalculationService;
        private readonly ISaleDocumentRepository _saleDocumentRepository;
        private readonly IContractorsRepository _contractorsRepository;
        private readonly IBonusCorrectionDocumentRelationRepository _bonusCorrectionDocumentRelationRepository;
        private readonly ISalePositionCalculationService _salePositionCalculationService;
        private readonly IAccountingSchemeRepository _accountingSchemeRepository;
        private readonly IHmfCurrencyManager _hmfCurrencyManager;
        

        #region JKP
        /// <summary>
        /// A null id gives an empty string. An id with no matching scheme gives null.
        /// </summary>
        private string GetAccountingSchema(int? id)
        {
            if (!id.HasValue)
            {
                return string.Empty;
            }

            var accountingSchema = _accountingSchemeRepository.GetById(id.Value);

            return accountingSchema?.Shortcut;
        }

        #endregion
    }
}
