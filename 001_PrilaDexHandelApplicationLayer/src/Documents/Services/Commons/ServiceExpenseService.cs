using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Metadata.API.DTO;
using PrilaDex.Handel.BusinessLayer.Entities.Pricing;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Pricing;
using PrilaDex.Handel.Interfaces.Metadata.Repositories;
using PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products;
using PrilaDex.Handel.Interfaces.Metadata.DTO;
using PrilaDex.Handel.Interfaces.Metadata.Helpers;
using PrilaDex.Handel.Interfaces.Repositories.Pricing;
using PrilaDex.Handel.Interfaces.Repositories.WorkParameters;
using PrilaDex.Handel.Interfaces.Services.Documents;
using BasePrice = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Pricing.BasePrice;
using Product = PrilaDex.Handel.BusinessLayer.Metadata.Entities.Products.Product;

namespace PrilaDex.Handel.ApplicationLayer.Documents.Services.Commons
{
	/// <summary>
	/// Computes the full-service fee added to sale document lines, either from the product's price
	/// of kind FullServicePriceKind or, for lines without a product, from the line's own price.
	/// </summary>
	public class ServiceExpenseService : IServiceExpenseService
    {
        private const short FullServicePriceKind = 6;
        private const int ServiceDateRulesParameterId = 1233;

        private readonly IWorkParametersRepository workParametersRepository;
        private readonly IProductPricingRepository productPricingRepository;
        private readonly IProductRepository productRepository;
        private readonly IPriceToolsService priceToolsService;
        private readonly IPriceRoundService priceRoundService;

        public ServiceExpenseService(IWorkParametersRepository workParametersRepository, 
                                        IProductPricingRepository productPricingRepository, 
                                        IProductRepository productRepository,
                                        IPriceToolsService priceToolsService,
                                        IPriceRoundService priceRoundService)
        {
            this.workParametersRepository = workParametersRepository;
            this.productPricingRepository = productPricingRepository;
            this.productRepository        = productRepository;
            this.priceToolsService        = priceToolsService;
            this.priceRoundService        = priceRoundService;
        }

        /// <summary>
        /// Metoda określająca czy należy uakutalnić wartość opłaty full service dla pozycji.
        /// </summary>
        /// <param name="pos">Pozycja dokumentu.</param>
        /// <param name="fieldPath">Ścieżka pola.</param>
        /// <returns>Wartośc określająca czy należy uakutalnić wartość opłaty full service dla pozycji.</returns>
        public bool ShouldUpdateServiceExpense(SaleBasePosition pos, string fieldPath)
        {
            // The fee is recomputed only when one of the quantity, price, value or discount fields
            // changed and the line qualifies under ShouldApplyExpense.
            return (pos.Quantity.IsField(fieldPath)                 ||
                    pos.Price.IsField(fieldPath)                    ||
                    pos.PriceGross.IsField(fieldPath)               ||
                    pos.ValueGross.IsField(fieldPath)               ||
                    pos.Value.IsField(fieldPath)                    ||
                    pos.Discount.IsField(fieldPath)) && 
                   ShouldApplyExpense(pos);
        }

        /// <summary>
        /// Metoda określająca czy należy uakutalnić koszty full service dla pozycji.
        /// </summary>
        /// <param name="pos">Pozycja dokumentu.</param>
        /// <returns>Wartośc określająca czy należy uakutalnić koszty full service dla pozycji.</returns>
        public bool ShouldApplyExpense(SaleBasePosition pos)
        {
            // True for service lines and for lines with ProductId 0; the second operand already
            // implies IsService is false, so any free-text line qualifies.
            return pos.IsService.Value || (IsUnlistedPosition(pos) && !pos.IsService.Value);
        }

        /// <summary>
        /// Metoda określająca czy należy uakutalnić koszty full service dla pozycji.
        /// </summary>
        /// <param name="pos">Pozycja dokumentu.</param>
        /// <returns>Wartośc określająca czy należy uakutalnić koszty full service dla pozycji.</returns>
        public bool ShouldApplyExpense(SaleBasePositionLight pos)
        {
            return pos.IsService || (IsUnlistedPosition(pos) && !pos.IsService);
        }

