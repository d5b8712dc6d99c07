/*
 * Works out position quantities from value and unit price, and converts quantities between the
 * sales unit and the evidence unit. Quantity is value divided by price, taken net or gross by the
 * document's price kind and rounded to four places. Callers then either store it with
 * RecalculateQuantity or use it to re-round values with AdjustValueByQuantity. Every conversion
 * goes through GetConversionFactorUoM, which prefers equal units (factor 1), then an explicit
 * factor on the position, then the product's first or second unit factor, and never returns zero.
 */
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using System;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class QuantityCalculationService : IQuantityCalculationService
    {
        private readonly IProductRepository _productRepository;
        private readonly IWorkParametersRepository parametersRepository;
        private readonly IPriceRoundService priceRoundService;

        public QuantityCalculationService(IProductRepository productRepository, IWorkParametersRepository parametersRepository, IPriceRoundService priceRoundService)
        {
            _productRepository = productRepository;
            this.parametersRepository = parametersRepository;
            this.priceRoundService = priceRoundService;
        }

        /// <summary>
        /// Counterpart of ShouldCalculatePrice: it applies the same field test, but requires the
        /// QuantityAfterValueChange setting and excludes advance invoices, which that method
        /// accepts.
        /// </summary>
        public bool ShouldCalculateQuantity(SaleBaseDocument doc, SaleBasePosition position, string changedFieldPath)
        {
            bool isAdvanceInvoice = doc.IsAdvanceInvoice();

            PositionCalculation calculationAfterProductValueChanged = parametersRepository.CalculationAfterProductValueChanged();
            return (((int)doc.PriceKind.Value == (int)PriceKind.Net && position.Value.IsField(changedFieldPath, true)) || ((int)doc.PriceKind.Value == (int)PriceKind.Gross && position.ValueGross.IsField(changedFieldPath, true)))
                    && calculationAfterProductValueChanged == PositionCalculation.QuantityAfterValueChange && !isAdvanceInvoice;
        }

        /// <summary>
        /// The derived quantity is not stored; it is used only to rebuild both values. Price 2.50
        /// and value 10 give quantity 4, so Value becomes 4 × 2.50 = 10.00 and ValueGross becomes 4
        /// × PriceGross. A zero quantity leaves both values as they were.
        /// </summary>
        public void AdjustValueByQuantity(SaleBaseDocument doc, SaleBasePosition position)
        {
            var qtty = Calculate(doc, position);
            qtty = priceRoundService.PriceRound(qtty, (short)PriceRounding.FourDecimalPlaces);
            if (qtty != decimal.Zero)
            {
                position.Value.Value = priceRoundService.PriceRound(qtty * position.Price.Value, (short)PriceRounding.TwoDecimalPlaces);
                position.ValueGross.Value = priceRoundService.PriceRound(qtty * position.PriceGross.Value, (short)PriceRounding.TwoDecimalPlaces);
            }
        }

        public void RecalculateQuantity(SaleBaseDocument doc, SaleBasePosition position)
        {
            var qtty = Calculate(doc, position);
            qtty = priceRoundService.PriceRound(qtty, (short)PriceRounding.FourDecimalPlaces);
            // Quantity must be stored before the evidence quantity is derived, because
            // RecalculateEvidenceQuantity reads it.
            position.Quantity.Value = qtty;
            RecalculateEvidenceQuantity(position);
        }

        public decimal Calculate(decimal price, decimal value)
        {
            // A zero price gives a zero quantity instead of dividing by zero.
            return price == decimal.Zero ? decimal.Zero : value / price;
        }

        public decimal Calculate(SaleBaseDocument document, SaleBasePosition position)
        {
            return (int)document.PriceKind.Value == (int)PriceKind.Gross ?
                Calculate(position.PriceGross.Value, position.ValueGross.Value) :
                Calculate(position.Price.Value, position.Value.Value);
        }

        public void RecalculateEvidenceQuantity(BasePosition position)
        {
            // Evidence quantity = quantity × factor, so 2 in a unit with factor 12 gives 24.
            // RecalculateQuantity below is the inverse and cannot divide by zero, because the
            // factor is never zero.
            position.EvidenceQuantity.Value = position.Quantity.Value * GetConversionFactorUoM(position.ProductId.Value,
                position.UnitOfMeasurement.Value, position.EvidenceUnitOfMeasurement.Value, position.ConversionFactorUoM.Value);
        }

        public void RecalculateQuantity(BasePosition position)
        {
            position.Quantity.Value = position.EvidenceQuantity.Value / GetConversionFactorUoM(position.ProductId.Value,
                position.UnitOfMeasurement.Value, position.EvidenceUnitOfMeasurement.Value, position.ConversionFactorUoM.Value);
        }

        public void RecalculateQuantity(BasePositionLight positionProductSet, BasePositionLight positionElement)
        {
            var conversionFactorUoM = GetConversionFactorUoM(positionElement.ProductId, positionElement.UnitOfMeasurement, positionElement.EvidenceUnitOfMeasurement, positionElement.ConversionFactorUoM);
            // Element quantity = per-set quantity × set quantity ÷ factor, e.g. 2 × 3 ÷ 1 = 6; the
            // evidence quantity multiplies back by the same factor.
            positionElement.Quantity = positionElement.UnitQuantity * positionProductSet.Quantity / conversionFactorUoM;
            positionElement.EvidenceQuantity = positionElement.Quantity * conversionFactorUoM;
        }

        public decimal GetConversionFactorUoM(int productId, string unitOfMeasurement, string evidenceUnitOfMeasurement, decimal conversionFactorUoM)
        {
            // Equal unit names short-circuit to 1 regardless of the stored factor; the comparison
            // is case-sensitive.
            if (unitOfMeasurement != null && evidenceUnitOfMeasurement != null && unitOfMeasurement.Equals(evidenceUnitOfMeasurement))
            {
                return 1;
            }

            // A nonzero factor stored on the position takes precedence over the product's own
            // factors.
            if (conversionFactorUoM != 0)
            {
                return conversionFactorUoM;
            }
            else
            {
                return GetConversionFactorUoM(productId, unitOfMeasurement);
            }
        }

        public decimal GetConversionFactorUoM(int productId, string unitOfMeasurement)
        {
            // An empty unit or a non-positive product id gives 1 without a repository lookup.
            if (string.IsNullOrEmpty(unitOfMeasurement) || productId <= 0)
                return 1M;

            Product product = _productRepository.GetProduct(productId);
            return GetConversionFactorUoM(product, unitOfMeasurement);
        }

        public decimal GetConversionFactorUoM(string productShortcut, string unitOfMeasurement)
        {
            if (string.IsNullOrEmpty(unitOfMeasurement) || string.IsNullOrEmpty(productShortcut))
                return 1M;

            Product product = _productRepository.GetProduct(productShortcut);
            return GetConversionFactorUoM(product, unitOfMeasurement);
        }

        /// <summary>
        /// A missing product, a unit that matches neither of the product's units, or a zero stored
        /// factor all give 1.
        /// </summary>
        private decimal GetConversionFactorUoM(Product product, string unitOfMeasurement)
        {
            decimal conversionFactorUoM = 1;
            if (product != null)
            {
                if (unitOfMeasurement.Equals(product.UnitOfMeassure1st))
                {
                    conversionFactorUoM = (decimal)product.ConversionFactorUoM1st;
                }
                else if (unitOfMeasurement.Equals(product.UnitOfMeassure2nd))
                {
                    conversionFactorUoM = (decimal)product.ConversionFactorUoM2nd;
                }
                else
                {
                    conversionFactorUoM = 1;
                }
            }

            return (conversionFactorUoM != decimal.Zero) ? conversionFactorUoM : 1;
        }

        public decimal CalculateSetElementQuantity(SetElementQuantityRequest setElementQuantityRequest)
        {
            var conversionFactorUoM = GetConversionFactorUoM(setElementQuantityRequest.SetElementId, setElementQuantityRequest.UnitOfMeassureDef, null, setElementQuantityRequest.ConversionFactorUomDef);
            // The product of unit quantity and set quantity is rounded to four places before
            // dividing and again after, so 2 × 1 ÷ 3 gives 0.6667. The evidence unit is passed as
            // null, so the equal-units shortcut never applies, and SetElementId is used as the
            // product id.
            return Math.Round(Math.Round(setElementQuantityRequest.UnitQuantity * setElementQuantityRequest.SetHeaderQuantity, 4, MidpointRounding.AwayFromZero) / conversionFactorUoM, 4, MidpointRounding.AwayFromZero);
        }
    }
}
