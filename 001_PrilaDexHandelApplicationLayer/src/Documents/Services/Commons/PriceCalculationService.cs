/*
 * Recalculates a sale position's unit price from its value and quantity, and fills in list prices
 * when the pricing service returns none. ShouldCalculatePrice uses the edited field, the
 * document's net or gross kind and a work parameter to decide whether AdjustValueByPrice should
 * run. AdjustValueByPrice derives and rounds the unit price, then queries the pricing service with
 * product, contractor, department and date data. If no price comes back, it uses the derived price
 * as the list price, and it then rewrites the value as quantity × price. Small helpers divide
 * value by quantity and convert between net and gross with a fractional VAT rate.
 */
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.DTO.Pricings;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using IProductRepository = PrilaDex.Handel.Interfaces.Metadata.Repositories.IProductRepository;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.Pricing;
using PrilaDex.Handel.BusinessLayer.Enums;
using PrilaDex.Handel.BusinessLayer;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Subjects.Interfaces.Contractors.DTO;
using PrilaDex.Subjects.Interfaces.Contractors.Repositories;
using VatRate = PrilaDex.Handel.BusinessLayer.Entities.VatRate;
using Contractor = PrilaDex.Subjects.Interfaces.Contractors.DTO.Contractor;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;
using PositionCalculation = PrilaDex.Handel.Interfaces.Repositories.WorkParameters.PositionCalculation;
using PriceRepositoryDTO = PrilaDex.Handel.Interfaces.DTO.Pricings.PriceCalculationResult;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class PriceCalculationService : IPriceCalculationService
    {
        private readonly IProductRepository productRepository;
        private readonly IWorkParametersRepository parametersRepository;
        private readonly IPriceRoundService priceRoundService;
        private readonly IContractorsRepository contractorsRepository;
        private readonly IPriceService priceService;
        private readonly IVatRatesRepository vatRatesRepository;

        public PriceCalculationService(
            IProductRepository productRepository,
            IWorkParametersRepository parametersRepository,
            IPriceRoundService priceRoundService,
            IContractorsRepository contractorsRepository,
            IPriceService priceService,
            IVatRatesRepository vatRatesRepository)
        {
            this.productRepository = productRepository;
            this.parametersRepository = parametersRepository;
            this.priceRoundService = priceRoundService;
            this.contractorsRepository = contractorsRepository;
            this.priceService = priceService;
            this.vatRatesRepository = vatRatesRepository;
        }

        /// <summary>
        /// True only when IsField matches the event's field path against Value on net documents or
        /// ValueGross on gross ones, and either the work parameter is ValueAfterQuantityChange or
        /// the document is an advance invoice. So a value edit on an advance invoice always passes
        /// the parameter check.
        /// </summary>
        public bool ShouldCalculatePrice(SaleBaseDocument doc, SaleBasePosition position, Common.Metadata.API.DTO.ExecuteEventOperationParams eventParams)
        {
            bool isAdvanceInvoice = doc.IsAdvanceInvoice();

            PositionCalculation calculationAfterProductValueChanged = parametersRepository.CalculationAfterProductValueChanged();
            return (((int)doc.PriceKind.Value == (int)PriceKind.Net && position.Value.IsField(eventParams.FieldPath, true))
                                || ((int)doc.PriceKind.Value == (int)PriceKind.Gross && position.ValueGross.IsField(eventParams.FieldPath, true)))
                    && (calculationAfterProductValueChanged == PositionCalculation.ValueAfterQuantityChange
                   || isAdvanceInvoice);
        }

        public void AdjustValueByPrice(SaleBaseDocument doc, SaleBasePosition position)
        {
            bool isNetPrice = (int)doc.PriceKind.Value == (int)PriceKind.Net;

            // Only one of these two is computed; the other stays zero, and that later decides
            // which value field gets rewritten.
            decimal price = 0m;
            decimal priceGross = 0m;
            if (isNetPrice)
            {
                price = CalculatePrice(position);
                position.Price.Value = priceRoundService.RoundPrice(price, PriceRounding.FourDecimalPlaces);
            }
            else
            {
                priceGross = CalculatePriceGross(position);
                position.PriceGross.Value = priceRoundService.RoundPrice(priceGross, PriceRounding.FourDecimalPlaces);
            }

            Product product = productRepository.GetProduct(position.ProductId.Value);
            // A missing contractor is looked up as id 0, and a missing product or contractor
            // record gives kind id 0 in the parameters below.
            int contractorId = doc.ContractorId?.Value ?? 0;
            Contractor contractor = contractorsRepository.GetContractor(contractorId);

            // This is the same parameter set that PriceToolsService.GetPosCurrency builds, with
            // regular-price-only switched off.
            var priceCalculationParameters = new PriceCalculationParameters
            {
                PriceTypeId = (short)position.PriceTypeId.Value,
                ProductId = position.ProductId.Value,
                ProductKindId = product?.KindId ?? 0,
                ContractorId = contractorId,
                ContractorKindId = contractor?.ContractorKindId ?? 0,
                DepartmentId = doc.DepartmentId.Value,
                Date = doc.IssueDate.Value,
                IncludeProductPrice = true,
                Amount = position.Quantity.Value,
                UsePeriodPricing = true,
                DocumentBaseType = doc.GetDocumentBaseTypeEnum(),
                PositionId = position.Id.Value,
                ProductRegularPriceOnly = false
            };

            PriceRepositoryDTO priceParameters = priceService.GetPrice(priceCalculationParameters);
            // A zero price from the pricing service is treated as no list price, so the price just
            // entered becomes the list price. For gross documents the net list price is also
            // derived through the VAT rate: 123 at 0.23 gives 100, and a missing rate record
            // leaves net equal to gross.
            if (priceParameters.Price == decimal.Zero)
            {
                if (isNetPrice)
                {
                    position.PriceListPrice.Value = position.Price.Value;
                }
                else
                {
                    position.PriceListPriceGross.Value = position.PriceGross.Value;
                    VatRate vatrate = vatRatesRepository.GetById(position.VatRateId.Value);
                    position.PriceListPrice.Value = Gross2Net(position.PriceGross.Value, vatrate?.Value ?? 0);
                }
            }
            // The value is rebuilt from the unrounded price, so a value of 10.00 over quantity 3
            // is still 10.00 after rounding to two places. A zero quantity gives a zero price and
            // leaves the value untouched.
            if (isNetPrice && price != decimal.Zero)
            {
                position.Value.Value = priceRoundService.RoundPrice(position.Quantity.Value * price, PriceRounding.TwoDecimalPlaces);
            }
            else if (!isNetPrice && priceGross != decimal.Zero)
            {
                position.ValueGross.Value = priceRoundService.RoundPrice(position.Quantity.Value * priceGross, PriceRounding.TwoDecimalPlaces);
            }
        }

        #region Calculations

        /// <summary>
        /// A zero quantity gives a zero price instead of a division exception.
        /// </summary>
        private decimal Calculate(decimal quantity, decimal value)
        {
            return quantity == decimal.Zero ? decimal.Zero : value / quantity;
        }

        public decimal CalculatePrice(TradeBasePosition position)
        {
            return Calculate(position.Quantity.Value, position.Value.Value);
        }

        /// <summary>
        /// Purchase prices are rounded to six decimal places here, while AdjustValueByPrice rounds
        /// sale prices to four.
        /// </summary>
        public decimal CalculatePurchasePrice(PurchaseBasePosition position)
        {
            decimal price = CalculatePrice(position);
            return priceRoundService.RoundPrice(price, PriceRounding.SixDecimalPlaces);
        }

        public decimal CalculatePriceGross(TradeBasePosition position)
        {
            return Calculate(position.Quantity.Value, position.ValueGross.Value);
        }

        public decimal CalculatePurchasePriceGross(PurchaseBasePosition position)
        {
            decimal price = CalculatePriceGross(position);
            return priceRoundService.RoundPrice(price, PriceRounding.SixDecimalPlaces);
        }

        public decimal Gross2Net(decimal gross, double vatRateValue)
        {
            // A rate of exactly -1 would make the divisor zero, so the gross is returned unchanged
            // in that case; otherwise 123 at rate 0.23 gives 100.
            return vatRateValue != -1d ? gross / (decimal)(1d + vatRateValue) : gross;
        }

        public decimal Net2Gross(decimal net, double vatRateValue)
        {
            // Multiplies without rounding, converting the double rate to decimal first: 100 at
            // 0.23 gives 123.
            return (decimal)(1d + vatRateValue) * net;
        }

        #endregion Calculations
    }
}
