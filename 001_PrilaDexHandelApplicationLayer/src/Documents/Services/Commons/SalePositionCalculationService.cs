/*
 * Recalculates the prices, quantities, discounts and values of sale-document positions, including
 * product sets and their elements, and then the document's VAT totals and advance-invoice
 * settlement rows. EfficientCalculation is the main entry point. It picks the position, applies
 * any new or bonus-correction discount, and sends the work one of four ways: the set path, the
 * set-element path, full repricing through the injected document calculator, or a values-only
 * recalculation. For sets there are two modes, chosen by PriceOfSetCalculatedBasedOfElements. In
 * one, the set's value is the sum of its elements. In the other, the set's value is spread over
 * its elements in proportion to their price-list values. Each changed position is marked _Modified
 * and handed to the document's position collection through SetItem. Document-level VAT sums and
 * footer values are delegated to the VAT calculation service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Clasifications.ValueObjects;
using PrilaDex.Common.Currency.Metadata.Data;
using PrilaDex.Common.Currency.Metadata.DataServices;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Tools;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Extensions;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Dal;
using PrilaDex.Handel.Interfaces.DTO.Currency;
using PrilaDex.Handel.Interfaces.DTO.Pricings;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Tools;
using PerformanceMeterScope = Symfonia.Common.Defs.PerformanceMeterScope;
using Unity;
using CurrencyRate = PrilaDex.Handel.Interfaces.DTO.Currency.CurrencyRate;
using SaleDocument = PrilaDex.Handel.Interfaces.Metadata.DTO.SaleDocument;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public partial class SalePositionCalculationService : ISalePositionCalculationService
    {
        private readonly IVatRatesRepository vatRatesRepository;
        private readonly IWorkParametersRepository parametersRepository;
        /// <summary>
        /// Unity resolves this calculator by the "DocumentCalculatorMetadata" registration name.
        /// RecalculatePricesSalePosition uses it to get list prices, the discount and the VAT rate
        /// for a position.
        /// </summary>
        private readonly IHmfDocumentCalculator hmfDocumentCalculator;
        private readonly IProductSetHelperService productSetHelperService;
        private readonly ITradeDbContextFactory tradeDbContextFactory;
        private readonly IDiscountCalculationService discountCalculationService;
        private readonly IQuantityCalculationService quantityCalculationService;
        private readonly IPriceRoundService priceRoundService;
        private readonly IServiceExpenseService serviceExpenseService;
        private readonly IVatCalculationService vatCalculationService;
        private readonly ITradeBasePositionCalculationService tradeBasePositionCalculationService;

        /// <summary>
        /// Only stores the injected collaborators; no work is done until a calculation method is
        /// called.
        /// </summary>
        public SalePositionCalculationService(
            IVatRatesRepository vatRatesRepository,
            IWorkParametersRepository parametersRepository,
            [Dependency("DocumentCalculatorMetadata")] IHmfDocumentCalculator hmfDocumentCalculator,
            IProductSetHelperService productSetHelperService,
            ITradeDbContextFactory tradeDbContextFactory,
            IDiscountCalculationService discountCalculationService,
            IQuantityCalculationService quantityCalculationService,
            IPriceRoundService priceRoundService,
            IServiceExpenseService serviceExpenseService,
            IVatCalculationService vatCalculationService,
            ITradeBasePositionCalculationService tradeBasePositionCalculationService)
        {
            this.vatRatesRepository = vatRatesRepository;
            this.parametersRepository = parametersRepository;
            this.hmfDocumentCalculator = hmfDocumentCalculator;
            this.productSetHelperService = productSetHelperService;
            this.tradeDbContextFactory = tradeDbContextFactory;
            this.discountCalculationService = discountCalculationService;
            this.quantityCalculationService = quantityCalculationService;
            this.priceRoundService = priceRoundService;
            this.serviceExpenseService = serviceExpenseService;
            this.vatCalculationService = vatCalculationService;
            this.tradeBasePositionCalculationService = tradeBasePositionCalculationService;
        }

        #region Przeliczanie zestawów

        /// <inheritdoc/>
        public void CalculateProductSet(
            SaleBaseDocument document,
            SaleBasePosition position,
            SaleBasePositionLight positionLight,
            RecalculateVariant calculation,
            string fieldPath,
            bool recalculatePrices)
        {
            // The set's own flag decides the mode: either the elements drive the set's price and
            // value, or the set's price and value are spread over the elements.
            if (positionLight.PriceOfSetCalculatedBasedOfElements)
            {
                /*Tryb ceny, ilości składników liczona od elementów */
                CalculateProductSetBasedOfElements(document, position, positionLight, calculation, fieldPath, recalculatePrices);
            }
            else
            {
                /*Tryb ceny, ilości składników liczona od zestawu */
                CalculateProductSetBasedOfSet(document, position, positionLight, calculation, fieldPath, recalculatePrices);
            }
        }

        private void CalculateProductSetBasedOfElements(
            SaleBaseDocument document,
            SaleBasePosition position,
            SaleBasePositionLight positionLight,
            RecalculateVariant calculation,
            string fieldPath,
            bool recalculatePrices)
        {
            // A null position means no edited field is known. The set position is repriced as a
            // whole, and its value is then spread over the elements in proportion.
            if (position == null)
            {
                RecalculatePosition(document, positionLight, calculation, recalculatePrices);
                CalculateProductSetBasedOfSet(document, positionLight);
            }
            else
            {
                // Only a quantity edit is handled element by element in this mode. Any other
                // edited field falls back to the set-driven path below.
                if (position.Quantity.IsField(fieldPath))
                {
                    var setElements = productSetHelperService.GetElementsOfSetLight(document, positionLight.NodeId);
                    // When the document is subject to VAT, every element takes the set's VAT rate
                    // so the set and its elements stay on one rate.
                    bool shouldVatBeSubjected = document.ShouldVatBeSubjected();
                    foreach (var element in setElements)
                    {
                        /*Przeliczanie proporcjonalne ilości składników + rezerwa*/
                        decimal conversionFactorUoM = quantityCalculationService.GetConversionFactorUoM(element.ProductId,
                            element.UnitOfMeasurement,
                            element.EvidenceUnitOfMeasurement,
                            element.ConversionFactorUoM);

                        // UnitQuantity is the element's amount per one set, in evidence units. For
                        // example, UnitQuantity 0.5, set quantity 3 and conversion factor 2 give
                        // evidence quantity 1.5 and quantity 0.75. Both are rounded to four
                        // places, with midpoints rounded away from zero.
                        element.EvidenceQuantity = Math.Round(element.UnitQuantity * positionLight.Quantity, 4, MidpointRounding.AwayFromZero);
                        element.Quantity = Math.Round(element.EvidenceQuantity / conversionFactorUoM, 4, MidpointRounding.AwayFromZero);

                        if (shouldVatBeSubjected)
                        {
                            element.VatRateId = positionLight.VatRateId;
                        }

                        // Each element is repriced, or only revalued, on its own before the set is
                        // rebuilt from the element results.
                        RecalculatePosition(document, element, calculation, recalculatePrices);
                    }
                    // The set position's value, price and price-list prices are rebuilt from the
                    // freshly recalculated elements.
                    CalculateProductSetPositionBasedOfElements(document, positionLight, setElements);
                }
                else
                {
                    /*Ponowne przetwarzanie w trybie liczonym od zestawu */
                    CalculateProductSetBasedOfSet(document, position, positionLight, calculation, fieldPath, recalculatePrices);
                }
            }
        }

        /// <summary>
        /// Przestelowanie wartości w pozycji zestawu na podstawie pozycji elementów
        /// </summary>
        /// <param name="document"></param>
        /// <param name="position"></param>
        /// <param name="positionsInNode"></param>
        /// <param name="recalculatePriceList"></param>
        private void CalculateProductSetPositionBasedOfElements(SaleBaseDocument document, SaleBasePositionLight position, IEnumerable<SaleBasePositionLight> positionsInNode, bool recalculatePriceList = true)
        {
            /*Przeliczanie sumy wartości pozycji składników*/
            position.Value = position.Quantity == 0 ? 0 : positionsInNode.Sum(x => x.Value);
            // A set with zero quantity gets zero net and gross value, whatever its elements hold.
            // Its price is then left untouched, because dividing by zero quantity is skipped
            // below.
            position.ValueGross = position.Quantity == 0 ? 0 : positionsInNode.Sum(x => x.ValueGross);

            if (position.Quantity != 0)
            {
                // The set's unit price is its total value per set. For example, elements worth 40
                // in total with a set quantity of 4 give a price of 10.
                position.Price = position.Value / position.Quantity;
                position.PriceGross = position.ValueGross / position.Quantity;
            }

            // RecalculateSelectedProductSetPositionBasedOfElements passes false for sets in
            // set-driven mode. Those sets keep their price-list prices, and only their value,
            // price and discount are refreshed.
            if (recalculatePriceList)
            {
                decimal priceListSum = 0.0M;
                decimal priceListGrossSum = 0.0M;
                decimal originalPriceListPriceSum = 0.0M;

                foreach (var element in positionsInNode)
                {
                    decimal conversionFactorUoMElement = quantityCalculationService.GetConversionFactorUoM(element.ProductId,
                        element.UnitOfMeasurement,
                        element.EvidenceUnitOfMeasurement,
                        element.ConversionFactorUoM);

                    // If an element has no price-list price, its actual price stands in, so the
                    // set's price list still counts that element.
                    var elementPriceListPrice = element.PriceListPrice != 0 ? element.PriceListPrice : element.Price;
                    var elementPriceListGrossPrice = element.PriceListPriceGross != 0 ? element.PriceListPriceGross : element.PriceGross;
                    // Element prices are converted to a per-set amount: price × UnitQuantity /
                    // conversion factor. For example, a list price of 5 with UnitQuantity 2 and
                    // factor 1 adds 10 to the set's list price.
                    priceListSum += elementPriceListPrice * element.UnitQuantity / conversionFactorUoMElement;
                    priceListGrossSum += elementPriceListGrossPrice * element.UnitQuantity / conversionFactorUoMElement;
                    originalPriceListPriceSum += element.OriginalPriceListPrice * element.UnitQuantity / conversionFactorUoMElement;
                }

                // The summed price-list amounts are rounded with the set position's own price
                // rounding, not the elements' rounding.
                position.PriceListPrice = priceRoundService.PriceRound(priceListSum, position.PriceRounding);
                position.PriceListPriceGross = priceRoundService.PriceRound(priceListGrossSum, position.PriceRounding);
                position.OriginalPriceListPrice = priceRoundService.PriceRound(originalPriceListPriceSum, position.PriceRounding);
            }

            // The discount is recalculated only after both the new price and the new price list
            // are set, because it is derived from them.
            CalculateDiscount(document, position);

            position._Modified = true;
            // _Modified is set first, and the position is then passed to SetItem with the price
            // property list so the document holds the new values.
            document.DocumentPositions.SetItem(position, SaleBasePositionLightPropertyHelper.GetPricesProperties);
        }

        private void CalculateProductSetBasedOfSet(SaleBaseDocument document, SaleBasePosition position, SaleBasePositionLight positionLight, RecalculateVariant calculation, string fieldPath, bool recalculatePrices)
        {
            if (position != null)
            {
                // When the user edited the set's value, the work-parameter setting decides whether
                // quantity or price follows it, and the discount is then recalculated. When the
                // user edited the price, only the discount needs recalculating.
                if (position.Value.IsField(fieldPath) || position.ValueGross.IsField(fieldPath))
                {
                    RecalculateWithCalculationTypeParameter(document, positionLight);
                    CalculateDiscount(document, positionLight);
                }
                else if (position.Price.IsField(fieldPath) || position.PriceGross.IsField(fieldPath))
                {
                    CalculateDiscount(document, positionLight);
                }
            }

            // In every case the set position is recalculated and its value is then spread over its
            // elements.
            RecalculatePosition(document, positionLight, calculation, recalculatePrices);
            CalculateProductSetBasedOfSet(document, positionLight);
        }

        //Wykorzystanie metody RecalculateWithCalculationTypeParameter w przeciążeniu dla SalesPosition
        private void RecalculateWithCalculationTypeParameter(SaleBaseDocument document, SaleBasePositionLight positionLight)
        {
            // Of the PositionCalculation values, only the two handled here cause any change. Any
            // other value leaves the position as it is.
            switch (parametersRepository.CalculationAfterProductValueChanged())
            {
                case PositionCalculation.QuantityAfterValueChange:
                    CalculateQuantity(document, positionLight);
                    break; //ilość
                case PositionCalculation.ValueAfterQuantityChange:
                    {
                        // If the quantity is zero, the price cannot be derived from value ÷
                        // quantity, so the quantity is derived from value ÷ price instead.
                        if (positionLight.Quantity != 0)
                            CalculatePrice(document, positionLight);
                        else
                            CalculateQuantity(document, positionLight);
                        break;
                    } //cena
            }
        }

        private void CalculateQuantity(SaleBaseDocument document, SaleBasePositionLight positionLight)
        {
            // On an advance invoice the quantity is held at 1, and the price is recalculated from
            // the value. A position whose quantity is already 1 is left as it is.
            if (document.IsAdvanceInvoice())
            {
                if (positionLight.Quantity != 1)
                {
                    positionLight.Quantity = 1;
                    CalculatePrice(document, positionLight);
                }
            }
            else
            {
                // PriceKind 1 means the document is priced gross, so gross value and gross price
                // are used. Otherwise the net fields are used.
                bool gross = document.PriceKind.Value == 1;
                decimal value = gross ? positionLight.ValueGross : positionLight.Value;
                decimal price = gross ? positionLight.PriceGross : positionLight.Price;

                // Quantity is value ÷ price; for example, a value of 50 at a price of 10 gives a
                // quantity of 5. A zero price leaves the quantity unchanged, but the position is
                // still marked modified and stored.
                if (price != 0)
                {
                    positionLight.Quantity = priceRoundService.PriceRound(value / price, 52);
                }

                positionLight._Modified = true;
                document.DocumentPositions.SetItem(positionLight, SaleBasePositionLightPropertyHelper.GetPricesProperties);
            }
        }

        private void CalculatePrice(SaleBaseDocument document, SaleBasePositionLight positionLight)
        {
            if (positionLight.Quantity == 0)
            {
                /*Usunięcie ceny nie jest celem z założenia ma być ilość*/
                return;
            }

            // Only the side matching the document's price kind is set here, as value ÷ quantity
            // rounded with the position's rounding. The other side is left for later
            // recalculation.
            if (document.PriceKind.Value == 1)
            {
                positionLight.PriceGross = priceRoundService.PriceRound(positionLight.ValueGross / positionLight.Quantity, positionLight.PriceRounding);
            }
            else
            {
                positionLight.Price = priceRoundService.PriceRound(positionLight.Value / positionLight.Quantity, positionLight.PriceRounding);
            }

            positionLight._Modified = true;
            document.DocumentPositions.SetItem(positionLight, SaleBasePositionLightPropertyHelper.GetPricesProperties);
        }

        private void CalculateProductSetBasedOfSet(SaleBaseDocument document, SaleBasePositionLight positionLight)
        {
            // One VAT rate, the set's own, is read once and used for every element's net/gross
            // conversion below.
            var vatRate = vatRatesRepository.GetById(positionLight.VatRateId);
            bool isAdvanceInvoice = document.IsAdvanceInvoice();
            bool hasSetsWithoutElements = document.HasSetsWithoutElements();
            List<SaleBasePositionLight> setElements = null;
            List<SalePositionLight> setElementsLight = null;
            // Outside advance invoices, the plain element list is used. On an advance invoice, the
            // extended list is used so ForSettlement can cap element values. When the document has
            // sets without elements, there are no elements to distribute to.
            if (!isAdvanceInvoice)
            {
                setElements = productSetHelperService.GetElementsOfSetLight(document, positionLight.NodeId).ToList();
            }
            else if (!hasSetsWithoutElements)
            {
                setElementsLight = productSetHelperService.GetElementsOfSetLightExtended(document, positionLight.NodeId).ToList();
                setElements = new List<SaleBasePositionLight>(setElementsLight.Cast<SaleBasePositionLight>());
            }
            else
            {
                setElements = new List<SaleBasePositionLight>();
            }

            // PriceKind 1 selects gross amounts, so the set's gross value is the amount spread
            // over the elements.
            bool gross = document.PriceKind.Value == 1;

            /*Przeliczanie proporcjonalne ilości składników + rezerwa*/
            decimal sum = 0;
            decimal remainingValue = gross ? positionLight.ValueGross : positionLight.Value;

            int count = 0;
            // isCorrection holds the advance-invoice flag, while isDocumentCorrection holds the
            // document's correction flag. The two together choose which element price is used as
            // the weight below.
            bool isCorrection = document.IsAdvanceInvoice();
            bool isDocumentCorrection = document.IsCorrection.Value;
            foreach (var element in setElements)
            {
                decimal conversionFactorUoMElement = quantityCalculationService.GetConversionFactorUoM(element.ProductId,
                    element.UnitOfMeasurement,
                    element.EvidenceUnitOfMeasurement,
                    element.ConversionFactorUoM);

                // Outside advance invoices, each element's quantity follows the set's: set
                // quantity × UnitQuantity / conversion factor. For example, a set quantity of 3,
                // UnitQuantity 2 and factor 1 give 6. On advance invoices the elements keep their
                // stored quantities.
                if (!isCorrection)
                {
                    element.Quantity = positionLight.Quantity * element.UnitQuantity / conversionFactorUoMElement;
                }

                element.EvidenceQuantity = element.Quantity * conversionFactorUoMElement;
                element.VatRateId = positionLight.VatRateId;

                // Without parentheses this reads: on gross documents, use the element's gross
                // price on advance-invoice corrections and its gross list price otherwise; on net
                // documents, always use the net list price.
                decimal priceList = gross ? isCorrection & isDocumentCorrection ? element.PriceGross : element.PriceListPriceGross : element.PriceListPrice;

                // The weight total is the sum of each element's quantity × weight price, rounded
                // to two places. The second loop divides the remaining set value in proportion to
                // these rounded amounts.
                sum += priceRoundService.PriceRound(element.Quantity * priceList, (short)PriceRounding.TwoDecimalPlaces);
                count++;
            }

            foreach (var element in setElements)
            {
                /*Zabezpieczenie przed zerowym przeliczaniem */
                if (element.Quantity == 0 && !document.IsCorrection.Value)
                {
                    continue;
                }

                decimal value = 0;
                decimal price = gross ? isCorrection & isDocumentCorrection ? element.PriceGross : element.PriceListPriceGross : element.PriceListPrice;
                var priceCalculated = priceRoundService.PriceRound(element.Quantity * price, (short)PriceRounding.TwoDecimalPlaces);
                // Each element takes priceCalculated × remaining ÷ sum, and then both remaining
                // and sum shrink by what was used, so the last element counted takes the exact
                // remainder. For example, a set value of 10 with weights 1, 1 and 2 gives 2.5,
                // then 2.5, then the remaining 5.
                if (count == 1)
                {
                    //ostatnia wartość niech to zawsze oznacza resztę pozostałą ze wszystkich przeliczeń
                    value = remainingValue;
                }
                else if (sum == 0)//zabezpieczenie przed dzieleniem przez 0
                {
                    // When every weight is zero, the remaining value is split equally over the
                    // elements still counted.
                    value = priceRoundService.PriceRound(remainingValue / count, (short)PriceRounding.TwoDecimalPlaces);
                }
                else
                {
                    value = priceRoundService.PriceRound(priceCalculated * remainingValue / sum, (short)PriceRounding.TwoDecimalPlaces);
                }

                if (isAdvanceInvoice)
                {
                    SalePositionLight s = element as SalePositionLight;
                    if (s != null)
                    {
                        // On an advance invoice an element's share cannot exceed the amount left
                        // for settlement on it. Whatever the cap holds back stays in
                        // remainingValue for the loop after this one.
                        value = Math.Min(value, s.ForSettlement);
                    }
                }

                // The side given by the price kind is set directly from the share. The unit price
                // is share ÷ quantity. The other side's price is converted through the set's VAT
                // rate, and its value is quantity × that price, rounded to two places.
                if (gross)
                {
                    element.ValueGross = value;
                    if (element.Quantity != 0)
                    {
                        element.PriceGross = value / element.Quantity;
                    }

                    // The discount is measured against the list price of the same side.
                    // CalculateDiscount returns 0 when that list price is 0.
                    element.Discount = priceRoundService.PriceRound(CalculateDiscount(element.PriceGross, element.PriceListPriceGross));
                    element.Price = gross2netPrice(element.PriceGross, vatRate?.Value ?? 0);
                    element.Value = priceRoundService.PriceRound(element.Quantity * element.Price, (short)PriceRounding.TwoDecimalPlaces);
                }
                else
                {
                    element.Value = value;
                    if (element.Quantity != 0)
                    {
                        element.Price = value / element.Quantity;
                    }

                    element.Discount = priceRoundService.PriceRound(CalculateDiscount(element.Price, element.PriceListPrice));
                    element.PriceGross = net2grossPrice(element.Price, vatRate?.Value ?? 0);
                    element.ValueGross = priceRoundService.PriceRound(element.Quantity * element.PriceGross, (short)PriceRounding.TwoDecimalPlaces);
                }

                // Taking this element's weight and share out of the running totals is what lets
                // the final element receive the exact remainder.
                sum -= priceCalculated;
                remainingValue -= value;
                count--;

                element._Modified = true;
                document.DocumentPositions.SetItem(element, SaleBasePositionLightPropertyHelper.GetPricesProperties);
            }

            // setElementsLight is filled only when the document is an advance invoice without sets
            // lacking elements, which is exactly when this branch can run. Any value held back by
            // the ForSettlement caps is added to elements still below their cap, in list order,
            // until nothing is left.
            if (remainingValue > 0 && isAdvanceInvoice && !hasSetsWithoutElements)  //w przypadku wszystkich usuniętych składników, reszta jest dodawna do ostanio usuniętego składnika
            {
                foreach (var setElement in setElementsLight.Where(a => a.ValueGross < a.ForSettlement).ToList())
                {
                    // Each element receives at most the gap up to its ForSettlement. For example,
                    // a gap of 3 with 5 still to place adds 3 and leaves 2 for the next element.
                    var value = Math.Min(setElement.ForSettlement - setElement.ValueGross, remainingValue);
                    setElement.ValueGross += value;
                    setElement._Modified = true;

                    document.DocumentPositions.SetItem(setElement, SaleBasePositionLightPropertyHelper.GetPricesProperties);

                    remainingValue -= value;
                    if (remainingValue == 0)
                    {
                        return;
                    }
                }
            }
        }

        private void CalculateDiscount(SaleBaseDocument document, SaleBasePositionLight position)
        {
            // The discount service works it out from the document and the position's current
            // prices.
            var discount = discountCalculationService.Calculate(document, position);
            position.Discount = discount;
        }

        private decimal CalculateDiscount(decimal price, decimal priceList)
        {
            // With no list price there is nothing to measure a discount against, so 0 is returned.
            return priceList != 0
                ? discountCalculationService.Calculate(price, priceList)
                : 0.0M;
        }

        #endregion

        #region Przeliczanie elementów zestawów

        public void CalculateProductElementOfSet(SaleBaseDocument document,
            SaleBasePosition position,
            SaleBasePositionLight positionLight,
            RecalculateVariant calculation,
            string fieldPath,
            bool recalculatePrices,
            bool recalculateDiscount)

        {
            // The parent set is found through ParentId. An element whose set cannot be found is
            // not recalculated at all.
            SaleBasePositionLight positionProductSet = productSetHelperService.GetProductSetLight(document, positionLight.ParentId);
            if (positionProductSet != null)
            {
                if (positionProductSet.PriceOfSetCalculatedBasedOfElements)
                {
                    /*Tryb ceny, ilości składników liczona od elementów */
                    CalculateProductElementBasedOfElements(document, positionProductSet, position, positionLight, calculation, fieldPath, recalculatePrices);
                }
                else
                {
                    /*Tryb ceny, ilości składników liczona od zestawu */
                    CalculateProductElementBasedOfSet(document, positionProductSet, position, positionLight, calculation, fieldPath, recalculatePrices, recalculateDiscount);
                }
            }
        }

        /// <summary>
        /// Przeliczanie składnika zestawu w zestawie liczonym od składników
        /// </summary>
        public void CalculateProductElementBasedOfElements(SaleBaseDocument document,
            SaleBasePositionLight positionProductSet,
            SaleBasePosition position,
            SaleBasePositionLight positionLight,
            RecalculateVariant calculation,
            string fieldPath,
            bool recalculatePrices)
        {
            if (position == null)
            {
                // With no full position supplied, it is fetched by index NodeId − 1, so that the
                // edited field can be compared against its properties.
                position = document.GetPosition<SaleBasePosition>(positionLight.NodeId - 1);
            }

            // Changing an element's quantity or unit changes its amount per set. UnitQuantity is
            // recalculated first, then the element, and finally the set is rebuilt as the sum of
            // its elements.
            if (position.Quantity.IsField(fieldPath) || position.UnitOfMeasurement.IsField(fieldPath))
            {
                CalculateUnitQuantityWithSetQuantity(document, positionProductSet, positionLight);
                RecalculatePosition(document, positionLight, calculation, recalculatePrices);
                var setElements = productSetHelperService.GetElementsOfSetLight(document, positionProductSet.NodeId);
                CalculateProductSetPositionBasedOfElements(document, positionProductSet, setElements);
            }
            else if (position.Discount.IsField(fieldPath))
            {
                RecalculatePosition(document, positionLight, calculation, recalculatePrices);
                var setElements = productSetHelperService.GetElementsOfSetLight(document, positionProductSet.NodeId);
                CalculateProductSetPositionBasedOfElements(document, positionProductSet, setElements);
            }
            else if (position.Price.IsField(fieldPath) || position.PriceGross.IsField(fieldPath))
            {
                // An edited price changes the discount against the list price before the element
                // is recalculated.
                CalculateDiscount(document, positionLight);
                RecalculatePosition(document, positionLight, calculation, recalculatePrices);
                var setElements = productSetHelperService.GetElementsOfSetLight(document, positionProductSet.NodeId);
                CalculateProductSetPositionBasedOfElements(document, positionProductSet, setElements);
            }
            else if (position.Value.IsField(fieldPath) || position.ValueGross.IsField(fieldPath))
            {
                //Sprawdzenie parametru Sposób w otwieraniu dokumentu handlowego (dok. Sprzedaży) 
                PositionCalculation param = document.IsAdvanceInvoice() ? PositionCalculation.ValueAfterQuantityChange : parametersRepository.CalculationAfterProductValueChanged();

                if (param == PositionCalculation.QuantityAfterValueChange)
                {
                    /*Na podstawie wartości, kursu i ceny przelicza ilość produktu zestawu*/
                    CalculateUnitQuantityWithPrice(document, positionProductSet, positionLight);

                    /*Na podstawie ilości składników i ilości składnika przelicza ilość dostawy produktu zestawu*/
                    quantityCalculationService.RecalculateQuantity(positionProductSet, positionLight);

                    RecalculatePosition(document, positionLight, calculation, recalculatePrices);
                    var setElements = productSetHelperService.GetElementsOfSetLight(document, positionProductSet.NodeId);
                    CalculateProductSetPositionBasedOfElements(document, positionProductSet, setElements);
                }
                else if (param == PositionCalculation.ValueAfterQuantityChange)
                {
                    if (positionLight.Quantity != 0)
                    {
                        CalculatePrice(document, positionLight);
                    }
                    else
                    {
                        CalculateUnitQuantityWithPrice(document, positionProductSet, positionLight);
                    }

                    CalculateDiscount(document, positionLight);
                    // Prices are not reloaded here, because the price was just derived from the
                    // edited value and reloading would overwrite it. Only the values are
                    // recalculated.
                    RecalculatePosition(document, positionLight, calculation, false);
                    var setElements = productSetHelperService.GetElementsOfSetLight(document, positionProductSet.NodeId);
                    CalculateProductSetPositionBasedOfElements(document, positionProductSet, setElements);
                }
            }
            else
            {
                /*Pozostałe kombinacje przeliczane tylko element w zestawie */
                RecalculatePosition(document, positionLight, calculation, true);
                var setElements = productSetHelperService.GetElementsOfSetLight(document, positionProductSet.NodeId);
                CalculateProductSetPositionBasedOfElements(document, positionProductSet, setElements);
            }
        }

        private void CalculateProductElementBasedOfSet(
            SaleBaseDocument document,
            SaleBasePositionLight positionProductSet,
            SaleBasePosition position,
            SaleBasePositionLight positionLight,
            RecalculateVariant calculation,
            string fieldPath,
            bool recalculatePrices,
            bool recalculateDiscount)
        {
            if (position == null)
            {
                position = document.GetPosition<SaleBasePosition>(positionLight.NodeId - 1);
            }

            if (position.Quantity.IsField(fieldPath))
            {
                /*Na podstawie ilości składników i ilości składnika przelicza ilość produktu zestawu*/
                CalculateUnitQuantityWithSetQuantity(document, positionProductSet, positionLight);

                RecalculatePosition(document, positionProductSet, calculation, recalculatePrices);

                CalculateProductSetBasedOfSet(document, positionProductSet);
            }
            else if (position.Discount.IsField(fieldPath))
            {
                RecalculatePosition(document, positionLight, calculation, true);
                // CalculateProductSet rebuilds the set's value, price and discount as sums over
                // the elements, even though this set is otherwise set-driven.
                CalculateProductSet(document, positionProductSet);
            }
            else if (position.Price.IsField(fieldPath) || position.PriceGross.IsField(fieldPath))
            {
                CalculateDiscount(document, positionLight);
                RecalculatePosition(document, positionLight, calculation, false);
                CalculateProductSet(document, positionProductSet);
            }
            else if (position.Value.IsField(fieldPath) || position.ValueGross.IsField(fieldPath))
            {
                //Sprawdzenie parametru Sposób w otwieraniu dokumentu handlowego (dok. Sprzedaży) 
                PositionCalculation param = parametersRepository.CalculationAfterProductValueChanged();

                if (param == PositionCalculation.QuantityAfterValueChange)
                {
                    /*Na podstawie wartości, kursu i ceny przelicza ilość produktu zestawu*/
                    CalculateUnitQuantityWithPrice(document, positionProductSet, positionLight);

                    RecalculatePosition(document, positionProductSet, calculation, recalculatePrices);

                    CalculateProductSetBasedOfSet(document, positionProductSet);
                }
                else if (param == PositionCalculation.ValueAfterQuantityChange)
                {
                    if (positionLight.Quantity != 0)
                    {
                        CalculatePrice(document, positionLight);
                    }
                    else
                    {
                        CalculateUnitQuantityWithPrice(document, positionProductSet, positionLight);
                    }

                    CalculateDiscount(document, positionLight);
                    RecalculatePosition(document, positionLight, calculation, true);
                    CalculateProductSet(document, positionProductSet);
                }
            }
            else
            {
                // When the discount should be recalculated, the element's prices are kept and only
                // its values recalculated, and the set is rebuilt from the elements. Otherwise the
                // element is fully repriced and the set is left as it is.
                if (recalculateDiscount)
                {
                    CalculateDiscount(document, positionLight);
                    RecalculatePosition(document, positionLight, calculation, false);
                    CalculateProductSet(document, positionProductSet);
                }
                else
                {
                    RecalculatePosition(document, positionLight, calculation, true);
                }
            }
        }

        /// <summary>
        /// Na podstawie ilości składników i ilości składnika przelicza ilość produktu zestawu
        /// </summary>
        /// <param name="document"></param>
        /// <param name="positionProductSet"></param>
        /// <param name="positionLight"></param>
        private void CalculateUnitQuantityWithSetQuantity(SaleBaseDocument document, SaleBasePositionLight positionProductSet, SaleBasePositionLight positionLight)
        {
            // A set quantity of zero would make the ratio undefined, so UnitQuantity is then left
            // unchanged. Otherwise UnitQuantity = element quantity ÷ set quantity × factor; for
            // example, 6 ÷ 3 × 1 = 2.
            if (positionProductSet.Quantity != 0)
            {
                decimal conversionFactorUoM = quantityCalculationService.GetConversionFactorUoM(positionLight.ProductId,
                    positionLight.UnitOfMeasurement,
                    positionLight.EvidenceUnitOfMeasurement,
                    positionLight.ConversionFactorUoM);

                positionLight.UnitQuantity = positionLight.Quantity / positionProductSet.Quantity * conversionFactorUoM;
                positionLight._Modified = true;
                document.DocumentPositions.SetItem(positionLight, SaleBasePositionLightPropertyHelper.GetPricesProperties);
            }
        }

        /// <summary>
        /// Na podstawie wartości, kursu i ceny przelicza ilość produktu zestawu
        /// </summary>
        /// <param name="document"></param>
        /// <param name="positionProductSet"></param>
        /// <param name="positionLight"></param>
        private void CalculateUnitQuantityWithPrice(SaleBaseDocument document, SaleBasePositionLight positionProductSet, SaleBasePositionLight positionLight)
        {
            bool gross = document.PriceKind.Value == 1;

            decimal conversionFactorUoM = quantityCalculationService.GetConversionFactorUoM(positionLight.ProductId,
                positionLight.UnitOfMeasurement,
                positionLight.EvidenceUnitOfMeasurement,
                positionLight.ConversionFactorUoM);

            decimal value = gross ? positionLight.ValueGross : positionLight.Value;
            decimal price = gross ? positionLight.PriceGross : positionLight.Price;

            // A zero price, set quantity or conversion factor would make the denominator zero. In
            // that case UnitQuantity is left unchanged and nothing is stored.
            if (price != 0
                && positionProductSet.Quantity != 0
                && conversionFactorUoM != 0)
            {
                positionLight.UnitQuantity = value / (price * positionProductSet.Quantity * conversionFactorUoM);
                positionLight._Modified = true;
                document.DocumentPositions.SetItem(positionLight, SaleBasePositionLightPropertyHelper.GetPricesProperties);
            }
        }

        private void CalculateProductSet(SaleBaseDocument document, SaleBasePositionLight positionProductSet)
        {
            var setElements = productSetHelperService.GetElementsOfSetLight(document, positionProductSet.NodeId);

            /*Przeliczanie sumy wartości pozycji składników*/
            positionProductSet.Value = positionProductSet.Quantity == 0 ? 0 : setElements.Sum(x => x.Value);
            positionProductSet.ValueGross = positionProductSet.Quantity == 0 ? 0 : setElements.Sum(x => x.ValueGross);
            positionProductSet.Price = positionProductSet.Quantity == 0 ? 0 : positionProductSet.Value / positionProductSet.Quantity;
            positionProductSet.PriceGross = positionProductSet.Quantity == 0 ? 0 : positionProductSet.ValueGross / positionProductSet.Quantity;
            CalculateDiscount(document, positionProductSet);

            positionProductSet._Modified = true;
            document.DocumentPositions.SetItem(positionProductSet, SaleBasePositionLightPropertyHelper.GetPricesProperties);
        }

        #endregion

        private void RecalculatePosition(SaleBaseDocument document, SaleBasePositionLight position, RecalculateVariant calculation, bool recalculatePrices)
        {
            // When true, the position is fully repriced through the document calculator. When
            // false, its current prices are kept and only its values are recalculated.
            if (recalculatePrices)
            {
                RecalculatePricesSalePosition(document,
                    position,
                    calculation);
            }
            else
            {
                tradeBasePositionCalculationService.CalculatePositionValue(
                    position,
                    document);
            }
        }

        #region Przeliczanie cen sprzedaży

        /// <inheritdoc/>
        public void RecalculatePricesSalePosition(SaleBaseDocument doc,
            SaleBasePositionLight position,
            RecalculateVariant calculation)
        {
            // Wraps the arguments in a request with no PriceFromPosition or
            // ReloadVatRateFromProduct settings and runs the request overload.
            var request = new RecalculatePricesSalePositionRequest
            {
                Document = doc,
                Position = position,
                Calculation = calculation
            };

            RecalculatePricesSalePosition(request);
        }

        /// <summary>
        /// Metoda umożliwia przeliczenie wartości pozycji dokumentu po zmainie walut.
        /// </summary>
        /// <param name="document">Metada API dokumentu sprzedaży</param>
        /// <param name="position">Metada API lekką pozycji dokumentu sprzedaży</param>
        /// <param name="exchangeRate">Kurs walut</param>
        public void RecalculatePricesAfterCurrencyRateChanged(
            SaleBaseDocument document,
            SaleBasePositionLight position,
            CurrencyRate exchangeRate)
        {
            decimal newExchangeRate = exchangeRate.Rate;
            // The document's current rate is taken as the old rate. A missing, zero or negative
            // rate counts as 1 so the division below cannot fail.
            decimal oldExchangeRate = document.ExchangeRate.Value ?? 1M;
            decimal defaultExchangeRate = oldExchangeRate > 0 ? oldExchangeRate : 1M;

            bool isGross = document.PriceKind.Value == 1;

            /*Stawka VAT pozycji w dokumencie */
            var vatRate = vatRatesRepository.GetById(position.VatRateId);
            // An unknown VAT rate counts as 0, so the net and gross prices come out equal.
            double vatRateValue = (vatRate?.Value) ?? 0.0;

            // Positions without a product always use PriceRounding.TwoDecimalPlaces, whatever their own
            // rounding says.
            var positionPriceRoundingType = (position.ProductId == 0) ? PriceRounding.TwoDecimalPlaces : (PriceRounding)position.PriceRounding;
            decimal discount = position.Discount ?? 1M;

            if (isGross)
            {
                // The list price is scaled by the ratio of new to old rate, and the discounted
                // price is derived from it. For example, a list price of 100 moving from rate 4 to
                // rate 5 becomes 125, and a 20% discount then gives 100.
                position.PriceListPriceGross = priceRoundService.RoundPrice(position.PriceListPriceGross * newExchangeRate / defaultExchangeRate, positionPriceRoundingType);
                position.PriceGross = priceRoundService.RoundPrice(position.PriceListPriceGross * (1 - discount / 100), positionPriceRoundingType);
                // The opposite side is derived through the VAT rate and rounded with the same
                // rounding type.
                position.PriceListPrice = priceRoundService.RoundPrice(gross2netPrice(position.PriceListPriceGross, vatRateValue), positionPriceRoundingType);
                position.Price = priceRoundService.RoundPrice(gross2netPrice(position.PriceGross, vatRateValue), positionPriceRoundingType);
            }
            else
            {
                position.PriceListPrice = priceRoundService.RoundPrice(position.PriceListPrice * newExchangeRate / defaultExchangeRate, positionPriceRoundingType);
                position.Price = priceRoundService.RoundPrice(position.PriceListPrice * (1 - discount / 100), positionPriceRoundingType);
                position.PriceListPriceGross = priceRoundService.RoundPrice(net2grossPrice(position.PriceListPrice, vatRateValue), positionPriceRoundingType); ;
                position.PriceGross = priceRoundService.RoundPrice(net2grossPrice(position.Price, vatRateValue), positionPriceRoundingType);
            }

            // The prices are now final, so only the values are recalculated from them.
            tradeBasePositionCalculationService.CalculatePositionValue(position, document);


            position._Modified = true;
            document.DocumentPositions.SetItem(position, SaleBasePositionLightPropertyHelper.GetPricesProperties);
        }

        /// <summary>
        /// Przelicza wartości dla pozycji: 
        /// Przeliczenie cen z cennika z uwzględnieniem kursu walut i ewentualnych rabatów; 
        /// Przeliczenie wartości netto i brutto na podstawie stawki VAT
        /// </summary>
        /// <param name="request">Obiekt przekazywany jako argument funkcji RecalculatePricesSalePosition</param>
        public void RecalculatePricesSalePosition(RecalculatePricesSalePositionRequest request)
        {
            // This parameter decides whether the calculator sees the contractor or the receiver as
            // the party whose discounts apply.
            bool isDiscountCalculatedForContractor = parametersRepository.IsDiscountCalculatedForContractor();
            bool isGross = request.Document.PriceKind.Value == 1;
            // A change of currency or price type forces fresh prices, but only for positions that
            // have their own price type. Forced prices send no old price, price with discount or
            // list price to the calculator.
            bool forceUpdatePrices = (request.Calculation == RecalculateVariant.ChangeCurrency ||
                                      request.Calculation == RecalculateVariant.ChangeTypeAndCurrency ||
                                      request.Calculation == RecalculateVariant.ChangePriceType)
                                     && request.Position.PriceTypeId != 0;

            // Only the document's own currency and rate are passed to the calculator; a missing
            // rate counts as 1.
            var documentCurrencyRate = new CurrencyRate
            {
                Currency = request.Document.Currency.Value,
                Rate = request.Document.ExchangeRate.Value ?? 1
            };

            var exchangeRates = new List<CurrencyRate> { documentCurrencyRate };

            decimal oldPrice = forceUpdatePrices
                ? 0
                : isGross
                    ? request.Position.PriceGross
                    : request.Position.Price;

            decimal oldPriceList = forceUpdatePrices
                ? 0
                : isGross
                    ? request.Position.PriceListPriceGross
                    : request.Position.PriceListPrice;

            // The discount is capped so that quantity × list price × (1 − discount/100) stays at
            // least 0.01. For example, a quantity of 2 and a list price of 10 give a cap of 100 −
            // 1/20 = 99.95. The cap is floored to two places.
            if (!request.Document.IsCorrection.Value && request.Position.Discount != null && request.Position.Discount > 0 && request.Position.Quantity != 0 && oldPriceList != 0)
            {
                var maxDiscount = 100 - 1 / request.Position.Quantity / oldPriceList;
                maxDiscount = Math.Floor(100 * maxDiscount) / 100;

                if (request.Position.Discount >= maxDiscount)
                {
                    request.Position.Discount = maxDiscount;
                }
            }

            // In these variants no discount is sent, so the calculator determines the discount
            // itself.
            bool discountFromPriceIsCalculatedByHmf = (forceUpdatePrices && request.Calculation != RecalculateVariant.ChangePriceType) ||
                                                      request.Calculation == RecalculateVariant.CalculateAfterPriceListChange ||
                                                      request.Calculation == RecalculateVariant.CalculateAfterPriceCalculation;

            var positionParamaters = new PositionRecalculationRequest
            {
                ProductId = request.Position.ProductId,
                ContractorId = isDiscountCalculatedForContractor ? request.Document.ContractorId.Value : request.Document.ReceiverId.Value,
                Currency = request.Document.Currency.Value,
                UnitOfMeasure = request.Position.UnitOfMeasurement,
                Quantity = request.Position.Quantity,
                CurrencyRates = exchangeRates,
                Gross = isGross,
                PriceGroup = request.Position.PriceTypeId != 0 ? request.Position.PriceTypeId : request.Document.PriceTypeId.Value,
                DepartmentId = request.Document.DepartmentId.Value,
                OperationDate = (request.Document.OperationDate.Value.HasValue && request.Document.OperationDate.Value.Value != default(DateTime)) ? request.Document.OperationDate.Value.Value : DateTime.Now,
                Price = forceUpdatePrices ? default(decimal?) : request.Calculation == RecalculateVariant.ManualRecalculate ? oldPrice : oldPriceList,
                PriceWithDiscount = forceUpdatePrices ? default(decimal?) : oldPrice,
                Discount = discountFromPriceIsCalculatedByHmf ? default(decimal?) : request.Position.Discount,
                Calculation = request.Calculation,
                PositionId = request.Position.Id,
                VatRateId = request.ReloadVatRateFromProduct
                        ? default(int?)
                        : request.Position.VatRateId,
                IsReverseCharge = request.Position.OO,
                IssueDate = request.Document.IssueDate.Value,
                SaleDate = request.Document.OperationDate?.Value ?? DateTime.Now,
                PriceFromPosition = request.PriceFromPosition,
                DocumentBaseType = request.Document.GetDocumentBaseTypeEnum(),
                ZeroVatRate = request.Document.ZeroVatRate.Value,
                VatRateToComputeFromProduct = request.Document.MustPriceKindBeNet(),
                AllowNegativePriceAfterDiscount = request.Document.IsBonusCorrection.Value
            };

            // The calculator's result drives everything below: VAT rate, list prices, discounted
            // price, discount and custom-price flag.
            var result = hmfDocumentCalculator.RecalculatePosition(positionParamaters);
            var vatRateId = result.VatRateId;
            // The VAT rate chosen by the calculator replaces the position's rate, and its value is
            // used for all net/gross conversions below.
            request.Position.VatRateId = vatRateId;
            var vatRate = vatRatesRepository.GetById(vatRateId);
            double vatRateValue = (vatRate?.Value) ?? 0.0;

            // List prices are replaced only when prices are forced or the calculator returns a
            // non-zero list price. Otherwise the existing list prices stay.
            if (forceUpdatePrices || result.PriceListPrice != 0)
            {
                decimal conversionFactorUoM = quantityCalculationService.GetConversionFactorUoM(request.Position.ProductId,
                  request.Position.UnitOfMeasurement,
                  request.Position.EvidenceUnitOfMeasurement,
                  request.Position.ConversionFactorUoM);
                if (!isGross)
                {
                    // The returned list price is multiplied by the unit-of-measure conversion
                    // factor. It is stored on the side matching the price kind, and the other side
                    // is derived through the VAT rate.
                    request.Position.PriceListPrice = result.PriceListPrice * conversionFactorUoM;
                    request.Position.PriceListPriceGross = net2grossPrice(request.Position.PriceListPrice, vatRateValue);
                }
                else
                {
                    request.Position.PriceListPriceGross = result.PriceListPrice * conversionFactorUoM;
                    request.Position.PriceListPrice = gross2netPrice(request.Position.PriceListPriceGross, vatRateValue);
                }

                request.Position.PriceListPrice = priceRoundService.PriceRound(request.Position.PriceListPrice, request.Position.PriceRounding);
                request.Position.PriceListPriceGross = priceRoundService.PriceRound(request.Position.PriceListPriceGross, request.Position.PriceRounding);
                request.Position.OriginalPriceListPrice = priceRoundService.PriceRound(result.BasePrice * conversionFactorUoM, request.Position.PriceRounding);
                request.Position.OriginalPriceListPriceCurrency = result.Currency;

                // A set priced from its elements has no base price of its own, so its base-price
                // fields are cleared instead of copied from the result.
                if (request.Position.IsSet && request.Position.PriceOfSetCalculatedBasedOfElements)
                {
                    request.Position.OriginalBasePrice = 0;
                    request.Position.OriginalBasePriceCurrency = string.Empty;
                    request.Position.BasePricePLN = 0;
                }
                else
                {
                    request.Position.OriginalBasePrice = result.OriginalBasePrice;
                    request.Position.OriginalBasePriceCurrency = result.OriginalBasePriceCurrency;
                    request.Position.BasePricePLN = result.BasePricePLN;
                }
            }

            // The unrounded discounted price is on the document's price side. Passing 0 as the VAT
            // rate for that side leaves it unchanged, and only the other side is converted. For
            // example, a gross document at 0.23: 123 gives net 100 and gross 123.
            request.Position.Price = gross2netPrice(result.PriceWithDiscountWithoutRounding, isGross ? vatRateValue : 0);
            request.Position.PriceGross = net2grossPrice(result.PriceWithDiscountWithoutRounding, isGross ? 0 : vatRateValue);

            bool isPriceRoundingInPositionEnabled = parametersRepository.IsDiscountCalculatedFromPrice();
            //Jak rabat wynosi 0, to nie zaokrąglamy i Cena z rabatem jest taka sama jak Cena (pierwotna). W przeciwnym wypadku też nie zakraglamy. Chyba, że jest ta opcja parametryzowana i zwróci PriceRounding = 0
            if (result.Discount == 0)
            {
                request.Position.Price = priceRoundService.PriceRound(request.Position.Price, request.Position.PriceRounding);
                request.Position.PriceGross = priceRoundService.PriceRound(request.Position.PriceGross, request.Position.PriceRounding);
            }
            else if (result.Discount != 0 && isPriceRoundingInPositionEnabled)
            {
                request.Position.Price = priceRoundService.PriceRound(request.Position.Price, (short)PriceRounding.TwoDecimalPlaces);
                request.Position.PriceGross = priceRoundService.PriceRound(request.Position.PriceGross, (short)PriceRounding.TwoDecimalPlaces);
            }

            request.Position.Discount = result.Discount;
            // Values are quantity × price, always rounded to two places. VAT is gross minus net,
            // and each PLN figure is the document-currency figure × the document rate.
            request.Position.Value = priceRoundService.PriceRound(request.Position.Quantity * request.Position.Price, (short)PriceRounding.TwoDecimalPlaces);
            request.Position.ValueGross = priceRoundService.PriceRound(request.Position.Quantity * request.Position.PriceGross, (short)PriceRounding.TwoDecimalPlaces);
            request.Position.ValueGrossPLN = priceRoundService.PriceRound(request.Position.ValueGross * documentCurrencyRate.Rate, (short)PriceRounding.TwoDecimalPlaces);
            request.Position.ValueVat = priceRoundService.PriceRound(request.Position.ValueGross - request.Position.Value, (short)PriceRounding.TwoDecimalPlaces);
            request.Position.ValueVatPLN = priceRoundService.PriceRound(request.Position.ValueVat * documentCurrencyRate.Rate, (short)PriceRounding.TwoDecimalPlaces);
            request.Position.ValuePLN = priceRoundService.PriceRound(request.Position.Value * documentCurrencyRate.Rate, (short)PriceRounding.TwoDecimalPlaces);
            request.Position.PricePLN = priceRoundService.PriceRound(request.Position.Price * documentCurrencyRate.Rate, (short)PriceRounding.TwoDecimalPlaces);
            request.Position.PriceGrossPLN = priceRoundService.PriceRound(request.Position.PriceGross * documentCurrencyRate.Rate, (short)PriceRounding.TwoDecimalPlaces);

            // A price the calculator reports as custom switches the position to the constant
            // custom selling price type.
            if (result.IsCustomPrice)
            {
                request.Position.PriceTypeId = Handel.Interfaces.Consts.Documents.CustomSellingPriceTypeId;
            }

            // The service-expense service may fill an empty base price, and it updates the service
            // expense only when it says the expense applies.
            serviceExpenseService.UpdateBasePriceIfEmpty(request.Document, request.Position);
            if (serviceExpenseService.ShouldApplyExpense(request.Position))
            {
                serviceExpenseService.UpdateServiceExpense(request.Position, request.Document);
            }

            request.Position._Modified = true;
            request.Document.DocumentPositions.SetItem(request.Position, SaleBasePositionLightPropertyHelper.GetPricesProperties);
        }

        #endregion

        #region konwersji cen na netto vs brutto

        /// <summary>
        /// The VAT rate is a fraction, so gross = net × (1 + rate); for example, 100 at 0.23 gives
        /// 123. The double arithmetic is converted back to decimal.
        /// </summary>
        private decimal net2grossBody(decimal net, double vatRateValue)
        {
            return net * (decimal)((double)1 + vatRateValue);
        }

        private decimal net2grossPrice(decimal net, double vatRateValue)
        {
            return net2grossBody(net, vatRateValue);
        }

        private decimal gross2netBody(decimal gross, double vatRateValue)
        {
            // A rate of −1 would make the divisor zero, so in that case the gross amount is
            // returned unchanged.
            return gross / (decimal)(vatRateValue != -1 ?
                (double)1 + vatRateValue :
                (double)1);
        }
        private decimal gross2netPrice(decimal gross, double vatRateValue)
        {
            return gross2netBody(gross, vatRateValue);
        }
        #endregion
        public void UpdateFooterValues(SaleBaseDocument doc)
        {
            vatCalculationService.UpdateFooterValues(doc);
        }

        ///<inheritdoc/>
        public decimal GetContractorDiscount(int? contractorId)
        {
            decimal discount;
            // The database context is created only for this query and disposed when it ends. The
            // first discount row for the contractor wins, and no row gives a discount of zero.
            using (ITradeDbContext dbContext = tradeDbContextFactory.Create())
            {
                Handel.Dal.Entities.ContractorDiscount contDiscount = dbContext.ContractorDiscounts.FirstOrDefault(x => x.ContractorId == contractorId);
                discount = contDiscount != null ? (decimal)contDiscount.Discount : decimal.Zero;
            }
            return discount;
        }

        /// <summary>
        /// Przeliczanie zestawów zaznaczonych w dokumencie
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="selectedProductSetIds"></param>
        public void RecalculateSelectedProductSetPositionBasedOfElements(SaleBaseDocument doc, List<int> selectedProductSetIds)
        {
            // Only set positions whose Id is in the selection are processed. Element-driven sets
            // also get their price-list prices rebuilt; set-driven sets do not.
            foreach (var pos in doc.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLightPropertyHelper.GetPricesProperties)
                                                     .Where(pos => pos.IsSet && selectedProductSetIds.Contains(pos.Id)))
            {
                var setElements = productSetHelperService.GetElementsOfSetLight(doc, pos.NodeId);
                if (pos.PriceOfSetCalculatedBasedOfElements)
                {
                    CalculateProductSetPositionBasedOfElements(doc, pos, setElements);
                }
                else
                {
                    CalculateProductSetPositionBasedOfElements(doc, pos, setElements, false);
                }
            }
        }

        /// <inheritdoc />
        public SaleBaseDocument EfficientCalculation(
            SaleBaseDocument doc,
            SaleBasePosition position,
            RecalculateVariant calculation,
            string fieldPath,
            bool prices,
            bool discount,
            decimal? newDiscount = default,
            bool multilink = false,
            int nodeId = 0,
            SaleBasePositionLight positionLight = null)
        {
            // Wraps the arguments in a request; every other request property keeps its default,
            // including GroupOperation, so VAT and settlement are recalculated at the end.
            var request = new EfficientCalculationRequest()
            {
                Document = doc,
                Position = position,
                Calculation = calculation,
                FieldPath = fieldPath,
                Prices = prices,
                Discount = discount,
                NewDiscount = newDiscount,
                Multilink = multilink,
                NodeId = nodeId,
                PositionLight = positionLight
            };

            return EfficientCalculation(request);
        }

        /// <inheritdoc />
        public SaleBaseDocument EfficientCalculation(EfficientCalculationRequest request)
        {
            // The lightweight position must be resolved first, because every branch below works on
            // it.
            EnsurePositionLight(request);
            if (request.Document.IsBonusCorrection.Value)
            {
                // For a bonus correction with no explicit discount, the discount is derived from
                // the current value and list price. Prices are then forced so the position is
                // repriced with that discount.
                if (!request.NewDiscount.HasValue)
                {
                    CalculateBonusCorrectionDiscount(request);
                    request.Prices = true;
                }
            }

            if (request.NewDiscount.HasValue)
            {
                // Any explicit or derived discount is written onto the position before the
                // dispatch below uses it.
                request.PositionLight.Discount = request.NewDiscount;
            }

            if (request.PositionLight.IsSet)
            {
                // Sets and set elements have their own paths. Both accept a null Position and look
                // it up from the light position.
                CalculateProductSet(
                    request.Document,
                    request.Position,
                    request.PositionLight,
                    request.Calculation,
                    request.FieldPath,
                    request.Prices);
            }
            else if (request.PositionLight.IsElementOfSet)
            {
                CalculateProductElementOfSet(
                    request.Document,
                    request.Position,
                    request.PositionLight,
                    request.Calculation,
                    request.FieldPath,
                    request.Prices,
                    request.Discount);
            }
            else if (request.Prices)
            {
                var recalculatePricesSalePositionRequest = new RecalculatePricesSalePositionRequest
                {
                    Document = request.Document,
                    Position = request.PositionLight,
                    Calculation = request.Calculation,
                    PriceFromPosition = request.PriceFromPosition,
                    ReloadVatRateFromProduct = request.ReloadVatRateFromProduct
                };

                RecalculatePricesSalePosition(recalculatePricesSalePositionRequest);

                // The currency-rate adjustment runs only for positions without their own price
                // type, after the calculator pass.
                if (request.RecalculatePriceAfterExchangeRateChanged && request.PositionLight.PriceTypeId == 0)
                {
                    RecalculatePricesAfterCurrencyRateChanged(
                        request.Document,
                        request.PositionLight,
                        request.OldExchangeRate);
                }
            }
            else
            {
                // Without price recalculation, only the values are recalculated. The three flags
                // say whether the edited field was value, gross value or VAT rate, so the service
                // knows what to keep and what to derive.
                tradeBasePositionCalculationService.CalculatePositionValue(
                    request.PositionLight,
                    request.Document,
                    request.Position.Value.IsField(request.FieldPath),
                    request.Position.ValueGross.IsField(request.FieldPath),
                    request.Position.VatRateId.IsField(request.FieldPath));
            }

            // Group operations skip the per-position VAT totals and the advance-invoice
            // settlement, so the caller can do them once for the whole batch.
            if (!request.GroupOperation)
            {
                vatCalculationService.CalculateNetVatGrossValues(
                    request.Document,
                    request.PositionLight.NodeId,
                    request.PositionLight.VatRateId,
                    false);

                if (request.Document.ShouldReCalculateSettlementOfAdvanceInvoices())
                {
                    ReCalculateSettlementOfAdvanceInvoices((SaleDocument)request.Document);
                }
            }

            return request.Document;
        }

        /// <inheritdoc />
        public SaleBaseDocument EfficientAdvanceInvoiceCalculation(EfficientCalculationRequest request)
        {
            // Only quantity changes and manual recalculation are handled. Every other variant
            // returns the document unchanged.
            switch (request.Calculation)
            {
                case RecalculateVariant.ChangeQuantity:
                case RecalculateVariant.ManualRecalculate:
                    {
                        EnsurePositionLight(request);
                        var positionLight = request.PositionLight;
                        // Set elements are left as they are; only non-element positions are
                        // reshaped into a single-unit advance line.
                        if (!positionLight.IsElementOfSet)
                        {
                            request.Prices = false;
                            var vatRate = vatRatesRepository.GetById(positionLight.VatRateId);

                            // An advance-invoice line always has quantity 1, so its price and
                            // value are equal.
                            positionLight.Quantity = positionLight.EvidenceQuantity = 1;

                            // For the two base types tested here, a position with Compensation 1
                            // keeps its amounts. Any other position has its net price and value
                            // derived from the gross value through its VAT rate.
                            if (!(request.Document.BaseType.Value == 158 || request.Document.BaseType.Value == 160 ? positionLight.Compensation == 1 : false))
                            {
                                positionLight.PriceGross = positionLight.ValueGross;
                                positionLight.PriceGrossPLN = positionLight.ValueGrossPLN;
                                positionLight.ValueGross = positionLight.PriceGross;
                                positionLight.ValueGrossPLN = positionLight.PriceGrossPLN;

                                positionLight.Price = priceRoundService.PriceRound(gross2netPrice(positionLight.PriceGross, vatRate?.Value ?? 0), positionLight.PriceRounding);
                                positionLight.PricePLN = priceRoundService.PriceRound(gross2netPrice(positionLight.PriceGrossPLN, vatRate?.Value ?? 0), positionLight.PriceRounding);
                                positionLight.Value = priceRoundService.PriceRound(positionLight.Quantity * positionLight.Price, (short)PriceRounding.TwoDecimalPlaces);
                                positionLight.ValuePLN = priceRoundService.PriceRound(positionLight.Quantity * positionLight.PricePLN, (short)PriceRounding.TwoDecimalPlaces);
                                // VAT values are taken as plain gross minus net, without further
                                // rounding.
                                positionLight.ValueVat = positionLight.ValueGross - positionLight.Value;
                                positionLight.ValueVatPLN = positionLight.ValueGrossPLN - positionLight.ValuePLN;
                            }

                            positionLight._Modified = true;
                            // Only the fields in AdvanceInvoiceProperties are passed to SetItem,
                            // not the full price property list.
                            request.Document.DocumentPositions.SetItem(positionLight, AdvanceInvoiceProperties);

                            if (!request.GroupOperation)
                            {
                                vatCalculationService.CalculateNetVatGrossValues(
                                    request.Document,
                                    request.PositionLight.NodeId,
                                    request.PositionLight.VatRateId,
                                    false);
                            }
                        }

                        return request.Document;
                    }
                default:
                    return request.Document;
            }
        }

        /// <summary>
        /// Names of the quantity, price and value fields that the advance-invoice calculation
        /// writes back to a position.
        /// </summary>
        private static readonly string[] AdvanceInvoiceProperties = new string[] {
                nameof(SaleBasePositionLight.Quantity),
                nameof(SaleBasePositionLight.Price),
                nameof(SaleBasePositionLight.PricePLN),
                nameof(SaleBasePositionLight.PriceGross),
                nameof(SaleBasePositionLight.PriceGrossPLN),
                nameof(SaleBasePositionLight.Value),
                nameof(SaleBasePositionLight.ValuePLN),
                nameof(SaleBasePositionLight.ValueVat),
                nameof(SaleBasePositionLight.ValueVatPLN),
                nameof(SaleBasePositionLight.ValueGross),
                nameof(SaleBasePositionLight.ValueGrossPLN)
        };

        private void EnsurePositionLight(EfficientCalculationRequest request)
        {
            if (request.PositionLight == null)
            {
                // A non-zero NodeId finds the position by node, and First throws if none matches.
                // Otherwise the full position's Position number minus 1 is used as the index.
                if (request.NodeId != 0)
                {
                    request.PositionLight = request.Document.DocumentPositions
                        .GetItems<SaleBasePositionLight>(SaleBasePositionLightPropertyHelper.GetPricesProperties)
                        .First(r => r.NodeId == request.NodeId);
                }
                else
                {
                    request.PositionLight = request.Document.DocumentPositions
                        .GetItem<SaleBasePositionLight>(request.Position.Position.Value - 1, SaleBasePositionLightPropertyHelper.GetPricesProperties);
                }
            }
        }

        /// <summary>
        /// Dyskont jest równy tak naprawdę marży, dlatego do wyliczenia stosowany jest wzór dla wyliczenia marży
        /// </summary>
        private void CalculateBonusCorrectionDiscount(EfficientCalculationRequest request)
        {
            bool isGross = request.Document.PriceKind.Value == 1;
            decimal priceList = isGross ? request.PositionLight.PriceListPriceGross : request.PositionLight.PriceListPrice;
            decimal value = isGross ? request.PositionLight.ValueGross : request.PositionLight.Value;
            // The discount is 100 × (1 − value ÷ list price). For example, a list price of 50 with
            // a value of 40 gives 20. A zero list price gives 0.
            request.PositionLight.Discount = priceList != 0 ? 100 * (1 - value / priceList) : 0;
            request.PositionLight.Discount = priceRoundService.RoundPrice(request.PositionLight.Discount.Value);
            // Storing the result as NewDiscount makes EfficientCalculation apply it like an
            // explicitly given discount.
            request.NewDiscount = request.PositionLight.Discount;
        }

        ///<inheritdoc/>
        public void ReCalculateSettlementOfAdvanceInvoices(SaleDocument doc)
        {
            // usunięcie rozliczenia
            for (int i = doc.VatRates.Count - 1; i >= 0; i--)
            {
                // Settlement rows carry negative Ids, so all of them are removed before they are
                // rebuilt. The loop runs backwards so each deletion does not shift rows not yet
                // visited.
                var vatRate = doc.VatRates.Get<Handel.Interfaces.Metadata.DTO.VatRate>(i);
                if (vatRate.Id.Value < 0)
                {
                    doc.VatRates.Delete(i);
                }
            }

            // Rows are rebuilt before the footer is updated, so the footer reflects the new
            // settlement.
            CalculateSettlementOfAdvanceInvoices(doc);

            //Przeliczenie wartów w stopce
            UpdateFooterValues(doc);
        }

        private void CalculateSettlementOfAdvanceInvoices(SaleDocument doc)
        {
            if (doc == null)
            {
                return;
            }

            // Settlement is calculated only when the flag for an order with advance invoices is
            // set. Otherwise existing totals and rows are left as they are.
            if (!doc.ForeignOrderWithAdvanceInvoiceExists.Value)
            {
                return;
            }

            // stawki
            var vatRates = new List<(int vatRateId, decimal vatFactor, string code)>();

            var vatRatePositions = new List<(int vatRateId, decimal valueGross)>();

            for (int i = 0; i < doc.DocumentPositions.Count; i++)
            {
                var docPosition = doc.DocumentPositions.Get<SalePosition>(i);

                // On correction documents, positions whose IsDocumentPosition is false are not
                // counted.
                if (doc.IsCorrection.Value && !docPosition.IsDocumentPosition.Value) continue;

                var settlements = docPosition.AdvanceInvoiceSettlementPositions.GetItems<AdvanceInvoiceSettlementPositionLight>(AdvanceInvoiceSettlementPositionLight.Props);

                decimal totalValue = 0;

                foreach (var settlementPos in settlements)
                {
                    // Only unsettled, non-zero settlements register a VAT rate. Amounts from set
                    // elements register the rate but are not added, so a set is counted through
                    // its own position only.
                    if (settlementPos.IsSettled == false && settlementPos.SettlementAmount != 0)
                    {
                        // wyznaczenie stawek vat, potrzebnych do wyliczenia korekty
                        if (!vatRates.Any(a => a.vatRateId == docPosition.VatRateId.Value))
                        {
                            var vatRateRec = vatRatesRepository.GetById(docPosition.VatRateId.Value);
                            vatRates.Add((docPosition.VatRateId.Value, Convert.ToDecimal(vatRateRec.Value), vatRateRec.Name));
                        }

                        if (!settlementPos.IsElementOfSet)
                        {
                            vatRatePositions.Add((docPosition.VatRateId.Value, settlementPos.SettlementAmount));
                        }
                    }

                    // Settled and unsettled amounts alike go into the position's advance-invoice
                    // gross value.
                    totalValue += settlementPos.SettlementAmount;
                }

                // A total that is zero or negative clears the position's advance-invoice gross
                // value instead of storing it.
                if (0 < totalValue)
                {
                    docPosition.AdvanceInvoiceValueGross.Value = totalValue;
                }
                else
                {
                    docPosition.AdvanceInvoiceValueGross.Value = null;
                }
            }
            //Jeśli wykryto rozliczenia zaliczek na dokumentach wystawionych na podstawie ZK
            if (vatRates.Any())
            {
                var advanceInvoices = new List<VatRateLight>();

                decimal exchangeRate = doc.ExchangeRate.Value ?? 1M;
                // The extracted VAT is rounded to 8 places when CalculateVatMethod is 0 and to 2
                // places otherwise, before the final rounding to two places.
                int roundingDigits = doc.CalculateVatMethod.Value == 0 ? 8 : 2;

                foreach (var (vatRateId, vatFactor, code) in vatRates)
                {
                    // należności
                    // Wartość rozliczenia w walucie obcej na dokumencie nie zmienia się po zmianie waluty.
                    decimal valueGross = vatRatePositions.Where(a => a.vatRateId == vatRateId).Sum(a => a.valueGross);
                    // VAT is extracted from gross as gross × f ÷ (1 + f) for each position, then
                    // summed and rounded. For example, 123 at f = 0.23 gives VAT 23 and net 100.
                    decimal valueVat = vatRatePositions.Where(a => a.vatRateId == vatRateId).Sum(a => Math.Round(a.valueGross * vatFactor / (1 + vatFactor), roundingDigits));
                    valueVat = priceRoundService.RoundPrice(valueVat, PriceRounding.TwoDecimalPlaces);
                    decimal value = valueGross - valueVat;

                    // wyliczenie PLN
                    decimal valueGrossPLN = priceRoundService.RoundPrice(valueGross * exchangeRate, PriceRounding.TwoDecimalPlaces);
                    decimal valueVatPLN = Math.Round(valueGrossPLN * vatFactor / (1 + vatFactor), roundingDigits);
                    valueVatPLN = priceRoundService.RoundPrice(valueVatPLN, PriceRounding.TwoDecimalPlaces);
                    decimal valuePLN = valueGrossPLN - valueVatPLN;

                    // Each rate becomes a row with Id = −VAT rate id and negated amounts, so it
                    // reduces the VAT table, and the negative Id marks it for removal on the next
                    // recalculation.
                    var advanceInvoice = new VatRateLight()
                    {
                        Id = -vatRateId,
                        Code = code,
                        Value = -value,
                        ValueGross = -valueGross,
                        ValueVat = -valueVat,
                        ValuePLN = -valuePLN,
                        ValueGrossPLN = -valueGrossPLN,
                        ValueVatPLN = -valueVatPLN
                    };

                    doc.VatRates.AddItem(advanceInvoice, VatRateLight.Props);

                    advanceInvoices.Add(advanceInvoice);
                }

                doc.IsSettlementAdvances.Value = true;
                // The document totals are the negated sums of the rows, so they are positive
                // amounts.
                doc.SettlementAdvancesGross.Value = -advanceInvoices.Sum(a => a.ValueGross);
                doc.SettlementAdvancesNet.Value = -advanceInvoices.Sum(a => a.Value);
                doc.SettlementAdvancesVat.Value = -advanceInvoices.Sum(a => a.ValueVat);

                SortVatRates(doc);
            }
            else
            {
                doc.IsSettlementAdvances.Value = false;
                doc.SettlementAdvancesGross.Value = 0;
                doc.SettlementAdvancesNet.Value = 0;
                doc.SettlementAdvancesVat.Value = 0;
            }
        }

        private void SortVatRates(SaleDocument doc)
        {
            // Rows are ordered by Code descending, then Id. The collection is cleared and refilled
            // in that order, with each row's _Index set to −1 before it is added.
            var vatRates = doc.VatRates.GetItems<VatRateLight>(VatRateLight.Props).OrderByDescending(x => x.Code).ThenBy(x => x.Id).ToList();
            doc.VatRates.DeleteAll();
            vatRates.ForEach(x =>
            {
                x._Index = -1;
                doc.VatRates.AddItem(x, VatRateLight.Props);
            });
        }

        /// <inheritdoc />
        public void SetSelectedPositionsDiscount(SetDiscountRequest request)
        {
            // W celu zaokrąglenia...
            request.DiscountValue = priceRoundService.PriceRound(request.DiscountValue);

            // The discount is rounded first, because every later figure is derived from it.
            var selectedPositions = request.SelectedPositions.OrderBy(x => x).ToArray();
            var positions = request.Document.DocumentPositions
                .GetItems<SaleBasePositionLight>(SaleBasePositionLightPropertyHelper.CalculationProperties)
                .OrderBy(x => x.NodeId)
                .ToArray();

            // Selections and positions are walked together, both in ascending order. A selected
            // index plus 1 is matched against NodeId. The position index always advances, and the
            // selection index advances only on a match.
            int index = 0, posIndex = 0, selSize = selectedPositions.Count(), posSize = positions.Count(),
                currentNodeId = 0;

            SaleBasePositionLight position = null;

            //Inicjalizacja wartością procentową, na wypadek gdyby została użyta wartość kwotowa.
            decimal percentileDiscountValue = request.DiscountKind == DiscountKind.Percentile
                ? request.DiscountValue
                : request.SelectedPositionsValueSum != 0
                    ? 100 * request.DiscountValue / request.SelectedPositionsValueSum
                    : 0;

            bool gross = request.Document.PriceKind.Value == 1;

            bool priceFromValue = request.DiscountKind == DiscountKind.Value;

            decimal totalBonusCorrectionNetValue = 0.0M;
            decimal maxPositionValue = 0.0M;
            SaleBasePositionLight positionWithMaxValue = null;
            while (index < selSize && posIndex < posSize)
            {
                currentNodeId = selectedPositions.ElementAt(index) + 1;
                position = positions.ElementAt(posIndex);

                if (currentNodeId == position.NodeId)
                {
                    // Jeżeli pozycja (index) z selectedPositions jest zaznaczona w dokumencie to wykonaj...
                    decimal actualValue = GetDiscountValueForPosition(request, position, percentileDiscountValue);

                    // Each selected position is recalculated through EfficientCalculation by node,
                    // with prices forced and the computed discount as NewDiscount. Correction
                    // positions use the correction variant.
                    var efficientCalculationRequest = new EfficientCalculationRequest
                    {
                        Document = request.Document,
                        Position = null,
                        Calculation = position.IsCorrectionPosition ? RecalculateVariant.ChangeFromCorrectionPosition : RecalculateVariant.ChangeQuantity,
                        FieldPath = request.FieldPath,
                        Prices = true,
                        Discount = true,
                        NewDiscount = actualValue,
                        Multilink = false,
                        NodeId = currentNodeId,
                        GroupCorrection = request.IsGroupCorrection
                    };

                    EfficientCalculation(efficientCalculationRequest);

                    // For amount discounts, the updated position is read back to add up the
                    // resulting values. The position with the largest non-zero value is tracked;
                    // on a tie, the later one wins.
                    if (priceFromValue)
                    {
                        position = request.Document.DocumentPositions
                            .GetItems<SaleBasePositionLight>(SaleBasePositionLightPropertyHelper.CalculationProperties)
                            .First(x => x.NodeId == currentNodeId);
                        decimal valueCorrection = gross ? position.ValueGross : position.Value;
                        totalBonusCorrectionNetValue += valueCorrection;

                        if (valueCorrection != 0 && valueCorrection >= maxPositionValue)
                        {
                            maxPositionValue = valueCorrection;
                            positionWithMaxValue = position;
                        }
                    }

                    index++;
                }

                posIndex++;
            }

            position = positionWithMaxValue;

            if (priceFromValue && position != null)
            {
                // The target total is the selected total minus the discount. Any rounding gap goes
                // onto the largest position. For example, a total of 100 with 10 off targets 90;
                // if the positions sum to 89.99, 0.01 is added.
                var valueCorrectionDifference = request.SelectedPositionsValueSum - request.DiscountValue - totalBonusCorrectionNetValue;
                if (valueCorrectionDifference != 0)
                {
                    // If the adjustment would leave the position below 0.01, nothing is changed.
                    if ((gross ? position.ValueGross : position.Value) + valueCorrectionDifference < 0.01M)
                    {
                        return;
                    }
                    var vatRateDifference = vatRatesRepository.GetById(position.VatRateId);

                    // The side given by the price kind absorbs the difference. The other side is
                    // derived through the VAT rate and rounded, and VAT is their difference.
                    if (gross)
                    {
                        position.ValueGross += valueCorrectionDifference;
                        position.Value = gross2netValue(position.ValueGross, vatRateDifference.Value);
                    }
                    else
                    {
                        position.Value += valueCorrectionDifference;
                        position.ValueGross = net2grossValue(position.Value, vatRateDifference.Value);
                    }

                    position.ValueVat = position.ValueGross - position.Value;
                    position._Modified = true;
                    request.Document.DocumentPositions.SetItem(position, SaleBasePositionLightPropertyHelper.CalculationProperties);
                    // VAT totals are recalculated for this position's rate, then the document's
                    // rate sums.
                    vatCalculationService.CalculateNetVatGrossValues(
                        request.Document,
                        position.NodeId,
                        position.VatRateId,
                        false);
                    vatCalculationService.RecalculateVatRatesSum(request.Document);
                }
            }
        }

        ///<summary>
        /// Sprawdza czy wartość pozycji nie będzie negatywna po wyliczeniu marży ze wzoru.
        ///</summary>
        ///<returns>Wyliczona nowa wartość marży pozycji jeżeli nie było by wartości negatywnej, w przeciwnym przypadku zwraca wartość marży pozycji bez zmian.</returns>
        private decimal GetDiscountValueForPosition(SetDiscountRequest request, SaleBasePositionLight position, decimal oldDiscount)
        {
            // On group or bonus corrections, a position with no discount gets the requested
            // percentage unchanged.
            if ((request.Document.IsGroupCorrection.Value ||
                 request.Document.IsBonusCorrection.Value) &&
                position.Discount == 0)
            {
                return oldDiscount;
            }

            bool gross = request.Document.PriceKind.Value == 1;

            decimal valueWithDiscount = GetCurrentPositionValueWithDiscount(position, gross);
            decimal valueWithoutDiscount = GetCurrentPositionValueWithoutDiscount(position, gross);
            // The new discount is applied on top of the current discounted value and expressed
            // against the undiscounted value. For example, an undiscounted value of 100, a current
            // value of 90 and 5% requested give 0.95 × 90 = 85.5, which is 14.5%.
            decimal valueToDiscountWithOldDiscount = (1 - oldDiscount * 0.01M) * valueWithDiscount;

            if (valueWithoutDiscount == 0) //walidacja dzielenia przez 0. Ale raczej średnio prawdopodobne, żeby wyszło 0 z wyliczenia dla danej pozycji (podczas wyliczania korygujacego/zwrotnego)
            {
                return oldDiscount;
            }

            return ((valueWithoutDiscount - valueToDiscountWithOldDiscount) * 100 / valueWithoutDiscount);
        }

        /// <inheritdoc />
        public decimal GetSelectedPositionsValueSumFromPriceList(List<int> selectedPositions, SaleBaseDocument document)
        {
            decimal selectedPositionsValueSum = 0;
            bool gross = document.PriceKind.Value == 1;

            var selectedPositionsSorted = selectedPositions.OrderBy(x => x).ToArray();
            var positionsSorted = document.DocumentPositions
                .GetItems<SaleBasePositionLight>(SaleBasePositionLightPropertyHelper.GetSumProperties)
                .OrderBy(x => x.OrdinalNumber)
                .ToArray();

            // This is the same matching walk as in SetSelectedPositionsDiscount, except that
            // positions are matched by OrdinalNumber instead of NodeId. It sums list price ×
            // quantity for each match.
            int position = 0, index = 0, size = selectedPositionsSorted.Count(), sizePos = positionsSorted.Count();
            while (position < size && index < sizePos)
            {
                var pos = positionsSorted.ElementAt(index);
                int selectedPos = selectedPositionsSorted.ElementAt(position) + 1;
                if (selectedPos == pos.OrdinalNumber)
                {
                    // Jeżeli pozycja z selectedPositions jest zaznaczona w dokumencie to wykonaj...
                    selectedPositionsValueSum += GetCurrentPositionValueWithoutDiscount(pos, gross);
                    position++;
                }

                index++;
            }

            return selectedPositionsValueSum;
        }

        /// <inheritdoc />
        public decimal GetSelectedPositionsValueSumFromValue(List<int> selectedPositions, SaleBaseDocument document)
        {
            decimal selectedPositionsValueSum = 0;
            bool gross = document.PriceKind.Value == 1;

            var selectedPositionsSorted = selectedPositions.OrderBy(x => x).ToArray();
            var positionsSorted = document.DocumentPositions
                .GetItems<SaleBasePositionLight>(SaleBasePositionLightPropertyHelper.GetSumProperties)
                .OrderBy(x => x.NodeId)
                .ToArray();

            // This walk matches by NodeId and sums each matched position's current value after
            // discount, rounded.
            int position = 0, index = 0, size = selectedPositionsSorted.Count(), sizePos = positionsSorted.Count();
            while (position < size && index < sizePos)
            {
                var pos = positionsSorted.ElementAt(index);
                if (selectedPositionsSorted.ElementAt(position) + 1 == pos.NodeId)
                {
                    // Jeżeli pozycja z selectedPositions jest zaznaczona w dokumencie to wykonaj...
                    selectedPositionsValueSum += GetCurrentPositionValueWithDiscount(pos, gross);
                    position++;
                }

                index++;
            }

            return selectedPositionsValueSum;
        }

        private decimal GetCurrentPositionValueWithDiscount(SaleBasePositionLight position, bool isGross)
        {
            return priceRoundService.PriceRound(isGross ? position.ValueGross : position.Value);
        }

        private decimal GetCurrentPositionValueWithoutDiscount(SaleBasePositionLight position, bool isGross)
        {
            // The undiscounted value is list price × quantity on the document's price side,
            // rounded by the price-round service.
            return priceRoundService.PriceRound((isGross ? position.PriceListPriceGross : position.PriceListPrice) * position.Quantity);
        }
        /// <summary>
        /// These four members delegate straight to the VAT calculation service.
        /// </summary>
        public bool UpdateVatRegister(TradeBasePosition pos, TradeBaseDocument doc) => vatCalculationService.UpdateVatRegister(pos, doc);

        public bool UpdateVatRegister(TradeBasePositionLight pos, TradeBaseDocument doc) => vatCalculationService.UpdateVatRegister(pos, doc);

        public TradeBaseDocument CalculateNetVatGrossValues(TradeBaseDocument doc, int nodeId = 0, int positionVatRateId = 0) => vatCalculationService.CalculateNetVatGrossValues(doc, nodeId, positionVatRateId);

        public TradeBaseDocument CalculateNetVatGrossValuesAllPositions(TradeBaseDocument doc) => vatCalculationService.CalculateNetVatGrossValuesAllPositions(doc);

        /// <summary>
        /// The position's VAT register is updated first. For a set, each element then copies the
        /// set's register, but only when the document is subject to VAT.
        /// </summary>
        public void UpdateVatRegisterIncludingSets(SalePosition pos, SaleDocument doc)
        {
            vatCalculationService.UpdateVatRegister(pos, doc);

            if (pos.IsSet.Value)
            {
                var setElements = productSetHelperService.GetElementsOfSet<SalePosition>(doc, pos.NodeId.Value);

                foreach (var element in setElements)
                {
                    if (doc.ShouldVatBeSubjected())
                    {
                        element.VatRegister.Value = pos.VatRegister.Value;
                    }
                }
            }
        }

        /// <inheritdoc />
        public void ExecutePositionsRecalculate(
            string fieldPath,
            SaleBaseDocument doc,
            RecalculateVariant calculation,
            decimal? newDiscount = null,
            int? documentPriceTypeIdOld = null
            )
        {
            // Wraps the arguments in a request; other request options, such as PriceFromPosition
            // and exchange-rate handling, keep their defaults.
            var positionsRecalculateRequest = new PositionsRecalculateRequest()
            {
                FieldPath = fieldPath,
                Document = doc,
                Calculation = calculation,
                NewDiscount = newDiscount,
                DocumentPriceTypeIdOld = documentPriceTypeIdOld
            };
            ExecutePositionsRecalculate(positionsRecalculateRequest);
        }

        /// <inheritdoc />
        public void ExecutePositionsRecalculate(PositionsRecalculateRequest request)
        {
            // The whole pass is timed under a performance-meter scope named after the method.
            using (new PerformanceMeterScope(string.Format("ExecutePositionsRecalculate")))
            {
                bool advanced = request.Document.IsAdvanceInvoice();
                string currency = request.Document.Currency.Value;

                foreach (var position in request.Document.DocumentPositions.GetItems<SaleBasePosition>())
                {
                    // Compensation positions on advance invoices, positions whose original
                    // list-price currency already matches the document's currency when prices come
                    // from the position, and order positions already used in an advance invoice
                    // are skipped.
                    if (advanced && position.Compensation.Value == 1)
                        continue;

                    if (request.PriceFromPosition == true && position.OriginalPriceListPriceCurrency.Value == currency)
                        continue;

                    if (position is ForeignOrderPosition p && p.UsedInAdvanceInvoice.Value == true)
                        continue;

                    // A change of price type and currency moves every position to the document's
                    // price type. A plain price-type change moves only positions still on the old
                    // document price type.
                    if (request.Calculation == RecalculateVariant.ChangeTypeAndCurrency ||
                        (request.Calculation == RecalculateVariant.ChangePriceType && request.DocumentPriceTypeIdOld.HasValue && position.PriceTypeId.Value == request.DocumentPriceTypeIdOld))
                    {
                        position.PriceTypeId.Value = request.Document.PriceTypeId.Value;
                    }

                    // Prices are reloaded unless PriceFromPosition is true. Each position is
                    // recalculated independently through EfficientCalculation.
                    var newEfficientCalculationRequest = new EfficientCalculationRequest
                    {
                        Document = request.Document,
                        Position = position,
                        Calculation = request.Calculation,
                        FieldPath = request.FieldPath,
                        Prices = request.PriceFromPosition != true,
                        NewDiscount = request.NewDiscount,
                        ReloadVatRateFromProduct = request.ReloadVatRateFromProduct,
                        RecalculatePriceAfterExchangeRateChanged = request.RecalculatePriceAfterExchangeRateChanged,
                        PriceFromPosition = request.PriceFromPosition,
                        OldExchangeRate = request.OldExchangeRate,
                        DoNotRecalculateVat = request.RecalculateOnceVatAfterExchangeRateChanged
                    };

                    EfficientCalculation(newEfficientCalculationRequest);

                }

                // When requested, the VAT values of all positions are recalculated once after the
                // loop.
                if (request.RecalculateOnceVatAfterExchangeRateChanged)
                {
                    vatCalculationService.CalculateNetVatGrossValuesAllPositions(request.Document);
                }
            }
        }

        /// <summary>
        /// These wrap the net/gross conversions with a final rounding by the price-round service.
        /// They are used for values, not unit prices.
        /// </summary>
        private decimal gross2netValue(decimal gross, double vatRateValue)
        {
            return priceRoundService.PriceRound(gross2netBody(gross, vatRateValue));
        }

        private decimal net2grossValue(decimal net, double vatRateValue)
        {
            return priceRoundService.PriceRound(net2grossBody(net, vatRateValue));
        }
    }
}
