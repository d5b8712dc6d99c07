/*
 * Computes price, value and the document total for positions of an inventory document. A
 * position's value is quantity times price, and its price can be derived back from value over
 * quantity. The document's Value holds the sum of its non-set positions, and RecalculateValue and
 * RecalculatePrice refresh it after their change. Starting prices are set only for documents that
 * are not released. They come from the product's last buy price scaled by the unit conversion
 * factor, or are zeroed when a work parameter is on and the caller lacks the HMF2357 permission.
 */
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;
using PrilaDex.Handel.BusinessLayer.Entities.Pricing;
using System.Linq;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.ENUM;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    public class InventoryPositionCalculationService : IInventoryPositionCalculationService
    {
        private readonly IPriceRoundService priceRoundService;
        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IOperationsPermissionsService operationsPermissionsService;
        private readonly IProductPricingRepository productPricingRepository;

        public InventoryPositionCalculationService(
            IPriceRoundService priceRoundService,
            IWorkParametersRepository workParametersRepository,
            IOperationsPermissionsService operationsPermissionsService,
            IProductPricingRepository productPricingRepository)
        {
            this.priceRoundService = priceRoundService;
            this.workParametersRepository = workParametersRepository;
            this.operationsPermissionsService = operationsPermissionsService;
            this.productPricingRepository = productPricingRepository;
        }

        /// <summary>
        /// The value is rounded first and the document total is rebuilt from the positions
        /// afterwards, so the total is computed from the updated figure.
        /// </summary>
        public void RecalculateValue(InventoryDocument doc, InventoryPosition pos)
        {
            CalculateValue(pos);
            UpdateInventoryDocumentFooter(doc);
        }

        public void RecalculatePrice(InventoryDocument doc, InventoryPosition pos)
        {
            // Unreleased documents use RoundPrice with a document-wide choice of six decimal
            // places or no rounding, read from work parameters. Released documents use PriceRound
            // with the rounding stored on the position. In both branches quantity must be
            // non-zero, since decimal division by zero throws.
            if (!doc.IsRelease.Value)
            {
                PriceRounding priceRound = PriceRounding.None;
                if (workParametersRepository.IsPriceRoundingSixDigitsPrecision())
                {
                    priceRound = PriceRounding.SixDecimalPlaces;
                }
                pos.Price.Value = priceRoundService.RoundPrice(
                pos.Value.Value / pos.Quantity.Value,
                priceRound);
            }
            else
            {
                pos.Price.Value = priceRoundService.PriceRound(
                    pos.Value.Value / pos.Quantity.Value,
                    pos.PriceRounding.Value);
            }

            UpdateInventoryDocumentFooter(doc);
        }

        public void UpdateInventoryDocumentFooter(InventoryDocument doc)
        {
            // Only the Value and IsSet properties are loaded, and positions flagged IsSet are left
            // out of the total. Example: non-set values 10 and 3 plus a set position worth 5 give
            // 13, and no positions give 0.
            doc.Value.Value = doc.DocumentPositions.GetItems<InventoryPositionLight>(new[] { "Value", "IsSet" })
                .Where(x => !x.IsSet)
                .Sum(x => x.Value);
        }

        public void InitPrice(InventoryDocument doc, InventoryPosition pos)
        {
            // Released documents keep whatever price the position already has.
            if (!doc.IsRelease.Value)
            {
                if (ShouldSetBuyPrice())
                {
                    InitBuyPrice(pos);
                }
                else
                {
                    pos.Price.Value = decimal.Zero;
                }
            }
        }

        /// <summary>
        /// Example: quantity 3 at price 4.25 gives 12.75, passed through RoundPrice with no
        /// rounding mode.
        /// </summary>
        public void CalculateValue(InventoryPosition pos)
        {
            pos.Value.Value = priceRoundService.RoundPrice(
                    pos.Quantity.Value *
                    pos.Price.Value,
                    PriceRounding.None);
        }

        public void CalculatePriceAfterUnitOfMeasurementChanged(InventoryPosition pos, decimal newConversionUoM, decimal? previouslyConversionUoM = null)
        {
            pos.Price.Value = (pos.Price.Value / previouslyConversionUoM ?? pos.ConversionFactorUoM.Value) * newConversionUoM;
        }

        public void CalculatePriceAndValue(InventoryDocument doc, InventoryPosition pos)
        {
            // Price is initialised first because the value is quantity times that price.
            InitPrice(doc, pos);
            CalculateValue(pos);
        }

        private bool ShouldSetBuyPrice()
        {
            // The buy price is always allowed while this work parameter is off; with it on, at
            // least one returned permission entry must grant access.
            if (workParametersRepository.ZeroWarehouseQuantitiveValueAdmission())
            {
                return operationsPermissionsService.GetPermissionsData(new[] { "HMF2357" }).Any(p => p.Access);
            }
            else
            {
                return true;
            }
        }

        private void InitBuyPrice(InventoryPosition position)
        {
            // The last buy price is multiplied by the position's conversion factor, so 2.50 with
            // factor 12 gives 30. When no pricing info is found, the price stays unchanged.
            var productPricingInfo = productPricingRepository.GetProductPricingInfo(position.ProductId.Value, (short)ProductPricingCategory.LastBuyPrice);
            if (productPricingInfo != null)
            {
                position.Price.Value = productPricingInfo.BuyPrice * position.ConversionFactorUoM.Value;
            }
        }
    }
}
