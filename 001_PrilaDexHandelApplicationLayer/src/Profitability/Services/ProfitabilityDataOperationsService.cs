/*
 * Builds and shows a profitability popup for a list of document positions. ShowProfitabilityWindow
 * first stores two work parameters and the offer date in instance state. It then loads the
 * products and their standard pricing in bulk. For each non-service position it fills two rows:
 * one measuring profit against purchase cost and one against base price. Both rows go through
 * FillCommonProfitabilityElements, which converts values by the position's currency rate and
 * prices foreign base prices through a per-call rate cache. The cache is cleared in a finally
 * block, so GetCurrencyRate works only while ShowProfitabilityWindow runs.
 */
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.Core.Interfaces.Repositories.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Repositories.Products.DataFilters;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.BusinessLayer.DTO;
using PrilaDex.Handel.BusinessLayer.Entities;
using PrilaDex.Handel.BusinessLayer.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;
using ProductPriceType = PrilaDex.Handel.BusinessLayer.Enums.ProductPricingInfoType;

namespace PrilaDex.Handel.ApplicationLayer.Profitability.Services
{
    /// <summary>
    /// Service do pobierania danych na potrzeby wyliczania rentowności
    /// Zależnie od Parametrów + innych zmiennych logika wyliczeń może się nieco róznić
    /// </summary>
    public class ProfitabilityDataOperationsService
    {
        /// <summary>
        /// Resolves the repositories lazily. ShowProfitabilityWindow also uses it to resolve the
        /// metadata, popup and DTO services on every call.
        /// </summary>
        private readonly IUnityContainer _container;
        private readonly Lazy<IWorkParametersRepository> _workParametersRepository;
        private readonly Lazy<ICurrenciesRepository> _currenciesRepository;
        private readonly Lazy<ICurrencyRateRepository> _currencyRateRepository;
        private readonly Lazy<Handel.Interfaces.Metadata.Repositories.IProductRepository> _productRepository;
        private readonly Lazy<IProductPricingRepository> _productPricingRepository;

        public ProfitabilityDataOperationsService(IUnityContainer container)
        {
            _container = container;

            // Each repository is resolved on its first Value access, so constructing the service
            // resolves nothing.
            _workParametersRepository = new Lazy<IWorkParametersRepository>(() => _container.Resolve<IWorkParametersRepository>());
            _currenciesRepository = new Lazy<ICurrenciesRepository>(() => _container.Resolve<ICurrenciesRepository>());
            _currencyRateRepository = new Lazy<ICurrencyRateRepository>(() => _container.Resolve<ICurrencyRateRepository>());
            _productRepository = new Lazy<Handel.Interfaces.Metadata.Repositories.IProductRepository>(() => _container.Resolve<Handel.Interfaces.Metadata.Repositories.IProductRepository>());
            _productPricingRepository = new Lazy<IProductPricingRepository>(() => _container.Resolve<IProductPricingRepository>());
        }

        /// <summary>
        /// Base-price row: profit is net value minus base price times quantity. Margin is profit
        /// over net value, and overhead is profit over base cost, both in percent. Example: net
        /// value 120, base price 10, quantity 10 and selling price 12 give profit 20, margin 16.67
        /// and overhead 20.
        /// </summary>
        private void FillBasePriceProfitabilityData(ProfitabilityDataDTO position, ProfitabilityPositionLight basePriceProfitabilityPosition, Product product, BusinessLayer.Entities.Pricing.ProductPricingInfo productPricinfInfo)
        {
            FillCommonProfitabilityElements(position, basePriceProfitabilityPosition, product, productPricinfInfo);

            // When the base price equals the selling price this step is skipped, and NetProfit
            // keeps whatever it held after FillCommonProfitabilityElements.
            if (basePriceProfitabilityPosition.BasePrice != basePriceProfitabilityPosition.SellingPrice)
            {
                basePriceProfitabilityPosition.NetProfit = basePriceProfitabilityPosition.NetValue - (basePriceProfitabilityPosition.BasePrice * (decimal)basePriceProfitabilityPosition.Quantity);
            }

            if (basePriceProfitabilityPosition.NetValue != 0)
            {
                basePriceProfitabilityPosition.Margin = (basePriceProfitabilityPosition.NetProfit / basePriceProfitabilityPosition.NetValue) * 100;
            }

            // Both factors are checked because their product is the divisor.
            if (basePriceProfitabilityPosition.BasePrice != 0 && basePriceProfitabilityPosition.Quantity != 0)
            {
                basePriceProfitabilityPosition.Overhead = (basePriceProfitabilityPosition.NetProfit / (basePriceProfitabilityPosition.BasePrice * (decimal)basePriceProfitabilityPosition.Quantity)) * 100;
            }
        }