        /// <summary>
        /// Metoda aktualizująca wartość opłaty full service (ligt).
        /// </summary>
        /// <param name="pos">Pozycja dokumentu.</param>
        /// <param name="doc">Dokument.</param>
        public void UpdateServiceExpense(SaleBasePositionLight pos, SaleBaseDocument doc)
        {
                // A product with a non-zero base price takes its fee from BasePricePLN; a missing
                // price or a zero price falls through to the line's own price.
                BasePrice productBasePriceDBO = productRepository.GetProductBasePrice(pos.ProductId);
                if (productBasePriceDBO != null && productBasePriceDBO.Value != decimal.Zero)
                {
                    // The fee scales with quantity, e.g. BasePricePLN 12.50 and Quantity 4 give
                    // PriceRound(50.00).
                    pos.ServiceExpense          = priceRoundService.PriceRound(pos.BasePricePLN * pos.Quantity);
                }
                else
                {
                    var   nonRegArtSaleToNet    = workParametersRepository.NonRegisteredArticlesSaleProfitAsNetValue();
                    // A document without an exchange rate is treated as rate 1, so the line price
                    // is used unchanged.
                    decimal exchangeRate        = doc.ExchangeRate.Value.GetValueOrDefault(1);
                    decimal priceForeignCurrency= pos.Price * exchangeRate;

                    // When the work parameter says sales of non-registered articles count as net
                    // value, the fee is zero; otherwise it is price times rate times quantity,
                    // e.g. 10 * 4.20 * 3 = 126.00 before rounding.
                    pos.ServiceExpense = nonRegArtSaleToNet ? decimal.Zero : priceRoundService.RoundPrice(priceForeignCurrency * pos.Quantity);    
                }
                // Marks the light item as changed so the caller's SetItem or SetItems writes it
                // back to the document.
                pos._Modified               = true;
        }

        /// <summary>
        /// Metoda aktualizująca wartość opłaty full service.
        /// </summary>
        /// <param name="pos">Pozycja dokumentu.</param>
        /// <param name="doc">Dokument.</param>
        public void UpdateServiceExpense(SaleBasePosition pos, SaleBaseDocument doc)
        {
            // First throws if no line with this NodeId exists, so the position must already be in
            // DocumentPositions.
            SaleBasePositionLight saleBasePositionLightPos = doc.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLightPropertyHelper.GetPricesProperties)
                                                             .First(r => r.NodeId == pos.NodeId.Value);

            // A set line with ProductId 0 is treated as a parent: its children, found by ParentId,
            // get their fees recomputed instead of the line itself.
            if (saleBasePositionLightPos.IsSet && saleBasePositionLightPos.ProductId == 0)
            {
                var positions = doc.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLightPropertyHelper.GetPricesProperties)
                                 .Where(r => r.ParentId == pos.NodeId.Value).ToList();

                foreach (var item in positions)
                    UpdateServiceExpense(item, doc);

