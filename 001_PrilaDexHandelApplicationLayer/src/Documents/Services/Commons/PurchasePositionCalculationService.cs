/*
 * Computes prices, values, VAT and cost for the positions of a purchase document. Each position
 * exists as a full PurchasePosition and as a PurchasePositionLight row in doc.DocumentPositions;
 * the code moves between them with GetItem/SetItem at index Position − 1 and with GetXSourceRow.
 * InitPrice fills the net price from product pricing info, and CalculatePriceNetOrGross derives
 * the other price side from the document price kind. The Recalculate methods then compute the
 * position value, VAT per node, the document VAT sums and the cost, in that order. Two methods,
 * one per VAT rate, move VAT rounding differences onto the position with the largest PLN value.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Tools;
using PrilaDex.Handel.BusinessLayer.Entities.Pricing;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Services;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PurchaseDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.PurchaseDocument;
using VatRate = PrilaDex.Handel.BusinessLayer.Entities.VatRate;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class PurchasePositionCalculationService : IPurchasePositionCalculationService
    {
        private readonly IProductPricingRepository _productPricingRepository;
        private readonly IVatRatesRepository _vatRatesRepository;
        private readonly ITradeBasePositionCalculationService _tradeBasePositionCalculationService;
        private readonly IVatCalculationService _vatCalculationService;
        private readonly IPriceCalculationService _priceCalculationService;
        private readonly IPriceRoundService _priceRoundService;
        private readonly IPurchaseBaseDocumentBusinessService _purchaseBaseDocumentBusinessService;

        public PurchasePositionCalculationService(IProductPricingRepository productPricingRepository, IVatRatesRepository vatRatesRepository,
            ITradeBasePositionCalculationService tradeBasePositionCalculationService, IVatCalculationService vatCalculationService, IPriceCalculationService priceCalculationService,
            IPriceRoundService priceRoundService, IPurchaseBaseDocumentBusinessService purchaseBaseDocumentBusinessService)
        {
            _productPricingRepository = productPricingRepository;
            _vatRatesRepository = vatRatesRepository;
            _tradeBasePositionCalculationService = tradeBasePositionCalculationService;
            _vatCalculationService = vatCalculationService;
            _priceCalculationService = priceCalculationService;
            _priceRoundService = priceRoundService;
            _purchaseBaseDocumentBusinessService = purchaseBaseDocumentBusinessService;
        }

        /// <summary>
        /// Loads the position's VAT rate and writes both prices back through the private overload.
        /// Only the side that is not entered actually changes.
        /// </summary>
        public void CalculatePriceNetOrGross(PurchaseDocument doc, PurchasePosition pos)
        {
            VatRate vatRate = _vatRatesRepository.GetById(pos.VatRateId.Value);

            (pos.Price.Value, pos.PriceGross.Value) = CalculatePriceNetOrGross((PriceKind)(short)doc.PriceKind.Value, vatRate.Value, pos.Price.Value,
                pos.PriceGross.Value);
        }

        /// <summary>
        /// Same as the overload above, but for a light row whose fields are plain values instead of
        /// wrappers.
        /// </summary>
        public void CalculatePriceNetOrGross(PurchaseDocument doc, PurchasePositionLight pos)
        {
            VatRate vatRate = _vatRatesRepository.GetById(pos.VatRateId);

            (pos.Price, pos.PriceGross) = CalculatePriceNetOrGross((PriceKind)(short)doc.PriceKind.Value, vatRate.Value, pos.Price,
                pos.PriceGross);
        }

        /// <summary>
        /// The price kind decides which price is the input. For Net, the net price is kept and the
        /// gross price is derived; for any other kind, the gross price is kept and the net price is
        /// derived. The derived side is rounded to four decimal places.
        /// </summary>
        private (decimal priceNet, decimal priceGross) CalculatePriceNetOrGross(PriceKind priceKind, double vatRate, decimal priceNet, decimal priceGross)

        {
            if (priceKind == PriceKind.Net)
            {
                priceGross = _priceRoundService.RoundPrice(
                    _priceCalculationService.Net2Gross(priceNet, vatRate), PriceRounding.FourDecimalPlaces);
            }
            else
            {
                priceNet = _priceRoundService.RoundPrice(
                    _priceCalculationService.Gross2Net(priceGross, vatRate), PriceRounding.FourDecimalPlaces);
            }

            return (priceNet, priceGross);
        }

        /// <summary>
        /// Sets the net unit price of a light row from product pricing info, scaled by
        /// ConversionFactorUoM, then derives the gross price. Currency documents read the foreign
        /// purchase price first; other documents read the plain purchase price. Services take
        /// BasePrice and goods take BuyPrice. When no pricing info is found the price becomes zero.
        /// </summary>
        public void InitPrice(PurchaseDocument doc, PurchasePositionLight pos)
        {
            if (doc.IsCurrencyDocument())
            {
                var purchaseBasePricing = _productPricingRepository.GetProductPricingInfo(pos.ProductId, (short)ProductPricingInfoType.PurchasePriceForeign);
                if (purchaseBasePricing != null)
                {
                    if (pos.IsService)
                    {
                        if (purchaseBasePricing.BasePrice.Value != decimal.Zero)
                        {
                            // If the price is already in the document currency, it needs no
                            // conversion.
                            if (purchaseBasePricing.BasePrice.Currency == doc.Currency.Value)
                            {
                                pos.Price = purchaseBasePricing.BasePrice.Value * pos.ConversionFactorUoM;
                            }
                            else
                            {
                                decimal kurs = purchaseBasePricing.CurrencyRateProvider.GetCurrencyRate(purchaseBasePricing.BasePrice.Currency);
                                // Converts through the source-currency rate into the domestic
                                // amount, then through the document rate into the document
                                // currency. A zero source rate or a null document rate counts as
                                // 1. Example: price 10, factor 2, source rate 4.5, document rate
                                // 4.0 gives 10 × 2 × 4.5 / 4 = 22.5.
                                pos.Price = purchaseBasePricing.BasePrice.Value * pos.ConversionFactorUoM * (kurs == 0 ? 1 : kurs) / (doc.ExchangeRate.Value ?? 1);
                            }
                        }
                        else
                        {
                            // W przypadku braku ceny z magazynu wybranego na dokumencie sprawdżmy czy dostępna w ogóle cena
                            purchaseBasePricing = _productPricingRepository.GetProductPricingInfo(pos.ProductId, (short)ProductPricingInfoType.PurchasePrice);
                            if (purchaseBasePricing != null)
                            {
                                // The fallback price is divided by the document exchange rate
                                // only, with no source-currency rate. If this second lookup
                                // returns null, Price keeps the value it already had.
                                pos.Price = purchaseBasePricing.BasePrice.Value * pos.ConversionFactorUoM / (doc.ExchangeRate.Value ?? 1);
                            }
                        }
                    }
                    else
                    {
                        // Goods follow the same path as services, but use the BuyPrice /
                        // BuyPriceCurrency pair instead of BasePrice.
                        if (purchaseBasePricing.BuyPrice != decimal.Zero)
                        {
                            if (purchaseBasePricing.BuyPriceCurrency == doc.Currency.Value)
                            {
                                pos.Price = purchaseBasePricing.BuyPrice * pos.ConversionFactorUoM;
                            }
                            else
                            {
                                decimal kurs = purchaseBasePricing.CurrencyRateProvider.GetCurrencyRate(purchaseBasePricing.BuyPriceCurrency);
                                pos.Price = purchaseBasePricing.BuyPrice * pos.ConversionFactorUoM * (kurs == 0 ? 1 : kurs) / (doc.ExchangeRate.Value ?? 1);
                            }
                        }
                        else
                        {
                            // Fallback for goods when the foreign buy price is zero. As in the
                            // service branch, a null result leaves Price untouched.
                            purchaseBasePricing = _productPricingRepository.GetProductPricingInfo(pos.ProductId, (short)ProductPricingInfoType.PurchasePrice);
                            if (purchaseBasePricing != null)
                            {
                                pos.Price = purchaseBasePricing.BuyPrice * pos.ConversionFactorUoM / (doc.ExchangeRate.Value ?? 1);
                            }
                        }
                    }
                }
                else
                    pos.Price = decimal.Zero;
            }
            else
            {
                // Domestic documents use the plain purchase price with no currency conversion.
                var purchaseBasePricing = _productPricingRepository.GetProductPricingInfo(pos.ProductId, (short)ProductPricingInfoType.PurchasePrice);
                if (purchaseBasePricing != null)
                {
                    if (pos.IsService)
                    {
                        pos.Price = purchaseBasePricing.BasePrice.Value * pos.ConversionFactorUoM;
                    }
                    else
                    {
                        pos.Price = purchaseBasePricing.BuyPrice * pos.ConversionFactorUoM;
                    }
                }
                else
                    pos.Price = decimal.Zero;
            }

            var vatRate = _vatRatesRepository.GetById(pos.VatRateId);
            // A missing VAT rate is treated as 0%, so gross equals net. Gross is rounded to two
            // decimal places here. CalculatePrices runs CalculatePriceNetOrGross afterwards, which
            // recomputes one side at four places.
            pos.PriceGross = _priceRoundService.RoundPrice(_priceCalculationService.Net2Gross(pos.Price, vatRate?.Value ?? 0), PriceRounding.TwoDecimalPlaces);
        }

        public void InitPrice(PurchaseDocument doc, PurchasePosition pos)
        {
            // Works on a light copy of the document row at Position − 1; a null Position maps to
            // index 0. The result is flagged as modified and stored back with SetItem, so the
            // change lands in the document rows.
            var positions = doc.DocumentPositions.GetItem<PurchasePositionLight>((pos.Position - 1).GetValueOrDefault(), PurchasePositionLight.Props);
            InitPrice(doc, positions);
            positions._Modified = true;
            doc.DocumentPositions.SetItem(positions, PurchasePositionLight.Props);
        }

        public void CalculatePrices(PurchaseDocument purchaseDoc, PurchasePosition purchasePos)
        {
            // Fixed order: the pricing lookup sets the net price first, then the other price side
            // is derived from it.
            InitPrice(purchaseDoc, purchasePos);
            CalculatePriceNetOrGross(purchaseDoc, purchasePos);
        }

        public void CalculatePrices(PurchaseDocument purchaseDoc, PurchasePositionLight purchasePos)
        {
            InitPrice(purchaseDoc, purchasePos);
            CalculatePriceNetOrGross(purchaseDoc, purchasePos);
        }

        /// <summary>
        /// Full recalculation: net/gross prices, then the row value using the document's price
        /// properties, then VAT and cost.
        /// </summary>
        public void RecalculatePosition(PurchaseDocument doc, PurchasePosition position)
        {
            CalculatePriceNetOrGross(doc, position);
            var positions = doc.DocumentPositions.GetItem<PurchasePositionLight>((position.Position - 1).GetValueOrDefault(), doc.GetPricesProperties());
            _tradeBasePositionCalculationService.CalculatePositionValue(positions, doc);

            RecalculatePositionCommon(doc, position);
        }

        /// <summary>
        /// Runs when a position value was edited by hand. With price kind code 1 the gross value is
        /// the input and the net value is derived; otherwise net is the input and gross is derived.
        /// Both are rounded to two decimal places.
        /// </summary>
        public void RecalculatePositionAfterValueChanged(PurchaseDocument doc, PurchasePosition position)
        {
            var vatRate = _vatRatesRepository.GetById(position.VatRateId.Value);

            if ((short)doc.PriceKind.Value == 1)
                position.Value.Value = _priceRoundService.RoundPrice(_priceCalculationService.Gross2Net(position.ValueGross.Value, vatRate?.Value ?? 0), PriceRounding.TwoDecimalPlaces);
            else
                position.ValueGross.Value = _priceRoundService.RoundPrice(_priceCalculationService.Net2Gross(position.Value.Value, vatRate?.Value ?? 0), PriceRounding.TwoDecimalPlaces);

            // Unit prices are derived back from the values, not the other way round.
            position.Price.Value = _priceCalculationService.CalculatePurchasePrice(position);
            position.PriceGross.Value = _priceCalculationService.CalculatePurchasePriceGross(position);

            if (doc.IsCurrencyDocument())
            {
                // PLN prices are rounded to four decimal places and PLN values to two.
                position.PricePLN.Value = _priceRoundService.RoundPrice(position.Price.Value * doc.ExchangeRate.Value ?? 1, PriceRounding.FourDecimalPlaces);
                position.PriceGrossPLN.Value = _priceRoundService.RoundPrice(position.PriceGross.Value * doc.ExchangeRate.Value ?? 1, PriceRounding.FourDecimalPlaces);
                position.ValuePLN.Value = _priceRoundService.RoundPrice(position.Value.Value * doc.ExchangeRate.Value ?? 1, PriceRounding.TwoDecimalPlaces);
                position.ValueGrossPLN.Value = _priceRoundService.RoundPrice(position.ValueGross.Value * doc.ExchangeRate.Value ?? 1, PriceRounding.TwoDecimalPlaces);
            }
            else
            {
                // For non-currency documents the PLN fields mirror the document-currency fields
                // unchanged.
                position.PricePLN.Value = position.Price.Value;
                position.PriceGrossPLN.Value = position.PriceGross.Value;
                position.ValuePLN.Value = position.Value.Value;
                position.ValueGrossPLN.Value = position.ValueGross.Value;
            }

            RecalculatePositionCommon(doc, position);
        }

        /// <summary>
        /// Recalculates only the position with the highest ValuePLN in each VAT rate. Because of
        /// &gt;=, a tie goes to the later position. Example: A(rate 1, 100), B(rate 1, 100), C(rate
        /// 2, 50) recalculates B and C.
        /// </summary>
        public void RecalculateMaxValuePositionsInTheirVatRates(PurchaseDocument doc, IEnumerable<PurchasePositionLight> positions)
        {
            Dictionary<int, PurchasePositionLight> maxValuePositionsInTheirVatRates = new Dictionary<int, PurchasePositionLight>();

            foreach (var position in positions)
            {
                if (!maxValuePositionsInTheirVatRates.ContainsKey(position.VatRateId))
                {
                    maxValuePositionsInTheirVatRates.Add(position.VatRateId, position);
                    continue;
                }

                if (position.ValuePLN >= maxValuePositionsInTheirVatRates[position.VatRateId].ValuePLN)
                {
                    maxValuePositionsInTheirVatRates[position.VatRateId] = position;
                }
            }

            // The winners are copied to a list before recalculation starts.
            foreach (var maxVaTPos in maxValuePositionsInTheirVatRates.Select(p => p.Value).ToList())
            {
                RecalculatePosition(doc, maxVaTPos.GetXSourceRow<PurchasePosition>());
            }
        }

        /// <summary>
        /// Groups modified positions by VAT rate, summing their VAT amounts and tracking the
        /// largest-value position (ties go to the later one). Each group's target VAT totals come
        /// from the entry in modifiedVatRates with the same Id. Every position's rate is expected
        /// to have such an entry.
        /// </summary>
        public IList<PurchasePositionLight> RecalculateModifiedVatForPositions(IEnumerable<PurchasePositionLight> modifiedPositions,
            IEnumerable<VatRateLight> modifiedVatRates)
        {
            var valueSumInEachModifiedVatRate = new Dictionary<int, VatSum>();

            foreach (var position in modifiedPositions)
            {
                if (!valueSumInEachModifiedVatRate.ContainsKey(position.VatRateId))
                {
                    // Runs only for the first position of each rate, so the target totals are read
                    // once per rate.
                    var modifiedVatRate = modifiedVatRates.FirstOrDefault(vr => vr.Id == position.VatRateId);
                    valueSumInEachModifiedVatRate.Add(position.VatRateId,
                        new VatSum()
                        {
                            ValueSumPLN = position.ValueVatPLN,
                            ValueSum = position.ValueVat,
                            MaxPos = position,
                            ValueVatPLN = modifiedVatRate.ValueVatPLN,
                            ValueVat = modifiedVatRate.ValueVat
                        });
                    continue;
                }

                var vatRateSum = valueSumInEachModifiedVatRate[position.VatRateId];
                if (vatRateSum.MaxPos.ValuePLN <= position.ValuePLN)
                {
                    vatRateSum.MaxPos = position;
                }

                vatRateSum.ValueSumPLN += position.ValueVatPLN;
                vatRateSum.ValueSum += position.ValueVat;
            }

            return RecalculateModifiedVatForPositionsBody(valueSumInEachModifiedVatRate.Select(vrs => vrs.Value).ToList());
        }

        /// <summary>
        /// For each rate, the largest position absorbs the gap between the target VAT and the
        /// summed VAT. Its new VAT equals the target minus the VAT of all other positions in that
        /// rate.
        /// </summary>
        private IList<PurchasePositionLight> RecalculateModifiedVatForPositionsBody(IList<VatSum> vatRatesValueSum)
        {
            foreach (var vr in vatRatesValueSum)
            {
                // Example: target 23.00, positions 11.49 and 11.50 (the second is the largest).
                // The sum is 22.99, so the largest becomes 23.00 − (22.99 − 11.50) = 11.51.
                vr.MaxPos.ValueVatPLN = vr.ValueVatPLN - (vr.ValueSumPLN - vr.MaxPos.ValueVatPLN);
                vr.MaxPos.ValueVat = vr.ValueVat - (vr.ValueSum - vr.MaxPos.ValueVat);

                vr.MaxPos._Modified = true;
            }

            // Returns one adjusted position per VAT rate. These are the only rows changed.
            return vatRatesValueSum.Select(x => x.MaxPos).ToList();
        }

        /// <summary>
        /// Calculates net/VAT/gross for the position's node, then the document VAT sums. Cost is
        /// computed last, after both VAT calls, because GetCost reads the position's values and
        /// ValueVatPLN.
        /// </summary>
        private void RecalculatePositionCommon(PurchaseDocument doc, PurchasePosition position)
        {
            _vatCalculationService.CalculateNetVatGrossValues(
                doc, position.NodeId.Value, position.VatRateId.Value, doc.IsVatModifiedManually.Value);
            _vatCalculationService.RecalculateVatRatesSum(doc);

            position.CostPLN.Value = GetCost(doc, position);
        }

        public void RecalculatePositions(PurchaseDocument doc)
        {
            // The rows are copied to a list before each one is recalculated.
            doc.DocumentPositions.GetItems<PurchasePosition>().ToList().ForEach(p => RecalculatePosition(doc, p));
        }

        /// <summary>
        /// Rekalkulacja kilku pozycji.
        /// </summary>
        /// <param name="doc">Dokument.</param>
        /// <param name="positions">Pozycje do przekalkulowania.</param>
        public void RecalculatePositions(PurchaseDocument doc, IList<PurchasePositionLight> positions)
        {
            // Each light row is mapped back to its source PurchasePosition, because
            // RecalculatePosition needs the full form.
            foreach (PurchasePositionLight pos in positions)
            {
                PurchasePosition sourcePos = pos.GetXSourceRow<PurchasePosition>();
                this.RecalculatePosition(doc, sourcePos);
            }
        }

        /// <summary>
        /// For document base type 70, the cost is the gross value. Otherwise it is the net value
        /// times the PIT exchange rate (null counts as 1). With Vat50 set, half of the PLN VAT is
        /// added, rounded to two places. Example: value 100, rate 4, VAT PLN 92 gives 400 + 46 =
        /// 446.
        /// </summary>
        public decimal GetCost(PurchaseDocument doc, PurchasePosition pos)
        {
            decimal pomocnicza;
            if (doc.BaseType.Value == 70)
            {
                pomocnicza = pos.ValueGross.Value;
            }
            else
            {
                pomocnicza = pos.Vat50.Value
                    ? pos.Value.Value * (doc.ExchangeRatePIT.Value ?? 1) + _priceRoundService.RoundPrice(pos.ValueVatPLN.Value / 2, PriceRounding.TwoDecimalPlaces)
                    : pos.Value.Value * (doc.ExchangeRatePIT.Value ?? 1);
            }

            pomocnicza = _priceRoundService.RoundPrice(pomocnicza, PriceRounding.TwoDecimalPlaces);
            // Services never get a negative cost; it is raised to zero.
            if (pos.IsService.Value && pomocnicza < decimal.Zero)
                pomocnicza = 0;

            // If the business rule rejects the computed cost, InventoryValueSum is returned
            // instead.
            if (!_purchaseBaseDocumentBusinessService.IsCostValid(pomocnicza, pos.InventoryValueSum.Value, pos.IsService.Value))
            {
                return pos.InventoryValueSum.Value;
            }

            return (pomocnicza);
        }

        /// <summary>
        /// Accumulator for one VAT rate: summed VAT of its positions, the largest-value position,
        /// and the target VAT totals from the modified rate.
        /// </summary>
        private class VatSum
        {
            public decimal ValueSumPLN { get; set; }
            public decimal ValueSum { get; set; }

            public PurchasePositionLight MaxPos { get; set; }
            public decimal ValueVatPLN { get; set; }
            public decimal ValueVat { get; set; }
        }
    }
}