        /// <summary>
        /// Cost row: profit is net value minus purchase cost, with margin and overhead in percent.
        /// Example: net value 150 and purchase cost 100 give profit 50, margin 33.33 and overhead
        /// 50.
        /// </summary>
        private void FillCostProfitabilityData(ProfitabilityDataDTO position, ProfitabilityPositionLight costProfitabilityPosition, Product product, BusinessLayer.Entities.Pricing.ProductPricingInfo productPricinfInfo)
        {
            FillCommonProfitabilityElements(position, costProfitabilityPosition, product, productPricinfInfo);

            costProfitabilityPosition.NetProfit = costProfitabilityPosition.NetValue - costProfitabilityPosition.PurchaseCost;

            // The zero check is made on the position's unconverted net value. When it is zero,
            // Margin is left as it was.
            if(position.ValueNetto != 0)
            {
                costProfitabilityPosition.Margin = (costProfitabilityPosition.NetProfit / costProfitabilityPosition.NetValue) * 100;
            }

            // Non-material products and positions without a product have no purchase cost set
            // here, so overhead is left unset.
            if(costProfitabilityPosition.PurchaseCost != 0)
            {
                costProfitabilityPosition.Overhead = (costProfitabilityPosition.NetProfit / costProfitabilityPosition.PurchaseCost) * 100;
            }
        }

        /// <summary>
        /// True when work parameter 1105 exists with numeric value 0 or 1. In that case positions
        /// without a product report their whole net value as profit.
        /// </summary>
        private bool NetValueAsProfitForNonRegisteredArticles { get; set; }

        /// <summary>
        /// True when work parameter 1240 exists and is not FixedCurrencyReceiving. In that case a
        /// given offer date selects the currency rate date.
        /// </summary>
        private bool SuggestingTransactionDateCurrencyRate { get; set; }

        private DateTime? OfferDate { get; set; }

        /// <summary>
        /// Rates keyed by currency shortcut. The dictionary is created in InitialReadProcess and
        /// set to null when ShowProfitabilityWindow ends.
        /// </summary>
        private Dictionary<string, CurrencyRate> CurrencyRates { get; set; }

        /// <summary>
        /// Must run before any fill method, because it sets the flags and the empty rate cache that
        /// GetCurrencyRate needs.
        /// </summary>
        private void InitialReadProcess(DateTime? offerDate)
        {
            var parameter = _workParametersRepository.Value.GetParameterById(1105);

            // A missing parameter makes the flag false.
            NetValueAsProfitForNonRegisteredArticles = parameter != null && (parameter.NumericValue == 0 || parameter.NumericValue == 1);

            parameter = _workParametersRepository.Value.GetParameterById(1240);

            SuggestingTransactionDateCurrencyRate = parameter != null && parameter.NumericValue != (int)FixedCurrencyRateDateSuggestions.FixedCurrencyReceiving;

            OfferDate = offerDate;

            CurrencyRates = new Dictionary<string, CurrencyRate>();
        }

