/*
 * Decides whether a price-calculation dialog may be opened for a purchase document position. It
 * then builds a ProductPricesCalculation from the product, the position and the document, shows it
 * in a modal popup, and returns the dialog result together with a buy price divided back by the
 * document exchange rate. CanOpen and OpenCalculationWindow both check the same two permissions
 * and read the product. Before the calculation is filled in, SetCurrencyExchangeIfNeeded writes
 * missing exchange rates into the product and its price types. When the suggested base price
 * differs from the stored one, sale prices are recalculated through the product business service.
 * The dialog and that recalculation share one data-operation service.
 */
using PrilaDex.Users.Interfaces.Services;
using Microsoft.Extensions.Logging;
using PrilaDex.Common.Interfaces;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Common.Metadata.API.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.Common.Metadata.ApplicationLayer.Server.Repositories;
using PrilaDex.Handel.Interfaces.HmfInterop;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Services.Documents;
using PrilaDex.Handel.Interfaces.Services.Products;
using System;
using System.Collections.Generic;
using System.Linq;


namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
    /// <summary>
    /// Keeps no state between calls except the Abort tuple, so each call reads the product and the
    /// permissions afresh.
    /// </summary>
    public class ProductPricesCalculationService : IProductPricesCalculationService
    {
        #region constructors, fields

        private readonly IPopupUIService _popupUIService;
        private readonly IDataMetadataService _dataMetadataService;
        private readonly IUIMetadataRepository _uIMetadataRepository;
        private readonly IMetadataDTOFactory _metadataDTOFactory;
        private readonly ITradeDictionaryElementsService _tradeDictionaryElementsService;
        private readonly IPurchasePositionCalculationService _purchasePositionCalculationService;
        private readonly Handel.Interfaces.Metadata.Services.IProductBusinessService _productBusinessService;
        private readonly ISalePriceTranslationService _salePriceTranslationService;
        private readonly IPriceRoundService _priceRoundService;
        private readonly IHmfCurrencyManager _currencyManager;
        private readonly IOperationsPermissionsService _operationsPermissionsService;
        private readonly ILoginService _loginService;
        /// <summary>
        /// Used in two places: as the popup's DataOperationsService, and for converting the
        /// calculation to and from the DTO handed to the sale-price recalculation.
        /// </summary>
        private readonly ProductPricesCalculationDataOperationService _productPricesCalculationDataOperationService;

        private const string PLN = "PLN";
        /// <summary>
        /// Permission codes passed to the operations permissions service; a user has a permission
        /// when any returned entry grants Access.
        /// </summary>
        private const string DISPLAY_PRODUCTS_PERMISSION = "HMF2150";
        private const string DISPLAY_PURCHASE_PRICES_PERMISSION = "HMF2354";
        /// <summary>
        /// Matched against UnitOfMeasure.Name to pick the unit shown in the calculation.
        /// </summary>
        private const string EVIDENCE_UNIT_OF_MEASURE = "Ewidencyjna";

        /// <summary>
        /// Returned by every early exit of OpenCalculationWindow: Cancel with no price, so callers
        /// can treat it as "leave the position as it is".
        /// </summary>
        private (MessageResult messageResult, decimal? newBuyPrice) Abort = (MessageResult.Cancel, null);

        public ProductPricesCalculationService(
            IPopupUIService popupUIService,
            IDataMetadataService dataMetadataService,
            IUIMetadataRepository uIMetadataRepository,
            IMetadataDTOFactory metadataDTOFactory,
            ITradeDictionaryElementsService tradeDictionaryElementsService,
            IPurchasePositionCalculationService purchasePositionCalculationService,
            Handel.Interfaces.Metadata.Services.IProductBusinessService productBusinessService,
            ISalePriceTranslationService salePriceTranslationService,
            IPriceRoundService priceRoundService,
            IHmfCurrencyManager currencyManager,
            IOperationsPermissionsService operationsPermissionsService,
            ILoginService loginService,
            ProductPricesCalculationDataOperationService productPricesCalculationDataOperationService
            )
        {
            _popupUIService = popupUIService;
            _dataMetadataService = dataMetadataService;
            _uIMetadataRepository = uIMetadataRepository;
            _metadataDTOFactory = metadataDTOFactory;
            _tradeDictionaryElementsService = tradeDictionaryElementsService;
            _purchasePositionCalculationService = purchasePositionCalculationService;
            _productBusinessService = productBusinessService;
            _salePriceTranslationService = salePriceTranslationService;
            _priceRoundService = priceRoundService;
            _currencyManager = currencyManager;
            _operationsPermissionsService = operationsPermissionsService;
            _loginService = loginService;
            _productPricesCalculationDataOperationService = productPricesCalculationDataOperationService;
        }
        #endregion


        #region public methods

        /// <summary>
        /// Returns true only when the position exists, its product can be read, it is not a
        /// service, its product id is non-zero, and the user holds both permissions. One of three
        /// price conditions must also hold. All of these checks run without showing any message.
        /// </summary>
        public bool CanOpen(PurchaseDocument doc, int selectedIndex)
        {

            var pos = doc.DocumentPositions.Get<PurchasePosition>(selectedIndex);
            if (pos == null)
                return false;

            // ReadProduct runs before the zero-id check below, so an id of 0 is still read and
            // then rejected by the condition.
            Product product = ReadProduct(pos.ProductId.Value);

            if (product != null && pos.IsService.Value == false && 
                pos.ProductId.Value != 0 && HasPermissionsToDisplayPrices && HasPermissionsToDisplayProducts)
            {
                if (product.SalePriceTranslation.Value == (int)SalePriceTranslation.AutomaticAfterBuyPriceChange)
                {
                    return true;
                }
                else if (product.SalePriceTranslation.Value == (int)SalePriceTranslation.AutomaticIfBuyPriceHigherThanBasePrice &&
                    Convert.ToDouble(pos.Price.Value) > product.BasePriceNetto.Value)
                {
                    return true;
                }
                else if (doc.IsCurrencyDocument() && product.BuyPriceNotInPLN.Value > product.BasePriceNetto.Value)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Repeats the permission checks from CanOpen, but each failed check here shows an error
        /// naming the current user's login. Every failure returns Abort.
        /// </summary>
        public (MessageResult messageResult, decimal? newBuyPrice) OpenCalculationWindow(PurchaseDocument doc, int selectedIndex)
        {
            if (HasPermissionsToDisplayPrices == false)
            {
                _popupUIService.ShowError(
                    $"Użytkownik {_loginService.CurrentUser.Login} nie ma uprawnienia do podglądu cen towarów.");
                return Abort;
            }
            if (HasPermissionsToDisplayProducts == false)
            {
                _popupUIService.ShowError(
                    $"Użytkownik {_loginService.CurrentUser.Login} nie ma uprawnienia do przeglądania towarów.");
                return Abort;
            }
            var pos = doc.DocumentPositions.Get<PurchasePosition>(selectedIndex);
            Product product = ReadProduct(pos.ProductId.Value);
            if (product == null)
            {
                _popupUIService.ShowError("Odczyt produktu nie powiódł się.");
                return Abort;
            }

            // A missing issue date becomes DateTime.MinValue, so any buy date after that minimum
            // fails this check.
            if (!CanCalculatePrices(product.BuyDate.Value, doc.IssueDate.Value.GetValueOrDefault()))
            {
                _popupUIService.ShowError("Nie można przeliczyć cen towaru. Cena zakupu towaru ma datę późniejszą niż data wystawienia dokumentu.");
                return Abort;
            }

            // A null result means an exchange rate lookup returned 0. This method shows no message
            // of its own for that case.
            var pricesCalculation = InitializeProductPricesCalculation(product, pos, doc);
            if (pricesCalculation == null)
            {
                return Abort;
            }

            var result = ShowPopup(pricesCalculation);
            // The edited values come back as result data and are parsed into a fresh DTO. The
            // dialog's OperationResult is passed through to the caller unchanged.
            pricesCalculation = _metadataDTOFactory.CreateFromData<ProductPricesCalculation>(result.ResultData);
            // If the suggested buy price, converted from double to decimal, equals the position
            // price, no new price is returned.
            if (pos.Price.Value == Convert.ToDecimal(pricesCalculation.SuggestedBuyPrice.Value))
            {
                return Abort;
            }

            // Example: a suggested price of 40.00 on a document with rate 4.00 gives 10.00. With
            // no rate, the price is returned as is.
            var newBuyPrice = CalculateBuyPrice(
                buyPrice: Convert.ToDecimal(pricesCalculation.SuggestedBuyPrice.Value),
                conversionFactorUom: pos.ConversionFactorUoM.Value,
                isCurrencyDoc: doc.IsCurrencyDocument(),
                exchangeRate: doc.ExchangeRate.Value);

            return (result.OperationResult, newBuyPrice);
        }
        #endregion


        #region private functions

        /// <summary>
        /// Starts from an empty DTO and loads it by id. A product that fails IsValid is reported as
        /// null.
        /// </summary>
        private Product ReadProduct(int productId)
        {
            Product product = _metadataDTOFactory.Empty<Product>();
            product.Read(productId);

            if (product?.IsValid() == false)
            {
                return null;
            }

            return product;
        }

        /// <summary>
        /// Compares calendar dates only, so a buy date on the same day as the document date passes
        /// whatever the time of day.
        /// </summary>
        private bool CanCalculatePrices(DateTime buyDate, DateTime creationDate)
        {
            if (buyDate.Date > creationDate.Date)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Evaluated on each access, so every use queries the permissions service again.
        /// </summary>
        private bool HasPermissionsToDisplayProducts => _operationsPermissionsService.GetPermissionsData(new[] { DISPLAY_PRODUCTS_PERMISSION }).Any(p => p.Access);

        private bool HasPermissionsToDisplayPrices => _operationsPermissionsService.GetPermissionsData(new[] { DISPLAY_PURCHASE_PRICES_PERMISSION }).Any(p => p.Access);

        private decimal CalculateBuyPrice(decimal buyPrice, decimal conversionFactorUom, bool isCurrencyDoc,
            decimal? exchangeRate)
        {
            var convertedPrice = buyPrice / (exchangeRate ?? 1);

            return convertedPrice;
        }

        /// <summary>
        /// The data arguments and the presentation arguments are built separately and handed
        /// together to the popup service.
        /// </summary>
        private PopupServiceResult ShowPopup(ProductPricesCalculation pricesCalculation)
        {
            var dialogArgs = CreatePopupServiceArgs(pricesCalculation);
            var popupPresentationArgs = CreatePopupPresentationArgs();
            return _popupUIService.Show(dialogArgs, popupPresentationArgs);
        }

        private PopupServicePresentationArgs CreatePopupPresentationArgs()
        {
            PopupServicePresentationArgs popupPresentationArgs = new PopupServicePresentationArgs
            {
                Title = "Kalkulacja cen",
                Width = 900,
                Height = 500,
                WindowType = WindowType.ModalWindow,
                IsSingleInstanceWindow = false,
            };
            return popupPresentationArgs;
        }

        /// <summary>
        /// The metadata key must match the name used when the calculation DTO is created in
        /// InitializeProductPricesCalculation.
        /// </summary>
        private PopupServiceArgs CreatePopupServiceArgs(ProductPricesCalculation pricesCalculation)
        {
            PopupServiceArgs dialogArgs = new PopupServiceArgs
            {
                DataMetadata = _dataMetadataService.GetDataMetadataXml("ProductPricesCalculation"),
                UiMetadata = _uIMetadataRepository.GetUIMetadata("ProductPricesCalculation"),
                InitialData = pricesCalculation.Xml,
                PossibleButtons = PossibleResults.OKCancel,
                DataOperationsService = _productPricesCalculationDataOperationService
            };
            return dialogArgs;
        }

        /// <summary>
        /// Exchange rates are filled in first, so the base price exchange and the price types
        /// copied below carry any fetched rates. The priceTypes list passed to that step is the
        /// same one copied here.
        /// </summary>
        private ProductPricesCalculation InitializeProductPricesCalculation(Product product, PurchasePosition pos,
            PurchaseDocument doc)
        {
            var unitsOfMeasure = product.UnitsOfMeasure.GetItems<UnitOfMeasure>();
            var priceTypes = product.PriceTypes.GetItems<PriceType>();
            // The calculation is created before the exchange-rate step, but it is discarded if
            // that step fails.
            var pricesCalculation = _metadataDTOFactory.Create<ProductPricesCalculation>("ProductPricesCalculation", true);

            if (SetCurrencyExchangeIfNeeded(product, priceTypes, doc) == false)
            {
                return null;
            }

            pricesCalculation.BaseType.Value = doc.BaseType.Value;
            pricesCalculation.DocumentTypeShortcut.Value = doc.DocumentTypeShortcut.Value;
            pricesCalculation.OperationDate.Value = doc.OperationDate.Value;
            pricesCalculation.ProductId.Value = product.Id.Value;
            pricesCalculation.VatRateId.Value = product.ValueVAT.Value;
            pricesCalculation.VatRate.Value = product.ValueVAT.DisplayValue;
            // Uses the unit whose name is the evidence unit; if there is none, the unit is left as
            // an empty string.
            pricesCalculation.UnitOfMeasurment.Value = unitsOfMeasure.FirstOrDefault(u => u.Name.Value == EVIDENCE_UNIT_OF_MEASURE)?.Unit.Value ?? "";
            pricesCalculation.Name.Value = product.Name.Value;
            pricesCalculation.Shortcut.Value = product.Shortcut.Value;
            pricesCalculation.BuyPrice.Value =
                (double) _priceRoundService.RoundPrice((decimal) product.BuyPrice.Value, PriceRounding.FourDecimalPlaces);

            // The multiplier of the position's unit, or 1 when the unit is not among the product's
            // units.
            var unitMultiplier = unitsOfMeasure.FirstOrDefault(u =>
                    u.Unit.Value == pos.UnitOfMeasurement.Value)?.Multiplier.Value ?? 1;

            // Example: a position price of 24 with multiplier 12 gives 2. With an exchange rate of
            // 4.0, the suggested buy price becomes 8.0000 after rounding to four places.
            decimal suggestedBuyPriceBase = pos.Price.Value / Convert.ToDecimal(unitMultiplier);

            pricesCalculation.SuggestedBuyPrice.Value =
                (double) _priceRoundService.RoundPrice(suggestedBuyPriceBase * (doc.ExchangeRate.Value ?? 1.0M),
                    PriceRounding.FourDecimalPlaces);

            // Both dates take the document issue date; a missing date becomes DateTime.MinValue.
            pricesCalculation.CreationDate.Value = pricesCalculation.SuggestedBuyDate.Value = doc.IssueDate.Value.GetValueOrDefault();

            // DateTime.MinValue means the product has no buy date, so PurchaseDate keeps its
            // default.
            if (product.BuyDate.Value != DateTime.MinValue)
                pricesCalculation.PurchaseDate.Value = product.BuyDate.Value;
            pricesCalculation.BasePriceNetto.Value = product.BasePriceNetto.Value;
            pricesCalculation.BasePriceCurrency.Value =
                pricesCalculation.SuggestedBasePriceCurrency.Value = product.BasePriceCurrency.Value;
            pricesCalculation.BasePriceExchange.Value =
                pricesCalculation.SuggestedBasePriceExchange.Value = product.BasePriceExchange.Value;
            // The current rounding is stored as display text, while the suggested rounding keeps
            // the raw value the dialog can edit.
            pricesCalculation.PriceRounding.Value = product.PriceRounding.DisplayValue;
            pricesCalculation.SuggestedPriceRounding.Value = product.PriceRounding.Value;
            pricesCalculation.SuggestedSalePriceTranslation.Value = product.SalePriceTranslation.Value;
            // Each price type is copied twice, into the current and the suggested lists, so the
            // dialog opens with identical values in both.
            priceTypes.ToList().ForEach(p =>
            {
                var priceType = pricesCalculation.PriceTypes.AddNew<PriceType>();
                var suggestedPriceType = pricesCalculation.SuggestedPriceTypes.AddNew<PriceType>();
                priceType.ProductId.Value = suggestedPriceType.ProductId.Value = p.ProductId.Value;
                priceType.Type.Value = suggestedPriceType.Type.Value = p.Type.Value;
                priceType.PriceTypeId.Value = suggestedPriceType.PriceTypeId.Value = p.PriceTypeId.Value;
                priceType.Name.Value = suggestedPriceType.Name.Value = p.Name.Value;
                priceType.IsActive.Value = suggestedPriceType.IsActive.Value = p.IsActive.Value;
                priceType.Overhead.Value = suggestedPriceType.Overhead.Value = p.Overhead.Value;
                priceType.Margin.Value = suggestedPriceType.Margin.Value = p.Margin.Value;
                priceType.SalePrice.Value = suggestedPriceType.SalePrice.Value = p.SalePrice.Value;
                priceType.Currency.Value = suggestedPriceType.Currency.Value = p.Currency.Value;
                priceType.Brutto.Value = suggestedPriceType.Brutto.Value = p.Brutto.Value;
                priceType.OmnibusPrice.Value = suggestedPriceType.OmnibusPrice.Value = p.OmnibusPrice.Value;
                priceType.CurrencyExchange.Value =
                    suggestedPriceType.CurrencyExchange.Value = p.CurrencyExchange.Value;
            });

            // Example: a suggested buy price of 8.0 with a base exchange of 2.0 gives 4.0. A null
            // exchange divides by 1.0.
            var suggestedBasePriceNetto =
                pricesCalculation.SuggestedBuyPrice.Value / (pricesCalculation.SuggestedBasePriceExchange.Value ?? 1.0);
            if (suggestedBasePriceNetto != pricesCalculation.BasePriceNetto.Value)
            {
                // This must be set before the DTO conversion so the recalculation sees the new
                // value; the XPath tells the recalculation which field changed.
                pricesCalculation.SuggestedBasePriceNetto.Value = suggestedBasePriceNetto;
                var productCalculationDto = _productPricesCalculationDataOperationService.ConvertCalculationToDTO(pricesCalculation);
                _productBusinessService.RecalculateSalePrices(product: productCalculationDto,
                    changedField: pricesCalculation.SuggestedBasePriceNetto.XPath);
                // Copies the recalculated sale prices from the DTO back into the calculation shown
                // in the dialog.
                _productPricesCalculationDataOperationService.UpdateCalculationFromDTO(pricesCalculation,productCalculationDto);

            }
            else
            {
                // When the values are equal, the stored base netto is kept and no recalculation is
                // made.
                pricesCalculation.SuggestedBasePriceNetto.Value = product.BasePriceNetto.Value;
            }

            return pricesCalculation;
        }

        /// <summary>
        /// For each price type and each of the five product currency fields that needs a rate,
        /// fetches one for the document's operation date, issue date, type and base type, and
        /// writes it into that object. It stops at the first lookup that returns 0 and returns
        /// false. Rates written before that point stay written.
        /// </summary>
        private bool SetCurrencyExchangeIfNeeded(Product product, IList<PriceType> priceTypes, PurchaseDocument doc)
        {
            double currencyExchange = 0;
            // Price types pass their rate as it is, so a null rate compares unequal to 0 and is
            // not fetched. The product fields below turn null into 0 through GetValueOrDefault.
            foreach (var priceType in priceTypes.Where(t => HasToSetCurrencyExchange(t.Currency.Value,t.CurrencyExchange.Value)))
            {
                currencyExchange = _currencyManager.GetExchangeRate(priceType.Currency.Value,
                    doc.OperationDate.Value.GetValueOrDefault(), doc.IssueDate.Value, doc.DocumentTypeShortcut.Value,
                    doc.BaseType.Value);
                if (currencyExchange == 0)
                {
                    return false;
                }

                priceType.CurrencyExchange.Value = currencyExchange;
            }

            if (HasToSetCurrencyExchange(product.BasePriceCurrency.Value, product.BasePriceExchange.Value.GetValueOrDefault()))
            {
                currencyExchange = _currencyManager.GetExchangeRate(product.BasePriceCurrency.Value, doc.OperationDate.Value.GetValueOrDefault(),
                    doc.IssueDate.Value, doc.DocumentTypeShortcut.Value, doc.BaseType.Value);
                if (currencyExchange == 0)
                {
                    return false;
                }

                product.BasePriceExchange.Value = currencyExchange;
            }
            if (HasToSetCurrencyExchange(product.BuyCurrency.Value,  product.RateOfExchange.Value.GetValueOrDefault()))
            {
                currencyExchange = _currencyManager.GetExchangeRate(product.BuyCurrency.Value, doc.OperationDate.Value.GetValueOrDefault(),
                    doc.IssueDate.Value, doc.DocumentTypeShortcut.Value, doc.BaseType.Value);
                if (currencyExchange == 0)
                {
                    return false;
                }

                product.RateOfExchange.Value = currencyExchange;
            }
            if (HasToSetCurrencyExchange(product.CurrencyOfOther.Value, product.ExchangeRateOfOther.Value.GetValueOrDefault()))
            {
                currencyExchange = _currencyManager.GetExchangeRate(product.CurrencyOfOther.Value, doc.OperationDate.Value.GetValueOrDefault(),
                    doc.IssueDate.Value, doc.DocumentTypeShortcut.Value, doc.BaseType.Value);
                if (currencyExchange == 0)
                {
                    return false;
                }

                product.ExchangeRateOfOther.Value = currencyExchange;
            }
            if (HasToSetCurrencyExchange(product.CustomDutyCurrency.Value, product.ExchangeRateOfCustomDuty.Value.GetValueOrDefault()))
            {
                currencyExchange = _currencyManager.GetExchangeRate(product.CustomDutyCurrency.Value, doc.OperationDate.Value.GetValueOrDefault(),
                    doc.IssueDate.Value, doc.DocumentTypeShortcut.Value, doc.BaseType.Value);
                if (currencyExchange == 0)
                {
                    return false;
                }

                product.ExchangeRateOfCustomDuty.Value = currencyExchange;
            }
            if (HasToSetCurrencyExchange(product.CurrencyOfExcise.Value, product.ExchangeRateOfExcise.Value.GetValueOrDefault()))
            {
                currencyExchange = _currencyManager.GetExchangeRate(product.CurrencyOfExcise.Value, doc.OperationDate.Value.GetValueOrDefault(),
                    doc.IssueDate.Value, doc.DocumentTypeShortcut.Value, doc.BaseType.Value);
                if (currencyExchange == 0)
                {
                    return false;
                }

                product.ExchangeRateOfExcise.Value = currencyExchange;
            }

            return true;
        }
        /// <summary>
        /// True only for a non-blank currency that is neither "%" nor PLN and whose rate is exactly
        /// 0. For example, ("EUR", 0) gives true, while ("PLN", 0), ("EUR", 4.3) and ("EUR", null)
        /// give false.
        /// </summary>
        internal static bool HasToSetCurrencyExchange(string currency, double? currencyEx)
        {
            return !string.IsNullOrWhiteSpace(currency) && currency != "%" && currency != PLN && currencyEx == 0;
        }

        #endregion
    }
}