                // The light items are copies taken from the collection, so the changes only reach
                // the document through SetItems or SetItem.
                doc.DocumentPositions.SetItems(positions, SaleBasePositionLightPropertyHelper.GetPricesProperties);
            }
            else
            {
                UpdateServiceExpense(saleBasePositionLightPos, doc);
                doc.DocumentPositions.SetItem(saleBasePositionLightPos, SaleBasePositionLightPropertyHelper.GetPricesProperties);
            }
        }

        /// <summary>
        /// Metoda określająca czy należy uaktalnić ceny bazowejdla pozycji, gdy jest pusta.
        /// </summary>
        /// <param name="eventParams">Parametry zdarzenia.</param>
        /// <param name="position">Pozycja dokumentu.</param>
        /// <returns>Wartość określająca czy należy uaktalnić ceny.</returns>
        public bool ShouldUpdateBasePriceIfEmpty(ExecuteEventOperationParams eventParams, SaleBasePosition position)
        {
            // Unlike ShouldUpdateServiceExpense, quantity and discount changes do not trigger
            // this, and the IsField calls pass the extra true flag.
            return position.Price.IsField(eventParams.FieldPath, true)        ||
                   position.PriceGross.IsField(eventParams.FieldPath, true)   ||
                   position.Value.IsField(eventParams.FieldPath, true)        ||
                   position.ValueGross.IsField(eventParams.FieldPath, true);
        }

        /// <summary>
        /// Metoda aktualizująca ceny bazowe dla pozycji, gdy jest pusta (light).
        /// </summary>
        /// <param name="document">Dokument.</param>
        /// <param name="position">Pozycja dokumentu.</param>
        public void UpdateBasePriceIfEmpty(SaleBaseDocument document, SaleBasePositionLight position)
        {
            BasePrice productBasePriceDBO = productRepository.GetProductBasePrice(position.ProductId);

            // Only products without a usable base price are filled in; a product with a non-zero
            // base price leaves the line untouched.
            if(productBasePriceDBO == null || productBasePriceDBO.Value == decimal.Zero)
            {
                var   nonRegArtSaleToNet    = workParametersRepository.NonRegisteredArticlesSaleProfitAsNetValue();
                decimal exchangeRate        = document.ExchangeRate.Value.GetValueOrDefault(1);
                // Here the rounding is applied to the unit price before it is stored, whereas
                // UpdateServiceExpense rounds the product with quantity.
                decimal priceForeignCurrency= priceRoundService.PriceRound(position.Price * exchangeRate);

                // OriginalBasePrice and BasePricePLN always receive the same value.
                position.OriginalBasePrice  = position.BasePricePLN = nonRegArtSaleToNet ? decimal.Zero : priceForeignCurrency;
                position._Modified          = true;
            }
        }

        /// <summary>
        /// Metoda aktualizująca ceny bazowe dla pozycji, gdy jest pusta
        /// </summary>
        /// <param name="document">Dokument.</param>
        /// <param name="position">Pozycja dokumentu.</param>
        public void UpdateBasePriceIfEmpty(SaleBaseDocument document, SaleBasePosition position)
        {
            SaleBasePositionLight saleBasePositionLightPos = document.DocumentPositions.GetItems<SaleBasePositionLight>(SaleBasePositionLightPropertyHelper.GetPricesProperties)
                                                            .First(r => r.NodeId == position.NodeId.Value);

            UpdateBasePriceIfEmpty(document, saleBasePositionLightPos);
            document.DocumentPositions.SetItem(saleBasePositionLightPos, SaleBasePositionLightPropertyHelper.GetPricesProperties);
        }

        /// <summary>
        /// Metoda sprawdzająca czy towar jest ustawiony jako usługa.
        /// </summary>
        /// <param name="product">Towar.</param>
        /// <returns>Wartość określająca czy towar jest ustawiony jako usługa.</returns>
        public bool IsServicePosition(Product product)
        {
            // Subtype 1 marks a service; a null product yields false rather than throwing.
            return product?.Subtype == 1;
        }

        /// <summary>
        /// Metoda incjalizująca wartość opłaty full service.
        /// </summary>
        /// <param name="pos">Pozycja dokumentu.</param>
        /// <param name="doc">Dokument.</param>
        public void InitializeServiceExpense(SaleBasePosition pos, SaleBaseDocument doc)
        {
            // ProductId.Value is passed without a null check, so the position must already have a
            // product.
            Product product = productRepository.GetProduct(pos.ProductId.Value);
            // IsService is refreshed on every initialisation, so a line whose product changed
            // stops being a service.
            pos.IsService.Value = IsServicePosition(product);

            if (pos.IsService.Value)
            {
                DateTime serviceDate = GetServiceDate(doc.OperationDate.Value, doc.IssueDate.Value);
                // doc.ExchangeRate.Value.Value throws when the document has no rate, unlike the
                // update paths, which default to 1.
                decimal serviceExpense = GetServiceExpense(product.Id, serviceDate, doc.ExchangeRate.Value.Value);
                
                // A zero or negative quantity keeps the unit fee instead of multiplying by it, so
                // the fee is never zeroed or negated by quantity.
                pos.ServiceExpense.Value = pos.Quantity.Value > decimal.Zero ? serviceExpense * pos.Quantity.Value : serviceExpense;
            }
        }

        /// <summary>
        /// Metoda initializująca wartość opłaty full service (light).
        /// </summary>
        /// <param name="pos">Pozycja dokumentu.</param>
        /// <param name="doc">Dokument.</param>
        public void InitializeServiceExpense(SaleBasePositionLight pos, SaleBaseDocument doc)
        {
            Product product = productRepository.GetProduct(pos.ProductId);
            pos.IsService = IsServicePosition(product);

            if (pos.IsService)
            {
                DateTime serviceDate = GetServiceDate(doc.OperationDate.Value, doc.IssueDate.Value);

                decimal serviceExpense = GetServiceExpense(product.Id, serviceDate, doc.ExchangeRate.Value.Value);
                // Same rule as the full overload: the unit fee is multiplied by quantity only when
                // quantity is above zero.
                pos.ServiceExpense = pos.Quantity > decimal.Zero ? serviceExpense * pos.Quantity : serviceExpense;
            }
        }

        /// <summary>
        /// Metoda zwracająca wartość opłaty full service dlla towaru.
        /// </summary>
        /// <param name="productiId">Id towaru.</param>
        /// <param name="date">Data ceny.</param>
        /// <param name="docExchangeRate">Kurs dokumentu.</param>
        /// <returns>Wartość opłaty full service.</returns>
        private decimal GetServiceExpense(int productiId, DateTime date, decimal docExchangeRate)
        {
            List<ProductPricingInfo> productPricingInfos = productPricingRepository.GetProductPricingInfos(
																														new List<int> { productiId }, 
																														FullServicePriceKind)
																												   .ToList();

            // Only the first pricing entry is used; a product without a full-service price has a
            // fee of 0.
            ProductPricingInfo pricing = productPricingInfos.FirstOrDefault();
            if (pricing == null) return 0;

            // The price currency rate is taken on the service date, then converted against the
            // document's exchange rate.
            decimal exchangeRate = priceToolsService.GetPositionCurrencyRate(pricing.BasePrice.Currency, date);
            return priceToolsService.ComputePositionBasePriceWithPositonCurrencyRate(pricing.BasePrice.Value,
                                                                                     exchangeRate,
                                                                                     docExchangeRate);
        }

        /// <summary>
        /// Metoda sprawdzająca czy pozycja jest dowolna.
        /// </summary>
        /// <param name="pos">Pozycja dokumentu.</param>
        /// <returns>Wartość określająca czy pozycja jest dowolna.</returns>
        private bool IsUnlistedPosition(SaleBasePosition pos)
        {
            return pos.ProductId.Value == 0;
        }

        /// <summary>
        /// Metoda sprawdzająca czy pozycja jest dowolna.
        /// </summary>
        /// <param name="pos">Pozycja dokumentu.</param>
        /// <returns>Wartość określająca czy pozycja jest dowolna.</returns>
        private bool IsUnlistedPosition(SaleBasePositionLight pos)
        {
            return pos.ProductId == 0;
        }

        /// <summary>
        /// Metoda zwracające wartość daty usługi doliczanej.
        /// </summary>
        /// <param name="saleDate">Data operacji.</param>
        /// <param name="issueDate">Data wystawienia.</param>
        /// <returns>Wartość daty usługi </returns>
        private DateTime GetServiceDate(DateTime? saleDate, DateTime? issueDate)
        {
            // Parameter value 2 dates the fee by the operation date; any other value uses the
            // issue date. A missing date falls back to today.
            if (workParametersRepository.GetParameterById(ServiceDateRulesParameterId).NumericValue == 2)
                return 	saleDate.HasValue ? saleDate.Value : DateTime.Today;

            return 	issueDate.HasValue ? issueDate.Value : DateTime.Today;
        }
    }
}