        /// <summary>
        /// Returns the rate for a currency shortcut and queries the repositories only the first
        /// time that shortcut is asked for during one ShowProfitabilityWindow call.
        /// </summary>
        private CurrencyRate GetCurrencyRate(string basePriceCurrency)
        {
            // CurrencyRates is null before InitialReadProcess has run and after
            // ShowProfitabilityWindow finishes, so calls outside that window throw here.
            if (CurrencyRates == null)
            {
                throw new ArgumentNullException(nameof(CurrencyRates));
            }

            if (!CurrencyRates.ContainsKey(basePriceCurrency))
            {
                var currency = _currenciesRepository.Value.GetByShortcut(basePriceCurrency);
                DateTime date;

                // Without date suggestion, the date is always the last working day from today's
                // date. With it, the offer date is used when given.
                if (!SuggestingTransactionDateCurrencyRate)
                {
                    date = WorkAndHolidayDaysHelper.GetLastWorkingDay(DateTime.Today);
                }
                else
                {
                    date = OfferDate ?? WorkAndHolidayDaysHelper.GetLastWorkingDay(DateTime.Today);
                }

                // If no rate is stored for the chosen date, the currency's active rate is taken
                // instead.
                CurrencyRates[basePriceCurrency] = _currencyRateRepository.Value.GetCurrencyRate(currency.Id, date) ?? _currencyRateRepository.Value.GetActiveCurrencyRate(currency.Id);
            }

            return CurrencyRates[basePriceCurrency];
        }

        /// <summary>
        /// Fills the fields both rows share: converted net value and selling price, base price,
        /// purchase price and purchase cost. Positions without a product get zeros, and possibly
        /// the net value as profit.
        /// </summary>
        private void FillCommonProfitabilityElements(ProfitabilityDataDTO position, ProfitabilityPositionLight profitabilityPosition, Product product, BusinessLayer.Entities.Pricing.ProductPricingInfo productPricinfInfo)
        {
            // Positions without a currency code use a factor of 1. Otherwise values are multiplied
            // by CurrencyVale, e.g. net 100 at 4.5 gives 450.
            decimal exchange = 1;

            if (position.CurrencyCode != null)
            {
                exchange = position.CurrencyVale.Value;
            }

            profitabilityPosition.OrdinalNumber = position.OrdinalNumber;
            profitabilityPosition.Code = position.ProductCode;
            profitabilityPosition.Description = position.ProductDescription;
            profitabilityPosition.Quantity = (double)position.Quantity;
            profitabilityPosition.NetValue = position.ValueNetto * exchange;
            profitabilityPosition.SellingPrice = position.Price * exchange;

            if (product != null)
            {
                var basePrice = productPricinfInfo?.BasePrice.Value;
                var basePriceCurrency = productPricinfInfo?.BasePrice.Currency;
                var buyPrice = productPricinfInfo?.BuyPrice;
                var conversionFactorUoM = (double)position.ConversionFactorUoM;

                // The base price is scaled to the position's unit, e.g. base price 10 with
                // conversion factor 12 gives 120.
                profitabilityPosition.BasePrice = (decimal)((double)basePrice * conversionFactorUoM);

                // A base price with a currency replaces the value above with one also multiplied
                // by that currency's rate, e.g. 10 at rate 4 with factor 12 gives 480.
                if (!string.IsNullOrEmpty(basePriceCurrency))
                {
                    var currencyRate = GetCurrencyRate(basePriceCurrency);

                    profitabilityPosition.BasePrice = (decimal)((double)basePrice * currencyRate.Value * conversionFactorUoM);
                }

                // Only material types get a purchase price here. Other types keep the row's
                // initial PurchasePrice.
                if (position.ProductType == ProductType.Material || position.ProductType == ProductType.Material_Package)
                {
                    profitabilityPosition.PurchasePrice = (decimal)((double)buyPrice * conversionFactorUoM);
                }

                // Purchase cost is quantity times purchase price, e.g. 3 times 40 gives 120.
                profitabilityPosition.PurchaseCost = position.Quantity * profitabilityPosition.PurchasePrice;
            }
            else
            {
                profitabilityPosition.BasePrice = 0;
                profitabilityPosition.PurchasePrice = 0;
                profitabilityPosition.PurchaseCost = 0;
                profitabilityPosition.Margin = 0;
                profitabilityPosition.NetProfit = 0;

                // With parameter 1105 on, an unregistered article counts its whole net value as
                // profit, so its cost-row margin works out to 100.
                if (NetValueAsProfitForNonRegisteredArticles)
                {
                    profitabilityPosition.NetProfit = profitabilityPosition.NetValue;
                }
            }
        }

        /// <summary>
        /// Entry point. It sets per-call state, builds one Profitability DTO for the document
        /// number and shows it in a non-modal main window with only an OK button.
        /// </summary>
        public void ShowProfitabilityWindow(List<ProfitabilityDataDTO> profitabilityList, string documentNumber, DateTime? date)
        {
            try
            {
                InitialReadProcess(date);

                var metadataService = _container.Resolve<IDataMetadataService>();
                var uiMetadataRepository = _container.Resolve<IUIMetadataRepository>();
                var popupUIService = _container.Resolve<IPopupUIService>();
                var profitabilityDTO = _container.Resolve<IMetadataDTOFactory>().Create<Handel.Interfaces.Metadata.DTO.Profitability>("Profitability", true);

                profitabilityDTO.DocumentCode.Value = documentNumber;

                // A null or zero ProductId marks an unregistered position. Such positions are left
                // out of the bulk product and pricing lookups.
                var productIds = profitabilityList.Where(x => x.ProductId != null && x.ProductId != 0).Select(x => x.ProductId.Value);
                var products = _productRepository.Value.GetProducts(productIds.ToList());
                var productsPricingInfo = _productPricingRepository.Value.GetProductPricingInfos(productIds.ToList(), (short)ProductPriceType.Standard);

                foreach (var position in profitabilityList)
                {
                    var costProfitabilityPosition = new ProfitabilityPositionLight();
                    var basePriceProfitabilityPosition = new ProfitabilityPositionLight();

                    Product product = null;
                    BusinessLayer.Entities.Pricing.ProductPricingInfo productPricinfInfo = null;

                    if (position.ProductId != null && position.ProductId != 0)
                    {
                        // Single throws if the bulk results hold no entry, or more than one, for
                        // the product. The pricing lookup below does the same.
                        product = products.Single(x => x.Id == position.ProductId.Value);
                        // The loaded product's subtype and shortcut overwrite the position's type
                        // and code. That type then decides the service skip and the material
                        // check.
                        position.ProductType = (ProductType)(int)product.Subtype;
                        position.ProductCode = product.Shortcut;

                        productPricinfInfo = productsPricingInfo.Single(x => x.ProductId == product.Id);
                    }

                    // Service positions produce no rows in either list.
                    if (position.ProductType != ProductType.Service)
                    {
                        FillCostProfitabilityData(position, costProfitabilityPosition, product, productPricinfInfo);
                        FillBasePriceProfitabilityData(position, basePriceProfitabilityPosition, product, productPricinfInfo);

                        profitabilityDTO.CostProfitabilityPositions.AddItem(costProfitabilityPosition, ProfitabilityPositionLight.Props);
                        profitabilityDTO.BasePriceProfitabilityPositions.AddItem(basePriceProfitabilityPosition, ProfitabilityPositionLight.Props);
                    }
                }

                var popupArgs = new PopupServiceArgs
                {
                    DataMetadata = metadataService.GetDataMetadataXml("Profitability"),
                    UiMetadata = uiMetadataRepository.GetUIMetadata("Profitability"),
                    InitialData = profitabilityDTO.Xml,
                    PossibleButtons = Common.Interfaces.PossibleResults.OK,
                };

                var presentationArgs = new PopupServicePresentationArgs()
                {
                    Title = $"Rentowność: {profitabilityDTO.DocumentCode.Value}",
                    Width = 800,
                    Height = 500,
                    WindowType = Common.Metadata.API.Enums.WindowType.MainWindow,
                    IsSingleInstanceWindow = false
                };

                popupUIService.Show(popupArgs, presentationArgs);
            }
            finally
            {
                // The cache is dropped even on failure, so every call starts with fresh rates.
                CurrencyRates = null;
            }
        }
    }
}
